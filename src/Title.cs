/*
 * Runs the title scene as a phase machine that updateScene drives once per frame. startScene sets
 * LOGIN; login sends the first server request and waits in LOGIN_WAIT, and returnConnect chains
 * the replies (user ID, login info with notices, stored RC) until it builds the screen with init
 * and moves to START. From there the scene fades in, may show the notice list, waits for button
 * input and fades out to the next scene. onCloseWindow reacts to closed windows by retrying
 * requests, restarting from Boot after fatal errors, or recording licence consent.
 */
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------------------------
// * タイトルクラス(title.cs)
//------------------------------------------------------------------------------
/////////////////////////////////////////////////////////////////////
// Title.
public class Title : SceneBase {
	/////////////////////////////////////////////////////////////////////
	// Enum
	public enum E_Phase{
		INIT,			// 初期化.
		LOGIN,			// ログイン開始.
		LOGIN_WAIT,		// ログイン待ち.
		START,			// 開始.
		FADE_IN,		// フェードイン中.
		SHOW_INFOMATION,// お知らせを表示中.
		WAIT_INPUT,		// 入力待ち.
		FB_LOGIN,		// FBログイン中.
		FB_LOGOUT,		// FBログアウト中
		FADE_OUT,		// フェードアウト中
		EXIT			// 終了.
	}

	/////////////////////////////////////////////////////////////////////
	// Data.
	protected	GameObject			titleGo;
	/// <summary>
	/// Button handlers check this before acting, so Start and the Facebook button respond only in
	/// WAIT_INPUT.
	/// </summary>
	protected E_Phase ePhase;
	/// <summary>
	/// Set together with a fade-out; the EXIT phase passes it to sceneChange once the fade has
	/// ended.
	/// </summary>
	string nextScene = string.Empty;
	protected GameObject	fbBtnGo;	// FBボタンのオブジェクト

	protected FacebookManager fbMng;

	// お知らせリスト
	protected List<DataInfoList>	infoList;

	/////////////////////////////////////////////////////////////////////
	// Functions.
	//==============================================================
	/**
	 * AwakeScene.
	 */
	public override void awakeScene() {
		// 開いているウィンドウをすべて閉じる
		WinMng.destroyAllWindow();
		// Every window closed during this scene goes to onCloseWindow until destroyScene clears
		// the callback.
		WinMng.setCallBack( onCloseWindow );
		// ユーザーデータクリア
		SceneBase.sys.UserInfo.makeSessionId();
		// The loading indicator shown here stays up until the START phase or an error path hides
		// it.
		Singleton<LoadObject>.getInstance().showLoad();
	}
	
	/**
	 * StartScene.
	 */
	public override void startScene() {
		ePhase = E_Phase.LOGIN;
	}
	
	/**
	 * UpdateScene.
	 */
	public override void updateScene() {
		switch( ePhase ) {
		case E_Phase.INIT:
			break;
		case E_Phase.LOGIN:
			// login moves the phase to LOGIN_WAIT before it sends anything, so it runs once; after
			// that, only returnConnect moves the phase on.
			login();
			break;
		case E_Phase.LOGIN_WAIT:
			break;
		case E_Phase.START:
			// Hides the loading indicator shown since awakeScene, then starts a 0.8 fade-in and
			// waits in FADE_IN.
			Singleton<LoadObject>.getInstance().noShowLoad();
				setBlackFadeIn(0.8f);
				ePhase = E_Phase.FADE_IN;
			break;
		case E_Phase.FADE_IN:
			if( isFadeEnd() ) {
				// infoList is non-null only when the login reply carried notices; it then holds
				// those that match the configured language, which may be none.
				if( infoList == null ) {
					ePhase = E_Phase.WAIT_INPUT;
				} else {
					WinMng.generateWindow( WindowManager.E_WindowType.INFO_LIST_WINDOW, infoList, true );
					ePhase = E_Phase.SHOW_INFOMATION;
				}
			}
			break;
		case E_Phase.SHOW_INFOMATION:
			break;
		case E_Phase.WAIT_INPUT:
			break;
		case E_Phase.FADE_OUT:
			// Waits for the fade started by the handler that chose nextScene.
			if( isFadeEnd() ) {
				ePhase = E_Phase.EXIT;
			}
			break;
		case E_Phase.EXIT:
			sceneChange( nextScene,false,null );
			break;
		}

		DebugKannaCmd.checkTitleCmd();
	}

	//==============================================================
	/**
	 * 画面の初期化
	 */
	private void init() {

		GUIManager gui = Singleton<GUIManager>.getInstance();
		List<DataSetLoginInfo.DataEventInfo> eventList = sys.LoginInfo.event_list;

		if( eventList != null ) {
			for( int i = 0 ; i < eventList.Count ; i++ ) {
				// An event entry with ID 2 swaps in the title prefab path that
				// Resource.getEventUIPath returns; any other ID leaves the default.
				int nEventType = eventList[i].event_id;
				switch(nEventType) {
				case 2:
					string eventStr = Resource.getEventUIPath(2, "UI/Mobile/02_Title/KN_02PrfTitleUI");
					titleGo = gui.createPrefabForNGUI(eventStr, SceneBase.config.getAnchor().transform, "Title" );
					break;
				default:
					break;
				}
			}
			// Falls back to the default title prefab when no event matched, or when the event path
			// produced no object.
			if( titleGo == null ) {
				titleGo = gui.createPrefabForNGUI("UI/Mobile/02_Title/KN_02PrfTitleUI", SceneBase.config.getAnchor().transform , "Title" );
			}
		} else {
			titleGo = gui.createPrefabForNGUI("UI/Mobile/02_Title/KN_02PrfTitleUI",SceneBase.config.getAnchor().transform , "Title" );
		}

		// Without the prefab the rest of setup is skipped, so no button gets a listener and
		// fbBtnGo stays null.
		if( titleGo == null ) {
			DebugUtil.LogError("Not Found Title Prefab");
			return;
		}
		var titleTrans = titleGo.transform;
		var versionLabel = titleTrans.Find("Version").GetComponent<UILabel>();
		var codeLabel = titleTrans.Find("Code").GetComponent<UILabel>();
		versionLabel.text = "Ver " + VersionData.AppVersion;
		codeLabel.text = SystemData.ContactCode;

		fbMng = Singleton<FacebookManager>.getInstance ();

		UIMessage[] img = titleGo.GetComponentsInChildren<UIMessage>(); 

		// Every UIMessage in the title gets the same click handler; onButtonClick then tells them
		// apart by GameObject name.
		foreach( UIMessage it in img ){
			// ボタンが押されたとき用のコールバック呼び出し設定
			it.addEventListener( UIMessage.E_Event.CLICK, onButtonClick );

			if (it.gameObject.name == "FBButton"){
				fbBtnGo = it.gameObject;
			}
		}

		// A user already logged in to Facebook does not see the connect button.
		if (fbMng.isLogin && fbBtnGo != null) {
			fbBtnGo.SetActive(false);
		}

		// BGM再生
		SndMng.playBgm( 1, true );
	}

	//==============================================================
	/**
	 * 終了.
	 */
	public override void destroyScene() {
		// 生成したオブジェクトを削除
		if( titleGo != null ) {
			// Clearing the reference lets a later call skip the Destroy; removing the close
			// callback below stops later windows calling back into this scene.
			Object.Destroy( titleGo );
			titleGo = null;
		}
		WinMng.destroyAllWindow();
		WinMng.clearCallBack();
	}

	public override void endSubSceneNotify( SceneBase scene , SceneBase.EndResult result ) {

	}

	/**
	 * 各ボタンが押されたときのコールバック
	 */
	protected void onButtonClick( UIMessage message , object param ) {
		GameObject go = message.gameObject;
		
		string name = go.name;
		
		switch( name ) {
		case "FBButton":
			// Requires WAIT_INPUT, so presses while FB_LOGIN is active are ignored until
			// onCloseWindow sets the phase back to WAIT_INPUT.
			if( ePhase == E_Phase.WAIT_INPUT && !fbMng.isLogin ) {
				ePhase = E_Phase.FB_LOGIN;
				WinMng.generateWindow(WindowManager.E_WindowType.FB_CONNECT_WINDOW ,null , false );
			}
			break;
		case "ConfigButton":
			// The settings window opens in any phase.
			WinMng.generateWindow(WindowManager.E_WindowType.TITLE_CONFIG_WINDOW, null , true );
			break;
		case "StartButton":
			if( ePhase == E_Phase.WAIT_INPUT ) {
				// The TGS version skips the licence check. Otherwise message 19 is shown until
				// nLicenseFlag is 1, which onCloseWindow saves when that message is confirmed.
				if(VersionData.IsVersion(VersionData.E_VER.TGS))
				{
					setBlackFadeOut(0.8f);
					nextScene = "StageSelect";
					ePhase = E_Phase.FADE_OUT;
				}
				else
				{
					SystemData.StateData stateData = SystemData.getStateData();
					if(stateData.nLicenseFlag != 1)
					{
						MessageWindow.Param mesParam = new MessageWindow.Param(19);
						WinMng.generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW , mesParam, true );
					}
					else
					{
						setBlackFadeOut(0.8f);
						nextScene = "StageSelect";
						ePhase = E_Phase.FADE_OUT;
					}
				}
			}
			break;
		}
	}
	
	//==============================================================
	/**
	 * ログイン開始.
	 */
	private void login() {
		// Set first, so updateScene does not call login again while replies are pending.
		ePhase = E_Phase.LOGIN_WAIT;

		// The TGS version always requests a new user ID and skips the stored account.
		if(VersionData.IsVersion(VersionData.E_VER.TGS))
		{
			SceneBase.sys.ConnectMnger.reqGetUserID(returnConnect);
			return;
		}

		//デバッグでのログインを確認
		if (!SystemData.loadAccount(0))
		{
			//とりあえずアカウントを保存させる
			SceneBase.sys.ConnectMnger.reqGetUserID(returnConnect);
		}
		else
		{
			// A stored account is reused: its ID and password are copied in before the login-info
			// request.
			SceneBase.sys.GetUserId.user_id = SystemData.GameUserID;
			SceneBase.sys.GetUserId.password = SystemData.GameAccountPassword;
			
			// PC builds send the login-info request directly, without checking Facebook.
			if (SceneBase.config.getPlatForm() == (int)Configure.E_PlatForm.PC ){
					SceneBase.sys.ConnectMnger.reqSetLoginInfo (returnConnect);
			}else if (Singleton<FacebookManager>.getInstance().isLogin == true){
				// If the token fails validation, the user is logged out of Facebook and message 25
				// is shown; confirming that message restarts from Boot in onCloseWindow.
				FbMng.validateAccessToken (delegate(bool grant) {
					// FBのログインが取得できれば
					if (!grant) {
						// Fbセッションが消えていた場合
						Singleton<LoadObject>.getInstance ().noShowLoad ();
						sys.FacebookError = false;
						FbMng.logoutFB ();
						showErrorWin (25, -1);
					}else{
						SceneBase.sys.ConnectMnger.reqSetLoginInfo (returnConnect);
					}
				});
		
			}else if (Singleton<FacebookManager>.getInstance ().isLogin == false || sys.FacebookError == true){
				// Clears the flag that onCloseWindow sets after a Facebook-related restart, then
				// logs in.
				sys.FacebookError = false;
				SceneBase.sys.ConnectMnger.reqSetLoginInfo (returnConnect);
			}
		}
	}

	//==============================================================
	/**
	 * 通信終了.
	 * @param nRequestID : リクエスト番号
	 * @param returnObj : 返却文字列
	 */
	void returnConnect( int nRequestID , object returnObj = null ) {		// HTTP通信終了
		// Any reply that arrives while no Facebook access token is held ends in message 26 on PC
		// or message 25 elsewhere, and the reply itself is not read.
		if(Singleton<FacebookManager>.getInstance().accessToken == null)
		{
				Singleton<LoadObject>.getInstance().noShowLoad();
				if (SceneBase.config.getPlatForm() == (int)Configure.E_PlatForm.PC ){
					showErrorWin( 26, nRequestID );
				}else{
					showErrorWin( 25, nRequestID );
				}
			return;
		}



		//FBのセッションが消えているはずなので念のためFbのログアウト処理をしておく
		if(returnObj == null)
		{
			// A null reply logs out of Facebook and shows message 25.
			Singleton<FacebookManager>.getInstance().logoutFB();
			Singleton<LoadObject>.getInstance().noShowLoad();
			showErrorWin( 25, nRequestID );
			return;
		}
		
		// 通信ステップ別処理
		if( nRequestID == 1 ) {
			// The reply to request 1 is read as a DataGetUserId; code 0 goes on to the login-info
			// request with this same callback, and any other code shows message 23.
			DataGetUserId getUserId = returnObj as DataGetUserId;
			if(getUserId.response_code == 0)
			{
				//仮のユーザーIDパスワードで、再度ログインリクエストを送る
				SceneBase.sys.ConnectMnger.reqSetLoginInfo(returnConnect);
			}
			else
			{
				showErrorWin( 23 , nRequestID );
			}

		} else if( nRequestID == 2 ) {
			// システム情報を取得に成功
			DataSetLoginInfo loginInfo = returnObj as DataSetLoginInfo;
			// The reply to request 2 is read as DataSetLoginInfo; on success the notices are kept
			// and stored RC is requested, codes matching messages 27 and 28 show those messages,
			// and anything else shows message 23.
			if(loginInfo.response_code == 0)
			{
				//お知らせがあったら保持しておく
				if(loginInfo.info_list != null && loginInfo.info_list.Count > 0)
				{
					List<DataInfoList> temp = new List<DataInfoList>();
					uint langID = 0;
					// Only notices whose lang_id matches the configured language are kept: 1 for
					// the Japanese setting and 2 for any other.
					if( SceneBase.config.sLanguage == CommonDefine.LANG_JPN ) {
						langID = 1;
					}else{
						langID = 2;
					}
					foreach( DataInfoList it in loginInfo.info_list) {
						if( it.lang_id == langID ) {
							temp.Add( it );
						}
					}
					infoList = temp;
				}
				//蓄積RC取得リクエスト
				SceneBase.sys.ConnectMnger.reqGetStoredRC(returnConnect);
			}
			else if(loginInfo.response_code == MessageData.getErroCode(27))
			{
				//FBアクセストークンが古い.
				showErrorWin( 27 , nRequestID );
			}
			else if(loginInfo.response_code == MessageData.getErroCode(28))
			{
				//FBアクセストークンが別アカウントのもの.
				showErrorWin( 28 , nRequestID );
			}
			else
			{
				showErrorWin( 23 , nRequestID );
			}

		} else if( nRequestID == 9 ) {
			// 蓄積RCを取得に成功
			DataGetStoredRC storedRC = returnObj as DataGetStoredRC;
			// A successful reply to request 9 is the only path to init and START; request IDs
			// other than 1, 2 and 9 are ignored.
			if(storedRC.response_code == 0)
			{
				//画面初期化
				init();
				//初期化終了
				ePhase = E_Phase.START;
			}
			else
			{
				showErrorWin( 23 , nRequestID );
			}
		}
	}


	// ウィンドウが閉じられたときに呼ばれるコールバック
	void onCloseWindow( WindowBase window , WindowBase.CloseResult result ) {
		// ウィンドウの物で場合分けする
		System.Type type = window.GetType();

		int resultCode = result.code;
		// Closing FBConnectWindow always returns the phase to WAIT_INPUT; a cancel shows the
		// button again and a success hides it.
		if( type == typeof( FBConnectWindow ) ) {
			FBConnectWindow.Result data = result as FBConnectWindow.Result;
			if( data != null ){
				if(data.fbResultCode == FBConnectWindow.FB_LOGIN_CANCEL)
				{
					fbBtnGo.SetActive(true);
				}
				else if(data.fbResultCode == FBConnectWindow.FB_LOGIN_SUCCESS)
				{
					fbBtnGo.SetActive(false);
				}
			}
			ePhase = E_Phase.WAIT_INPUT;
		} else if( type == typeof( MessageWindow ) ) {
			MessageWindow.Result data = result as MessageWindow.Result;
			// These messages offer a retry: result code 1 resends the request stored in the
			// message parameters, and any other code leaves the phase unchanged.
			if(		data.sendParam.nMsgId == 9				// 通信エラー(確認) 
			   ||	data.sendParam.nMsgId == 10				// HTTPエラー(確認) 
			   ||	data.sendParam.nMsgId == 11				// タイムアウトエラー(確認) 
			   ||	data.sendParam.nMsgId == 12				// 内部機能エラー(確認) 
			   ||	data.sendParam.nMsgId == 21				// レスポンスコードエラー(確認)
			   ||   data.sendParam.nMsgId == 22				// 通信処理タイムアウトエラー(確認) 
			   ||   data.sendParam.nMsgId == 27				// シークレットキーセット失敗
			   ) {
				if( resultCode == 1 ) {
					sys.ConnectMnger.retryConnect(data.sendParam.nRequestId);
				}
			}
			else if(data.sendParam.nMsgId == 23				// レスポンスコードエラー(終了)
			   ||	data.sendParam.nMsgId == 24				// 通信処理タイムアウトエラー(終了) 
			   ||	data.sendParam.nMsgId == 25				// Facebook読み込みエラー(終了) 
			   ||	data.sendParam.nMsgId == 26				// アカウント取得失敗
			   ||	data.sendParam.nMsgId == 28				// アクセストークン不正取得エラー(End) 
			   ||	data.sendParam.nMsgId == 29				// アクセストークン別アカウントエラー(End) 
			   ||	data.sendParam.nMsgId == 30				// 付与アイテムなし(End)
			   ||	data.sendParam.nMsgId == 31				// アイテム受け取りエラー(コネクト通信内部エラー)(End)
			   ||	data.sendParam.nMsgId == 32				// アイテム受け取りエラー(コネクト通信HTTPステータスエラー)(End)
			   ||	data.sendParam.nMsgId == 33				// アイテム受け取りエラー(コネクト通信タイムアウトエラー)(End)
			   ||	data.sendParam.nMsgId == 34				// 送られたアイテムがありません(End)
			   ||	data.sendParam.nMsgId == 35				// アイテム受け取りエラー(コネクト通信内部エラー)(End)
			   ||	data.sendParam.nMsgId == 36				// アイテム受け取りエラー(コネクト通信HTTPステータスエラー)(End)
			   ||	data.sendParam.nMsgId == 37				// アイテム受け取りエラー(コネクト通信タイムアウトエラー)(End)
			   ||	data.sendParam.nMsgId == 38				// 送られたアイテムがありません(End)
			   ||	data.sendParam.nMsgId == 39				// チャレンジタイムを受け取りに失敗(End)
			   ||	data.sendParam.nMsgId == 40				// リザルト通信絶対失敗する時(内部致命的過失処理エラー?なくいらないかも?時)
			   ||	data.sendParam.nMsgId == 41				// Fb読込できていない(End)
			   ||   data.sendParam.nMsgId == 48				// Fbの情報が取得できなかった時
			   ) {
				//ほぼ致命的なエラー全部ゲーム起動からやり直しへ
				if(resultCode == 1)
				{
					// For messages 25, 26 and 48 the Facebook error flag is set before the
					// restart, and non-PC builds also log out of Facebook.
					if(data.sendParam.nMsgId == 25 || data.sendParam.nMsgId == 26 || data.sendParam.nMsgId == 48)
					{
						SceneBase.sys.FacebookError = true;
						if(SceneBase.config.getPlatForm() != (int)Configure.E_PlatForm.PC)
						{
							Singleton<FacebookManager>.getInstance().logoutFB();
						}
					}
					Singleton<LoadObject>.getInstance().noShowLoad();
					// A fatal message confirmed with code 1 fades out to the Boot scene to start
					// over.
					nextScene = "Boot";
					ePhase = E_Phase.FADE_OUT;
					setBlackFadeOut(0.8f);
				}
			}
			else if(data.sendParam.nMsgId == 19)
			{
				if(resultCode == 1)
				{
					// Confirming message 19 saves the licence flag as 1, so later Start presses go
					// straight on, and then fades out to StageSelect.
					SystemData.StateData data2 = SystemData.getStateData();
					data2.nLicenseFlag = 1;
					SystemData.saveState( );
					setBlackFadeOut(0.8f);
					nextScene = "StageSelect";
					ePhase = E_Phase.FADE_OUT;
				}
			}
		} else if( type == typeof( InfoListWindow ) ) {
			
			// Closing the notice list returns the scene to waiting for input.
			ePhase = E_Phase.WAIT_INPUT;
		}
	}

	/**
	 * 通信エラーウィンドウ表示.
	 * @param nMessageId : エラーメッセージのID
	 * @param nRequestId : 通信のリクエストID
	 */
	void showErrorWin( int nMessageId , int nRequestId ) {
		// 通信リトライパターン
		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		// Stored so that a retry from onCloseWindow can resend the same request; the token check
		// in login passes -1 because no request is pending there.
		param.nRequestId = nRequestId;
		WinMng.generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW , param, true );
	}

}
