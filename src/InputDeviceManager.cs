/*
 * Tracks pointer input each frame for either a mouse or a touch screen, choosing the source from
 * the Configure component's smartphone flag on every query. update() keeps the previous and
 * current mouse positions, records the press point in vecTrgPos while any mouse button or finger
 * ID 0 is held, and compares successive accelerometer readings to raise OnShake. The trigger,
 * distance, difference and angle queries read this stored state, so they reflect the latest
 * update() call and return zero while nothing is held. Camera helpers turn the pointer into world,
 * viewport or screen-size-scaled coordinates and test 2D raycast hits.
 */
using UnityEngine;

/// <summary>
/// 入力装置の制御をするインスタンス
/// </summary>
public class InputDeviceManager 	: Singleton<InputDeviceManager>, ISingleTon
{
	/// <summary>
	/// Set only on the frame a press is first seen; it keeps its value after release, but readers
	/// return zero unless bIsTrigger is true.
	/// </summary>
	private Vector3 vecTrgPos = Vector3.zero;
	/// <summary>
	/// Mouse positions from this and the previous update(); on a smartphone getMousePos() gives
	/// zero, so both stay at zero there.
	/// </summary>
	private Vector3 vecNowPos = Vector3.zero;
	private Vector3 vecPrePos = Vector3.zero;

	/// <summary>
	/// True from the update() that sees a press until the one that sees every mouse button, or
	/// finger 0, released.
	/// </summary>
	private bool			bIsTrigger;

	public	delegate void OnShakeDelegate( Vector3 delta );
	private OnShakeDelegate delShake;

	private const float SHAKE_VALUE_MOBILE		= 1.0f;
	private const float SHAKE_VALUE_PC			= 50.0f;
	/// <summary>
	/// Cooldown in seconds after a shake is reported; update() counts fTime down by deltaTime and
	/// skips detection while it is positive.
	/// </summary>
	private const float INTERVAL				= 0.2f;

	private float			fTime;
	
	/// <summary>
	/// Accelerometer readings from this and the previous update(); their difference is the shake
	/// delta.
	/// </summary>
	private Vector3				vAccel		= Vector3.zero;
	private Vector3				vPrevAccel	= Vector3.zero;

	/// <summary>
	/// 振動検出時の通知先.
	/// </summary>
	public OnShakeDelegate OnShake
	{
		get { return delShake; }
		set { delShake = value; }
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		// 位置再計算
		vecPrePos = vecNowPos;
		// vecPrePos must take the old value before vecNowPos is overwritten, so the move queries
		// compare against the previous frame.
		vecNowPos = getMousePos();

		// 何かしらの入力でタップ情報取得
		if( false == bIsTrigger ) {
			// Only the idle-to-pressed transition records a position, so vecTrgPos stays at the
			// press point while the input is dragged.
			if( isInputPress() ) {
				vecTrgPos	= getInputPos();
				bIsTrigger	= true;
			}
		} else {
			// Release means none of the three mouse buttons held, or no touch with fingerId 0 on a
			// smartphone.
			if( isInputRelease() ) {
				bIsTrigger = false;
			}
		}
		
		// インターバル抜けで加速度情報の更新を止める
		Vector3 vTmp = Vector3.zero;
		// The reading is refreshed every frame even during cooldown, so the first check after
		// cooldown compares two adjacent frames.
		vPrevAccel	= vAccel;
		vAccel	= Input.acceleration;

		if( fTime > 0 ) {
			fTime -= UnityEngine.Time.deltaTime;
		} else {
			vTmp = vAccel - vPrevAccel;
			// A change of at least 1.0 between two frames counts as a shake; going from (0,0,-1)
			// to (0,0,0.2) gives magnitude 1.2 and passes (0,0,1.2) to OnShake.
			if( 1.0f <= vTmp.magnitude  ) {
				if( null != delShake ) {
					delShake( vTmp );
				}
				// The cooldown starts whether or not a handler is attached.
				fTime = INTERVAL;
			}
		}
	}
	
	//===============================================================================
	// 位置情報取得
	//===============================================================================
	/// <summary>
	/// マウスのクリック/タッチのスクリーン座標.
	/// </summary>
	public Vector3 getTriggerPos()
	{
		if( false == bIsTrigger ) {
			return Vector3.zero;
		}
		return vecTrgPos;
	}
	/// <summary>
	/// 入力情報取得.
	/// </summary>
	public Vector3 getInputPos()
	{
		// Unlike getMousePos(), this gives the touch point on a smartphone, which is why update()
		// uses it for vecTrgPos.
		if( isSmartphone() ) {
			return (getTouchPos()); 
		}
		return (getMousePos());
	}
	
	/// <summary>
	/// マウスのスクリーン座標.
	/// </summary>
	public Vector3 getMousePos()
	{
		if( isSmartphone() ) {
			return (Vector3.zero);
		} else {
			return( Input.mousePosition );
		}
	}

	/// <summary>
	/// FingerID == 0 で該当したTouchのスクリーン座標を取得.
	/// </summary>
	public Vector3 getInputScreenPos( Camera myCamera )
	{
		if( isSmartphone() ) {
			return( getTouchScreenPos( myCamera )  );
		}
		return( getMouseScreenPos( myCamera ) );
	}

	/// <summary>
	/// マウスのスクリーン座標.
	/// </summary>
	public Vector3 getMouseScreenPos(Camera myCamera)
	{
		// Zero is returned for a null camera or on a smartphone.
		if( (null == myCamera) || (  isSmartphone() )  ) {
			return (Vector3.zero);
		}
		return	myCamera.ScreenToWorldPoint( getMousePos() );
	}
	/// <summary>
	/// マウスのビューポートの座標.
	/// </summary>
	public Vector3 getMouseViewportPos(Camera myCamera)
	{
		if( (null == myCamera) || (  isSmartphone() )  ) {
			return (Vector3.zero);
		}
		return	myCamera.ScreenToViewportPoint( getMousePos() );
	}
	/// <summary>
	/// マウスのスクリーン座標をWindow座標に変換.
	/// </summary>
	public Vector3 getMouseConvertPos( Camera myCamera )
	{
		if( (null == myCamera) || (  isSmartphone() )  ) {
			return (Vector3.zero);
		}
		// Viewport coordinates run from 0 to 1 across the camera's view.
		Vector3	temp	= getMouseViewportPos( myCamera );

		Configure	conf	= AccessInstance<Configure>.getComponent();

		// 画面幅のサイズ(手動)で補正をかける
		temp.x = (temp.x - 0.5f) * conf.getScreenSetting().manualWidth;
		temp.y = (temp.y - 0.5f) * conf.getScreenSetting().manualHeight;

		return temp;
	}

	/// <summary>
	/// タッチの座標取得
	/// </summary>
	public Vector3 getTouchScreenPos(Camera myCamera)
	{
		// Mirror of getMouseScreenPos(): zero for a null camera or on a non-smartphone platform.
		if( (null == myCamera) ||
			(  !isSmartphone() )  ) {
			return (Vector3.zero);
		}
		return	myCamera.ScreenToWorldPoint( getTouchPos() );
	}
	
	//===============================================================================
	// マウスホイールの値取得
	//===============================================================================
	/// <summary>
	/// マウスホイールの値.
	/// </summary>
	public float getMouseWheelValue()
	{
		if( isSmartphone() ) {
			return 0;
		}
		// Non-zero only on frames where the wheel moved.
		return(  Input.GetAxis("Mouse ScrollWheel") );
	}

	//===============================================================================
	// マウス情報取得
	//===============================================================================
	/// <summary>
	/// クリックした場合はtrue.
	/// </summary>
	public bool isTrigger() 
	{
		// Reflects the state from the latest update(), not the live buttons.
		return (bIsTrigger);
	}
	/// <summary>
	/// マウスホイールが回っている場合true.
	/// </summary>
	public bool isMouseWheel() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return( 0 != Input.GetAxis("Mouse ScrollWheel") );
	}
	/// <summary>
	/// タッチ座標の移動（クリックしてなければフレームで判断）
	/// </summary>
	public bool isMoveTrgMouse() 
	{
		if( false == bIsTrigger ) {
			return false;
		}
		// Compares vecPrePos with the live mouse position rather than vecNowPos; after update() in
		// the same frame the two agree.
		return (vecPrePos != getMousePos() );
	}
	/// <summary>
	/// マウス左を押している場合はtrue
	/// </summary>
	public bool isMouseLPress() 
	{
		if( isSmartphone() ) {
			return false;
		}
		// Unity button indices are 0 for left, 1 for right and 2 for middle; GetMouseButton stays
		// true for as long as the button is held.
		return(  Input.GetMouseButton(0) );
	}
	/// <summary>
	/// マウス右を押している場合はtrue
	/// </summary>
	public bool isMouseRPress() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButton(1) );
	}
	/// <summary>
	/// マウス中を押している場合はtrue
	/// </summary>
	public bool isMouseMPress() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButton(2) );
	}
		
	/// <summary>
	/// マウス左を離した場合はtrue
	/// </summary>
	public bool isMouseLUp() 
	{
		if( isSmartphone() ) {
			return false;
		}
		// GetMouseButtonUp is true only on the frame the button is released.
		return(  Input.GetMouseButtonUp(0) );
	}
	/// <summary>
	/// マウス右を離した場合はtrue
	/// </summary>
	public bool isMouseRUp() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButtonUp(1) );
	}
	/// <summary>
	/// マウス中を離した場合はtrue
	/// </summary>
	public bool isMouseMUp() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButtonUp(2) );
	}
	
	/// <summary>
	/// マウス左を押した場合はtrue
	/// </summary>
	public bool isMouseLDown() 
	{
		if( isSmartphone() ) {
			return false;
		}
		// GetMouseButtonDown is true only on the frame the button goes down.
		return(  Input.GetMouseButtonDown(0) );
	}
	/// <summary>
	/// マウス右を押した場合はtrue
	/// </summary>
	public bool isMouseRDown() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButtonDown(1) );
	}
	/// <summary>
	/// マウス中を押した場合はtrue
	/// </summary>
	public bool isMouseMDown() 
	{
		if( isSmartphone() ) {
			return false;
		}
		return(  Input.GetMouseButtonDown(2) );
	}
	
	/// <summary>
	/// マウスがオブジェクトクリックした場合はtrue
	/// </summary>
	public bool isCollision(Camera myCamera, GameObject obj, int layer)
	{
		// Each failed check logs an error and pauses the editor through Debug.Break before
		// returning false.
		if( null == myCamera ) {
			Debug.LogError( "Camera is null" );
			Debug.Break();
			return false;
		}
		
		if( null == obj ) {
			Debug.LogError( "Check Object is null" );
			Debug.Break();
			return false;
		}

		// The camera is known to be non-null here, so the conversion picks the touch or mouse path
		// by platform only.
		Vector3 pos = ( isSmartphone() ) ? getTouchScreenPos( myCamera ) : getMouseScreenPos( myCamera );

		// OverlapPointのが引数がVector2
		Collider2D col = Physics2D.OverlapPoint( pos );
		
		// もしくは、這うキャストを使用してタッチ座標（マウスカーソル）へ這うを投げて当たり判定とる
		RaycastHit2D hit = Physics2D.Raycast( pos, -Vector2.up, 100.0f, 1 << layer );
		
		// The ray runs 100 units straight down from the pointer, hits only colliders on the one
		// layer in the mask 1 << layer, and matches by GameObject name, so any object with obj's
		// name counts.
		if( null != hit.collider && hit.collider.gameObject.name == obj.name ) {
			return true;
		}
		return false;
	}
	public bool isCollision(Camera myCamera, GameObject obj, string layerName)
	{
		// LayerNumber取得してみる
		if( -1 == LayerMask.NameToLayer( layerName ) ) {
			// NameToLayer returns -1 for a name that has no layer.
			Debug.LogError( "LayerName not found" );
			Debug.Break();
			return false;
		}

		return isCollision( myCamera, obj, LayerMask.NameToLayer(layerName) );
	}
	

	/// <summary>
	/// クリック時の処理
	/// </summary>
	public bool isMouseRightDown() 
	{
		// Unlike isMouseRDown(), this does not check for a smartphone.
		return( Input.GetMouseButtonDown(1) );
	}

	//===============================================================================
	// マウス距離取得
	//===============================================================================
	/// <summary>
	/// マウスのクリック点から移動距離の取得
	/// </summary>
	public float getDistanceTrgMouse() 
	{
		if( false == bIsTrigger ) {
			return 0;
		}
		// Both Vector3 values are converted to Vector2, so only x and y count.
		return( Vector2.Distance( vecTrgPos, getMousePos() ) );
	}
	
	/// <summary>
	/// マウスのクリックされた座標から現在のマウスの座標と距離差
	/// </summary>
	public float getMoveDistanceTrgMouse() 
	{
		if( false == bIsTrigger ) {
			return 0;
		}
		// Once held, this returns the previous-to-current frame movement from
		// getMoveDistanceMouse(), not the distance from vecTrgPos.
		return( getMoveDistanceMouse() );
	}
	/// <summary>
	/// マウスの前の座標から現在のマウスの座標と距離差
	/// </summary>
	public float getMoveDistanceMouse() 
	{
		return( Vector2.Distance( vecPrePos, getMousePos() ) );
	}
	
	/// <summary>
	/// マウスのクリックされた座標から現在のマウスの座標と差分
	/// </summary>
	public Vector2 getMoveDiffTrgMouse() 
	{	
		if( false == bIsTrigger ) {
			return Vector2.zero;
		}
		// The Vector3 difference is converted to Vector2, dropping z.
		return( getMousePos() - vecTrgPos);
	}
	
	/// <summary>
	/// マウスの前の座標から現在のマウスの座標と差分
	/// </summary>
	public Vector2 getMoveDiffMouse() 
	{
		return( getMousePos() - vecPrePos );
	}

	//===============================================================================
	// マウス角度
	//===============================================================================
	/// <summary>
	/// マウスのクリックされた座標からの角度差
	/// </summary>
	public float getAngleTrgMouse() 
	{
		// Zero is also what a press with no movement to the right gives, so callers should check
		// isTrigger() to tell the cases apart.
		if( false == bIsTrigger) {
			return 0;
		}
		
		// アークタンジェントを利用して画面座標→Θ度の形へ
		float angle = Mathf.Atan2(
			getMousePos().y - vecTrgPos.y,
			getMousePos().x - vecTrgPos.x);
		
		// Atan2 yields radians from -π to π, so the result runs from -180 to 180 degrees from the
		// +x axis; a pointer 10 right and 10 above the press point gives 45.
		return	angle * Mathf.Rad2Deg;
	}
	

	/// <summary>
	/// 入力情報取得
	/// </summary>
	private bool isInputPress()
	{
		if( isSmartphone() ) {
			// Only the touch with fingerId 0 starts a trigger; other fingers alone do not.
			return	isTouchZero();	// ハードコード
		}
		return isMouseButtonPress();
	}

	/// <summary>
	/// マウスクリック状態取得
	/// </summary>
	private bool isMouseButtonPress()
	{
		if( isSmartphone() ) {
			return false;
		}
		// Any of the three buttons starts a trigger.
		if(	isMouseLPress() || isMouseRPress() || isMouseMPress() ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 入力情報取得
	/// </summary>
	private bool isInputRelease()
	{
		if( isSmartphone() ) {
			return	(false == isTouchZero() );	// ハードコード
		}
		return isMouseButtonRelease();
	}

	private bool isMouseButtonRelease()
	{
		if( isSmartphone() ) {
			return false;
		}
		// All three buttons must be up, so switching buttons while one is still held keeps the
		// trigger.
		if(	!isMouseLPress() && !isMouseRPress() && !isMouseMPress() ) {
			return true;
		}
		return false;
	}
	
	//===============================================================================
	// タッチ取得
	//===============================================================================
	/// <summary>
	/// タッチ状態取得
	/// </summary>
	public bool isTouch()
	{
		// False on a non-smartphone platform even if the device reports touches.
		return (  (true == isSmartphone()) && (0 < Input.touchCount) );
	}

	/// <summary>
	/// タッチ状態取得(フィンガーIDが0のみ)
	/// </summary>
	public bool isTouchZero()
	{
		// getTouchAll() returns null when there is no touch; the isTouch() check comes before the
		// loop so that null is never iterated.
		Touch[] temp = getTouchAll();
		if( false == isTouch() ) {
			return false;	// 反応しない
		}
		foreach( Touch t in temp )
		{
			if( 0 == t.fingerId ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// タッチ情報取得
	/// </summary>
	public Touch getTouch() 
	{
		Touch[] temp = getTouchAll();
		if( false == isTouch() ) {
			// A default Touch has position zero and phase value 0, which is TouchPhase.Began, so
			// callers must check isTouch() or isTouchZero() before trusting its fields.
			return new Touch();	// 反応しない
		}
		foreach( Touch t in temp )
		{
			if( 0 == t.fingerId ) {
				return t;
			}
		}
		return new Touch();	// 反応しない
	}

	/// <summary>
	/// タッチ情報全取得
	/// </summary>
	public Touch[] getTouchAll()
	{
		if( false == isTouch() ) {
			return null;	// 反応しない
		}
		return Input.touches;
	}
	/// <summary>
	/// タッチの座標取得
	/// </summary>
	public Vector3 getTouchPos()
	{
		Touch tmp = getTouch();
	
		if( false == isTouch() ) {
			return Vector3.zero;	// 反応しない
		}
		// The Vector2 touch position becomes a Vector3 with z 0.
		return (Vector3) tmp.position;
	}
	/// <summary>
	/// タッチ情報取得
	/// </summary>
	public bool isTouchBegan()
	{
		Touch tmp = getTouch();
		// Checking isTouchZero() keeps the default Touch's Began phase from being reported when
		// finger 0 is absent.
		if( false == isTouchZero() ) {
			return false;	// 反応しない
		}
		return (TouchPhase.Began == tmp.phase);
	}	
	/// <summary>
	///  このタッチされた時にIDを表示してみる確認
	/// </summary>
	public void showTouch()
	{
		// Logs every current touch's fields; nothing is logged when there are no touches.
		Touch[] temp = getTouchAll();
		if( false == isTouch() ) {
			return;	// 反応しない
		}
		foreach( Touch t in temp )
		{
			DebugUtil.LogWarning("fingerId:" + t.fingerId );
			DebugUtil.Log("deltaPos:"		+ t.deltaPosition );
			DebugUtil.Log("deltaTime:"		+ t.deltaTime );
			DebugUtil.Log("phase:"			+ t.phase );
			DebugUtil.Log("position:"		+ t.position );
			DebugUtil.Log("tapCount:"		+ t.tapCount );
		}
	}

	/// <summary>
	/// Start of input is finger 0's Began phase on a smartphone, otherwise only a left-button
	/// press, whereas update() starts a trigger on any button.
	/// </summary>
	public bool isInputBegan()
	{
		if( isSmartphone() ) {
			return	isTouchBegan();	// ハードコード
		}
		return isMouseLDown();
	}

	private bool isSmartphone()
	{
		// Configure is looked up on every call, so each platform-dependent query above pays this
		// lookup.
		Configure	conf	= AccessInstance<Configure>.getComponent();
		return(  conf.isSmartphone() );
	}
}
