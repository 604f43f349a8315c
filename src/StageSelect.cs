/*
 * Drives the stage-select map scene as a per-frame phase machine. awakeScene picks the stage and
 * starts a chain of server requests, and the replies, routed through returnConnect, build the menu
 * and map window and move ePhase on. updateScene advances fades and loads each frame, and while in
 * WAIT_INPUT it also runs a second state, nSceen, for the daily bonus and the unlock effect. Most
 * phases that do nothing in updateScene are left through window-close callbacks in onCloseWindow
 * or through server replies. Starting a level stores its data in param and nextScene, fades out
 * and changes scene, and fatal errors, the update message and quitting go to Boot the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using admob;

/// <summary>
/// ステージ選択クラス
/// </summary>
public class StageSelect : SceneBase
{
	/// <summary>
	/// Top-level state of the scene, which updateScene switches on each frame. LOAD, LOGIN_CHECK,
	/// CHECK_INBOX, MOVE_FADE_WAIT and SHOW_EVENT do nothing there and are left only by server
	/// replies or window callbacks. DAILY_BONUS and ERROR have no case at all.
	/// </summary>
	public enum E_Phase
	{
		LOAD,				// データロード
		LOAD_WAIT,			// データダウンロード渡す
		INIT,				// 初期化
		FADE_IN,			// フェードイン待ち
		LOGIN_CHECK,		// ログイン成功待ち
		CHECK_INBOX,        // インボックス確認
		SEND_DRAW3,			// インボックスリクエスト送信
		WAIT_INPUT,			// 入力待ち
		MOVE_FADE_WAIT,
		MOVE_WAIT,
		FADE_OUT,			// フェードアウト待ち
        SHOW_EVENT,         // イベント表示待ち
		EXIT,

		DAILY_BONUS,		// デイリーボーナス

		/// <summary>
		/// Transient phase: it is handled within a single frame, moves to WAIT_INPUT and starts a
		/// token check whose result arrives later.
		/// </summary>
		VALIDATE_ACCESS_TOKEN,//アクセストークンの有効性チェック
		ERROR,                // エラー発生
	}

	/// <summary>
	/// シーン
	/// </summary>
	private enum E_SCEAN
	{
		/// <summary>
		/// Sub-state read only by updateStageSelect, which runs in WAIT_INPUT, and by
		/// checkUnlockEffect. SCEAN_NONE lets the map window update, and the other values pause it.
		/// </summary>
		SCEAN_NONE,				// 普通
		SCEAN_DAILYBONUS,		// デイリーボーナス
		/// <summary>
		/// The unlock effect runs SCEAN_UNLOCK_EFFECT, a timed wait, and then SCEAN_WHITE_FADE_OUT,
		/// a wait for the fade. After that the level goes up and the map moves one stage up.
		/// </summary>
		SCEAN_UNLOCK_EFFECT,
		SCEAN_WHITE_FADE_OUT,
	}

	/// <summary>
	/// Levels per stage. Stage n covers levels (n-1)*15+1 to n*15, so level 16 is the first level
	/// of stage 2 and level 30 is its last.
	/// </summary>
	public const int LEVEL_STAGE_NUM = 15;		// ステージ内のレベル数

	/// <summary>
	/// Seconds the unlock effect is shown before the white fade starts. waitUnlockEffect counts it
	/// down with Time.deltaTime.
	/// </summary>
	private const float WAIT_UNLOCK_EFFECT_MIN = 2.0f;

	public const int ENABLED_START_STOCHASTIC = 7;

	/// <summary>
	/// Level threshold for the daily bonus. The bonus is offered only when userLevel is above 8,
	/// and the menu button is disabled at 8 or below.
	/// </summary>
	public const int ENABLED_START_ITEM = 8;

	public const int ADMOB_LOADING_FRAME = 300;

	private MapPosition mapPosition = null;
	private UiMenu uiMenu = null;
	private MapWindow mapWindow = null;
	private ChristmasMapObj christmasObj = null;
	/// <summary>
	/// Starts at 0, which is LOAD. Nothing leaves LOAD in updateScene, so the scene waits there
	/// until the level-info request chain started in awakeScene creates the map window and sets
	/// LOAD_WAIT.
	/// </summary>
	private E_Phase ePhase = 0;					// フェーズ
	private E_SCEAN nSceen = 0;
	/// <summary>
	/// Level chosen in showStartWindow. It is read later by the level-detail, item-list and
	/// life-check replies and by startAction.
	/// </summary>
	private int nPlayLevelId = 0;
	/// <summary>
	/// Records which item-list request is pending: 1 from returnGetLevelInfo, 2 from
	/// returnGetLevelDetail, 6 from returnCheckLevelLock. returnGetItemList branches on it because
	/// all three requests share one reply handler.
	/// </summary>
	private int nPlaceId = 0;
	private uint nUnlockNeedRc = 0;
	/// <summary>
	/// Destination scene and its parameter. Both are set before fading out and are handed to
	/// sceneChange in EXIT, and param becomes an ActionProcess.Param when a level starts.
	/// </summary>
	private string nextScene = string.Empty;
	private object param = string.Empty;
	private bool bSnowEvent = false;
	/// <summary>
	/// One-shot flags for the first FADE_IN pass after coming from Title. bFirstShowEvent guards
	/// the event window, bFirstMove guards the inbox and daily-bonus checks, and bFirstMakeMap
	/// guards checkFirstMakeMap.
	/// </summary>
	private bool bFirstMove = true;
	private bool bFirstMakeMap = true;
	private bool bFirstShowEvent = true;

	private int nCurrentStage = 0;

	private bool bLastLevel = false;

	/// <summary>
	/// Y position for a map window created after a stage change. It is the lower limit when moving
	/// up and the upper limit when moving down.
	/// </summary>
	private float nChangeMapPos = 0.0f;
	private float nUnlockEffeMin = 0.0f;

	/// <summary>
	/// Replaced by each level-info reply. It supplies the star counts and the daily and inbox
	/// flags, and it is passed to MapWindow.setUp.
	/// </summary>
	private DataGetLevelInfo levelInfo = new DataGetLevelInfo();
	private DataGetLevelDetail levelDetail = new DataGetLevelDetail();
	private DataGetFriendLevelStatus friendLevelStatus = new DataGetFriendLevelStatus();
	private DataCheckLevelLock levelLock = new DataCheckLevelLock();
	private DataUserInfo userInfo = null;
	/// <summary>
	/// Items picked in the start window, held while the prologue window is open so that
	/// EpisodeWindow's close can start the level with them.
	/// </summary>
	private List<DataItem> useItemList = new List<DataItem>();
	private List< DataGetItemList.DataStoreItemInfo > storeItemInfo = new List<DataGetItemList.DataStoreItemInfo>();
	/// <summary>
	/// Last close result seen by onCloseWindow. returnCheckLife reads it as the StartWindow result,
	/// which works because the life check is sent from that StartWindow close.
	/// </summary>
	private WindowBase.CloseResult windowCloseResult = new WindowBase.CloseResult();
	
	/// <summary>
	/// シーンの構築
	/// </summary>
	public override void awakeScene()
	{
		// Returning from a level reopens that level's stage. Otherwise the stage holding the
		// user's level is shown, e.g. userLevel 16 gives 15/15+1 = stage 2.
		if( "ActionMain" == sceneMng.getPrevSceneName() )
		{
			nCurrentStage = sys.LastPlayStage;
		}
		else
		{
			nCurrentStage = ( sys.UserInfo.userLevel - 1 ) / LEVEL_STAGE_NUM + 1;
		}

		// First level id of the stage, e.g. stage 2 gives (2-1)*15+1 = 16. The reply starts the
		// chain level info, then item list, then friend status, which builds the map.
		int nStartId = ( nCurrentStage - 1 ) * LEVEL_STAGE_NUM + 1;
		sys.ConnectMnger.reqGetLevelInfo( nStartId, returnConnect );
        // Reset on each awake and set if any active event has id 2. It decides whether the
        // Christmas window and map object appear.
        bSnowEvent = false;
        List<DataSetLoginInfo.DataEventInfo> eventInfo = sys.LoginInfo.event_list;
        if (eventInfo != null)
        {
            for (int i = 0; i < eventInfo.Count; ++i)
            {
                // イベント表示判定
                int eventId = eventInfo[i].event_id;
                switch (eventId)
                {
                    // クリスマスイベント
                    case 2:
                        bSnowEvent = true;
                        break;
                }
            }
        }
	}
	
	/// <summary>
	/// シーンの初期化
	/// </summary>
	public override void startScene()
	{
		// Every window close in this scene is routed to onCloseWindow.
		WinMng.setCallBack( onCloseWindow );

		// An interstitial ad is requested only outside the editor and when none is ready.
		// onInterstitialEvent removes the handler again.
		if( UnityEngine.Application.isEditor == false && Admob.Instance().isInterstitialReady() == false )
		{
			Admob.Instance().interstitialEventHandler += onInterstitialEvent;
			Admob.Instance().loadInterstitial();
		}
	}
	
	/// <summary>
	/// シーンの更新
	/// </summary>
	public override void updateScene()
	{
		switch( ePhase )
		{
		case E_Phase.LOAD:
			break;
		
		case E_Phase.LOAD_WAIT:
			{
				// Polls until the map window has loaded. A load error shows message 20, and
				// closing that message with button 1 sends the player to Boot.
				if( mapWindow.checkLoad() )
				{
					if( mapWindow.IsError == true )
					{
						showErrorWin( 20 );
						ePhase = E_Phase.ERROR;
						break;
					}
					// Setting LastLevelClear here also makes showAchievementWindow count one stage
					// more, until showUnlockEffect clears the flag.
					if( sys.ClearEffect && sys.UserInfo.clearF == 1 )
					{
						// キラキラエフェクトでクリア演出確定したらlevel+1される前にデータとる
						sys.LastLevelClear = true;
						showStageClearWindow();//共通ウィンドウ→ゲームレベルマップ
					}
					ePhase = E_Phase.INIT;
				}
			}
			break;

		case E_Phase.INIT:
			// Both previous-scene cases use the same 0.8 second black fade-in.
			if( "Title" == sceneMng.getPrevSceneName() )
			{
				setBlackFadeIn( 0.8f );
                ePhase = E_Phase.FADE_IN;
			}
			else
			{
				setBlackFadeIn( 0.8f );
				ePhase = E_Phase.FADE_IN;
			}
			break;

		// FADE_IN is reached on first entry, after a stage move (white fade) and after the event
		// window closes, so its checks run each time. The one-shot flags keep the title-only
		// windows from repeating.
		case E_Phase.FADE_IN:
			if( isFadeEnd() )
			{
				if( !SndMng.IsBGMPlay )
				{
					SndMng.playBgm( 1, true );
				}

				// While the clear effect is pending, all startup windows are skipped and input
				// opens straight away.
				if( !sys.ClearEffect )
				{
					// config.IsCheck leads to the update message unless the TGS version is active.
					if( config.IsCheck )
					{
                        if (!VersionData.IsVersion(VersionData.E_VER.TGS))
                        {
					        showUpdateMessage();
                        }
					}
                    else if (sceneMng.getPrevSceneName() == "Title" && 
                        bFirstShowEvent && 
                        bSnowEvent )
                    {
                        // Cleared first so that the next FADE_IN pass, set when
                        // EventChristmasWindow closes, falls through to the inbox and daily-bonus
                        // branch.
                        bFirstShowEvent = false;

                        // クリスマスイベント表示
                        WinMng.generateWindow(WindowManager.E_WindowType.EVENT_CHRISTMAS_WINDOW, null, true);
                        ePhase = E_Phase.SHOW_EVENT;

                    }
					else if( sceneMng.getPrevSceneName() == "Title" && bFirstMove )
					{
						// The inbox and friend-help checks need a login or the config bypass.
						// Without either, only the daily bonus is considered.
						if( FbMng.isLogin || config.bThroughFBLogin )
						{
							// インボックスにリクエストがあるか確認
							if( levelInfo.inbox_f == 1 )
							{
								// インボックスから送られてきたアイテム表示
								InboxRequestWindow.Param param = new InboxRequestWindow.Param( InboxRequestWindow.E_CallId.CALL_ID_FROM_TITLE );
								InboxRequestWindow window = WinMng.generateWindow(WindowManager.E_WindowType.INBOX_REQUEST_WINDOW, param, true ) as InboxRequestWindow;
								// Life recovered from inbox items is pushed to the menu display
								// through onLifeRecoveryCallBack.
								window.OnLifeRecovery = onLifeRecoveryCallBack;
								ePhase = E_Phase.CHECK_INBOX;

							}
							else
							{
								// With no inbox items, friend help requests are fetched instead.
								// getInboxListReturnCallBack then chooses between the help window,
								// the daily bonus and input.
								reqInboxFriendList();
								ePhase = E_Phase.SEND_DRAW3;
							}	
						}
                        else if( isReceiveDailyBonus() )
						{
							showDailyBonus();
						}
						else
						{
							ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
						}

						// Cleared after any of the three outcomes, so later fade-ins go straight
						// to VALIDATE_ACCESS_TOKEN.
						bFirstMove = false;
					}
					else
					{
						ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
					}
				}
				else
				{
					ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
				}
			}
			break;
        case E_Phase.VALIDATE_ACCESS_TOKEN:
            // WAIT_INPUT is set before the check so that input opens at once. The check's result
            // arrives in the callback.
            ePhase = E_Phase.WAIT_INPUT;
            //盤面から戻ってきた
            //レベル解放エフェクトから戻ってきた
            if (!checkUnlockEffect())
            {
                // The check runs only when no unlock effect is in progress. Platform 0 checks
                // regardless of login, and other platforms check only when logged in. A refused
                // token logs out and shows message 48, whose button-1 close goes to Boot with
                // FacebookError set.
                if (config.getPlatForm() == 0 || (config.getPlatForm() != 0 && FbMng.isLogin))
                {
                    config.resetCheckTimer();
                    FbMng.validateAccessToken((grant) =>
                    {
                        if (!grant)
                        {
                            // ログアウト
                            FbMng.logoutFB();

                            // アクセストークンの有効性エラー
                            showErrorWin(48);
                        }
                    });
                }
            }
            break;
		case E_Phase.LOGIN_CHECK:
			break;

		case E_Phase.CHECK_INBOX:
			break;
			
		case E_Phase.WAIT_INPUT:
			// Input is handled only in this phase. Other phases leave the map and menu untouched.
			updateStageSelect();
			break;
			
		// Left when a stage-change reply sets MOVE_WAIT.
		case E_Phase.MOVE_FADE_WAIT:
			// 真っ白遷移は別でするので何もしない

			break;			
			
		case E_Phase.MOVE_WAIT:
			// After a stage change, waits for the new map to load, then fades in from white and
			// runs FADE_IN's checks again.
			if( mapWindow.checkLoad() )
			{
				setWhiteFadeIn( 0.8f );
				ePhase = E_Phase.FADE_IN;
			}
			break;
			
		case E_Phase.FADE_OUT:
			if( isFadeEnd() )
			{
				ePhase = E_Phase.EXIT;
			}
			break;

        case E_Phase.SHOW_EVENT:
            break;

		case E_Phase.EXIT:
			// Hands param, such as the ActionProcess.Param from startAction, to the next scene and
			// stops the BGM.
			sceneChange( nextScene, false, param );
			SndMng.stopBGM( true );
			break;
		}
	}
	
	/// <summary>
	///	シーンの後始末
	/// </summary>
	public override void destroyScene()
	{
		// The map, menu and event object are each destroyed only if they were created. Windows and
		// the close callback are cleared last.
		if( mapWindow != null )
		{
			mapWindow.destroy();
		}

		if( uiMenu != null )
		{
			uiMenu.destroy();
		}

        if (christmasObj != null)
        {
            christmasObj.destroy();
        }

		WinMng.destroyAllWindow();
		WinMng.clearCallBack();
	}

	/// <summary>
	/// 　ステージセレクトスタート
	/// </summary>
	private void startStageSelect()
	{
		// Called from a reply handler only while mapWindow is null, so it runs once per scene. It
		// runs after levelInfo has arrived, because it reads levelInfo's flags.
		userInfo = sys.UserInfo;

		//ui設定
		UiSetData.setup( config.getPlatForm() );
		
		//盤面初期化
		mapPosition = new MapPosition();
		mapPosition.setUp( config.getPlatForm(),config.getScreenSetting() );
		
		//最終面かを調べる
		if( sys.UserInfo.userLevel == OpenStageData.OpenStage * LEVEL_STAGE_NUM )
		{
			// True when userLevel is the last level of the last open stage, e.g. 3 open stages
			// give level 45.
			bLastLevel = true;
		}
		else
		{
			bLastLevel = false;
		}


		//ステージセットデータの取得
		sys.loadLevelData( "normal" + nCurrentStage.ToString() );
		
		//uiMenuの表示
		uiMenu = new UiMenu();
		uiMenu.setUp( this,userInfo,config.getScreenSetting() );
		// The daily button is off when the bonus is already taken or userLevel is 8 or less, which
		// is the exact complement of isReceiveDailyBonus.
		if( levelInfo.daily_f == 1 || sys.UserInfo.userLevel <= ENABLED_START_ITEM )
		{
			uiMenu.enableDailyBtn( false );
		}
		if( levelInfo.inbox_f == 0 )
		{
			uiMenu.setInboxBtnEnabled( false );
		}

		// A clear flag left from a game interrupted by returning to Title also counts as a
		// last-level clear.
		if( sceneMng.getPrevSceneName() == "Title" )
		{
			// タイトルからの遷移であればフラグをセットする
			// ゲーム中にタイトルへ戻って起動したクリア処置
			if( sys.UserInfo.clearF == 1 )
			{
				sys.LastLevelClear = true;
			}
		}

        if (bSnowEvent)
        {
            christmasObj = new ChristmasMapObj();
            // The event object gets levelInfo.eraser_rest_num, so it must be set up after the
            // level-info reply.
            christmasObj.setUp(this, config.getPlatForm(), levelInfo.eraser_rest_num, config);
        }
	}
	
	/// <summary>
	/// ステージセレクトの更新
	/// </summary>
	private void updateStageSelect()
	{
		// Runs the sub-state and then always updates the menu, so the menu stays live during the
		// daily bonus and the unlock effect.
		switch( nSceen )
		{
		case E_SCEAN.SCEAN_NONE:
			if( mapWindow != null )
			{
				mapWindow.upDate();
			}

			break;
		
		case E_SCEAN.SCEAN_DAILYBONUS:
			// 命令がくるまでは何もしない
			break;
		
		case E_SCEAN.SCEAN_UNLOCK_EFFECT:
			waitUnlockEffect();
			break;
			
		case E_SCEAN.SCEAN_WHITE_FADE_OUT:
			waitFadeOut();
			break;
		}
		if( uiMenu != null )
		{
			uiMenu.update();
		}
	}

	/// <summary>
	/// レベル解放エフェクト時間待機
	/// </summary>
	private void waitUnlockEffect()
	{
		// Counts down from 2.0 seconds. At 60 fps about 120 frames pass before the white fade-out
		// starts.
		nUnlockEffeMin -= Time.deltaTime;
		if( nUnlockEffeMin <= 0.0f )
		{
			nSceen = E_SCEAN.SCEAN_WHITE_FADE_OUT;
			setWhiteFadeOut( 0.8f );
		}
	}

	/// <summary>
	/// 白フェードアウト待ち
	/// </summary>
	private void waitFadeOut()
	{
		if( isFadeEnd() )
		{
			// The level is raised only after the screen is white, and then changeMap(true) moves
			// one stage up. For example, userLevel 15 becomes 16, which makes nCurrentStage 2 and
			// getArrivalStage 2, so the new stage's data is fetched.
			sys.UserInfo.userLevel ++;
			changeMap( true );
			nSceen = E_SCEAN.SCEAN_NONE;
		}
	}
			
	/// <summary>
	/// レベル解放演出を見せる
	/// </summary>
	private void showUnlockEffect()
	{
		// Called when the unlock window closes with EXIT_BY_UNLOCK. It clears LastLevelClear and
		// starts the timed sub-state that waitUnlockEffect and waitFadeOut finish.
		SndMng.playSe( (int)SoundManager.E_SeId.STAGE_UNROCK, false, 1.0f, 1.0f, 0.0f );
		sys.LastLevelClear = false;
		nSceen = E_SCEAN.SCEAN_UNLOCK_EFFECT;
		mapWindow.releaseUnlockButton();
		nUnlockEffeMin = WAIT_UNLOCK_EFFECT_MIN;
	}

	/// <summary>
	/// 　アクション開始
	/// </summary>
	private void startAction( List< DataItem > useList )
	{
		// Saves the map position and stage so the next awakeScene and map build can reopen them,
		// then fades out. updateScene changes to ActionMain when the fade ends.
		sys.SaveMapPos = mapWindow.getMapPosition();
		sys.LastPlayStage = nCurrentStage;
		ePhase = E_Phase.FADE_OUT;
		setBlackFadeOut( 0.8f );				
			
		ActionProcess.Param param = new ActionProcess.Param();
		param.levelGameData = sys.getLevelData( nPlayLevelId );
		//Ｂボタンで戻ってきてからもう一回押下するとクリアしたのと同じになる対処
		if( nPlayLevelId < sys.UserInfo.userLevel || (nPlayLevelId % LEVEL_STAGE_NUM == 0 && sys.UserInfo.clearF == 1))
		{
			// A level is marked cleared if it is below userLevel, or if it is the stage's last
			// level (an id divisible by 15, e.g. 30) and clearF is 1. Replaying level 14 at
			// userLevel 16 counts as cleared.
			param.levelGameData.setClear( true );
		}
		//達成星数設定
		param.levelGameData.setStarNum( getStarAchievement( nPlayLevelId ) );
		//ステージ設定
		param.levelGameData.setStageId( nCurrentStage );
		param.useItemList = useList;
		param.levelDetail = levelDetail;
		param.nChangeProbability = levelDetail.change_probability;			
		this.param = param;
		nextScene = "ActionMain";		
	}
	
	/// <summary>
	/// レベルクリアウインドウ表示
	/// </summary>
	private void showStageClearWindow()
	{
		StageClearWindow.Param param = new StageClearWindow.Param();
		// Uses the current userLevel and the sum of stars over the loaded stage.
		param.nLevelNum = sys.UserInfo.userLevel;
		param.nStageStarNum = getStageStarNum();
		WinMng.generateWindow( WindowManager.E_WindowType.STAGE_CLEAR_WINDOW, param, true );
	}
	
	/// <summary>
	/// アンロック演出ウインドウ表示
	/// </summary>
	private void showUnLockWindow()
	{
		UnLockWindow.Param param = new UnLockWindow.Param();
		// Price and item come from the first store entry of the place-6 item-list reply, which is
		// what triggers this window.
		param.nNeedRc = storeItemInfo[0].rc_value;
		param.nItemId = storeItemInfo[0].item_id;
		param.nNeedStar =  OpenStageData.getStarNum( nCurrentStage );
		param.nHelpUser = levelLock.help_user_num;
		param.nLevelId = userInfo.userLevel;
		// In no-connect mode the star total comes from the loaded levelInfo instead of the
		// lock-check reply.
		if( SystemInstance.NO_CONNECT_MODE == 1 )
		{
			param.nStageStarNum = getStageStarNum();
		}
		else
		{
			param.nStageStarNum = levelLock.user_star_num;
		}
		WinMng.generateWindow( WindowManager.E_WindowType.UNLOCK_WINDOW, param, true );
	}

	//coming soon 表示
	public void showComingSoonWindow()
	{
		WinMng.generateWindow( WindowManager.E_WindowType.COMING_SOON_WINDOW, null, true );
	}
		
	/// <summary>
	/// レベルスタート表示
	/// </summary>
	public void showStartWindow( int nPlayLevelId )
	{
		// Starts the chain level detail, then item list (place 2), then StartWindow. The chosen
		// level is kept in nPlayLevelId for the replies.
		this.nPlayLevelId = nPlayLevelId;
		sys.ConnectMnger.reqGetLevelDetail( nPlayLevelId, new ConnectMng.returnDelegate( returnConnect ) );
	}
	
	/// <summary>
	/// デイリーボーナス表示
	/// </summary>
	public void showDailyBonus()
	{
		// Pauses map updates through SCEAN_DAILYBONUS and registers onCloseDailyBonus for the
		// window's close.
		nSceen = E_SCEAN.SCEAN_DAILYBONUS;
		ePhase = E_Phase.DAILY_BONUS;		
		WinMng.generateWindow( WindowManager.E_WindowType.DAILY_BONUS_WINDOW , null , true );
		WinMng.setCallBack( onCloseDailyBonus );
	}
	
	/// <summary>
	/// デイリーボーナス受取判定
	/// </summary>
	public bool isReceiveDailyBonus()
	{
		// Example: daily_f 0 with userLevel 9 gives true, and userLevel 8 gives false.
		return levelInfo.daily_f != 1 && ENABLED_START_ITEM < sys.UserInfo.userLevel;
	}
	
	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	public void onCloseDailyBonus( WindowBase window, WindowBase.CloseResult result )
	{
		Type windowType = window.GetType();
		// Only a successful close disables the daily button and unregisters this handler.
		if( windowType == typeof( DailyBonusWindow ) && DailyBonusWindow.EXIT_SUCCESS == result.code )
		{
			WinMng.removeCallBack( onCloseDailyBonus );
			uiMenu.enableDailyBtn( false );
		}
	}


	/// <summary>
	/// ユーザーアイテム解放表示
	/// </summary>
	public void showItemUnlockWindow( uint itemId, int itemType )
	{
		ItemUnlockWindow.Param param = new ItemUnlockWindow.Param();
		param.nItemid = itemId;
		param.nItemType = itemType;
		WinMng.generateWindow( WindowManager.E_WindowType.ITEM_UNLOCK_WINDOW, param, true );
	}

	/// <summary>
	/// ライフマックスウインドウ表示
	/// </summary>
	public void showLifeFullWindow()
	{
		WinMng.generateWindow( WindowManager.E_WindowType.LIFE_FULL_WINDOW, null, true );
	}

	/// <summary>
	/// ライフ少ないウインドウ表示
	/// </summary>
	public void showLifeSmallWindow()
	{
		LifeSmallWindow.Param param = new LifeSmallWindow.Param();
		param.userInfo = sys.UserInfo;
		WinMng.generateWindow( WindowManager.E_WindowType.LIFE_SMALL_WINDOW, param, true );
	}
	
	/// <summary>
	/// ライフ0ウインドウ表示
	/// </summary>
	public void showLifeNoWindow()
	{
		LifeNoWindow.Param param = new LifeNoWindow.Param();
		param.userInfo = sys.UserInfo;
		WinMng.generateWindow( WindowManager.E_WindowType.LIFE_NO_WINDOW, param, true );
	}
	
	/// <summary>
	/// 実績ウインドウ表示
	/// </summary>
	public void showAchievementWindow()
	{
		AchievementWindow.Param param = new AchievementWindow.Param();
		param.nStarNum = levelInfo.total_star_num;
		
		// Counts the stages before the arrival stage, plus one after a pending clear. userLevel 31
		// gives 3 - 1 = 2, or 3 with LastLevelClear set.
		int nCharNum = getArrivalStage() - 1;
		if( sys.LastLevelClear == true )
		{
			nCharNum ++;
		}
		param.nCharNum = nCharNum;

		WinMng.generateWindow( WindowManager.E_WindowType.ACHIEVEMENT_WINDOW, param, true );
	}

	/// <summary>
	/// クリスマスウィンドウ表示
	/// </summary>
	public void showChristmasWindow()
	{
        WinMng.generateWindow(WindowManager.E_WindowType.EVENT_CHRISTMAS_WINDOW, null, true);
	}
	
	/// <summary>
	/// 設定ウインドウ表示
	/// </summary>
	public void showConfigWindow()
	{
		ConfigWindow.Param param = new ConfigWindow.Param( true );
		WinMng.generateWindow( WindowManager.E_WindowType.CONFIG_WINDOW, param, true );
	}


    // チャージウィンドウ表示
	public void showChargeWindow()
	{
        WinMng.generateWindow( WindowManager.E_WindowType.CHARGE_WINDOW, null, true );
	}

    // エラー表示
	private void showErrorWin( int nMessageId, int nRequestId = -1 )
	{
		// nRequestId stays -1 unless a failed request id is passed in. The message window's close
		// uses it to retry that request.
		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		param.nRequestId = nRequestId;
		WinMng.generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
	}



	/// <summary>
	/// ウインドウ遷移処理
	/// </summary>
	protected void onCloseWindow( WindowBase window, WindowBase.CloseResult result )
	{	
		// Dispatches on the closed window's type, and most branches set the next ePhase. Any type
		// not listed, such as DailyBonusWindow, resets nSceen and goes to VALIDATE_ACCESS_TOKEN.
		Type windowType = window.GetType();
		int nResultCode = result.code;
		windowCloseResult = result;
		// ゲームスタートタップ時、ライフが足りない判定
		if( windowType == typeof( StartWindow ) )
		{
			if( nResultCode == StartWindow.EXIT_BY_START )
			{
                // The request flag is raised while the life check is pending and lowered in
                // returnCheckLife.
                WinMng.setRequestFlg(true);
				// サーバーコネクト
				sys.ConnectMnger.reqCheckLife( new ConnectMng.returnDelegate( returnConnect ) );
			}
			else
			{
				nSceen = E_SCEAN.SCEAN_NONE;
			}

			// A token check runs on every non-start close while logged in. A refusal logs out and
			// shows message 48.
			if( Singleton< FacebookManager >.getInstance().isLogin && nResultCode != StartWindow.EXIT_BY_START ) 
			{
				Singleton< FacebookManager >.getInstance().validateAccessToken((grant) =>
				{
					if( ! grant )
					{
						// ログアウト
						Singleton< FacebookManager >.getInstance().logoutFB();
						
						// アクセストークンの有効性エラー
						MessageWindow.Param param =  new MessageWindow.Param( 48 );
						Singleton< WindowManager >.getInstance().generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
					}
				});
			}

		}
		else if( windowType == typeof( EpisodeWindow ) )
		{
			// ストーリー確認後に実施できます的な
			if( nResultCode == 0 )
			{
				// Result 0 starts the level with the items kept when the prologue was opened.
				startAction( useItemList );
			}
		}
		else if( windowType == typeof( UnLockWindow ) )
		{
			// 詳細して演出する
			if( nResultCode == UnLockWindow.EXIT_BY_UNLOCK )
			{
				showUnlockEffect();
			}
		}
		else if( windowType == typeof( StageClearWindow ) )
		{
			if( Singleton< FacebookManager >.getInstance().isLogin )
			{
				Singleton< FacebookManager >.getInstance().validateAccessToken((grant) =>
				{
					if( ! grant )
					{
						// ログアウト
						Singleton< FacebookManager >.getInstance().logoutFB();
						
						// アクセストークンの有効性エラー
						MessageWindow.Param param =  new MessageWindow.Param( 48 );
						Singleton< WindowManager >.getInstance().generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
					}
				});
			}

			// Either OK code ends the clear window: input resumes and the map's star effect is
			// dismissed.
			if( nResultCode == StageClearWindow.EXIT_BY_OK || nResultCode == WindowBase.CloseResult.RESULT_CODE.OK )
			{
				nSceen = E_SCEAN.SCEAN_NONE;
				// クリアエフェクト解除
				mapWindow.sceneStarEffect();

			}
		}
		else if( windowType == typeof( InboxRequestWindow ) )
		{
			InboxRequestWindow.Result result2 = result as InboxRequestWindow.Result;
			// Once every item has been received, the inbox button is turned off.
			if( nResultCode == InboxRequestWindow.EXIT_BY_ALL_RECEIVE )
			{
				uiMenu.setInboxBtnEnabled( false );
			}

			// If the window was opened from the title flow, closing it continues to the
			// friend-help request. If it was opened elsewhere, closing it returns to input.
			if( result2.eCallId == InboxRequestWindow.E_CallId.CALL_ID_FROM_TITLE )
			{
				reqInboxFriendList();
				ePhase = E_Phase.SEND_DRAW3;
			}
			else
			{
				ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
			}
		}
		else if( windowType == typeof( MessageWindow ) )
		{
			MessageWindow.Result result2 = result as MessageWindow.Result;
			//すべてのボタンで共通のウインドウもあり
			if( nResultCode == MessageWindow.EXIT_BY_BTN_1 )
			{
				// ローディング中のリトライはしない
				if( result2.sendParam.nMsgId == 9 ||
				    result2.sendParam.nMsgId == 10 ||
				    result2.sendParam.nMsgId == 11 ||
				    result2.sendParam.nMsgId == 12 ||
				    result2.sendParam.nMsgId == 21 ||
				    result2.sendParam.nMsgId == 22 ||
				    result2.sendParam.nMsgId == 27 )
				{
                    if (ePhase != E_Phase.LOAD_WAIT)
                    { 
					    sys.ConnectMnger.retryConnect( result2.sendParam.nRequestId );
                    }
				}
				else if( result2.sendParam.nMsgId == 23 ||
						 result2.sendParam.nMsgId == 24 ||
						 result2.sendParam.nMsgId == 25 ||
						 result2.sendParam.nMsgId == 26 ||
						 result2.sendParam.nMsgId == 48 ||
						 result2.sendParam.nMsgId == 28 ||
				         result2.sendParam.nMsgId == 29 ||
				         result2.sendParam.nMsgId == 30 ||
				         result2.sendParam.nMsgId == 31 ||
				         result2.sendParam.nMsgId == 32 ||
				         result2.sendParam.nMsgId == 33 ||
				         result2.sendParam.nMsgId == 34 ||
				         result2.sendParam.nMsgId == 35 ||
				         result2.sendParam.nMsgId == 36 ||
				         result2.sendParam.nMsgId == 37 ||
				         result2.sendParam.nMsgId == 38 ||
				         result2.sendParam.nMsgId == 39 ||
				         result2.sendParam.nMsgId == 40 ||
				         result2.sendParam.nMsgId == 41 ||
				         result2.sendParam.nMsgId == 20 ||
				         result2.sendParam.nMsgId == 8 )
		        {
                    // These three ids also set FacebookError before the return to Boot.
                    if (result2.sendParam.nMsgId == 25 ||
                        result2.sendParam.nMsgId == 26 ||
                        result2.sendParam.nMsgId == 48)
                    {
                        sys.FacebookError = true;
                    }
					nextScene = "Boot";
					ePhase = E_Phase.FADE_OUT;
					setBlackFadeOut( 0.8f );
				}

			}
		}
		else if( windowType == typeof( ConfigWindow ) )
		{
			// Quitting from the config window returns to Boot with the same fade.
			if( nResultCode == ConfigWindow.EXIT_BY_QUIT )
			{
				nextScene = "Boot";
				ePhase = E_Phase.FADE_OUT;
				setBlackFadeOut( 0.8f );
			}		
		}
        else if (windowType == typeof(EventChristmasWindow))
        {
            // Returning to FADE_IN repeats the startup checks. bFirstShowEvent is already false,
            // so the event window is not shown again.
            ePhase = E_Phase.FADE_IN;
        }
		else if( windowType == typeof( InboxHelpWindow ) )
		{
			// The daily bonus follows the help window only on the title flow, where ePhase is
			// still SEND_DRAW3.
			if( ePhase == E_Phase.SEND_DRAW3 && isReceiveDailyBonus() )
			{
				showDailyBonus();
			}
			else
			{
				ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
			}
		}
		else if( windowType == typeof( CheckPayWindow ) )
		{
			// Goes straight to input without the token check.
			ePhase = E_Phase.WAIT_INPUT;
		}
		else
		{
			nSceen = E_SCEAN.SCEAN_NONE;
			ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
		}
	}

	/// <summary>
	/// ライフ回復時の返却関数
	/// </summary>
	protected void onLifeRecoveryCallBack( int updateLife )
	{
		if( uiMenu != null )
		{
			uiMenu.updateLife( updateLife );
		}
	}


	/// <summary>
	/// マップの更新をするか判定、更新の場合マップ用ウインドウ作成
	/// </summary>	
	public void arrawChangeMap( bool bUp )
	{	
		// changeMap runs first. This method then sets MOVE_FADE_WAIT and starts a 0.5 second white
		// fade-out, and the level-info reply chain later sets MOVE_WAIT.
		changeMap( bUp );
		setWhiteFadeOut( 0.5f );
		ePhase = E_Phase.MOVE_FADE_WAIT;
	}
	
	/// <summary>
	/// マップの更新
	/// </summary>	
	public void changeMap( bool bUp )
	{
		//生成時y指定用
		if( bUp )
		{
			// Moving up places the new map at its lower limit, so the view enters from below.
			// Moving down uses the upper limit.
			nCurrentStage ++;
			//下からもどってきた
			nChangeMapPos = mapPosition.MapDownLimit;
		}
		else
		{
			nCurrentStage --;
			//上からもどってきた
			nChangeMapPos = mapPosition.MapUpLimit;
		}

	    // Stages up to the arrival stage fetch their level info and rebuild through the reply
	    // chain. A stage beyond it, e.g. stage 3 at userLevel 20, reuses the current levelInfo and
	    // builds the map at once.
	    if( nCurrentStage <= getArrivalStage() )
		{
			//ステージセットデータの切り替え
			sys.loadLevelData( "normal" + nCurrentStage.ToString() );

			int nStartId = ( nCurrentStage - 1) * LEVEL_STAGE_NUM + 1;
			sys.ConnectMnger.reqGetLevelInfo( nStartId, returnConnect );
		}
		else
		{
			createMapWindow( new Vector3( 0, nChangeMapPos, 0 ) );
			ePhase = E_Phase.MOVE_WAIT;
		}
	}

	/// <summary>
	/// 今のステージで一周して取った星の数
	/// </summary>	
	private int getStageStarNum()
	{
		// Sums star_num over every entry in levelInfo.user_star_info. Stars 3, 2 and 1 give 6, and
		// an empty list gives 0.
		int nStarNum = 0;
		for( int i = 0; i < levelInfo.user_star_info.Count ; i ++ )
		{
			nStarNum += levelInfo.user_star_info[ i ].star_num;
		}
		return nStarNum;
	}	
	
	/// <summary>
	/// システム取得
	/// </summary>
	public SystemInstance getSys()
	{
		return sys;
	}

	/// <summary>
	/// 星の獲得数取得
	/// </summary>
	public int getStarAchievement( int nLevelId )
	{
		// Linear search by level id. A level with no entry returns 0.
		for( int i = 0; i < levelInfo.user_star_info.Count ; i ++ )
		{
			if( levelInfo.user_star_info[ i ].level_id == nLevelId )
			{
				return levelInfo.user_star_info[ i ].star_num;
			}
		}
		return 0;
	}

	/// <summary>
	///  現在のステージ取得
	/// </summary>	
	public int getCurrentStage()
	{
		return nCurrentStage;
	}

	/// <summary>
	///  今いるステージまでの到達ステージ
	/// </summary>	
	public int getArrivalStage()
	{
		// Stage holding userLevel: level 30 gives 29/15+1 = 2, and level 31 gives 3.
		return  ( sys.UserInfo.userLevel - 1 ) / LEVEL_STAGE_NUM + 1;
	}
	
	/// <summary>
	/// 最後の面を表示しているかを取得
	/// </summary>
	public bool checkLastLevel()
	{
		return bLastLevel;
	}
	
	/// <summary>
	/// ロックがとけたときの演出
	/// </summary>
	public bool checkUnlockEffect()
	{
		// True during either unlock sub-state. VALIDATE_ACCESS_TOKEN uses it to skip the token
		// check in the middle of the effect.
		if( nSceen == E_SCEAN.SCEAN_UNLOCK_EFFECT || nSceen == E_SCEAN.SCEAN_WHITE_FADE_OUT )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ステージ切り替え時かの判定
	/// </summary>
	public bool getChangeMapFlg()
	{
		bool bFlg = false;
		// Returns false while no map window exists.
		if( mapWindow != null )
		{
			bFlg = mapWindow.getChangeMapFlg();
		}


		return bFlg;
	}
	/// <summary>
	/// タイトルから起動した場合最初のマップを作成
	/// </summary>
	public bool checkFirstMakeMap()
	{
		// Returns true only on the first call after arriving from Title, and false after that.
		if( sceneMng.getPrevSceneName() == "Title" && bFirstMakeMap == true )
		{
			bFirstMakeMap = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ロック解除条件チェック
	/// </summary>
	public void reqCheckLevelLock()
	{
		// Starts the chain lock check, then item list (place 6), then unlock window, using the
		// current userLevel.
		sys.ConnectMnger.reqCheckLevelLock( sys.UserInfo.userLevel , new ConnectMng.returnDelegate( returnConnect ) );
	}

	/// <summary>
	/// マスタData取得
	/// </summary>	
	public void reqGetItemList( int nPlaceId, int nSelectLvId )
	{
		// nPlaceId must be set before the request, because returnGetItemList reads it to pick the
		// next step.
		this.nPlaceId = nPlaceId;
		sys.ConnectMnger.reqGetItemList( nPlaceId, nSelectLvId, new ConnectMng.returnDelegate( returnConnect ) );
	}

	/// <summary>
	///  サーバー接続用
	/// </summary>	
	public void returnConnect( int nRequestID, object returnObj )
	{
		// Single reply handler for the ConnectMnger requests this scene sends, except the inbox
		// list. Request ids not listed are ignored.
		switch( nRequestID )
		{
		case (int)ConnectMng.Request.J_REQUEST_GET_LEVEL_INFO:
			returnGetLevelInfo( nRequestID, returnObj );
			break;
		
		case (int)ConnectMng.Request.J_REQUEST_GET_FRIEND_LEVEL_STATUS:
			returnGetFriendLevelStatus( nRequestID, returnObj );
			break;

		case (int)ConnectMng.Request.J_REQUEST_GET_LEVEL_DETAIL:
			returnGetLevelDetail( nRequestID, returnObj );
			break;

		case (int)ConnectMng.Request.J_REQUEST_CHECK_LEVEL_LOCK:
			returnCheckLevelLock( nRequestID, returnObj );
			break;

		case (int)ConnectMng.Request.J_REQUEST_GET_ITEM_LIST:
			returnGetItemList( nRequestID, returnObj );
			break;

		case (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE:
			returnCheckLife( nRequestID, returnObj );
			break;
		}
	}	

	/// <summary>
	///  LevelInfo   LEVEL_INFO
	/// </summary>
	private void returnGetLevelInfo( int nRequestID, object returnObj )
	{

		// A non-zero response code shows message 23 with the request id, and that message's
		// button-1 close returns to Boot.
		levelInfo = returnObj as DataGetLevelInfo;
		if( levelInfo.response_code == 0 )
		{
            // Place 1 with level 0 continues the map-build chain in returnGetItemList.
            reqGetItemList(1, 0);
		}
		else
		{
			showErrorWin( 23, nRequestID );
		}
	}


	/// <summary>
	///  FriendLevelStatus   FRIEND_LEVEL_STATUS
	/// </summary>
	private void returnGetFriendLevelStatus( int nRequestID, object returnObj )
	{
		friendLevelStatus = returnObj as DataGetFriendLevelStatus;
		// A null reply still builds the map, only without friend data, because friendLevelStatus
		// is then null.
		if( friendLevelStatus != null )	
		{
			if( friendLevelStatus.response_code == 0 )
			{
				// A null mapWindow means the first build. The menu and map are created at the
				// saved position when returning from a level (LastPlayStage non-zero), or at the
				// lower limit otherwise, then the phase is LOAD_WAIT. A non-null mapWindow means a
				// stage change at nChangeMapPos, followed by MOVE_WAIT.
				if( mapWindow == null )
				{
					//ゲームスタートでのスタート
					startStageSelect();
					
					Vector3 vPos;
					if( sys.LastPlayStage != 0 )
					{
						vPos = sys.SaveMapPos;
					}
					else
					{
						vPos = new Vector3( 0, mapPosition.MapDownLimit , 0 );
					}
					createMapWindow( vPos );
					ePhase = E_Phase.LOAD_WAIT;
				}
				else
				{
					//ステージ切り替え時での生成
					createMapWindow( new Vector3( 0, nChangeMapPos, 0 ) );
					ePhase = E_Phase.MOVE_WAIT;
				}
			}
			else
			{
				showErrorWin( 23, nRequestID );
			}
		}
		else
		{		
			//フレンドレースと関係なく表示できるようにしているので
			if( mapWindow == null )
			{
				//ゲームスタートでのスタート
				startStageSelect();
				Vector3 vPos = ( sys.LastPlayStage != 0 ) ? sys.SaveMapPos : new Vector3( 0, mapPosition.MapDownLimit , 0 );
				createMapWindow( vPos );
				ePhase = E_Phase.LOAD_WAIT;
			}
			else
			{
		        //ステージ切り替え時での生成
		        createMapWindow( new Vector3( 0, nChangeMapPos, 0 ) );
			    ePhase = E_Phase.MOVE_WAIT;
			}
		}
	}	

	/// <summary>
	///  LevelDetail   LEVEL_DETAIL
	/// </summary>
	private void returnGetLevelDetail( int nRequestID, object returnObj )
	{
		levelDetail = returnObj as DataGetLevelDetail;

		if( levelDetail.response_code == 0 )
		{
            // Place 2 with the chosen level leads to the StartWindow in returnGetItemList.
            reqGetItemList(2,nPlayLevelId);
		}
		else
		{
			showErrorWin( 23, nRequestID );
		}
	}

	/// <summary>
	/// LevelLockInfo  CHECK_LEVEL_LOCK
	/// </summary>
	private void returnCheckLevelLock( int nRequestID, object returnObj )
	{
		levelLock = returnObj as DataCheckLevelLock;
		if( levelLock.response_code == 0 )
		{
            // Place 6 leads to the unlock window.
            reqGetItemList(6,sys.UserInfo.userLevel);
		}
		else
		{
			showErrorWin( 23, nRequestID );
		}
	}

	/// <summary>
	/// ItemInfo   RESPONSE_GET_ITEM_LIST
	/// </summary>
	private void returnGetItemList( int nRequestID, object returnObj )
	{
		DataGetItemList data = returnObj as DataGetItemList;
		if( data.response_code == 0 )
		{	
			// The store list is kept for showUnLockWindow.
			storeItemInfo = data.store_item_info;			
			
			switch( nPlaceId )
			{
			case 1:
				FacebookManager fbMng = Singleton< FacebookManager >.getInstance();
				// Without a login, the friend-status step is skipped and the map is built the same
				// way returnGetFriendLevelStatus builds it.
				if( fbMng.isLogin )
				{
					// Friend status is fetched from the stage's first level, e.g. 31 for stage 3.
					int nStartId = ( nCurrentStage - 1 ) * LEVEL_STAGE_NUM + 1;
					sys.ConnectMnger.reqGetFriendLevelStatus( nStartId, new ConnectMng.returnDelegate( returnConnect ) );
				}
				else
				{
					//フレンドレースと関係なく表示できるようにしているので
					if( mapWindow == null )
					{
						//ゲームスタートでのスタート
						startStageSelect();
						Vector3 vPos;
						if( sys.LastPlayStage != 0 )
						{
							vPos = sys.SaveMapPos;
						}
						else
						{
							vPos = new Vector3( 0, mapPosition.MapDownLimit , 0 );
						}
						createMapWindow( vPos );
						ePhase = E_Phase.LOAD_WAIT;
					}
					else
					{
				        //ステージ切り替え時での生成
				        createMapWindow( new Vector3( 0, nChangeMapPos, 0 ) );
				        ePhase = E_Phase.MOVE_WAIT;
					}
				}
				break;
			
			case 2:
				StartWindow.Param param = new StartWindow.Param();
				// The start window shows the level data, stars, friend ranking and score from
				// levelDetail. Its close is handled in onCloseWindow.
				param.data = sys.getLevelData( nPlayLevelId );
				param.nStageNum = nPlayLevelId;
				param.nStarAchievement = getStarAchievement( nPlayLevelId );
				param.rankingInfo = levelDetail.ranking_friend_info;
				param.nMaxUserScore = levelDetail.max_user_score;
				param.sMyFaceUrl = sys.LoginInfo.img_url;
				param.nMyUserId = sys.GetUserId.user_id;
				param.nUserLevel = userInfo.userLevel;
				param.nChangeProbability = levelDetail.change_probability;
				WinMng.generateWindow( WindowManager.E_WindowType.START_WINDOW, param, true );
				break;

			case 6:
				showUnLockWindow();
				break;
			}
		}
		else
		{
			showErrorWin( 23, nRequestID );
		}
	}


	/// <summary>
	///  CheckLifeInfo CHECK_LIFE
	/// </summary>
	private void returnCheckLife( int nRequestID, object returnObj )
	{
        // Lowers the flag raised when the start window closed.
        WinMng.setRequestFlg(false);
		DataCheckLife checkLife = returnObj as DataCheckLife;
		
		if( checkLife.response_code == 0 )
		{
			// ライフが足りなかったら
			if( userInfo.life <= 0 )
			{
				// Life of 0 or below opens the no-life window instead of starting the level.
				showLifeNoWindow();
			}
			else
			{
				StartWindow.Result result2 = windowCloseResult as StartWindow.Result;
				// The prologue is shown only for a stage's first level when it is at or above
				// userLevel. Level 16 at userLevel 16 shows stage 16/15+1 = 2, while replaying
				// level 1 at userLevel 5 skips the prologue.
				if( nPlayLevelId % LEVEL_STAGE_NUM == 1 && nPlayLevelId >= sys.UserInfo.userLevel )
				{
					// ステージ最初のレベルならプロローグ表示
					useItemList = result2.useItemData;
					EpisodeWindow.Param param = new EpisodeWindow.Param();
					param.nStageNum = nPlayLevelId / LEVEL_STAGE_NUM + 1;
					param.type = EpisodeWindow.E_Type.PROLOGUE;
					WinMng.generateWindow( WindowManager.E_WindowType.EPISODE_WINDOW, param, true );
				}
				else
				{
					startAction( result2.useItemData );
				}
			}
		}
		else
		{
			showErrorWin( 23, nRequestID );
		}
	}

	/// <summary>
	/// マップ用ウインドウの作成
	/// </summary>
	private void createMapWindow( Vector3 vPos )
	{
		// The map window is created once and set up again on each stage change with the current
		// levelInfo, friend status and userLevel.
		if( mapWindow == null )
		{
			mapWindow = new MapWindow();
		}

		mapWindow.setUp( this,vPos, sys.UserInfo.userLevel, levelInfo, friendLevelStatus, mapPosition, config.getPlatForm() );
	}

	public void showUpdateMessage()
	{
		// Message 8 is in onCloseWindow's Boot group, so a button-1 close leaves the scene.
		// LOGIN_CHECK keeps updateScene idle until then.
		int nMessageId = 8;

		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		WinMng.generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
        config.resetCheckTimer();
	    ePhase = E_Phase.LOGIN_CHECK;			
	}	
	
	public bool updateCheck()
	{
		// Exposes config.IsCheck, the same flag FADE_IN uses for the update message.
		return config.IsCheck;
	}


    protected void reqInboxFriendList()
	{
		// The reply goes to getInboxListReturnCallBack rather than to returnConnect.
		sys.ConnectMnger.reqGetFriendInboxList( ItemConstants.ITEM_TYPE_GIFT_DRAW3, getInboxListReturnCallBack );
	}
	
	private void getInboxListReturnCallBack( int nRequestID, object returnObj = null )
	{
		// Any other request id skips the inbox step and opens input.
		if( nRequestID != (int)ConnectMng.Request.J_REQUEST_GET_FRIEND_INBOX_LIST )
		{
			ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
			return;
		}
	
		DataGetFriendInboxList data = returnObj as DataGetFriendInboxList;
		// A missing reply continues as if no friends had sent anything.
		if( data == null )
		{
			if( isReceiveDailyBonus() )
			{
				showDailyBonus();
			}
			else
			{
				ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
			}
			return;
		}
		int nReturnCode = data.response_code;
		switch( nReturnCode )
		{
		case 0:
			{
				int nFriendNum = data.friend_num;
				//ID送られてきた
				if( nFriendNum > 0 )
				{
					// Friends have sent requests, so the help window receives the list. Its close
					// in onCloseWindow decides whether the daily bonus follows.
					InboxHelpWindow.Param param = new InboxHelpWindow.Param();
					//ライフ回復する
					uint nItemType = 200;
					uint nLifeRecoveryNum = 13002;
					// The item id is built by ItemConstants.makeItemId from the two values above.
					param.nItemId = ItemConstants.makeItemId( nItemType, nLifeRecoveryNum );
					param.nItemType = ItemConstants.ITEM_TYPE_GIFT_DRAW3;
					param.inboxList = data;
					WinMng.generateWindow( WindowManager.E_WindowType.INBOX_HELP_WINDOW, param, true );
				}
				else if( isReceiveDailyBonus() )
				{
					showDailyBonus();
				}
				else
				{
					ePhase = E_Phase.VALIDATE_ACCESS_TOKEN;
				}
			}
			break;
		// Any non-zero code shows message 23, whose button-1 close returns to Boot.
		default:
			// サーバーエラー
			showErrorWin( 23, nRequestID );
			break;
		}
	}

	private void onInterstitialEvent( string eventName, string msg )
	{
		// The handler stays attached only until the ad loads or fails. After a close it detaches
		// and requests the next ad, so that load's events do not reach this method.
		if(      eventName == AdmobEvent.onAdLoaded )
		{
			Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
		}
		else if( eventName == AdmobEvent.onAdOpened )    {}
		else if( eventName == AdmobEvent.adViewWillDismissScreen ) {}
		else if( eventName == AdmobEvent.onAdFailedToLoad )
		{
			Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
		}
		else if( eventName == AdmobEvent.onAdLeftApplication ) {}
		else if( eventName == AdmobEvent.onAdClosed )
		{
			Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
			Admob.Instance().loadInterstitial();
		}
	}


}
