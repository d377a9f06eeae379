using System;
using System.IO;
using kairo.unity.ui;
using main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the example starts it, its saves in a folder of its own.</summary>
public class Play {
	public MainApp app_;
	public string dir_;

	public Play() : this(Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"))) {
	}

	/// <summary>Starts the game again on the saves of dir.</summary>
	public Play(string dir) {
		dir_ = dir;
		Environment.SetEnvironmentVariable("RECORD_STORE_DIR", dir);
		Language.SetLanguageCode("ja");
		app_ = new MainApp();
		app_.Frame(0);
	}

	public AppData Ap() {
		return app_.apdat_;
	}

	public bool Key(int key) {
		bool running = app_.Frame(key);
		return app_.Frame(0) && running;
	}

	public void Ok(int times = 1) {
		for (int i = 0; i < times; i++) Key(InputDevice.KEY_OK);
	}

	public void Wait(int frames) {
		for (int i = 0; i < frames; i++) app_.Frame(0);
	}

	public string Text() {
		return string.Join("\n", app_.GetGraphics().GetTexts());
	}

	/// <summary>Skips the intro, opens the slots and starts a new game named name in the empty save row of slot 0.</summary>
	public Play NewGame(string name) {
		Ok(3);
		app_.GetCanvas().SetInputText(name);
		Ok();
		return this;
	}

	/// <summary>Runs f and returns what it printed.</summary>
	public static string Out(Action f) {
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try {
			f();
		}
		finally {
			Console.SetOut(old);
		}
		return w.ToString();
	}
}
