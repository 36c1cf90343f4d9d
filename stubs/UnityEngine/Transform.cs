// Engine stand-in: UnityEngine.Transform (parent and children, local and world position, scale and Euler angles).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>World values compose as parent position + parent z-rotation of (parent scale × local); angles add up.</summary>
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 local;
		Vector3 localEuler;
		Vector3 scale = Vector3.one;

		/// <summary>Setting it keeps the world position, angles and scale.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 pos = position, euler = eulerAngles, lossy = lossyScale;
				bool was = gameObject.activeInHierarchy;
				parentTransform?.children.Remove(this);
				parentTransform = null;
				if (value is not null) {
					Attach(value);
				}
				position = pos;
				eulerAngles = euler;
				scale = parentTransform is null ? lossy : Divide(lossy, parentTransform.lossyScale);
				EngineHost.ActiveChanged(gameObject, was);
			}
		}

		internal void Attach(Transform newParent) {
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		internal void CopyLocal(Transform other) {
			local = other.local;
			localEuler = other.localEuler;
			scale = other.scale;
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>The child of that name ("a/b" goes down a path).</summary>
		public Transform FindChild(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t is null) {
					return null;
				}
			}
			return t;
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		public Vector3 localPosition {
			get { return local; }
			set { local = value; }
		}

		public Vector3 localScale {
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 localEulerAngles {
			get { return localEuler; }
			set { localEuler = Quaternion.Wrap(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform is null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Vector3 position {
			get {
				if (parentTransform is null) {
					return local;
				}
				// Only the parent's z angle turns the child's offset here. Unity turns it by the
				// parent's full rotation, so a parent's x or y angles move its children in Unity
				// but not in this stub.
				return parentTransform.position + RotateZ(Vector3.Scale(parentTransform.lossyScale, local), parentTransform.eulerAngles.z);
			}
			set {
				local = parentTransform is null ? value : Divide(RotateZ(value - parentTransform.position, -parentTransform.eulerAngles.z), parentTransform.lossyScale);
			}
		}

		public Vector3 eulerAngles {
			// Parent and local angles add axis by axis here. Unity multiplies the rotations, which
			// agrees with this only for turns about a single axis.
			get { return parentTransform is null ? localEuler : Quaternion.Wrap(parentTransform.eulerAngles + localEuler); }
			set { localEulerAngles = parentTransform is null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		/// <summary>The x axis turned by the world angles (z, then x, then y, as Unity applies them).</summary>
		public Vector3 right {
			get {
				Vector3 e = eulerAngles * Mathf.Deg2Rad;
				float sx = Mathf.Sin(e.x), cx = Mathf.Cos(e.x), sy = Mathf.Sin(e.y), cy = Mathf.Cos(e.y), sz = Mathf.Sin(e.z), cz = Mathf.Cos(e.z);
				return new Vector3(cz * cy + sz * sx * sy, sz * cx, sz * sx * cy - cz * sy);
			}
		}

		static Vector3 RotateZ(Vector3 v, float degrees) {
			float r = degrees * Mathf.Deg2Rad, s = Mathf.Sin(r), c = Mathf.Cos(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		static Vector3 Divide(Vector3 v, Vector3 by) {
			return new Vector3(by.x == 0 ? 0 : v.x / by.x, by.y == 0 ? 0 : v.y / by.y, by.z == 0 ? 0 : v.z / by.z);
		}
	}
}
