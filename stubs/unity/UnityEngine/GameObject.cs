// Stand-in for UnityEngine.GameObject (the Unity engine is not part of this project): a named object
// with a Transform and components, active state and layer; Find by name or path among the active
// scene objects.
// A "template" object (a parsed prefab view) is not in the scene and gets no messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool template;
		internal bool keepOnLoad;
		Transform trans;

		/// <summary>
		/// A plain field, so any number is kept, while Unity's layer property rejects values
		/// outside 0 to 31 with an error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, false) {
		}

		internal GameObject(string name, bool template) {
			this.name = name;
			this.template = template;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			if (!template) {
				EngineLoop.Register(this);
			}
		}

		public Transform transform {
			get { return trans; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeFlag; }
		}

		public bool activeInHierarchy {
			get {
				if (template || !activeFlag) {
					return false;
				}
				Transform p = trans.parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (activeFlag != value) {
				EngineLoop.ChangeActive(this, () => activeFlag = value);
			}
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject go in EngineLoop.AllObjects()) {
					if ((object)go.trans.parent == null && go.name == parts[0]) {
						Transform t = go.trans.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) {
							return t.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.AllObjects()) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(req.type) == null) {
					AddComponent(req.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			if (!template) {
				EngineLoop.Register(c);
				if (activeInHierarchy) {
					EngineLoop.Wake(c);
				}
			}
		}

		/// <summary>
		/// A type argument that is neither a Component nor an interface just gives the default
		/// value here, while Unity throws an ArgumentException for it.
		/// </summary>
		public T GetComponent<T>() {
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		internal Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !(template ? activeFlag : activeInHierarchy)) {
				return;
			}
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					list.Add((T)(object)c);
				}
			}
			foreach (Transform t in trans.children.ToArray()) {
				t.gameObject.Collect(list, includeInactive);
			}
		}
	}
}
