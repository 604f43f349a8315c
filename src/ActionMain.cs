/*
 * Runs the puzzle-action scene. startScene reads the incoming Param (level data and items chosen
 * before play), registers those items and starts downloading the stage background asset bundle.
 * updateScene drives an outer phase machine (fade in, main, fade out, optional interstitial ad,
 * exit). During MAIN, actionUpdate drives an inner state held in eScean, which moves from download
 * to request and on to play. Once the bundle is loaded, the background is instantiated and
 * PlayWindow and ParamWindow are built on it, and button clicks are routed through onButtonClick.
 * A small slot and a large reach ("lizhi") slot are created, and their callbacks feed wins and
 * losses back to playWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using admob;
 
// メインアクション.
public class ActionMain : ActionProcess {
 
    //画像系
    private Sprite[][][] spritePeace;
    private UISprite[][][] uSpritePeace;
    private List<List<string>> arryList = null;
    private List<List<PeaceObj>> aryPieace = null;
    private List<List<SquareObj>> arySquare = null;
    private Sprite[] spriteObstacle;
    private Sprite sprSelectBase;
    private Sprite sprSelectLine;
    private Sprite sprDestroyFrame;
    private Sprite sprCrossFire;
    private Sprite sprPeaceBack;
    private Sprite sprSelectBackGround;
    private Sprite[][] sprWindow;
 
    /// <summary>
    /// Asset bundle name of the stage background, looked up from the stage id in startScene. It is
    /// downloaded there, instantiated in LoadPuzzleBg and released from memory in the EXIT phase.
    /// </summary>
    private string sGameBG;
 
    private enum faces{
        One = 0,
        Two,
        Three,
        four,
        five,
        six
    };
 
     private enum milks{
        Normal = 0,
        Blue,
        Red,
        White,
        Rainbow
    };

    private enum charas{
        Morry = 0,
        Eme,
        Kimbo,
        Boochi,
        Queeny,
        Peechy,
        vector
    }
 
    /// <summary>
    /// UI camera, fetched in playAction and handed to PlayWindow.
    /// </summary>
    private Camera cme = null;
    private Vector3[] _vecVertices = null;
    private int[] _nTriangles = null;
 
    private GameObject gmParent = null;
    /// <summary>
    /// Child of the main action object that carries a UIPanel at depth 41. initAction shifts it by
    /// half the display size once playAction has created it.
    /// </summary>
    private GameObject gmActionPuzzleBackGround = null;

    private GameObject gmGiveUpButton = null;

    private SpriteRenderer sprenActionPuzzleBackGround = null;

    /// <summary>
    /// Runs base setup first, then setupAction, which parks the inner state at SCEAN_WAIT until
    /// startScene moves it to SCEAN_DOWNLOAD.
    /// </summary>
    public override void awakeScene(){
        //--------------------------------------------------------------------------------
		// 初期処理を行う.
		//--------------------------------------------------------------------------------

		base.awakeScene();
 
        //UI、ボタン、画面初期化設定
       setupAction();
        
    }
 
    // Use this for initialization
    public override void startScene () {
        
        // Item and slot tallies are cleared so no counts carry over from an earlier play before
        // the new Param is applied.
        use_item_info.Clear();
        add_item_num.Clear();
        slot_info.Clear();
        draw_num = 0;
        
        // PuzzleData is set up with the platform and screen setting before any layout reads its
        // display sizes, such as the background offset in initAction.
        PuzzleData.setup(SceneBase.config.getPlatForm(), SceneBase.config.getScreenSetting());
        Param param = (Param)getIO<Param>();
 
        // With no Param, gameData and startUseItemList keep whatever values they already hold;
        // gameData is read right below, so it must be set by then.
        if (param != null) {
            gameData = param.levelGameData;
            startUseItemList = param.useItemList;

            // Each preselected item is registered through setUseItem; setupSlot later scans the
            // same list for sprite id 7 to switch the slot to ex mode.
            if( startUseItemList != null && startUseItemList.Count > 0 ){
                foreach( DataItem data in startUseItemList ){
                    setUseItem( data.item_type_id, data.item_num );
                }
            }
        }

        // The inner state starts at download, so actionUpdate polls checkDownload each MAIN frame
        // until the bundle is loaded.
        eScean = E_SCEAN.SCEAN_DOWNLOAD;
        
        int stageNum = gameData.nStageId;
        // The background comes from the stage id, while the BGM choice in FADE_IN uses the level
        // id.
        sGameBG = OpenStageData.getStagBG(stageNum);
        Singleton<AssetBundleManager>.getInstance().downloadAssetBundle(sGameBG);
 
    }
    
    //--------------------------------------------------------------------------------
	// 廃棄通知.
	//--------------------------------------------------------------------------------
	public override void destroyScene(){
        // Destroys the scene's own objects (background, both slots, action root), then every
        // window and the window callbacks.
        if (null != pazzleBg){
            UnityEngine.Object.Destroy(pazzleBg);
        }
        if(slotGo != null){
            UnityEngine.Object.Destroy(slotGo);
            slotGo = null;
        }
        if(lizhiSlotGo != null){
            UnityEngine.Object.Destroy(lizhiSlotGo);
            lizhiSlotGo = null;
        }
        if(gmActionPuzzleBackGround != null){
            UnityEngine.Object.Destroy(gmActionMain);
            gmActionMain = null;
        }

        WinMng.destroyAllWindow();
        WinMng.clearCallBack();
	}

    public override void updateScene(){
        switch (ePhase) {
        // Starts a 0.8 fade from black and sets up the ad manager; the following frames wait in
        // FADE_IN.
        case E_Phase.INIT:
            setBlackFadeIn(0.8f);
            ePhase = E_Phase.FADE_IN;
            AdmobManager.setup();
            break;
        case E_Phase.FADE_IN:
            if (isFadeEnd()) {
                int levelStageNum = gameData.nLevelID;
                // Every fifteenth level plays BGM 3 and the others BGM 2: level 30 gives 30 % 15
                // == 0 and BGM 3, level 31 gives BGM 2. lizhiModeFinishCallBack repeats this
                // choice when reach mode ends.
                if( levelStageNum % 15 == 0 ){
                    SndMng.playBgm(3,true);
                }else{
                    SndMng.playBgm(2,true);
                }
                ePhase = E_Phase.MAIN;
            }
            break;

        case E_Phase.MAIN:
            //のみ時の処理呼び出し
            actionUpdate();
            break;

        // After the fade out the scene exits, except that outside the editor a return to stage
        // select first passes through ADMOB so an interstitial can be shown.
        case E_Phase.FADE_OUT:
            if (isFadeEnd()) {
                ePhase = E_Phase.EXIT;
                if (Application.isEditor) {
                    ePhase = E_Phase.EXIT;
                } else if (nextScene == BASE_SCEAN_STAGE_SELECT) {
                    ePhase = E_Phase.ADMOB;
                }
            }
            break;

        // Stays in this phase until the ad manager leaves HIDE or reports NONE; a NONE state means
        // no ad can be shown, so the scene exits at once instead of waiting for a close event.
        case E_Phase.ADMOB:
            if (AdmobManager.eState == AdmobManager.E_STATE.HIDE) {
                SndMng.stopBGM(false);
                // onInterstitialCompletion moves the phase to EXIT and unsubscribes itself when
                // the ad closes or fails to load.
                AdmobManager.interstitialCompletionHandler += onInterstitialCompletion;
                AdmobManager.prepareInterstitialAd();
            } else if (AdmobManager.eState == AdmobManager.E_STATE.NONE) {
                ePhase = E_Phase.EXIT;
            }
            break;

        case E_Phase.EXIT:
            SndMng.stopBGM(false);
                         // The background bundle is released before the scene change; the pazzleBg
                         // instance itself is destroyed in destroyScene.
                         Singleton<AssetBundleManager>.getInstance().removeMemory(sGameBG);
            sceneChange(nextScene, true, paramter);
            break;
                
        }
    }
 
    /// <summary>
    /// Called each frame only in the MAIN phase. Only init, play, item use, the start and clear
    /// popups and download do work here; the other states idle while their windows or requests act.
    /// </summary>
    public void actionUpdate(){
        switch( eScean ){
        case E_SCEAN.SCEAN_INIT:
            initAction();
            break;
        case E_SCEAN.SCEAN_PLAY:
            // Debug checks run only in normal play, not while an item is in use; both states
            // advance the board through playWindow.updatePlay.
            if(playWindow != null ){
                checkDebug();
                playWindow.updatePlay();
            }
            break;
        case E_SCEAN.SCEAN_USE_ITEM:
            if( playWindow != null ){
                playWindow.updatePlay();
            }
            break;
        case E_SCEAN.SCEAN_START_POP:
            updateStartPop();
            break;
        case E_SCEAN.SCEAN_CLEAR_POP:
            updateClearPop();
            break;
        case E_SCEAN.SCEAN_FAIL:
            break;
        case E_SCEAN.SCEAN_RESULT:
            break;
        case E_SCEAN.SCEAN_CHECK_FAIL:
            break;
        case E_SCEAN.SCEAN_BUY_ITEM:
            break;
        case E_SCEAN.SCEAN_CONFIG:
            break;
        case E_SCEAN.SCEAN_GIVEUP:
            break;
        case E_SCEAN.SCEAN_NO_LIFE:
            break;
        case E_SCEAN.SCEAN_CHECK:
            break;
        case E_SCEAN.SCEAN_REQUEST:
            break;
        case E_SCEAN.SCEAN_DOWNLOAD:
            checkDownload();
            break;
        case E_SCEAN.SCEAN_WAIT:
            break;
        default:
            break;
        }
    }
 
    //--------------------------------------------------------------------------------
	// ボタン連動.
	//--------------------------------------------------------------------------------
	protected void onButtonClick(UIMessage message,object param){
		// Buttons are told apart by GameObject name, and item buttons also by their parent's name,
		// ItemBase0 to ItemBase2, which gives index 0 to 2. An unmatched parent name falls back to
		// index 0.
		GameObject go = message.gameObject as GameObject;
		string objName = go.name;
        Transform tParent = go.transform.parent;
        GameObject goParent = null;
        string objParentName = string.Empty;
 
        BuyItemWindow.Param buyParam = new BuyItemWindow.Param();
 
        if( tParent != null ){
            goParent = tParent.gameObject;
            objParentName = goParent.name;
        }

        // Clicks are handled only in SCEAN_PLAY and SCEAN_USE_ITEM; in every other state they do
        // nothing.
        if( eScean == E_SCEAN.SCEAN_PLAY ){
            switch(objName){
                case "ConfigButton":
                {
                    // Config opens only when playWindow.checkPlayState returns true; it then
                    // pauses the slot and switches to SCEAN_CONFIG.
                    if( playWindow.checkPlayState() ){
                        DebugUtil.Log("コンフィグボタン押下");
                        eScean = E_SCEAN.SCEAN_CONFIG;
                        slot.pause(true);
 
                        //コンフィングウィンドウ生成
						WinMng.generateWindow(WindowManager.E_WindowType.CONFIG_WINDOW,null,true);
                    }
                }
                break;

                case "ItemButton":
                {
                    // An item button whose parent has no name is ignored.
                    if( string.IsNullOrEmpty(objParentName) ){
                        break;
                    }
 
                    int idx = 0;
                    if( objParentName == "ItemBase0" ){
                        idx = 0;
                    }else if( objParentName == "ItemBase1" ){
                        idx = 1;
                    }else if( objParentName == "ItemBase2" ){
                        idx = 2;
                    }
 
                    startUseItem(idx);
                }
                break;

                case "BuyButton":
                {
                    if( string.IsNullOrEmpty(objParentName) ){
                        break;
                    }
 
                    // When purchases are unsupported, the slot is paused, this component is
                    // disabled and message 45 is shown. The handler then returns before any buy
                    // state is entered.
                    if( !IABManager.ChargeSupport ){
                        this.enabled = false;
                        slot.pause(true);
                        MessageWindow.Param param1 = new MessageWindow.Param(45);
                        WinMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW,param1,true);
                        return;
                    }
 
                    if( playWindow.checkPlayState() ){
                        eScean = E_SCEAN.SCEAN_BUY_ITEM;
                        slot.pause(true);
 
                        // The parent name picks stage_item index 0 to 2, and that item's store
                        // info is passed to the buy window.
                        if( objParentName == "ItemBase0" ){
                            buyParam.nClientItemId = 0;
                        }else if( objParentName == "ItemBase1" ){
                            buyParam.nClientItemId = 1;
                        }else if( objParentName == "ItemBase2" ){
                            buyParam.nClientItemId = 2;
                        }
 
                        buyParam.dataInfo = SceneBase.sys.UserInfo.stage_item[buyParam.nClientItemId].storeItemInfo;
 
                        //画面生成
                        WinMng.generateWindow(WindowManager.E_WindowType.BUY_ITEM_WINDOW, buyParam,true);
                    }
                }
                break;
 
                case "shakeButton":
                {
                    // Shake uses stage_item index 4. If the user holds at least one, confirm
                    // message 18 opens and the scene waits in SCEAN_CHECK. With none, and only
                    // when the version is not open beta, the buy window is offered for that item
                    // if purchases are supported.
                    if( playWindow.checkPlayStateShake() ){
                        if( SceneBase.sys.UserInfo.stage_item[4].nHave_item_num > 0 ){
                            slot.pause(true);
                            MessageWindow.Param param1 = new MessageWindow.Param(18);
                            WinMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW,param1,true);

                            eScean = E_SCEAN.SCEAN_CHECK;

                        }else if( !VersionData.IsVersion( VersionData.E_VER.OPEN_BETA ) ){

                            if( !IABManager.ChargeSupport ){
                                MessageWindow.Param param1 = new MessageWindow.Param(45);
                                WinMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW,param1,true);
                                return;
                            }
 
                            eScean = E_SCEAN.SCEAN_BUY_ITEM;
                            slot.pause(true);
 
                            buyParam.nClientItemId = 4;
 
                            buyParam.dataInfo = SceneBase.sys.UserInfo.stage_item[buyParam.nClientItemId].storeItemInfo;
 
                            //画面生成
                            WinMng.generateWindow(WindowManager.E_WindowType.BUY_ITEM_WINDOW, buyParam,true);
                        }
                    }
                }
                break;
            }
        } else if( eScean == E_SCEAN.SCEAN_USE_ITEM ){
            if( objName == "ItemButton" ){
 
                int idx = 0;
                if( objParentName == "ItemBase0" ){
                    idx = 0;
                }else if( objParentName == "ItemBase1" ){
                    idx = 1;
                }else if( objParentName == "ItemBase2" ){
                    idx = 2;
                }
 
                if( paramWindow != null && paramWindow.IsUseItem(idx) ){
                    paramWindow.selectUseItem(idx,false);
                    if( playWindow != null ){
                        playWindow.endUseItem();
                    }
                }
            }
 
        }
    }
    
    /// <summary>
    /// Puts the scene object on the UI layer and holds the inner state at SCEAN_WAIT.
    /// </summary>
    public void setupAction(){
        this.gameObject.layer = CommonDefine.getUILayerIndex();

        eScean = E_SCEAN.SCEAN_WAIT;
    }
                
    public void initAction() {
        // On platform 0 the Facebook token is validated, and the user is logged out if the
        // callback reports no grant.
        if(SceneBase.config.getPlatForm() == 0){
            Singleton<FacebookManager>.getInstance().validateAccessToken((grant) => { if (!grant) { Singleton<FacebookManager>.getInstance().logoutFB(); } });
        }
        
        playAction();
        // Moves the background panel left and down by half the display size; a 640 by 1136 display
        // gives (-320, -568, 0). This must follow playAction, which creates the object.
        gmActionPuzzleBackGround.transform.localPosition = new Vector3(-PuzzleData.DISPLAY_WIDTH / 2f,-PuzzleData.DISPLAY_HEIGH / 2f,0);
        setupSlot();
    }
    
    //--------------------------------------------------------------------------------------
	//		スロット生成
	//--------------------------------------------------------------------------------------
	void setupSlot(){
        // If any login event has id 2, that event's slot prefab path is used; otherwise, or with
        // no event list at all, the default small slot prefab is loaded.
        var events = SceneBase.sys.LoginInfo.event_list;
        if (events != null) {
			for (var i = 0;i < events.Count;i++) {
                int evNum = events[i].event_id;
                if (evNum == 2) {
                    string prefabPath = Resource.getEventUIPath(2,"UI/Common/04_Game/KN_04PrfSlotUI_S");
                    slotGo = GuiMng.createPrefabForNGUI(prefabPath,SceneBase.config.getAnchor().transform,"Slot");
                }
            }
            if (slotGo == null) {
                slotGo = GuiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04PrfSlotUI_S",SceneBase.config.getAnchor().transform,"Slot");
            }
        } else {
            slotGo = GuiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04PrfSlotUI_S",SceneBase.config.getAnchor().transform,"Slot");
        }
        // The Slot component is added at runtime to the created prefab.
        slot = slotGo.AddComponent<Slot>();
       
	bool exmode = false;
        Param param = (Param)getIO<Param>();

		// Ex mode is switched on when the level Param asks for changed probability or, failing
		// that, when a preselected item has sprite id 7. The exmode flag keeps setExMode from
		// being called twice.
		if(param.nChangeProbability == DataGetLevelDetail.PROBABILITY_ON ){
			slot.setExMode();
			exmode = true;
		}

		if(!exmode){
	        if( startUseItemList != null ){
				foreach( DataItem data in startUseItemList ){
	                if(data.item_sprite_id == 7){
						slot.setExMode();
						exmode = true;
						break;
	                }
	            }
			}
        }

        // リーチ演出
        lizhiSlotGo = GuiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04PrfSlotUI_L",SceneBase.config.getAnchor().transform,"LhiziSlot");
        // The large reach slot is created beside the small one, and the two interact only through
        // the callbacks set below.
        lizhiSlot = lizhiSlotGo.AddComponent<LizhiSlot>();

        // デリゲート設定
        slot.OnAllReelStoped = allReelStopedCallBack;
        slot.OnLizhiModeStart = lizhiModeStartCallBack;
        slot.OnClearBonusEnd = slotClearBonusEndCallBack;

        // Reaching on the small slot calls lizhiModeStartCallBack. The end of the reach effect
        // force-stops the small slot, and the end of reach mode reports the result through
        // lizhiModeFinishCallBack.
        lizhiSlot.OnLizhiEffectFinish = lizhiEffectFinishCallBack;
        lizhiSlot.OnFinish = lizhiModeFinishCallBack;
    }
     
    //--------------------------------------------------------------------------------------
	//		ゲーム画面作成
	//--------------------------------------------------------------------------------------
	public void LoadPuzzleBg(){
        // Instantiates the downloaded background under the UI anchor. playAction then hands it to
        // ParamWindow and attaches click listeners to its UIMessage children, so this must run
        // first.
        pazzleBg = Singleton<AssetBundleManager>.getInstance().createObject(sGameBG,SceneBase.config.getAnchor().transform);

       
    }
    
    void playAction() {
        //--------------------------------------------------------------------------------
		// パズル開始する.
		//--------------------------------------------------------------------------------
        cme = SceneBase.config.getUICamera().GetComponent<Camera>();
        

		DebugUtil.Log("アクション開始 " + SceneBase.sys.GetUserId.user_id );
 
        //メインオブジェクト生成
        gmActionMain = new GameObject(BASE_SCEAN_ACTION);
        gmActionMain.layer = CommonDefine.getUILayerIndex();

        //ビュー用生成オブジェクト
        gmActionPuzzleBackGround = new GameObject("PuzzleBackGround");
        gmActionPuzzleBackGround.layer = CommonDefine.getUILayerIndex();
        gmActionPuzzleBackGround.transform.parent = gmActionMain.transform;
        UIPanel panel = gmActionPuzzleBackGround.AddComponent<UIPanel>();

        // The background panel sits at depth 41 and the move panel at 42, so score popups created
        // on the move panel draw over the background panel.
        panel.depth = 41;

        gmMovePanel = new GameObject("MovePanel");
        gmMovePanel.layer = CommonDefine.getUILayerIndex();
        gmMovePanel.transform.parent = gmActionMain.transform;
        panel = gmMovePanel.AddComponent<UIPanel>();
        panel.depth = 42;
  
        // PlayWindow receives both panels, the main object, the level data and the camera, and the
        // preselected items are passed after that setup.
        playWindow = new PlayWindow();
        playWindow.setupPlayAction(this,gmActionPuzzleBackGround,gmActionMain,gameData, cme,gmMovePanel);
        playWindow.setUseItem(startUseItemList);

        paramWindow = new ParamWindow();
        // メインアクションに適応
        paramWindow.setupParam( SceneBase.sys.UserInfo, gameData, pazzleBg,gmMovePanel );
       
        //親子関係設定
        gmActionMain.transform.parent = SceneBase.config.getAnchor().transform;
 
        //オブジェクト参照設定
        gmActionMain.transform.position = Vector3.zero;
        gmActionMain.transform.localScale = Vector3.one;

        // Inactive children are included, so every UIMessage button under the background, shown or
        // hidden, reports clicks to onButtonClick.
        UIMessage[] arryButton = pazzleBg.GetComponentsInChildren<UIMessage>(true);
        foreach( UIMessage button in arryButton ){
            button.addEventListener(UIMessage.E_Event.CLICK,onButtonClick);
        }
 
        setPopStart();
	}
 
    //--------------------------------------------------------------------------------------
	//		スロット作成
	//--------------------------------------------------------------------------------------
	public void setDrawNum( uint draw ,SlotBonusData.E_BonusType type = SlotBonusData.E_BonusType.BONUS_NONE){
        // The waiting state is read before the draw count changes. An idle slot therefore starts
        // spinning at once with the given bonus type, while a busy slot only gets its count
        // updated.
        bool wait = isWaiting();
        slot.setDrawNum(draw);
        if(wait){
            slot.rotateStart(0,type,false);
        }
    }

	public void restartSlot(){
            // Restarts the reels with a 2.0 first argument and no bonus type.
            slot.rotateStart(2.0f, SlotBonusData.E_BonusType.BONUS_NONE,false);
    }


	public void startReach(){
		lizhiSlot.effectStart();
	}

	public void allReelStopedCallBack(SlotBonusData.Data bonus){
        // A null bonus is a loss. Otherwise a "+score" label floats 20 units up from the slot on
        // the move panel, and the win goes to playWindow and to setWinSlot as bonus type plus one,
        // so type 0 records 1.
        if(bonus == null){
            if( playWindow != null ){
                playWindow.loseSlot();
            }
        }else{
			Vector3 localPos = GUIManager.getAbsolutePosForNGUI( slotGo );
			Vector3 destPos = new Vector3(localPos.x,localPos.y + 20.0f ,localPos.z);
			string num = "+" + bonus.nScore;

			// アニメーションオブジェクト作成
			GuiMng.createLabelPopUp("Score",num,gmMovePanel.transform,localPos,destPos,0.4f,5000);

            if( playWindow != null ){
                playWindow.winSlot( bonus );
                setWinSlot( (uint)(bonus.nBonusType + 1), 1 ); // リーチスロット抽選結果取得
            }
        }
	}
       
    public void lizhiModeStartCallBack(SlotBonusData.Data bonus , SlotEffectData.Data effect ,int[] stopPt , int capCol){
		lizhiSlot.initialize(bonus, effect, stopPt, capCol);

        playWindow.setReach();
    }
 
	public void lizhiModeFinishCallBack(bool isSkip,SlotBonusData.Data bonus){
        // Restores the normal BGM after reach, using the same every-fifteenth-level rule as
        // FADE_IN.
        var levelStageNum = gameData.nLevelID;
        if( levelStageNum % 15 == 0 ){
            SndMng.playBgm(3,true);
        }else{
            SndMng.playBgm(2,true);
        }

        // A skipped reach reports its result only if all small-slot reels have stopped; otherwise
        // reel 1 is told to stop. A winning bonus goes through slot.checkExMode before it is
        // reported, on both the skipped and normal paths.
        if(isSkip){
            if(slot.checkAllReelStoped()){
                if(bonus != null){
                    slot.checkExMode(bonus);
                    if( playWindow != null ){
                        playWindow.winSlot( bonus );
                        setWinSlot( (uint)(bonus.nBonusType + 1), 1 ); // リーチスロット抽選結果取得
                    }
                }else{
                    if( playWindow != null ){
                        playWindow.loseSlot();
                    }
                }
            }else{
                slot.rotateStop(1);
            }
        }else{


			
			if(bonus != null){
				slot.checkExMode(bonus);
		        if( playWindow != null ){
		            playWindow.winSlot( bonus );
		            setWinSlot( (uint)(bonus.nBonusType + 1), 1 ); // リーチスロット抽選結果取得
		        }
		    }else{
		        if( playWindow != null ){
		            playWindow.loseSlot();
		        }
		    }
        }
    }
 
	public void lizhiEffectFinishCallBack(){
        // Ends the reach effect by forcing reel 1 of the small slot to stop.
        slot.forceStop(1);
    }

    /// <summary>
    /// After the clear bonus, its score goes to paramWindow and play resumes in SCEAN_PLAY.
    /// </summary>
    public void slotClearBonusEndCallBack( int score ){
        playWindow.endSlotClearBonus();
        paramWindow.changeScore(score);
        eScean = E_SCEAN.SCEAN_PLAY;
    }

	public bool isWaiting(){
		return slot.isWaiting();
    }

    /// <summary>
    /// True only when no slot effect is playing and every reel has stopped.
    /// </summary>
    public bool checkAllReelStoped() {
        bool _res = false;
        if( !slot.IsEffectPlaying ) {   
            if ( slot.checkAllReelStoped() ) {
                _res = true;
            }
        }
        return _res;
    }
           //--------------------------------------------------------------------------------
    //	ダウンロード部分
    //--------------------------------------------------------------------------------

    void checkDownload() {
          // Polled each frame in SCEAN_DOWNLOAD. Once the bundle is loaded, the background is
          // created and the state moves to SCEAN_REQUEST with setRequest(14).
          if ( Singleton<AssetBundleManager>.getInstance().IsLoaded) {
               LoadPuzzleBg();
              eScean = E_SCEAN.SCEAN_REQUEST;
            setRequest(14);
         }
    }
                 //--------------------------------------------------------------------------------
	//		インターステートイベントの監視
	//--------------------------------------------------------------------------------
	void onInterstitialCompletion(string eventName, string msg) {
		DebugUtil.LogWarning("ActionMain::onInterstitialEvent :" + eventName);
		// A closed ad and a failed load both end the wait, and unsubscribing here keeps later ad
		// events from reaching this scene.
		if (eventName == AdmobEvent.onAdClosed || eventName == AdmobEvent.onAdFailedToLoad) {
			ePhase = E_Phase.EXIT;
			AdmobManager.interstitialCompletionHandler -= onInterstitialCompletion;
		}
	}
}
