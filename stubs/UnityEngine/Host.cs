// Engine stand-in (not Unity): the host side for the player and tests - settings, scenes, prefabs, frames, input, reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	// One GUI call of a frame: Kind is "texture", "label" or "button"; Owner is the behaviour's type name.
	public class GuiRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Texture;
		public string Owner;
	}

	public static class Host
	{
		static IDictionary<string, string> settings = new Dictionary<string, string>();

		public static float FrameStep = 1f / 30f;

		public static event Action<string, string> Reported;

		static Host()
		{
			Configure(null);
		}

		// A setting, else the environment variable GAME_<KEY> ('-' as '_'), else the fallback.
		static string Setting(string key, string fallback)
		{
			string v;
			if (settings.TryGetValue(key, out v) && !string.IsNullOrEmpty(v))
			{
				return v;
			}
			v = Environment.GetEnvironmentVariable("GAME_" + key.ToUpperInvariant().Replace('-', '_'));
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		public static void Configure(IDictionary<string, string> values)
		{
			settings = values == null ? new Dictionary<string, string>() : new Dictionary<string, string>(values);
			string[] size = Setting("screen", "1080x1920").Split('x');
			Screen.w = int.Parse(size[0], CultureInfo.InvariantCulture);
			Screen.h = int.Parse(size[1], CultureInfo.InvariantCulture);
			Application.platformSetting = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("platform", "Android"), true);
			Application.bundle = Setting("bundle", "com.example.game");
			WWW.redirect = Setting("www-base", null);
			Random.InitState(int.Parse(Setting("seed", "1"), CultureInfo.InvariantCulture));
			Resources.folder = Resources.Find(Setting("resources", null));
			Resources.cache.Clear();
			PlayerPrefs.Load(Setting("prefs", null));
		}

		// Forgets every object (no callbacks), scene, prefab, coroutine, invoke, input and GUI record; time restarts.
		public static void Reset()
		{
			Runtime.Reset();
			FrameStep = 1f / 30f;
			Random.InitState(int.Parse(Setting("seed", "1"), CultureInfo.InvariantCulture));
		}

		public static void RegisterScene(string name, Action build)
		{
			Runtime.scenes[name] = build;
		}

		// Objects made in setup are assets: no lifecycle, kept across scene loads, found by Resources.Load(path).
		public static GameObject Prefab(string path, string name, Action<GameObject> setup)
		{
			Runtime.assetDepth++;
			try
			{
				GameObject go = new GameObject(name);
				if (setup != null)
				{
					setup(go);
				}
				if (path != null)
				{
					Runtime.prefabs[path] = go;
				}
				return go;
			}
			finally
			{
				Runtime.assetDepth--;
			}
		}

		public static void LoadFirstScene(string name)
		{
			Runtime.Build(name);
		}

		public static string CurrentScene => Runtime.scene;

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Runtime.Frame();
			}
		}

		public static void RunSeconds(float seconds)
		{
			double end = Runtime.unscaledTime + seconds - 1e-6;
			while (Runtime.unscaledTime < end)
			{
				Runtime.Frame();
			}
		}

		public static void Tap(float x, float y)
		{
			Runtime.pendingTap = new Vector2(x, y);
		}

		public static void PressKey(KeyCode key)
		{
			Runtime.pendingKeys.Add(key);
		}

		static IEnumerable<Button> Buttons() => Runtime.Live(typeof(Button)).Cast<Button>().Where(b => b.on && b.interactable);

		public static bool Press(string buttonName)
		{
			Button button = Buttons().FirstOrDefault(b => b.name == buttonName);
			if (ReferenceEquals(button, null))
			{
				return false;
			}
			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		public static IReadOnlyList<GuiRecord> LastFrame => Runtime.lastFrame;
		public static IEnumerable<string> ActiveButtons() => Buttons().Select(b => b.name).ToArray();
		public static GameObject Find(string name) => Runtime.objects.FirstOrDefault(g => !g.isAsset && g.objName == name);

		public static void Report(string kind, string text)
		{
			Action<string, string> handler = Reported;
			if (handler != null)
			{
				handler(kind, text);
			}
		}
	}
}
