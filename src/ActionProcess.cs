/*
 * Runs one play session of the puzzle-and-slot action scene. It takes board events such as score,
 * mission progress and moves, and passes them to ParamWindow and PlayWindow. It decides clear or
 * failure and opens the matching popups. Every window close comes back through onCloseWindow,
 * which advances eScean and may start a server request. setRequest stores a request code and
 * startRequest sends it, with endRequest as the callback; on success endRequest usually restores
 * eScean from eReqScean, so callers set eReqScean first. Item uses, item grants and slot wins
 * build up in three lists that are sent together with the level result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// awakeScene calls init, which registers onCloseWindow with the window manager. Without that
/// registration, closed windows would never report back to this scene.
/// </summary>
public abstract class ActionProcess : SceneBase
{
	/// <summary>
	/// Scene input, read back through getIO. On a retry, onCloseWindow builds a fresh one from the
	/// current one's level data and detail and stores it in paramter.
	/// </summary>
	public class Param
	{
		public LevelGameData levelGameData;
		public List<DataItem> useItemList;
		public DataGetLevelDetail levelDetail;
		public uint nGameId;
		public int nChangeProbability;
	}

	/// <summary>
	/// This class only ever writes FADE_OUT, when it leaves for another scene.
	/// </summary>
	public enum E_Phase
	{
		INIT,		// 初期化
		FADE_IN,	// フェードイン
		MAIN,		// メイン
		FADE_OUT,	// フェードアウト
		ADMOB,
		EXIT,		// 終了処理
	}
	protected E_Phase ePhase;
	/// <summary>
	/// Holds the input for the next scene. It gets a new Param before a retry and is set to null
	/// when returning to stage select.
	/// </summary>
	protected System.Object paramter;

	/// <summary>
	/// Inner state of the play screen. eScean is the live state; eReqScean is the state to restore
	/// once a pending request succeeds.
	/// </summary>
	protected enum E_SCEAN
	{
		SCEAN_INIT,
		SCEAN_PLAY,
		SCEAN_START_POP,
		SCEAN_CLEAR_POP,
		SCEAN_RESULT,
		SCEAN_FAIL,
		SCEAN_CHECK_FAIL,	// 残り5手リザルト.
		SCEAN_BUY_ITEM,		// 残り5手購入ウィンドウ開いているシーン.
		SCEAN_CONFIG,
		SCEAN_GIVEUP,
		SCEAN_NO_LIFE,
		SCEAN_FRIEND_RANK,	// フレンドランキング
		SCEAN_START,
		SCEAN_USE_ITEM,	// アイテム使用.
		SCEAN_CHECK,		// 選択チェック
		SCEAN_REQUEST,		// 通信
		SCEAN_DOWNLOAD,		// ダウンロード
		SCEAN_WAIT,			// 待機
	};

	protected GameObject gmActionMain;
	protected GameObject pazzleBg;
	protected GameObject popupWindow;
	protected Animator animPop;
	public GameObject gmMovePanel;

	protected ParamWindow paramWindow;
	protected ItemExplanation itemExplanation;	// アイテム説明.
	protected ResultWindow resultWin = null;	// リザルトウィンドウ.

	public PlayWindow playWindow;				// プレイウィンドウ.

	protected E_SCEAN eScean;
	protected E_SCEAN eReqScean;	
	/// <summary>
	/// PARAM_CLEAR or PARAM_NO_CLEAR, set by setResult or setFail. It is sent with the level
	/// result, and changeBaseScene also reads it to decide whether to save stars.
	/// </summary>
	protected int nGameClear;
	/// <summary>
	/// The debug fields use -1 for "nothing pending". checkDebug applies a value and then resets it
	/// to -1; nMove must be above zero, while the other fields accept zero.
	/// </summary>
	public int nMove = -1;
	public int nLife = -1;
	public int nCrossFireDebug = -1;
	public int nDrowThreeDebug = -1;
	public int nShakeDebug = -1;

	protected const int PARAM_NO_CLEAR = 0;
	protected const int PARAM_CLEAR = 1;
	protected const string BASE_SCEAN_STAGE_SELECT = "StageSelect";		// ステージ.
	protected const string BASE_SCEAN_ACTION = "ActionMain";			// アクション.

	protected System.Collections.Generic.List<DataItem> startUseItemList;

	
	protected LevelGameData gameData;

	//セットするアイテム類.
    protected System.Collections.Generic.List<SetLevelResultUseItemInfo> use_item_info;
    /// <summary>
    /// Granted items keyed by item id; setAddItem merges repeats of the same id.
    /// </summary>
    protected System.Collections.Generic.List<SetLevelResultAddItemInfo> add_item_num;
    /// <summary>
    /// Slot wins keyed by slot id, merged by setWinSlot.
    /// </summary>
    protected System.Collections.Generic.List<SetLevelResultSlotInfo> slot_info;
	/// <summary>
	/// Counts moves made without a clear, in setNextMove, and is sent with the level result.
	/// </summary>
	protected int draw_num;
	/// <summary>
	/// Code of the last request started; startRequest dispatches on it and endRequest receives it
	/// back.
	/// </summary>
	protected int nRequestID = 0;
    /// <summary>
    /// Filled from the start-level response and sent back with the level result.
    /// </summary>
    protected uint nGameId;
    /// <summary>
    /// Tells the life-check callback what to do next. CHECK_LIFE_END_GAME_FINE leads to
    /// changeBaseScene and CHECK_LIFE_END_NO_LIFE opens the no-life window; init resets it to NONE.
    /// </summary>
    protected int nChkLifeEndDisp;	// ライフ無し表示フラグ.

	protected Slot slot = null;
	protected LizhiSlot lizhiSlot = null;
	protected GameObject slotGo = null;
	protected GameObject lizhiSlotGo = null;
	public bool bClear = false;
	public bool bFail = false;

	protected List<DataGetItemList.DataStoreItemInfo> storeItemInfo = new List<DataGetItemList.DataStoreItemInfo>();

	protected int COUNT_POPUP_START = 60;

	protected int nCount = 0;

	/// <summary>
	/// Target chosen before a request. changeBaseScene compares it with the two base scene names,
	/// and the return-to-title messages set it to "Boot".
	/// </summary>
	protected string nextScene = string.Empty; 

    protected const int CHECK_LIFE_END_NONE = 0;            // 無し状態.
    protected const int CHECK_LIFE_END_GAME_FINE = 1;       // ゲームへ復帰.
    protected const int CHECK_LIFE_END_NO_LIFE = 2;         // ライフ無しウィンドウ.

    /// <summary>
    /// Units granted per stage item whose nUnLockLevel matches the current level. setResult grants
    /// them only when gameData.bClear is false.
    /// </summary>
    protected int ADD_UNLOCK_ITEM_NUM = 2;                 // プレイアブル解禁報酬の個数.
	/// <summary>
	/// Path under pazzleBg to the score meter. Its screen position is where updateClearPop shows
	/// the clear bonus.
	/// </summary>
	private readonly string SCORE_METER_GO_NAME = "ScoreMetter/ScoreMetterObj";

	public override void awakeScene()
	{
		init();
	}

	// 初期化処理
	private void init()
	{
		 // From here on, every window that closes in this scene is reported to onCloseWindow.
		 WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseWindow));

		nCount = 0;
		eReqScean = E_SCEAN.SCEAN_INIT;
		nGameClear = 0;
		nRequestID = 0;
        nChkLifeEndDisp = CHECK_LIFE_END_NONE;

		// The three report lists start empty for each scene instance. They grow through
		// setUseItem, setAddItem and setWinSlot.
		use_item_info = new List<SetLevelResultUseItemInfo>();
		add_item_num = new List<SetLevelResultAddItemInfo>();
		slot_info = new List<SetLevelResultSlotInfo>();
		draw_num = 0;
	}

	/// <summary>
	/// スコア加算処理
	/// </summary>
	/// <param name="nChangeScore">加算スコア.</param>
	/// <param name="bGameEnd">ボード判定でゲームエンドかどうか.</param>
	public void changeScore(int nChangeScore, bool bGameEnd)
	{
        DebugUtil.Log("スコアアップデート" + nChangeScore);
		paramWindow.changeScore(nChangeScore);

		// When the board itself has ended the game, the clear check is skipped, so a final score
		// change cannot trigger clearPuzzle.
		if (!bGameEnd)
		{
			checkClear();		// クリア判定.
		}
	}

	/// <summary>
	/// 流した時のチェックメソッド
	/// </summary>
	/// <param name="nDrowNum">切った数.</param>
	public void checkDrowPiece(int nDrowNum)
	{
		paramWindow.updateMorryMetter(nDrowNum);
	}

	/// <summary>
	/// ミッション個数チェックメソッド.
	/// </summary>
	/// <param name="nMissionNum"></param>
	/// <param name="nChangeNum"></param>
	public void changeMissyonNum(int nMissionNum, int nChangeNum)
	{
		// Mission progress alone can complete the clear condition, so the clear check runs after
		// every change.
		paramWindow.changeMissyonNum(nMissionNum, nChangeNum);
		checkClear();		// クリア判定.
	}

	private void checkClear()
	{
		// クリア判定.
        if (paramWindow.getStars() > 0 && paramWindow.getMissionClear())
        {
            playWindow.clearPuzzle();
            setSpeedUpSlot(true);
        }
	}

	/// <summary>
	/// MOVEゲージの減少処理.
	/// </summary>
	/// <param name="bClear">クリア判定.</param>
	public void setNextMove(bool bClear)
	{
		int nMoveCount = 0;
		// ParamWindow.setNextMove lowers the gauge and returns the moves left.
		nMoveCount = paramWindow.setNextMove();
		if (!bClear)
		{
			// Only moves made before a clear are counted in draw_num.
			draw_num++;
		}
	
		// 残り切り札の数.
		if (nMoveCount <= 0)
		{
			
			// 荒い回転で固定.
			setSpeedUpSlot(true);
			// At zero or fewer moves the slot is always locked in finished mode, but only an
			// uncleared board is ended as game over. For example, clearing on the last move leaves
			// the clear flow in charge.
			if( !bClear ) playWindow.gameOverPuzzle();
		}
	}

	/// <summary>
	/// MOVEカウント数を返す.
	/// </summary>
	public int getMoveCount()
	{
		return paramWindow.getMoveCount();
	}
	
	//=================================演出関連=================================//
	/***********************
	 * 開始時のポップ演出処理.
	**********************/
	protected void updateStartPop()
	{
		// Polled while in SCEAN_START_POP. A layer-0 normalizedTime of 1.0 or more means the popup
		// animation has played through once.
		if( popupWindow != null )
		{
			AnimatorStateInfo info = animPop.GetCurrentAnimatorStateInfo( 0 );
			if( 1.0f <= info.normalizedTime )
			{
				// The popup is destroyed and its references are nulled so later polls do nothing.
				// Only then does play begin.
				UnityEngine.Object.Destroy( popupWindow );
				popupWindow = null;
				animPop = null;
				eScean = E_SCEAN.SCEAN_PLAY;
                playWindow.startGame();
			}
		}
	}

	/***********************
	 * クリア時の演出開始処理.
	**********************/
	public void setPopStart()
	{
		Transform tran;
		eScean = E_SCEAN.SCEAN_START_POP;
		// Depends on the prefab having a child named PopBase that carries the Animator;
		// updateStartPop reads that Animator.
		popupWindow = GuiMng.createPrefabForNGUI("UI/Mobile/04_Game/KN_04PrfPopStart2", gmActionMain.transform);
		tran = popupWindow.transform.Find("PopBase");
		animPop = tran.GetComponent<Animator>();
	}

	/***********************
	 * クリア時の演出終了処理.
	**********************/
	protected void updateClearPop()
	{
		if( popupWindow != null )
		{
			// Same completion test as updateStartPop, polled in SCEAN_CLEAR_POP after setPopClear.
			AnimatorStateInfo info = animPop.GetCurrentAnimatorStateInfo( 0 );
			if( 1.0f <= info.normalizedTime )
			{
				UnityEngine.Object.Destroy( popupWindow );
				popupWindow = null;
				animPop = null;

				// どの演出でしていても終わったらズームしておく
				Vector3 vPos = Vector3.zero;
				Transform tran = pazzleBg.transform;
				// The score meter's absolute NGUI position is where the clear bonus appears, on
				// gmMovePanel.
				GameObject scoreMetter = tran.Find( SCORE_METER_GO_NAME ).gameObject;
				vPos = GUIManager.getAbsolutePosForNGUI( scoreMetter );
				slot.showClearBonus( gmMovePanel, vPos );
                SndMng.playBgm(6, true);
			}
		}
	}

	/// <summary>
	/// ウィンドウが閉じられた時の処理.
	/// </summary>
	/// <param name="window">閉じたウィンドウ.</param>
	/// <param name="result">ウィンドウの結果.</param>
	protected void onCloseWindow(WindowBase window, WindowBase.CloseResult result)
	{
		// Dispatch uses the exact runtime type, so a subclass of any of these windows matches no
		// branch.
		System.Type type = window.GetType();
		int nCode = result.code;

		// The slot resumes only when no window is left and no connection is running, so stacked
		// popups keep it paused.
		if (WinMng.isEnd() && !SceneBase.sys.ConnectMnger.IsConnect && slot != null)
		{
			slot.pause(false);
		}

		if (type == typeof(MessageWindow))
		{
			MessageWindow.Result msgResult = result as MessageWindow.Result;
			// Message ids fall into groups: resume play, resend the failed request, Facebook
			// logout, or return to Boot. Ids outside these cases do nothing here.
			int nMsgId = msgResult.sendParam.nMsgId;

			switch (nMsgId)
			{
				case 18:
					// For id 18, code 1 resumes play; code 2 first starts a shake, which spends
					// one shake and records its use.
					if (nCode == 1)
					{
						eScean = E_SCEAN.SCEAN_PLAY;
					}
					else if (nCode == 2)
					{
						startShake();
						eScean = E_SCEAN.SCEAN_PLAY;
					}
					break;

				// 通信リトライ.
				case 9:
				case 10:
				case 11:
				case 12:
				case 21:
				case 22:
				case 27:
					// showErrorWin stored the request id in the message param, so the same request
					// is sent again.
					SceneBase.sys.ConnectMnger.retryConnect(msgResult.sendParam.nRequestId);
					break;

				case 49:
					SceneBase.sys.FacebookError = true;
					Singleton<FacebookManager>.getInstance().logoutFB();
					break;

				// タイトルへ戻る.
				case 23:
				case 24:
				case 25:
				case 26:
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 40:
				case 41:
				case 48:
					// Some of these ids also set the Facebook error flag before the fade to Boot.
					if (nMsgId == 25 || nMsgId == 26 || nMsgId == 46 || nMsgId == 48)
					{
						SceneBase.sys.FacebookError = true;
					}
					nextScene = "Boot";
					ePhase = E_Phase.FADE_OUT;
					setBlackFadeOut(0.8f);
					break;

				case 45:
					enabled = true;
					break;
			}
		}
		else if (type == typeof(ConfigWindow))
		{
			// Code 0 resumes play; code 1 moves on to the give-up confirmation.
			if (nCode == 0)
			{
				eScean = E_SCEAN.SCEAN_PLAY;
			}
			else if (nCode == 1)
			{
				eScean = E_SCEAN.SCEAN_GIVEUP;
				setGiveUp();
			}
		}
		else if (type == typeof(BuyItemWindow))
		{
			if (nCode == 0)
			{
				// Play resumes only if isOpenWindowPast reports neither the check-fail window nor
				// the fail window. This keeps a purchase made from the last-moves prompt from
				// restarting the board behind it.
				if (!WinMng.isOpenWindowPast(WindowManager.E_WindowType.CHECK_FAIL_WINDOW) && !WinMng.isOpenWindowPast(WindowManager.E_WindowType.FAIL_WINDOW))
				{
					eScean = E_SCEAN.SCEAN_PLAY;
				}
			}
		}
		else if (type == typeof(BoughtItemWindow))
		{
			BoughtItemWindow boughtWin = window as BoughtItemWindow;
			int nItemType = boughtWin.getIemType();
			// The listed item types skip this block and the scene state stays unchanged. Any other
			// type updates the panel and returns to play.
			if (nItemType != 100 && nItemType != 10 && nItemType != 5 && nItemType != 6 && nItemType != 7)
			{
				if (nItemType == (int)ItemConstants.Item.SHAKE)
				{
					if (paramWindow != null)
					{
						paramWindow.updateShake();
					}
				}
				else if (nItemType == 9)
				{
					// Type 9 is the item offered by the check-fail purchase (nClientItemId 9).
					// Buying it adds five moves, continues the board and takes the slot out of
					// finished mode.
					paramWindow.addMoveCount(5);
					playWindow.continuDrowTherr();
					setSpeedUpSlot(false);
				}
				else if (paramWindow != null)
				{
					// Other items reload the panel from the user's stored count for that type.
					int nHaveNum = SceneBase.sys.UserInfo.stage_item[nItemType].nHave_item_num;
					paramWindow.setItem(nItemType, nHaveNum);
					paramWindow.updateUseItem();
				}
				eScean = E_SCEAN.SCEAN_PLAY;
			}
		}
		else if (type == typeof(GiveupWindow))
		{
			// Codes 0 and 1 resume play; any other code counts as giving up and starts the fail
			// flow.
			if (nCode == 0 || nCode == 1)
			{
				eScean = E_SCEAN.SCEAN_PLAY;
			}
			else
			{
				setFail();
			}
		}
		else if (type == typeof(FailWindow))
		{
			if (slot != null)
			{
				slot.pause(true);
			}
			// The slot is paused before the follow-up, which may open the start window or send a
			// request.
			closeAfterFailWindow(nCode);
		}
		else if (type == typeof(CheckFailWindow))
		{
			if (nCode == 1 || nCode == 0)
			{
				// Codes 0 and 1 accept the failure.
				setFail();
			}
			else if (nCode == 2)
			{
				// Code 2 opens the purchase window, or message 45 when IABManager.ChargeSupport is
				// false. The scene waits in SCEAN_BUY_ITEM either way.
				eScean = E_SCEAN.SCEAN_BUY_ITEM;
				slot.pause(true);
				if (!IABManager.ChargeSupport)
				{
					MessageWindow.Param msgParam = new MessageWindow.Param(45);
					WinMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, msgParam);
				}
				else
				{
					BuyItemWindow.Param buyParam = new BuyItemWindow.Param();
					buyParam.nClientItemId = 9;
					buyParam.dataInfo = SceneBase.sys.UserInfo.stage_item[buyParam.nClientItemId].storeItemInfo;
					WinMng.generateWindow(WindowManager.E_WindowType.BUY_ITEM_WINDOW, buyParam);
				}
			}
			else if (nCode == 3)
			{
				// Code 3 spends one owned DRAW_THREE for three more moves and records the use for
				// the result. For example, owning 2 leaves 1, and a gauge of 0 becomes 3.
				SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.DRAW_THREE].nHave_item_num--;
				paramWindow.addMoveCount(3);
				playWindow.continuDrowTherr();
				setSpeedUpSlot(false);
				setUseItem(SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.DRAW_THREE].nItem_type_id, 1);
				eScean = E_SCEAN.SCEAN_PLAY;
			}
		}
		else if (type == typeof(ResultWindow))
		{
			// Kept so the EpisodeWindow branch can finish this same result after the epilogue
			// closes.
			resultWin = window as ResultWindow;
			int nLevelID = gameData.nLevelID;
			// Every fifteenth level with gameData.bClear false shows an epilogue first. For
			// example, level 30 shows stage 2 (30 / 15), while level 31 goes straight on.
			if (nLevelID % 15 == 0 && !gameData.bClear)
			{
				// エピローグ表示.
				EpisodeWindow.Param episodeParam = new EpisodeWindow.Param();
				episodeParam.nStageNum = nLevelID / 15;
				episodeParam.type = EpisodeWindow.E_Type.EPILOGUE;
				WinMng.generateWindow(WindowManager.E_WindowType.EPISODE_WINDOW, episodeParam);
			}
			else
			{
				closeAfterResultWindow(resultWin, nCode);
			}
		}
		else if (type == typeof(EpisodeWindow))
		{
			if (nCode == 0)
			{
				closeAfterResultWindow(resultWin, nCode);
			}
		}
		else if (type == typeof(FriendRankingWindow))
		{
			// Closing the ranking with code 0 or 1 continues to the result screen.
			if (nCode == 1 || nCode == 0)
			{
				setResult();
			}
		}
		else if (type == typeof(StartWindow))
		{
			if (slot != null)
			{
				slot.pause(true);
			}

			// Code 0 goes back to stage select through a request; code 1 retries if the user has a
			// life left.
			if (nCode == 0)
			{
				nextScene = BASE_SCEAN_STAGE_SELECT;
				setRequest(19);
				eScean = E_SCEAN.SCEAN_REQUEST;
			}
			else if (nCode == 1)
			{
				if (SceneBase.sys.UserInfo.life > 0)
				{
					// The new Param keeps the level data and detail and takes the items chosen in
					// the start window. The slot's current exmode is written into both the saved
					// and the new Param.
					ActionProcess.Param saveParam = this.getIO<ActionProcess.Param>();
					ActionProcess.Param nextParam = new ActionProcess.Param();
					nextParam.levelGameData = saveParam.levelGameData;
					nextParam.levelDetail = saveParam.levelDetail;
					nextParam.useItemList = (result as StartWindow.Result).useItemData;
					if (slot.IsExMode)
					{
						saveParam.nChangeProbability = DataGetLevelDetail.PROBABILITY_ON;
					}
					else
					{
						saveParam.nChangeProbability = DataGetLevelDetail.PROBABILITY_OFF;
					}
					nextParam.nChangeProbability = saveParam.nChangeProbability;
					paramter = nextParam;
					startRetryPlay();
				}
				else
				{
					// With no lives left, the no-life window opens and the scene waits in
					// SCEAN_NO_LIFE.
					slot.pause(true);
					LifeNoWindow.Param lifeParam = new LifeNoWindow.Param();
					lifeParam.userInfo = SceneBase.sys.UserInfo;
					WinMng.generateWindow(WindowManager.E_WindowType.LIFE_NO_WINDOW, lifeParam);
					eScean = E_SCEAN.SCEAN_NO_LIFE;
				}
			}
		}
	}

	/// <summary>
	/// 失敗ウィンドウを閉じた後の処理.
	/// </summary>
	/// <param name="code">ウィンドウの結果.</param>
	protected virtual void closeAfterFailWindow(int code)
	{
		// Code 0 returns to stage select. Code 1 reopens the start window for the same level,
		// filled from gameData and the saved level detail. Other codes do nothing; subclasses may
		// override this.
		if (code == 0)
		{
			nextScene = BASE_SCEAN_STAGE_SELECT;
			setRequest(19);
			eScean = E_SCEAN.SCEAN_REQUEST;
		}
		else if (code == 1)
		{
			var saveParam = this.getIO<ActionProcess.Param>();
			StartWindow.Param winParam = new StartWindow.Param();
			winParam.data = sys.getLevelData(gameData.nLevelID);
			winParam.nStageNum = gameData.nLevelID;
			winParam.nStarAchievement = gameData.nStarNum;
			winParam.rankingInfo = saveParam.levelDetail.ranking_friend_info;
			winParam.nMaxUserScore = saveParam.levelDetail.max_user_score;
			winParam.sMyFaceUrl = sys.LoginInfo.img_url;
			winParam.nMyUserId = sys.GetUserId.user_id;
			winParam.nUserLevel = sys.UserInfo.userLevel;
			if (slot.IsExMode)
			{
				winParam.nChangeProbability = DataGetLevelDetail.PROBABILITY_ON;
			}
			else
			{
				winParam.nChangeProbability = DataGetLevelDetail.PROBABILITY_OFF;
			}
			WinMng.generateWindow(WindowManager.E_WindowType.START_WINDOW, winParam);
			eScean = E_SCEAN.SCEAN_START;
		}
	}

	/// <summary>
	/// リトライ開始処理.
	/// </summary>
	protected virtual void startRetryPlay()
	{
		// One life is taken locally, then the action scene is set as the next target and the
		// request is sent.
		SceneBase.sys.UserInfo.life--;
		nextScene = BASE_SCEAN_ACTION;
		setRequest(19);
		eScean = E_SCEAN.SCEAN_REQUEST;
	}

	/// <summary>
	/// リザルトウィンドウを閉じた後の処理.
	/// </summary>
	/// <param name="retWin">リザルトウィンドウ.</param>
	/// <param name="code">ウィンドウの結果.</param>
	protected virtual void closeAfterResultWindow(ResultWindow retWin, int code)
	{
		// Codes 0 and 1 both lead back to stage select; any other code leaves the scene where it
		// is.
		if (code == 0 || code == 1)
		{
			nextScene = BASE_SCEAN_STAGE_SELECT;
			setRequest(19);
			eScean = E_SCEAN.SCEAN_REQUEST;
		}
	}

	/***********************
	 * クリア時(リザルト)の演出開始処理.
	**********************/
	public void setPopClear()
	{
		Transform tran;
		SndMng.playJingle(6, false);
		eScean = E_SCEAN.SCEAN_CLEAR_POP;
		// Uses the same popup pattern as setPopStart; updateClearPop finishes it.
		popupWindow = GuiMng.createPrefabForNGUI("UI/Mobile/04_Game/KN_04PrfPopClear2", gmActionMain.transform);
		tran = popupWindow.transform.Find("PopBase");
		animPop = tran.GetComponent<Animator>();
	}

	//===========================リザルトウィンドウ関連==========================//
	
	/***********************
	 *	ゲーム終了時の演出開始
	**********************/
	public void setResult()
	{
		slot.pause(true);

		//クリア時にロック解除できるアイテムがあれば加算.
		if (!gameData.bClear)
		{
			// Each matching stage item adds ADD_UNLOCK_ITEM_NUM units to add_item_num, either
			// merging with an entry of the same id or appending a new one. For example, two
			// matching items give two grants of 2 each.
			for (var i = 0; i < SceneBase.sys.UserInfo.stage_item.Count; i++)
			{
				if (SceneBase.sys.UserInfo.stage_item[i].nUnLockLevel == gameData.nLevelID)
				{
					uint nItemTypeID = 0;
					uint nItemID = 0;
					nItemTypeID = SceneBase.sys.UserInfo.stage_item[i].nItem_type_id;
					uint nBaseID = 200;     // 通常アイテム.
					nItemID = ItemConstants.makeItemId(nBaseID, nItemTypeID);
					setAddItem(nItemID, ADD_UNLOCK_ITEM_NUM);
				}
			}
		}

		var saveParam = this.getIO<ActionProcess.Param>();
		RankingWindow.RankingParam param = new RankingWindow.RankingParam();
		param.rankingInfo = saveParam.levelDetail.ranking_friend_info;
		param.nMaxUserScore = saveParam.levelDetail.max_user_score;
		param.sMyFaceUrl = sys.LoginInfo.img_url;
		param.nMyUserId = sys.GetUserId.user_id;

		//　リザルトウィンドウの生成.
		ResultWindow.Param winParam = new ResultWindow.Param();
		winParam.nScore = paramWindow.nScoreNew;
		winParam.data = gameData;
		winParam.param = param;
		SndMng.stopBGM(false);
		SndMng.playJingle(7, false);


		// The result window opens at once while the level result is sent. eReqScean is set first
		// so that a successful response moves to SCEAN_RESULT. The unlock grants above must come
		// before this, because startRequest sends add_item_num as it stands.
		WinMng.generateWindow(WindowManager.E_WindowType.RESULT_WINDOW, winParam);

		eReqScean = E_SCEAN.SCEAN_RESULT;
		nGameClear = PARAM_CLEAR;		// サーバに報告用.
		setRequest(15);
		eScean = E_SCEAN.SCEAN_REQUEST;
	}

	/***********************
	 *	ゲームオーバー時の演出開始
	**********************/
	public void setFail()
	{
		slot.pause(true);

		var saveParam = this.getIO<ActionProcess.Param>();

		// 失敗画面表示.
		RankingWindow.RankingParam param = new RankingWindow.RankingParam();
		param.rankingInfo = saveParam.levelDetail.ranking_friend_info;
		param.nMaxUserScore = saveParam.levelDetail.max_user_score;
		param.sMyFaceUrl = sys.LoginInfo.img_url;
		param.nMyUserId = sys.GetUserId.user_id;

		FailWindow.Param winParam = new FailWindow.Param();
		winParam.nScore = paramWindow.nScoreNew;
		winParam.data = gameData;
		winParam.aryMission = paramWindow.getMissionObj();
		winParam.param = param;

		SndMng.playJingle(5, false, -1);

		WinMng.generateWindow(WindowManager.E_WindowType.FAIL_WINDOW, winParam);
		
		// Same order as setResult, but reported as not cleared, and success returns to SCEAN_FAIL.
		eReqScean = E_SCEAN.SCEAN_FAIL;
		nGameClear = PARAM_NO_CLEAR;		// サーバに報告用.
		setRequest(15);
		eScean = E_SCEAN.SCEAN_REQUEST;
	}

	/// <summary>
	/// [あと5mo]で切り札使用判定が0になった時の終了判定.(その時点でフレッシュが無ければ0表示になる).
	/// </summary>
	public void failDrowOver()
	{
		setCheckFail( 0 );	// 切り札要素3を失敗として表示.
	}

	/// <summary>
	/// 切り札要素3が残って(3コンボ)終了した時表示される追い込み表示.
	/// </summary>
	public void failNotOver()
	{
		setCheckFail( 1 );	// もう一コンボありましたよ～という表示.
	}

	/// <summary>
	///	残り5手判定開始.
	/// </summary>
	public void setCheckFail(int nCommentType)
	{
		slot.pause(true);
		CheckFailWindow.Param winParam = new CheckFailWindow.Param();
		winParam.nScore = paramWindow.nScoreNew;
		winParam.data = gameData;
		winParam.aryMission = paramWindow.getMissionObj();
		// The owned DRAW_THREE count is shown so the window can offer code 3, which spends one.
		winParam.nDrowThreeNum = SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.DRAW_THREE].nHave_item_num;
		winParam.nCommentType = nCommentType;

		bool bContinu = false;
		// bContinu is true when an item of type id 13002 was already recorded as used this
		// session, found by a linear scan.
		for (int i = 0; i < use_item_info.Count; i++)
		{
			if (use_item_info[i].item_type_id == 13002)
			{
				bContinu = true;
				break;
			}
		}

		winParam.bContinu = bContinu;

		WinMng.generateWindow(WindowManager.E_WindowType.CHECK_FAIL_WINDOW, winParam);
		eScean = E_SCEAN.SCEAN_CHECK_FAIL;
	}

	/// <summary>
	/// タイトルに戻る時の判定表示.
	/// </summary>
	public void setGiveUp()
	{
		slot.pause(true);

		WinMng.generateWindow(WindowManager.E_WindowType.GIVEUP_WINDOW, null);
		eScean = E_SCEAN.SCEAN_GIVEUP;
	}

	/***********************
	 *	フレンドランキング表示.
	**********************/
	public void setFriendRanking()
	{
		slot.pause(true);
		var saveParam = this.getIO<ActionProcess.Param>();
		FriendRankingWindow.Param winParam = new FriendRankingWindow.Param();
		winParam.nMaxUserScore = paramWindow.getScore();
		winParam.sMyFaceUrl = sys.LoginInfo.img_url;
		winParam.nMyUserId = sys.GetUserId.user_id;
		winParam.nMyUserName = sys.LoginInfo.name;
		winParam.gameData = gameData;
		// Only the first ranking entry is shown. checkFriendRanking opens this window only when
		// that list is non-empty.
		winParam.dataFriend = saveParam.levelDetail.ranking_friend_info[0];
		WinMng.generateWindow(WindowManager.E_WindowType.FRIEND_RANKING_WINDOW, winParam);

		eScean = E_SCEAN.SCEAN_FRIEND_RANK;
	}

    private void showErrorWin(int nMessageId, int nRequestId)
    {
        // The request id rides on the message, so for retry ids onCloseWindow can resend that
        // request.
        MessageWindow.Param param = new MessageWindow.Param(nMessageId);
        param.nRequestId = nRequestId;
        WinMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param);
    }


	/***********************
	 * フレンドランキングが表示している人が自分よりスコアが低いかチェック.
	**********************/
	public void checkFriendRanking()
	{
		bool bOpen = false;
		FacebookManager face = Singleton<FacebookManager>.getInstance();
		var saveParam = this.getIO<ActionProcess.Param>();
		// The ranking opens only when the user is logged in, the list has an entry, that first
		// entry is another user, and its score is at or below the current one. For example, a
		// friend at 1200 against your 1500 opens it; a friend at 1600 goes straight to the result.
		if( face.isLogin && saveParam.levelDetail.ranking_friend_info.Count > 0 && saveParam.levelDetail.ranking_friend_info[0].user_id != SceneBase.sys.GetUserId.user_id && saveParam.levelDetail.ranking_friend_info[0].score <= paramWindow.getScore() )
		{
			bOpen = true;
		}

		if( !bOpen )
		{
			this.setResult();
		}
		else
		{
			this.setFriendRanking();
		}
	}

	/***********************
	 *	アイテム使用開始処理.
	**********************/
	public void startUseItem( int nItemSpriteType )
	{
		if( playWindow != null )
		{
			// Nothing happens unless the play window accepts the item. Only then does the slot
			// pause and the explanation popup appear.
			if( playWindow.setUseItem( nItemSpriteType ) )
			{
				slot.pause(true);
				eScean = E_SCEAN.SCEAN_USE_ITEM;
				playWindow.setUseItem( nItemSpriteType );
				paramWindow.selectUseItem( nItemSpriteType, true );

				itemExplanation = new ItemExplanation();
				GameObject obj = GuiMng.createPrefabForNGUI("UI/Mobile/04_Game/KN_04PrfItemExplanation", gmActionMain.transform, "ItemExplanation");
                // The sprite type doubles as the index into stage_item.
                uint nItemID = SceneBase.sys.UserInfo.stage_item[(int)nItemSpriteType].nItem_id;
				itemExplanation.setupItemExplanation(obj, nItemID, nItemSpriteType);                    
			}
		}
	}

	/***********************
	 *	アイテム使用終了処理.
	**********************/
	public void endUseItem( int nItemType, bool bUseItem)
	{
		// Runs whether or not the item was used, and closes the explanation made by startUseItem,
		// so it must follow that call.
		slot.pause(false);
		eScean = E_SCEAN.SCEAN_PLAY;
		itemExplanation.deleteItemExplanation();
		itemExplanation = null;

		// 使用する時だけ有効.
		if( bUseItem )
		{
			paramWindow.submitItem( nItemType );
			paramWindow.selectUseItem( nItemType, false );

			uint nItemTypeID = 0;
			nItemTypeID = SceneBase.sys.UserInfo.stage_item[nItemType].nItem_type_id;
			setUseItem(nItemTypeID, 1);

		}
		paramWindow.updateUseItem();				// パネル同期.

	}

	/***********************
	 *	スロットスピードアップ制御.
	**********************/
	public void setSpeedUpSlot( bool bFinished )
	{
		// True locks the slot in finished mode. False returns it to normal, as done after extra
		// moves are granted.
		slot.IsPuzzleFinished = bFinished;
	}

	/***********************
	 *	シェイク処理開始.
	**********************/
	protected void startShake()
	{
        SndMng.playSe(24, true);
		playWindow.startShake();
        //TGS版ではシェイクの所持数を減らさない.
        if ( !VersionData.IsVersion(VersionData.E_VER.TGS) )
        {
            SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.SHAKE].nHave_item_num--;
        }
        if (paramWindow != null)
        {
			paramWindow.updateShake();
		}

        // Every shake records one use of the SHAKE type in use_item_info, even when the owned
        // count is not reduced.
        uint nItemTypeID = 0;
        nItemTypeID = SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.SHAKE].nItem_type_id;
        setUseItem(nItemTypeID, 1);
	}

	/// <summary>
	/// チュートリアル用動的シェイク回数追加.
	/// </summary>
	/// <param name="nShakeNum">加算回数.</param>
	public void addShakeNum( int nShakeNum )
	{
        // Each grant is recorded in add_item_num so it reaches the server with the result. With no
        // paramWindow, nothing is added or recorded.
        if (paramWindow != null)
        {
			paramWindow.addShakeEff(nShakeNum);
            uint nItemID = 0;
            uint nBaseID = 200;     // 通常アイテム.
            nItemID = ItemConstants.makeItemId(nBaseID, 15002);     // シェイクID
            setAddItem(nItemID, nShakeNum);
		}
	}

	/// <summary>
	/// チュートリアル用動的シェイク回数追加.
    /// （対象が0個だった時のみ追加）
	/// </summary>
	public void addTutorialShake()
	{
        // Skips the grant when the user already owns a shake.
        if (SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.SHAKE].nHave_item_num <= 0)
        {
            if (paramWindow != null)
            {
                paramWindow.addShakeEff(1);
                uint nItemID = 0;
                uint nBaseID = 200;     // 通常アイテム.
                nItemID = ItemConstants.makeItemId(nBaseID, 15002);     // シェイクID
                setAddItem(nItemID, 1);
            }
        }
	}

	/// <summary>
	/// シェイク表示オブジェクトをスロットより前に出す.
	/// </summary>
	/// <param name="nDepth"></param>
	public void setDepthShake(int nDepth = 13)
	{
		// Does nothing before paramWindow exists. The default depths run shake 13, score 14,
		// mission 15, morry 16.
		if( paramWindow != null )
		{
			paramWindow.setDepthShake( nDepth );
		}
	}

	/// <summary>
	/// モリーメッターをスロットより前に出す.
	/// </summary>
	/// <param name="nDepth"></param>
	public void setDepthMorry(int nDepth = 16)
	{
		if( paramWindow != null )
		{
			paramWindow.setDepthMorry( nDepth );
		}
	}
	/// <summary>
	/// スコア表示オブジェクトをスロットより後に出す.
	/// </summary>
	/// <param name="nDepth"></param>
	public void setDepthScore(int nDepth = 14)
	{
		if( paramWindow != null )
		{
			paramWindow.setDepthScore( nDepth );
		}
	}
	/// <summary>
	/// ミッション表示オブジェクトをスロットより後に出す.
	/// </summary>
	/// <param name="nDepth"></param>
	public void setDepthMission(int nDepth = 15)
	{
		if( paramWindow != null )
		{
			paramWindow.setDepthMission( nDepth );
		}
	}

	/// <summary>
	/// チュートリアル時の背景変更.
	/// </summary>
	public void setSlotTutorial(bool bTutorial)
	{
		if( slot != null )
		{
			slot.switchDepth( bTutorial );
		}
	}

	/// <summary>
	/// 基準となるシーンに移動する時のメソント.
	/// </summary>
	public void changeBaseScene()
	{
		if(  nextScene == BASE_SCEAN_STAGE_SELECT )
		{
			// Stars are saved through clearStagePlace only for a cleared game, using the stars
			// read from paramWindow.
			if( nGameClear == PARAM_CLEAR )
			{
				// セーブデータ更新
				if( paramWindow != null )
				{
					SceneBase.sys.clearStagePlace( gameData.nLevelID, paramWindow.getStars(), false );
					// Returning to stage select drops the action Param.
					paramter = null;
					// アクション終了.
					setBlackFadeOut();
					ePhase = E_Phase.FADE_OUT;
				}
			}
			else 
			{
				// A failed game leaves without saving.
				paramter = null;
				// アクション終了.
				setBlackFadeOut();
				ePhase = E_Phase.FADE_OUT;
			}
		}
		else if( nextScene == BASE_SCEAN_ACTION )
		{
			// Going to the action scene keeps paramter, which holds the retry Param built in
			// onCloseWindow.
			setBlackFadeOut();
			ePhase = E_Phase.FADE_OUT;
		}
	}

	//=================================通信関連=================================//
	protected void setRequest( int nRequestID)
	{
		this.nRequestID = nRequestID;
		// SCEAN_REQUEST holds until endRequest changes the state.
		eScean = E_SCEAN.SCEAN_REQUEST;
		startRequest();
	}

	protected void startRequest()
	{
		// Four request kinds are handled; a stored code that matches none of them sends nothing.
		if( nRequestID == (int)ConnectMng.Request.J_REQUEST_GET_START_LEVEL)
		{
            SceneBase.sys.ConnectMnger.reqGetStartLevel(gameData.nLevelID, new ConnectMng.returnDelegate(endRequest));
		}
		else if( nRequestID == (int)ConnectMng.Request.J_REQUEST_SET_LEVEL_RESULT)
		{
            int probability;
			// The probability flag sent with the result mirrors the slot's exmode at the moment of
			// sending.
			if (slot.IsExMode)
			{
                probability = DataGetLevelDetail.PROBABILITY_ON;
			}
			else
			{
                probability = DataGetLevelDetail.PROBABILITY_OFF;
			}
            SceneBase.sys.ConnectMnger.reqSetLevelResult(gameData.nLevelID, use_item_info.ToArray(), slot_info.ToArray(), nGameId, draw_num, add_item_num.ToArray(), paramWindow.getStars(), paramWindow.getScore(), nGameClear, playWindow.getDeleteRainbowNum(), probability, new ConnectMng.returnDelegate(endRequest));
		}
		else if( nRequestID == (int)ConnectMng.Request.J_REQUEST_GET_ITEM_LIST)
		{
            SceneBase.sys.ConnectMnger.reqGetItemList(3, gameData.nLevelID, new ConnectMng.returnDelegate(endRequest));
		}
        else if (nRequestID == (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE)
        {
            // Set before the life check so its callback continues to changeBaseScene.
            nChkLifeEndDisp = CHECK_LIFE_END_GAME_FINE;
            SceneBase.sys.ConnectMnger.reqCheckLife(new ConnectMng.returnDelegate(endRequest));
        }
	}

	/// <summary>
    /// 通信終了時の処理
	/// </summary>
	/// <param name="returnObj"></param>
	protected void endRequest( int nRequestID, System.Object returnObj = null )
    {
        if (nRequestID == (int)ConnectMng.Request.J_REQUEST_GET_START_LEVEL)
        {
            DataGetStartLevel backData = returnObj as DataGetStartLevel;
            WinMng.NoLifeError = false;

            if (backData.response_code == 0)
            {
                // On success a life is taken locally and the game id is stored for the later
                // result. Request 11 is then chained, with eReqScean reset to SCEAN_INIT.
                SceneBase.sys.UserInfo.life -= 1;

                nGameId = backData.game_id;
                eScean = E_SCEAN.SCEAN_REQUEST;
                eReqScean = E_SCEAN.SCEAN_INIT;

                setRequest(11);

            }
            else if( backData.response_code == MessageData.getErroCode(35))
            {
                showErrorWin(35, nRequestID);
           }
            else if (backData.response_code == MessageData.getErroCode(36))
            {
                // This error switches the life check into no-life mode, so its callback opens the
                // no-life window instead of changing scene.
                nChkLifeEndDisp = CHECK_LIFE_END_NO_LIFE;
                WinMng.NoLifeError = true;
                SceneBase.sys.ConnectMnger.reqCheckLife(new ConnectMng.returnDelegate(endRequest));
            }
            else
            {
                // Unrecognised response codes show message 23, which onCloseWindow handles by
                // fading to Boot.
                showErrorWin(23, nRequestID);
            }
        }
        else if (nRequestID == (int)ConnectMng.Request.J_REQUEST_SET_LEVEL_RESULT)
        {
            DataSetLevelResultInfo backData = returnObj as DataSetLevelResultInfo;

            if (backData.response_code == 0)
            {
                // Success restores the state saved in eReqScean, for example SCEAN_RESULT after
                // setResult or SCEAN_FAIL after setFail.
                eScean = eReqScean;
            }
            else if (backData.response_code == MessageData.getErroCode(37))
            {
                showErrorWin(37, nRequestID);
            }
            else if (backData.response_code == MessageData.getErroCode(38))
            {
                showErrorWin(38, nRequestID);
            }
            else
            {
                showErrorWin(23, nRequestID);
            }
        }
        else if (nRequestID == (int)ConnectMng.Request.J_REQUEST_GET_ITEM_LIST)
        {
            DataGetItemList backData = returnObj as DataGetItemList;

            if (backData.response_code == 0)
            {
                // The store list replaces the previous one as a whole.
                storeItemInfo = backData.store_item_info;
                eScean = eReqScean;

            }
            else
            {
                showErrorWin(23, nRequestID);
            }
        }
        else if (nRequestID == (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE)
        {
            DataCheckLife backData = returnObj as DataCheckLife;

            if (backData.response_code == 0)
            {
                // The mode set before the check decides whether to change scene or to show the
                // no-life window.
                if (nChkLifeEndDisp == CHECK_LIFE_END_GAME_FINE)
                {
                    changeBaseScene();
                }
                else if (nChkLifeEndDisp == CHECK_LIFE_END_NO_LIFE)
                {
                    LifeNoWindow.Param param = new LifeNoWindow.Param();
                    param.userInfo = sys.UserInfo;
                    WinMng.generateWindow(WindowManager.E_WindowType.LIFE_NO_WINDOW, param);

                    eScean = E_SCEAN.SCEAN_NO_LIFE;
                }
            }
            else
            {
                showErrorWin(23, nRequestID);
            }
        }
    }

	protected void setUseItem(uint nItemTypeID, int nUseItemNum)
	{
		bool bNewInfo = false;
		// Merges by item type id: adding 1 to an existing entry of 2 gives 3. bNewInfo turns true
		// when a match is found, so a new entry is appended only when none matched.
		for (int i = 0; i < use_item_info.Count; i++)
		{
			if (use_item_info[i].item_type_id == nItemTypeID)
			{
				use_item_info[i].item_num += nUseItemNum;
				bNewInfo = true;
				break;
			}
		}
		if (!bNewInfo)
		{
            SetLevelResultUseItemInfo setLevelResultUseItemInfo = new SetLevelResultUseItemInfo();
			setLevelResultUseItemInfo.item_type_id = nItemTypeID;
			setLevelResultUseItemInfo.item_num = nUseItemNum;
			use_item_info.Add(setLevelResultUseItemInfo);
		}
	}

	protected void setAddItem(uint nItemID, int nAddItemNum)
	{
		bool bNewInfo = false;
		// Same merge rule as setUseItem, keyed by item id.
		for (int i = 0; i < add_item_num.Count; i++)
		{
			if (add_item_num[i].item_id == nItemID)
			{
				add_item_num[i].item_num += nAddItemNum;
				bNewInfo = true;
				break;
			}
		}
		if (!bNewInfo)
		{
			SetLevelResultAddItemInfo setLevelResultAddItemInfo = new SetLevelResultAddItemInfo();
			setLevelResultAddItemInfo.item_id = nItemID;
			setLevelResultAddItemInfo.item_num = nAddItemNum;
			add_item_num.Add(setLevelResultAddItemInfo);
		}
	}

	/// <summary>
    /// スロットの当選情報を加算していく.
	/// </summary>
	/// <param name="nSlotWinID"></param>
	/// <param name="nUseItemNum"></param>
	protected void setWinSlot(uint nSlotWinID, int nUseItemNum)
	{
		bool bNewInfo = false;
		// Same merge rule, keyed by slot_id.
		for (int i = 0; i < slot_info.Count; i++)
		{
			if (slot_info[i].slot_id == nSlotWinID)
			{
				slot_info[i].slot_num += nUseItemNum;
				bNewInfo = true;
				break;
			}
		}
		if (!bNewInfo)
		{
			SetLevelResultSlotInfo setLevelResultSlotInfo = new SetLevelResultSlotInfo();
			setLevelResultSlotInfo.slot_id = nSlotWinID;
			setLevelResultSlotInfo.slot_num = nUseItemNum;
			slot_info.Add(setLevelResultSlotInfo);
		}
	}

    //------------------------------------------------------------
    // デバッグ用処理を発動するかをチェック
    //------------------------------------------------------------
	public void checkDebug() {

		// Each call handles at most one of clear or fail, and they take precedence. The value
		// fields are only applied on a call where neither flag is set.
		if( bClear )
		{
			bClear = false;
            setResult();
		}
		else if( bFail )
		{
			bFail = false;
            setFail();
		}
		else 
		{
			if( nMove > 0 )
			{
				((ParamWindow)paramWindow).changeMoveCount( nMove );
				nMove = -1;
			}

            //体力（無制限の救済アイテム）のデバッグ追加.
            if (nLife >= 0)
            {
                sys.UserInfo.life = nLife;
                nLife = -1;
            }

            if (nCrossFireDebug >= 0)
            {
                // Adds to the owned crossfire count and records a matching grant for the result.
                SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.CROSSFIRE].nHave_item_num = SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.CROSSFIRE].nHave_item_num + nCrossFireDebug;
                paramWindow.setItem(0, nCrossFireDebug);
                paramWindow.updateUseItem();
                uint nItemID = 0;
                uint nBaseID = 200;     // 通常アイテム.
                nItemID = ItemConstants.makeItemId(nBaseID, 11003);
                setAddItem(nItemID, nCrossFireDebug);
                nCrossFireDebug = -1;
            }
            if (nShakeDebug >= 0)
            {
                paramWindow.addShakeNum(nShakeDebug);
                uint nItemID = 0;
                uint nBaseID = 200;     // 通常アイテム.
                nItemID = ItemConstants.makeItemId(nBaseID, 15002);     // シェイクのアイテムID.
                setAddItem(nItemID, nShakeDebug);
                nShakeDebug = -1;
            }
            if (nDrowThreeDebug >= 0)
            {
                // Only the local DRAW_THREE count changes; no grant is recorded.
                SceneBase.sys.UserInfo.stage_item[(int)ItemConstants.Item.DRAW_THREE].nHave_item_num += nDrowThreeDebug;
                nDrowThreeDebug = -1;
            }
		}
    }
}
