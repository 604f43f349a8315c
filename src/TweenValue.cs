/*
 * Moves a float or Vector3 from a start value to an end value over time. setup stores the
 * endpoints, duration, delay and curve. Each upateValue call advances the clocks by
 * Time.deltaTime, so it is meant to be called once per frame. Progress is eased on a 0–1 scale
 * through linear or an EasingBase subclass and then scaled by the stored delta. The float and
 * Vector3 paths share all timing and completion fields, so a tween should be read through the
 * overload that matches its setup.
 */
using UnityEngine;


/// <summary>
/// 時間経過とともに値を増減させる
/// </summary>
public class TweenValue {
	/// <summary>
	/// 関数の種類
	/// </summary>
	public enum E_FunctionType{
		/// <summary>
		/// LINEAR is computed locally in linear; each other value maps to an EasingBase subclass in
		/// getEasingClass.
		/// </summary>
		LINEAR,			//	線形補完
		SINE,			//  第1象限の1/4円関数(sin曲線)
		QUAD,			//	2乗
		CUBIC,			//	3乗
		BOUNCE,			//	衝突時に2回跳ね返る
		BACK,			//	指定範囲を超えて順方向に再生 補完対象の数値を一度逆方向に再生して戻り跳ね返りを演出
	}
	
	private Vector3 vFrom;
	private Vector3 vTo;
	private Vector3 vDelta;
	
	private float fFrom;
	private float fTo;
	private float fDelta;
	private bool bSetup = false;
	/// <summary>
	/// Once set, upateValue returns the end value without advancing the clocks until setup runs
	/// again.
	/// </summary>
	private bool bComplete = false;
	
	private float fProgress;
	private float fCurrentTime;
	/// <summary>
	/// Keeps accumulating on every call, even after the delay has passed; it is compared with
	/// fDelayTime each time.
	/// </summary>
	private float fCurrentDelayTime;
	private float fTweenTime;
	private float fDelayTime;
	
	private E_FunctionType eFunc;
	private EasingBase.E_EasingType eEasingType;
	
	public TweenValue()
	{
		initialize();
	}
	
	/// <summary>
	/// Sets bSetup to false, so upateValue yields default values and false until the next setup.
	/// </summary>
	public void initialize()
	{
		vFrom 				= Vector3.zero;
		vTo 				= Vector3.zero;
		vDelta 				= Vector3.zero;
		fFrom 				= 0.0f;
		fTo 				= 0.0f;
		fDelta 				= 0.0f;
		fProgress			= 0.0f;
		fCurrentTime 		= 0.0f;
		fTweenTime 			= 0.0f;
			
		bSetup 				= false;
	}
	
	
	private float linear( float t, float b, float c, float d )
	{
		return c * t / d + b;
	}
	
	/// <summary>
	/// Builds a new instance on every call, which means once per updated frame; LINEAR and any
	/// unlisted value give null.
	/// </summary>
	private EasingBase getEasingClass( E_FunctionType type )
	{
		EasingBase easing = null;
		switch( type ){
		case E_FunctionType.SINE:
			easing = new Sign();
			break;
		case E_FunctionType.QUAD:
			easing = new Quad();
			break;
		case E_FunctionType.CUBIC:
			easing = new Cubic();
			break;		
		case E_FunctionType.BOUNCE:
			easing = new Bounce();
			break;
		case E_FunctionType.BACK:
			easing = new Back();
			break;
		}
		
		return easing;
	}
	

	private float getEasingValue( E_FunctionType func, EasingBase.E_EasingType type, float t, float b, float c, float d )
	{
		if( E_FunctionType.LINEAR == func ) {
			return linear(t, b, c, d);
		}

		EasingBase easing = getEasingClass( func );
		
		if( easing != null ) {
			return easing.getEasingValue(type, t, b, c, d);
		} 
		
		// Reached only when no curve class exists; the eased factor is then 0, so the output stays
		// at the start value until completion snaps it to the end.
		return 0.0f;
	}
	
	/// <summary>
	/// 補完のパラメータを設定する
	/// </summary>
	/// <param name="from">補完する元の値</param>
	/// <param name="to">補完する先の値</param>
	/// <param name="time">補完が終わる時間</param>
	public void setup( E_FunctionType func, EasingBase.E_EasingType type, float from, float to, float time, float delay = 0.0f )
	{
		fCurrentTime 		= 0.0f;
		fCurrentDelayTime	= 0.0f;
		fProgress			= 0.0f;
		fTweenTime			= time;
		fDelayTime 			= delay;
		
		fFrom 				= from;
		fTo 				= to;
		// The delta is stored so each update only computes from + delta * eased factor.
		fDelta 				= to - from;
		
		eFunc 				= func;
		eEasingType			= type;
		
		bSetup 				= true;
		bComplete			= false;
	}
	
	/// <summary>
	/// 補完のパラメータを設定する
	/// </summary>
	/// <param name="from">補完する元の値</param>
	/// <param name="to">補完する先の値</param>
	/// <param name="time">補完が終わる時間</param>
	public void setup( E_FunctionType func, EasingBase.E_EasingType type, Vector3 from, Vector3 to, float time, float delay = 0.0f )
	{
		fCurrentTime 		= 0.0f;
		fCurrentDelayTime	= 0.0f;
		fProgress			= 0.0f;
		fTweenTime			= time;
		fDelayTime 			= delay;
		
		vFrom 				= from;
		vTo 				= to;
		vDelta 				= to - from;
		
		eFunc 				= func;
		eEasingType			= type;
		
		bSetup 				= true;
		bComplete			= false;
	}
	
	/// <summary>
	/// 現在の値を取得する。
	/// </summary>
	/// <param name="outVal">出力される値</param>
	/// <return>true=補完完了</return>
	public bool upateValue( out float outVal )
	{
		if( !bSetup ){
			outVal = default(float);
			return false;
		}
		
		if( bComplete ){
			outVal 			= fTo;
			return true;
		}
		
		fCurrentDelayTime 	+= Time.deltaTime;
		
		// delay中は more from の値を返す
		if( fCurrentDelayTime < fDelayTime ) {
			outVal = fFrom;
			return false;
		}
		
		fCurrentTime 		+= Time.deltaTime;
		
		// A zero duration gives an infinite or NaN ratio here, but the completion check below
		// still returns the end value on that same frame.
		fProgress 			= fCurrentTime / fTweenTime;
		
		// The curve runs on a unit scale (b 0, c 1, d 1); for example, LINEAR at progress 0.5
		// gives 0.5, so a tween from 10 to 20 yields 15.
		float t 			= getEasingValue( eFunc, eEasingType, fProgress, 0.0f, 1.0f, 1.0f );
		
		outVal 				= fFrom + fDelta * t;
		
		// Completion snaps to the exact end value, so progress overshooting 1 on the last frame
		// never shows.
		if( fCurrentTime >= fTweenTime ) {
			outVal 			= fTo;
			bComplete 		= true;
			
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// 現在の値を取得する。
	/// </summary>
	/// <param name="outVec">出力される値</param>
	/// <return>true=補完完了</return>
	public bool upateValue( out Vector3 outVec )
	{
		// Mirrors the float overload step for step with the vector endpoints; because the clocks
		// are shared, it should not be mixed with the float overload on one tween.
		if( !bSetup ){
			outVec = default(Vector3);
			return false;
		}
		
		if( bComplete ){
			outVec 			= vTo;
			return true;
		}

		fCurrentDelayTime 	+= Time.deltaTime;
		
		// delay中は more from の値を返す
		if( fCurrentDelayTime < fDelayTime ) {
			outVec = vFrom;
			return false;
		}
		
		fCurrentTime 		+= Time.deltaTime;
		
		fProgress 			= fCurrentTime / fTweenTime;
		
		float t 			= getEasingValue( eFunc, eEasingType, fProgress, 0.0f, 1.0f, 1.0f );
		
		outVec 				= vFrom + vDelta * t;
		
		if( fCurrentTime >= fTweenTime ) {
			outVec 			= vTo;
			bComplete 		= true;
			
			return true;
		}
		
		return false;
	}

}	
