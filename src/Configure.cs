/*
 * Holds start-up settings set in the Unity inspector and, in Awake, builds the UI root that
 * survives scene loads, caching its camera, anchors, screen setting and a font, and choosing the
 * platform. Other code reads these through the getter methods, so Awake must have run before any
 * getter is used. Update raises a check flag once nCheckInterval seconds of real time have passed
 * since the last resetCheckTimer call, and the flag stays raised until that call clears it.
 */
using UnityEngine;

/**
 * 起動構成
 */
public class Configure : MonoBehaviour {
	/** プラットフォーム */
	public enum E_PlatForm{
		PC = 0,		// PCとして起動
		IPHONE = 1,	// iPhoneとして起動
		ANDROID = 2,// ANDROIDとして起動
	}

	/// <summary>
	/// Compared in Update with real seconds elapsed since the last resetCheckTimer; a value of 0 or
	/// less makes the flag rise on every frame.
	/// </summary>
	[Header("リソースチェック時間(秒)")]
	// リソースチェックを行う間隔
	public int nCheckInterval = 3600;					// 60秒×60=1時間

	// 処理低速化テスト表示
	public bool bShowFps = false;

	// ダミーデータ使用　現在はScoreMissionのみチェック可能。レベル復活の回数は２回から増えません。
	public bool bDummyData = false;

	// スロット停止必要無し 
	public bool	bSlotStop = false;

	// ラベル表示
	public bool	bDbgLbl;

	// FB連携無視
	public bool bThroughFBLogin;

	// リリース　リリースをiOSのAppstoreにする場合にTRUE.
	public bool bIsAds = false;

	// ビルド.
	public bool bIsXdebug = false;


	public string				sApiUrl = "https://localhost/ixrozo/public_2/api";						/** API通信用URL */
	public string				sResUrl = "https://localhost/ixrozo/public_2/res/5";					/** アセット通信用URL */
	public string				sTestUrl = "https://localhost/ixrozo/public_2/test";					/** デバッグ用URL */
	public string				sFeedBaseUrl = "https://apps.facebook.com/tasty-trek-dev/";			/** FBのFeed基本URL */
	public string				sIosProdApiUrl = "https://prod-api.example/tasty_trek_v";			/** iOSのアプリ用URL*/  // ";// の前まで番号を入力する
	/// <summary>
	/// Only the exact string "Prod" changes behaviour, in the iPhone branch of Awake; any other
	/// value leaves sApiUrl as set in the inspector.
	/// </summary>
	public string				sEnviroment = "Dev";					// 環境(Dev or Prod)
	/// <summary>
	/// Title compares this with CommonDefine.LANG_JPN to choose which notices to keep.
	/// </summary>
	public string				sLanguage = "English";					// 言語設定(日本語:Japanese、英語:Englesh)

	private string				sIosVersion = string.Empty;				// iOSのアプリのバージョン

	private GameObject			goAnchor;
	private GameObject			goFrontAnchor;
	
	private UICamera			uiCamera;
	private UIFont				uiFont;
	
	private ScreenSetting		setting;
	/// <summary>
	/// Set once in Awake; editor runs are recorded as ANDROID with bEditor true, so isSmartphone
	/// can still tell them apart from a device.
	/// </summary>
	private E_PlatForm			ePlatForm;
	private bool				bEditor;

	/// <summary>
	/// Real-time seconds at the last resetCheckTimer call; it starts at 0, so the first check fires
	/// nCheckInterval seconds after start-up.
	/// </summary>
	private float				fCheckTime;
	private bool				bCheck;

	public bool IsCheck{
		get{ return bCheck; }
		set{ bCheck = value; }
	}


	public bool IsEditor{ 
		get{ return bEditor; } 
	}
	
	public string GetIosVersion { 
		get { return sIosVersion; } 
	}

	/**
	 * 初期化.
	 */
	void Awake() {
		ResourceManager res = Singleton<ResourceManager>.getInstance();
		GUIManager gui = Singleton<GUIManager>.getInstance();
		
		// UIRootプレハブを生成
		GameObject uiRootGo = gui.createPrefab("UI/Mobile/00_Common/KN_00PrfUIRoot", "UI Root" );
		// The prefab must contain children at Camera, Camera/Anchor and FrontCamera/Anchor; if one
		// is missing, Find returns null and the .gameObject access throws.
		GameObject cameraGo = uiRootGo.transform.Find("Camera").gameObject;
		
		// 取得した参照の参照を取り出す
		setting = uiRootGo.GetComponent<ScreenSetting>();
		goAnchor = uiRootGo.transform.Find("Camera/Anchor").gameObject;
		goFrontAnchor = uiRootGo.transform.Find("FrontCamera/Anchor").gameObject;
		uiCamera = cameraGo.GetComponent<UICamera>();
		uiFont = res.loadFont("KN_00PrfFTT_NPSeurat_DB");
		
		// 実行環境による起動条件の分岐
		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			ePlatForm = E_PlatForm.IPHONE;
			// On iPhone in Prod, sApiUrl is rebuilt from sIosProdApiUrl, then sIosVersion, then
			// "/api".
			if ( sEnviroment == "Prod" ) {
				sApiUrl = sIosProdApiUrl + sIosVersion + "/api";
			}
		}else if( Application.platform == RuntimePlatform.Android ) {
			ePlatForm = E_PlatForm.ANDROID;
		}else if( 	Application.platform == RuntimePlatform.WindowsWebPlayer ||
			        Application.platform == RuntimePlatform.OSXWebPlayer ||
			        Application.platform == RuntimePlatform.WebGLPlayer ) {
			ePlatForm = E_PlatForm.PC;
		}else if( 	Application.platform == RuntimePlatform.WindowsEditor ||
			        Application.platform == RuntimePlatform.OSXEditor ) {
			bEditor = true;
			// Editor runs take the Android path, so getPlatForm reports 2 and the PC-only branches
			// in Title are skipped.
			ePlatForm = E_PlatForm.ANDROID;
		}else{
			//Unsupported Debug  -　プラットフォームに対応していない場合の処理
			DebugUtil.LogError("UnSupport PlatForm!");
			// After this, ePlatForm keeps its default value, which is PC (0).
			DebugUtil.Break();
		}
		
		// 全部の処理についてのフレームレートを３０に設定.
		Application.targetFrameRate = 30;
		
		// Both objects are kept across scene loads so that later scenes reuse the anchors and
		// camera cached here.
		DontDestroyOnLoad( uiRootGo );
		DontDestroyOnLoad( this.gameObject );
	}
	

	/**
	 * 毎フレーム更新
	 */
	void Update() {
		// Uses unscaled real time, so changing Time.timeScale does not delay the check.
		float fNow = Time.realtimeSinceStartup;

		// 一定時間経過でResourceCheck処理を開始する
		if(fNow - fCheckTime >= nCheckInterval) {
			// 一定時間判定開始
			bCheck = true;
		}
	}

	/// <summary>
	/// Restarts the interval from now and lowers the flag, which Update never clears by itself;
	/// callers run this after acting on IsCheck.
	/// </summary>
	public void resetCheckTimer() {
		// チェック時間を初期化する
		fCheckTime = Time.realtimeSinceStartup;
		// ResourceCheckを一旦停止する
		bCheck = false;
	}

	/**
	 * フォント取得
	 * @return Fontオブジェクトを返す
	 */
	public UIFont getFont() {
		return uiFont;
	}
	
	/**
	 * アンカー取得
	 * @return アンカーオブジェクトのGameObjectを返す
	 */
	public GameObject getAnchor() {
		return goAnchor;
	}

	public GameObject getFrontAnchor() {
		return goFrontAnchor;
	}
	
	/**
	 * UIカメラ取得
	 * @return UIカメラオブジェクトを返す
	 */
	public UICamera getUICamera() {
		return uiCamera;
	}
	
	/**
	 * 画面設定取得
	 * @return 画面設定を返す
	 */
	public ScreenSetting getScreenSetting() {
		return setting;
	}
	
	/**
	 * 起動プラットフォーム取得
	 * @return プラットフォームのenumを返す
	 */
	public int getPlatForm() {
		// Returns the enum as its integer, so callers compare it with (int)Configure.E_PlatForm
		// values, as Title does.
		return (int)ePlatForm;
	}
	
	/**
	 * スマートフォンプラットフォームか?
	 * @return 判定結果
	 */
	public bool isSmartphone() {
		switch( ePlatForm ) {
		case E_PlatForm.IPHONE:
		case E_PlatForm.ANDROID:
			// An editor run has ANDROID set but returns false here; PC and unsupported platforms
			// fall through to false.
			return !IsEditor;
		}
		return false;
	}
}
