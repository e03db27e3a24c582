// Stand-in for the Unity engine (UnityEngine): application, scenes, time, input, screen, device,
// player preferences, resources and the log, as an Android phone would give them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string streamingAssetsPath => "file://" + Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		public static void LoadLevel(string name)
		{
			if (Known(name)) Host.QueueLoad(name, false, null);
		}
		public static AsyncOperation LoadLevelAsync(string name) => Queue(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Queue(name, true);

		static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation();
			if (Known(name)) Host.QueueLoad(name, additive, op);
			return op;
		}

		static bool Known(string name)
		{
			if (name != null && Host.HasScene(name)) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		public static void Quit()
		{
			Console.WriteLine("[quit]");
			Host.Quitting = true;
		}

		/// <summary>
		/// Finishes at once and grants every mode without asking, unlike Unity, which shows the
		/// user a permission request first.
		/// </summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
		public static bool HasUserAuthorization(UserAuthorization mode) => true;
	}

	public static class Time
	{
		public static float time => (float)Host.time;
		public static float deltaTime => Host.FrameTime;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp;

		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Always zero in this stub, unlike Unity, which reads the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration => Vector3.zero;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		/// <summary>
		/// Only button 0 is ever reported here, unlike Unity, which also reports the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		public static void HostKeyUp(KeyCode key) => keysUp.Add(key);
		public static void HostMouseDown(Vector3 pos) { mousePosition = pos; mouseDown = true; }
		public static void HostMouseUp(Vector3 pos) { mousePosition = pos; mouseUp = true; }

		internal static void Clear()
		{
			keysUp.Clear();
			mouseDown = mouseUp = false;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Android Phone";
		public static string deviceName => "phone";
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string deviceUniqueIdentifier => "0000000000000001";
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}

	public static class Resources
	{
		// The prefab the host registered under that name (built once, as an asset), or null.
		public static Object Load(string path) => Host.LoadPrefab(path);
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
		/// <summary>
		/// Warnings and errors print just like plain messages here, unlike Unity, which logs each
		/// at its own severity.
		/// </summary>
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
	}

	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, High }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	[Flags] public enum UserAuthorization { WebCam = 1, Microphone = 2 }
	public enum DeviceType { Handheld }
	public enum AndroidActivityIndicatorStyle { Small }
	public enum KeyCode { Escape = 27 }
}
