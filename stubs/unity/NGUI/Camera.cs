// Stand-in for NGUI's UICamera and UIAnchor (the NGUI plug-in is not part of this project). Nothing is
// ray-cast: the host names the object a touch lands on and UICamera sends the NGUI notifications a real
// touch would, by SendMessage to that object (only while it is active; no receiver is fine):
//   Press(go)        touch down on go: OnPress(true). Refused (false) unless go is active and has an
//                    enabled collider, as NGUI only hits those.
//   Drag(go, delta)  the touch moved by delta (UI units) while pressing go: OnDrag(delta).
//   Release(go)      touch up over go: OnPress(false) to the pressed object, then OnClick to it when
//                    released over it with the drags adding up to less than 40 (NGUI's touch
//                    threshold), or OnDrop(pressed) to go when released elsewhere after a drag.
// UIAnchor keeps its object where the prefab puts it.
using UnityEngine;

public class UICamera : MonoBehaviour {
	const float DRAG_THRESHOLD = 40f;

	static GameObject mPressed;
	static Vector2 mTotalDelta;

	public static bool Press(GameObject go) {
		if (!Hit(go)) {
			return false;
		}
		mPressed = go;
		mTotalDelta = Vector2.zero;
		Notify(go, "OnPress", true);
		return true;
	}

	public static void Drag(GameObject go, Vector2 delta) {
		mTotalDelta = new Vector2(mTotalDelta.x + delta.x, mTotalDelta.y + delta.y);
		Notify(go, "OnDrag", delta);
	}

	public static void Release(GameObject go) {
		GameObject pressed = mPressed;
		mPressed = null;
		if (pressed == null) {
			return;
		}
		Notify(pressed, "OnPress", false);
		if (mTotalDelta.x * mTotalDelta.x + mTotalDelta.y * mTotalDelta.y < DRAG_THRESHOLD * DRAG_THRESHOLD) {
			if (go == pressed) {
				Notify(pressed, "OnClick", null);
			}
		} else if (go != pressed && Hit(go)) {
			Notify(go, "OnDrop", pressed);
		}
	}

	static bool Hit(GameObject go) {
		if (go == null || !go.activeInHierarchy) {
			return false;
		}
		Collider col = go.GetComponent<Collider>();
		return col != null && col.enabled;
	}

	static void Notify(GameObject go, string message, object arg) {
		if (go != null && go.activeInHierarchy) {
			EngineLoop.SendMessage(go, message, arg, true);
		}
	}
}

public class UIAnchor : MonoBehaviour {
}
