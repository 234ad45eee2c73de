// The start: plays the part of the Unity player for one of the two programs. It registers the scenes, starts the
// program and reads typed commands on standard input, printing the log as it goes.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string part = args.Length > 0 ? args[0] : "";
		if (part != "rpg" && part != "tiles")
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- rpg|tiles [save file]");
			return 2;
		}
		// Each part keeps its own data folder under local application data, so the two programs
		// never share saves.
		Host.Echo = true;
		Host.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-example", part);
		// A save file given after the part is played in a fresh folder of its own, as the game's saves.
		if (args.Length > 1)
		{
			// A save file given as the second argument is copied as SaveData.txt into a new
			// GUID-named temp folder, so the part's usual folder is left untouched.
			Host.DataPath = Path.Combine(Path.GetTempPath(), "game-example", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Host.DataPath);
			File.Copy(args[1], Path.Combine(Host.DataPath, "SaveData.txt"));
		}
		// The battery plug-in's readings come from the run: BATTERYLEVEL and BATTERYSTATE.
		foreach (string reading in new[] { "BatteryLevel", "BatteryState" })
		{
			// Each reading is looked up under its upper-case name, e.g. BatteryLevel is read from
			// BATTERYLEVEL; a value that is not an integer makes int.Parse throw before any scene
			// starts.
			string value = Environment.GetEnvironmentVariable(reading.ToUpperInvariant());
			if (value != null) Host.Device[reading] = int.Parse(value);
		}
		if (part == "rpg") RpgScenes.Start();
		else TileScenes.Start();
		Host.Step(2);
		Console.WriteLine("commands: tap <object> | tap [<x> <y>] | slide <object> <value> | wait <seconds> | stick <x> <y> | axis <name> <value> | press <button> | show <object> | scene <name> | quit");
		string line;
		// The loop ends at end of input or on "quit"; an exception from one command is printed
		// after "? " and reading goes on.
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries keeps runs of spaces from producing empty words, and blank lines
			// are skipped.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		return 0;
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		// The words after the command are joined again, so object names with spaces stay whole; a
		// bare command leaves rest empty.
		string rest = string.Join(" ", w, 1, w.Length - 1);
		switch (w[0])
		{
			case "tap":
				float x = 0f, y = 0f;
				// A bare "tap" presses at (0, 0), and two numbers press at that point with a step
				// between down and up. Anything else is an object name, so "tap 3" or "tap a b"
				// looks for an object named "3" or "a b".
				if (w.Length == 1 || w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				{
					Vector3 point = new Vector3(x, y);
					Host.MouseDown(point);
					Host.Step();
					Host.MouseUp(point);
				}
				else if (!Host.Tap(rest)) Console.WriteLine("? the tap does not reach " + rest + " (not active, or it lets taps through)");
				Host.Step();
				break;
			case "wait":
				Host.Wait(F(w[1]));
				break;
			case "stick":
				Joystick stick = (Joystick)UnityEngine.Object.FindObjectOfType(typeof(Joystick));
				// The stick's values are scaled by its radius, so "stick 1 0" drags one full
				// radius to the right, and "stick 0 0" also releases it.
				stick.Drag(new Vector2(F(w[1]), F(w[2])) * stick.radius);
				if (F(w[1]) == 0 && F(w[2]) == 0) stick.Release();
				Host.Step();
				break;
			case "axis":
				Host.Axis(w[1], F(w[2]));
				Host.Step();
				break;
			case "press":
				Host.Press(rest);
				Host.Step();
				break;
			case "show":
				GameObject go = GameObject.Find(rest);
				Text text = go == null ? null : go.GetComponentInChildren<Text>();
				Nostalgia.CellObject cell = go == null ? null : go.GetComponent<Nostalgia.CellObject>();
				Console.WriteLine(go == null ? "? no active object " + rest : text != null ? text.text : Host.Describe(go) + (cell != null ? ", tile " + cell.cell.tile?.name : ""));
				break;
			case "slide":
				// The last word is the value and the words before it name the slider, so "slide
				// Volume Bar 0.5" sets "Volume Bar" to 0.5.
				string sliderName = string.Join(" ", w, 1, w.Length - 2);
				Slider slider = GameObject.Find(sliderName)?.GetComponent<Slider>();
				if (slider == null) Console.WriteLine("? no active slider " + sliderName);
				else slider.value = F(w[w.Length - 1]);
				Host.Step();
				break;
			case "scene":
				SceneManager.LoadScene(rest);
				Host.Step();
				break;
			default:
				Console.WriteLine("? unknown command " + w[0]);
				break;
		}
	}
}
