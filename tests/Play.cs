using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does (the player's own scene builders), from a fresh PlayerPrefs
/// file, a seeded Random and the game's statics as at a first launch, and drives it with frames,
/// taps and keys.
/// </summary>
public static class Play
{
	public static readonly List<string> Reports = new List<string>();
	static GameServer.Server server;

	// One PlayerPrefs file for the run, emptied at every start and deleted at the end.
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId + ".prefs");

	static Play()
	{
		Host.Reported += (kind, text) => Reports.Add(kind + " " + text);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefsFile);
	}

	/// <summary>The game-server stand-in on a free loopback port, started once for the run.</summary>
	public static GameServer.Server Server
	{
		get
		{
			if (server == null) {
				server = GameServer.Server.Start(0);
			}
			return server;
		}
	}

	/// <summary>
	/// A first launch into the menu scene. prefs are saved values ("levels" = 12, ...), set before
	/// the game starts; withServer points every WWW request at the game-server stand-in.
	/// </summary>
	public static void Start(IDictionary<string, object> prefs = null, bool withServer = false, string adConfig = "", string platform = "Android")
	{
		Host.Reset();
		ResetStatics();
		Reports.Clear();
		File.Delete(prefsFile);
		// Every setting pinned, so no GAME_* variable of the environment changes a result.
		var settings = new Dictionary<string, string> {
			{ "prefs", prefsFile }, { "seed", "1" }, { "platform", platform }, { "screen", "1080x1920" }, { "bundle", "com.example.game" },
			{ "resources", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "Resources")) }
		};
		settings["www-base"] = withServer ? "http://127.0.0.1:" + Server.Port : "http://127.0.0.1:9";
		Host.Configure(settings);
		if (prefs != null) {
			foreach (var pair in prefs) {
				if (pair.Value is int) {
					PlayerPrefs.SetInt(pair.Key, (int)pair.Value);
				} else if (pair.Value is float) {
					PlayerPrefs.SetFloat(pair.Key, (float)pair.Value);
				} else {
					PlayerPrefs.SetString(pair.Key, pair.Value.ToString());
				}
			}
			PlayerPrefs.Save();
		}
		Scenes.Register(adConfig);
		Host.LoadFirstScene("Menu");
		Host.Step(2);
	}

	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// Every static of the game's assembly (scripts and SDK stand-ins) back to its value at the first
	/// launch: taken once, with every type initialised, before any game code ran; collections copied.
	/// </summary>
	static void ResetStatics()
	{
		if (firstValues.Count == 0) {
			foreach (Type type in typeof(LevelFactory).Assembly.GetTypes().Concat(typeof(Scenes).Assembly.GetTypes())) {
				if (type.ContainsGenericParameters) {
					continue;
				}
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsLiteral && !field.IsInitOnly) {
						firstValues[field] = field.GetValue(null);
					}
				}
			}
		}
		foreach (var pair in firstValues) {
			object value = pair.Value;
			if (value is Array) {
				value = ((Array)value).Clone();
			} else if (value is System.Collections.ICollection && value.GetType().IsGenericType) {
				value = Activator.CreateInstance(value.GetType(), value);
			}
			pair.Key.SetValue(null, value);
		}
		TestHooks.Reset();
	}

	/// <summary>Loads a scene as the game does and runs its first frames.</summary>
	public static void Go(string scene, int frames = 3)
	{
		Application.LoadLevel(scene);
		Host.Step(frames);
	}

	public static void Wait(float seconds)
	{
		Host.RunSeconds(seconds);
	}

	/// <summary>The last frame's GUI calls of one behaviour type.</summary>
	public static List<GuiRecord> Drawn(string owner)
	{
		return Host.LastFrame.Where(r => r.Owner == owner).ToList();
	}

	/// <summary>Taps the centre of a rect and runs the frame that delivers it.</summary>
	public static void Tap(Rect rect)
	{
		Host.Tap(rect.x + rect.width / 2, rect.y + rect.height / 2);
		Host.Step();
	}

	/// <summary>Taps the n-th button (0-based) that a behaviour drew in the last frame, optionally by its text.</summary>
	public static void TapButton(string owner, int index = 0, string text = null)
	{
		var buttons = Drawn(owner).Where(r => r.Kind == "button" && (text == null || r.Text == text)).ToList();
		Assert.True(buttons.Count > index, owner + " drew " + buttons.Count + " buttons" + (text == null ? "" : " with text " + text));
		Tap(buttons[index].Rect);
	}

	public static void Key(KeyCode key)
	{
		Host.PressKey(key);
		Host.Step();
	}

	public static void Press(string button)
	{
		Assert.True(Host.Press(button), "no active button " + button);
		Host.Step();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static bool Reported(string start)
	{
		return Reports.Any(r => r.StartsWith(start));
	}
}
