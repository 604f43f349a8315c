using UnityEngine;

/// <summary>
/// ウィンドウの基底クラス
/// WindowManager.generateWindow adds a subclass to a new GameObject; Awake fills the managers and
/// calls awakeWindow, then initialize builds the window: makeContents, the shared frame
/// (KN_00PrfWindowBase or WindowSetting.baseGo) in its own UIPanel under the anchor, click wiring,
/// makeSubWindow and afterInitialize. The frame stays hidden (scale 0) until openWait returns true,
/// then opens (with a scale tween when bAnim) and onOpen runs. close plays the closing tween, then
/// finalize, OnClose(this, result) and the GameObject is destroyed.
/// </summary>
public class WindowBase : MonoBehaviour
{
	/// <summary>OKで閉じた時のコード</summary>
	public const int EXIT_BY_OK = 1;

	/// <summary>開閉アニメーションの時間(秒)</summary>
	private const float OPEN_TIME = 0.2f;
	private const float CLOSE_TIME = 0.15f;

	/// <summary>枠の子オブジェクト名</summary>
	private const string BG_NAME = "Bg";
	private const string CLOSE_BTN_NAME = "CloseButton";

	//--------------------------------------------
	/** ウィンドウを閉じた時に親に渡す結果 */
	public class CloseResult
	{
		/// <summary>
		/// Codes shared by several windows; all equal the windows' EXIT_BY_OK / EXIT_BY_START /
		/// MessageWindow.EXIT_BY_BTN_1.
		/// </summary>
		public static class RESULT_CODE
		{
			public const int OK = 1;
			public const int CLOSE_BY_START = 1;
			public const int FB_AGAIN_LOGIN = 1;
		}

		/// <summary>
		/// Close states. BACK (0) is the frame's close button (the default closeResult);
		/// OK/CLOSE are EXIT_BY_OK (BoughtItemWindow) and EXIT_BY_BUY (BuyItemWindow);
		/// TIMEOUT is BuyItemWindow.EXIT_RESTORE_FAILE; CANCEL is BuyCheckWindow.EXIT_BY_CANCEL.
		/// </summary>
		public enum STATE
		{
			E_STATE_BACK = 0,
			E_STATE_OK = 1,
			E_STATE_CLOSE = 1,
			E_STATE_CANCEL = 3,
			E_STATE_FACEBOOK = 5,
			E_STATE_TIMEOUT = -100,
		}

		public int code;
		public object param;

		public CloseResult()
		{
		}

		public CloseResult(int code)
		{
			this.code = code;
		}

		public CloseResult(int code, object param)
		{
			this.code = code;
			this.param = param;
		}
	}

	private enum E_WindowPhase
	{
		INIT,		// 初期化前
		WAIT_OPEN,	// openWait待ち
		OPENING,	// 開くアニメーション中
		OPEN,		// 表示中
		CLOSING,	// 閉じる処理中
		CLOSED,		// 終了
	}

	protected SystemInstance sys;
	protected WindowManager winMng;
	protected GUIManager guiMng;
	protected SoundManager sndMng;
	protected Configure config;
	/// <summary>makeContentsで作ったウィンドウの中身</summary>
	protected GameObject contentsGo;
	/// <summary>結果を指定せずに閉じた時(枠の閉じるボタン、forceClose)の結果</summary>
	protected CloseResult closeResult;

	private GameObject frameGo;
	private GameObject closeBtnGo;
	private bool bAnim;
	private E_WindowPhase eWindowPhase = E_WindowPhase.INIT;
	private bool bCloseEnd;
	private CloseResult endResult;

	/// <summary>WindowManager.E_WindowType</summary>
	public int Type { get; set; }

	/// <summary>閉じた時のコールバック(WindowManager)</summary>
	public WindowManager.OnCloseWindowDelegate OnClose { get; set; }

	void Awake()
	{
		sys = AccessInstance<SystemInstance>.getComponent();
		winMng = Singleton<WindowManager>.getInstance();
		guiMng = Singleton<GUIManager>.getInstance();
		sndMng = Singleton<SoundManager>.getInstance();
		config = AccessInstance<Configure>.getComponent();
		closeResult = new CloseResult();
		awakeWindow();
	}

	void Update()
	{
		if (eWindowPhase == E_WindowPhase.INIT || eWindowPhase == E_WindowPhase.CLOSED)
		{
			return;
		}
		updateWindow();

		switch (eWindowPhase)
		{
		case E_WindowPhase.WAIT_OPEN:
			// Polled once a frame until true; a window whose data never arrives never opens.
			if (openWait())
			{
				startOpen();
			}
			break;
		case E_WindowPhase.CLOSING:
			if (bCloseEnd)
			{
				endClose(endResult);
			}
			break;
		}
	}

	//--------------------------------------------
	// 継承先で実装する処理
	//--------------------------------------------
	/** Windowの初期化. Awakeから呼ばれる(initializeより前) */
	protected virtual void awakeWindow()
	{
	}

	/** ウィンドウの中身を作成する. nullを返すと初期化失敗 */
	protected virtual GameObject makeContents(object param = null)
	{
		return null;
	}

	/** サブウィンドウを作成する(contentsGoの作成後) */
	protected virtual SubWindow makeSubWindow()
	{
		return null;
	}

	/** ウィンドウが表示/ロードされる前に呼ばれます */
	protected virtual void afterInitialize()
	{
	}

	/** falseの間はウィンドウを開かない */
	protected virtual bool openWait()
	{
		return true;
	}

	/** ウィンドウが開き終わった時に呼ばれます */
	protected virtual void onOpen()
	{
	}

	/** 毎フレーム呼ばれます */
	protected virtual void updateWindow()
	{
	}

	/** ウィンドウ内のボタンが押された時に呼ばれます */
	protected virtual void buttonClickNotify(GameObject ClickGo, string name)
	{
	}

	/** ウィンドウが破棄される前に呼ばれます */
	protected virtual void finalize()
	{
	}

	/** アプリケーションのポーズ通知 */
	public virtual void onAppPause(bool pause)
	{
	}

	//--------------------------------------------
	// 初期化
	//--------------------------------------------
	public void initialize(string name, object param, bool bAnim)
	{
		if (eWindowPhase != E_WindowPhase.INIT)
		{
			return;
		}
		this.bAnim = bAnim;

		// The window root carries the panel and sits under the NGUI anchor.
		transform.parent = config.getAnchor().transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		gameObject.layer = CommonDefine.getUILayerIndex();

		contentsGo = makeContents(param);
		if (contentsGo == null)
		{
			DebugUtil.LogError("Window Initialize Failed : {0}", name);
			DebugUtil.Break();
			return;
		}

		//枠の生成
		WindowSetting setting = contentsGo.GetComponent<WindowSetting>();
		if (setting != null && setting.baseGo != null)
		{
			frameGo = guiMng.copyGameObjectForNGUI(setting.baseGo, transform, "WindowBase");
		}
		else
		{
			frameGo = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_WINDOW_BASE, transform, "WindowBase");
		}
		if (frameGo == null)
		{
			DebugUtil.LogError("Window Base is not Found : {0}", name);
			DebugUtil.Break();
			return;
		}
		contentsGo.transform.parent = frameGo.transform;
		contentsGo.transform.localPosition = Vector3.zero;
		contentsGo.transform.localScale = Vector3.one;

		//パネル設定. 後から開いたウィンドウほど手前
		UIPanel panel = gameObject.AddComponent<UIPanel>();
		panel.depth = (setting != null ? setting.nPanelDepth : 0) + winMng.windowCount();

		//枠バックサイズ設定
		Transform bgTf = frameGo.transform.Find(BG_NAME);
		if (setting != null && bgTf != null)
		{
			UISprite sprBg = bgTf.GetComponent<UISprite>();
			sprBg.width = setting.nBgWidth;
			sprBg.height = setting.nBgHeight;
		}

		//閉じるボタンは枠の右上
		Transform closeTf = frameGo.transform.Find(CLOSE_BTN_NAME);
		if (closeTf != null)
		{
			closeBtnGo = closeTf.gameObject;
			if (setting != null)
			{
				closeTf.localPosition = new Vector3(setting.nBgWidth / 2, setting.nBgHeight / 2, 0);
			}
		}

		// Every button in frame and contents reports here. This runs before makeSubWindow so the
		// sub window keeps its own listeners; list rows made later keep ListItemBase's.
		UIMessage[] buttons = frameGo.GetComponentsInChildren<UIMessage>(true);
		foreach (UIMessage button in buttons)
		{
			button.addEventListener(UIMessage.E_Event.CLICK, onButtonClick);
		}

		makeSubWindow();
		afterInitialize();

		//開くまで非表示
		frameGo.transform.localScale = Vector3.zero;
		eWindowPhase = E_WindowPhase.WAIT_OPEN;
	}

	//ボタンクリック通知
	private void onButtonClick(UIMessage message, object param)
	{
		// Clicks count only while the window is fully open.
		if (eWindowPhase != E_WindowPhase.OPEN)
		{
			return;
		}
		if (message.gameObject == closeBtnGo)
		{
			close(closeResult);
			return;
		}
		buttonClickNotify(message.gameObject, message.gameObject.name);
	}

	//--------------------------------------------
	// 開閉
	//--------------------------------------------
	private void startOpen()
	{
		if (bAnim)
		{
			eWindowPhase = E_WindowPhase.OPENING;
			sndMng.playSe((int)SoundManager.E_SeId.WINDOW_POPUP);
			TweenScale tween = TweenScale.Begin(frameGo, OPEN_TIME, Vector3.one);
			EventDelegate.Set(tween.onFinished, onOpenTweenEnd);
		}
		else
		{
			frameGo.transform.localScale = Vector3.one;
			eWindowPhase = E_WindowPhase.OPEN;
			onOpen();
		}
	}

	private void onOpenTweenEnd()
	{
		// A close during the tween has already taken over.
		if (eWindowPhase != E_WindowPhase.OPENING)
		{
			return;
		}
		eWindowPhase = E_WindowPhase.OPEN;
		onOpen();
	}

	private void onCloseTweenEnd()
	{
		bCloseEnd = true;
	}

	protected void close(int code)
	{
		close(new CloseResult(code));
	}

	/// <summary>
	/// Only the first call counts. The window finishes closing in a later frame (after the tween
	/// when it opened with animation), so OnClose is never called inside initialize.
	/// </summary>
	protected void close(CloseResult result)
	{
		if (eWindowPhase == E_WindowPhase.CLOSING || eWindowPhase == E_WindowPhase.CLOSED)
		{
			return;
		}
		bool bPlay = bAnim && eWindowPhase == E_WindowPhase.OPEN;
		endResult = result;
		eWindowPhase = E_WindowPhase.CLOSING;
		if (bPlay)
		{
			sndMng.playSe((int)SoundManager.E_SeId.WINDOW_CLOSE);
			TweenScale tween = TweenScale.Begin(frameGo, CLOSE_TIME, Vector3.zero);
			EventDelegate.Set(tween.onFinished, onCloseTweenEnd);
		}
		else
		{
			bCloseEnd = true;
		}
	}

	/// <summary>
	/// 即時に閉じる(アニメーション無し). 閉じる途中でなければcloseResultを通知する
	/// </summary>
	public void forceClose()
	{
		if (eWindowPhase == E_WindowPhase.CLOSED)
		{
			return;
		}
		endClose(eWindowPhase == E_WindowPhase.CLOSING ? endResult : closeResult);
	}

	/// <summary>
	/// 即時に破棄する. OnCloseは呼ばない
	/// </summary>
	public void forceDestroy()
	{
		if (eWindowPhase == E_WindowPhase.CLOSED)
		{
			return;
		}
		eWindowPhase = E_WindowPhase.CLOSED;
		finalize();
		Destroy(gameObject);
	}

	private void endClose(CloseResult result)
	{
		eWindowPhase = E_WindowPhase.CLOSED;
		finalize();
		if (OnClose != null)
		{
			OnClose(this, result);
		}
		Destroy(gameObject);
	}

	//--------------------------------------------
	// 閉じるボタン
	//--------------------------------------------
	protected void visibleCloseBtn(bool visible)
	{
		if (closeBtnGo != null)
		{
			closeBtnGo.SetActive(visible);
		}
	}

	protected void enableCloseBtn(bool enable)
	{
		if (closeBtnGo == null)
		{
			return;
		}
		FixImageButton btn = closeBtnGo.GetComponent<FixImageButton>();
		if (btn != null)
		{
			btn.Enabled = enable;
		}
		else
		{
			closeBtnGo.GetComponent<UIMessage>().isEnabled = enable;
		}
	}

	//--------------------------------------------
	// サブウィンドウ
	//--------------------------------------------
	/// <summary>
	/// go is a placeholder in the contents carrying a DepthMarker; the sub window is built under
	/// it with the marker's depths.
	/// </summary>
	protected T createSubWindow<T>(GameObject go) where T : SubWindow
	{
		T subWindow = go.GetComponent<T>();
		if (subWindow == null)
		{
			subWindow = go.AddComponent<T>();
		}
		subWindow.initialize(go.transform, go.GetComponent<DepthMarker>());
		return subWindow;
	}
}
