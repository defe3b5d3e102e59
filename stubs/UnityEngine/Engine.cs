// Stand-in of the Unity engine's player loop: the scenes and prefabs a host registers, and one
// frame at a time. Each frame, on behaviours of active objects: Start once, FixedUpdate, the physics
// step, Update, animations, OnGUI; then input is cleared, destroyed objects go, and a level asked
// for with Application.LoadLevel is loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingLevel;
		public static string loadedLevel;
		public static bool quit;

		public static void AddScene (string name, Action build) { scenes[name] = build; }
		public static void AddPrefab (string path, Func<GameObject> build) { prefabs[path] = build; }

		public static void Load (string name) {
			objects.Clear();
			Physics.Reset();
			loadedLevel = name;
			scenes[name]();
		}

		public static void Frame () {
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live) {
				if (b.started || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}
			Run(live, "FixedUpdate");
			Physics.Step();
			Run(live, "Update");
			foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToList())
				o.animation?.Advance(Time.deltaTime);
			GUI.drawn.Clear();
			Run(live, "OnGUI");
			Input.EndFrame();
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void Run (List<MonoBehaviour> live, string message) {
			foreach (MonoBehaviour b in live)
				if (b.started && b.gameObject.activeInHierarchy) Call(b, message);
		}

		internal static void Send (GameObject o, string message, params object[] args) {
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Call(b, message, args);
		}

		static void Call (MonoBehaviour b, string message, params object[] args) {
			MethodInfo method;
			if (!messages.TryGetValue((b.GetType(), message), out method)) {
				method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(b.GetType(), message)] = method;
			}
			if (method != null) method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
		}
	}
}
