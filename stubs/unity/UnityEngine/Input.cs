// Stand-in for UnityEngine.Input, Touch, KeyCode, Event and GUI (the Unity engine is not part of this
// project). The host drives them: SetPointer/ReleasePointer (screen pixels) are queued and each
// frame takes the next one, so a press and a release given between two frames still span two
// frames; the pointer is both mouse button 0 and touch 0 (Began, Moved/Stationary, Ended).
// PressKey and Type act on the next frame; during OnGUI, Event.current carries the pressed key and
// GUI.TextField appends the typed characters.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0,
		Return = 13,
		Escape = 27,
		F2 = 283,
		Mouse2 = 325
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		struct PointerEvent {
			public Vector2 pos;
			public bool down;
		}

		static Queue<PointerEvent> pointerQueue = new Queue<PointerEvent>();
		static Vector2 pointerPos;
		static bool held;
		static bool pressedNow;
		static bool releasedNow;
		static Vector2 moved;
		static List<KeyCode> keysNext = new List<KeyCode>();
		static List<KeyCode> keys = new List<KeyCode>();
		static string typedNext = "";

		public static string inputString { get; private set; }

		// --- host side ---

		public static void SetPointer(float x, float y, bool down) {
			PointerEvent e;
			e.pos = new Vector2(x, y);
			e.down = down;
			pointerQueue.Enqueue(e);
		}

		public static void ReleasePointer() {
			PointerEvent e;
			e.pos = pointerQueue.Count > 0 ? pointerQueue.ToArray()[pointerQueue.Count - 1].pos : pointerPos;
			e.down = false;
			pointerQueue.Enqueue(e);
		}

		public static void PressKey(KeyCode k) {
			keysNext.Add(k);
		}

		public static void Type(string text) {
			typedNext += text;
		}

		internal static void Reset() {
			pointerQueue.Clear();
			pointerPos = Vector2.zero;
			held = pressedNow = releasedNow = false;
			moved = Vector2.zero;
			keysNext.Clear();
			keys.Clear();
			typedNext = "";
			inputString = "";
		}

		internal static void BeginFrame() {
			bool wasHeld = held;
			Vector2 last = pointerPos;
			if (pointerQueue.Count > 0) {
				PointerEvent e = pointerQueue.Dequeue();
				pointerPos = e.pos;
				held = e.down;
			}
			pressedNow = held && !wasHeld;
			releasedNow = !held && wasHeld;
			moved = pressedNow ? Vector2.zero : pointerPos - last;
			keys = keysNext;
			keysNext = new List<KeyCode>();
			inputString = typedNext;
			typedNext = "";
		}

		internal static void EndFrame() {
			keys.Clear();
			inputString = "";
		}

		internal static Event KeyEvent() {
			if (keys.Count == 0) {
				return new Event();
			}
			Event e = new Event();
			e.type = EventType.KeyDown;
			e.keyCode = keys[0];
			return e;
		}

		// --- game side ---

		public static Vector3 mousePosition {
			get { return new Vector3(pointerPos.x, pointerPos.y, 0f); }
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && held;
		}

		// The middle button (2) is the host's "key Mouse2".
		public static bool GetMouseButtonDown(int button) {
			return button == 0 ? pressedNow : button == 2 && keys.Contains(KeyCode.Mouse2);
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && releasedNow;
		}

		public static float GetAxis(string axisName) {
			return 0f;
		}

		public static Vector3 acceleration {
			get { return new Vector3(0f, 0f, -1f); }
		}

		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}

		public static int touchCount {
			get { return held || releasedNow ? 1 : 0; }
		}

		public static Touch GetTouch(int index) {
			Touch t = new Touch();
			t.position = pointerPos;
			t.deltaPosition = moved;
			t.deltaTime = Time.deltaTime;
			t.tapCount = 1;
			if (pressedNow) {
				t.phase = TouchPhase.Began;
			} else if (releasedNow) {
				t.phase = TouchPhase.Ended;
			} else {
				t.phase = moved == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			}
			return t;
		}

		public static Touch[] touches {
			get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
		}
	}

	public enum EventType {
		KeyDown = 4,
		Layout = 8
	}

	public sealed class Event {
		public static Event current { get; internal set; }

		public EventType type = EventType.Layout;
		public KeyCode keyCode;

		public bool isKey {
			get { return type == EventType.KeyDown; }
		}
	}

	public static class GUI {
		public static void SetNextControlName(string name) {
		}

		public static void FocusControl(string name) {
		}

		public static string TextField(Rect position, string text) {
			return text + Input.inputString;
		}
	}
}
