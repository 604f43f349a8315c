/*
 * Runs a Facebook login or logout dialog, picking the mode from FacebookManager.isLogin in
 * makeContents. When logged in, it waits for the Logout button; otherwise it starts loginFB at
 * once and hides the button. A successful login runs a chain: faceBookLoginCallBack, then
 * reqSetUserFBInfo, then setUserFbInfoCallBack, which saves a changed user id and password, then
 * reqSetUserInfo, then setLoginInfoCallBack, which shows the success text. nFBResultCode holds the
 * outcome and goes to the parent in a Result when the button closes the window. updateWindow and
 * onAppPause share a timer that turns a stalled login into a cancel.
 */
using UnityEngine;
using Facebook.Unity;


public class FBConnectWindow : WindowBase
{
	/// <summary>
	/// Outcome handed to the parent on close. It stays FB_NONE until a login or logout sets one of
	/// the FB_ codes below.
	/// </summary>
	private int nFBResultCode = FB_NONE;

	const int MSG_ID_SUCCESS	= 2;	// おめでとうございます!<br>Facebookアカウントでdouble connected!にログインできるようになりました![br]<br>右側から届け物リストにアクセスしたときご注意ください。
	const int MSG_ID_LOGOUT		= 3;	// Facebookアカウントのログアウトを完了しました。<br>FacebookアカウントはdoubleConnected!からログアウトされました。
	const int MSG_ID_CONNECT	= 4;	// ネットワークに接続しています。しばらくお待ちください...<br>Level <LEVEL>データを復元しています。
	const int MSG_ID_FAIL		= 5;	// ログイン失敗!
	const int MSG_ID_CANCEL		= 6;	// ログインはキャンセルされていた。<br>（ネットワーキング・エラー...）

	/// <summary>
	/// Flag passed as loginFlg to reqSetUserFbInfo; this class only ever sends FLAG_LOGIN.
	/// </summary>
	const int FLAG_LOGIN 	= 1;
	const int FLAG_LOGOUT 	= 0;

	/// <summary>
	/// Mode chosen in makeContents. TYPE_LOGOUT makes the button log out and leaves the close
	/// button visible.
	/// </summary>
	const int TYPE_LOGIN = 0;
	const int TYPE_LOGOUT = 1;

	// ローカライズでメッセージを修正したときに、Y座標がずれる対策
	const float MSG_POS_CONNECT_Y = 32.0f;
	const float MSG_POS_DEFAULT_Y = 92.0f;

	public const int FB_NONE = -1;
	public const int FB_LOGIN_SUCCESS = 0;
	public const int FB_LOGIN_BADACCESS = 1;
	public const int FB_LOGIN_CANCEL = 2;
	public const int FB_LOGOUT = 3;

	/// <summary>
	/// Seconds of summed Time.deltaTime, counted after resuming from pause, before a login that has
	/// not finished is shown as cancelled.
	/// </summary>
	const float TIME_OUT_VALUE = 10;

	private FacebookManager fbMng;
	private E_Phase ePhase;
	private UILabel titleLabel;
	private UILabel msgLabel;
	private GameObject btnGo;
	private UILabel btnLabel;

	private int nConnectType;
	/// <summary>
	/// User id read before the server request; it is compared with the id the server returns to
	/// decide whether the account must be saved again.
	/// </summary>
	private uint nUserIdOld;

	private float fTimer;
	private bool bCheckTime;

	/// <summary>
	/// Set at the start of faceBookLoginCallBack so the timeout does not overwrite a result that
	/// has already arrived.
	/// </summary>
	private bool bLoginComp;

	public class Result : WindowBase.CloseResult
	{
		public int fbResultCode;
		/// <summary>
		/// code is the window close code; fbCode carries one of the FB_ constants.
		/// </summary>
		public Result(int code, int fbCode) : base()
		{
			this.code = code;
			fbResultCode = fbCode;
		}
	}

	private enum E_Phase
	{
		INIT,
		LOGIN_CONNECTING,
		LOGIN_COMPLETE,
		LOGIN_CANCEL,
		LOGOUT_WAIT,
		LOGOUT,
		ERROR
	}
	protected override GameObject makeContents(object param = null)
	{
		fbMng = Singleton<FacebookManager>.getInstance();
		GameObject contents = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf016FBConnectWindow", null, "Contents");
		Transform tf = contents.transform;
		titleLabel = tf.Find("Title").GetComponent<UILabel>();
		msgLabel = tf.Find("Message").GetComponent<UILabel>();
		btnGo = tf.Find ("DecideButton").gameObject;
		btnLabel = tf.Find("DecideButton/Label").GetComponent<UILabel>();
		if(fbMng.isLogin)
		{
			changeText(MSG_ID_LOGOUT);
			btnGo.SetActive(true);
			btnLabel.text = "Logout";
			changeTextPosY(MSG_POS_DEFAULT_Y);
			nConnectType = TYPE_LOGOUT;
			ePhase = E_Phase.LOGOUT_WAIT;
		}
		else
		{
			// 重複実行防止もかねて
			bLoginComp = false;
			changeText(MSG_ID_CONNECT);
			// Login starts while the window is still being built. The button stays hidden until a
			// callback or the timeout shows it, so the user cannot leave mid-request.
			fbMng.loginFB(faceBookLoginCallBack);
			btnGo.SetActive(false);
			nConnectType = TYPE_LOGIN;
			changeTextPosY(MSG_POS_CONNECT_Y);
			ePhase = E_Phase.LOGIN_CONNECTING;
		}
		return contents;
	}

	protected override void afterInitialize()
	{
		// In login mode the close button is hidden, so the dialog can only be left through
		// DecideButton once that button becomes visible.
		if(nConnectType != TYPE_LOGOUT){
			visibleCloseBtn(false);
		}
	}

	protected override void updateWindow()
	{
		// The timer only runs after onAppPause has armed it.
		if(bCheckTime)
		{
			fTimer += Time.deltaTime;
			if(fTimer >= TIME_OUT_VALUE)
			{
				//実行中に時針間を進められるとタイムアウト処理が掛かる前に既に
				//ログイン済みになっている。その場合にキャンセルメッセージを
				//出さないように対策として、
				//ラグ防止対策で一度ログアウトして
				//再度ログインしている場合に通信完了とみなす
				if(!bLoginComp)
				{
					// エラーにせず、キャンセル表示にする
					ePhase = E_Phase.LOGIN_CANCEL;

					btnLabel.text = "OK";
					changeText(MSG_ID_CANCEL);
					nFBResultCode = FB_LOGIN_CANCEL;
					btnGo.SetActive(true);
				}
				// The timer stops and loading is hidden whether or not the login finished, so the
				// timeout fires only once per arming.
				bCheckTime = false;
				LoadObject lo = Singleton<LoadObject>.getInstance();
				lo.noShowLoad();
			}

		}
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch(name)
		{
		case "DecideButton":
			// In logout mode the click logs out first, so the Result carries FB_LOGOUT. In login
			// mode it closes with whatever code the callbacks stored.
			if(nConnectType == TYPE_LOGOUT)
			{
				nFBResultCode = FB_LOGOUT;
				fbMng.logoutFB();
				ePhase = E_Phase.LOGOUT;
			}
			close(new Result(0, nFBResultCode));
			break;
		}
	}

	public override void onAppPause(bool pause)
	{
		// Only reacts to a return from pause while the login request is still pending.
		if (ePhase == E_Phase.LOGIN_CONNECTING)
		{
			if (pause == false)
			{
				//白グループで、FBログインが完了してしまう。ボタンを
				//押して、バックした瞬間にFacebookログインが完了してしまう場合の処理
				if (fbMng.isLogin == false)
				{
					// If isLogin is still false on return, this restarts the timer from zero and
					// shows loading. If it is already true, nothing is armed.
					fTimer = 0;
					bCheckTime = true;
					LoadObject lo = Singleton<LoadObject>.getInstance();
					lo.showLoad();
				}
			}
		}
	}

	//----------------------
	// メッセージ変更.
	//----------------------
	private void changeText(int mesId)
	{
		// Texts come from the dialog message table under group 400; an unknown id leaves both
		// labels unchanged.
		DialogMessage message = MessageData.getMessageData(400,mesId) as DialogMessage;
		if (message == null)
		{
			return;
		}
		titleLabel.text = message.getTitle();
		msgLabel.text = message.getText();
	}

	//----------------------
	// メッセージY座標変更.
	//----------------------
	private void changeTextPosY(float posY)
	{
		if (msgLabel == null)
		{
			return;
		}
		Vector3 point = msgLabel.gameObject.transform.localPosition;
		point.y = posY;
		msgLabel.gameObject.transform.localPosition = point;
	}

	//----------------------
	// FBログインコールバック.
	//----------------------
	private void faceBookLoginCallBack(ILoginResult result)
	{
		//2015.08.12修正
		//キャンセルエラーの場合、正常とみなす
		bool bRetIsCancel = false;
		// Marked before any branch, so a later timeout cannot replace this outcome with a cancel.
		bLoginComp = true;

		btnLabel.text = "OK";

		changeTextPosY(MSG_POS_DEFAULT_Y);

		//FBiOSSDKにてエラー取得でキャンセルフラグは取得できないため
		//エラー値で判定
		bRetIsCancel = fbMng.checkCancelErrorCode(result);

		// A null result or a non-empty Error counts as a failure, unless checkCancelErrorCode
		// classed it as a cancel; in that case control falls through to the cancel branch.
		if ((result == null) || (string.IsNullOrEmpty(result.Error) == false))
		{
			if (bRetIsCancel == false)
			{
				changeText(MSG_ID_FAIL);
				nFBResultCode = FB_LOGIN_BADACCESS;
				btnGo.SetActive(true);
				ePhase = E_Phase.ERROR;
				return;
			}
		}

		// Either the SDK Cancelled flag or a cancel error code ends in the cancel text with the OK
		// button shown.
		if ((result.Cancelled == true) || (bRetIsCancel == true))
		{
			changeText(MSG_ID_CANCEL);
			nFBResultCode = FB_LOGIN_CANCEL;
			btnGo.SetActive(true);
			// ログインに失敗しても、再度、ログインボタンを押せるようにしたいので、
			// LOGIN_COMPLETE に移行せず、ダイアログは閉じる
			ePhase = E_Phase.LOGIN_CANCEL;
			return;
		}

		nFBResultCode = FB_LOGIN_SUCCESS;

		// Keeps the current id before setUserFbInfoCallBack can replace it.
		nUserIdOld = sys.GetUserId.user_id;
		// 古いユーザーIDと、新しいユーザーIDが違う時は、新規psot を行う様
		//リクエストを行う
		reqSetUserFBInfo (FLAG_LOGIN, fbMng.userID, fbMng.accessToken);

	}
	protected void reqSetUserFBInfo(int loginFlg, string fbId, string accessToken)
	{
		// Sends the Facebook id and token to the server; the answer arrives in
		// setUserFbInfoCallBack.
		sys.ConnectMnger.reqSetUserFbInfo (loginFlg, fbId, accessToken, setUserFbInfoCallBack);
	}
	protected void setUserFbInfoCallBack(int nRequestID, object returnObj = null)
	{
		// Responses for other request ids are ignored, since the connection callback signature is
		// shared.
		if (nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_USER_FB_INFO)
		{
			return;
		}

		DataSetUserFbInfo result = returnObj as DataSetUserFbInfo;
		if (result == null)
		{
			DebugUtil.LogError("DataSetUserFbInfo is null");
			return;
		}
		int resCode = result.response_code;

		// Any code other than 0 shows the connection error window and stops the chain before the
		// stored ids change.
		switch (resCode)
		{
			case 0: break;
			default:
				sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
				ePhase = E_Phase.ERROR;
				return;
	    }

		// Every successful response replaces the in-memory user id and password, but they are
		// written to storage only when the id differs from nUserIdOld.
		sys.GetUserId.user_id = result.user_id;
		sys.GetUserId.password = result.password;

		//受け取ったユーザーIDがこれまでのIDと異なる場合は新しいIDになったーとみなす
		if (nUserIdOld != result.user_id)
		{
			uint u_id = result.user_id;
			string pwd = result.password;
			//ユーザーデータのセットと保存処理
			SystemData.setAccountData(u_id, pwd);
			SystemData.saveAccount();
		}

			// The chain continues with the login info request whether or not the id changed.
			reqSetUserInfo();
	}

	protected void reqSetUserInfo()
	{
		sys.ConnectMnger.reqSetLoginInfo(setLoginInfoCallBack);
	}

	protected void setLoginInfoCallBack(int nRequestID, object returnObj = null)
	{
		if (nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_LOGIN_INFO)
		{
			return;
		}

		DataSetLoginInfo result = returnObj as DataSetLoginInfo;
		if (result == null)
		{
			DebugUtil.LogError("DataSetLoginInfo is null");
			return;
		}

		int resCode = result.response_code;
		// The button is shown before the code is checked, so the user can close after success or
		// failure.
		btnGo.SetActive(true);
		switch (resCode)
		{
			case 0: break;
			default:
				changeText(MSG_ID_FAIL);
				sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
				ePhase = E_Phase.ERROR;
				return;
	    }

		changeText(MSG_ID_SUCCESS);
		ePhase = E_Phase.LOGIN_COMPLETE;
	}
}
