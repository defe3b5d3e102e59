// The game's start: loads "MainMenu", then reads the player's commands from standard input, one a
// line, runs the frames they take and prints what OnGUI drew in the last frame.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	public static void Main (string[] args) {
		// Invariant culture keeps '.' as the decimal sign when floats are parsed from commands and
		// printed, on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Load("MainMenu");
		// One frame before the first print, so the menu's Start and OnGUI have run and GUI.drawn
		// has something to show.
		Engine.Frame();
		Print();
		string line;
		// The loop ends when Application.Quit has set Engine.quit, or when standard input runs
		// out.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim() == "quit") break;
			try {
				Command(line);
			} catch (Exception e) {
				// A failed command prints the usage and the loop goes on; the frames it ran before
				// failing still stand.
				Console.WriteLine("? " + line + ": " + e.Message + " (wait SECONDS, click [STYLE | X Y], key NAME [SECONDS], touch NAME [SECONDS], list, inspect NAME, quit)");
			}
			Print();
		}
	}

	static void Print () {
		Console.WriteLine("== " + Time.time.ToString("0.00") + " s, " + Engine.loadedLevel);
		// An entry with empty text prints as its style alone.
		foreach (var d in GUI.drawn) Console.WriteLine(d.text == string.Empty ? d.style : d.style + " " + d.text);
	}

	// Runs frames for that many seconds (one at the least), until the game quits.
	static void Run (float seconds) {
		// At 0.02 s a frame, 1 second gives 50 frames and 0.5 gives 25; 0.01 gives 0.5, which
		// rounds to even 0 and is raised to 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
	}

	static float Seconds (string[] words, int index) {
		// A missing argument gives 0 seconds, which Run turns into a single frame.
		return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;
	}

	// An input takes effect in one frame; one more frame shows its result.
	public static void Command (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// The text after the command word, inner spaces kept, so inspect can name an object such
		// as "Main Camera".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0]) {
		case "wait":
			Run(Seconds(words, 1));
			break;
		case "click":
			// With no argument, the click goes to the screen's centre, (640, 400).
			Vector2 point = new Vector2(Screen.width / 2, Screen.height / 2);
			if (words.Length == 3) {
				point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			} else if (words.Length == 2) {
				// A style name picks the last entry of that style drawn in the previous frame and
				// clicks the centre of its rect; Last throws when the style was not drawn.
				Rect r = GUI.drawn.Last(d => d.style == words[1]).rect;
				point = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			}
			Input.Click(point);
			Run(0);
			Run(0);
			break;
		case "key":
			// Enum.Parse throws on a name outside KeyCode; Main catches that.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
			Input.SetKey(key, true);
			// The key is held for the given seconds; after it is released, GetKeyUp sees it only
			// in the next frame.
			Run(Seconds(words, 2));
			Input.SetKey(key, false);
			Run(0);
			Run(0);
			break;
		case "touch":
			// The touch position is the object's offset from ButtonCam, which the stub camera
			// turns back into a ray onto that object. Find gives null for an inactive or unknown
			// name, and the NullReferenceException goes to Main.
			Vector3 offset = GameObject.Find(words[1]).transform.position - GameObject.Find("ButtonCam").transform.position;
			Vector2 position = new Vector2(offset.x, offset.y);
			// Began lasts one frame, Stationary lasts the given seconds, and Ended lasts one
			// frame, after which EndFrame drops the touch.
			Input.SetTouch(position, TouchPhase.Began);
			Run(0);
			Input.SetTouch(position, TouchPhase.Stationary);
			Run(Seconds(words, 2));
			Input.SetTouch(position, TouchPhase.Ended);
			Run(0);
			Run(0);
			break;
		case "list":
			// Only active objects are listed.
			foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
				Renderer renderer = o.renderer;
				Console.WriteLine(o.name + " " + o.transform.position + " rot " + o.transform.rotation.eulerAngles
					+ (renderer == null ? "" : renderer.enabled ? " renderer on" : " renderer off"));
			}
			break;
		case "inspect":
			// Unlike GameObject.Find, this also finds inactive objects; with duplicate names, the
			// first one in the scene wins.
			GameObject found = Engine.objects.FirstOrDefault(o => o.name == rest);
			if (found == null) throw new ArgumentException(rest);
			Console.WriteLine(found.name + (found.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + found.tag);
			foreach (Component c in found.GetComponents<Component>()) Inspect(c);
			break;
		default:
			throw new FormatException(line);
		}
	}

	static void Inspect (Component c) {
		Console.WriteLine("  " + c.GetType().Name);
		// DeclaredOnly shows only the component class's own members, not inherited ones such as
		// gameObject or transform.
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		foreach (FieldInfo f in c.GetType().GetFields(flags))
			Console.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
		// Only properties without index parameters whose type is Vector3 or primitive are read.
		foreach (PropertyInfo p in c.GetType().GetProperties(flags))
			if (p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(Vector3) || p.PropertyType.IsPrimitive))
				Console.WriteLine("    " + p.Name + " = " + Show(p.GetValue(c)));
	}

	static string Show (object value) {
		if (value == null) return "null";
		// Component comes before Object because it derives from it; a component prints as its game
		// object's name, since AddComponent sets no name of its own.
		if (value is Component) return ((Component)value).gameObject.name;
		if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
		if (value is Quaternion) return "" + ((Quaternion)value).eulerAngles;
		// Strings are left out because they enumerate as chars. Other collections print item by
		// item, so a car's Roda prints as [RodaFR, RodaFL, RodaBR, RodaBL].
		if (value is IEnumerable && !(value is string)) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
		return "" + value;
	}
}
