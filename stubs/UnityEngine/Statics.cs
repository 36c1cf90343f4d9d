// Engine stand-in: Unity's static services (Time, Random, Debug, PlayerPrefs, Resources, Application, Input) and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		internal static double scaled, real;

		/// <summary>The frame's real seconds times timeScale.</summary>
		public static float deltaTime { get; private set; }
		/// <summary>The frame's real seconds, whatever the timeScale.</summary>
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time {
			get { return (float)scaled; }
		}

		/// <summary>Real seconds since the start; it goes on at timeScale 0.</summary>
		public static float realtimeSinceStartup {
			get { return (float)real; }
		}

		internal static void Advance(float seconds) {
			real += seconds;
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			scaled += deltaTime;
		}

		internal static void Reset() {
			scaled = real = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
		}
	}

	public static class Random {
		static System.Random random = new System.Random(0);
		static int seedValue;

		public static int seed {
			get { return seedValue; }
			set {
				seedValue = value;
				random = new System.Random(value);
			}
		}

		/// <summary>min ≤ result &lt; max (for max &lt; min: max &lt; result ≤ min).</summary>
		public static int Range(int min, int max) {
			if (min == max) {
				return min;
			}
			return min < max ? random.Next(min, max) : min - random.Next(min - max);
		}

		/// <summary>min ≤ result ≤ max.</summary>
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		public static float value {
			get { return (float)random.NextDouble(); }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Kept in memory only.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) {
			return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save() {
			// nothing to write: the values live in memory
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>A TextAsset from the file at EngineHost.resourcesPath/path.* (.json, then .txt, then any);
		/// for typeof(GameObject), a blank prefab named after the file when a file stands there; else null.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Find(path);
			if (file == null) {
				return null;
			}
			string key = systemTypeInstance.Name + ":" + file;
			if (loaded.TryGetValue(key, out var asset) && asset) {
				return asset;
			}
			string assetName = Path.GetFileName(path);
			if (systemTypeInstance == typeof(GameObject)) {
				asset = EngineHost.NewPrefab(assetName);
			} else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
				asset = new TextAsset { name = assetName, text = File.ReadAllText(file) };
			} else {
				return null;
			}
			loaded[key] = asset;
			return asset;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		static string Find(string path) {
			string full = Path.Combine(EngineHost.resourcesPath, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) {
				return null;
			}
			return Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
				.OrderBy(f => f.EndsWith(".json") ? 0 : f.EndsWith(".txt") ? 1 : 2)
				.FirstOrDefault();
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform {
			get { return EngineHost.platform; }
		}

		/// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones, not prefabs) and runs the scene's builder;
		/// inside a frame, at its end.</summary>
		public static void LoadLevel(string name) {
			EngineHost.LoadLevel(name);
		}
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return EngineHost.keysDown.Contains(key);
		}
	}

	public enum RuntimePlatform {
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}
}
