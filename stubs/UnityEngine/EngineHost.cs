// Engine stand-in: the host's part of Unity (loading scenes, running frames, delivering keys, holding prefabs). Not Unity API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		// Every GameObject not yet destroyed, prefabs included (GameObject.InWorld tells them apart), in creation order.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool inFrame;
		internal static int frameCount;
		static int buildDepth;
		static string pendingLevel;

		/// <summary>What Application.platform answers.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		/// <summary>Folder that Resources.Load reads.</summary>
		public static string resourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A fresh world: no objects, prefs, scenes, keys or coroutines; time, level name, platform and Random back to their start.</summary>
		public static void Reset() {
			foreach (var go in objects.ToArray()) {
				go.MarkDestroyed();
			}
			objects.Clear();
			pendingDestroy.Clear();
			routines.Clear();
			keysDown.Clear();
			keysNext.Clear();
			scenes.Clear();
			PlayerPrefs.DeleteAll();
			Physics.touching.Clear();
			Time.Reset();
			Application.loadedLevelName = "";
			platform = RuntimePlatform.WindowsPlayer;
			Random.seed = 0;
			inFrame = false;
			frameCount = 0;
			buildDepth = 0;
			pendingLevel = null;
		}

		/// <summary>The builder that Application.LoadLevel(name) runs.</summary>
		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>Runs a builder as a scene load does: Awake of what it makes waits until it returns.</summary>
		public static void Build(Action build) {
			buildDepth++;
			try {
				build();
			} finally {
				buildDepth--;
			}
			AwakenAll();
		}

		/// <summary>One frame of that many real seconds.</summary>
		public static void Frame(float seconds = 1f / 60f) {
			inFrame = true;
			frameCount++;
			Time.Advance(seconds);
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();
			try {
				AwakenAll();
				foreach (var b in Behaviours()) {
					if (b.awoken && !b.started && b.enabled && Runs(b)) {
						b.started = true;
						Call(b, "Start");
					}
				}
				foreach (var b in Behaviours()) {
					if (b.started && b.enabled && Runs(b)) {
						Call(b, "Update");
					}
				}
				Coroutine.ResumeAll();
				Physics.CheckTriggers();
			} finally {
				inFrame = false;
				keysDown.Clear();
			}
			var dying = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (var o in dying) {
				DestroyNow(o);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		/// <summary>Frames of step seconds until that many real seconds have passed.</summary>
		public static void Run(float seconds, float step = 1f / 60f) {
			int frames = (int)Math.Ceiling(seconds / step - 1e-4);
			for (int i = 0; i < frames; i++) {
				Frame(step);
			}
		}

		/// <summary>Frames until done() holds (checked before each frame) or maxSeconds pass; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds, float step = 1f / 60f) {
			double t = 0;
			while (!done() && t < maxSeconds - 1e-6) {
				Frame(step);
				t += step;
			}
			return done();
		}

		/// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
		public static void PressKey(KeyCode key) {
			keysNext.Add(key);
		}

		/// <summary>An object held outside the scene (with whatever is parented under it): no life cycle, not found by searches.</summary>
		public static GameObject NewPrefab(string name) {
			return new GameObject(name) { isPrefab = true };
		}

		// ---- what the rest of the stand-in calls ----

		static List<MonoBehaviour> Behaviours() {
			return objects.Where(go => go.InWorld).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		// Whether a behaviour's object still takes part in the frame.
		static bool Runs(MonoBehaviour b) {
			return !b.destroyed && !b.destroying && b.gameObject.InWorld && b.gameObject.activeInHierarchy;
		}

		// Awake for every component of go and its children that has become active in the world.
		internal static void Awaken(GameObject go) {
			if (buildDepth > 0) {
				return;
			}
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (!b.awoken && !b.destroyed && go.InWorld && go.activeInHierarchy) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (var child in go.transform.children.ToArray()) {
				Awaken(child.gameObject);
			}
		}

		static void AwakenAll() {
			foreach (var go in objects.ToArray()) {
				if (go.transform.parent is null) {
					Awaken(go);
				}
			}
		}

		// After go changed its own or its parents' active state (wasActive = active in hierarchy before).
		internal static void ActiveChanged(GameObject go, bool wasActive) {
			bool now = go.activeInHierarchy;
			if (wasActive && !now) {
				Coroutine.StopInactive();
			} else if (!wasActive && now) {
				Awaken(go);
			}
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) {
				return;
			}
			if (o is GameObject go) {
				go.transform.parent?.children.Remove(go.transform);
				go.MarkDestroyed();
			} else if (o is Component c && !(o is Transform)) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else if (!(o is Transform)) {
				o.destroyed = true;
			}
			Coroutine.StopInactive();
		}

		internal static void LoadLevel(string name) {
			if (inFrame) {
				pendingLevel = name;
			} else {
				LoadLevelNow(name);
			}
		}

		static void LoadLevelNow(string name) {
			foreach (var go in objects.ToArray()) {
				if (go.transform.parent is null && !go.isPrefab && !go.keep && !go.destroyed) {
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = name;
			if (scenes.TryGetValue(name, out var build)) {
				Build(build);
			}
		}

		// ---- script methods, found by name whatever their visibility; the most derived declaration wins ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Method(Type type, string name, params Type[] args) {
			var key = (type, name, args.Length);
			if (!methods.TryGetValue(key, out var found)) {
				for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethod(name, Declared, null, args, null);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void Call(MonoBehaviour b, string name) {
			Invoke(Method(b.GetType(), name), b);
		}

		internal static object Invoke(MethodInfo m, object target, params object[] args) {
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		// The method SendMessage calls: one taking the value (or, failing that, none), declared lowest in the class chain.
		internal static MethodInfo Receiver(Type type, string name, object value, bool hasValue) {
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo none = null;
				foreach (var m in t.GetMethods(Declared)) {
					if (m.Name != name) {
						continue;
					}
					var ps = m.GetParameters();
					if (ps.Length == 0) {
						none = m;
					} else if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
						return m;
					}
				}
				if (none != null) {
					return none;
				}
			}
			return null;
		}
	}
}
