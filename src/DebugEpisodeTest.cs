/*
 * Debug scene that plays a prologue or epilogue episode for a chosen stage. awakeScene builds the
 * UI, loads guest character data and registers both message files as message groups 700 and 710.
 * It also wires every UIMessage in the prefab to onButtonClick. updateScene moves from fade in to
 * waiting for input, then fade out and exit, and only the exit button leaves the waiting phase.
 * The check button reads the check boxes and the stage number and confirms that messages exist
 * before opening the episode window.
 */
using UnityEngine;

/// <summary>
/// エピソードデバッグテスト.
/// </summary>
public class DebugEpisodeTest : SceneBase {
	// _/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	public enum E_Phase {
		/// <summary>
		/// Phases advance in declaration order, and WAIT_INPUT is left only through the exit button
		/// in onButtonClick.
		/// </summary>
		INIT,
		FADE_IN,
		WAIT_INPUT,
		FADE_OUT,
		EXIT
	}
	
	/* =============================================================
	 * Const
	 */
	private readonly string PROLOGUE_CHECK_GO = "ConfigWindow/LabelList/Prologue/CheckBox/Check";
	/// <summary>
	/// These paths are relative to the prefab root. The check objects show which option is
	/// selected, and the value label holds the typed stage number.
	/// </summary>
	private readonly string EPILOGUE_CHECK_GO = "ConfigWindow/LabelList/Epilogue/CheckBox/Check";
	private readonly string STAGE_NUM_GO	  = "ConfigWindow/LabelList/StageNumber/Input/Value";
	
	/* =============================================================
	 * Variable
	 */
	private GameObject prefabGo		 = null;
	private E_Phase ePhase			 = E_Phase.INIT;
	private GameObject epiCheckGo	 = null;		// エピソードチェックボックス
	private GameObject proCheckGo	 = null;		// プロローグチェックボックス
	private UILabel stageNumLabel	 = null;		// ステージ番号
	
	// _/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	/// <summary>
	/// 初起動.
	/// </summary>
	public override void awakeScene () {
		// Scene起動時にPrefabにして置いたUIを読み込む.
		prefabGo = GuiMng.createPrefabForNGUI( "UI/Common/PGTest/KN_PGPrfEpisodeDbg", config.getAnchor().transform, "DebugEpisode" );
		
		// A null result skips the guest character data instead of parsing it.
		string text = ResMng.loadFileJsonApp( "GuestCharaData" );
		if ( text != null ) {
			GuestCharaData.DataList gcdList = LitJson.JsonMapper.ToObject<GuestCharaData.DataList>( text );
			GuestCharaData.setData( gcdList );
		}
		
		loadMessageData();
		
		// メッセージイベント登録.
		UIMessage[] uiMes = prefabGo.GetComponentsInChildren<UIMessage>();
		foreach ( UIMessage uim in uiMes ) {
			uim.addEventListener( UIMessage.E_Event.CLICK, onButtonClick );
		}
		
		Transform tf  = prefabGo.transform;
		// Each Find result is used without a check, so the prefab must contain all three paths.
		proCheckGo    = tf.Find( PROLOGUE_CHECK_GO ).gameObject;
		epiCheckGo    = tf.Find( EPILOGUE_CHECK_GO ).gameObject;
		stageNumLabel = tf.Find( STAGE_NUM_GO ).GetComponent<UILabel>();
		
		// Prologue starts checked, which makes it the type the check button uses until the boxes
		// are toggled.
		proCheckGo.SetActive( true );	// プロローグON.
		stageNumLabel.text = "1";		// ステージ番号を1にしておく.
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void updateScene () {
		switch ( ePhase ) {
		case E_Phase.INIT:
			setBlackFadeIn( 0.8f );							// 黒フェード開始.
			ePhase = E_Phase.FADE_IN;
			break;
		case E_Phase.FADE_IN:
			if ( isFadeEnd() == true ) {
				ePhase = E_Phase.WAIT_INPUT;
			}
			break;
		case E_Phase.WAIT_INPUT:	// InputControllerからの入力待ち.
			break;
		case E_Phase.FADE_OUT:
			if ( isFadeEnd() == true ) {
				ePhase = E_Phase.EXIT;
			}
			break;
		case E_Phase.EXIT:
			sceneExit( new SceneBase.EndResult( 0 ) );
			break;
		}
	}

	/// <summary>
	/// 破棄時処理.
	/// </summary>
	public override void destroyScene () {
		// UI破棄.
		if ( prefabGo != null ) {
			Object.Destroy( prefabGo );
		}
	}
	
	/* --------------- Private Function --------------- */
	/// <summary>
	/// ボタンがクリックされたコールバック.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="param">Parameter.</param>
	protected void onButtonClick( UIMessage message, object param ) {
		// Dispatches on the clicked object's name, so the prefab objects must keep these exact
		// names.
		GameObject go = message.gameObject;
		string name   = go.name;
		switch ( name ) {
		case "CheckButton":
			
			EpisodeWindow.Param eParam = new EpisodeWindow.Param();
			// The type depends only on the prologue check. When that check is inactive, epilogue
			// is chosen even if the epilogue check is also off.
			if ( proCheckGo.activeSelf == true ) {
				eParam.type = EpisodeWindow.E_Type.PROLOGUE;
			} else {
				eParam.type = EpisodeWindow.E_Type.EPILOGUE;
			}
			
			// ステージ番号.
			string sNum = stageNumLabel.text;
			int nStage = 0;
			// Text that does not parse, such as an empty label or "abc", becomes 1 both in the
			// value used and in the label. A parsed 0 or negative number passes through unchanged.
			if ( int.TryParse( sNum, out nStage ) == false ) {
				nStage = 1;
				stageNumLabel.text = nStage.ToString();
			}
			
			// エピソードデータ.
			if ( checkMessageData( eParam.type, nStage ) == false ) {
				DebugUtil.LogError( "Message is Nothing!" );
				break;
			}
			
			// パラメータ生成.
			eParam.nStageNum = nStage;
			
			// エピソード開始.
			WinMng.generateWindow( WindowManager.E_WindowType.EPISODE_WINDOW, eParam, true );
			break;
		case "CheckBox":
			// A check box click flips its own check and gives the other check this box's previous
			// state, so the pair swaps. With prologue on and epilogue off, clicking either box
			// gives prologue off and epilogue on.
			Transform parent = go.transform.parent;
			string pName	 = parent.gameObject.name;
			if ( pName == "Prologue" ) {
				bool bOnOff = proCheckGo.activeSelf;
				if ( proCheckGo.activeSelf == true ) {
					proCheckGo.SetActive( false );
				} else {
					proCheckGo.SetActive( true );
				}
				epiCheckGo.SetActive( bOnOff );
			} else {
				// Any parent other than Prologue is treated as the epilogue box.
				bool bOnOff = epiCheckGo.activeSelf;
				if ( epiCheckGo.activeSelf == true ) {
					epiCheckGo.SetActive( false );
				} else {
					epiCheckGo.SetActive( true );
				}
				proCheckGo.SetActive( bOnOff );
			}
			break;
		case "ExitButton":
			// Ignored outside WAIT_INPUT, so clicks during a fade cannot start another one.
			if ( ePhase == E_Phase.WAIT_INPUT ) {
				setBlackFadeOut( 0.8f );
				ePhase = E_Phase.FADE_OUT;
			}
			break;
		}
	}

	/// <summary>
	/// メッセージファイル読み込み.
	/// </summary>
	private void loadMessageData() {
		string jsonText = string.Empty;
		ResourceManager resMng = Singleton<ResourceManager>.getInstance();
		
		// Each file's list is stored under the group id at the same index, so these two arrays
		// must stay the same length and order. checkMessageData looks up the same 700 and 710.
		string[] datafile = new string[] {
			"PrologueData",
			"EpilogueData"
		};
		int[] groupId = new int[] {
			700,	// プロローグ.
			710		// エピローグ.
		};
		
		for ( int i = 0; i < datafile.Length; i++ ) {
			jsonText = resMng.loadFileJsonApp( datafile[i] );
			StoryMessageList st = LitJson.JsonMapper.ToObject<StoryMessageList>( jsonText );
			
			MessageData.setMessageData( groupId[i], st.aDataList, true );
		}
	}

	/// <summary>
	/// メッセージデータのチェック.
	/// </summary>
	/// <returns><c>true</c>, if message data was checked, <c>false</c> otherwise.</returns>
	/// <param name="type">E_Type.</param>
	/// <param name="stageNum">Stage number.</param>
	private bool checkMessageData( EpisodeWindow.E_Type type, int stageNum ) {
		// Returns true only when the group for the type holds at least one message for stageNum. A
		// null list and an empty list both count as missing.
		System.Collections.Generic.List<MessageBase> messageList = null;
		if ( type == EpisodeWindow.E_Type.PROLOGUE ) {
			messageList = MessageData.getMessageByGroup( 700, stageNum );
		} else {
			messageList = MessageData.getMessageByGroup( 710, stageNum );
		}
		
		if ( messageList == null || messageList.Count <= 0 ) {
			return false;
		}
		return true;
	}
}
