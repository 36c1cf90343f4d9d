// Engine stand-in: UnityEngine.GameObject (name, tag, active state, components, tag search, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		// isPrefab: held by the host outside the scene (EngineHost.NewPrefab); keep: DontDestroyOnLoad.
		internal bool isPrefab, keep;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			EngineHost.ActiveChanged(this, was);
		}

		internal void SetActiveQuietly(bool value) {
			active = value;
		}

		internal GameObject Root {
			get { return transform.parent is null ? this : transform.parent.gameObject.Root; }
		}

		// Part of the scene: not destroyed and not (under) a prefab.
		internal bool InWorld {
			get { return !destroyed && !Root.isPrefab; }
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Awaken(this);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (var c in components) {
				if (c is T found) {
					return found;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().ToArray();
		}

		/// <summary>The first T on this object or below it, looking only at active objects.</summary>
		public T GetComponentInChildren<T>() where T : Component {
			if (!activeInHierarchy) {
				return null;
			}
			var found = GetComponent<T>();
			foreach (var child in transform.children) {
				if (found is not null) {
					break;
				}
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineHost.objects.Where(go => go.InWorld && go.activeInHierarchy && go.tag == tag).ToArray();
		}

		public void SendMessage(string methodName) {
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value) {
			Send(methodName, value, true);
		}

		// Calls the method on every MonoBehaviour of an active object; no receiver is logged.
		void Send(string methodName, object value, bool hasValue) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (var b in components.OfType<MonoBehaviour>().ToArray()) {
					var m = EngineHost.Receiver(b.GetType(), methodName, value, hasValue);
					if (m != null) {
						received = true;
						EngineHost.Invoke(m, b, value);
					}
				}
			}
			if (!received) {
				Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		internal void MarkDestroying() {
			destroying = true;
			foreach (var c in components) {
				c.destroying = true;
			}
			foreach (var child in transform.children) {
				child.gameObject.MarkDestroying();
			}
		}

		// Takes the object and its children out of the world.
		internal void MarkDestroyed() {
			EngineHost.objects.Remove(this);
			destroyed = true;
			foreach (var c in components) {
				c.destroyed = true;
			}
			foreach (var child in transform.children) {
				child.gameObject.MarkDestroyed();
			}
		}
	}
}
