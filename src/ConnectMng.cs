/*
 * Sends numbered API requests to a game server and hands the decrypted replies to per-request
 * callbacks. Each reqXxx method builds an argument dictionary, usually with the shared user and
 * session fields from setCommonParam. setParamRequest, or its token-validating variant, then adds
 * the "func" name from ARY_REQUEST, serializes the dictionary to JSON and AES-encrypts it under a
 * fresh IV. It stores the form and callback in paramList under the request number and calls
 * createRequest. createRequest starts only when no request is in flight and records nReqNum;
 * onSuccess, onFault or onTimeOut later read that shared value. onSuccess decrypts the reply and
 * either opens an error, maintenance or update window or passes the reply to the returnXxx handler
 * for nReqNum, which updates SystemInstance and invokes the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using System;
using System.Linq;
using Facebook.MiniJSON;

/// <summary>
/// コネクト通信クラス
/// </summary>
public class ConnectMng : BaseConnect
{
	//===================================
	//定数
	//===================================
	public const int SHARE_ID_SHARE = 1;
	/// <summary>
	/// These two values are the ones documented for the nShareId argument of reqSetShareInfo: 1 for
	/// a share, 2 for an invite.
	/// </summary>
	public const int SHARE_ID_INVITE = 2;

	/// <summary>
	/// Each value indexes ARY_REQUEST to get the server function name and selects the handler in
	/// the onSuccess switch, so a new request needs a matching entry in both, at the same position.
	/// </summary>
	public enum Request
	{
		J_REQUEST_NONE = 0,
		J_REQUEST_GET_USER_ID = 1,//ユーザーID取得
		J_REQUEST_SET_LOGIN_INFO = 2,//ログイン情報取得
		J_REQUEST_SET_USER_FB_INFO = 3, // ユーザーFB情報取得
		J_REQUEST_GET_LEVEL_INFO = 4,//レベル情報取得
		J_REQUEST_GET_LEVEL_DETAIL = 5,//レベル詳細情報取得
		J_REQUEST_GET_STAGE_CREAR_INFO = 6,//星、フレンド使用レベルアンロック判定
		J_REQUEST_GET_FRIEND_LEVEL_STATUS = 7,//フレンドのレベルステータス取得
		J_REQUEST_CHECK_LEVEL_LOCK = 8,//レベルのロック判定
		J_REQUEST_GET_STORED_RC = 9,//保有RC値取得
		J_REQUEST_SET_BUY_RC = 10,//RC値購入
		J_REQUEST_GET_ITEM_LIST = 11,//アイテムリスト取得
		J_REQUEST_SET_ORDER_ITEM = 12,//アイテムを発注
		J_REQUEST_SET_DAILY_BONUS = 13,//デイリーボーナス取得
		J_REQUEST_GET_START_LEVEL = 14,//レベルスタート（アイテム渡し）
		J_REQUEST_SET_LEVEL_RESULT = 15,//レベルの結果
		J_REQUEST_SET_INBOX_ITEM = 16,//ライフ送信
		J_REQUEST_UPDATE_INBOX_ITEM = 17,//ライフを受取る
		J_REQUEST_GET_INBOX_LIST = 18,//受信フレンド取得
		J_REQUEST_CHECK_LIFE = 19,//ライフチェック
		J_REQUEST_CHECK_MAINTENANCE = 20,//メンテナンス
		J_REQUEST_GET_FRIEND_INBOX_LIST = 21,// フレンドプロフィール情報取得
		J_REQUEST_SET_SHARE_INFO = 22,// シェア情報登録
		J_REQUEST_SET_ITEM = 23,// アイテム加算処理
		J_REQUEST_SET_UNLOCK = 24,// JPO Unlock操作
		J_REQUEST_GET_PAY_ITEM_LIST = 25,//決済商品一覧
		J_REQUEST_GET_FB_PAY_ITEM_LIST = 26,//FB決済商品一覧
		J_REQUEST_CHECK_FB_PAY_AVAIABLE = 27, //FB決済可能かどうか
		J_REQUEST_CHECK_FB_PURCHACE = 28, //FB決済検証通信
	};

	/// <summary>
	/// These are the values documented as the unlock reason passed to reqSetUnlock as
	/// nUnlockReason.
	/// </summary>
	public enum UnlockReasen
	{
		UNLOCK_REASON_STAR = 1,
		UNLOCK_REASON_FRIEND = 2,
		UNLOCK_REASON_PAY = 3
	};

	public enum PlaceId
	{
		PLACE_ID_LEVEL_SELECT = 1,
		PLACE_ID_LEVEL_START = 2,
		PLACE_ID_GAME_MAIN = 3,
		PLACE_ID_DROW_OVER = 4,
		PLACE_ID_FAIL = 5,
		PLACE_ID_UNLOCK_WINDOW = 6

	};

	public const int API_CODE_SUCCESS = 0;
	/// <summary>
	/// onSuccess compares the decoded response_code directly against 6002 (maintenance) and 6005
	/// (update); the other error codes it checks are looked up by message id through
	/// MessageData.getErroCode.
	/// </summary>
	public const int API_CODE_MAINTENANCE = 6002;
	public const int API_CODE_UPDATE = 6005;
	public const int API_CODE_PENDING = 6301;
	public const int API_CODE_COMPLETED = 4101;
	public const int API_CODE_INVALID_TOKEN = 3001;

	/// <summary>
	/// Both directions pick the key the same way: only a Configure.sEnviroment of exactly "Prod"
	/// selects AES_KEY, and any other environment string selects AES_KEY_DEBUG.
	/// </summary>
	internal const string AES_KEY_DEBUG = "cGsfmR5u1CLmTrGu39WQac9z10ssGxmK";
	private const string AES_KEY = "<AES_KEY_PLACEHOLDER>";
	/// <summary>
	/// A reply starts with a 48-character prefix that setIv reads, skipping the two DISUSE lengths;
	/// the Base64 cipher text follows it. A 148-character reply therefore leaves 100 characters to
	/// decrypt. generateIv gets the same two lengths when sending, so requests and replies share
	/// one prefix layout.
	/// </summary>
	private const int INIT_BECTOR_LENGTH = 48;
	private const int DISUSE_LENGTH_TOP = 9;
	private const int DISUSE_LENGTH_LAST = 7;

	/// <summary>
	/// onFault increments the counter and retries while it is below 5. Failures 1 to 4 each resend,
	/// and the fifth consecutive failure shows an error window instead, so there are four automatic
	/// retries after the first attempt. Any success resets the count.
	/// </summary>
	private const int MAX_FAULT_COUNT = 5;
	public const int API_CODE_NOT_ENOUGH_COIN = 4201;	// coins short: the nErrorCode of dialog message 32
	public const int RESPONSE_CODE_ERROR = 23;	// message id of the general error dialog

	//===================================
	// Public : Function
	//===================================
	/// <summary>
	/// 初期化処理を行う
	/// </summary>
	public override void init()
	{
		// These cached singletons are dereferenced by createRequest, onSuccess and every window
		// method, so init must run before the first request.
		loadObj = Singleton<LoadObject>.getInstance();
		winMng = Singleton<WindowManager>.getInstance();
	}
	
	// Update is called once per frame
	void Update () {
		// fTime counts only while a request is in flight; createRequest resets it to 0 and
		// onSuccess logs it as the response time.
		if (bConnect)
		{
			fTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// 準備
	/// </summary>
	/// <param name="sys">System.</param>
	public void setUp(SystemInstance sys, string sApiUrl, int nPlatform)
	{
		// setUp must come before any reqXxx call: setCommonParam reads sys, createRequest uses
		// sApiUrl, and nPlatForm picks between the PC and the native error messages.
		this.sys = sys;
		this.sApiUrl = sApiUrl;
		this.nPlatForm = nPlatform;
	}

	/// <summary>
	/// リクエストの開始
	/// </summary>
	/// <param name="nReqNum">リクエスト番号</param>
	/// <param name="form">送信データ。</param>
	public override void createRequest(int nReqNum, WWWForm form)
	{
		//すでにリクエスト中なら実行しない
		if (bConnect == false)
		{
			// When bConnect is already true the whole body is skipped and nothing is sent. The
			// form that setParamRequest stored in paramList stays there and can still be resent by
			// retryConnect.
			DebugUtil.Log("====createRequest=====");
			DebugUtil.Log("Request   == " + ARY_REQUEST[nReqNum]);
			DebugUtil.Log("RequestNo == " + nReqNum);

			// nReqNum is the only record of which request is in flight. onSuccess, onFault,
			// onTimeOut and every returnXxx handler read it, so it is set before either the
			// coroutine or the dummy-data path can complete.
			this.nReqNum = nReqNum;
			bConnect = true;
			fTime = 0;
			// The loading indicator is shown before the dummy-data branch below calls onSuccess
			// synchronously, so onSuccess's noShowLoad hides it again within the same call.
			loadObj.showLoad();

			string sUrl = sApiUrl;
			// In debug builds, with Xdebug enabled and the environment "xampp", a query string
			// that starts a debugger session is appended; every other build uses sApiUrl
			// unchanged.
			if (DebugUtil.IsDebugBuild)
			{
				Configure configure = AccessInstance<Configure>.getComponent(); 
				if (configure.bIsXdebug == true
				    && configure.sEnviroment == "xampp")
				{
					sUrl += "?XDEBUG_SESSION_START=ECLIPSE_DBGP";
				}
			}

			// A nonzero NO_CONNECT_MODE skips the network and feeds NoConnectData.makeDummyData
			// into onSuccess at once. That text then goes through the same 48-character prefix
			// split and decryption as a server reply.
			if (SystemInstance.NO_CONNECT_MODE == 0)
			{
				//通信する
				StartCoroutine(connect(sUrl, form));				
			}
			else
			{
				//ダミーデータで返す
				onSuccess(NoConnectData.makeDummyData(nReqNum));
			}

		}
	}

	/// <summary>
	/// 通信成功
	/// </summary>
	/// <param name="sReturnText">返却値.</param>
	public override void onSuccess(string sReturnText)
	{
		// bConnect, the fault count and the loading indicator are reset before any decoding, so an
		// exception while parsing still leaves the manager able to start the next request.
		DebugUtil.Log("connect-success");
		DebugUtil.Log("return-text = {0} ",sReturnText);
		DebugUtil.Log("responce time = {0}s", fTime);
		bConnect = false;
		nFaultCount = 0;
		loadObj.noShowLoad();

		string resultData;

		CipherAES cipher = new CipherAES();
		// The IV comes from the reply's own prefix, so each reply can use a different IV from the
		// request that caused it.
		cipher.setIv(sReturnText, 0, DISUSE_LENGTH_TOP, DISUSE_LENGTH_LAST);
		// A reply shorter than 48 characters makes Substring throw here, before any window or
		// callback.
		string sendCypher = sReturnText.Substring(INIT_BECTOR_LENGTH,sReturnText.Length - INIT_BECTOR_LENGTH);

		string key = string.Empty;
		Configure c = AccessInstance<Configure>.getComponent();
		if (c.sEnviroment == "Prod")
		{
			key = AES_KEY;
		}
		else
		{
			key = AES_KEY_DEBUG;
		}

		// Decryption uses the same zero padding and CBC mode that setParamRequest uses when
		// encrypting.
		resultData = cipher.decryptBase64ToString(sendCypher,key,PAD_MODE,CHI_MODE);

		// Zero padding leaves NUL characters after the JSON once decrypted; with 16-byte AES
		// blocks, a 20-byte plaintext comes back as 32 bytes with 12 trailing NULs, which would
		// break JsonMapper.
		resultData = resultData.TrimEnd('\0');
		DebugUtil.Log("decrypts-text = {0} ", resultData);
		
		// The reply is expected to be a JSON array; the first element carries response_code, and
		// the typed returnXxx handlers later parse the same text again.
		JsonData data = JsonMapper.ToObject(resultData);
		int resultCode = 0;
		try 
		{
			// If the first element or its response_code is missing or not an int, the warning is
			// logged and the method returns: no window opens and the caller's callback never runs.
			resultCode = (int)data[0]["response_code"];
		}
		catch (Exception e) 
		{
			Debug.LogWarning ("noResponseCode: " + e.ToString ());
			return;
		}

		// This runs for every decoded reply before the code checks, so any reply other than 6002
		// closes an open maintenance window even if an error window follows.
		checkEndMaintenance(resultCode);

		// The authentication-error codes are looked up by message id. PC shows message 22 and
		// other platforms message 21. None of the error branches invoke the stored delegate.
		if (resultCode == MessageData.getErroCode(22)
			|| resultCode == MessageData.getErroCode(21))
		{
			//認証エラー
			if (nPlatForm == (int)Configure.E_PlatForm.PC)
			{
				//FBログイン必要
				showErrorWin(22, nReqNum);
			}
			else 
			{
				//ユーザー作り直し
				showErrorWin(21, nReqNum);	
			}
		}
		else if (resultCode == ConnectMng.API_CODE_MAINTENANCE)
		{
			//メンテナンス中
			showMaintenanceWin(nReqNum);
		}
		else if (resultCode == MessageData.getErroCode(25)
				|| resultCode == MessageData.getErroCode(26))
		{
			//セッションID不正エラー
			if (nPlatForm == (int)Configure.E_PlatForm.PC)
			{
				//FBログイン必要
				showErrorWin(26, nReqNum);
			}
			else 
			{
				//ユーザー作り直し
				showErrorWin(25, nReqNum);
			}
		}
		else if (resultCode == MessageData.getErroCode(24))
		{
			//FB情報更新認証エラー
			showErrorWin(24, nReqNum);
		}
		else if (resultCode == ConnectMng.API_CODE_UPDATE)
		{
			//バージョン更新
			showUpdateWin();
		}
		else 
		{
			// The handler is chosen by nReqNum, the last request started, and not by anything in
			// the reply; each handler looks up its callback in paramList with the same number.
			switch(nReqNum) 
			{
			case (int)ConnectMng.Request.J_REQUEST_GET_USER_ID:
				returnGetUserId(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_LOGIN_INFO:
				returnSetLoginInfo(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_USER_FB_INFO:
				returnSetUserFbInfo(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_LEVEL_INFO:
				returnGetLevelInfo(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_LEVEL_DETAIL:
				returnGetLevelDetail(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_FRIEND_LEVEL_STATUS:
				returnGetFriendLevelStatus(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_CHECK_LEVEL_LOCK:
				returnCheckLevelLock(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_STORED_RC:
				returnGetStoredRC(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_BUY_RC:
				returnSetBuyRC(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_ITEM_LIST:
				returnGetItemList(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_ORDER_ITEM:
				returnSetOrderItem(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_DAILY_BONUS:
				returnSetDailyBonus(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_START_LEVEL:
				returnGetStartLevel(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_LEVEL_RESULT:
				returnSetLevelResult(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_INBOX_ITEM:
				returnSetInboxItem(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_UPDATE_INBOX_ITEM:
				returnUpdateInboxItem(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_INBOX_LIST:
				returnGetInboxList(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE:
				returnCheckLife(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_FRIEND_INBOX_LIST:
				returnGetFriendInboxList(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO:
				returnSetShareInfo(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_SET_UNLOCK:
				returnSetUnlock(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_PAY_ITEM_LIST:
				returnGetPayItemList(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_GET_FB_PAY_ITEM_LIST:
				returnGetFBPayItemList(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_CHECK_FB_PAY_AVAIABLE:
				returnCheckFBPurchacable(resultData);
				break;
			case (int)ConnectMng.Request.J_REQUEST_CHECK_FB_PURCHACE:
				returnCheckFBPurchaceResult(resultData);
				break;
			}	
		}
	}

	/// <summary>
	/// 通信失敗
	/// </summary>
	/// <param name="www">WWWクラスのインスタンス.</param>
	public override void onFault(WWW www)
	{
		// bConnect is cleared first because retryConnect goes through createRequest, which does
		// nothing while bConnect is set.
		bConnect = false;
		nFaultCount++;

		if (nFaultCount < ConnectMng.MAX_FAULT_COUNT)
		{
			retryConnect(nReqNum);
		}
		else
		{
			// The counter is reset before the window opens, so the next request gets the full
			// retry budget again. PC shows message 10 and other platforms message 9.
			nFaultCount = 0;
			if (nPlatForm == (int)Configure.E_PlatForm.PC)
			{
				showErrorWin(10, nReqNum);
			}
			else 
			{
				showErrorWin(9, nReqNum);	
			}
		}
	}

	/// <summary>
	/// 通信タイムアウト
	/// </summary>
	public override void onTimeOut()
	{
		DebugUtil.Log("server-Time Out");
		// A timeout is not retried and leaves nFaultCount as it was. PC shows message 12 and other
		// platforms message 11; the stored callback is not called.
		bConnect = false;

		if (nPlatForm == (int)Configure.E_PlatForm.PC)
		{
			showErrorWin(12, nReqNum);
		}
		else 
		{
			showErrorWin(11, nReqNum);	
		}
	}

	/// <summary>
	/// エラーウィンドウ表示
	/// </summary>
	/// <param name="nMessageId">メッセージID</param>
	public void showErrorWin(int nMessageId, int nRequestId)
	{
		// The request number travels with the window parameters, so the window receives which
		// request failed.
		MessageWindow.Param param = new MessageWindow.Param(nMessageId);
		param.nRequestId = nRequestId;
		winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
	
		// For message ids 46 and 47 a close callback is registered that can resend the request
		// once the window closes.
		if (nMessageId == 47 || nMessageId == 46)
		{
			winMng.setCallBack(onCloseFacebookAutorize);
		}
	}


	/// <summary>
	/// Raises the close fb autorize event.
	/// </summary>
	/// <param name="window">Window.</param>
	/// <param name="result">Result.</param>
	protected void onCloseFacebookAutorize(WindowBase window, WindowBase.CloseResult result)
	{
		// It acts only on a MessageWindow whose message id is 46 or 47 and whose close result code
		// is 1. It resends whatever nReqNum holds at that moment, not the request id stored in the
		// window's param.
		System.Type type = window.GetType();
		if (type == typeof(MessageWindow))
		{
			// The base result is cast with as; for a MessageWindow it is expected to be a
			// MessageWindow.Result carrying the sendParam read below.
			MessageWindow.Result tmp = result as MessageWindow.Result;
			
			if (tmp.sendParam.nMsgId == 47 || tmp.sendParam.nMsgId == 46)
			{
				if (result.code == 1)
				{
					retryConnect(nReqNum);
				}
			}
		}
	}


	/// <summary>
	/// メンテナンスエラー
	/// </summary>
	private void showMaintenanceWin(int nRequestId)
	{
		//メンテナンスウィンドウ開いてたら処理しない
		if (winMng.getLastWindow() != null)
		{
			// Only the topmost window is checked, so a maintenance window lying under another
			// window does not prevent a second one from opening.
			if (winMng.getLastWindow().Type == (int)WindowManager.E_WindowType.MAINTENANCE_WINDOW)
			{
				return;
			}
		}
		// A new maintenance window records the request number, so the window receives which
		// request met the maintenance code.
		MaintenanceWindow.Param param = new MaintenanceWindow.Param();
		param.nRequestId = nRequestId;
		winMng.generateWindow(WindowManager.E_WindowType.MAINTENANCE_WINDOW, param, true);
	}


	/// <summary>
	/// アップデートを促すウィンドウを表示させる
	/// </summary>
	public void showUpdateWin()
	{
		// The platform id is copied into the window parameters before the update window is
		// generated.
		UpdateWindow.Param param = new UpdateWindow.Param();
		param.nPlatForm = this.nPlatForm;
		winMng.generateWindow(WindowManager.E_WindowType.UPDATE_WINDOW, param, true);
	}

	/// <summary>
	/// メンテナンス復旧チェック
	/// </summary>
	/// <param name="nResponseCode">Response Code.</param>
	private void checkEndMaintenance(int nResponseCode)
	{
		// The topmost window is force-closed only if it is a maintenance window and the code is
		// not 6002. For example, a reply code of 0 closes it, while 6002 leaves it open.
		if (winMng.getLastWindow() != null)
		{
			if (winMng.getLastWindow().Type == (int)WindowManager.E_WindowType.MAINTENANCE_WINDOW)
			{
				if (nResponseCode != ConnectMng.API_CODE_MAINTENANCE)
				{
					winMng.getLastWindow().forceClose();
				}
			}
		}
	}

	/// <summary>
	/// パラメータをセットしてリクエストを行う
	/// </summary>
	/// <param name="nRequest">リクエスト番号.</param>
	/// <param name="argumentList">パラメータリスト</param>
	/// <param name="del">コールバック関数</param>
	private void setParamRequest(int nRequest, Dictionary<string, object> argumentList, returnDelegate del)
	{
		// The same encryption and storage steps appear in setParamRequestWithValidateAccessToken,
		// which also checks the Facebook token before sending.
		WWWForm form = new WWWForm();

		// Dictionary.Add throws if "func" already exists. A caller must not set it itself, and one
		// argument dictionary cannot be passed through here twice.
		argumentList.Add("func", ARY_REQUEST[nRequest]);

		// Values that were already serialized by LitJson or MiniJSON stay as strings, so they end
		// up as JSON text nested inside this outer JSON.
		string send_data = JsonMapper.ToJson(argumentList);
		
		CipherAES cipher = new CipherAES();
		string sendCypher = null;

		// A fresh IV is made for every request; getIvWithDummy later returns it wrapped in the
		// dummy characters that onSuccess expects to skip.
		cipher.generateIv(DISUSE_LENGTH_TOP, DISUSE_LENGTH_LAST);
		string key = string.Empty;
		Configure c = AccessInstance<Configure>.getComponent();
		if (c.sEnviroment == "Prod")
		{
			key = AES_KEY;
		}
		else
		{
			key = AES_KEY_DEBUG;
		}

		sendCypher = cipher.encryptBase64(send_data, key, PAD_MODE, CHI_MODE);

		// The single "parameters" field is the prefix followed by the Base64 cipher text, the same
		// layout onSuccess reads back from replies.
		form.AddField("parameters", cipher.getIvWithDummy() + sendCypher);

		Param param = new Param();
		param.del = del;
		param.form = form;

		// paramList holds one slot per request number. A newer request of the same kind replaces
		// the older form and callback, even if the older one is still waiting.
		if (paramList.ContainsKey(nRequest))
		{
			paramList.Remove(nRequest);
		}

		paramList.Add(nRequest, param);
		// createRequest may ignore this call if another request is in flight; the stored entry
		// stays available for retryConnect.
		createRequest(nRequest, param.form);
	}

	/// <summary>
	/// リクエストを再送する
	/// </summary>
	/// <param name="nRetryReqNum">リトライリクエスト番号.</param>
	public void retryConnect(int nRetryReqNum) 
	{
		// The stored form is resent exactly, with the same IV and cipher text, and is not
		// re-encrypted. A number never stored only logs an error.
		if (paramList.ContainsKey(nRetryReqNum))
		{
			createRequest(nRetryReqNum, paramList[nRetryReqNum].form);
		}
		else 
		{
			DebugUtil.LogError("no param error");			
		}
	}

	/// <summary>
	/// パラメータ登録
	/// </summary>
	public class Param
	{
		/// <summary>
		/// del is the callback that a returnXxx handler invokes, and form is the encrypted body
		/// that retryConnect resends.
		/// </summary>
		public returnDelegate del;
		public WWWForm form;
	};

	//===================================
	// Public : Variable
	//===================================
	public delegate void returnDelegate(int nRequestID, object dataObj);

	//==================================
	// Private : Function
	//==================================
	/// <summary>
	/// ランダムなパスワード生成
	/// </summary>
	/// <returns>生成したパスワード</returns>
	private string createRandomPassword()
	{
		// Sixteen random bytes become 32 lowercase hex characters, two per byte; for example 0x0A
		// becomes "0a".
		byte[] destBytes = new byte[16];
		// The bytes come from the cryptographic random number generator and not from
		// UnityEngine.Random.
		RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		rng.GetBytes(destBytes);
		
		StringBuilder builder = new StringBuilder();
		foreach (byte data in destBytes)
		{
			builder.Append(data.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>
	/// 共通情報をパラメータリストに追加する 
	/// </summary>
	/// <param name="argumentList">パラメータリスト</param>
	private Dictionary<string, object> setCommonParam(Dictionary<string, object> argumentList)
	{
		// user_id is passed through MiniJSON first, so it is sent as JSON text inside the outer
		// JSON, while session_id is added as it is.
		argumentList.Add("user_id", Json.Serialize(sys.GetUserId.user_id));
		argumentList.Add("session_id", sys.UserInfo.sessionId);
		// While the stored password is empty, every call sends a newly generated random password,
		// so two requests send different values.
		if (sys.GetUserId.password == string.Empty)
		{
			argumentList.Add("password", createRandomPassword());
		}
		else 
		{
			argumentList.Add("password", sys.GetUserId.password);			
		}
		// Here platform is sent as a string, while reqGetUserID and reqCheckLife add it as an int.
		argumentList.Add("platform", nPlatForm.ToString());
		argumentList.Add("ver_value", VersionData.AppVersion);

		return argumentList;
	}


	/// <summary>
	/// リクエスト：ユーザーID取得
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetUserID(returnDelegate del)
	{
		// It builds its arguments without setCommonParam, so no user_id, session_id or password is
		// sent, only platform, facebook_id and version.
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList.Add("platform", nPlatForm);

		if (Singleton<FacebookManager>.getInstance().isLogin == true)
		{
			argumentList.Add("facebook_id", Singleton<FacebookManager>.getInstance().userID);

		}
		else 
		{
			// Without a Facebook login, facebook_id is sent as the number 0.
			argumentList.Add("facebook_id", 0);
			
		}
		argumentList.Add("ver_value", VersionData.AppVersion);

		setParamRequest((int)Request.J_REQUEST_GET_USER_ID, argumentList, del);
	}

	/// <summary>
	/// リクエスト：セットログイン情報
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqSetLoginInfo(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();

		argumentList = setCommonParam(argumentList);

		if (Singleton<FacebookManager>.getInstance().isLogin == true)
		{
			argumentList.Add("facebook_id", Singleton<FacebookManager>.getInstance().userID);
		}
		else
		{
			argumentList.Add("facebook_id", 0);
		}
		// The access token is added whether or not the user is logged in to Facebook.
		argumentList.Add("access_token", Singleton<FacebookManager>.getInstance().accessToken);

		Configure config = AccessInstance<Configure>.getComponent();
		// This reads the platform from Configure instead of nPlatForm. On PC the request goes
		// through token validation, which returns null to the callback if the user is not logged
		// in to Facebook.
		if (config.getPlatForm() == (int)Configure.E_PlatForm.PC)
		{
			setParamRequestWithValidateAccessToken((int)Request.J_REQUEST_SET_LOGIN_INFO, argumentList, del);	
		}
		else 
		{
			//ネイティブは認証交換を行わない
			setParamRequest((int)Request.J_REQUEST_SET_LOGIN_INFO, argumentList, del);		
		}
	}


	/// <summary>
	/// リクエスト：セットFB情報
	/// </summary>
	/// <param name="fbId">FacebookID</param>
	/// <param name="accessToken">AccessToken</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetUserFbInfo(int nLoginF, string fbId, string accessToken, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// login_f, the Facebook id and the token are added on top of the common fields, with no
		// token validation before sending.
		argumentList.Add("login_f", nLoginF);
		argumentList.Add("facebook_id", fbId);
		argumentList.Add("access_token", accessToken);

		setParamRequest((int)Request.J_REQUEST_SET_USER_FB_INFO, argumentList, del);
	}

	/// <summary>
	/// リクエスト：レベル情報取得
	/// </summary>
	/// <param name="nLevelId">レベルID</param>
	/// <param name="del">コールバック関数</param>
	public void reqGetLevelInfo(int nLevelId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The level id is the only argument added beyond the common fields; reqGetLevelDetail and
		// reqGetFriendLevelStatus send the same shape under other request numbers.
		argumentList.Add("level_id", nLevelId);
		setParamRequest((int)Request.J_REQUEST_GET_LEVEL_INFO, argumentList, del);
	}

	/// <summary>
	/// リクエスト：対象レベルの詳細情報取得
	/// </summary>
	/// <param name="nLevelId">レベルID</param>
	/// <param name="del">コールバック関数</param>
	public void reqGetLevelDetail(int nLevelId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("level_id", nLevelId);
		setParamRequest((int)Request.J_REQUEST_GET_LEVEL_DETAIL, argumentList, del);
	}

	/// <summary>
	/// リクエスト：フレンドのレベルステータス取得
	/// </summary>
	/// <param name="nLevelId">レベルID</param>
	/// <param name="del">コールバック関数</param>
	public void reqGetFriendLevelStatus(int nLevelId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("level_id", nLevelId);
		setParamRequest((int)Request.J_REQUEST_GET_FRIEND_LEVEL_STATUS, argumentList, del);
	}

	/// <summary>
	/// リクエスト：アンロック判定
	/// </summary>
	/// <param name="nUnlockId">アンロックID</param>
	/// <param name="del">コールバック関数</param>
	public void reqCheckLevelLock(int nUnlockId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The unlock id is sent as it is and the reply's first element reaches the callback
		// unchanged through returnCheckLevelLock.
		argumentList.Add("unlock_id", nUnlockId);
		setParamRequest((int)Request.J_REQUEST_CHECK_LEVEL_LOCK, argumentList, del);
	}

	/// <summary>
	/// リクエスト：保存しているRC値取得
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetStoredRC(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// Only the common fields are sent; returnGetStoredRC copies the free and paid balances
		// into UserInfo on success.
		setParamRequest((int)Request.J_REQUEST_GET_STORED_RC, argumentList, del);
	}

	/// <summary>
	/// リクエスト：RC値購入
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqSetBuyRC(string sReciept, string sSignature, string sPaidMoney, int nCurrency, int nBuyRcValue, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("reciept_info", sReciept);
		// The signature is passed through MiniJSON and so is sent as a quoted JSON string, while
		// the receipt and paid money go as plain strings.
		argumentList.Add("signature", Json.Serialize(sSignature));
		argumentList.Add("paid_money", sPaidMoney);
		argumentList.Add("currency", nCurrency);
		argumentList.Add("buy_rc_value", nBuyRcValue);
		setParamRequest((int)Request.J_REQUEST_SET_BUY_RC, argumentList, del);
	}


	/// <summary>
	/// リクエスト：アイテムリスト取得
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetItemList(int nPlaceId, int nSelectLvId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The place and selected-level ids are sent as plain ints; on success returnGetItemList
		// refreshes balances, owned items and store items.
		argumentList.Add("place_id", nPlaceId);
		argumentList.Add("select_lv_id", nSelectLvId);
		setParamRequest((int)Request.J_REQUEST_GET_ITEM_LIST, argumentList, del);

	}

	/// <summary>
	/// リクエスト：アイテム発注
	/// </summary>
	/// <param name="nItemId">アイテムID</param>
	/// <param name="nItemNum">使用数</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetOrderItem(uint nItemId, int nItemNum, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The uint item id is converted to JSON text by MiniJSON before it is added.
		argumentList.Add("item_id", Json.Serialize(nItemId));
		argumentList.Add("item_num", nItemNum);
		// The request time is the local clock formatted as 14 digits, year first, down to the
		// second.
		argumentList.Add("update_request_time", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		setParamRequest((int)Request.J_REQUEST_SET_ORDER_ITEM, argumentList, del);
	}

	/// <summary>
	/// リクエスト：デイリーボーナス取得
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqSetDailyBonus(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// Only the common fields are sent; on success returnSetDailyBonus refreshes the owned-item
		// list from the reply.
		setParamRequest((int)Request.J_REQUEST_SET_DAILY_BONUS, argumentList, del);
	}

	/// <summary>
	/// リクエスト：プレイ開始
	/// </summary>
	/// <param name="nPlayGameLv">プレイ開始レベル</param>
	/// <param name="del">コールバック関数</param>
	public void reqGetStartLevel(int nPlayGameLv, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The start level is the only extra field; on success returnGetStartLevel refreshes the
		// owned-item list.
		argumentList.Add("play_game_lv", nPlayGameLv);
		setParamRequest((int)Request.J_REQUEST_GET_START_LEVEL, argumentList, del);
	}

	/// <summary>
	/// リクエスト：クリアしたゲーム結果報告
	/// </summary>
	/// <param name="nPlayGameLv">プレイ開始レベル</param>
	/// <param name="aryUserItemInfo">使用アイテム情報</param>
	/// <param name="arySlotInfo">シート情報</param>
	/// <param name="nGameId">ゲームID</param>
	/// <param name="nDrawNum">書いた数</param>
	/// <param name="aryAddItemNum">NGパーツ削除時の獲得アイテム個数</param>
	/// <param name="nStarNum">獲得スター数</param>
	/// <param name="nScoreData">獲得スコア</param>
	/// <param name="nClearF">クリア可否 0：失敗 1：クリア</param>
	/// <param name="nEraserNum">NGパーツ削除数</param>
    /// <param name="nChangeProbability">リスポーン率増加アイテム使用状態</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetLevelResult(int nPlayGameLv, SetLevelResultUseItemInfo[] aryUserItemInfo, SetLevelResultSlotInfo[] arySlotInfo ,uint nGameId, int nDrawNum, SetLevelResultAddItemInfo[] aryAddItemNum, int nStarNum, uint nScoreData, int nClearF, int nEraserNum, int nChangeProbability, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("play_game_lv", nPlayGameLv);
		// The three struct arrays are turned into JSON strings by LitJson, and the numeric ids by
		// MiniJSON, so the server receives these values as nested JSON text.
		argumentList.Add("use_item_info", JsonMapper.ToJson(aryUserItemInfo));
		argumentList.Add("slot_info", JsonMapper.ToJson(arySlotInfo));
		argumentList.Add("game_id", Facebook.MiniJSON.Json.Serialize(nGameId));
		argumentList.Add("draw_num", Facebook.MiniJSON.Json.Serialize(nDrawNum));
		argumentList.Add("add_item_num", JsonMapper.ToJson(aryAddItemNum));
		argumentList.Add("star_num", nStarNum);
		argumentList.Add("score_data", Facebook.MiniJSON.Json.Serialize(nScoreData));
		argumentList.Add("clear_f", nClearF);
		argumentList.Add("eraser_num", nEraserNum);
        argumentList.Add("change_probability", nChangeProbability);
		setParamRequest((int)Request.J_REQUEST_SET_LEVEL_RESULT, argumentList, del);
	}

	/// <summary>
	/// リクエスト：ライフ送信
	/// </summary>
	/// <param name="send_info">SetInboxItemSendInfo配列</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetInboxItem(SetInboxItemSendInfo[] send_info, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// The send-info array is sent as a LitJson string nested in the outer JSON.
		argumentList.Add("send_info", JsonMapper.ToJson(send_info));
		setParamRequest((int)Request.J_REQUEST_SET_INBOX_ITEM, argumentList, del);
	}

	/// <summary>
	/// リクエスト：ライフを受取る
	/// </summary>
	/// <param name="receive_info">UpdateInboxItemReceiveInfo配列</param>
	/// <param name="del">コールバック関数</param>
	public void reqUpdateInboxItem(UpdateInboxItemReceiveInfo[] receive_info, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("receive_info", JsonMapper.ToJson(receive_info));
		// The receive info is nested JSON text, and the request time uses the same 14-digit local
		// format as reqSetOrderItem.
		argumentList.Add("update_request_time", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		setParamRequest((int)Request.J_REQUEST_UPDATE_INBOX_ITEM, argumentList, del);
	}

	/// <summary>
	/// リクエスト：受信フレンド取得
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetInboxList(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		setParamRequest((int)Request.J_REQUEST_GET_INBOX_LIST, argumentList, del);
	}


	/// <summary>
	/// リクエスト：ライフチェック
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqCheckLife(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		// Only user_id, platform and version are sent; no session_id or password goes with this
		// request.
		argumentList.Add("user_id", Json.Serialize(sys.GetUserId.user_id));
		argumentList.Add("platform", nPlatForm);
		argumentList.Add("ver_value", VersionData.AppVersion);
		setParamRequest((int)Request.J_REQUEST_CHECK_LIFE, argumentList, del);

	}



	/// <summary>
	/// リクエスト：フレンドプロフィール取得
	/// </summary>
	/// <param name="inbox_type_id">プロフィールタイプ (1：受信 2：ライフ送信、3：プロフィール情報)</param>
	/// <param name="del">コールバック関数</param>
	public void reqGetFriendInboxList(uint inbox_type_id, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("inbox_type_id", Json.Serialize(inbox_type_id));
		// This uses the token-validating path, so without a Facebook login the callback gets null
		// at once and nothing is sent.
		setParamRequestWithValidateAccessToken((int)Request.J_REQUEST_GET_FRIEND_INBOX_LIST, argumentList, del);

	}

	/// <summary>
	/// リクエスト：ソーシャルシェア情報取得
	/// </summary>
	/// <param name="nShareId">1：シェア 2：招待(ライフ送信)</param>
	/// <param name="infoList">送信先のFBIDリスト</param>
	/// <param name="receiveId">受信者id</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetShareInfo(int nShareId, SetShareInfoFBIdInfo[] infoList, ulong receiveId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("share_id", nShareId);
		argumentList.Add("facebook_id_info", JsonMapper.ToJson(infoList));
		argumentList.Add("receive_id",  Json.Serialize(receiveId));

		// The token is checked before anything is encrypted. This path does not look at isLogin
		// first, unlike setParamRequestWithValidateAccessToken.
		Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
			{
				if (grant == false)
				{
					// When validation fails the user is logged out of Facebook and the callback
					// gets null; no request is stored or sent.
					Singleton<FacebookManager>.getInstance().logoutFB();
					del((int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO, null);
				}
				else
				{
					// nReqNum is set here only when idle; createRequest assigns it again when the
					// request actually starts.
					if (bConnect == false)
					{
						nReqNum = (int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO;
					}
					setParamRequest((int)Request.J_REQUEST_SET_SHARE_INFO, argumentList, del);
				}
		});
	}

	/// <summary>
	/// リクエスト：レベルアンロック
	/// </summary>
	/// <param name="nLevelId">レベルID</param>
	/// <param name="nUnlockReason">アンロック理由</param>
	/// <param name="del">コールバック関数</param>
	public void reqSetUnlock(int nLevelId, int nUnlockReason, ConnectMng.returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("level_id", nLevelId);
		// The level id and the unlock reason are sent as plain ints; returnSetUnlock passes the
		// reply on without changing any state.
		argumentList.Add("unlock_reason", nUnlockReason);
		setParamRequest((int)Request.J_REQUEST_SET_UNLOCK, argumentList, del);
	}

	/// <summary>
	/// リクエスト:課金アイテム一覧
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetPayItemList(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		// Only the common fields are sent; reqGetFBPayItemList below differs only in the request
		// number and so in the server function called.
		setParamRequest((int)Request.J_REQUEST_GET_PAY_ITEM_LIST, argumentList, del);
	}

	/// <summary>
	/// リクエスト:課金アイテム一覧
	/// </summary>
	/// <param name="del">コールバック関数</param>
	public void reqGetFBPayItemList(returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		setParamRequest((int)Request.J_REQUEST_GET_FB_PAY_ITEM_LIST, argumentList, del);
	}

	/// <summary>
	/// リクエスト:FB決済可能かどうか
	/// </summary>
	/// <param name="productId">product_id</param>
	/// <param name="del">コールバック関数</param>
	public void reqCheckFBPurchacable(string productId, int saleFlg, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("product_id", productId);
		// The product id is sent as a string and the sale flag as an int.
		argumentList.Add("sale_f", saleFlg);
		setParamRequest((int)Request.J_REQUEST_CHECK_FB_PAY_AVAIABLE, argumentList, del);
	}

	/// <summary>
	/// リクエスト:FB決済結果
	/// </summary>
	/// <param name="productId">product_id</param>
	/// <param name="orderId"> 注文番号</param>
	/// <param name="del">コールバック関数</param>
	public void reqCheckFBPurchaceResult(string productId, int orderId, returnDelegate del)
	{
		Dictionary<string, object> argumentList = new Dictionary<string, object>();
		argumentList = setCommonParam(argumentList);
		argumentList.Add("product_id", productId);
		argumentList.Add("order_id", orderId);
		// The purchase result goes through token validation; without a Facebook login, or when the
		// token is refused, the callback gets null.
		setParamRequestWithValidateAccessToken((int)Request.J_REQUEST_CHECK_FB_PURCHACE, argumentList, del);
	}


	/// <summary>
	/// レスポンス：ユーザーID
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetUserId(string sJsonText)
	{
		// The callback receives data[0] whatever its response_code, so callers must check the code
		// themselves.
		List<DataGetUserId> data = JsonMapper.ToObject<List<DataGetUserId>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// Only a response_code of 0 replaces sys.GetUserId, which setCommonParam reads for
			// every later request.
			sys.GetUserId = data[0];	
			//バージョンが決まってるやつ以外
			if (VersionData.IsVersion(VersionData.E_VER.TGS) == false)
			{
				//保存
				SystemData.setAccountData(data[0].user_id, data[0].password);
				// Outside the TGS version the new id and password are also written to local
				// storage.
				SystemData.saveAccount(); 
			}
		}

		// The callback is found by nReqNum, so it is the one stored by the last setParamRequest
		// for this request number.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：ログイン情報
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetLoginInfo(string sJsonText)
	{
		List<DataSetLoginInfo> data = JsonMapper.ToObject<List<DataSetLoginInfo>>(sJsonText);
		if (data[0].response_code == 0)
		{
			sys.LoginInfo = data[0];	

			sys.UserInfo.userLevel = data[0].user_level;
			sys.UserInfo.clearF = data[0].clear_f;
			// The life count is capped at max_life. With a max of 5, a server value of 6 becomes 5
			// and a value of 3 stays 3.
			if (sys.UserInfo.max_life < data[0].life_num)
			{
				sys.UserInfo.life = sys.UserInfo.max_life;	
			}
			else 
			{
				sys.UserInfo.life = data[0].life_num;	
			}

            sys.UserInfo.rest_times = data[0].rec_time;

			//userID、パスワードがJsonの情報と合っているかをチェック
			uint nUserId = data[0].user_id;
			string sPassword = data[0].password;
			// The server's id and password overwrite sys.GetUserId, so every later setCommonParam
			// sends them.
			sys.GetUserId.user_id = nUserId;
			sys.GetUserId.password = sPassword;

			//サーバーから取得してきたアカウント情報がローカルに保存されてなければ保存しておく
			if (SystemData.loadAccount(nUserId) == false)
			{
				SystemData.setAccountData(nUserId, sPassword);
				SystemData.saveAccount();
			}
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：FB情報
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnSetUserFbInfo(string sJsonText)
	{
		// No state changes here; the first reply element is handed to the callback whatever its
		// code.
		List<DataSetUserFbInfo> data = JsonMapper.ToObject<List<DataSetUserFbInfo>>(sJsonText);
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：レベル情報
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetLevelInfo(string sJsonText)
	{
		List<DataGetLevelInfo> data = JsonMapper.ToObject<List<DataGetLevelInfo>>(sJsonText);
		if (data[0].response_code == 0)
		{
			// On success the level, clear flag and recovery cycle in UserInfo are replaced by the
			// server's values.
			sys.UserInfo.userLevel = data[0].user_level;
			sys.UserInfo.clearF = data[0].clear_f;
			sys.UserInfo.nRecoveryCycle = data[0].recovery_cycle;
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：対象レベルの詳細情報
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetLevelDetail(string sJsonText)
	{
		List<DataGetLevelDetail> data = JsonMapper.ToObject<List<DataGetLevelDetail>>(sJsonText);
		if (data[0].response_code == 0)
		{
			//保有アイテム数更新
			sys.formatItemList(data[0].item_info);			
		}
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：フレンドのレベルステータス
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetFriendLevelStatus(string sJsonText)
	{
		List<DataGetFriendLevelStatus> data = JsonMapper.ToObject<List<DataGetFriendLevelStatus>>(sJsonText);
		// An empty reply array gives the callback null instead of a first element.
		if (0 < data.Count)
		{
			paramList[nReqNum].del(nReqNum, data[0]);
		}
		else 
		{
			paramList[nReqNum].del(nReqNum, null);
		}
	}

	/// <summary>
	/// レスポンス：アンロック判定
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnCheckLevelLock(string sJsonText)
	{
		List<DataCheckLevelLock> data = JsonMapper.ToObject<List<DataCheckLevelLock>>(sJsonText);

		// The lock result is passed on unchanged; nothing in SystemInstance is updated.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：RC値取得
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetStoredRC(string sJsonText)
	{
		List<DataGetStoredRC> data = JsonMapper.ToObject<List<DataGetStoredRC>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// The free and paid balances are stored separately and both replaced on success.
			sys.UserInfo.storedFreeRcValue = data[0].stored_free_rc_value;
			sys.UserInfo.storedPaidRcValue = data[0].stored_paid_rc_value;
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：RC値購入
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnSetBuyRC(string sJsonText)
	{
		List<DataSetBuyRC> data = JsonMapper.ToObject<List<DataSetBuyRC>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// A purchase reply replaces both balances the same way returnGetStoredRC does.
			sys.UserInfo.storedFreeRcValue = data[0].stored_free_rc_value;
			sys.UserInfo.storedPaidRcValue = data[0].stored_paid_rc_value;
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：アイテム情報一覧
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetItemList(string sJsonText)
	{
		List<DataGetItemList> data = JsonMapper.ToObject<List<DataGetItemList>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// On success this refreshes both balances, the owned items and the store's item
			// information, in that order.
			sys.UserInfo.storedFreeRcValue = data[0].stored_free_rc_value;
			sys.UserInfo.storedPaidRcValue = data[0].stored_paid_rc_value;
			sys.formatItemList(data[0].item_info);
			sys.setBuyItemInfo(data[0].store_item_info);
		}
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：発注したアイテム情報
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetOrderItem(string sJsonText)
	{
		List<DataSetOrderItem> data = JsonMapper.ToObject<List<DataSetOrderItem>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// Unlike the other item replies, the order result goes through setOrderItem rather
			// than formatItemList.
			sys.UserInfo.storedFreeRcValue = data[0].stored_free_rc_value;
			sys.UserInfo.storedPaidRcValue = data[0].stored_paid_rc_value;
			sys.setOrderItem(data[0].item_info);			
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：デイリーボーナス情報取得
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnSetDailyBonus(string sJsonText)
	{
		// This reply is read as an array rather than a List; only the first element is used either
		// way.
		DataSetDailyBonus[] data = JsonMapper.ToObject<DataSetDailyBonus[]>(sJsonText);
		if (data[0].response_code == 0)
		{
			sys.formatItemList(data[0].item_info);			
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：プレイ開始
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnGetStartLevel(string sJsonText)
	{
		List<DataGetStartLevel> data = JsonMapper.ToObject<List<DataGetStartLevel>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// On success the owned-item list is refreshed before the callback runs.
			sys.formatItemList(data[0].item_info);			
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// 処理：クリアしたゲーム結果報告
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetLevelResult(string sJsonText)
	{
		List<DataSetLevelResultInfo> data = JsonMapper.ToObject<List<DataSetLevelResultInfo>>(sJsonText);

		if (data[0].response_code == 0)
		{
			// Only a response_code of 0 updates owned items; the callback gets the result either
			// way.
			sys.formatItemList(data[0].item_info);			
		}

		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：ライフ送信
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetInboxItem(string sJsonText)
	{
		List<DataSetInboxItem> data = JsonMapper.ToObject<List<DataSetInboxItem>>(sJsonText);
		// The send result is passed on as it is, with no local life change.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：ライフを受取る
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnUpdateInboxItem(string sJsonText)
	{
		List<DataUpdateInboxItem> data = JsonMapper.ToObject<List<DataUpdateInboxItem>>(sJsonText);
		// Receiving lives changes no local state here; the callback gets the first reply element.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：受信フレンド取得
	/// </summary>
	/// <param name="sJsonText">返却値</param>
	private void returnGetInboxList(string sJsonText)
	{
		List<DataGetInboxList> data = JsonMapper.ToObject<List<DataGetInboxList>>(sJsonText);
		// As in returnGetFriendLevelStatus, an empty array gives the callback null.
		if (data.Count > 0)
		{
			paramList[nReqNum].del(nReqNum, data[0]);
		}
		else 
		{
			paramList[nReqNum].del(nReqNum, null);	
		}
	}

	/// <summary>
	/// レスポンス：ライフチェック
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnCheckLife(string sJsonText)
	{
		List<DataCheckLife> data = JsonMapper.ToObject<List<DataCheckLife>>(sJsonText);
		if (data[0].response_code == 0)
		{
			// The server's life count is capped at max_life in the same way as in
			// returnSetLoginInfo.
			if (sys.UserInfo.max_life < data[0].life_num)
			{
				//１個余分に送られたりした場合はMAXで復旧させる
				sys.UserInfo.life = sys.UserInfo.max_life;	
			}
			else 
			{
				sys.UserInfo.life = data[0].life_num;
			}
			// The recovery time from the reply replaces rest_times only on success.
			sys.UserInfo.rest_times = data[0].rec_time;
		}
		paramList[nReqNum].del(nReqNum, data[0]);
		
	}

	/// <summary>
	/// レスポンス：フレンドプロフィール情報
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnGetFriendInboxList(string sJsonText)
	{
		List<DataGetFriendInboxList> data = JsonMapper.ToObject<List<DataGetFriendInboxList>>(sJsonText);
		// The profile list reply is handed over unchanged.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：シェア情報登録
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetShareInfo(string sJsonText)
	{
		List<DataSetShareInfo> data = JsonMapper.ToObject<List<DataSetShareInfo>>(sJsonText);
		// The share result goes to the callback with no state change.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス：レベルアンロック
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnSetUnlock(string sJsonText)
	{
		List<DataSetUnlock> data = JsonMapper.ToObject<List<DataSetUnlock>>(sJsonText);
		// The unlock result goes to the callback with no state change.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス:課金アイテム一覧
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnGetPayItemList(string sJsonText)
	{
		List<DataPayItemList> data = JsonMapper.ToObject<List<DataPayItemList>>(sJsonText);
		// The payment item list reply is handed over unchanged.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス:課金アイテム一覧
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnGetFBPayItemList(string sJsonText)
	{
		List<DataFBPayItemList> data = JsonMapper.ToObject<List<DataFBPayItemList>>(sJsonText);
		// The Facebook payment item list reply is handed over unchanged.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス:FB決済可能かどうか
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnCheckFBPurchacable(string sJsonText)
	{
		List<DataCheckFBPurchacable> data = JsonMapper.ToObject<List<DataCheckFBPurchacable>>(sJsonText);
		// Whether the purchase is possible is left for the callback to read from the reply.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// レスポンス:FB決済結果
	/// </summary>
	/// <param name="sJsonText">返却値.</param>
	private void returnCheckFBPurchaceResult(string sJsonText)
	{
		List<DataCheckFBPurchaceResult> data = JsonMapper.ToObject<List<DataCheckFBPurchaceResult>>(sJsonText);
		// The purchase verification result is left for the callback to read from the reply.
		paramList[nReqNum].del(nReqNum, data[0]);
	}

	/// <summary>
	/// パラメータをセットしてリクエストを行う
	/// </summary>
	/// <param name="nRequest">リクエスト番号.</param>
	/// <param name="argumentList">パラメータリスト</param>
	/// <param name="del">コールバック関数</param>
	private void setParamRequestWithValidateAccessToken(int nRequest, Dictionary<string, object> argumentList, returnDelegate del)
	{
		// It encrypts and stores the request the same way as setParamRequest, but sends only after
		// the Facebook token has been checked.
		WWWForm form = new WWWForm();
		
		argumentList.Add("func", ARY_REQUEST[nRequest]);
		
		string send_data = JsonMapper.ToJson(argumentList);
		
		CipherAES cipher = new CipherAES();
		string sendCypher = null;
		
		cipher.generateIv(DISUSE_LENGTH_TOP, DISUSE_LENGTH_LAST);
		
		string key = string.Empty;
		Configure c = AccessInstance<Configure>.getComponent();
		if (c.sEnviroment == "Prod")
		{
			key = AES_KEY;
		}
		else
		{
			key = AES_KEY_DEBUG;
		}
		
		sendCypher = cipher.encryptBase64(send_data, key, PAD_MODE, CHI_MODE);
		
		form.AddField("parameters", cipher.getIvWithDummy() + sendCypher);
		
		Param param = new Param();
		param.del = del;
		param.form = form;
		
		if (paramList.ContainsKey(nRequest))
		{
			paramList.Remove(nRequest);
		}
		
		paramList.Add(nRequest, param);
		// nReqNum is set now only when no request is running. The validation lambda uses
		// nRequest to pick the stored form.
		if (bConnect == false)
		{
			nReqNum = nRequest;
		}

		// Without a Facebook login the callback gets null synchronously and nothing is sent,
		// though the encrypted form stays in paramList.
		if (Singleton<FacebookManager>.getInstance().isLogin == true)
		{
			Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
				{
					// 認証に成功しなかった場合には通信しないでエラーを返す
					if (grant == false)
					{
						// A refused token returns null to the callback without logging out, unlike
						// reqSetShareInfo.
						del(nRequest, null);
					}
					else 
					{
						// The form is read from paramList when validation completes, so if a newer
						// request of the same number replaced it meanwhile, the newer form is
						// sent.
						createRequest(nRequest, paramList[nRequest].form);
					}
				});
		}
		else
		{
			del(nRequest, null);
		}
	}

	//==================================
	// Private : Variable
	//==================================
	private SystemInstance sys = null;
	/// <summary>
	/// アプリ側で持っている出力のリスト
	/// </summary>
	private readonly string [] ARY_REQUEST =
	{
		string.Empty,
		"getUserID",
		"setLoginInfo",
		"setUserFbInfo",
		"getLevelInfo",
		"getLevelDetail",
		"getStageCrearInfo",
		"getFriendLevelStatus",
		"checkLevelLock",
		"getStoredRC",
		"setBuyRC",
		"getItemList",
		"setOrderItem",
		"setDailyBonus",
		"getStartLevel",
		"setLevelResult",
		"setInboxItem",
		"updateInboxItem",
		"getInboxList",
		"checkLife",
		"checkMaintenance",
		"getFriendInboxList",
		"setShareInfo",
		"setItem",
		"setUnlock",
		"getPaymentItemList",
		"getFBPaymentItemList",
		"chkFBPurchaseAvailable",
		"chkFBPurchaseResult"
	};
		
	/// <summary>
	/// Zero padding is why onSuccess trims trailing NUL characters after decrypting.
	/// </summary>
	private PaddingMode PAD_MODE = PaddingMode.Zeros;
	/// <summary>
	/// CBC needs an IV for each message, which the cipher generates when sending and reads from the
	/// prefix when receiving.
	/// </summary>
	private CipherMode CHI_MODE = CipherMode.CBC;
	
	/// <summary>
	/// APIURL
	/// </summary>
	private string sApiUrl = string.Empty;
		
	/// <summary>
	/// Entries are only replaced by a newer request of the same number and never removed otherwise,
	/// so retryConnect can resend any earlier kind of request.
	/// </summary>
	private Dictionary<int, Param> paramList = new Dictionary<int, Param>();

	/// <summary>
	/// コネクト中フラグ
	/// </summary>
	private bool bConnect = false;

	/// <summary>
	/// プラットフォーム
	/// </summary>
	private int nPlatForm;

	/// <summary>
	/// 0 is J_REQUEST_NONE, whose ARY_REQUEST entry is empty, and it stays that way until the first
	/// request starts.
	/// </summary>
	private int nReqNum = 0;

	/// <summary>
	/// ロードオブジェクトマネージャー
	/// </summary>
	private LoadObject loadObj = null;

	/// <summary>
	/// ウィンドウマネージャー
	/// </summary>
	private WindowManager winMng = null;

	/// <summary>
	/// コネクト中常時可算
	/// </summary>
	private float fTime;

	/// <summary>
	/// 失敗回数
	/// </summary>
	private int nFaultCount = 0;

	/// <summary>
	/// 認証失敗時に自動的にトークンを更新するか
	/// </summary>
	private bool autoRefreshToken = false;

	//===================================
	// Public : Property
	//===================================
	/// <summary>
	/// コネクト中かどうかを返す
	/// </summary>
	/// <value><c>true</c> if this instance is connect; otherwise, <c>false</c>.</value>
	public bool IsConnect
	{
		// Callers can check this before requesting, because createRequest sends nothing while a
		// request is in flight.
		get
		{
			return bConnect;
		}
	}
}
