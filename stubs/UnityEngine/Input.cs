// Stand-in of the Unity engine's input: what the host types in as keys, clicks and touches.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Escape, Space, N, LeftArrow, RightArrow, DownArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		// The position of this frame's click, in GUI coordinates (top left); null without a click.
		internal static Vector2? click;

		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButtonUp (int button) { return button == 0 && click != null; }

		public static float GetAxis (string axisName) {
			if (axisName != "Horizontal") return 0;
			return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		}

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }

		// For the host: a key goes down, or up (seen by GetKeyUp in the next frame only).
		public static void SetKey (KeyCode key, bool down) {
			if (down) {
				held.Add(key);
			} else if (held.Remove(key)) {
				released.Add(key);
			}
		}

		public static void Click (Vector2 position) { click = position; }

		public static void SetTouch (Vector2 position, TouchPhase phase) {
			touches.Clear();
			touches.Add(new Touch { position = position, phase = phase });
		}

		internal static void EndFrame () {
			released.Clear();
			click = null;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
		}
	}
}
