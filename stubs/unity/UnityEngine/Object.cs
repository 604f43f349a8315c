// Stand-in for UnityEngine.Object (the Unity engine is not part of this project): identity, name,
// Unity's "fake null" (a destroyed object compares equal to null), Destroy at the end of the frame,
// Instantiate (deep copy of a GameObject tree, see Cloner.cs; other assets are copied shallowly), DontDestroyOnLoad.
using System;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			Object other = o as Object;
			if ((object)other == null && o != null) {
				return false;
			}
			return this == other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return destroyed ? "null" : name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj) {
			if (obj != null) {
				EngineLoop.QueueDestroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) {
				go = ((Component)target).gameObject;
			}
			if ((object)go != null) {
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original) {
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			if ((object)go != null) {
				return Cloner.Clone(go);
			}
			Object o = (Object)original.MemberwiseClone();
			o.name = original.name + "(Clone)";
			return o;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in EngineLoop.AllObjects()) {
				T c = go.activeInHierarchy ? go.GetComponent<T>() : null;
				if (c != null) {
					return c;
				}
			}
			return null;
		}
	}
}
