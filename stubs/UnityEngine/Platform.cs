// Engine stand-in (not Unity): time, input, screen, application, scene loading, logging and coroutine yields.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Waited on as a nested coroutine: the coroutine resumes once keepWaiting is false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;
		public bool MoveNext() => keepWaiting;

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame lasts exactly Host.FrameStep times timeScale, with no smoothing and no
		/// fixed-step rounding. Unity measures real frame time, smooths smoothDeltaTime and
		/// advances fixedTime in fixed-timestep steps.
		/// </summary>
		public static float deltaTime => Host.FrameStep * Runtime.timeScale;
		public static float smoothDeltaTime => deltaTime;
		public static float time => (float)Runtime.time;
		public static float fixedTime => (float)Runtime.time;

		public static float timeScale
		{
			get { return Runtime.timeScale; }
			set { Runtime.timeScale = value; }
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		// True during the frame after Host.PressKey.
		public static bool GetKeyDown(KeyCode key) => Runtime.keys.Contains(key);
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		internal static int w = 1080, h = 1920;

		public static int width => w;
		public static int height => h;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11,
		WP8Player = 20
	}

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		internal static RuntimePlatform platformSetting = RuntimePlatform.Android;
		internal static string bundle = "com.example.game";

		public static RuntimePlatform platform => platformSetting;
		public static string bundleIdentifier => bundle;
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Host.Report("url", url);
		}

		public static void Quit()
		{
			Runtime.Broadcast("OnApplicationQuit");
			Host.Report("quit", string.Empty);
		}

		// The scene loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Runtime.RequestLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.RequestLoad(name, op);
			return op;
		}

		// No advertising id here: the callback is not called, as on platforms without one.
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Report("log", message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// It is reported under the same "log" kind as Log, unlike Unity, which logs it at error
		/// level.
		/// </summary>
		public static void LogError(object message)
		{
			Log(message);
		}

		public static void LogException(Exception exception)
		{
			Log(exception.ToString());
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Runtime.RequestLoad(sceneName, null);
		}
	}
}
