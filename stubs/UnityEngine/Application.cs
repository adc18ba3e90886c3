// Stand-in for the Unity engine's Application, Resources, Time, Screen and Debug (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hugarian = Hungarian
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		static readonly string defaultDataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		static string pStreamingAssetsPath;

		public static string dataPath { get; set; } = defaultDataPath;
		// Follows dataPath (dataPath/StreamingAssets) unless set.
		public static string streamingAssetsPath
		{
			get { return pStreamingAssetsPath ?? dataPath + "/StreamingAssets"; }
			set { pStreamingAssetsPath = value; }
		}
		public static string persistentDataPath { get; set; } = DefaultPersistentDataPath();
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isQuitting { get; private set; }
		// The desktop player of this machine unless set.
		public static RuntimePlatform platform { get; set; } = DefaultPlatform();
		// Every web page asked for by OpenURL, in order (no browser here).
		public static readonly List<string> openedURLs = new List<string>();

		// Builds the named scene (additive: beside the loaded ones); the host registers it.
		public static Action<string, bool> sceneLoader;
		// Every scene asked for, in order.
		public static readonly List<string> loadRequests = new List<string>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();

		// As in Unity the level comes on a later frame: at the end of the running (or next) frame.
		public static void LoadLevel(string name) { RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { RequestLoad(name, true); }

		static void RequestLoad(string name, bool additive)
		{
			loadRequests.Add(name);
			pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
		}

		internal static void PerformLoads()
		{
			KeyValuePair<string, bool>[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (KeyValuePair<string, bool> load in loads)
			{
				if (sceneLoader == null) continue;
				if (!load.Value) Engine.ClearScene();
				sceneLoader(load.Key, load.Value);
			}
		}

		public static void Quit() { isQuitting = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }

		// Screenshots are the renderer's part: nothing is written.
		public static void CaptureScreenshot(string filename, int superSize = 0) { }

		static RuntimePlatform DefaultPlatform()
		{
			if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
			return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		}

		static string DefaultPersistentDataPath() { return Path.Combine(Path.GetTempPath(), "unity-persistent-data"); }

		internal static void ResetApplication()
		{
			dataPath = defaultDataPath;
			pStreamingAssetsPath = null;
			persistentDataPath = DefaultPersistentDataPath();
			systemLanguage = SystemLanguage.English;
			isQuitting = false;
			platform = DefaultPlatform();
			openedURLs.Clear();
			sceneLoader = null;
			loadRequests.Clear();
			pendingLoads.Clear();
		}
	}

	public static class Resources
	{
		// Serves Resources.Load(path, type); the host registers it.
		public static Func<string, Type, Object> loader;
		// Every path asked for, in order.
		public static readonly List<string> requests = new List<string>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A game object served here is a prefab: it stays out of the scene (no Update, not found).
		public static Object Load(string path, Type systemTypeInstance)
		{
			requests.Add(path);
			Object asset = loader?.Invoke(path, systemTypeInstance);
			if (asset is GameObject go) go.transform.root.gameObject.asset = true;
			return asset;
		}
	}

	public static class Time
	{
		internal static double timeValue;

		public static float time { get { return (float)timeValue; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float frameTime)
		{
			unscaledDeltaTime = frameTime;
			deltaTime = frameTime * timeScale;
			timeValue += deltaTime;
		}

		internal static void ResetTime()
		{
			timeValue = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	// Writes to standard output.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}
