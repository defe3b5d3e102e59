// Stand-in of the Unity engine's immediate GUI: it draws nothing, but records each label, button and
// slider of the frame (style, text, rect on screen) for the host to print. A button is pressed, and a
// slider takes a value, when this frame's click falls in its rect on screen.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static readonly List<(string style, string text, Rect rect)> drawn = new List<(string, string, Rect)>();

		static Rect Draw (Rect position, string text, string style) {
			Vector3 a = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0));
			Rect screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			drawn.Add((style, text, screen));
			return screen;
		}

		public static void Label (Rect position, string text, string style) { Draw(position, text, style); }

		public static bool Button (Rect position, string text, string style) {
			Rect screen = Draw(position, text, style);
			return Input.click != null && screen.Contains(Input.click.Value);
		}

		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue) {
			Rect screen = Draw(position, value.ToString(System.Globalization.CultureInfo.InvariantCulture), "horizontalslider");
			if (Input.click == null || !screen.Contains(Input.click.Value)) return value;
			return leftValue + (Input.click.Value.x - screen.x) / screen.width * (rightValue - leftValue);
		}
	}

	public enum EventType { Repaint }

	// The stand-in calls OnGUI once a frame, as that frame's repaint event.
	public class Event {
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}
}
