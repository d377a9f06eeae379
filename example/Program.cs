// The engine player's part: creates the game's application and runs its frame loop, one command
// of standard input a line, printing the text of the last frame after each.
using System;
using kairo.unity.ui;
using main;

public static class Program {
	public static void Main() {
		MainApp app = new MainApp();
		// One keyless frame draws the first screen before any command is read.
		bool running = app.Frame(0);
		Print(app);
		string line;
		while (running && (line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ');
			switch (w[0]) {
				case "ok": running = app.Frame(InputDevice.KEY_OK); break;
				case "up": running = app.Frame(InputDevice.KEY_UP); break;
				case "down": running = app.Frame(InputDevice.KEY_DOWN); break;
				case "left": running = app.Frame(InputDevice.KEY_LEFT); break;
				case "right": running = app.Frame(InputDevice.KEY_RIGHT); break;
				case "soft1": running = app.Frame(InputDevice.KEY_SOFT1); break;
				case "soft2": running = app.Frame(InputDevice.KEY_SOFT2); break;
				case "pound": running = app.Frame(InputDevice.KEY_POUND); break;
				case "hold":
					// Only "pound" is held as a key; any other name runs N keyless frames. Both
					// loops stop early once Frame returns false.
					for (int i = 0; i < int.Parse(w[2]) && running; i++) running = app.Frame(w[1] == "pound" ? InputDevice.KEY_POUND : 0);
					break;
				case "wait":
					for (int i = 0; i < int.Parse(w[1]) && running; i++) running = app.Frame(0);
					break;
				case "touch":
					app.Touch(int.Parse(w[1]), int.Parse(w[2]));
					running = app.Frame(0);
					break;
				case "text":
					// Substring(4) drops the leading "text", and the rest of the line becomes the
					// input.
					app.GetCanvas().SetInputText(line.Trim().Substring(4).Trim());
					running = app.Frame(0);
					break;
				default:
					Console.WriteLine("commands: ok up down left right soft1 soft2 pound, hold pound N, wait N, touch X Y, text WORDS");
					// An unknown command prints the help text and skips both the extra frame and
					// the print.
					continue;
			}
			// Every command ends with one more keyless frame before the texts are printed, unless
			// the app has already stopped.
			running = running && app.Frame(0);
			Print(app);
		}
	}

	private static void Print(MainApp app) {
		Console.WriteLine("----");
		foreach (string t in app.GetGraphics().GetTexts()) {
			Console.WriteLine(t);
		}
		Console.WriteLine("[" + app.GetCanvas().GetSoftLabel(0) + " | " + app.GetCanvas().GetSoftLabel(1) + "]");
	}
}
