// Stand-in for the copy that UnityEngine.Object.Instantiate makes (the Unity engine is not part of
// this project): the GameObject tree with its components is copied into the scene; the root is
// named "<name>(Clone)". Fields are copied by reflection: all instance fields of a component that
// never woke (a prefab template), only public and [SerializeField] ones of a live one (as Unity
// serializes them). References to objects/components inside the tree point to the copies; arrays,
// lists and the game's own [Serializable] classes are copied; other objects (dictionaries,
// delegates) keep the copy's own initial value. Awake/OnEnable run once the copy is in the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		internal static GameObject Clone(GameObject src) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject copy = CopyTree(src, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach (Component[] p in pairs) {
				if (p[0] is Behaviour) {
					((Behaviour)p[1]).enabled = ((Behaviour)p[0]).enabled;
				}
				CopyFields(p[0], p[1], p[0].GetType(), !p[0].awoken, map, 0);
			}
			Register(copy, true);
			EngineLoop.ChangeActive(copy, () => copy.template = false);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component[]> pairs) {
			GameObject go = new GameObject(src.name, true);
			go.activeFlag = src.activeFlag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform;
			map[st] = go.transform;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in st.children) {
				CopyTree(child.gameObject, map, pairs).transform.SetParentRaw(go.transform);
			}
			return go;
		}

		// The root stays a template until the caller puts it into the scene (then Awake etc. run).
		static void Register(GameObject go, bool root) {
			go.template = root;
			EngineLoop.Register(go);
			foreach (Component c in go.components) {
				EngineLoop.Register(c);
			}
			foreach (Transform t in go.transform.children) {
				Register(t.gameObject, false);
			}
		}

		static void CopyFields(object src, object dst, Type type, bool all, Dictionary<Object, Object> map, int depth) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) {
						continue;
					}
					if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) {
						continue;
					}
					bool ok;
					object v = CopyValue(f.GetValue(src), all, map, depth, out ok);
					if (ok) {
						f.SetValue(dst, v);
					}
				}
			}
		}

		static object CopyValue(object v, bool all, Dictionary<Object, Object> map, int depth, out bool ok) {
			ok = true;
			if (v == null || v is string || v is ValueType) {
				return v;
			}
			Object o = v as Object;
			if ((object)o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = v.GetType();
			if (depth > 7) {
				ok = false;
				return null;
			}
			if (v is Array) {
				Array src = (Array)v;
				Array arr = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) {
					bool eok;
					object e = CopyValue(src.GetValue(i), all, map, depth + 1, out eok);
					arr.SetValue(eok ? e : src.GetValue(i), i);
				}
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) {
					bool eok;
					object e = CopyValue(item, all, map, depth + 1, out eok);
					list.Add(eok ? e : item);
				}
				return list;
			}
			if (type.Assembly == typeof(Object).Assembly && type.IsSerializable && !(v is Delegate)) {
				object copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
				CopyFields(v, copy, type, all, map, depth + 1);
				return copy;
			}
			ok = false;
			return null;
		}
	}
}
