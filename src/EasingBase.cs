using UnityEngine;

/// <summary>
/// イージング関数の基底クラス
/// Subclasses give one curve (Quad, Sign, Cubic, Bounce, Back) in four forms; t is the elapsed
/// time, b the start, c the change and d the duration.
/// </summary>
public abstract class EasingBase {

	/// <summary>
	/// イージングの種類
	/// </summary>
	public enum E_EasingType{
		NONE,		// 線形
		IN,			// 加速
		OUT,		// 減速
		IN_OUT,		// 加速して減速
		OUT_IN,		// 減速して加速
	}

	protected abstract float easingIn (float t, float b, float c, float d);

	protected abstract float easingOut (float t, float b, float c, float d);

	protected abstract float easingInOut (float t, float b, float c, float d);

	protected abstract float easingOutIn (float t, float b, float c, float d);

	/// <summary>
	/// 種類に応じたイージング値を取得する
	/// </summary>
	public float getEasingValue( E_EasingType type, float t, float b, float c, float d )
	{
		switch( type ){
		case E_EasingType.IN:
			return easingIn(t, b, c, d);
		case E_EasingType.OUT:
			return easingOut(t, b, c, d);
		case E_EasingType.IN_OUT:
			return easingInOut(t, b, c, d);
		case E_EasingType.OUT_IN:
			return easingOutIn(t, b, c, d);
		}
		return c * t / d + b;
	}
}
