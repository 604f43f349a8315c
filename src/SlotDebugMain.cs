/*
 * Runs a standalone slot test scene. Awake parses the slot JSON tables into their static stores,
 * and Start builds the background, the main and reach slot prefabs, and the debug panel. The Play
 * button copies the draw count and stock from panel labels into the Slot and starts the reels.
 * From there Slot callbacks drive the loop: lottery results go to the labels and to
 * SlotHistoryWindow, a full stop restarts the reels, and a reach hands off to LizhiSlot until its
 * finish callback restarts or stops the reels. bLizhiPlaying and the Play button's enabled state
 * are shared by these handlers to keep spins from overlapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotDebugMain : MonoBehaviour
{
    //==============================================================
    #region EditorData
    //--------------------------------------------------------------
    [Header( "はずれリーチ出現フラグ" )]
    public bool hazureLizhiFlag;
    
    [Header( "ボーナス設定" )]
    public SlotBonusData.E_BonusType bonusType = SlotBonusData.E_BonusType.BONUS_NONE;
    
    [Header( "リーチ演出設定" )]
    public LizhiEffectBase.E_LizhiType lizhiType;
    
    [Header( "演出のルート" )]
    public int lizhiRoute = -1;
    //--------------------------------------------------------------
    #endregion EditorData
    //==============================================================
    #region define
    
    private const int DEBUG_POS_X = 172;
    private const int DEBUG_POS_Y = 144;
    
    /// <summary>
    /// Indexes valueLabels. The order must match LABEL_GO_NAMES entry for entry, and MAX sizes the
    /// array.
    /// </summary>
    private enum E_LabelIdx
    {
        BONUS,
        STEP1,
        STEP2,
        LIZHI,
        DRAWNUM,
        STOCK,
        MAX,
    }
    #endregion define
    
    //==============================================================
    #region betu define
    
    public delegate void OnClickExitBtnDelegate();
    
    #endregion betu define
    //==============================================================
    #region instance number
    
    protected Slot slot;
    protected LizhiSlot lizhiSlot;
    
    protected GameObject slotGo;
    protected GameObject lizhiSlotGo;
    
    /// <summary>
    /// Filled by setupDebugUI. Entries stay null until Start has run, and play and the callbacks
    /// read them without checks.
    /// </summary>
    protected UILabel[] valueLabels = new UILabel[(int)E_LabelIdx.MAX];
    
    /// <summary>
    /// The Play button's UIMessage, remembered on the first accepted press so later handlers can
    /// re-enable it. It is null until then.
    /// </summary>
    protected UIMessage playBtnMes;
    
    /// <summary>
    /// Row names under Debug/ConfigWindow/LabelList, one per E_LabelIdx value in the same order.
    /// </summary>
    private readonly string[] LABEL_GO_NAMES = new string[] {
        "Bonus",
        "Step1",
        "Step2",
        "Lizhi",
        "DrawNum",
        "Stock"
    };
    
    private readonly string VALUE_GO_NAME = "Value";
    private readonly string INPUT_GO_NAME = "Input";
    
    /// <summary>
    /// True from reach start until reach finish. While set, the Play button is refused.
    /// </summary>
    protected bool bLizhiPlaying;
    
    protected SlotHistoryWindow historyWindow;
    
    /// <summary>
    /// Invoked by the Exit button. If it is left null, the button does nothing.
    /// </summary>
    protected OnClickExitBtnDelegate delClickExit;
    
    #endregion instance number
    //==============================================================
    #region property
    
    public OnClickExitBtnDelegate OnClickExitBtn
    {
        get { return delClickExit; }
        set { delClickExit = value; }
    }
    
    #endregion property
    //==============================================================
    #region MonoBehaviour function
    
    // Use this for initialization
    protected void Awake()
    {
        // Loading here, in Awake, places the tables ahead of Start, which is where the Slot
        // components are created.
        loadMasterData();
    }
    
    // Use this for initialization
    protected void Start()
    {
        // setupDebugUI runs last. valueLabels and historyWindow, which play and every callback
        // use, exist only after it.
        setupBg();
        setupSlot();
        setupDebugUI();
    }
    
    // Update is called once per frame
    protected void Update()
    {
        // slot is null until Start runs, so frames before that skip the flag update.
        if( slot != null )
        {
            slot.setHazureLizhi( hazureLizhiFlag );
        }
    }
    
    #endregion MonoBehaviour function
    //==============================================================
    #region public function
    
    public void showExitButton()
    {
        // Transform.Find returns null for a missing path, so a scene without Debug/ExitButton
        // throws here.
        Transform mainUI = transform.Find( "Debug" );
        GameObject exitBtn = mainUI.Find( "ExitButton" ).gameObject;
        
        exitBtn.SetActive( true );
    }
    #endregion public function
    //==============================================================
    #region local function
    //--------------------------------------------------------------
    // 
    
    /**
     *  背景のセットアップ
     */
    protected void setupBg()
    {
        GUIManager guiMg = Singleton<GUIManager>.getInstance();
        
        // Both background prefabs are parented under one PuzzleBg object placed at this
        // transform's origin.
        GameObject parent = guiMg.createGameObject("PuzzleBg",Vector3.zero,transform);
        
        guiMg.createPrefabForNGUI( "UI/Mobile/04_Game/KN_04PrfPuzzleBg", parent.transform, "Bg" );
        guiMg.createPrefabForNGUI( "UI/Mobile/04_Game/KN_04PrfPuzzleBgParts", parent.transform, "BgParts" );
    }
    
    /**
     *  スロットUIのセットアップ
     */
    protected void setupSlot()
    {
        GUIManager guiMg = Singleton<GUIManager>.getInstance();
        SystemInstance sysInst = AccessInstance<SystemInstance>.getComponent();
        List<DataSetLoginInfo.DataEventInfo> eventList = sysInst.LoginInfo.event_list;
        
        // Only event ID 2 matters. It asks Resource.getEventUIPath for an event-specific slot
        // prefab path, passing the default path as the second argument, and every other ID is
        // ignored.
        if( eventList != null )
        {
            for( int i = 0; i < eventList.Count; ++i )
            {
                int id = eventList[i].event_id;
                
                switch( id )
                {
                    // スロット
                case 2:
                    string path = Resource.getEventUIPath( 2, "UI/Common/04_Game/KN_04PrfSlotUI_S" );
                    slotGo = guiMg.createPrefabForNGUI( path, transform, "Slot" );
                    break;
                }
            }
            // Falls back to the default slot prefab when no event with ID 2 was found. The else
            // branch does the same when the event list itself is null.
            if( slotGo == null )
            {
                slotGo = guiMg.createPrefabForNGUI( "UI/Common/04_Game/KN_04PrfSlotUI_S", transform, "Slot" );
            }
        }else{
            slotGo = guiMg.createPrefabForNGUI( "UI/Common/04_Game/KN_04PrfSlotUI_S", transform, "Slot" );
        }
        
        // Slot and LizhiSlot are added at runtime to the freshly created prefabs rather than taken
        // from them.
        slot = slotGo.AddComponent<Slot>();
        
        
        lizhiSlotGo = guiMg.createPrefabForNGUI( "UI/Common/04_Game/KN_04PrfSlotUI_L", transform, "LhiziSlot" );
        lizhiSlot = lizhiSlotGo.AddComponent<LizhiSlot>();
        
        // Callbacks are wired only after both components exist, because the handlers below call
        // into both slot and lizhiSlot.
        slot.OnAllReelStoped = allReelStopedCallBack;
        slot.OnLizhiModeStart = LizhiModeStartCallBack;
        slot.OnLottery = lotteryCallBack;
        
        lizhiSlot.OnLizhiEffectFinish = LizhiEffectFinish;
        lizhiSlot.OnFinish = LizhiModeFinish;
    }
    
    protected void setupDebugUI()
    {
        // Every UIMessage under this object gets the same handler, which tells buttons apart by
        // GameObject name, so a new button needs only a new case there.
        UIMessage[] messageAr = gameObject.GetComponentsInChildren<UIMessage>();
        
        foreach( UIMessage m in messageAr )
        {
            m.addEventListener( UIMessage.E_Event.CLICK, onButtonClick );
        }
        
        GameObject slotResultWindow = transform.Find( "SlotResultWindow" ).gameObject;
        
        // initialize is called explicitly because Unity does not run Awake on an inactive object,
        // and this window is switched on and off with SetActive. Its guard flag turns the second
        // call into a no-op.
        historyWindow = slotResultWindow.GetComponent<SlotHistoryWindow>();
        historyWindow.initialize();
        
        for( int i = 0; i < (int)E_LabelIdx.MAX; ++i )
        {
            Transform root = transform.Find( "Debug/ConfigWindow/LabelList" );
            Transform parent = root.Find( LABEL_GO_NAMES[i] );
            Transform valueTf = parent.Find( VALUE_GO_NAME );
            
            // A row holds its Value label either directly or inside an Input child. A row with
            // neither throws a NullReferenceException.
            if( valueTf != null )
            {
                GameObject go = valueTf.gameObject;
                
                valueLabels[i] = go.GetComponent<UILabel>();
                
            }else{
                Transform inTf = parent.Find( INPUT_GO_NAME );
                
                valueTf = inTf.Find( VALUE_GO_NAME );
                
                GameObject go = valueTf.gameObject;
                
                valueLabels[i] = go.GetComponent<UILabel>();
            }
        }
    }
    
    protected void loadMasterData()
    {
        string text = string.Empty;
        ResourceManager resMg = Singleton<ResourceManager>.getInstance();
        text = resMg.loadFileJson( "SlotEffectData" );
        // A table whose JSON comes back null is skipped and keeps whatever data it had.
        // ReelPatternData is built in every case.
        if( text != null )
        {
            SlotEffectData.DataList massage = LitJson.JsonMapper.ToObject<SlotEffectData.DataList>(text);
            SlotEffectData.setData(massage);
        }
        
        text = resMg.loadFileJson( "LizhiWeightData" );
        if( text != null )
        {
            LizhiWeightData.DataList massage = LitJson.JsonMapper.ToObject<LizhiWeightData.DataList>(text);
            
            LizhiWeightData.setData( massage );
        }
        
        text = resMg.loadFileJson( "BonusData" );
        if( text != null )
        {
            SlotBonusData.DataList massage = LitJson.JsonMapper.ToObject<SlotBonusData.DataList>( text );
            
            SlotBonusData.setData( massage );
        }
        
        ReelPatternData.createDataList();
    }
    
    protected void play()
    {
        // The draw count defaults to 3 and cannot go below it. Examples: "" becomes 3 and is
        // written back; "abc" logs a warning and becomes 3; "2" is raised to 3; "7" stays 7.
        string text = valueLabels[(int)E_LabelIdx.DRAWNUM].text;
        uint nDrawNum = 3;
        
        if( text != string.Empty )
        {
            if( ! uint.TryParse( text, out nDrawNum ) )
            {
                nDrawNum = 3;
                DebugUtil.LogWarning( "string is not number" );
            }
            // The parse-failure path also passes through this check, which is how its label is
            // rewritten to 3.
            if( nDrawNum <= 3 )
            {
                nDrawNum = 3;
                valueLabels[(int)E_LabelIdx.DRAWNUM].text = nDrawNum.ToString();
            }
        }else{
            valueLabels[(int)E_LabelIdx.DRAWNUM].text = nDrawNum.ToString();
        }
        
        // Stock defaults to 1 for empty or unparseable text, and the label is updated to match.
        // Unlike the draw count it has no minimum, so "0" is passed through.
        string stockText = valueLabels[(int)E_LabelIdx.STOCK].text;
        uint nStock = 1;
        
        if( stockText != string.Empty )
        {
            if( ! uint.TryParse( stockText, out nStock ) )
            {
                nStock = 1;
                valueLabels[(int)E_LabelIdx.STOCK].text = nStock.ToString();
                DebugUtil.LogWarning( "string is not number" );
            }
        }else{
            valueLabels[(int)E_LabelIdx.STOCK].text = nStock.ToString();
        }
        
        // Slot receives the panel values before the spin. historyWindow.setup then redraws the
        // tallies, showing "0/0" right after a reset.
        slot.setDebugData( nDrawNum, nStock );
        
        historyWindow.setup();
        
        slot.setLizhiType( lizhiType );
        slot.setLizhiRoute( lizhiRoute );
        
        // The first spin passes argument 0; the restarts in the callbacks pass 2.
        slot.rotateStart( 0, bonusType, true );
        
        slot.updateLamp();
    }
    
    protected void resetState()
    {
        // Clears all six labels, including the draw-count and stock inputs, so the next play falls
        // back to 3 and 1.
        for( int i = 0; i < (int)E_LabelIdx.MAX; ++i )
        {
            valueLabels[i].text = string.Empty;
        }
        
        slot.resetDebugData();
    }
    
    protected string getBonusName( SlotBonusData.Data data )
    {
        string text = string.Empty;
        
        // A null bonus is shown as MISS, and an unlisted bonus type leaves the text empty. The
        // label strings are displayed exactly as written here.
        if( data == null ) text = "MISS";
        else{
            switch( data.nBonusType )
            {
            case (int)SlotBonusData.E_BonusType.BONUS_PREMIUM:
                text = "PREMIRE";
                break;
            case (int)SlotBonusData.E_BonusType.BONUS_BIG:
                text = "BIG";
                break;
            case (int)SlotBonusData.E_BonusType.BONUS_MEDIUM:
                text = "MIDIUM";
                break;
            case (int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED:
                text = "SMALL(Seed)";
                break;
            case (int)SlotBonusData.E_BonusType.BONUS_SMALL_LEEF:
                text = "SMALL(Leef)";
                break;
            }
        }
        
        return text;
    }
    
    /// <summary>
    /// Maps a first-step effect type to its label text. Any unlisted value, a NONE type included,
    /// gives an empty string.
    /// </summary>
    protected string getStep1Name( int type )
    {
        string text = string.Empty;
        
        switch( type )
        {
        case (int)StepEffectBase.E_StepType.BOUNCE:
            text = "BOUNCE";
            break;
        case (int)StepEffectBase.E_StepType.FLASH:
            text = "FLASH";
            break;
        case (int)StepEffectBase.E_StepType.CHANCE_AND_VIB:
            text = "CHANCE&VIBRATION";
            break;
        }
        return text;
    }
    
    /// <summary>
    /// Same mapping as getStep1Name, for the second step's effect type.
    /// </summary>
    protected string getStep2Name( int type )
    {
        string text = string.Empty;
        
        switch( type )
        {
        case (int)SlotEffectData.E_EffectType_2.RED:
            text = "RED";
            break;
        case (int)SlotEffectData.E_EffectType_2.GOLD:
            text = "GOLD";
            break;
        case (int)SlotEffectData.E_EffectType_2.RAINBOW:
            text = "RAINBOW";
            break;
        }
        
        return text;
    }
    
    /// <summary>
    /// Same mapping, for the reach type.
    /// </summary>
    protected string getLizhiName( int type )
    {
        string text = string.Empty;
        
        switch( type )
        {
        case (int)LizhiEffectBase.E_LizhiType.MOLLY_HYAKURETU:
            text = "MOLLY";
            break;
        case (int)LizhiEffectBase.E_LizhiType.KETTLE_CLUSH:
            text = "KETTLE";
            break;
        case (int)LizhiEffectBase.E_LizhiType.JACKPOT_HUNTER:
            text = "JACKPOT HUNTER";
            break;
        }
        
        return text;
    }
    
    //--------------------------------------------------------------
    // event function
    
    protected void onButtonClick( UIMessage message, object param )
    {
        GameObject go = message.gameObject;
        
        // Buttons are told apart by GameObject name; names not listed here are ignored.
        switch( go.name )
        {
        case "PlayButton":
            // Play is accepted only while every reel is stopped, no slot effect is playing and no
            // reach is running.
            if( slot.checkAllReelStoped() && ! slot.IsEffectPlaying && ! bLizhiPlaying )
            {
                play();
                // 多重押し防止
                playBtnMes = message;
                playBtnMes.enabled = false;
            }
            break;
        case "ResetButton":
            // 多重押し防止フラグのリセット
            if( playBtnMes != null )
            {
                // Play is re-enabled even if a spin is still in progress. The reset then clears
                // the labels, the slot's debug data and the history tallies.
                playBtnMes.enabled = true;
            }
            resetState();
            historyWindow.reset();
            slot.updateLamp();
            break;
        case "HistoryButton":
            historyWindow.gameObject.SetActive( true );
            break;
        case "ExitButton":
            if( delClickExit != null )
            {
                delClickExit();
            }
            break;
        case "ConfigButton":
            WindowManager winMg = Singleton<WindowManager>.getInstance();
            // Opens the config window through WindowManager, passing the null and true arguments
            // straight through.
            winMg.generateWindow(WindowManager.E_WindowType.CONFIG_WINDOW, null, true);
            break;
        }
    }
    
    //--------------------------------------------------------------
    // callback function
    
    // 抽選結果が返る
    public void lotteryCallBack( SlotBonusData.Data bonus, SlotEffectData.Data effect, bool isLizhi )
    {
        // Runs once per draw result. BONUS and STEP1 are always written, STEP2 and LIZHI only on a
        // reach. effect must be non-null because its fields are read directly.
        valueLabels[(int)E_LabelIdx.BONUS].text = getBonusName( bonus );
        valueLabels[(int)E_LabelIdx.STEP1].text = getStep1Name( effect.nStepEffect1 );
        
        if( isLizhi )
        {
            valueLabels[(int)E_LabelIdx.STEP2].text = getStep2Name( effect.nStepEffect2 );
            valueLabels[(int)E_LabelIdx.LIZHI].text = getLizhiName( effect.nLizhiEffect );
        }else{
            valueLabels[(int)E_LabelIdx.STEP2].text = string.Empty;
            valueLabels[(int)E_LabelIdx.LIZHI].text = string.Empty;
        }
        
        // Every result is tallied, misses included, so history totals count draws rather than
        // bonuses.
        historyWindow.countUp( bonus, effect, isLizhi );
    }
    
    // リールが全て止まったら返る
    public void allReelStopedCallBack( SlotBonusData.Data bonus )
    {
        // Play is re-enabled only when RotateStock is 0 or less. Either way, the reels are started
        // again below with the current Inspector reach settings.
        if( slot.RotateStock <= 0 )
        {
            if( playBtnMes != null )
            {
                playBtnMes.enabled = true;
            }
        }
        slot.setLizhiType( lizhiType );
        slot.setLizhiRoute( lizhiRoute );
        
        slot.rotateStart( 2, bonusType, true );
    }
    
    // リーチに入ったら返る
    public void LizhiModeStartCallBack( SlotBonusData.Data bonus,  SlotEffectData.Data effect, int[] stopPt, int capCol )
    {
        // LizhiSlot is seeded with the drawn bonus, effect, stop points and capCol before its
        // effect starts. The flag set afterwards blocks Play until LizhiModeFinish.
        lizhiSlot.initialize( bonus, effect, stopPt, capCol );
        lizhiSlot.effectStart();
        
        bLizhiPlaying = true;
    }
    
    // リーチから抜けたら返る
    public void LizhiModeFinish( bool isSkip, SlotBonusData.Data bonus )
    {
        Singleton<SoundManager>.getInstance().playBgm( 2, true );
        
        bLizhiPlaying = false;
        
        // Same rule as after a normal stop: Play is re-enabled only when RotateStock is 0 or less.
        if( slot.RotateStock <= 0 )
        {
            if( playBtnMes != null )
            {
                playBtnMes.enabled = true;
            }
        }
        
        // A skipped reach can finish before the main reels have stopped. In that case only
        // rotateStop(1) is sent, and no new spin starts here.
        if( isSkip )
        {
            if( slot.checkAllReelStoped() )
            {
                slot.checkExMode( bonus );
                
                slot.setLizhiType( lizhiType );
                slot.setLizhiRoute( lizhiRoute );
                
                slot.rotateStart( 2, bonusType, true );
            }else{
                slot.rotateStop( 1 );
            }
        }else{
            // Reaches that were not skipped, and skipped ones whose reels had already stopped, run
            // checkExMode on the bonus and then start the next spin with argument 2.
            slot.checkExMode( bonus );
            
            slot.setLizhiType( lizhiType );
            slot.setLizhiRoute( lizhiRoute );
            
            slot.rotateStart( 2, bonusType, true );
        }
    }
    
    // リーチの演出が終了したら返る。スキップされても返ってくる
    public void LizhiEffectFinish()
    {
        slot.forceStop( 1 );
    }
    
    #endregion local function

}
