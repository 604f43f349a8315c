/*
 * Lets the player pick recipients for a help item and send it, from two tabs: game friends fetched
 * from the game server, and invitable Facebook friends fetched through FacebookManager.
 * makeContents wires up the prefab and the scroll callbacks. onOpen fills the first tab, either
 * from a list passed in Param or by a server request. buttonClickNotify drives tab switches,
 * select-all, paging and sending. On the game-friend tab, sending posts the checked friends' ids
 * to the server and then drops the sent rows; on the other tab it opens a Facebook app request and
 * reports the recipients back to the server. nCurrentMenuNo, currentTab and the checked state of
 * the rows are shared across these paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UDT;
using Facebook.Unity;

// ヘルプ送信ウィンドウ(選択画面用)
public class InboxHelpWindow : WindowBase {
	/// <summary>
	/// Tab indices stored in nCurrentMenuNo; changeTabMenu also formats them into the tab
	/// background sprite name.
	/// </summary>
	private const int TAB_MENU_GAME_FRIEND = 0;
	private const int TAB_MENU_OTHER_FRIND = 1;

	/// <summary>
	/// Passed to makeContents. nItemId is the item sent to each checked friend. nItemType picks the
	/// message text and is sent with the friend list request. inboxList, when not null, lets onOpen
	/// skip the first server request.
	/// </summary>
	public class Param {
		public uint nItemId;
		public uint nItemType;
		public DataGetFriendInboxList inboxList;
	}

	private Param param;

	private FacebookManager fbMng;

	/// <summary>
	/// Index of the shown tab. It starts at 0, so the game-friend tab counts as already selected.
	/// It is set to -1 after a Facebook login so that changeTabMenu does not return early for the
	/// same tab.
	/// </summary>
	private int nCurrentMenuNo;
	
	private UISprite tabWindowBg;
	private UILabel	msgLabel;

	private ScrollListView listView;

	/// <summary>
	/// Friend count reported by the server; after a send it is compared with listView.nListLimit to
	/// decide whether an emptied list is fetched again.
	/// </summary>
	private int nFriendNum;

	private GameObject prevArrowGo;
	private GameObject nextArrowGo;
	/// <summary>
	/// Tick mark of the select-all button. Its active state is the select-all toggle, and setCheck
	/// clears it whenever the rows change.
	/// </summary>
	private GameObject checkGo;

	private UILabel pageNumLabel;

	/// <summary>
	/// Prefix for the tab background sprites; getTabWindowSpriteName appends the tab number as two
	/// digits.
	/// </summary>
	private readonly string TAB_BG_NAME_PREFIX = "Ats00_TabWindow_";

	/// <summary>
	/// Name of the last clicked tab button, used to reload that same tab after a Facebook login
	/// succeeds.
	/// </summary>
	private string currentTab = "GameFriend";

	// ========================================================================
	// オーバーライド
	// ========================================================================

	//コンテンツ生成
	protected override GameObject makeContents(object param = null) {
		// A null or wrong-typed param becomes null here, and the getMessage call below then
		// throws, so callers must pass a Param.
		this.param = param as Param;

		fbMng = Singleton<FacebookManager>.getInstance();

		GameObject contents = guiMng.createPrefabForNGUI("UI/Mobile/03_Select/KN_03Prf013InboxHelpFriendWindow", null, "Contents");
		Transform trans = contents.transform;

		tabWindowBg = trans.Find("RequestWindow/TabBg").GetComponent<UISprite>();
		msgLabel = trans.Find("Message").GetComponent<UILabel>();

		msgLabel.text = this.getMessage(this.param.nItemType);
        
		listView = trans.Find("RequestWindow/ScrollView").GetComponent<ScrollListView>();

		checkGo = trans.Find("RequestWindow/CheckAllButton/Check").gameObject;
		prevArrowGo = trans.Find("RequestWindow/ArrowPanel/PrevArrow").gameObject;
		nextArrowGo = trans.Find("RequestWindow/ArrowPanel/NextArrow").gameObject;

		// Both arrows start hidden; onScrollTop and onScrollBottom show them again only on the
		// Facebook tab, and only when another page exists.
		prevArrowGo.SetActive(false);
		nextArrowGo.SetActive(false);

		// Any scroll hides the arrows, and reaching an end of the list shows the matching arrow
		// again.
		listView.OnScroll = this.onScroll;
		listView.OnScrollStartPos = this.onScrollTop;
		listView.OnScrollEndPos = this.onScrollBottom;

		return contents;
	}

	protected override void onOpen()
	{
		// With no list passed in, the game-friend list is fetched from the server; otherwise the
		// given list is shown at once, with nFriendNum taken from it. Unlike the server callback,
		// this path builds rows even when the list is empty.
		if (param.inboxList == null)
		{
			this.reqInboxFriendList();
		}
		else
		{
			DataInboxFriendInfo[] data = param.inboxList.friend_info.ToArray();
			nFriendNum = param.inboxList.friend_num;
			this.createListItem(data);
		}
	}

	protected override void finalize() {
		// Drops the close callback that showErrorWin registers for messages 46 and 47, so the
		// window manager no longer calls into this window.
		winMng.removeCallBack(this.onCloseFacebookAutorize);
	}

	//------------------------------------------------------------------------
	// helpListgItem

	// リストアイテムの作成
	protected void createListItem(ListItemData[] data)
	{
		// Builds HelpListItem rows from either DataInboxFriendInfo or FBUserData entries; reqSend
		// and sendAppRequest later cast each row's Data back to the type used by the current tab.
		listView.createListItem<HelpListItem>("UI/Common/03_Select/KN_03PrfHelpListItem", data);
	}

	// ========================================================================
	// サーバー通信
	// ========================================================================

	// フレンド招待情報一覧取得
	protected void reqInboxFriendList()
	{
		// The reply arrives in getInboxListReturnCallBack, which fills the list only on response
		// code 0.
		sys.ConnectMnger.reqGetFriendInboxList(param.nItemType, getInboxListReturnCallBack);
	}

	protected void getInboxListReturnCallBack(int nRequestID, object returnObj = null)
	{
		// Only the friend inbox list request id is handled; any other id falls through with no
		// effect.
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_GET_FRIEND_INBOX_LIST:

			DataGetFriendInboxList data = returnObj as DataGetFriendInboxList;
			// A null or wrong-typed reply shows message 48 on every platform.
			if (data == null) {
				if (config.getPlatForm() == (int)Configure.E_PlatForm.ANDROID) {
					this.showErrorWin(48);
				} else {
					this.showErrorWin(48);
				}
				break;
			}

			int retCode = data.response_code;
			switch (retCode) {
			// 正常終了
			case 0:
				DataInboxFriendInfo[] friendList = data.friend_info.ToArray();
				nFriendNum = data.friend_num;

				// With zero friends the list is left as it is, so a tab switch that cleared it
				// leaves an empty list.
				if (nFriendNum > 0) {
					this.createListItem(friendList);
				}

				break;
			// それ以外は、エラー
			default:
                // Any non-zero code shows message 23, with the request id attached.
                this.showErrorWin(23, nRequestID);
				break;
			}

			break;
		}
	}


	// ========================================================================
	// ボタンコールバック
	// ========================================================================

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {
			
		case "GameFriend":

			// The tab is recorded before switching. changeTabMenu returns early when this tab is
			// already shown, but it still plays the sound.
			this.currentTab = name;
			this.changeTabMenu(TAB_MENU_GAME_FRIEND);
			break;

		case "AnotherFriend":

			this.currentTab = name;
			this.changeTabMenu(TAB_MENU_OTHER_FRIND);
			break;

		// 一括チェック
		case "CheckAllButton":
			// Toggles the tick and sets every HelpListItem row to match, so after a toggle the
			// rows are either all checked or all unchecked.
			if (this.checkGo != null) {
				if (this.checkGo.activeSelf) {
					this.checkGo.SetActive(false);
					this.checkAllListItem(false);
				} else {
					this.checkGo.SetActive(true);
					this.checkAllListItem(true);
				}
			}
			break;

		// 送信する
		case "SendButton":
			this.sendRequest();
			break;

		// 前ページへ
		case "PrevArrow":

			// After moving back a page the tick is cleared, because the rows now shown are not all
			// checked; updatePageNum is then called for the page label.
			listView.prevPage<HelpListItem>();

			//アイテム送信のチェック解除
			this.setCheck(false);

			// 最初のページならば、リストの先頭から「前へ」ボタンで戻れないように非アクティブ化
			if (listView.CurrentPage <= 1)
			{
				prevArrowGo.SetActive(false);
			}

			this.updatePageNum();

			break;

		// 次ページへ
		case "NextArrow":

			// The next arrow hides on the last page, and the previous arrow shows once the page is
			// past 1. For example, with MaxPage 3, moving from page 2 to page 3 hides next and
			// keeps previous shown.
			listView.nextPage<HelpListItem>();

			//アイテム送信のチェック解除
			this.setCheck(false);

			// 最終ページにケーソルが移動した場合、「次へ」ボタンを非アクティブ化
			if (listView.CurrentPage >= listView.MaxPage)
			{
				nextArrowGo.SetActive(false);
			}

			if (listView.CurrentPage > 1)
			{
				prevArrowGo.SetActive(true);
			}

			this.updatePageNum();

			break;
		}
	}

	// 汎用エラー
	private void showErrorWin(int nMessageId, int nRequestId = -1)
	{
		// Opens a message window for the id; nRequestId stays at -1 when no request is tied to the
		// error.
		MessageWindow.Param msgParam = new MessageWindow.Param(nMessageId);
		msgParam.nRequestId = nRequestId;

		winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, msgParam);

		// サーバーエラー or Facebook連携切れ
		if (nMessageId == 47 || nMessageId == 46) {
			// Registers onCloseFacebookAutorize with the window manager; finalize removes it
			// again.
			winMng.setCallBack(this.onCloseFacebookAutorize);
		}
	}

	// FacebookAutorizeダイアログを消した場合（Facebook連携切れ or 連携がない等）
	protected void onCloseFacebookAutorize(WindowBase window, WindowBase.CloseResult result)
	{
		// Branches on the runtime type name of the closed window, so these strings must match the
		// window class names exactly.
		switch (window.GetType().ToString()) {
		case "MessageWindow":
			MessageWindow.Result messageResult = result as MessageWindow.Result;
			// Only a message 46 or 47 that closes with code 2 makes this window close, with code
			// 0.
			if (messageResult.sendParam.nMsgId == 47 || messageResult.sendParam.nMsgId == 46) {
				if (result.code == 2) {	// メッセージウィンドウが消えて、連携切れだったらタイトルに戻る
					this.close(0);
				}
			}
			break;
		case "FBLoginWindow":
			// A login window that closes with code 0 while fbMng still reports no login also
			// closes this window.
			if (result.code == 0 && !fbMng.isLogin) {
				this.close(0);
			}
			break;
		case "FBConnectWindow":

			FBConnectWindow.Result connectResult = result as FBConnectWindow.Result;

			// After a successful login, nCurrentMenuNo is reset to -1 so that changeTabMenu does
			// not treat the recorded tab as already shown, and reloads it instead.
			if (connectResult.fbResultCode == FBConnectWindow.FB_LOGIN_SUCCESS) {
				nCurrentMenuNo = -1;

				switch (currentTab) {
				case "GameFriend":
					this.changeTabMenu(TAB_MENU_GAME_FRIEND);
					break;
				case "AnotherFriend":
					this.changeTabMenu(TAB_MENU_OTHER_FRIND);
					break;
				}
			}
			break;
		}
	}

	protected void sendRequest() {
		// The game-friend tab sends the item through the game server; every other value, including
		// -1, goes through a Facebook app request.
		switch (nCurrentMenuNo) {
		// 友達
		case TAB_MENU_GAME_FRIEND:
			this.reqSend(this.param.nItemId);

			break;
		// それ以外（アプリの友達から）
		default:
			this.sendAppRequest();
			break;
		}
	}

	// Netアイテム送信
	private void reqSend(uint nItemId) {
		// Walks the rows, marks each checked DataInboxFriendInfo row for deletion and unmarks the
		// rest, then sends one entry per checked friend. Rows holding other data are skipped and
		// keep their old delete flag. For example, rows A checked, B unchecked and C checked give
		// a two-entry request and the flags true, false, true.
		int listMax = listView.ListCount;

		if (listMax > 0) {
			var listData = new List<SetInboxItemSendInfo>();

			List<ListItemBase> list = listView.ItemList;
			HelpListItem item = null;

			for (int i = 0; i < listMax; i++) {
				SetInboxItemSendInfo data = new SetInboxItemSendInfo();
				item = list[i] as HelpListItem;
				DataInboxFriendInfo info = item.Data as DataInboxFriendInfo;
				if (info == null) {
					continue;
				}

				if (!item.IsCheck) {
					item.IsDelete = false;
					continue;
				}

				item.IsDelete = true;
				data.send_friend_id = info.user_id;
				data.send_item_id = nItemId;

				listData.Add(data);
			}

			// Nothing is sent when no row is checked.
			if (listData.Count > 0) {
				sys.ConnectMnger.reqSetInboxItem(listData.ToArray(), this.setInboxItemReturnCallBack);
			}
		}
	}

	protected void setInboxItemReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_SET_INBOX_ITEM:

			DataSetInboxItem data = returnObj as DataSetInboxItem;
			if (data == null) {
				if (config.getPlatForm() == (int)Configure.E_PlatForm.ANDROID) {
					this.showErrorWin(48);
				} else {
					this.showErrorWin(48);
				}
				break;
			}

			int retCode = data.response_code;
			switch (retCode) {
			// 正常終了
			case 0:

				// On success the tick is cleared and only the rows flagged in reqSend are removed,
				// so unchecked friends stay listed.
				this.setCheck(false);

				listView.removeItemOnDeleteFlg();

				// 残り要素数が0なら再リクエスト
				if (listView.ListCount <= 0 && nFriendNum > listView.nListLimit)
				{
					// If the list is now empty and the server reported more friends than
					// nListLimit (for example 25 against 20), the list is fetched again to show
					// the rest.
					this.reqInboxFriendList();
				}

				break;
				
			// それ以外は、エラー
			default:
                this.showErrorWin(23, nRequestID);
				break;
			}

			break;
		}
	}

	//------------------------------------------------------------------------

	// MBShare情報通知
	private void sendShareRequest(ulong requestId, SetShareInfoFBIdInfo[] infoList)
	{
		// Reports the Facebook request id and the recipients to the server under the invite share
		// id; the answer goes to setShareInfoReturnCallBack.
		sys.ConnectMnger.reqSetShareInfo(ConnectMng.SHARE_ID_INVITE, infoList, requestId, setShareInfoReturnCallBack);
	}

	protected void setShareInfoReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_SET_SHARE_INFO:

			DataSetShareInfo data = returnObj as DataSetShareInfo;
			// Here Android shows message 48 and other platforms show 49.
			if (data == null) {
				if (config.getPlatForm() == (int)Configure.E_PlatForm.ANDROID) {
					this.showErrorWin(48);
				} else {
					this.showErrorWin(49);
				}
				break;
			}

			int retCode = data.response_code;

			switch (retCode) {
			// 正常終了
			case 0:

				// On success every row is unchecked and the tick is cleared. Rows are not removed,
				// so the same friends stay listed.
				List<ListItemBase> list = listView.ItemList;
				HelpListItem item = null;
				foreach (ListItemBase li in list) {
					item = li as HelpListItem;
					if (item != null) {
						item.IsCheck = false;
					}
				}

				this.setCheck(false);
                
				break;

			// それ以外は、エラー
			default:
                this.showErrorWin(23, nRequestID);
				break;
			}

			break;
		}
	}

	//------------------------------------------------------------------------

	protected string getTabWindowSpriteName(int no) {
		// For example, tab 1 gives the prefix followed by 01.
		return this.TAB_BG_NAME_PREFIX + no.ToString("D2");
	}

	//種別からメッセージ文字取得
	protected string getMessage(uint itemType)
	{
		//+--------------------+-------------+---------------+
		//| description        | message_cate| message_id    |
		//+--------------------+-------------+---------------+
		//| ライフ送信説明文   |          500|             12|
		//| 召喚石送信説明文   |          500|             13|
		//| ボクサー紹介説明文 |          500|             14|
		//+--------------------+-------------+---------------+
		int messageCate = 500;
		// Item types other than the three cases leave messageId at 0, and the lookup then uses id
		// 0 in category 500.
		int messageId = 0;
		switch (itemType)
		{
		case 13:
			messageId = 12;
			break;
		case ItemConstants.ITEM_TYPE_REQUEST_LIFE:
			messageId = 13;
			break;
		case ItemConstants.ITEM_TYPE_REQUEST_UNLOCK:
			messageId = 14;
			break;
		}
		return MessageData.getMessage(messageCate, messageId);
	}

	//------------------------------------------------------------------------
	// helpListItem

	// 選択全解除/全選択
	protected void checkAllListItem(bool flg)
	{
		// Rows that are not HelpListItem are skipped.
		if (listView.ListCount > 0) {
			List<ListItemBase> list = listView.ItemList;
			HelpListItem item = null;
			foreach (ListItemBase li in list) {
				item = li as HelpListItem;
				if (item == null) {
					continue;
				}
				item.IsCheck = flg;
			}
		}
	}

	// ========================================================================
	// 友達申請の内容変更
	// ========================================================================

	// タブメニューの切り替え
	protected void changeTabMenu(int menuNo)
	{
		//SEの再生
		Singleton<SoundManager>.getInstance().playSe(3, false, 1f, 1f);

		// The sound plays before this check, so clicking the tab already shown still plays it
		// while nothing else changes.
		if (nCurrentMenuNo == menuNo) {
			return;
		}

		// Switching clears the tick, the tab background and all rows before the new tab's data
		// arrives through a callback.
		this.setCheck(false);

		tabWindowBg.spriteName = this.getTabWindowSpriteName(menuNo);

		listView.clearItemList();

		//TAB_MENU_GAME_FRIEND
		if (menuNo == 0) {
			// The game-friend tab restores the item message, hides both arrows and blanks the page
			// label before refetching from the server.
			msgLabel.text = this.getMessage(param.nItemType);

			prevArrowGo.SetActive(false);
			nextArrowGo.SetActive(false);

			if (this.pageNumLabel != null) {
				this.pageNumLabel.text = string.Empty;
			}

			this.reqInboxFriendList();
		} else {
			msgLabel.text = MessageData.getMessage(500, 24);	// アプリを利用したことのある人の中からヘルプを送りましょう！
			this.getOtherFriend();
		}

		// This is set even when getOtherFriend returns early for lack of a Facebook login; the tab
		// then counts as shown, with an empty list.
		nCurrentMenuNo = menuNo;
	}


	// Facebook上の招待可能なフレンドを取得する
	protected void getOtherFriend()
	{
		// Without a Facebook login nothing is requested and the list stays empty.
		if (!fbMng.isLogin) {
			return;
		}

		// Shows the loading indicator, which getFBFriendCallBack hides first thing.
		Singleton<LoadObject>.getInstance().showLoad();
		fbMng.getInvitableFriends(this.getFBFriendCallBack);
	}

	protected void getFBFriendCallBack(IGraphResult result)
	{
		Singleton<LoadObject>.getInstance().noShowLoad();

		FBInvitableUserList invitableList = null;

		// A cancel code from fbMng suppresses the connection error below.
		bool isCancel = this.fbMng.checkCancelErrorCode(result);

		try {
			// A null result or a non-empty error text shows message 48, unless the error was a
			// cancel.
			if ((result == null || (result != null && !String.IsNullOrEmpty(result.Error))) && !isCancel) {
				//facebookへの接続に失敗しました。通信環境がよい場所で再度お試しください。
				if (config.getPlatForm() == (int)Configure.E_PlatForm.ANDROID) {
					showErrorWin(48, -1);
				} else {
					showErrorWin(48, -1);
				}
				return;
			}

			// Parses the raw Graph response and builds one row per entry of its data list. A null
			// result or a missing data list raises NullReferenceException here, which is caught
			// and only logged.
			invitableList = JsonMapper.ToObject<FBInvitableUserList>(result.RawResult);
			List<FBUserData> listData = invitableList.data;

			this.createListItem(listData.ToArray());

		} catch (NullReferenceException e) {
			Debug.Log(e.ToString());
		}
	}

	protected void updatePageNum()
	{
	}



	// -----------------------------------------------------
	// フレンドアプリ
	// -----------------------------------------------------

	protected void sendAppRequest()
	{
		// An empty list returns at once, as does a list with no checked rows further down, so no
		// dialog opens in either case.
		if (this.listView.ListCount == 0) {
			return;
		}

		// チェックボックスの有無
		int max = listView.ListCount;
		List<ListItemBase> list = listView.ItemList;
		HelpListItem item = null;

		FBUserData userData = null;

		List<string> toFacebookList = new List<string>();

		for (int i = 0; i < max; i++) {
			item = list[i] as HelpListItem;
			if (!item.IsCheck) {
				continue;
			}

			userData = item.Data as FBUserData;
			toFacebookList.Add(userData.id);
		}

		// チェックされたリストがない場合
		if (toFacebookList.Count <= 0) {
			return;
		}

		// The loading indicator is hidden in sendAppRequestCallBack.
		Singleton<LoadObject>.getInstance().showLoad();

		// The title and message come from category 500, ids 22 and 23; sData is empty.
		FacebookAppRequestData data = new FacebookAppRequestData();
		data.sTo = toFacebookList.ToArray();
		data.sTitle = MessageData.getMessage(500, 22);
		data.sMessage = MessageData.getMessage(500, 23);
		data.sData = string.Empty;

		fbMng.appRequestFB(data, this.sendAppRequestCallBack);
	}


	protected void sendAppRequestCallBack(IAppRequestResult result)
	{
		// Checks the result in stages. An error_code below zero logs and returns. Then a null
		// result, or an error text not caused by a cancel, shows message 48. Then a cancel returns
		// silently. Only after all that are the recipient ids and the request id reported to the
		// server.
		List<SetShareInfoFBIdInfo> list = new List<SetShareInfoFBIdInfo>();
		SetShareInfoFBIdInfo info = null;
		ulong requestId = 0;

		bool isCancel = false;

		Singleton<LoadObject>.getInstance().noShowLoad();

		try {
			if (result != null)
			{
				// エラーコードのチェック
				object checkObj = result.ResultDictionary["error_code"];
				// If reading or casting error_code throws, the catch only logs it and the checks
				// below still run.
				var result_ec = (long)checkObj;
				// エラーコードが-1以下なら失敗しているためエラーで返す
				if (result_ec < 0)
				{
					DebugUtil.LogWarning("sendAppRequestCallBack error_code:" + result.ResultDictionary["error_code"]);
					return;
				}
			}
		} catch (Exception ex) {
			DebugUtil.LogWarning("sendFBFeedCallBack exception:" + ex.Message);
		}

		// エラーコードのチェック -3はダイアログの「X」ボタン、-2は「キャンセル」
		isCancel = fbMng.checkCancelErrorCode(result);

		if ((result == null || (result != null && !String.IsNullOrEmpty(result.Error))) && !isCancel) {
			//facebookへの接続に失敗しました。通信環境がよい場所で再度お試しください。
			if (config.getPlatForm() == (int)Configure.E_PlatForm.ANDROID) {
				showErrorWin(48, -1);
			} else {
				showErrorWin(48, -1);
			}
			return;
		}

		// A cancelled dialog sends nothing to the server.
		if (result.Cancelled || isCancel) {
			DebugUtil.Log("App Request Cancel");
			return;
		}

		foreach (string id in result.To) {
			info = new SetShareInfoFBIdInfo();
			info.facebook_id = id;
			list.Add(info);
		}

		// The Facebook request id arrives as text and must parse as a ulong; if it does not, the
		// recipients are not reported.
		if (!ulong.TryParse(result.RequestID, out requestId))
		{
			DebugUtil.LogError("ulong parse error!");
			return;
		}

		this.sendShareRequest(requestId, list.ToArray());
	}

	/// <summary>
	/// Builds createNum placeholder users that share the same id, name and picture; for example, 3
	/// gives three identical entries.
	/// </summary>
	protected List<FBUserData> createDebugFaceBookUserList(int createNum)
	{
		List<FBUserData> listData = new List<FBUserData>();

		for (int i = 0; i < createNum; i++) {
			FBUserData data = new FBUserData();
			data.id = "SAMPLE_INVITABLE_ID";
			data.name = "Sample User";
			data.picture = new FBUserData.Picture();
			data.picture.data = new FBUserData.PictData();
			data.picture.data.url = "https://profile.example/sample_user.jpg";
			data.picture.data.is_silhouette = false;
			listData.Add(data);
		}

		return listData;
	}

	//------------------------------------------------------------------------

	protected void onScroll()
	{
		prevArrowGo.SetActive(false);
		nextArrowGo.SetActive(false);
	}
	protected void onScrollTop()
	{
		// Only the Facebook tab shows arrows, and on page 1 the previous arrow stays hidden.
		if (nCurrentMenuNo != TAB_MENU_OTHER_FRIND) {
			return;
		}

		if (listView.CurrentPage > 1)
		{
			prevArrowGo.SetActive(true);
		}
	}
	protected void onScrollBottom()
	{
		if (nCurrentMenuNo != TAB_MENU_OTHER_FRIND) {
			return;
		}

		// The next arrow shows only when a later page exists; for example, page 2 of 3 shows it
		// and page 3 of 3 does not.
		if (listView.CurrentPage < listView.MaxPage)
		{
			nextArrowGo.SetActive(true);
		}
	}

	/// <summary>
	/// Only the tick image changes here; rows keep their own checked state.
	/// </summary>
	protected void setCheck(bool flg) {
		if (checkGo != null) {
			checkGo.SetActive(flg);
		}
	}
}
