// Stand-in of the Unity engine: objects, game objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Comparison is plain reference equality, so a destroyed object does not equal null here as it
	/// does in Unity.
	/// </summary>
	public class Object {
		public string name;

		// Only prefabs that Resources.Load hands out can be copied: their builder makes a fresh one.
		public static Object Instantiate (Object original) {
			return ((GameObject)original).prefab();
		}

		public static void Destroy (Object obj) {
			GameObject go = obj as GameObject;
			// A component passed here is ignored, where Unity would remove it from its object.
			if (go == null) return;
			go.destroyed = true;
			foreach (Transform child in go.transform) Destroy(child.gameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		bool active = true;
		internal bool destroyed;
		internal System.Func<GameObject> prefab;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject (string name) : this(name, true) {}

		internal GameObject (string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value) { active = value; }

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T> () where T : Component { return components.OfType<T>().ToArray(); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	// A child keeps its offset from the parent's position; rotations are each transform's own.
	public class Transform : Component, IEnumerable {
		Vector3 local;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 localEulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void Rotate (float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
	}
}
