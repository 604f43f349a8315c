/*
 * Runs the daily bonus roulette: the wheel spins freely until StopButton is pressed, then the
 * server picks the prize and the wheel eases to the matching angle. Pressing stop disables the
 * button and sends the request. returnConnect turns lot_id into a target angle and starts a tween,
 * which updateWindow plays out. It then waits INTERVAL seconds and opens DailyResultWindow, and
 * onCloseResultWindow closes this window with EXIT_SUCCESS once that result window closes. vecRot
 * is the one angle shared by all phases and is written to the roulette transform every frame.
 */
using System;
using UnityEngine;
using ProjectCommon;
/// <summary>
/// デイリーボーナスウィンド
/// </summary>
public class DailyBonusWindow : WindowBase {

 	public enum E_PRIZE
	{
		INVALID = -1,
		SPREAD = 1,
		CLONING,
		TRADE,
		THUNDER,
		CROSSFIRE,
		PACK5,
		MAX,
	}

	public enum E_Phase
	{
		WAIT_INPUT = 0,
		WAIT_NETWORK,
		ROTATION,
		INTERVAL,
		RESULT,
		CLOSE
	}

	/// <summary>
	/// ダイアログの表示時間
	/// </summary>
	public readonly float INTERVAL = 1.0f;

	/// <summary>
	/// 正解
	/// </summary>
	public static readonly int EXIT_SUCCESS = WindowBase.EXIT_BY_OK + 10;
	
	/// <summary>
	/// 景品の回転角度
	/// 回転しやすいように多めに重ねている
	/// </summary>
	public readonly Vector2[] PRIZE_ROT = new Vector2[]{
		new Vector2(305,355),
		new Vector2(245,295),
		new Vector2(185,235),
		new Vector2(125,175),
		new Vector2(65,115),
		new Vector2(5,55),
	};

	/// <summary>
	/// ルーレットの回転速度
	/// </summary>
	private float fSpeed = 17.0f;

	private UnityEngine.Transform	rouletteTrn = null;
	/// <summary>
	/// Current wheel angle in degrees. Only z changes, falling while the wheel spins, and it is
	/// applied to rouletteTrn at the end of every update.
	/// </summary>
	private Vector3	vecRot = new Vector3(0f,0f,0f);

	private E_Phase ePhase = E_Phase.WAIT_INPUT;
	/// <summary>
	/// Lot id from the server, counted from 1; it stays -1 until a successful response arrives.
	/// </summary>
	private int nPrize = -1;

	// 演出用
	private Vector3		fToRot = Vector3.zero;		// 目的となる角度					
	TweenValue			twRot = new TweenValue();	// 角度変数用
	private float fInterval = 0.0f;					// 当たり演出前の間隔
	Transform stopBtnGo = null;						// 停止ボタンのGoオブジェクト


	/// <summary>
	/// Updates the window.
	/// </summary>
	protected override void updateWindow(){
		switch(this.ePhase){

			//入力待ち
			case E_Phase.WAIT_INPUT:
            	// The wheel turns 17 degrees per frame, so its speed depends on the frame rate.
            	this.vecRot.z -= this.fSpeed;
				break;

			//回転中
			case E_Phase.ROTATION:
				// upateValue writes the eased angle into vecRot and returns true when the tween
				// has finished.
				if( this.twRot.upateValue( out this.vecRot ) ){
					Singleton<SoundManager>.getInstance().playSe( 11 );
					this.ePhase = E_Phase.INTERVAL;
				}
				break;

			//ウィンドウ表示前インターバル
			case E_Phase.INTERVAL:
				this.fInterval += Time.deltaTime;		// 時間を足す
				// fInterval adds up deltaTime, so the result window opens about one second after
				// the wheel stops.
				if( INTERVAL <= this.fInterval) {		// インターバルが切り替わる時間を超えたら
					winMng.generateWindow(WindowManager.E_WindowType.DAILY_RESULT_WINDOW,
				                          new DailyResultWindow.Param(this.nPrize), true);
					this.winMng.setCallBack(this.onCloseResultWindow);
					this.ePhase = E_Phase.RESULT;
				}
				break;

			//結果画面
			case E_Phase.RESULT:
				break;
		}
		// 回転角度反映(クォータニオンに変換して反映させないとノースポール極の部分不具合が出る.)
		if(null != this.rouletteTrn)
			this.rouletteTrn.localRotation = Quaternion.Euler( this.vecRot );
	}

	/// <summary>
	/// ウィンドウの中身作成
	/// </summary>
	/// <returns>生成したウィンドウの親オブジェクト</returns>
	/// <param name="param">親に渡されるウィンドウのパラメータ</param>
	protected override GameObject makeContents( object param = null )
	{
		GUIManager	guiMng = Singleton<GUIManager>.getInstance();
		GameObject	goWindow = guiMng.createPrefabForNGUI ("UI/Common/03_Select/KN_03Prf010DailyBonusWindow", null, "DailyBonusWindow");
		
		this.rouletteTrn = goWindow.transform.Find( "Roulette" );
		this.stopBtnGo = goWindow.transform.Find ("StopButton");
		// 効果音再生
		Singleton<SoundManager>.getInstance().playSe( 7 );		// デイリーボーナスウィンドウが開く時になる音
		//コールバックセット
		this.winMng.setCallBack (this.onCloseResultWindow);

		return goWindow;
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	protected override void buttonClickNotify( GameObject ClickGo, string name ){
		switch (name)
		{
			case "StopButton":		// 停止ボタンをタッチ
				{
					// Taps after the first are ignored once the phase has left WAIT_INPUT.
					if( (int)this.ePhase != (int)E_Phase.WAIT_INPUT)
						return;
					enableCloseBtn (false);
					// 通信するタイミング（ボタンを押した時）で、ボタンを殺す
					this.disableStopBtn();
					// The phase stays WAIT_INPUT until a successful response arrives, so the wheel
					// keeps spinning while the request is out.
					this.reqSetDailyBonus();						// ランダム等の処理を行う通信
					break;
				}
		}
	}
	/// <summary>
	/// 結果ウィンドウのコールバック
	/// </summary>
	private void onCloseResultWindow( WindowBase window, WindowBase.CloseResult result )
	{
		// Only the result window's close ends this window; any other window closing while this
		// callback is registered is ignored.
		Type reType = window.GetType ();
		if (reType == typeof(DailyResultWindow)) 
		{
			this.winMng.removeCallBack (this.onCloseResultWindow);
			this.close (DailyBonusWindow.EXIT_SUCCESS);
		}
	}

	/// <summary>
	/// 停止ボタンを無効化
	/// </summary>
	private void disableStopBtn()
	{
		if (null == this.stopBtnGo)
			return;
		BlueButton com = this.stopBtnGo.GetComponent< BlueButton> ();
		com.Enabled = false;		
	}

	/// <summary>
	/// サーバーにデイリーボーナスリクエスト通信
	/// </summary>
	void reqSetDailyBonus()
	{
		sys.ConnectMnger.reqSetDailyBonus( this.returnConnect);
	}

	/// <summary>
	/// エラーウィンドウを表示
	/// </summary>
	/// <param name="nMessageId">N message identifier.</param>
	/// <param name="nRequestId">N request identifier.</param>
	void showErrorWin( int nMessageId, int nRequestId )
	{
		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		param.nRequestId = nRequestId;
		this.winMng.generateWindow (WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
			        
	}	
	
	/// <summary>
	/// 振り分け通信からのコールバック
	/// </summary>
	void returnConnect( int nRequestID, System.Object dataObj )
	{
		// A response of any other type counts as a failure: the close button is enabled again and
		// the wheel keeps spinning.
		DataSetDailyBonus dataSetDailyBonus = dataObj as DataSetDailyBonus;
		if( dataSetDailyBonus == null)
		{
			DebugUtil.LogError("DailyBonusError");
			this.enableCloseBtn (true);
			this.ePhase = E_Phase.WAIT_INPUT;
			return;
		}
		if (dataSetDailyBonus.response_code == 0) {
        	Vector2 rot = Vector2.zero;
		    DebugUtil.Log("lot id:"+dataSetDailyBonus.lot_id);
		    this.nPrize = dataSetDailyBonus.lot_id;							// ボーナスの番号
		    // PRIZE_ROT is indexed from 0, so lot_id 1 uses (305,355) and lot_id 6 uses (5,55);
		    // each range is 50 degrees wide.
		    rot = this.PRIZE_ROT[this.nPrize - 1];							// 景品に合った角度

			// The target is negative so the wheel keeps turning the same way as the free spin,
			// with two extra turns; a pick of 270 gives -990.
			this.fToRot.z = -UnityEngine.Random.Range(rot.x, rot.y) - 720f;  	// ２回転して目的の角度
			// Brings the start angle within one turn (C# % keeps the sign, so -1000 becomes -280),
			// so the tween from -280 to -990 spans 710 degrees no matter how long the wheel spun.
			this.vecRot.z = this.vecRot.z % 360f;
			
			// Quadratic ease-out over 3.5 seconds, slowing into the target.
			this.twRot.setup( TweenValue.E_FunctionType.QUAD, EasingBase.E_EasingType.OUT,
			                this.vecRot, this.fToRot, 3.5f, 0 );			// 停止までのアニメーション
			
			this.ePhase = E_Phase.ROTATION;									// 入力禁止
		} else if (dataSetDailyBonus.response_code == MessageData.getErroCode (34)) {
			this.showErrorWin (34, nRequestID);			
		} else {
			this.showErrorWin (23, nRequestID);			
		}
	}
}
