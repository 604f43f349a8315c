using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// UIイベントを通知する
/// </summary>
[AddComponentMenu("Zalretix/Custom/UIMessage")]
public class UIMessage : MonoBehaviour {
	/// <summary>UIボタン種別 </summary>
	public enum E_Event {
		/// <summary>なし</summary>
		NONE,
		/// <summary>押した</summary>
		PRESS,
		/// <summary>離した</summary>
		RELEASE,
		/// <summary>クリック</summary>
		CLICK,
		/// <summary>ダブルクリック</summary>
		DOUBLE_CLICK,
		/// <summary>長押し</summary>
		LONG_PRESS,
		/// <summary>ドラッグ</summary>
		DRAG,
		/// <summary>ドロップ</summary>
		DROP,
		/// <summary>カーソルが乗った</summary>
		ROLL_OVER,
		/// <summary>カーソルが離れた</summary>
		ROLL_OUT,
		/// <summary>キャンセル</summary>
		CANCEL,

		/// <summary>最大数</summary>
		MAX
	};

    /// <summary>ボタンが有効か</summary>
    public bool isEnabled = true;

	/// <summary>タップ時間(秒)</summary>
	private const float TAP_TIME = 0.5f;

	/// <summary>長押し時間(秒)</summary>
	private const float LONG_PRESS_TIME = 0.35f;

	/// <summary>ダブルタップ時間(秒)</summary>
	private const float DOUBLE_TAP_TIME = 0.35f;

	/// <summary> 最後のイベント </summary>
	private E_Event		lastEvent;

	/// <summary>押されているか</summary>
	private bool		isPressed;

	/// <summary>hover されているか</summary>
	private bool		isOvered;

	/// <summary>現在のプレス経過時間(秒)</summary>
	private float		nowPressTime;

	/// <summary>前回のプレス経過時間(秒)</summary>
	private float		prevPressTime;

	/// <summary>最後にクリックされた時間</summary>
	private float		prevClickTime;

	/// <summary>プレスを離してからの経過時間(秒)</summary>
	private float		releaseTime;

	/// <summary>イベント通知テーブル（ボタン毎に作る） </summary>
	private EventHandler[] eventList = new EventHandler[(int)E_Event.MAX];

	/// <summary>イベント定義ハンドラ</summary>
	/// <param name="instance">通知元</param>
	/// <param name="param">通知パラメータ（UIイベント毎に個別定義）</param>
	public delegate void EventHandler(UIMessage instance, object param);

	/// <summary>
	/// 初期化
	/// </summary>
	protected void Awake() {
	}

	/// <summary>
	/// 押す時間のカウント
	/// </summary>
	protected void Update() {
		float deltaTime = Time.deltaTime;

		if (isPressed) {
			nowPressTime += deltaTime;

			//長押し判定
			if( prevPressTime < LONG_PRESS_TIME && nowPressTime >= LONG_PRESS_TIME && lastEvent != E_Event.DRAG ) {
				notify( E_Event.LONG_PRESS, null );
			}

			// Keeping the previous time makes the threshold test edge-triggered, so LONG_PRESS
			// does not repeat every frame.
			prevPressTime = nowPressTime;
		} else  {
			releaseTime += deltaTime;
		}
	}

	/// <summary>
	/// 各変数の初期化
	/// </summary>
	private void initState() {
        lastEvent = E_Event.NONE;
        isPressed = false;
        isOvered = false;
        
        nowPressTime = 0f;
        prevPressTime = 0f;
        // This is seeded with the current time, so a single tap within 0.35 s of enabling also
        // counts as a double click.
        prevClickTime = Time.realtimeSinceStartup; 
        releaseTime = 0f;
	}

    /// <summary>
    /// 有効化処理
    /// </summary>
    void OnEnable() {
        initState();
        isEnabled = true;
    }

    /// <summary>
    /// 無効化処理
    /// </summary>
    void OnDisable() {
        isEnabled = false;
    }

    /// <summary>
    /// オブジェクト破棄時の処理
    /// </summary>
    void OnDestroy() {
		for (int i = eventList.Length, j = 0; j < i; ++j) {
			eventList[j] = null;
		}
	}

	/// <summary>
	/// イベント通知処理を登録する
	/// </summary>
	/// <param name="kind">登録するイベントの種類</param>
	/// <param name="func">イベント通知するハンドラ</param>
	public void addEventListener(E_Event kind, EventHandler func) {
		// Only one handler is kept per event kind, and registering again replaces the previous
		// one.
		eventList[(int)kind] = func;
	}

	/// <summary>
	/// 登録されているイベントリストを取得する
	/// </summary>
	/// <param name="kind">取得するイベントの種類</param>
	/// <returns>イベントリスト</returns>
	public EventHandler getEventListener(E_Event kind) {
		return eventList[(int)kind];
	}

	/// <summary>
	/// イベント通知処理を削除する
	/// </summary>
	/// <param name="kind">削除するイベントの種類</param>
	public void removeEventListener(E_Event kind) {
		eventList[(int)kind] = null;
	}

	/// <summary>
	/// イベント通知を行う
	/// </summary>
	/// <param name="kind">送信するイベントの種類</param>
	/// <param name="param">メッセージ</param>
	private void notify(E_Event kind, object param) {
        // While disabled, nothing is notified and lastEvent is not updated.
        if (! isEnabled) {
            return;
        }

        //FixImageButton用のデータ
        FixImageButton fixButton = gameObject.GetComponent<FixImageButton>();
        if ( fixButton != null ) {
            fixButton.notifyFromUIMessage(kind, param);
        }

        var entryEvent = eventList[(int)kind];
        if (entryEvent != null) {
            entryEvent(this, param);
        }

		// lastEvent is recorded after the handlers run. The click test in OnPress relies on it
		// still being PRESS at release.
		lastEvent = kind;
	}

	/// <summary>
	/// ビュー移動イベント取得
	/// </summary>
	/// <param name="delta">前回浮きからの変移量</param>
	void OnDrag(Vector2 delta)
	{
		notify( E_Event.DRAG, delta );
	}

	/// <summary>
	/// ビュー移動終了時の処理
	/// </summary>
	void OnDrop()
	{
        notify( E_Event.DROP, null );
	}

	/// <summary>
	/// マウスキャンセル時の処理
	/// </summary>
	/// <param name="isPress">押下フラグ　</param>
	void OnCancel( bool isPress)
	{
		// イベント実行
		CancelEvent();
	}

	/// <summary>
	/// イベントキャンセルの処理
	/// </summary>
	public void CancelEvent()
	{
		// 外部にイベント発行
        notify( E_Event.CANCEL, null );

		// 変数初期化
		isPressed = false;
		// Clearing the press state here keeps Update from firing a LONG_PRESS after a cancel.
		nowPressTime = 0f;
		prevPressTime = 0f;
		releaseTime = 0f;
	}

	/// <summary>
	/// カーソルオーバーイベント
	/// </summary>
	/// <param name="isOver">カーソルオーバーフラグ　</param>
	void OnHover(bool isOver)
	{
		// マウスが乗ったイベント
		if( isOver) {
			// ROLL_OVER is sent only on entry, but ROLL_OUT is sent on every hover-false, even if
			// not hovered.
			if( ! isOvered ) {
				isOvered = true;
				notify( E_Event.ROLL_OVER, null );
			}
		}
		// マウスが離れた時の処理
		else {
			isOvered = false;
			notify( E_Event.ROLL_OUT, null );
		}
	}

	/// <summary>
	/// プレスイベント取得
	/// </summary>
	/// <param name="press">プレスフラグ</param>
	void OnPress(bool press)
	{
		// This checks the component's enabled flag, not isEnabled. notify then also checks
		// isEnabled.
		if (!enabled) {
			return;
		}

		isPressed = press;

		// マウスが押されたイベント
		if (isPressed) {
			nowPressTime = 0f;
            notify(E_Event.PRESS, null);
		}
		// マウスが離されたイベント
		else {
			// クリックイベント
			if (TAP_TIME > nowPressTime && lastEvent == E_Event.PRESS) {
				// タイミング保存/比較
				float nowWorldTime = Time.realtimeSinceStartup;
				// ダブルクリック
				if( prevClickTime + DOUBLE_TAP_TIME > nowWorldTime ) {
					// ダブルクリックイベント通知
					notify( E_Event.DOUBLE_CLICK, null );
				}
				// クリックイベント通知
				notify( E_Event.CLICK, null );
				prevClickTime = nowWorldTime;
			}
			// RELEASE is always sent on release, after any click events.
			notify( E_Event.RELEASE, null );
        }
	}
} // クラスの終わり
