/*
 * Creates popup windows by type, keeps a list of the open ones, and records every window it
 * creates, with its parameter, in a history list. When a window closes, onCloseWindow picks the
 * next step from the window's runtime type and its close result: it may open a follow-up window,
 * reopen an earlier window from history with its original parameter, or start an item order
 * request. It then drops the closed window from the open list, runs the registered close
 * callbacks, and clears the history once nothing is open and no request is pending. The purchase
 * fields are filled when a buy check window closes with OK, and endRequest reads them later.
 * initManager must run before any other call because it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//ウィンドウ管理クラス
public class WindowManager : Singleton<WindowManager>, ISingleTon {
	/// <summary>
	/// Set only by initManager; used to reach user info (life, stored values, stage items) and the
	/// connection manager.
	/// </summary>
	private SystemInstance sys;

	//生成済みのウィンドウ
	private List<WindowBase> windowList;

	//外部から単発で設定出来るコールバック
	private List<OnCloseWindowDelegate> callBackList; //ハンドラリストのリスト
	
	//クローズ時に生成するウィンドウを記録しておく
	private List<WindowHistory> windowCallList;

	//通信発行ID
	private int nRequestID;
	//通信購入種別
	private int nBuyItemType;
	//通信購入ID
	private uint nBuyItemId;
	//通信購入数
	private int nBuyItemAmount;
	//リクエスト中フラグ
	private bool bRequest;

	/// <summary>
	/// When set, closing the no-life window by back or please, or closing a bought-item window for
	/// a non-RC item, retries the start-level request instead of reopening the start window. It can
	/// only be set from outside, through NoLifeError.
	/// </summary>
	private bool bNoLifeError;

	// フラッシュテクスチャをリセット用
	private MonoBehaviour[] pausingMonoBehaviours;

    // フラッシュテクスチャをリセットしないゲームオブジェクト用
    public GameObject[] ignoreGameObjects;

	/// <summary>
	/// Does nothing, so every list stays null until initManager runs.
	/// </summary>
	public WindowManager(){
	}

	/// <summary>
	/// Write-only; only onCloseWindow reads the value.
	/// </summary>
	public bool NoLifeError {
		set {
			bNoLifeError = value;
		}
	}

	//マネージャの初期化
	public void initManager( SystemInstance sys){
		this.sys = sys;
		// Calling this again replaces all three lists without destroying the windows already
		// listed.
		windowList = new List<WindowBase>();
		callBackList = new List<OnCloseWindowDelegate>();
		windowCallList = new List<WindowHistory>();
	}

	/// <summary>
	/// Nothing to set up here; the real setup needs a SystemInstance and happens in initManager.
	/// </summary>
	public override void init(){}
	
	public void setCallBack( OnCloseWindowDelegate del ){
		// Contains uses delegate equality, so registering the same method on the same target twice
		// adds it once.
		if( !callBackList.Contains(del))
			callBackList.Add(del);
	}
	public  void removeCallBack(OnCloseWindowDelegate del ){
		if( callBackList.Contains(del))
			callBackList.Remove(del);
	}
	public void clearCallBack(){
		// Removes every registered close callback at once.
		callBackList.Clear();
	}

	/// <summary>
	/// Force-destroys each listed window, then clears both lists, so later back-navigation finds no
	/// history to reopen.
	/// </summary>
	public void destroyAllWindow(){
		for( int i=0;i<windowList.Count;i++){
			windowList[i].forceDestroy();
		}
		windowList.Clear();
		windowCallList.Clear();
	}

	//現在の表示リストの数
	public int windowCount(){
		// Same value as getWindowCount.
		return windowList.Count;
	}
	
	//ウィンドウを開いているときは通信はしないのでリクエスト設定のみ行う
	public void setRequestFlg( bool bRequest ){
		// While this flag is true, closing the last window does not clear the history (see the end
		// of onCloseWindow).
		this.bRequest = bRequest;
	}

	/// <summary>
	/// The value is stored as an int in WindowBase.Type and in history entries, so reordering
	/// members changes those stored ints.
	/// </summary>
	public enum E_WindowType{
		MESSAGE_WINDOW = 0,			//メッセージ表示ウィンドウ
		CONFIG_WINDOW,				//設定ウィンドウ
		BUY_ITEM_WINDOW,			//アイテム購入ウィンドウ
		CHARGE_WINDOW,				//チャージウィンドウ
		NO_LIFE_WINDOW,				//ライフ無しウィンドウ
		BOUGHT_WINDOW,				//購入完了ウィンドウ
		BUY_CHECK_WINDOW,			//購入確認
		FAIL_WINDOW,				//失敗決着ウィンドウ
		CHECK_FAIL_WINDOW,			//失敗選択ウィンドウ
		GIVEUP_WINDOW,				//アイテム使用ウィンドウ
		RESULT_WINDOW,				//リザルトウィンドウ
		FRIEND_RANKING_WINDOW,		//フレンドランキングウィンドウ
		START_WINDOW,				//スタート画面
		STAGE_CLEAR_WINDOW,			//ステージ解禁画面
		UNLOCK_WINDOW,				//UNLOCK画面
		COMING_SOON_WINDOW,			//Coming soon画面
		LIFE_FULL_WINDOW,			//ライフ満タンウィンドウ
		LIFE_SMALL_WINDOW,			//ライフ少ないウィンドウ
		LIFE_NO_WINDOW,				//ライフないウィンドウ
		CHECK_PAY_WINDOW,			//購入できないウィンドウ
		ITEM_UNLOCK_WINDOW,			//アイテム解放ウィンドウ
		TITLE_CONFIG_WINDOW,		//タイトル設定ウィンドウ
		FAQ_WINDOW,					//FAQ
		FB_LOGIN_WINDOW,			//Facebookログイン画面
		FB_CONNECT_WINDOW,			//Facebook接続画面
		BREAK_DOWN_WINDOW,			//ブレイクダウンウィンドウ
		MAINTENANCE_WINDOW,			// メンテナンスウィンドウ
        UPDATE_WINDOW,              // アプリバージョンアップ
		DAILY_BONUS_WINDOW,			// デイリーボーナスウィンドウ
		DAILY_RESULT_WINDOW,		// デイリーボーナスリザルトウィンドウ
		INBOX_REQUEST_WINDOW,		// インボックスリクエストウィンドウ
		INBOX_HELP_WINDOW,			// インボックスヘルプウィンドウ
		EPISODE_WINDOW,				// エピソード画面
		INFO_WINDOW,				// お知らせ詳細
		INFO_LIST_WINDOW,			// お知らせ一覧
		DBG_PIECE_WINDOW,			// DEBUG ピース設定画面
		DBG_SQUARE_WINDOW,			// DEBUG 配置設定画面
		DBG_GMK_WINDOW,				// DEBUG ギミック設定画面
		DBG_EDIT_PIECEOP_WINDOW,	// DEBUG ピース操作設定画面
		DBG_NUM_WINDOW,				// DEBUG 数値サンプル画面
		ACHIEVEMENT_WINDOW,			//アチーブメント
		EVENT_CHRISTMAS_WINDOW,		// クリスマスイベントウィンドウ
		/// <summary>
		/// Sentinel; generateWindow has no case for it.
		/// </summary>
		MAX,						// マックス↑
	};



	//ウィンドウを生成する
	public WindowBase generateWindow(E_WindowType type,object param, bool bAnim=true ){
		WindowBase w = null;
		// The GameObject is created before the type is known and is destroyed below if no
		// component was added.
		GameObject go = new GameObject();
		string str = string.Empty;
		// Each case records the component's full type name and adds that component. NO_LIFE_WINDOW
		// and MAX have no case, so they leave w null and reach the error branch.
		switch( type ){
		case E_WindowType.MESSAGE_WINDOW:
			str = typeof(MessageWindow).FullName;
			w = go.AddComponent<MessageWindow>();
			break;
		case E_WindowType.CONFIG_WINDOW:
			str = typeof(ConfigWindow).FullName;
			w = go.AddComponent<ConfigWindow>();
			break;
		case E_WindowType.BUY_ITEM_WINDOW:
			str = typeof(BuyItemWindow).FullName;
			w = go.AddComponent<BuyItemWindow>();
			break;	
		case E_WindowType.CHARGE_WINDOW:
			str = typeof(ChargeWindow).FullName;
			w = go.AddComponent<ChargeWindow>();
			break;	
		case E_WindowType.BREAK_DOWN_WINDOW:
			str = typeof(BreakdownWindow).FullName;
			w = go.AddComponent<BreakdownWindow>();
			break;			
		case E_WindowType.MAINTENANCE_WINDOW:
			str = typeof(MaintenanceWindow).FullName;
			w = go.AddComponent<MaintenanceWindow>();
			break;
        case E_WindowType.UPDATE_WINDOW:
            str = typeof(UpdateWindow).FullName;
            w = go.AddComponent<UpdateWindow>();
            break;
		case E_WindowType.BOUGHT_WINDOW:
			str = typeof(BoughtItemWindow).FullName;
			w = go.AddComponent<BoughtItemWindow>();
			break;	
		case E_WindowType.BUY_CHECK_WINDOW:
			str = typeof(BuyCheckWindow).FullName;
			w = go.AddComponent<BuyCheckWindow>();
			break;	
		case E_WindowType.FAIL_WINDOW:
			str = typeof(FailWindow).FullName;
			w = go.AddComponent<FailWindow>();
			break;	
		case E_WindowType.CHECK_FAIL_WINDOW:
			str = typeof(CheckFailWindow).FullName;
			w = go.AddComponent<CheckFailWindow>();
			break;	
		case E_WindowType.GIVEUP_WINDOW:
			str = typeof(GiveupWindow).FullName;
			w = go.AddComponent<GiveupWindow>();
			break;	
		case E_WindowType.RESULT_WINDOW:
			str = typeof(ResultWindow).FullName;
			w = go.AddComponent<ResultWindow>();
			break;	
		case E_WindowType.FRIEND_RANKING_WINDOW:
			str = typeof(FriendRankingWindow).FullName;
			w = go.AddComponent<FriendRankingWindow>();
			break;	
		case E_WindowType.START_WINDOW:
			str = typeof(StartWindow).FullName;
			w = go.AddComponent<StartWindow>();
			break;	
		case E_WindowType.STAGE_CLEAR_WINDOW:
			str = typeof(StageClearWindow).FullName;
			w = go.AddComponent<StageClearWindow>();
			break;	
		case E_WindowType.UNLOCK_WINDOW:
			str = typeof(UnLockWindow).FullName;
			w = go.AddComponent<UnLockWindow>();
			break;	
		case E_WindowType.COMING_SOON_WINDOW:
			str = typeof(CmgSnWindow).FullName;
			w = go.AddComponent<CmgSnWindow>();
			break;	
		case E_WindowType.LIFE_FULL_WINDOW:
			str = typeof(LifeFullWindow).FullName;
			w = go.AddComponent<LifeFullWindow>();
			break;	
		case E_WindowType.LIFE_SMALL_WINDOW:
			str = typeof(LifeSmallWindow).FullName;
			w = go.AddComponent<LifeSmallWindow>();
			break;	
		case E_WindowType.LIFE_NO_WINDOW:
			str = typeof(LifeNoWindow).FullName;
			w = go.AddComponent<LifeNoWindow>();
			break;	
		case E_WindowType.CHECK_PAY_WINDOW:
			str = typeof(CheckPayWindow).FullName;
			w = go.AddComponent<CheckPayWindow>();
			break;	
		case E_WindowType.ITEM_UNLOCK_WINDOW:
			str = typeof(ItemUnlockWindow).FullName;
			w = go.AddComponent<ItemUnlockWindow>();
			break;	
		case E_WindowType.TITLE_CONFIG_WINDOW:
			str = typeof(TitleConfigWindow).FullName;
			w = go.AddComponent<TitleConfigWindow>();
			break;
		case E_WindowType.FAQ_WINDOW:
			str = typeof(FAQWindow).FullName;
			w = go.AddComponent<FAQWindow>();
			break;
		case E_WindowType.FB_LOGIN_WINDOW:
			str = typeof(FBLoginWindow).FullName;
			w = go.AddComponent<FBLoginWindow>();
			break;	
		case E_WindowType.FB_CONNECT_WINDOW:
			str = typeof(FBConnectWindow).FullName;
			w = go.AddComponent<FBConnectWindow>();
			break;	
		case E_WindowType.DAILY_BONUS_WINDOW:
			str = typeof(DailyBonusWindow).FullName;
			w = go.AddComponent<DailyBonusWindow>();
			break;	
		case E_WindowType.DAILY_RESULT_WINDOW:
			str = typeof(DailyResultWindow).FullName;
			w = go.AddComponent<DailyResultWindow>();
			break;	
		case E_WindowType.INBOX_REQUEST_WINDOW:
			str = typeof(InboxRequestWindow).FullName;
			w = go.AddComponent<InboxRequestWindow>();
			break;	
		case E_WindowType.INBOX_HELP_WINDOW:
			str = typeof(InboxHelpWindow).FullName;
			w = go.AddComponent<InboxHelpWindow>();
			break;	
		case E_WindowType.EPISODE_WINDOW:
			str = typeof(EpisodeWindow).FullName;
			w = go.AddComponent<EpisodeWindow>();
			break;
		case E_WindowType.INFO_LIST_WINDOW:
			str = typeof(InfoListWindow).FullName;
			w = go.AddComponent<InfoListWindow>();
			break;
		case E_WindowType.INFO_WINDOW:
			str = typeof(InfoWindow).FullName;
			w = go.AddComponent<InfoWindow>();
			break;
		// デバッグ用のウィンドウ
		case E_WindowType.DBG_PIECE_WINDOW:
			str = typeof(DebugPieceSelectWindow).FullName;
			w = go.AddComponent<DebugPieceSelectWindow>();
			break;	
		case E_WindowType.DBG_SQUARE_WINDOW:
			str = typeof(DebugSquareSelectWindow).FullName;
			w = go.AddComponent<DebugSquareSelectWindow>();
			break;	
		case E_WindowType.DBG_GMK_WINDOW:
			str = typeof(DebugGimmickSelectWindow).FullName;
			w = go.AddComponent<DebugGimmickSelectWindow>();
			break;	
		case E_WindowType.DBG_EDIT_PIECEOP_WINDOW:
			str = typeof(DebugEditPieceOpWindow).FullName;
			w = go.AddComponent<DebugEditPieceOpWindow>();
			break;	
		case E_WindowType.DBG_NUM_WINDOW:
			str = typeof(DebugNumberWindow).FullName;
			w = go.AddComponent<DebugNumberWindow>();
			break;	
		case E_WindowType.ACHIEVEMENT_WINDOW:
			str = typeof(AchievementWindow).FullName;
			w = go.AddComponent<AchievementWindow>();
			break;	
		case E_WindowType.EVENT_CHRISTMAS_WINDOW:
			str = typeof(EventChristmasWindow).FullName;
			w = go.AddComponent<EventChristmasWindow>();
			break;
		}

		// メッセージウインドウでアクセストークンの有効性を確認する
		if ( type == WindowManager.E_WindowType.MESSAGE_WINDOW )
		{
			// A param that is null or not a MessageWindow.Param skips the id check and logs out of
			// Facebook at once.
			MessageWindow.Param msgParam = param as MessageWindow.Param;
			if( msgParam != null ){

				// For these four message ids the access token is checked asynchronously. The
				// window is still created right away, and the callback logs out later only if
				// access was not granted.
				if( msgParam.nMsgId == 47 ||
				    msgParam.nMsgId == 46 ||
				    msgParam.nMsgId == 48 ||
				    msgParam.nMsgId == 49 )
				{
					FacebookManager.getInstance().validateAccessToken( (bool grant) => {
						if( !grant )
						{
							FacebookManager.getInstance().logoutFB();
						}
					});
				}
			}else
			{
				FacebookManager.getInstance().logoutFB();
			}
		}


		// ウインドウタイプ(TYPE)を含むゲームオブジェクトを作成する

		if( w != null ){
			// Reached only when a component was added.
			DebugUtil.Log( "generateWindow type is {0}\\n",type);
			// The GameObject is named after the component's full type name, and the same string
			// goes to initialize.
			go.name = str;
			w.initialize(str,param,bAnim);
			// Stored as an int so isOpenWindow can compare it with the enum.
			w.Type = (int)type;
			//クローズ時に呼び出されるコールバックをセットしておく
			w.OnClose = onCloseWindow;

			// Appended last, so getLastWindow returns the newest window.
			windowList.Add(w);

			// Each successful creation adds an entry, including windows reopened from history, so
			// the history keeps growing until it is cleared or trimmed.
			WindowHistory history = new WindowHistory ();
			history.eType = type;
			history.param = param;
			windowCallList.Add (history);
		}else{
			// Unknown type: the empty object is destroyed, the error is logged, execution pauses,
			// and null is returned.
			GameObject.Destroy(go);
			DebugUtil.LogError("UnKnown Window Type");
			DebugUtil.Break();
			return null;
		}


		// The returned window is also in windowList and in the history.
		return w;
	}

	//ウィンドウが閉じたときに呼び出される関数
	void onCloseWindow( WindowBase window, WindowBase.CloseResult result ){
		// Matches exact runtime types, so a subclass of a listed window takes none of these
		// branches. Follow-up windows are created here while the closing window is still in
		// windowList; it is removed only afterwards.
		Type type = window.GetType();
		if (type == typeof (LifeNoWindow)) {
			// Buying life: if charging is not supported, message 45 is shown. Otherwise the buy
			// window opens for the LIFE item, with store info taken from stage_item at the LIFE
			// index.
			if (result.code == LifeNoWindow.EXIT_BY_BUY) {
				if( !IABManager.ChargeSupport ){
					MessageWindow.Param param = new MessageWindow.Param(45);
					generateWindow(E_WindowType.MESSAGE_WINDOW,param);
				}else{
					BuyItemWindow.Param buyParam = new BuyItemWindow.Param();
					buyParam.nClientItemId = (int)ItemConstants.Item.LIFE;
					buyParam.dataInfo = sys.UserInfo.stage_item[buyParam.nClientItemId].storeItemInfo;
					generateWindow(E_WindowType.BUY_ITEM_WINDOW,buyParam);
				}
			}else if (result.code == (int)WindowBase.CloseResult.STATE.E_STATE_BACK ||
				result.code == LifeNoWindow.EXIT_BY_PLEASE ) {
				// After back or please, bNoLifeError takes priority over reopening the newest
				// start window with its original param.
				if( bNoLifeError ){
					
					sys.ConnectMnger.retryConnect((int)ConnectMng.Request.J_REQUEST_GET_START_LEVEL);
				}else if( isOpenWindowPast(E_WindowType.START_WINDOW) ){
					WindowHistory history = getLatestHistoryOfWindow(E_WindowType.START_WINDOW);
					
					if( history != null ){
						generateWindow(history.eType,history.param);
					}
				}
			}
		} else if (type == typeof (LifeSmallWindow)) {
			// Same buy path as the no-life window; any other close code opens nothing here.
			if (result.code == LifeSmallWindow.EXIT_BY_BUY) {
				if( !IABManager.ChargeSupport ){
					MessageWindow.Param param = new MessageWindow.Param(45);
					generateWindow(E_WindowType.MESSAGE_WINDOW,param);
				}else{
					BuyItemWindow.Param buyParam = new BuyItemWindow.Param();
					buyParam.nClientItemId = (int)ItemConstants.Item.LIFE;
					buyParam.dataInfo = sys.UserInfo.stage_item[buyParam.nClientItemId].storeItemInfo;
					generateWindow(E_WindowType.BUY_ITEM_WINDOW,buyParam);
				}
			}
		}else if (type == typeof (BuyItemWindow)) {
			BuyItemWindow bw = window as BuyItemWindow;
			if( result.code == BuyItemWindow.EXIT_BY_BUY ){
				// Compares the combined paid and free stored values with the buy number. For
				// example, 3 paid + 2 free = 5 < 6 opens the charge window; with 6 or more, a buy
				// check window opens carrying the item type, amount and id.
				if( sys.UserInfo.storedPaidRcValue + sys.UserInfo.storedFreeRcValue < bw.getBuyNum() ){
					generateWindow(E_WindowType.CHARGE_WINDOW,null);
				}else{
					BuyItemWindow w = window as BuyItemWindow;
					BuyCheckWindow.Param param = new BuyCheckWindow.Param();
					param.nItemType = w.getItemType();
					param.nAmount 	= (int)w.getBuyNum();
					param.nItemId 	= (uint)w.getItemId();
					this.generateWindow(E_WindowType.BUY_CHECK_WINDOW,param);
					
				}
			} else if (result.code == (int)WindowBase.CloseResult.STATE.E_STATE_BACK ||
				result.code == BuyItemWindow.EXIT_RESTORE_FAILE ) {
				// A life purchase goes back to the newest no-life window, or else to the newest
				// life-small window. A DRAW_FIVE purchase goes back to the newest check-fail
				// window. Other item types reopen nothing.
				if( bw.getItemType() == (int)ItemConstants.Item.LIFE ){
					if( isOpenWindowPast (E_WindowType.LIFE_NO_WINDOW) ){
						WindowHistory history = getLatestHistoryOfWindow(E_WindowType.LIFE_NO_WINDOW);
						
						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}else if( isOpenWindowPast (E_WindowType.LIFE_SMALL_WINDOW) ){
						WindowHistory history = getLatestHistoryOfWindow(E_WindowType.LIFE_SMALL_WINDOW);
						
						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}
				}else if( bw.getItemType() == (int)ItemConstants.Item.DRAW_FIVE ) {	
					if( isOpenWindowPast (E_WindowType.CHECK_FAIL_WINDOW) ){
						WindowHistory history = getLatestHistoryOfWindow(E_WindowType.CHECK_FAIL_WINDOW);
						
						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}
				}
			}
		}else if (type == typeof (ChargeWindow)) {
			// On buy, the charge window's own parameter goes straight to the buy check window. Any
			// other close reopens the newest buy item window, if one is in history.
			if( result.code == ChargeWindow.EXIT_BY_BUY ){
				ChargeWindow bw = window as ChargeWindow;
				generateWindow(E_WindowType.BUY_CHECK_WINDOW,bw.getParameter());
			}else{
				if( isOpenWindowPast (E_WindowType.BUY_ITEM_WINDOW) ){
					WindowHistory history = getLatestHistoryOfWindow(E_WindowType.BUY_ITEM_WINDOW);
					
					if( history != null ){
						generateWindow(history.eType,history.param);
					}
				}
			}
		}else if (type == typeof (BuyCheckWindow)) {
			if( result.code == BuyCheckWindow.EXIT_BY_OK ){
				BuyCheckWindow.Result resChk = result as BuyCheckWindow.Result;
				// These fields hold the pending purchase until endRequest reads them after the
				// order reply.
				nBuyItemType 	= resChk.sendParam.nItemType;
				nBuyItemId		= resChk.sendParam.nItemId;
				nBuyItemAmount	= resChk.sendParam.nAmount;
				//有料ライフを買う場合
				if( resChk != null ){
					// An RC purchase is added to the local paid value, and the bought window opens
					// without any request.
					if( nBuyItemType == (int)ItemConstants.ITEM_ID_RC){
						sys.UserInfo.storedPaidRcValue += (uint)nBuyItemAmount;
						BoughtItemWindow ww = generateWindow(E_WindowType.BOUGHT_WINDOW,null) as BoughtItemWindow;
						ww.setupItemType(nBuyItemType,nBuyItemId);
					}else if ( nBuyItemType == (int)ItemConstants.Item.LIFE ){
						//ライフが最大値の場合、メッセージ表示して終わり
						if( sys.UserInfo.life >= sys.UserInfo.max_life ){
							MessageWindow.Param param = new MessageWindow.Param(44);
							generateWindow(E_WindowType.MESSAGE_WINDOW,param);
						}else{
							setRequest(12);
						}
					}else{
						// Every other item type sends the order request with id 12.
						setRequest(12);
					}
				}
			}else if( result.code == BuyCheckWindow.EXIT_BY_CANCEL || 
			          result.code == BuyCheckWindow.EXIT_BY_NO || 
			          result.code == BuyCheckWindow.EXIT_BY_PENDING ) {
				// getLastHistory returns the entry before the last one. If no window was created
				// after this buy check window, the last entry is the buy check window itself, so
				// for history [BuyItem, BuyCheck] the buy item window reopens with its param. A
				// BREAK_DOWN entry sends the user to the newest charge window instead.
				WindowHistory history = getLastHistory();
				if( history == null ){
				}else if( history.eType == E_WindowType.BREAK_DOWN_WINDOW ){
					WindowHistory chargeHistory = getLatestHistoryOfWindow(E_WindowType.CHARGE_WINDOW);

					if( chargeHistory != null ){
						generateWindow(chargeHistory.eType,chargeHistory.param);
					}
				}else{
					generateWindow(history.eType,history.param);
				}
			} else if (result.code == (int)BuyCheckWindow.Result.STATE.E_STATE_FACEBOOK) {
				// Message 43, when closed, reopens the newest buy item window.
				MessageWindow.Param param = new MessageWindow.Param(43);
				generateWindow(E_WindowType.MESSAGE_WINDOW,param);
			}
		}else if (type == typeof (BoughtItemWindow)) {
			
			// Only close and timeout results are handled. RC goes back to the buy item window;
			// otherwise bNoLifeError retries the start-level request; otherwise a LIFE item
			// reopens the start window.
			if( result.code == (int)BoughtItemWindow.CloseResult.STATE.E_STATE_CLOSE ||
			    result.code == (int)BoughtItemWindow.CloseResult.STATE.E_STATE_TIMEOUT ){
				BoughtItemWindow bw = window as BoughtItemWindow;
				if( bw.getIemType() == (int)ItemConstants.ITEM_ID_RC ){
					//購入画面へ
					if( isOpenWindowPast (E_WindowType.BUY_ITEM_WINDOW) ){
						WindowHistory history = getLatestHistoryOfWindow(E_WindowType.BUY_ITEM_WINDOW);
						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}
				}else if( bNoLifeError ){
					sys.ConnectMnger.retryConnect((int)ConnectMng.Request.J_REQUEST_GET_START_LEVEL);
				}else if( bw.getIemType() == (int)ItemConstants.Item.LIFE ){
					if( isOpenWindowPast (E_WindowType.START_WINDOW) ){
						WindowHistory history = getLatestHistoryOfWindow(E_WindowType.START_WINDOW);
						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}
				}

			}
		}else if (type == typeof (MessageWindow)) {
			// A result that is not a MessageWindow.Result skips every step below, including the
			// history trim.
			MessageWindow.Result msgWin = result as MessageWindow.Result;
			if( msgWin != null ){
				if( msgWin.sendParam.nMsgId == 43 ){
					WindowHistory history = getLatestHistoryOfWindow(E_WindowType.BUY_ITEM_WINDOW);
					
					if( history != null ){
						generateWindow(history.eType,history.param);
					}
				}else if( msgWin.sendParam.nMsgId == 44 ){
					WindowHistory history = null;
					if( isOpenWindowPast (E_WindowType.START_WINDOW) ){

						history = getLatestHistoryOfWindow(E_WindowType.START_WINDOW);

						if( history != null ){
							generateWindow(history.eType,history.param);
						}
					}
				}else if( msgWin.sendParam.nMsgId == 27 || 
				         msgWin.sendParam.nMsgId == 47 || 
				         msgWin.sendParam.nMsgId == 46 ){
					// Close code 1 opens the Facebook login window; code 2 only closes.
					if( result.code == 1 ){
						generateWindow(E_WindowType.FB_LOGIN_WINDOW,null);
					}else if( result.code == 2 ){
						//閉じる
					}
				}else if( msgWin.sendParam.nMsgId == 45 ){
					// The types are tried in array order, and the first one found in history is
					// reopened. If both LIFE_SMALL and CHECK_PAY are in history, LIFE_SMALL wins
					// no matter which was opened more recently.
					E_WindowType[] types = {E_WindowType.LIFE_NO_WINDOW,E_WindowType.LIFE_SMALL_WINDOW,E_WindowType.CHECK_FAIL_WINDOW,E_WindowType.CHECK_PAY_WINDOW};
					foreach( E_WindowType eType in types ){
						if( isOpenWindowPast (eType) ){
							WindowHistory history = getLatestHistoryOfWindow(eType);
							
							if( history != null ){
								generateWindow(history.eType,history.param);
								break;
							}
						}
					}
				}
			

    

				//近場にリクエストしたウィンドウにコールバックを返す処理をおこなったので、配列から最後の要素を削る処理がいる
				int num = windowCallList.Count - 1;
				
				// Removes the last history entry only when at least two entries exist. With a
				// count of 3, index 2 is removed. If a window was reopened above, its new entry is
				// the one removed.
				if( num > 0 ){
					windowCallList.RemoveAt(num);
				}
			}
			
		}else if (type == typeof (ConfigWindow)) {
			// とりあえずアカウントのトークンを即時チェック
			ConfigWindow cfWin = window as ConfigWindow;


			// Only when the config window asks for token validation, the close code is not 1 and
			// the user is logged in. On a denied token the user is logged out and message 48 is
			// shown from the async callback.
			if( cfWin.AccessTokenValidation ) {


				// トークンの有効性を確認(コールバックで監視
				if( result.code != 1 ) {
					if( FacebookManager.getInstance().isLogin ) {
						FacebookManager.getInstance().validateAccessToken( (bool grant) => {
							if( !grant ) {
								FacebookManager.getInstance().logoutFB();
							
								MessageWindow.Param param = new MessageWindow.Param(48);
								generateWindow(E_WindowType.MESSAGE_WINDOW,param);
							}
                        });
					}			
				}
			}

		}else if (type == typeof (UnLockWindow)) {
			
			// ステージ解禁もここに処理を追加
			if( result.code != 2 ) {
				// Same token check as the config window, applied to every close code except 2.
				if( FacebookManager.getInstance().isLogin ) {
                    FacebookManager.getInstance().validateAccessToken( (bool grant) => {
						if( !grant ) {
							FacebookManager.getInstance().logoutFB();
							
							MessageWindow.Param param = new MessageWindow.Param(48);
							generateWindow(E_WindowType.MESSAGE_WINDOW,param);
						}
					});
				}			
			}

		}
		
		// Removal happens after the follow-up windows are created, so isOpenWindow still sees the
		// closing window during that step.
		if( windowList.Contains(window) ){
			windowList.Remove(window);
		}

		//関数の呼び出しリストの配列ループは配列コピーを参照するほうがいい説があって悩んだのですが、
		//速度より現在の処理の確実性と安全性を優先してこのまま行きたい。
		int num_cb = callBackList.Count;
		// Callbacks run newest-registered first; null entries are skipped. The count is read once
		// before the loop.
		for( int i = num_cb - 1 ; i >= 0 ; i--){
			if( callBackList[i] != null )
				callBackList[i](window,result);
		}

		//ウィンドウがすべて閉じた場合かつ、リクエスト中フラグが立っていなかったら消す
		if( isEnd() && !bRequest){
			windowCallList.Clear();
		}
	}

	//アプリケーションがポーズした
	public void onAppPause(bool pause){
		//開いているウィンドウすべてに通知
		foreach( WindowBase window in windowList ){
			// Passes the pause state on to every open window.
			window.onAppPause(pause);
		}
	}

	//ウィンドウの表示数
	public int getWindowCount(){
		// Same value as windowCount.
		return windowList.Count;
	}

	public bool isEnd(){
		// True when no window is open; the history may still hold entries.
		return windowList.Count == 0;
	}

	//指定のタイプのウィンドウが開いているか
	public bool isOpenWindow( E_WindowType type ){
		// Linear scan of the open windows, comparing the stored int Type.
		for( int i=0,num=windowList.Count;i<num;i++){
			if( windowList[i].Type == (int)type ){
				return true;
			}
		}
		return false;
	}

	//最後に開いたウィンドウの取得
	public WindowBase getLastWindow(){
		// Returns null when nothing is open; otherwise the most recently created window that is
		// still open.
		if( isEnd() )
			return null;
		else
		return windowList[windowList.Count-1];
	}

	//指定のタイプのウィンドウが過去に開かれたことがあるか
	public bool isOpenWindowPast( E_WindowType type ){
		// Scans the whole history and returns true on the first entry of the type, however old.
		if( windowCallList.Count == 0 )
			return false;

		foreach( WindowHistory wh in windowCallList ){
			if( wh.eType == type ){
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Searches from the end, so it returns the newest entry of the type, or null when the history
	/// is empty or has no such entry.
	/// </summary>
	private WindowHistory getLatestHistoryOfWindow( E_WindowType type ){
		//配列が空っぽならnullを返す
		int num = windowCallList.Count;
		if( num <= 0 )
			return null;

		WindowHistory history =  null;

		int datEnd = num -1;
		for( int i=datEnd;i>=0;i--){
			history =  windowCallList[i];
			if( history.eType == type ){
				return history;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the second-to-last entry; with 5 entries that is index 3. Returns null when there
	/// are fewer than 2.
	/// </summary>
	private WindowHistory getLastHistory(){
		//ひとつ前の履歴が無ければnullを返す
		int num = windowCallList.Count;
		if( num < 2 )
			return null;

		return windowCallList[num-2];
	}


	//エラーメッセージの表示
	private void showErrorWin( int nMessageId, int nRequestId ){
		// Attaches the request id to the message param before opening the message window.
		MessageWindow.Param param = new MessageWindow.Param(nMessageId);
		param.nRequestId = nRequestId;
		generateWindow(E_WindowType.MESSAGE_WINDOW,param);
	}

	//比較用のリクエストのセット
	public void setRequest( int nRequestID ){
		//リクエスト
		bRequest = true;
		// Sets the pending flag, which keeps the history, then sends the request at once.
		this.nRequestID = nRequestID;
		startRequest();
	}


	//リクエスト開始
	protected void startRequest() {
		// Only id 12 sends anything: an order for nBuyItemId with 1 as the second argument, whose
		// reply comes back through endRequest.
		if (nRequestID == 12) {
			sys.ConnectMnger.reqSetOrderItem ( 
			                                 nBuyItemId, 
			                                 1,
			                                 endRequest);
		}
	}




	/// <summary>
	/// Signature for both WindowBase.OnClose and the external callbacks in callBackList.
	/// </summary>
	public delegate void OnCloseWindowDelegate(WindowBase instance,WindowBase.CloseResult result);

	/// <summary>
	/// One entry per created window. The same param object is passed again when the window is
	/// reopened.
	/// </summary>
	private class WindowHistory{
		public E_WindowType eType;
		public object param;
	}


	//リクエスト終了
	protected void endRequest( int nRequestID, object returnObj = null ){	
		// Called back by the connection manager with the request id and the reply object; the
		// pending flag is cleared before the result is handled.
		DebugUtil.Log("リクエスト終了 "+nRequestID);

		//リクエストフラグ
		bRequest = false;
		// Success (response code 0): a LIFE purchase fills life to max_life and resets rest_times
		// to 0. Any other item type only has its held count raised in no-connect mode 1.
		if( nRequestID == 12 ){		
			DataSetOrderItem dOrderItem = returnObj as DataSetOrderItem;
			//通信結果処理
			if (dOrderItem.response_code == 0) {
				if( nBuyItemType == (int)ItemConstants.Item.LIFE ){
					sys.UserInfo.life = sys.UserInfo.max_life;
					sys.UserInfo.rest_times = 0;
				}else{
					if( SystemInstance.NO_CONNECT_MODE == 1 ){
						sys.UserInfo.stage_item[nBuyItemType].nHave_item_num++;
					}
				}
				
				// In no-connect mode the free value is spent first. With free 3 and amount 5, paid
				// drops by 2 and free becomes 0; with free 8 and amount 5, free becomes 3.
				if( SystemInstance.NO_CONNECT_MODE == 1 ){
					//有料RC所持か無料RC所持数を減算する
					if( sys.UserInfo.storedFreeRcValue < nBuyItemAmount ){
						uint usePaidRc 	= (uint)nBuyItemAmount - (uint)sys.UserInfo.storedFreeRcValue;
						sys.UserInfo.storedPaidRcValue -= usePaidRc;
						sys.UserInfo.storedFreeRcValue = 0;
					}else{
						sys.UserInfo.storedFreeRcValue -= (uint)nBuyItemAmount;
					}
				}
				// Success always ends in the bought window, set up with the stored item type and
				// id.
				BoughtItemWindow ww = generateWindow(E_WindowType.BOUGHT_WINDOW,null) as BoughtItemWindow;
				ww.setupItemType(nBuyItemType,nBuyItemId);
			//レスポンスコード
			} else if (dOrderItem.response_code ==MessageData.getErroCode(32) ) {
				//有料RC不足。ルビーを購入させる
				generateWindow(E_WindowType.CHARGE_WINDOW,null);
			} else if (dOrderItem.response_code ==MessageData.getErroCode(33) ) {
				showErrorWin(33,nRequestID);
			} else {
				showErrorWin(23,nRequestID);
			}
		}else if( nRequestID == 10 ) {
			
			// A reply with id 10 is read as DataSetBuyRC. Success opens the bought window, code 31
			// shows message 31, and anything else shows message 23.
			DataSetBuyRC dBuyRC = returnObj as DataSetBuyRC;
			//通信結果処理
			if (dBuyRC.response_code == 0) {
				BoughtItemWindow ww = generateWindow(E_WindowType.BOUGHT_WINDOW,null) as BoughtItemWindow;
				ww.setupItemType(nBuyItemType,nBuyItemId);
			} else if (dBuyRC.response_code ==MessageData.getErroCode(31) ) {
				showErrorWin(31,nRequestID);
			} else {
				showErrorWin(23,nRequestID);
			}
		}
	}
}
