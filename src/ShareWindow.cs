/*
 * Base window for posting a share to Facebook and then reporting it to the game server. A subclass
 * calls sendFBFeedRequest, which shows loading and sends a feed built from the share data.
 * sendFBFeedCallBack hides loading, filters errors and cancels, and finds a post id. It splits
 * that id on underscores into a Facebook id and a numeric id and sends reqSetShareInfo. A success
 * response calls the overridable onSuccessShareAPI. Errors open a MessageWindow, and for some
 * message ids a close callback may close this window; finalize removes that callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/**
 * シェア系のデータを送るウィンドウ.
 */
public class ShareWindow : WindowBase
{
	/** シェアID:レベルクリア */
	public const uint SHARE_ID_LEVEL_CLEAR = 1;
	/** シェアID:好敵手追い抜き */
	public const uint SHARE_ID_BEAT_FRIEND = 2;
	/** シェアID:ステージクリア */
	public const uint SHARE_ID_STAGE_CLEAR = 3;

	protected FacebookManager fbMng;
	protected FBFeedReturnData fbResponce;

	//--------------------------------------------
	/** Facebookシェア成功時の処理. オーバーライドしてください. */
	protected virtual void onSuccessShareAPI()
	{
	}
	//--------------------------------------------
	//--------------------------------------------
	/** Facebookシェアを閉じた時にコールされます. */
	protected virtual void onCancelFBFeed()
	{
	}
	//--------------------------------------------
	//--------------------------------------------
	/** Windowの初期化. ここはinitializeの前段・ContentsのPrefab取得より前 */
	protected override void awakeWindow()
	{
		// awakeWindow runs before makeContents, so fbMng and sys are ready when subclasses build
		// their contents.
		fbMng = Singleton<FacebookManager>.getInstance();
		sys = AccessInstance<SystemInstance>.getComponent();
	}

	// Facebookのフィードシェアを実行するメソッドです。
	protected void sendFBFeedRequest(FBShareData.Data shareData, string facebookId, string message)
	{
		// Null share data sends nothing and shows no loading.
		if(shareData == null)
		{
			return;
		}

		LoadObject lo = Singleton<LoadObject>.getInstance();
		lo.showLoad();

		// Linkが無い時には、デフォルトで入れている値が入るようにしとかなあかんね
		string link = (shareData.linkUrl == SystemData.NONE_STR) ? config.sFeedBaseUrl : shareData.linkUrl;

		// キャプションをShareの文言に仕様変更で入っておりましたので変更
		// 「KANNA－カンナ－ 放課後らすと」のプレイをプレゼントしました。
		// ↓
		// Message

		// ゲームをプレイする時のボタン文言も変更

		// プレイする としておいて下さい。


		FacebookFeedData feedData = new FacebookFeedData();
		// The link falls back to the configured feed base URL when linkUrl is NONE_STR. The
		// picture path is added to the end of the resource URL.
		feedData.sLink = link;
		feedData.sLinkName = shareData.getLinkTitle();
		feedData.sPicture = config.sResUrl + shareData.pictureUrl;
		feedData.sToId = facebookId;
		feedData.sLinkCaption = shareData.getCaption();
		feedData.sLinkDescription = message;
		feedData.sActionName = Localization.Get("Play");
		feedData.sActionLink = config.sFeedBaseUrl;

		// The result arrives in sendFBFeedCallBack.
		fbMng.feedFB(feedData, new FacebookDelegate<IShareResult>(sendFBFeedCallBack));
	}

	// 上記関数のコールバック.
	private void sendFBFeedCallBack(IShareResult result)
	{
		string resultPostID = null;
		char[] delimiterChars = {'_'};
		string[] spllitedResult = null;
		ulong requestId = 0;

		bool bRetIsCancel = false; //キャンセルされたか

		LoadObject lo = Singleton<LoadObject>.getInstance();
		// Loading is hidden first, so every return path below leaves the indicator off.
		lo.noShowLoad();


		try
		{
			if (result != null)
			{
				// A negative error_code ends the share with only a warning. A missing key or a
				// value of another type throws, gets logged, and the checks below still run.
				long error = (long)result.ResultDictionary["error_code"];
				if (error < 0)
				{
					DebugUtil.LogWarning( "sendFBFeedCallBack error_code:" + result.ResultDictionary["error_code"]);
					return;
				}
			}
		}
		catch(System.Exception e)
		{
			DebugUtil.LogWarning( "sendFBFeedCallBack exception:" + e.Message);
		}

		//FBiOSSDKにてエラー取得でキャンセルフラグは取得できないため
		//エラー値で判定
		bRetIsCancel = fbMng.checkCancelErrorCode(result);
		// Errors that are not cancels open an error message whose id depends on the platform: one
		// id for Android, another for the rest.
		if ((result == null) || (string.IsNullOrEmpty(result.Error) == false))
		{
			if (bRetIsCancel == false)
			{
				// エラーダイアログは全プラットフォームで共有になったので、Androidの場合だけ。
				{
					//! エラーが発生した場合
					if (config.getPlatForm()==(int)Configure.E_PlatForm.ANDROID)
					{
						showErrorWin(47);
					}
					else
					{
						showErrorWin(49);
					}
					return;
				}
			}
		}

		if ((result.Cancelled == true)||(bRetIsCancel == true))
		{
			DebugUtil.Log("Share cancell.");
			return;
		}

		// postidがreturnされなくなった仕様変更のため、ここが通ることが多くなったので、
		// return処理にした
		// 送客バナー用入口ゲートウェイが作られていたら、ここは通る可能性は無くなる。
		resultPostID = result.PostId;
		// Some results carry no PostId, so convertSharePostID searches the result dictionary under
		// other keys.
		if(string.IsNullOrEmpty(resultPostID)) // シェアエラー.
		{
			resultPostID = convertSharePostID(result);	// 代替手段を試す.
		}

		if(string.IsNullOrEmpty(resultPostID)) // シェアエラー.
		{
			//シェアが始まった時点で公開範囲を聞く文言が出てきてキャンセルを押したらここが走る。
			DebugUtil.LogWarning("Share PostID not found. Share Dialog Cancel");
			return;
		}

		// Example: a post id 123_456 splits into facebook_id 123 and requestId 456.
		spllitedResult = resultPostID.Split(delimiterChars);

		SetShareInfoFBIdInfo[] infoList = new SetShareInfoFBIdInfo[1];  //could be more than 1 friend
		infoList[0] = new SetShareInfoFBIdInfo();
		infoList[0].facebook_id = spllitedResult[0];


		//! おこらないとあるが、整数変換に失敗した場合は、何かがおかしい
		if(spllitedResult.Length < 2 || !ulong.TryParse(spllitedResult[1],out requestId))
		{
			// A post id with no underscore, or with a non-numeric second part, is shown as a
			// share-info connection error instead of being sent.
			DebugUtil.LogError("Share PostId ulong parse error!");
			DebugUtil.LogError(result.RawResult);	//ダンプ
			DebugUtil.Break();
			//失敗時に固まらないよう、通信失敗エラーにする
			showErrorWin(ConnectMng.RESPONSE_CODE_ERROR,(int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO);
			return;
		}

		sendShareRequest(requestId, infoList);
	}

	private string convertSharePostID(IShareResult result)
	{
		//キーの検索コレクション.
		List<string> keys = new List<string>();
		// Keys are tried in this order and the first one present wins; a dictionary holding both
		// id and post_id returns the value of id.
		keys.Add("id");
		keys.Add("postid");
		keys.Add("postId");
		keys.Add("post_id");

		// 検索対象の辞書.
		IDictionary<string,object> dic = result.ResultDictionary;

		// keys内から最初にリザルト辞書内にあった値を探して戻す.
		foreach (string key in keys)
		{
			if (dic.ContainsKey(key))
			{
				DebugUtil.LogWarning("Share PostID find from collection. Key=" + key);
				return dic[key].ToString();
			}
		}

		return null;
	}

	private void sendShareRequest(ulong requestId, SetShareInfoFBIdInfo[] infoList)
	{
		sys.ConnectMnger.reqSetShareInfo(ConnectMng.SHARE_ID_SHARE, infoList, requestId, setShareInfoReturnCallBack);
	}

	private void setShareInfoReturnCallBack(int nRequestID, object returnObj = null)
	{
		// Responses for other request ids are logged and ignored.
		if (nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO)
		{
			DebugUtil.LogError("ShareWindow::setShareInfoReturnCallBack :incorrect request");
			return;
		}

		DataSetShareInfo result = returnObj as DataSetShareInfo;
		if (result == null)
		{
			DebugUtil.LogError("DataSetShareInfo is null");
			// A missing response body uses the same platform-dependent messages as a failed feed,
			// so closing those messages also goes through onCloseFacebookAuthorize.
			if (config.getPlatForm()==(int)Configure.E_PlatForm.ANDROID)
			{
				showErrorWin(47);
			}
			else
			{
				showErrorWin(49);
			}
			return;
		}

		int resCode = result.response_code;
		// Only API_CODE_SUCCESS reaches onSuccessShareAPI; any other code shows the generic
		// response error window.
		switch (resCode)
		{
			case ConnectMng.API_CODE_SUCCESS: break;	// 正常系.
			default:
				showErrorWin(ConnectMng.RESPONSE_CODE_ERROR,(int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO);
				return;
	    }
		// Shareの正常終了
		onSuccessShareAPI();
	}

	//-------------------
	//エラーウィンドウ表示
	//-------------------
	private void showErrorWin(int nMessageId, int nRequestId = SystemData.INVALID_ID)
	{
		MessageWindow.Param param = new MessageWindow.Param(nMessageId);
		param.nRequestId = nRequestId;
		// Only the four message ids listed below also register onCloseFacebookAuthorize; any other
		// id leaves this window's state unchanged when the message closes.
		winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW,param,true);
		//GPの場合も同様.
		if ((nMessageId == 47) || (nMessageId == 46) || (nMessageId == 48) || (nMessageId == 49))
		{
			//コールバック設定
			winMng.setCallBack(onCloseFacebookAuthorize);
		}
	}
	//-------------------
	//メッセージクローズコールバック
	//-------------------
	protected void onCloseFacebookAuthorize(WindowBase window,WindowBase.CloseResult result)
	{
		System.Type type = window.GetType();
		if (type == typeof(MessageWindow))
		{
			MessageWindow.Result ret = result as MessageWindow.Result;
			// Facebookの認証エラーダイアログ確認も終了である。
			if (ret.sendParam.nMsgId == 47 || ret.sendParam.nMsgId == 46)
			{
				//０番は認証画面の終了を押した時になる。追加エラー情報防止ために、終了でキャンセルを同じものにした
				if (result.code == 2)
				{
					// For messages 47 and 46, only close code 2 closes this window; for message
					// 49, any button closes it.
					close(0);
				}
			}
			else if (ret.sendParam.nMsgId == 49)
			{
				//０番は認証画面の終了を押した時になる。追加エラー情報防止ために、終了でキ
				//ャンセルを同じものにした
				close(0);
			}
		}
	}


	protected override void finalize()
	{
		// Unregisters the callback so a later MessageWindow close no longer reaches this window.
		winMng.removeCallBack(onCloseFacebookAuthorize);
	}

	//----------------------
	// 画面遷移時.
	//---------------------- 
	public override void onAppPause(bool pause)
	{
		//終了時に生成中のローディングを削除
		if (pause == false){
			// Hides loading whenever the app resumes, so the indicator from sendFBFeedRequest does
			// not stay on after returning to the app.
			LoadObject lo = Singleton<LoadObject>.getInstance();
			lo.noShowLoad();
		}
	}
}
