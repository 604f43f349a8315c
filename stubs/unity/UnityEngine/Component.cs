// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the Unity engine is not part of this
// project): a component belongs to one GameObject; engine messages (Awake, Start, Update, ...) are
// sent by EngineLoop by name through reflection; coroutines are stepped by EngineLoop each frame.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>(false);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool enableSent;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				if (awoken && go.activeInHierarchy) {
					if (value) {
						EngineLoop.SendEnable(this);
					} else {
						EngineLoop.SendDisable(this);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartCoroutine(this, routine);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal bool done;
	}
}
