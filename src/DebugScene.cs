using UnityEngine;

public class DebugScene : SceneBase {
	
	enum E_Phase {
		E_INIT,
		E_IDEL,
		E_FADEIN,
		E_FADEOUT,
		E_NEXTSCENE,
	};

	GameObject goMenuUI = null;
	private E_Phase ePhase = E_Phase.E_INIT;
	
	private string sNextScene = string.Empty;
	
	/// <summary>
	/// エントリー
	/// </summary>
	public override void awakeScene () {
		/*----------------------------------------------
		 * Cameraセットアップ.
		 *---------------------------------------------*/
		Camera uICamera = config.getUICamera().GetComponent< Camera >();
		// The UI camera clears depth only, so whatever was drawn beneath stays visible.
		uICamera.clearFlags = CameraClearFlags.Depth;
		
		/*----------------------------------------------
		 * Localizeセットアップ.
		 *---------------------------------------------*/
		if ( config.sLanguage == CommonDefine.LANG_JPN ) {
			TextAsset asset = ResMng.loadLocalizeFile( "Japanese" );
			Localization.Load( asset );
			// The text asset is unloaded right after Localization.Load has read it.
			UnityEngine.Resources.UnloadAsset( asset );
			Localization.language = CommonDefine.LANG_JPN;
		} else {
			TextAsset asset = ResMng.loadLocalizeFile( "English" );
			Localization.Load( asset );
			UnityEngine.Resources.UnloadAsset( asset );
			Localization.language = CommonDefine.LANG_ENG;
		}
		
		// The asset bundle list is set up in awake, before updateScene loads master data.
		Singleton<AssetBundleManager>.getInstance().listInit();
		
		// The account kept by an earlier start is handed on here, as Title does, for the level test's requests.
		if ( SystemData.loadAccount( 0 ) ) {
			sys.GetUserId.user_id = SystemData.GameUserID;
			sys.GetUserId.password = SystemData.GameAccountPassword;
		}
	}
	
	/// <summary>
	/// アップデート
	/// </summary>
	public override void updateScene () {
		switch ( ePhase ) {
		
		case E_Phase.E_INIT:
			// Master data and the menu are built on the first update, not in awake, after
			// localization is ready.
			loadMasterData();
			createMenuUI();
			
			// A zero-length fade; the phase goes straight to E_IDEL without waiting in E_FADEIN.
			setBlackFadeIn( 0.0f );
			ePhase = E_Phase.E_IDEL;
			break;
			
		case E_Phase.E_FADEIN:
			if ( true == isFadeEnd() ) {
				ePhase = E_Phase.E_IDEL;
			}
			break;
		
		case E_Phase.E_FADEOUT:
			if ( true == isFadeEnd() ) {
				ePhase = E_Phase.E_NEXTSCENE;
			}
			break;
		
		case E_Phase.E_NEXTSCENE:
			// Runs on every update while in this phase; nothing shown here sets E_FADEOUT or
			// sNextScene.
			sceneChange( sNextScene, true, null );
			break;
		}
	}

	/// <summary>
	/// シーン破棄時
	/// </summary>
	public override void destroyScene () {
		if ( null != goMenuUI ) {
			Object.Destroy( goMenuUI );
		}
	}
	
	/// <summary>
	/// 子Sceneが終了した時
	/// </summary>
	/// <param name="scene">終了したScene</param>
	/// <param name="result">結果</param>
	public override void endSubSceneNotify ( SceneBase scene, EndResult result ) {
		System.Type subType = scene.GetType();
		
		// DebugGameSelect and DebugLevelEditor return without a fade, while the slot and episode tests faded out
		// themselves and so need a fade in. Any other sub-scene leaves the menu hidden.
		if ( typeof( DebugGameSelect ) == subType || typeof( DebugLevelEditor ) == subType ) {
			showMenuUI();
		}
		else
		if ( typeof( DebugSlotTest ) == subType || typeof( DebugEpisodeTest ) == subType ) {
			showMenuUI();
			setBlackFadeIn( 0.8f );
			ePhase = E_Phase.E_FADEIN;
		}
	}

	/// <summary>
	/// メニューUIを作成
	/// </summary>
	private void createMenuUI() {
		goMenuUI = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/PGTest/KN_PGPrfDebugMenu", null, null );
		
		UIMessage[] listener = goMenuUI.GetComponentsInChildren<UIMessage>();
		foreach ( UIMessage l in listener ) {
			l.addEventListener( UIMessage.E_Event.CLICK, onButtonClick );
		}
	}
	
	/// <summary>
	/// メニューUIを非表示
	/// </summary>
	private void hideMenuUI() {
		if ( null != goMenuUI ) {
			goMenuUI.SetActive( false );
		}
	}
	
	/// <summary>
	/// メニューUIを表示
	/// </summary>
	private void showMenuUI() {
		if ( null != goMenuUI ) {
			goMenuUI.SetActive( true );
		}
	}
	
	/// <summary>
	/// ボタンをクリックした時
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="param">Parameter.</param>
	private void onButtonClick ( UIMessage message, System.Object param ) {
		GameObject go = message.gameObject;
		switch ( go.name ) {
		
		case "LevelTest":
			hideMenuUI();
			entrySubScene< DebugGameSelect >();
			break;
		
		case "LevelEdit":
			hideMenuUI();
			entrySubScene< DebugLevelEditor >();
			break;
		
		case "SlotTest":
			hideMenuUI();
			entrySubScene< DebugSlotTest >();
			break;
		
		case "EpisodeTest":
			hideMenuUI();
			entrySubScene< DebugEpisodeTest >();
			break;
		}
	}
	
	/// <summary>
	/// Masterデータを読み込んで構築する
	/// </summary>
	private void loadMasterData() {
		string jsonText = string.Empty;
		
		ResourceManager resMng = Singleton<ResourceManager>.getInstance();
		
		// 本体設定.
		jsonText = resMng.loadFileJson( "KannaSetting" );
		if ( jsonText != null ) {
			KannaSetting.Data data = LitJson.JsonMapper.ToObject<KannaSetting.Data>( jsonText );
			
			KannaSetting.setData( data );
		}
		
		// SlotEffectData.　スロットマシンのエフェクトデータ.
		jsonText = resMng.loadFileJson( "SlotEffectData" );
		if ( jsonText != null ) {
			SlotEffectData.DataList dataList = LitJson.JsonMapper.ToObject<SlotEffectData.DataList>( jsonText );
			
			SlotEffectData.setData( dataList );
		}
		
		// LizhiWeightData.　リチ猫レートデータ.
		jsonText = resMng.loadFileJson( "LizhiWeightData" );
		if ( jsonText != null ) {
			LizhiWeightData.DataList list = LitJson.JsonMapper.ToObject<LizhiWeightData.DataList>( jsonText );
			LizhiWeightData.setData( list );
		}
		
		// SlotBonusData.　投入数、配当レートデータ.
		jsonText = resMng.loadFileJson( "BonusData" );
		if ( jsonText != null ) {
			SlotBonusData.DataList dataList = LitJson.JsonMapper.ToObject<SlotBonusData.DataList>( jsonText );
			
			SlotBonusData.setData( dataList );
		}
	
		jsonText = resMng.loadFileJson( "OpenStageData" );
		if ( jsonText != null ) {
			OpenStageData.setData( LitJson.JsonMapper.ToObject<OpenStageData.DataList>( jsonText ) );
		}
	
		/* ------------ 配列インデックス&リールテーブル構築 ------------ */
		ReelPatternData.createDataList();
		
		// The messages, the item unlock levels and ItemData that the level test's screens read load as at
		// the normal start.
		AppInitCheck.loadTextDataApp();
		AppInitCheck.loadItemData();
	}
}
