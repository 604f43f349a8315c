/*
 * First scene of the game. It picks a language and loads or creates the saved state, applying its
 * sound flags. On a device it then goes through Facebook initialisation, login and a profile fetch
 * before loading the localisation file and moving on. The login and profile steps are driven by
 * callbacks that set ePhase; updateScene acts only in GET_LOCALE and EXIT, and the earlier phases
 * are waits. The static isFirstBoot flag makes a later Boot skip the setup and go straight to the
 * login check.
 */
using UnityEngine;


/// <summary>
/// シーン：Boot
/// </summary>
public class Boot : SceneBase
{

	public enum E_Phase {
	   VERSION_CHECK,
	   INIT_FB,
	   LOGIN_FB,
	   GET_PROFILE,
	   GET_LOCALE,
	   EXIT
    };

	/// <summary>
	/// When getPlatForm returns this value, the device path runs: Facebook login and then the Logo
	/// scene. Any other value skips both.
	/// </summary>
	private const int PLATFORM_DEVICE = 0;	// 実機のプラットフォーム番号

	private E_Phase ePhase;

	/// <summary>
	/// Static, so it outlives each Boot instance. It is cleared in EXIT, after which awakeScene
	/// skips state loading and Facebook init.
	/// </summary>
	private static bool isFirstBoot = true;

	/// <summary>
	/// ゲーム起動直後からの固定情報ロード
	/// </summary>
	public override void awakeScene()
	{
		SceneBase.config = AccessInstance<Configure>.getComponent();

		// 言語のセット
		if(!SceneBase.config.IsEditor)
		{         	
			// Applies only outside the editor; getProfileCallBack may later replace this with the
			// Facebook profile locale.
			if (UnityEngine.Application.systemLanguage == SystemLanguage.Japanese) {		
				SceneBase.config.sLanguage = CommonDefine.LANG_JPN;		
			} else {		
				SceneBase.config.sLanguage = CommonDefine.LANG_ENG;		
			}
		}

		// 初回起動であれば
		if (isFirstBoot) {
			// ローカルファイルがなければ
			if (!SystemData.loadState()) {
				// 新規ファイルを作成
				SystemData.saveState();
			}
			
			// サウンドフラグセット
			SoundManager soundMng = Singleton<SoundManager>.getInstance();
			// Only a flag value of 1 turns BGM or SE on; 0 or any other value leaves them off.
			SystemData.StateData stateData = SystemData.getStateData();

			// BGMの状態をセット
			soundMng.EnableBGM = (stateData.nBgmFlag == 1) ? true : false;
			// SEの状態をセット
			soundMng.EnableSe = (stateData.nSeFlag == 1) ? true : false;
			
			// ロゴシーンのPreloadの時間は除外する
			SceneBase.config.resetCheckTimer();

			// Facebookの初期化
			Singleton<FacebookManager>.getInstance().initFB(initCallBackFB, onHideUnity);
			// Stays here until initCallBackFB runs checkLoginFB, which sets the next phase.
			ePhase = E_Phase.INIT_FB;
		}else{
			checkLoginFB();
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public override void updateScene()
	{
		switch(ePhase){
		case E_Phase.INIT_FB:
			break;
			
		case E_Phase.LOGIN_FB:
			break;

		case E_Phase.GET_PROFILE:
			break;
			
		case E_Phase.GET_LOCALE:
			
			if(config.sLanguage == CommonDefine.LANG_JPN)
			{
				TextAsset ta = ResMng.loadLocalizeFile("Japanese");
				Localization.Load(ta);
				// Localization.Load has already read the asset, so the TextAsset is released right
				// away.
				Resources.UnloadAsset(ta);	// アンロード
				Localization.language = CommonDefine.LANG_JPN;
			}
			else
			{
				TextAsset ta = ResMng.loadLocalizeFile("English");
				Localization.Load(ta);
				Resources.UnloadAsset(ta);	// アンロード
				Localization.language = CommonDefine.LANG_ENG;
			}
			
			ePhase = E_Phase.EXIT;
			break;
		case E_Phase.EXIT:
			//次のシーン
			int platFrom = config.getPlatForm();
			// A device goes to Logo, which then starts AppInitCheck with "Title"; other platforms
			// start AppInitCheck directly with the same argument.
			if(PLATFORM_DEVICE == platFrom)
			{
				sceneChange("Logo",false,null);
			}
			else
			{
				//実機以外はロゴシーンスキップ
				sceneChange("AppInitCheck",false,new AppInitCheck.ExParam ("Title"));
			}

			isFirstBoot = false;
			break;
		}
	}

	/// <summary>
	/// シーン終了時の処理
	/// </summary>
	public override void destroyScene()
	{
	}


	/// <summary>
	///  サブシーンの終了通知を受け取る
	///  サブシーンはmono的にはサブのgameobject下に生成された
	///  シーンコンポーネント
	/// </summary>
	/// <param name='scene'>
	/// Scene.
	/// </param>
	public override void endSubSceneNotify(SceneBase scene,SceneBase.EndResult result )
	{

	}

	/// <summary>
	/// Facebook初期化のコールバック
	/// </summary>
	private void initCallBackFB()
	{
		checkLoginFB();
	}
	
	/// <summary>
	/// ログインチェック
	/// </summary>
	private void checkLoginFB()
	{
		// Every branch sets the next phase. loginFB sets LOGIN_FB, getMyProfile sets GET_PROFILE
		// or GET_LOCALE, and non-device runs go straight to GET_LOCALE.
		if(SceneBase.config.getPlatForm()==PLATFORM_DEVICE){
			
			if(!Singleton<FacebookManager>.getInstance().isLogin){
				// ログインしてないならログイン処理へ
				loginFB();
			}else{
				// データが取れないままシーンバックしたら、一度ログアウト
				if(SceneBase.sys.FacebookError){
					// With FacebookError set, the session is logged out and logged in again;
					// faceBookLoginCallBack clears the flag after a good login.
					Singleton<FacebookManager>.getInstance().logoutFB();
					loginFB();
				}else{
					// プロフールを取得して固有処理へJumpへ
					getMyProfile();
				}
			}
		}else{
			// 実機以外はスキップ
			ePhase = E_Phase.GET_LOCALE;
		}
	}

	/// <summary>
	/// Unity非表示切り替え時のコールバック
	/// </summary>
	/// <param name="bVisible">
	/// A <see cref="System.Boolean"/>
	/// </param>
	private void onHideUnity(bool bVisible){
	}

	/// <summary>
	/// ログイン処理へ
	/// </summary>
	/// <param name="result">
	/// A <see cref="Facebook.Unity.ILoginResult"/>
	/// </param>
	private void faceBookLoginCallBack(Facebook.Unity.ILoginResult result){
		
		// ログイン失敗
		if(result == null || !Singleton<FacebookManager>.getInstance().isLogin){
			// A null result or a still logged-out state starts another login at once, so the scene
			// stays in LOGIN_FB until a login succeeds.
			loginFB();
			return;
		}
		
		SceneBase.sys.FacebookError = false;
		
		// プロフールを取得して固有処理へJumpへ
		getMyProfile();
	}
	
	/// <summary>
	/// Login
	/// </summary>
	private void loginFB(){
		
		// ログイン処理
		Singleton<FacebookManager>.getInstance().loginFB(faceBookLoginCallBack);
		
		ePhase = E_Phase.LOGIN_FB;
	}
	
	/// <summary>
	/// Get Profiile and language
	/// </summary>
	private void getMyProfile(){
		
		if(FbMng.isLogin){
			// プロフールを取得して固有処理へJumpへ
			FbMng.getMyProfile(new FacebookManager.getProfileDelegate(getProfileCallBack));
			ePhase = E_Phase.GET_PROFILE;
		}else{
			ePhase = E_Phase.GET_LOCALE;
		}
	}
	
	/// <summary>
	/// Get profile result
	/// </summary>
	/// <param name="code">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void getProfileCallBack(int code){
		
		// -1 restarts from the login check; any other code goes on to read the profile locale.
		if(code == -1){
			// ログインチェックからやり直し
			checkLoginFB();	
			return;
		}
		
		try{
			// Get Language 
			string strLang = FbMng.Profile.locale;
			// A locale beginning with "ja", such as "ja_JP", selects Japanese; "en_US", null or
			// empty selects English.
			if(strLang != null && strLang != "" && strLang.StartsWith("ja")){
				SceneBase.config.sLanguage = CommonDefine.LANG_JPN;
			}else{				
				SceneBase.config.sLanguage = CommonDefine.LANG_ENG;
			}
			
			ePhase = E_Phase.GET_LOCALE;
			return;
		}catch(System.Exception e){	
			// プロフィール取得をやり直し
			DebugUtil.Log("getProfileCallBack exception: {0}\\n", e.Message);
			// Any exception while reading the profile requests it again. If the session is no
			// longer logged in, that call falls back to GET_LOCALE.
			getMyProfile();
			return;
		}
	}
}
