using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host's scenes with the host's own commands, on a temporary PlayerPrefs file.
public abstract class Play : IDisposable {
	protected Play () {
		PlayerPrefs.path = Path.GetTempFileName();
		UnityEngine.Random.seed = 7;
		Engine.quit = false;
		Console.SetError(TextWriter.Null);
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) Input.SetKey(key, false);
		Scenes.Register();
	}

	public void Dispose () { File.Delete(PlayerPrefs.path); }

	protected static void Do (params string[] commands) {
		foreach (string command in commands) Program.Command(command);
	}

	protected static void Menu () {
		Engine.Load("MainMenu");
		Engine.Frame();
	}

	// From the title screen into the race with car 1 to 3, past the countdown.
	protected static void Race (int car) {
		Menu();
		Do("click", "click btn_play");
		for (int i = 1; i < car; i++) Do("click btn_next");
		Do("click btn_race", "wait 5.1");
		Assert.Equal(Stage.GS.Gameplay, Stage.Gamestate);
	}

	protected static void Frames (float seconds, Action each) {
		for (int i = 0; i < seconds / Time.deltaTime; i++) {
			Engine.Frame();
			each();
		}
	}

	protected static void Until (Func<bool> done, float seconds) {
		for (int i = 0; i < seconds / Time.deltaTime && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	protected static bool Drawn (string style, string text = null) {
		return GUI.drawn.Any(d => d.style == style && (text == null || d.text == text));
	}

	protected static T Get<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
