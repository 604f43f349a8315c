// Stand-in for NGUI's panels and scrolling (the NGUI plug-in is not part of this project): UIPanel,
// UIDrawCall, UIScrollView, UIDragScrollView, UIProgressBar, UIScrollBar.
// A panel's clip region is clipCenter/clipSize (NGUI's baseClipRegion) plus clipOffset. A scroll view
// scrolls as NGUI does: moving moves its transform and takes the same amount off its panel's clipOffset;
// content bounds are the widgets below it. Releasing after a drag puts the content back within the
// clip region at once (NGUI springs there).
using System;
using UnityEngine;

public class UIDrawCall : MonoBehaviour {
	public enum Clipping { None = 0, SoftClip = 3 }
}

public class UIPanel : UIRect {
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public bool cullWhileDragging = true;
	public Vector2 clipCenter;
	public Vector2 clipSize = new Vector2(300f, 200f);
	public Vector2 clipOffset;
	[SerializeField] float mAlpha = 1f;

	public override float alpha {
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	/// <summary>Height of the clip region (of the screen when not clipping).</summary>
	public float height {
		get { return clipping != UIDrawCall.Clipping.None ? clipSize.y : Screen.height; }
	}

	/// <summary>As NGUI: the clip region is centred on (x, y) with the size rounded to even numbers.</summary>
	public void SetRect(float x, float y, float width, float height) {
		int w = Math.Max(2, ((int)Math.Floor(width + 0.5f) >> 1) << 1);
		int h = Math.Max(2, ((int)Math.Floor(height + 0.5f) >> 1) << 1);
		clipCenter = new Vector2((float)Math.Floor(x + 0.5f), (float)Math.Floor(y + 0.5f));
		clipSize = new Vector2(w, h);
	}

	// Visible area in the panel's own space (soft edges taken off).
	internal void GetArea(out Vector2 min, out Vector2 max) {
		float hw = clipSize.x * 0.5f, hh = clipSize.y * 0.5f;
		if (clipping == UIDrawCall.Clipping.SoftClip) {
			hw -= clipSoftness.x;
			hh -= clipSoftness.y;
		}
		float cx = clipCenter.x + clipOffset.x, cy = clipCenter.y + clipOffset.y;
		min = new Vector2(cx - hw, cy - hh);
		max = new Vector2(cx + hw, cy + hh);
	}
}

public class UIScrollView : MonoBehaviour {
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public float scrollWheelFactor = 0.25f;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIProgressBar verticalScrollBar;

	UIPanel panel {
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>Moves the content so that its contentPivot corner meets the same corner of the clip region.</summary>
	public void ResetPosition() {
		UIPanel p = panel;
		Vector2 min, max, amin, amax;
		if (!gameObject.activeInHierarchy || p == null || !Bounds(out min, out max)) {
			return;
		}
		p.GetArea(out amin, out amax);
		Vector2 pv = UIWidget.PivotOffset(contentPivot);
		float hx = (amax.x - amin.x) * 0.5f, hy = (amax.y - amin.y) * 0.5f;
		float ox = min.x + hx + (max.x - min.x - 2f * hx) * pv.x;
		float oy = max.y - hy - (max.y - min.y - 2f * hy) * (1f - pv.y);
		float dx = movement != Movement.Vertical ? amin.x + hx - ox : 0f;
		float dy = movement != Movement.Horizontal ? amin.y + hy - oy : 0f;
		MoveRelative(new Vector3(dx, dy, 0f));
	}

	/// <summary>Sets the scroll bar's value (0 = content at its top) from the content and clip region.</summary>
	public void UpdateScrollbars() {
		UIPanel p = panel;
		Vector2 min, max, amin, amax;
		if (verticalScrollBar == null || p == null || !Bounds(out min, out max)) {
			return;
		}
		p.GetArea(out amin, out amax);
		float above = max.y - amax.y, below = amin.y - min.y;
		verticalScrollBar.value = above + below > 0.001f ? Clamp01(above / (above + below)) : 0f;
	}

	public void Press(bool pressed) {
		if (!pressed && enabled && gameObject.activeInHierarchy) {
			RestrictWithinBounds();
		}
	}

	public void Drag(Vector2 delta) {
		if (!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		MoveRelative(new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f));
	}

	public void MoveRelative(Vector3 relative) {
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) {
			p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		}
		UpdateScrollbars();
	}

	/// <summary>Moves the content back within the clip region (as NGUIMath.ConstrainRect); true if it moved.</summary>
	public bool RestrictWithinBounds() {
		UIPanel p = panel;
		Vector2 min, max, amin, amax;
		if (p == null || p.clipping == UIDrawCall.Clipping.None || !Bounds(out min, out max)) {
			return false;
		}
		p.GetArea(out amin, out amax);
		float ox = movement == Movement.Vertical ? 0f : Constrain(min.x, max.x, amin.x, amax.x);
		float oy = movement == Movement.Horizontal ? 0f : Constrain(min.y, max.y, amin.y, amax.y);
		if (ox * ox + oy * oy <= 0.1f) {
			return false;
		}
		MoveRelative(new Vector3(ox, oy, 0f));
		return true;
	}

	static float Constrain(float min, float max, float areaMin, float areaMax) {
		float diff = (max - min) - (areaMax - areaMin);
		if (diff > 0f) {
			areaMin -= diff;
			areaMax += diff;
		}
		float offset = 0f;
		if (min < areaMin) {
			offset += areaMin - min;
		}
		if (max > areaMax) {
			offset -= max - areaMax;
		}
		return offset;
	}

	static float Clamp01(float v) {
		return v < 0f ? 0f : v > 1f ? 1f : v;
	}

	// Rectangle around the active widgets below this object, in this object's space (rotation ignored).
	bool Bounds(out Vector2 min, out Vector2 max) {
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) {
			Vector2 po = UIWidget.PivotOffset(w.pivot);
			for (int i = 0; i < 2; i++) {
				float x = (i - po.x) * w.width, y = (i - po.y) * w.height;
				for (Transform t = w.transform; t != null && t != transform; t = t.parent) {
					Vector3 s = t.localScale, pos = t.localPosition;
					x = x * s.x + pos.x;
					y = y * s.y + pos.y;
				}
				min = new Vector2(Math.Min(min.x, x), Math.Min(min.y, y));
				max = new Vector2(Math.Max(max.x, x), Math.Max(max.y, y));
			}
		}
		return max.x > min.x && max.y > min.y;
	}
}

/// <summary>Passes presses and drags on its object (usually with a collider) to the scroll view.</summary>
public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;

	void Start() {
		for (Transform t = transform; t != null && scrollView == null; t = t.parent) {
			scrollView = t.GetComponent<UIScrollView>();
		}
	}

	void OnPress(bool pressed) {
		if (scrollView != null && enabled && gameObject.activeInHierarchy) {
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta) {
		if (scrollView != null && enabled && gameObject.activeInHierarchy) {
			scrollView.Drag(delta);
		}
	}
}

public class UIProgressBar : MonoBehaviour {
	public float value = 1f;
}

public class UIScrollBar : UIProgressBar {
}
