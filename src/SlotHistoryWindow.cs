/*
 * Tallies slot draw results for the debug scene and shows each tally as a count over the total
 * number of draws. initialize runs once, guarded by a flag, and is called from Awake and from
 * SlotDebugMain; it finds each label under Window by child name and builds a Counter for it, and
 * every other method needs those counters. countUp adds one draw to the total and to the matching
 * bonus, step and reach counters, then redraws every label. setup only redraws, reset zeroes the
 * total and counts and blanks the labels, and the close button hides the window.
 */
using UnityEngine;

public class SlotHistoryWindow : MonoBehaviour
{
    //==============================================================
    #region define

    private enum E_BonusLabelIdx
    {
        PREMIRE,
        BIG,
        MIDIUM,
        SMALL_W,
        SMALL_H,
        MAX,
    }
    
    /// <summary>
    /// Slots for reach types, in the same order as LIZHI_GO_NAMES. MAX sizes lizhiEffCounter.
    /// </summary>
    private enum E_LizhiLabelIdx
    {
        MOLLY,
        KETTLE,
        HUNTER,
        MAX,
    }
    
    /// <summary>
    /// Slots for first-step effects, ordered like STEP1_GO_NAMES.
    /// </summary>
    private enum E_Step1LabelIdx
    {
        BOUNCE,
        FLASH,
        CHANCE,
        MAX,
    }
     
    /// <summary>
    /// Slots for second-step effects, ordered like STEP2_GO_NAMES.
    /// </summary>
    private enum E_Step2LabelIdx
    {
        RED,
        GOLD,
        RAINBOW,
        MAX,
    }
    
    /// <summary>
    /// Pairs a label with its tally, so a redraw can write "count/total" without looking the label
    /// up again.
    /// </summary>
    private class Counter
    {
        public UILabel label;
        public int count;
    }
    #endregion define
    //==============================================================
    #region instance number

    private int nTotal;

    /// <summary>
    /// Child names under LizhiLabelList, in E_LizhiLabelIdx order.
    /// </summary>
    private readonly string[] LIZHI_GO_NAMES = new string[] {
        "Molly",
        "Kettle",
        "Hunter"
    };

    /// <summary>
    /// Child names under BonusLabelList, one per E_BonusLabelIdx value before MAX.
    /// </summary>
    private readonly string[] BONUS_GO_NAMES = new string[]{
        "Premire",
        "Big",
        "Midium",
        "Small_W",
        "Small_H"
    };

    private readonly string[] STEP1_GO_NAMES = new string[]{
        "Bounce",
        "Flash",
        "Chance"
    };

    private readonly string[] STEP2_GO_NAMES = new string[] {
        "Red",
        "Gold",
        "Rainbow"
    };

    /// <summary>
    /// All four arrays hold null entries until initialize fills them, so counting or redrawing
    /// before then throws.
    /// </summary>
    private Counter[] lizhiEffCounter = new Counter[(int)E_LizhiLabelIdx.MAX];
    private Counter[] bonusCounter = new Counter[(int)E_BonusLabelIdx.MAX];
    private Counter[] step1EffCounter = new Counter[(int)E_Step1LabelIdx.MAX];
    private Counter[] step2EffCounter = new Counter[(int)E_Step2LabelIdx.MAX];

    /// <summary>
    /// Counts reach draws of any type. Its label is Window/LizhiCount/Value.
    /// </summary>
    private Counter lizhiCounter = new Counter();

    /// <summary>
    /// Set at the end of initialize, so repeat calls from Awake and from SlotDebugMain do nothing.
    /// </summary>
    private bool bInitialize;

    #endregion instance number
    //==============================================================
    #region MonoBehaviour function
	
    // Use this for initialization
    protected void Awake()
    {
        initialize();
    }

    #endregion MonoBehaviour function
    //==============================================================
    #region public function
    
    public void initialize()
    {
        if( bInitialize ) return;
        
        // Every lookup uses a fixed child path. A missing child throws, which leaves bInitialize
        // false.
        Transform history = transform.Find( "Window" );
        
        Transform lbll = history.Find( "BonusLabelList" );
        
        makeBonusCounter( lbll );
        
        Transform llll = history.Find( "LizhiLabelList" );
        
        makeLizhiCounter( llll );
        
        Transform s1ll = history.Find( "Step1LabelList" );
        makeStep1Counter( s1ll );
        
        Transform s2ll = history.Find( "Step2LabelList" );
        makeStep2Counter( s2ll );
        
        GameObject go = history.Find( "LizhiCount/Value" ).gameObject;
        lizhiCounter.label = go.GetComponent<UILabel>();
        lizhiCounter.count = 0;
        
        // CloseButton sits directly under this object, not under Window.
        go = transform.Find( "CloseButton" ).gameObject;
        
        UIMessage mes = go.GetComponent<UIMessage>();
        mes.addEventListener( UIMessage.E_Event.CLICK, onButtonClick );
        
        bInitialize = true;
    }
    
    /// <summary>
    /// Creates one Counter per bonus label, each starting at zero. The four make methods differ
    /// only in their enum, name array and target array.
    /// </summary>
    protected void makeBonusCounter( Transform root )
    {
        int i = 0;
        int max = (int)E_BonusLabelIdx.MAX;
        GameObject go = null;
        Transform tf = null;
        
        for( i = 0; i < max; ++i )
        {
            tf = root.Find( BONUS_GO_NAMES[i] );
            go = tf.Find( "Value" ).gameObject;
            
            bonusCounter[i] = new Counter();
            bonusCounter[i].label = go.GetComponent<UILabel>();
            bonusCounter[i].count = 0;
        }
    }
    
    protected void makeLizhiCounter( Transform root )
    {
        int i = 0;
        int max = (int)E_LizhiLabelIdx.MAX;
        GameObject go = null;
        Transform tf = null;
        
        for( i = 0; i < max; ++i )
        {
            tf = root.Find( LIZHI_GO_NAMES[i] );
            go = tf.Find( "Value" ).gameObject;
            
            lizhiEffCounter[i] = new Counter();
            lizhiEffCounter[i].label = go.GetComponent<UILabel>();
            lizhiEffCounter[i].count = 0;
        }
    }
    
    protected void makeStep1Counter( Transform root )
    {
        int i = 0;
        int max = (int)E_Step1LabelIdx.MAX;
        GameObject go = null;
        Transform tf = null;
        
        for( i = 0; i < max; ++i )
        {
            tf = root.Find( STEP1_GO_NAMES[i] );
            go = tf.Find( "Value" ).gameObject;
            
            step1EffCounter[i] = new Counter();
            step1EffCounter[i].label = go.GetComponent<UILabel>();
            step1EffCounter[i].count = 0;
        }
    }
    
    protected void makeStep2Counter( Transform root )
    {
        int i = 0;
        int max = (int)E_Step2LabelIdx.MAX;
        GameObject go = null;
        Transform tf = null;
        
        for( i = 0; i < max; ++i )
        {
            tf = root.Find( STEP2_GO_NAMES[i] );
            go = tf.Find( "Value" ).gameObject;
            
            step2EffCounter[i] = new Counter();
            step2EffCounter[i].label = go.GetComponent<UILabel>();
            step2EffCounter[i].count = 0;
        }
    }
    
    /// <summary>
    /// Counters go to 0 and labels to empty text rather than "0/0"; the labels stay empty until the
    /// next setup or countUp.
    /// </summary>
    public void reset()
    {
        nTotal = 0;
        
        updateBonus( true );
        updateLizhi( true );
        updateStep1( true );
        updateStep2( true );
        updateLizhiCount( true );
    }
    
    /// <summary>
    /// Redraws every label from the current counts without changing them, so after a reset every
    /// label reads "0/0".
    /// </summary>
    public void setup()
    {
        updateBonus( false );
        updateLizhi( false );
        updateStep1( false );
        updateStep2( false );
        updateLizhiCount( false );
    }
    
    /// <summary>
    /// Called once per draw. Example: three draws where only the second is a reach leave the
    /// first-step tallies out of 3 and the reach count at "1/3".
    /// </summary>
    public void countUp( SlotBonusData.Data bonus, SlotEffectData.Data eff,  bool isLizhi )
    {
        nTotal += 1;
        
        countUpBonus( bonus );
        // The first-step effect is tallied on every draw; the second step and the reach type only
        // on reach draws.
        countUpStep1Data( eff.nStepEffect1 );
        
        if( isLizhi )
        {
            countUpLizhiData( eff.nLizhiEffect );
            countUpStep2Data( eff.nStepEffect2 );
            // The reach is counted even when its type is NONE, so this total can exceed the sum of
            // the three reach-type tallies.
            lizhiCounter.count += 1;
        }
        
        // Every label is redrawn, not just the changed ones, because nTotal, the shared
        // denominator, has just changed.
        updateBonus( false );
        updateLizhi( false );
        updateStep1( false );
        updateStep2( false );
        updateLizhiCount( false );
    }
    #endregion public function
    //==============================================================
    #region local function
    
    protected void countUpBonus( SlotBonusData.Data data )
    {
        // A miss arrives as a null bonus. It raises nTotal in countUp but no bonus tally.
        if( data == null ) return;
        
        int idx = 0;
        switch( data.nBonusType )
        {
        case (int)SlotBonusData.E_BonusType.BONUS_PREMIUM:
            idx = (int)E_BonusLabelIdx.PREMIRE;
            break;
        case (int)SlotBonusData.E_BonusType.BONUS_BIG:
            idx = (int)E_BonusLabelIdx.BIG;
            break;
        case (int)SlotBonusData.E_BonusType.BONUS_MEDIUM:
            idx = (int)E_BonusLabelIdx.MIDIUM;
            break;
        case (int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED:
            idx = (int)E_BonusLabelIdx.SMALL_W;
            break;
        case (int)SlotBonusData.E_BonusType.BONUS_SMALL_LEEF:
            idx = (int)E_BonusLabelIdx.SMALL_H;
            break;
        }
        
        bonusCounter[idx].count += 1;
    }
    
    protected void countUpLizhiData( int type )
    {
        int idx = 0;
        
        // A NONE type leaves every reach tally unchanged. The two step methods below treat their
        // NONE values the same way.
        if( type == (int)LizhiEffectBase.E_LizhiType.NONE ) return;
        
        switch( type )
        {
        case (int)LizhiEffectBase.E_LizhiType.MOLLY_HYAKURETU:
            idx = (int)E_LizhiLabelIdx.MOLLY;
            break;
        case (int)LizhiEffectBase.E_LizhiType.KETTLE_CLUSH:
            idx = (int)E_LizhiLabelIdx.KETTLE;
            break;
        case (int)LizhiEffectBase.E_LizhiType.JACKPOT_HUNTER:
            idx = (int)E_LizhiLabelIdx.HUNTER;
            break;
        }
        
        lizhiEffCounter[idx].count += 1;
    }
    
    protected void countUpStep1Data( int type )
    {
        int idx = 0;
        
        if( type == (int)StepEffectBase.E_StepType.NONE ) return;
        
        switch( type )
        {
        case (int)StepEffectBase.E_StepType.BOUNCE:
            idx = (int)E_Step1LabelIdx.BOUNCE;
            break;
        case (int)StepEffectBase.E_StepType.FLASH:
            idx = (int)E_Step1LabelIdx.FLASH;
            break;
        case (int)StepEffectBase.E_StepType.CHANCE_AND_VIB:
            idx = (int)E_Step1LabelIdx.CHANCE;
            break;
        }
        
        step1EffCounter[idx].count += 1;
    }
    
    protected void countUpStep2Data( int type )
    {
        int idx = 0;
        
        if( type == (int)SlotEffectData.E_EffectType_2.NONE ) return;
        
        switch( type )
        {
        case (int)SlotEffectData.E_EffectType_2.RED:
            idx = (int)E_Step2LabelIdx.RED;
            break;
        case (int)SlotEffectData.E_EffectType_2.GOLD:
            idx = (int)E_Step2LabelIdx.GOLD;
            break;
        case (int)SlotEffectData.E_EffectType_2.RAINBOW:
            idx = (int)E_Step2LabelIdx.RAINBOW;
            break;
        }
        
        step2EffCounter[idx].count += 1;
    }
    
    protected void updateLizhiCount( bool isClear = false )
    {
        // The clear path blanks the label and zeroes the count.
        if( isClear )
        {
            lizhiCounter.label.text = string.Empty;
            lizhiCounter.count = 0;
        }else{
            int count = lizhiCounter.count;
            
            lizhiCounter.label.text = getValueFormatStr( count );
        }
    }
    
    /// <summary>
    /// Each update method walks its whole array, either clearing it or redrawing it. The default of
    /// false means redraw.
    /// </summary>
    protected void updateBonus( bool isClear = false )
    {
        int i = 0;
        int max = (int)E_BonusLabelIdx.MAX;
        
        for( i = 0; i < max; ++i )
        {
            if( isClear )
            {
                bonusCounter[i].label.text = string.Empty;
                bonusCounter[i].count = 0;
            }else{
                int count = bonusCounter[i].count;
                
                bonusCounter[i].label.text = getValueFormatStr( count );
            }
        }
    }
    
    protected void updateLizhi( bool isClear = false )
    {
        int i = 0;
        int max = (int)E_LizhiLabelIdx.MAX;
        
        for( i = 0; i < max; ++i )
        {
            if( isClear )
            {
                lizhiEffCounter[i].label.text = string.Empty;
                lizhiEffCounter[i].count = 0;
            }else{
                int count = lizhiEffCounter[i].count;
                lizhiEffCounter[i].label.text = getValueFormatStr( count );
            }
        }
    }
    
    protected void updateStep1( bool isClear = false )
    {
        int i = 0;
        int max = (int)E_Step1LabelIdx.MAX;
        
        for( i = 0; i < max; ++i )
        {
            if( isClear )
            {
                step1EffCounter[i].label.text = string.Empty;
                step1EffCounter[i].count = 0;
            }else{
                int count = step1EffCounter[i].count;
                
                step1EffCounter[i].label.text = getValueFormatStr( count );
            }
        }
    }
    
    protected void updateStep2( bool isClear = false )
    {
        int i = 0;
        int max = (int)E_Step2LabelIdx.MAX;
        
        for( i = 0; i < max; ++i )
        {
            if( isClear )
            {
                step2EffCounter[i].label.text = string.Empty;
                step2EffCounter[i].count = 0;
            }else{
                int count = step2EffCounter[i].count;
                
                step2EffCounter[i].label.text = getValueFormatStr( count );
            }
        }
    }
        
    /// <summary>
    /// Example: count 2 with nTotal 5 gives "2/5". nTotal is read at call time, so labels show
    /// stale totals until they are redrawn.
    /// </summary>
    protected string getValueFormatStr( int count )
    {
        return count.ToString() + "/" + nTotal.ToString();
    }
    
    protected void onButtonClick( UIMessage message, object param )
    {
        GameObject go = message.gameObject;
        
        // Only CloseButton is handled. It hides the window and leaves the tallies intact for the
        // next time the window is shown.
        switch( go.name )
        {
        case "CloseButton":
            gameObject.SetActive( false );
            break;
        }
    }
    #endregion local function
    //==============================================================
}
