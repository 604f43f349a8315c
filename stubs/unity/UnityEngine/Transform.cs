// Stand-in for UnityEngine.Transform (the Unity engine is not part of this project): the hierarchy
// (parent, children in order, Find by name or path, including inactive children) and local/world
// position, rotation and scale (world = parents' transforms applied in turn).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps a parent, ordered children and local position, rotation and scale, and derives world
	/// values through the parents. Unlike Unity's, rotation, root, TransformPoint and
	/// InverseTransformPoint are not public here. lossyScale multiplies scales axis by axis and
	/// ignores rotation, where Unity's accounts for it.
	/// </summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTrans;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTrans; }
			set { SetParent(value); }
		}

		// As Unity's parent setter: the world position, rotation and scale stay.
		void SetParent(Transform p) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			EngineLoop.ChangeActive(go, () => {
				if ((object)parentTrans != null) {
					parentTrans.children.Remove(this);
				}
				parentTrans = p;
				if ((object)p != null) {
					p.children.Add(this);
				}
			});
			position = pos;
			rotation = rot;
			Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		internal void SetParentRaw(Transform p) {
			parentTrans = p;
			p.children.Add(this);
		}

		static float Div(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		internal Transform root {
			get { return (object)parentTrans == null ? this : parentTrans.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.FindChild(part);
				if ((object)t == null) {
					return null;
				}
			}
			return t;
		}

		Transform FindChild(string name) {
			foreach (Transform c in children) {
				if (c.go.name == name) {
					return c;
				}
			}
			return null;
		}

		Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return (object)parentTrans == null ? v : parentTrans.TransformPoint(v);
		}

		Vector3 InverseTransformPoint(Vector3 p) {
			if ((object)parentTrans != null) {
				p = parentTrans.InverseTransformPoint(p);
			}
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 position {
			get { return (object)parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition); }
			set { localPosition = (object)parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
		}

		Quaternion rotation {
			get { return (object)parentTrans == null ? localRotation : parentTrans.rotation * localRotation; }
			set { localRotation = (object)parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return (object)parentTrans == null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale); }
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
