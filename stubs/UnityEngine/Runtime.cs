// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, Random, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset()
		{
			deltaTime = time = timeSinceLevelLoad = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static bool held;
		internal static int downFrame = -1, upFrame = -1, keyFrame = -1;
		internal static KeyCode key;
		/// <summary>
		/// Only button 0 is tracked; Unity also reports the right and middle buttons (1 and 2),
		/// which always read false here.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKeyDown(KeyCode k) { return k == key && keyFrame == Time.frameCount; }
		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			held = false;
			downFrame = upFrame = keyFrame = -1;
			key = KeyCode.None;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 21
	}

	public static class Application
	{
		static string data;
		public static string dataPath {
			get {
				if (data != null) return data;
				foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "HeroesDefender")))
							return data = Path.Combine(d.FullName, "Assets");
				return data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}
		/// <summary>
		/// Platform and editor state are fixed here; Unity reports the player that is running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool isEditor { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name)
		{
			if (!EngineHost.HasScene(name)) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else EngineHost.pendingLevel = name;
		}
		public static void Quit() { EngineHost.Quit(); }
		/// <summary>
		/// The URL is only written to the console; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { EngineHost.ErrorCount++; Write("Error: ", message); }
		public static void LogException(Exception exception) { EngineHost.ErrorCount++; Write("Exception: ", exception); }
		/// <summary>
		/// Both draw nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Random
	{
		internal const int DefaultSeed = 12345;
		/// <summary>
		/// A fixed seed makes every run give the same numbers; Unity seeds its generator
		/// differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(DefaultSeed);
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
	}

	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static string loadedFrom;
		static Store S {
			get {
				if (store == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
				}
				return store;
			}
		}
		static void Write() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }
		static void Put<T>(Dictionary<string, T> d, string key, T v)
		{
			var s = S;
			s.ints.Remove(key); s.strings.Remove(key);
			d[key] = v;
			// Every change is written to disk at once; Unity keeps changes in memory until Save or
			// quitting.
			Write();
		}
		public static void SetInt(string key, int value) { Put(S.ints, key, value); }
		public static void SetString(string key, string value) { Put(S.strings, key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { var s = S; return s.ints.ContainsKey(key) || s.strings.ContainsKey(key); }
		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Write(); }
		public static void Save() { if (S != null) Write(); }
	}
}
