/*
 * Shows the player's inbox of gifts and requests and lets them handle it row by row or all at
 * once. onOpen fetches the inbox. A row tap, or the OK button, first answers request rows by
 * sending an item back to the asking friend, then marks the inbox entries as received. bAllSend
 * tells the shared callbacks whether to act on the tapped row held in listItem or on every row
 * flagged for deletion. A non-zero nLifeCount routes a successful receive through reqCheckLife,
 * whose reply reports the new life to OnLifeRecovery. When the list empties, the window either
 * fetches the next batch or closes with EXIT_BY_ALL_RECEIVE.
 */
using System.Collections.Generic;
using UnityEngine;
using UDT;

// フレンド招待/アイテム受取/申請 ウィンドウ
public class InboxRequestWindow : WindowBase
{
    /// <summary>
    /// Where the window was opened from; it is copied into every Result this window closes with.
    /// </summary>
    public enum E_CallId
        {
        CALL_ID_FROM_TITLE,
            CALL_ID_CLICK_BTN,
            }

    //終了種別
    public const int		EXIT_BY_ALL_RECEIVE = 1;
    /// <summary>
    /// Subtracted from an unlock request's item_id to get the item sent back; for example, item_id
    /// 5003 gives 4003.
    /// </summary>
    private const uint SUPPORT_ID_SUB = 1000;

    public class Param
    {
        public E_CallId		eCallId;

        public Param(E_CallId id)
        {
            eCallId = id;
        }


    }

    /// <summary>
    /// Close result carrying a code (0 as set in makeContents, or EXIT_BY_ALL_RECEIVE) together
    /// with the call id from Param.
    /// </summary>
    public class Result : WindowBase.CloseResult
    {
        public E_CallId		eCallId;

        public Result(int code, E_CallId id)
        {
            this.code = code;
            eCallId = id;
        }

    }

    /// <summary>
    /// Last inbox reply. Each getInboxListReturnCallBack replaces it, and it becomes null when the
    /// reply is not a DataGetInboxList.
    /// </summary>
    private DataGetInboxList inboxList = new DataGetInboxList();

    private ScrollListView listView;
    private GameObject okBtnGo;

    private Param		 param;
	
	/// <summary>
	/// Row tapped last. The single-row path sends or receives for it, removes it on success, then
	/// clears it.
	/// </summary>
	private RequestListItem listItem;

	/// <summary>
	/// True for the OK-button path and false after a row tap; the shared server callbacks branch on
	/// it.
	/// </summary>
	private bool bAllSend = true;

	/// <summary>
	/// Total inbox count from the server, compared with listView.nListLimit to decide whether an
	/// emptied list is fetched again.
	/// </summary>
	private int nInboxNum;

	/// <summary>
	/// Number of life gifts in the current receive. When it is non-zero, the update callback calls
	/// reqCheckLife instead of removing rows itself.
	/// </summary>
	private int nLifeCount;

	/// <summary>Told the new life count after a life gift was received.</summary>
	public System.Action<int> OnLifeRecovery;

	private void callLifeRecover(int life)
	{
		if (OnLifeRecovery != null) {
			OnLifeRecovery(life);
		}
	}
	
    //起動直後の処理
    protected override GameObject makeContents(object param = null)
    {
        // A null or wrong-typed param leaves this.param null, and the Result below then throws, so
        // callers must pass a Param.
        this.param = param as Param;
		sys = AccessInstance<SystemInstance>.getComponent();

        GameObject contents = guiMng.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf012InboxRequestListWindow", null, "Contents");

        listView = contents.transform.Find("RequestList").GetComponent<ScrollListView>();
        // Row buttons report to listBtnClickCallBack, which handles one row at a time.
        listView.OnListBtnClick = listBtnClickCallBack;

        okBtnGo = contents.transform.Find("OkButton").gameObject;

        // Default close result, with code 0 and the caller's call id.
        closeResult = new Result(0, this.param.eCallId);

        return contents;
    }

    protected override void onOpen()
    {
        this.reqInboxList();
    }
    //ボタン押下通知
    protected override void buttonClickNotify(GameObject ClickGo, string name)
    {
        switch (name) {
            case ("OkButton"):
                this.requestAll();
                break;
        }
    }

	// ------------------------------------------------------------------
	// ErrorWindow

	private void showErrorWin(int nMessageId, int nRequestId)
	{
		MessageWindow.Param msgParam = new MessageWindow.Param(nMessageId);
		msgParam.nRequestId = nRequestId;

		winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, msgParam);
	}

	// ------------------------------------------------------------------
	// requestAll

	private void requestAll()
	{
		// Counts request rows and life gifts and keeps the life count for the callbacks. With any
		// request row, replies are sent first, and setInboxItemReturnCallBack then moves on to
		// reqReceiveAll; with none, the receive starts at once.
		int nRequestCount = 0;
		int nLife = 0;

		//送信数をカウント
		this.checkRequest(out nRequestCount, out nLife);

		nLifeCount = nLife;

		bAllSend = true;

		if (0 < nRequestCount) {
			this.reqSendAll();
		} else {
			this.reqReceiveAll();
		}
	}

	private void checkRequest(out int SendCnt, out int lifeCnt)
	{
		// Counts life and unlock requests into SendCnt and life gifts into lifeCnt; for example,
		// the rows request, gift, gift, other give 1 and 2.
		int max = listView.ListCount;
		int requestCnt = 0;
		int life = 0;
		if (max > 0) {
			List<ListItemBase> list = listView.ItemList;
			for (int i = 0; i < max; i++) {
				DataInboxList data = list[i].Data as DataInboxList;
				if (data.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_LIFE || data.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_UNLOCK) {
					requestCnt++;
				} else if (data.receive_type_id == ItemConstants.ITEM_TYPE_GIFT_LIFE) {
					life++;
				}
			}
		}
		SendCnt = requestCnt;
		lifeCnt = life;
	}

	// ------------------------------------------------------------------
	// listBtnClickCallBack

	private void listBtnClickCallBack(ListItemBase item, int code)
	{
		// Marks the single-row path and remembers the row so the callbacks can finish it.
		this.bAllSend = false;
		this.listItem = item as RequestListItem;

		DataInboxList data = item.Data as DataInboxList;
		// 召喚石の申請送信
		if (data.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_LIFE) {
			uint nTypeId = 200;
			uint nKindId = 14002;
			uint nSend15ItemId = ItemConstants.makeItemId(nTypeId, nKindId);
			this.reqSendSingle(data.user_id, nSend15ItemId);
		} else if (data.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_UNLOCK) {
			uint nSupportItemId = data.item_id - InboxRequestWindow.SUPPORT_ID_SUB;
			this.reqSendSingle(data.user_id, nSupportItemId);
		} else {
			this.reqReceiveSingle(data.receive_type_id, data.user_id, data.inbox_id);
		}
	}

	// ------------------------------------------------------------------
	// 受信ボックス情報一覧取得

	private void reqInboxList()
	{
		sys.ConnectMnger.reqGetInboxList(getInboxListReturnCallBack);
	}

	protected void getInboxListReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_GET_INBOX_LIST:
		{
			// A null reply is only logged, and the list stays as it was.
			this.inboxList = returnObj as DataGetInboxList;
			if (this.inboxList == null) 
			{
				DebugUtil.LogError("DataSetInboxItem is null");
				break;
			}

			int responseCode = inboxList.response_code;
			
			switch (responseCode)
			{
				// 正常終了
				case 0:

					// An inbox count of 0 closes the window at once with EXIT_BY_ALL_RECEIVE;
					// otherwise the rows replace the current list.
					nInboxNum = inboxList.inbox_num;
					if (nInboxNum > 0)
					{
						this.createListItem(inboxList.inbox_list.ToArray());
					}
					else
					{
						this.close(new Result(EXIT_BY_ALL_RECEIVE, param.eCallId));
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
	}


	// Netアイテム受取(単体)
	private void reqReceiveSingle(uint inboxTypeId, uint userId, uint inboxId)
	{
		// A single life gift sets nLifeCount to 1. It is refused with the life-over message when
		// it would push life past max_life, for example at life 5 with a max of 5.
		if (inboxTypeId == ItemConstants.ITEM_TYPE_GIFT_LIFE)
		{
			nLifeCount = 1;
			if (sys.UserInfo.max_life < (sys.UserInfo.life + 1))
			{
				this.showLifeOverMessage();
				return;
			}
		}

		UpdateInboxItemReceiveInfo[] data = new UpdateInboxItemReceiveInfo[1];
		
		data[0] = new UpdateInboxItemReceiveInfo();
		data[0].friend_user_id = userId;
		data[0].receive_inbox_id = inboxId;
		
		sys.ConnectMnger.reqUpdateInboxItem(data, updateInboxItemReturnCallBack);
	}

	//Netアイテム受取(一括)
	private void reqReceiveAll()
	{
		// Builds one receive entry per row and flags that row for deletion, except for life gifts
		// beyond the room left. lifeCnt counts the accepted gifts, and a gift is skipped when life
		// plus lifeCnt plus 1 exceeds the maximum. For example, life 3, max 5 and three gift rows
		// accept two gifts; the third stays unflagged and remains in the list.
		int max = listView.ListCount;

		int userLifeMax = sys.UserInfo.max_life;
		int userLife = sys.UserInfo.life;
		
		int beforeLife = 0;
		int lifeCnt = 0;
		
		if (max > 0)
		{
			var listData = new List<UpdateInboxItemReceiveInfo>();
			
			List<ListItemBase> list = listView.ItemList;
			
			UpdateInboxItemReceiveInfo data = null;

			for (var i = 0; i < max; i++)
			{
				DataInboxList inbox = list[i].Data as DataInboxList;
				if (inbox == null)
				{
					continue;
				}
				
				if (inbox.receive_type_id == ItemConstants.ITEM_TYPE_GIFT_LIFE)
				{
					beforeLife = userLife + lifeCnt + 1;
					if (beforeLife > userLifeMax)
					{
						continue;
					}
					lifeCnt++;
				}

				data = new UpdateInboxItemReceiveInfo();
				data.friend_user_id = inbox.user_id;
				data.receive_inbox_id = inbox.inbox_id;
				listData.Add(data);
				
				//送信の成否に拘らずアイテム情報を更新する
				list[i].IsDelete = true;
			}

			// When nothing could be sent and the life count from requestAll equals the row count,
			// the life-over message is shown; for example, life 5, max 5 and two gift rows give an
			// empty request.
			if (listData.Count > 0)
			{
				sys.ConnectMnger.reqUpdateInboxItem(listData.ToArray(), this.updateInboxItemReturnCallBack);
			}
			else
			{
				if (nLifeCount == max)
				{
					this.showLifeOverMessage();
				}
			}
		}
	}

	protected void updateInboxItemReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_UPDATE_INBOX_ITEM:
			DataUpdateInboxItem data = returnObj as DataUpdateInboxItem;
			if (data == null) 
			{
				DebugUtil.LogError("DataUpdateInboxItem is null");
				break;
			}

			int responseCode = data.response_code;
			// 正常終了
			if (responseCode == 0)
			{
				// When life gifts were received, success resets nLifeCount and refreshes life
				// through reqCheckLife, whose callback removes the rows instead. Otherwise rows
				// are removed here: the flagged ones on the OK path, or the tapped row after a
				// single tap.
				if (nLifeCount > 0 ) {
					nLifeCount = 0;
					this.reqCheckLife();
				} else if (this.bAllSend) {
					listView.removeItemOnDeleteFlg();
				
					if (listView.ListCount == 0)
					{
						// An empty list with more inbox entries than nListLimit (for example 30
						// against 20) is fetched again; otherwise the window closes as all
						// received.
						if (nInboxNum > listView.nListLimit)
						{
							this.reqInboxList();
						}
						else
						{
							this.close(new Result(EXIT_BY_ALL_RECEIVE, param.eCallId));
						}
					}
				} else {
					if (listItem != null) {
						listView.removeItem(listItem);
						listItem = null;
					}
					if (listView.ListCount == 0) {
						if (nInboxNum > listView.nListLimit)
						{
							this.reqInboxList();
						}
						else
						{
							this.close(new Result(EXIT_BY_ALL_RECEIVE, param.eCallId));
						}
					}
				}
			}
			// ライフ回復状態チェック
			else if (responseCode == MessageData.getErroCode(39))
			{
				// Shown when the response code equals the error code of message 39; any other
				// failure shows message 23.
				this.showErrorWin(39, nRequestID);
			}
			else
			{
                this.showErrorWin(23, nRequestID);
			}

			break;
		}
	}
	
	// Netアイテム送信(単体)
	private void reqSendSingle(uint userId, uint itemId)
	{
		// Sends one item to one friend. The reply goes to setInboxItemReturnCallBack, which then
		// receives the tapped row.
		SetInboxItemSendInfo[] data = new SetInboxItemSendInfo[1];
		
		data[0] = new SetInboxItemSendInfo();
		data[0].send_friend_id = userId;
		data[0].send_item_id = itemId;
		
		sys.ConnectMnger.reqSetInboxItem(data, this.setInboxItemReturnCallBack);
	}

	// Netアイテム送信(一括)
	private void reqSendAll()
	{
		// Adds one reply per life or unlock request row, using the same item ids as
		// listBtnClickCallBack. Other rows are not sent here; reqReceiveAll receives them
		// afterwards.
		int max = listView.ListCount;
		if (max > 0)
		{
			var listData = new List<SetInboxItemSendInfo>();
			
			List<ListItemBase>	list = listView.ItemList;

			for (var i = 0; i < max; i++)
			{
				SetInboxItemSendInfo data = new SetInboxItemSendInfo();
				DataInboxList inbox = list[i].Data as DataInboxList;
				if (inbox == null)
				{
					continue;
				}
				
				//召喚石・サポートの申請に対する返信
				if (inbox.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_LIFE || inbox.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_UNLOCK)
				{
					uint sendItemId = 0;
					//サポートの申請に対する返信
					if(inbox.receive_type_id == ItemConstants.ITEM_TYPE_REQUEST_UNLOCK)
					{
						sendItemId = inbox.item_id - InboxRequestWindow.SUPPORT_ID_SUB;
					}
					else
					{
						uint nTypeId = 200;
						uint nKindId = 14002;
						sendItemId = ItemConstants.makeItemId(nTypeId, nKindId);
					}
					
					data.send_friend_id = inbox.user_id;
					data.send_item_id = sendItemId;
					listData.Add(data);
				}
			}
			sys.ConnectMnger.reqSetInboxItem(listData.ToArray(), this.setInboxItemReturnCallBack);
		}
	}

	protected void setInboxItemReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
		case (int)ConnectMng.Request.J_REQUEST_SET_INBOX_ITEM:
			DataSetInboxItem data = returnObj as DataSetInboxItem;
			if (data == null)
			{
				DebugUtil.LogError("DataSetInboxItem is null");
				break;
			}

			int responseCode = data.response_code;

			switch (responseCode)
			{
				// 正常終了
				case 0:
					
					// After the replies succeed, the OK path goes on to receive all rows and the
					// tap path receives the tapped row, so a request row is received only after
					// its reply was sent.
					if (bAllSend)
					{
						this.reqReceiveAll();
					}
					else
					{
						if (listItem != null)
						{
							DataInboxList info = listItem.Data as DataInboxList;
							this.reqReceiveSingle(info.receive_type_id, info.user_id, info.inbox_id);
						}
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

	private void reqCheckLife()
	{
		sys.ConnectMnger.reqCheckLife(this.checkLifeReturnCallBack);
	}

	protected void checkLifeReturnCallBack(int nRequestID, object returnObj = null)
	{
		switch (nRequestID) {
			
		case (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE:
			
			DataCheckLife data = returnObj as DataCheckLife;
			if (data == null) {
				DebugUtil.LogError("DataCheckLife is null");
				break;
			}

			int retCode = data.response_code;
			switch (retCode) {
				// 正常終了
			case 0:
				// Passes the server's life count to OnLifeRecovery before any rows are removed,
				// then applies the same removal and refetch-or-close steps as
				// updateInboxItemReturnCallBack.
				this.callLifeRecover(data.life_num);
				if (bAllSend) {
					listView.removeItemOnDeleteFlg();
					
					if (listView.ListCount == 0) {
						if (nInboxNum > listView.nListLimit)
						{
							this.reqInboxList();
						}
						else
						{
							this.close(new Result(EXIT_BY_ALL_RECEIVE, param.eCallId));
						}
					}
				} else {
					if (listItem != null) {
						listView.removeItem(listItem);
						listItem = null;
					}
					if (listView.ListCount == 0) {
						if (nInboxNum > listView.nListLimit)
						{
							this.reqInboxList();
						}
						else
						{
							this.close(new Result(EXIT_BY_ALL_RECEIVE, param.eCallId));
						}
					}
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


	//------------------------------------------------------------------

	protected void createListItem(DataInboxList[] inbox_list)
	{
		// Replaces all rows and shows the OK button only when rows exist.
		listView.clearItemList();
		listView.createListItem<RequestListItem>("UI/Common/03_Select/KN_03PrfRequestListItem", inbox_list);
		if (listView.ListCount > 0)
		{
            okBtnGo.SetActive(true);
		}
		else
		{
            okBtnGo.SetActive(false);
		}
	}

	//------------------------------------------------------------------

	protected void showLifeOverMessage()
	{
		// Opens message window 1, which is used wherever receiving a life gift would pass
		// max_life.
		MessageWindow.Param data = new MessageWindow.Param(1);
		winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, data);
	}

}
