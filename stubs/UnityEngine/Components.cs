// Stand-in of the Unity engine: the components the game uses. Nothing is drawn or heard: renderers
// are flags, sounds remember whether they play.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Material {
		public Color color = Color.white;
		public override string ToString () { return color.ToString(); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {}

	public class GUITexture : Component {
		public Rect pixelInset;
	}

	public class GUISkin : Object {}

	public class Animator : Component {}

	public class AudioSource : Component {
		public float pitch = 1;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AnimationState {
		public string name;
		public float length;
		public float time;
		public float speed = 1;
		public bool enabled;
	}

	// Named clips with a length; a played clip runs until its length has passed.
	public class Animation : Component, IEnumerable {
		readonly List<AnimationState> states = new List<AnimationState>();

		public void AddClip (string clipName, float length) {
			states.Add(new AnimationState { name = clipName, length = length });
		}

		public bool Play (string clipName) {
			AnimationState played = states.Find(s => s.name == clipName);
			foreach (AnimationState s in states) s.enabled = false;
			if (played == null) return false;
			played.enabled = true;
			played.time = 0;
			return true;
		}

		public bool IsPlaying (string clipName) {
			return states.Exists(s => s.name == clipName && s.enabled);
		}

		internal void Advance (float deltaTime) {
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if (s.time >= s.length) s.enabled = false;
			}
		}

		public IEnumerator GetEnumerator () { return states.GetEnumerator(); }
	}

	// Orthographic: a screen point is one world unit a pixel from the camera, looking along +z.
	public class Camera : Component {
		public Ray ScreenPointToRay (Vector3 point) {
			return new Ray(transform.position + new Vector3(point.x, point.y, 0), Vector3.forward);
		}
	}

	public class Collider : Component {}

	// An axis-aligned box at the object's world position.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal Vector3 min { get { return transform.position + center - size / 2; } }
		internal Vector3 max { get { return transform.position + center + size / 2; } }
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f;
		public float motorTorque;
		public float steerAngle;
		public float rpm;
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public float drag;
		public Vector3 velocity;
	}
}
