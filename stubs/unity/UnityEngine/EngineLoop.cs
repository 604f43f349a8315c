// Stand-in for the Unity engine's player loop (the Unity engine is not part of this project); this
// class exists only in the stand-in: the host program and the tests drive the game through it.
// A frame: Time advances 1/30 s, input, the plug-ins' answers queued by Later, Start (before a
// component's first Update), Update, coroutines, Animators, LateUpdate, OnGUI, end-of-frame destroys
// (OnDisable, OnDestroy), then a pending scene load (roots not kept by DontDestroyOnLoad are
// destroyed, OnLevelWasLoaded follows).
// Messages are found by name on the class and its bases, any visibility; an exception thrown by one
// is logged (as Unity does) and the frame goes on. Before a frame, downloads still in flight are
// waited for (so tests do not depend on the machine's speed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		/// <summary>Every line Debug wrote since the last Reset.</summary>
		public static List<string> Log = new List<string>();

		static List<GameObject> objects = new List<GameObject>();
		static List<Component> comps = new List<Component>();
		static List<Object> toDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Action> later = new List<Action>();
		internal static string pendingScene;
		internal static AsyncOperation pendingSceneOp;

		/// <summary>Drops every object at once (no messages) and every cache; Time, Input, Screen and
		/// Application (Android, English) start afresh; PlayerPrefs are read again from the save folder.</summary>
		public static void Reset(string resourcesRoot, string persistentDataPath) {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			comps.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			later.Clear();
			Log.Clear();
			pendingScene = null;
			pendingSceneOp = null;
			Resources.Reset(resourcesRoot);
			PlayerPrefs.Reset(persistentDataPath);
			Time.Reset();
			Input.Reset();
			Screen.width = 640;
			Screen.height = 960;
			Application.Reset(persistentDataPath);
		}

		/// <summary>A plug-in's answer from the platform (sign-in, billing): it arrives at the next frame,
		/// never inside the call that asked for it.</summary>
		public static void Later(Action action) {
			later.Add(action);
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame() {
			WWW.WaitForPending();
			Time.Advance();
			Input.BeginFrame();
			List<Action> answers = new List<Action>(later);
			later.Clear();
			foreach (Action action in answers) {
				try {
					action();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
			foreach (MonoBehaviour m in Behaviours()) {
				if (Runs(m) && !m.started) {
					m.started = true;
					Call(m, "Start");
				}
			}
			foreach (MonoBehaviour m in Behaviours()) {
				if (Runs(m) && m.started) {
					Call(m, "Update");
				}
			}
			StepCoroutines();
			foreach (Component c in comps.ToArray()) {
				Animator a = c as Animator;
				if ((object)a != null && !a.destroyed && a.enabled && a.go.activeInHierarchy) {
					a.Tick(Time.deltaTime);
				}
			}
			foreach (MonoBehaviour m in Behaviours()) {
				if (Runs(m) && m.started) {
					Call(m, "LateUpdate");
				}
			}
			Event.current = Input.KeyEvent();
			foreach (MonoBehaviour m in Behaviours()) {
				if (Runs(m) && m.started) {
					Call(m, "OnGUI");
				}
			}
			Event.current = null;
			ProcessDestroys();
			if (pendingScene != null) {
				LoadPendingScene();
			}
			Input.EndFrame();
		}

		/// <summary>The live scene objects, oldest first (prefab templates are not in the scene).</summary>
		public static IEnumerable<GameObject> AllObjects() {
			return objects.ToArray();
		}

		/// <summary>The newest active-in-hierarchy scene object of that name, or null. "Parent/Name" asks
		/// for the one under that parent (any depth of path).</summary>
		public static GameObject FindActive(string name, string component = null) {
			string[] path = name.Split('/');
			for (int i = objects.Count - 1; i >= 0; i--) {
				if (objects[i].activeInHierarchy && EndsWith(objects[i].transform, path) && (component == null || objects[i].GetComponent(component) != null)) {
					return objects[i];
				}
			}
			return null;
		}

		static bool EndsWith(Transform t, string[] path) {
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.name != path[i]) {
					return false;
				}
			}
			return true;
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in comps) {
				if (c is MonoBehaviour) {
					list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour m) {
			return !m.destroyed && m.awoken && m.enabled && m.go.activeInHierarchy;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static void Register(Component c) {
			comps.Add(c);
		}

		// --- messages ---

		internal static MethodInfo FindMethod(Type type, string name, int args) {
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethod) {
						found = mi;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name, params object[] args) {
			MethodInfo mi = FindMethod(c.GetType(), name, args.Length);
			if (mi == null) {
				return false;
			}
			try {
				object result = mi.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) {
					StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}

		// Unity sends no message to an inactive object.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour)) {
					continue;
				}
				if (!hasValue || !Call(c, name, value)) {
					Call(c, name);
				}
			}
		}

		internal static void Wake(Component c) {
			if (c.awoken) {
				return;
			}
			c.awoken = true;
			Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if ((object)b != null && b.enabled && !b.destroyed && b.go.activeInHierarchy) {
				SendEnable(b);
			}
		}

		internal static void SendEnable(Behaviour b) {
			if (!b.enableSent) {
				b.enableSent = true;
				Call(b, "OnEnable");
			}
		}

		internal static void SendDisable(Behaviour b) {
			if (b.enableSent) {
				b.enableSent = false;
				Call(b, "OnDisable");
			}
			if (b is Animator) {
				((Animator)b).Rewind();
			}
		}

		// Runs a change of active state or parent; sends OnEnable/OnDisable if activeInHierarchy changed.
		internal static void ChangeActive(GameObject go, Action change) {
			bool before = go.activeInHierarchy;
			change();
			if (go.activeInHierarchy == before || go.template) {
				return;
			}
			if (before) {
				Deactivate(go);
			} else {
				Activate(go);
			}
		}

		static void Activate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) {
					return;
				}
				if (!c.awoken) {
					Wake(c);
				} else if (c is Behaviour && ((Behaviour)c).enabled) {
					SendEnable((Behaviour)c);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				if (t.gameObject.activeInHierarchy) {
					Activate(t.gameObject);
				}
			}
		}

		static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is Behaviour) {
					SendDisable((Behaviour)c);
				}
				if (c is MonoBehaviour) {
					StopCoroutines((MonoBehaviour)c);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				if (t.gameObject.activeSelf) {
					Deactivate(t.gameObject);
				}
			}
		}

		// --- destroy ---

		internal static void QueueDestroy(Object obj) {
			if (!toDestroy.Contains(obj)) {
				toDestroy.Add(obj);
			}
		}

		static void ProcessDestroys() {
			while (toDestroy.Count > 0) {
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) {
					DestroyNow(o);
				}
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) {
				return;
			}
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if ((object)go != null) {
				if (go.activeInHierarchy) {
					Deactivate(go);
				}
				SendDestroy(go);
				Transform p = go.transform.parent;
				if ((object)p != null) {
					p.children.Remove(go.transform);
				}
				MarkDestroyed(go);
			} else if ((object)comp != null && !(comp is Transform)) {
				if (comp is Behaviour) {
					SendDisable((Behaviour)comp);
				}
				if (comp is MonoBehaviour) {
					StopCoroutines((MonoBehaviour)comp);
					if (comp.awoken) {
						Call(comp, "OnDestroy");
					}
				}
				comp.go.components.Remove(comp);
				comps.Remove(comp);
				comp.destroyed = true;
			} else if ((object)comp == null) {
				o.destroyed = true;
			}
		}

		static void SendDestroy(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is MonoBehaviour) {
					Call(c, "OnDestroy");
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				SendDestroy(t.gameObject);
			}
		}

		static void MarkDestroyed(GameObject go) {
			foreach (Transform t in go.transform.children) {
				MarkDestroyed(t.gameObject);
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				comps.Remove(c);
				if (c is MonoBehaviour) {
					StopCoroutines((MonoBehaviour)c);
				}
			}
		}

		// --- scenes ---

		static void LoadPendingScene() {
			pendingScene = null;
			foreach (GameObject go in objects.ToArray()) {
				if ((object)go.transform.parent == null && !go.keepOnLoad && !go.destroyed) {
					DestroyNow(go);
				}
			}
			ProcessDestroys();
			if (pendingSceneOp != null) {
				pendingSceneOp.isDone = true;
				pendingSceneOp = null;
			}
			foreach (MonoBehaviour m in Behaviours()) {
				if (!m.destroyed && m.awoken && m.go.activeInHierarchy) {
					Call(m, "OnLevelWasLoaded", 0);
				}
			}
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines) {
				if (ReferenceEquals(co.owner, owner)) {
					co.done = true;
				}
			}
		}

		static void StepCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && co.owner.destroyed) {
					co.done = true;
				}
				if (!co.done && Ready(co.waitFor)) {
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
		}

		static bool Ready(object w) {
			if (w is WWW) {
				return ((WWW)w).isDone;
			}
			if (w is AsyncOperation) {
				return ((AsyncOperation)w).isDone;
			}
			if (w is Coroutine) {
				return ((Coroutine)w).done;
			}
			return true;
		}

		static void Step(Coroutine co) {
			try {
				if (co.routine.MoveNext()) {
					co.waitFor = co.routine.Current;
					if (co.waitFor is IEnumerator) {
						co.waitFor = StartCoroutine(co.owner, (IEnumerator)co.waitFor);
					}
				} else {
					co.done = true;
				}
			} catch (Exception e) {
				co.done = true;
				Debug.LogException(e);
			}
		}
	}
}
