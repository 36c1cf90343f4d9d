// Engine stand-in: UnityEngine.Object (null-equality of destroyed objects, Destroy, Instantiate, finding), ScriptableObject, TextAsset, HideInInspector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal readonly int id = ++lastId;
		// destroyed: gone from the world (compares equal to null); destroying: Destroy was called, the frame's end will do it.
		internal bool destroyed, destroying;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool Alive(Object o) {
			return o is not null && !o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b) {
			return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other is null && !Alive(this);
		}

		public override int GetHashCode() {
			return id;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>Removes the object (a GameObject with its children) at the end of the frame; outside a frame, at once.</summary>
		public static void Destroy(Object obj) {
			if (!Alive(obj)) {
				return;
			}
			if (!EngineHost.inFrame) {
				EngineHost.DestroyNow(obj);
				return;
			}
			if (obj is GameObject go) {
				go.MarkDestroying();
			}
			obj.destroying = true;
			EngineHost.pendingDestroy.Add(obj);
		}

		/// <summary>Keeps the object's whole hierarchy through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.Root.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>The first component of that type on a live, active object of the scene.</summary>
		public static Object FindObjectOfType(Type type) {
			foreach (var go in EngineHost.objects) {
				if (go.InWorld && go.activeInHierarchy) {
					foreach (var c in go.components) {
						if (type.IsInstanceOfType(c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		/// <summary>A live copy of a GameObject (or of a component's object) with all children and components.
		/// Field values are copied; references into the original's hierarchy point into the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map) {
				if (pair.Key is Component from && !(from is Transform)) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			EngineHost.Awaken(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { tag = source.tag };
			go.SetActiveQuietly(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocal(source.transform);
			if (parent is not null) {
				go.transform.Attach(parent);
			}
			foreach (var c in source.components) {
				if (!(c is Transform)) {
					var made = (Component)Activator.CreateInstance(c.GetType(), true);
					made.gameObject = go;
					go.components.Add(made);
					map[c] = made;
				}
			}
			foreach (var child in source.transform.children) {
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Copies the fields a component type declares below the engine's Component/Behaviour/MonoBehaviour.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b) {
				((Behaviour)to).enabled = b.enabled;
			}
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(Declared)) {
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) {
						f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
					}
				}
			}
		}

		// Engine objects are re-pointed, arrays and lists copied; delegates, and objects the copy's own
		// constructor made, stay the copy's own; anything else is shared.
		static object CopyValue(object value, object own, Dictionary<Object, Object> map) {
			switch (value) {
			case null:
				return null;
			case Object o:
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			case Delegate _:
				return own;
			case string _:
			case ValueType _:
				return value;
			case Array array:
				var arrayCopy = (Array)array.Clone();
				if (array.Rank == 1 && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
					for (int i = 0; i < array.Length; i++) {
						arrayCopy.SetValue(CopyValue(array.GetValue(i), null, map), i);
					}
				}
				return arrayCopy;
			case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
				var listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) {
					listCopy.Add(item is Object e ? CopyValue(e, null, map) : item);
				}
				return listCopy;
			default:
				return own ?? value;
			}
		}
	}

	public class ScriptableObject : Object {
		public ScriptableObject() {
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
