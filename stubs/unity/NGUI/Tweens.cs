// Stand-in for NGUI's tweens (the NGUI plug-in is not part of this project): UITweener, TweenAlpha,
// TweenPosition, TweenScale. As in NGUI: a tween starts counting on its first update (so delay and
// method may be set after Begin), advances by Time.deltaTime, applies its value to the transform or
// widget, and a Once tween, on reaching its end, disables itself and runs onFinished (oneShot entries
// are dropped). PingPong runs until disabled. Of the easing methods only Linear and EaseIn are used.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	bool mForward = true;
	float mWait;
	float mFactor;

	protected void Start() {
		Update();
	}

	protected void Update() {
		float delta = mStarted ? Time.deltaTime : 0f;
		if (!mStarted) {
			mStarted = true;
			mWait = delay;
		}
		mWait -= delta;
		if (mWait > 0f) {
			return;
		}
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mForward ? step : -step;

		if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
				mForward = !mForward;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= (float)Math.Floor(mFactor);
				mForward = !mForward;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor < 0f ? 0f : mFactor > 1f ? 1f : mFactor;
			Sample(mFactor, true);
			enabled = false;
			List<EventDelegate> list = onFinished;
			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(list);
			foreach (EventDelegate ed in list) {
				if (ed != null && !ed.oneShot && !onFinished.Contains(ed)) {
					onFinished.Add(ed);
				}
			}
		} else {
			Sample(mFactor, false);
		}
	}

	public void PlayForward() {
		Play(true);
	}

	public void Play(bool forward) {
		mForward = forward;
		if (!enabled) {
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) {
		float val = factor < 0f ? 0f : factor > 1f ? 1f : factor;
		if (method == Method.EaseIn) {
			val = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - val));
		}
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets (or adds) the tween on go and restarts it as a Once tween of the given duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) {
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mForward = true;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected void EndAtOnce() {
		if (duration <= 0f) {
			Sample(1f, true);
			enabled = false;
		}
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	float value {
		get {
			UIRect r = GetComponent<UIRect>();
			return r != null ? r.alpha : 1f;
		}
		set {
			UIRect r = GetComponent<UIRect>();
			if (r != null) {
				r.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndAtOnce();
		return comp;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		comp.EndAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.transform.localScale;
		comp.to = scale;
		comp.EndAtOnce();
		return comp;
	}
}
