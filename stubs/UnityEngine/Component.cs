// Engine stand-in: UnityEngine.Component, Behaviour and MonoBehaviour, with coroutines (Coroutine, YieldInstruction, WaitForSeconds).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		/// <summary>Unity 4's shortcut for GetComponent&lt;Camera&gt;().</summary>
		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component {
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return gameObject.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	/// <summary>Base of the scripts: EngineHost calls their Awake, Start, Update and OnTriggerEnter by name.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Runs the routine at once up to its first yield, then each frame after the Updates.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			EngineHost.routines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Ends every routine this behaviour started.</summary>
		public void StopAllCoroutines() {
			foreach (var c in EngineHost.routines.ToArray()) {
				if (c.owner == this) {
					c.Stop();
				}
			}
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>A running routine. It waits a frame on null (or anything unknown), scaled time on WaitForSeconds,
	/// runs a yielded IEnumerator inside itself and waits for a yielded Coroutine to end.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly List<IEnumerator> stack = new List<IEnumerator>();
		int frame;
		double until;
		Coroutine waitFor;
		bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Add(routine);
		}

		bool Ready {
			get { return frame <= EngineHost.frameCount && Time.scaled + 1e-6 >= until && (waitFor is null || waitFor.done); }
		}

		internal void Step() {
			while (!done) {
				var top = stack[stack.Count - 1];
				bool more;
				try {
					more = top.MoveNext();
				} catch {
					Stop();
					throw;
				}
				if (done) {
					return;
				}
				if (!more) {
					stack.RemoveAt(stack.Count - 1);
					if (stack.Count == 0) {
						Stop();
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator inner) {
					stack.Add(inner);
					continue;
				}
				frame = EngineHost.frameCount + 1;
				until = yielded is WaitForSeconds wait ? Time.scaled + wait.seconds : 0;
				waitFor = yielded as Coroutine;
				return;
			}
		}

		internal void Stop() {
			done = true;
			EngineHost.routines.Remove(this);
		}

		internal static void ResumeAll() {
			foreach (var c in EngineHost.routines.ToArray()) {
				if (!c.done && c.Ready) {
					c.Step();
				}
			}
		}

		// Ends the routines of behaviours destroyed or no longer active in the hierarchy.
		internal static void StopInactive() {
			foreach (var c in EngineHost.routines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.Stop();
				}
			}
		}
	}
}
