// Stand-in of the Unity engine: time, screen, application, saved preferences, resources, random
// numbers, logging and the handheld's vibration.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {
		/// <summary>
		/// A fixed 0.02 s every frame, where Unity's deltaTime is the measured duration of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 800, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public static class Application {
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }

		public static void Quit () {
			System.Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Handheld {
		/// <summary>
		/// Prints a line instead of vibrating the device as Unity does.
		/// </summary>
		public static void Vibrate () { System.Console.WriteLine("Handheld.Vibrate"); }
	}

	public static class Debug {
		public static void Log (object message) { System.Console.Error.WriteLine(message); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random(value); } }
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Resources {
		// A prefab the host registered, not in the scene: Instantiate builds a fresh copy.
		public static Object Load (string path) {
			System.Func<GameObject> build;
			if (!Engine.prefabs.TryGetValue(path, out build)) return null;
			return new GameObject(path, false) { prefab = build };
		}
	}

	// Kept in a small text file, a "key=value" line each, written on each Set.
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
				return values;
			}
		}

		static void Set (string key, string value) {
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		public static bool HasKey (string key) { return Values.ContainsKey(key); }

		public static int GetInt (string key) {
			int value;
			return HasKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static float GetFloat (string key) {
			float value;
			return HasKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
	}
}
