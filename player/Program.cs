/*
 * Runs the game from a console. It gathers key=value arguments, prints each Host report, registers
 * the scenes, loads "Menu" and steps two frames. It then reads one command per input line until
 * input ends, a typed quit arrives, or a report of kind "quit" comes in. Each command goes through
 * Run, and any exception it throws is printed as an [error] line so the loop keeps reading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the game's scenes, loads "Menu", then runs frames and takes typed commands.
public static class Program
{
	public static void Main(string[] args)
	{
		// The split is at the first '=', so "a=b=c" sets a to "b=c"; arguments with no '=' or
		// starting with '=' are skipped, and a repeated key keeps its last value.
		var settings = new Dictionary<string, string>();
		foreach (string arg in args) {
			int eq = arg.IndexOf('=');
			if (eq > 0) {
				settings[arg.Substring(0, eq)] = arg.Substring(eq + 1);
			}
		}
		string adConfig;
		// The adconfig argument wins over the GAME_ADCONFIG environment variable; with neither,
		// the URL is an empty string.
		if (!settings.TryGetValue("adconfig", out adConfig)) {
			adConfig = Environment.GetEnvironmentVariable("GAME_ADCONFIG") ?? string.Empty;
		}

		bool quit = false;
		// Subscribed before Configure and the first load, so reports raised during startup are
		// printed too.
		Host.Reported += (kind, text) => {
			Console.WriteLine("[" + kind + "] " + text);
			quit |= kind == "quit";
		};
		Host.Configure(settings);
		// Scenes must be registered before the first scene is loaded by name.
		Scenes.Register(adConfig);
		Host.LoadFirstScene("Menu");
		Host.Step(2);

		string line;
		// The quit flag is checked only between lines, so a quit report ends the loop after the
		// current command returns.
		while (!quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words[0] == "quit") {
				break;
			}
			try {
				Run(words);
			} catch (Exception e) {
				Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// A missing argument becomes an empty string, which Number rejects with a FormatException that
	/// Main prints.
	/// </summary>
	static void Run(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0]) {
		case "tap":
			Host.Tap(Number(arg), Number(words.Length > 2 ? words[2] : string.Empty));
			Host.Step();
			break;
		case "press":
			if (Host.Press(arg)) {
				Host.Step();
			} else {
				Console.WriteLine("no active button named " + arg);
			}
			break;
		case "key":
			KeyCode key;
			// Names match KeyCode members ignoring case; a numeric text also parses.
			if (Enum.TryParse(arg, true, out key)) {
				Host.PressKey(key);
				Host.Step();
			} else {
				Console.WriteLine("no key named " + arg);
			}
			break;
		case "wait":
			Host.RunSeconds(Number(arg));
			break;
		case "screen":
			Console.WriteLine("scene " + Host.CurrentScene);
			foreach (GuiRecord r in Host.LastFrame) {
				// Rects print without decimals; a record with a texture shows the texture,
				// otherwise its text in quotes.
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0},{3:0} {4:0}x{5:0}) {6}",
					r.Kind, r.Owner, r.Rect.x, r.Rect.y, r.Rect.width, r.Rect.height, r.Texture ?? "\"" + r.Text + "\""));
			}
			Console.WriteLine("buttons: " + string.Join(" ", Host.ActiveButtons()));
			// The other uGUI pieces on screen (settings bars, confirm messages, icons).
			var shown = new List<string>();
			foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>()) {
				if (image.enabled && image.GetComponent<Button>() == null) {
					shown.Add(image.name);
				}
			}
			Console.WriteLine("shown: " + string.Join(" ", shown));
			break;
		default:
			Console.WriteLine("commands: tap X Y, press NAME, key NAME, wait SECONDS, screen, quit");
			break;
		}
	}

	/// <summary>
	/// The invariant culture makes '.' the decimal point on any machine, so "0.5" always reads as
	/// one half.
	/// </summary>
	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
