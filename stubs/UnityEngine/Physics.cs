// Engine stand-in: Unity's physics as the game uses it (Collider, BoxCollider, Physics.RaycastAll, RaycastHit, OnTriggerEnter).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	/// <summary>Its world box is position + center × scale, of size × |scale| (rotation is not applied).</summary>
	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal void WorldBox(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 half = Vector3.Scale(size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) / 2f;
			min = c - half;
			max = c + half;
		}
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics {
		// Pairs of colliders (by id) that overlapped in the last frame's check.
		internal static HashSet<long> touching = new HashSet<long>();

		/// <summary>Every enabled BoxCollider of an active object that the ray crosses within distance (one it starts inside
		/// is hit at distance 0), nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) {
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			if (d == Vector3.zero) {
				return hits.ToArray();
			}
			foreach (var box in Boxes()) {
				box.WorldBox(out var min, out var max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Mathf.Abs(d[i]) < 1e-9f) {
						if (origin[i] < min[i] || origin[i] > max[i]) {
							far = float.NegativeInfinity;
						}
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near <= far && far >= 0 && near <= distance) {
					float at = Mathf.Max(near, 0);
					hits.Add(new RaycastHit { collider = box, point = origin + d * at, distance = at });
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static List<BoxCollider> Boxes() {
			return EngineHost.objects.Where(go => go.InWorld && go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
		}

		// Once a frame: colliders of different objects that start to overlap call OnTriggerEnter(other) on both sides
		// (objects Destroy was called on this frame take no part).
		internal static void CheckTriggers() {
			var boxes = Boxes().Where(b => !b.destroying).ToList();
			var min = new Vector3[boxes.Count];
			var max = new Vector3[boxes.Count];
			for (int i = 0; i < boxes.Count; i++) {
				boxes[i].WorldBox(out min[i], out max[i]);
			}
			var now = new HashSet<long>();
			var entering = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (ReferenceEquals(boxes[i].gameObject, boxes[j].gameObject) || !Overlap(min[i], max[i], min[j], max[j])) {
						continue;
					}
					int a = boxes[i].id, b = boxes[j].id;
					long key = (long)System.Math.Min(a, b) << 32 | (uint)System.Math.Max(a, b);
					now.Add(key);
					if (!touching.Contains(key)) {
						entering.Add((boxes[i], boxes[j]));
					}
				}
			}
			touching = now;
			foreach (var (a, b) in entering) {
				TriggerEnter(a.gameObject, b);
				TriggerEnter(b.gameObject, a);
			}
		}

		static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB) {
			for (int i = 0; i < 3; i++) {
				if (minA[i] > maxB[i] || minB[i] > maxA[i]) {
					return false;
				}
			}
			return true;
		}

		static void TriggerEnter(GameObject go, Collider other) {
			if (!go.InWorld || !go.activeInHierarchy) {
				return;
			}
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (b.awoken) {
					EngineHost.Invoke(EngineHost.Method(b.GetType(), "OnTriggerEnter", typeof(Collider)), b, other);
				}
			}
		}
	}
}
