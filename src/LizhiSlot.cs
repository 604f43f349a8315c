/*
 * Runs one reach presentation as a per-frame phase machine. initialize stores the bonus, effect
 * and stop-pattern data and paints the reel panels and bottle caps. effectStart then does one of
 * two things: for effect types 0 to 2 it plays the chance text and slides the slot prefab down to
 * the centre before handing off to a LizhiEffectManager effect, and for type 3 it plays that
 * effect at once. The manager's finish callback shows the win or lose result, and an animation
 * event on the result label moves on after it. The prefab then slides back up, its animators are
 * stopped, and OnFinish reports whether the skip button was used. resetState clears the
 * initialized flag after each run, so initialize must be called again before the next effectStart.
 */
using UnityEngine;

/// <summary>
/// リッチ演出
/// </summary>
public class LizhiSlot : MonoBehaviour
{
  ///--------------------
  // 定数
  private const uint SIDE_PANEL_H = 120;
  private const uint SIDE_PANEL_W = 120;
  private const uint CENTER_PANEL_H = 140;
  private const uint CENTER_PANEL_W = 140;

  /// <summary>
  /// Copied into fResultShowTime by the finish callback, then counted against fTimer in
  /// AFTER_RESULT after the result label's end event.
  /// </summary>
  private const float LOSE_SHOW_TIME = 2.0f;      /// 負け表示時間
  private const float WIN_SHOW_TIME = 2.0f;       /// 勝ち表示時間
  /// <summary>
  /// The slot prefab rests this far above its centred position (y = 0) before slide-in and returns
  /// here on slide-out.
  /// </summary>
  private const float BG_HEIGHT = 960.0f;         /// 背景の高さ
  private const float CHANCE_OUT_POS_X = 640.0f;  /// チャンス文字の外部の移動位置

  ///---------------------
  /// 列挙子
  // フェーズ
  public enum E_Phase
  {
    /// <summary>
    /// Order matters: the skip handler accepts clicks only for phases after WAIT up to WAIT_INPUT,
    /// so MOVE_OUTSIDE, RESET_ANIMATION and EXIT must stay after WAIT_INPUT.
    /// </summary>
    WAIT = 0,           /// 待ち
    CHANCE_ANIM_WAIT,   /// チャンス画像アニメ開始待ち
    CHANCE_ANIM_PLAY,   /// チャンス画像アニメ再生中
    MOVE_TO_CENTER,     /// 中央に移動
    LIZHI_EFFECT_PLAY,  /// リッチ演出中
    SHOW_RESULT,        /// 結果表示
    AFTER_RESULT,       /// 結果表示後
    WAIT_INPUT,         /// 入力待ち
    MOVE_OUTSIDE,       /// 外部に移動
    RESET_ANIMATION,    /// アニメーションリセット
    EXIT,               /// 終了
  }

  // チャンス色
  public enum E_ChanceColor
  {
    NONE = 0,   /// なし
    RED,        /// 赤
    GOLD,       /// 金
    RAINBOW,    /// 虹
  }

  ///---------------------
  /// 委譲
  // リッチ終了時
  public delegate void OnFinishDelegate( bool isSkip, SlotBonusData.Data bonus );
  // リッチエフェクト終了
  public delegate void OnFinishLizhiEffectDelegate();

  ///--------------------
  // 変数
  // ファイルパス名
  private readonly string SLOT_GO_NAME = "Slot_L";
  private readonly string FILTER_GO_NAME = "Filter";

  // ゲームオブジェクト名
  private readonly string SKIP_GO_NAME = "SkipButton";
  /// <summary>
  /// Looked up under the slot prefab transform, like the result, background and light paths.
  /// </summary>
  private readonly string SCORE_GO_NAME = "ResultLabel/ScoreLabel/ScoreValue";
  private readonly string CHANCE_GO_NAME = "ChanceText";
  private readonly string RESULT_GO_NAME = "ResultLabel";
  private readonly string BG_SET_GO_NAME = "BgSet";
  private readonly string LIGHT_GO_NAME = "LightSet";
  /// <summary>
  /// Looked up from this object's transform rather than from the slot prefab.
  /// </summary>
  private readonly string CHANCE_TEXT_GO_NAME = "ChanceText/ChanceTextSet/ChanceText00/ChanceText0";

  // アニメーション名
  private readonly string TRIGGER_WIN = "Win";
  private readonly string TRIGGER_LOSE = "Lose";

  ///--------------------
  // メンバ変数
  private SlotBonusData.Data bonusData;       /// ボーナスデータ
  /// <summary>
  /// One entry per reel index 0 to 2, each an index into that reel's ReelPatternData pattern.
  /// </summary>
  private int[] nStopPattern;                 /// 停止パターン（ボーナスパターン）
  private SlotEffectData.Data effectData;     /// スロットエフェクトデータ
  /// <summary>
  /// Set by initialize and cleared by resetState; initialize is ignored while it is set, and
  /// effectStart is ignored while it is clear.
  /// </summary>
  private bool bInitialize;                   /// 初期化フラグ

  private LizhiEffectManager lizhiMng;        /// リッチエフェクト管理
  private E_Phase ePhase;                     /// フェーズ
  /// <summary>
  /// Shared by slide-in and slide-out; each setup replaces the previous tween.
  /// </summary>
  private TweenValue twVal;                   /// Tween
  private UILabel scoreLabel;                 /// スコアラベル
  /// <summary>
  /// Counts seconds in AFTER_RESULT; zeroed by the result-end callback and when that wait ends.
  /// </summary>
  private float fTimer;                       /// タイマー
  private float fResultShowTime;              /// 結果表示時間

  private SlotEffectBase.ReelParts[] reelParts;   /// リールパーツリスト
  private OnFinishLizhiEffectDelegate delFinEffect;
  private OnFinishDelegate delFin;                /// 演出終了

  /// <summary>
  /// Index order matches reelParts.
  /// </summary>
  private UISprite[] capSprList;        // ビンフタの色リスト
  private UISprite chanceTxtSpr;

  private GameObject slotGo;
  private GameObject filterGo;        /// フィルターオブジェクト
  private GameObject skipGo;
  private GameObject lightGo;
  private Animator chanceAnim;
  private Animator bgAnim;
  private Animator resultAnim;
  private Animator lightAnim;
  private Animator reelSetAnim;

  /// <summary>
  /// Receives the slide tween's output and is copied into slotGo's local position each frame of the
  /// move phases.
  /// </summary>
  private Vector3 vPos = Vector3.zero;            // 座標
  
  // スキップフラグ
  private bool bSkip;

  /// <summary>
  /// 初期化
  /// </summary>
  void Awake()
  {
    // These callbacks are how the effect reports completion and asks the background animation to
    // stop; without the first, the presentation would stay in LIZHI_EFFECT_PLAY.
    lizhiMng = new LizhiEffectManager();
    lizhiMng.OnLizhiEffectFinish = lizhiEffectFinishCallBack;
    lizhiMng.OnBgStop = bgAnimStopCallBack;

    twVal = new TweenValue();
    fTimer = 0.0f;

    // パーツ類の生成
    makeParts();
  }

  /// <summary>
  /// 更新・受取
  /// リッチエフェクト終了委譲
  /// @param OnFinishLizhiEffectDelegate
  /// </summary>
  public OnFinishLizhiEffectDelegate OnLizhiEffectFinish
  {
    get{ return delFinEffect; }
    set{ delFinEffect = value; }
  }

  /// <summary>
  /// 更新・受取
  /// 全演出終了委譲
  /// @param OnFinishDelegate
  /// </summary>
  public OnFinishDelegate OnFinish
  {
    get{ return delFin; }
    set{ delFin = value; }
  }

  #region [メソッド] パーツ作成・更新

  /// <summary>
  /// リールパーツの作成
  /// </summary>
  private void makeParts()
  {
    // Three reels are assumed throughout; indices 0 to 2 line up with SlotSetting.REEL_GO_NAMES,
    // REEL_SET_PREFIXS and ReelPatternData.getData.
    reelParts = new SlotEffectBase.ReelParts[3];

    Transform trans = null;
    GameObject obj = null;

    Transform slotTrans = transform.Find( SLOT_GO_NAME );
    Transform reelSetTrans = slotTrans.Find( SlotSetting.REEL_SET_GO_NAME );

    // 各リールパーツ取得
    string reelSetStr = string.Empty;
    capSprList = new UISprite[3];
    for ( int i = 0; i < 3; i++ )
    {
      reelParts[i] = new SlotEffectBase.ReelParts();

      // リール
      trans = reelSetTrans.Find( SlotSetting.REEL_GO_NAMES[i] );
      reelParts[i].reelGo = trans.gameObject;

      // ビンフタ
      reelSetStr = SlotSetting.REEL_SET_PREFIXS[i] + SlotSetting.BOTTLE_CAP_GO_NAME;
      capSprList[i] = trans.Find( reelSetStr ).GetComponent<UISprite>();

      // パネル親
      reelParts[i].panelParentGo = trans.Find( SlotSetting.PANEL_GO_NAME ).gameObject;

      // 画像
      obj = trans.Find( SlotSetting.IMAGE_GO_NAME ).gameObject;
      reelParts[i].panelSp = obj.GetComponent<UISprite>();
    }

    // The prefab is parked at the same point the slide-in tween starts from, so the move begins
    // without a jump.
    vPos = new Vector3( 0.0f,BG_HEIGHT, 0.0f );

    slotGo = slotTrans.gameObject;
    slotGo.transform.localPosition = vPos;
    filterGo = transform.Find( FILTER_GO_NAME ).gameObject;

    // 背景
    bgAnim = slotTrans.Find( BG_SET_GO_NAME ).GetComponent<Animator>();

    // チャンス画像
    chanceAnim = transform.Find( CHANCE_GO_NAME ).GetComponent<Animator>();

    chanceTxtSpr = transform.Find( CHANCE_TEXT_GO_NAME ).GetComponent<UISprite>(); 

    // 光アニメーション
    lightGo = slotTrans.Find( LIGHT_GO_NAME ).gameObject;
    lightAnim = lightGo.GetComponent<Animator>();

    // リールセットアニメーション
    reelSetAnim = reelSetTrans.GetComponent<Animator>();

    // 勝ち負け表示
    scoreLabel = slotTrans.Find( SCORE_GO_NAME ).GetComponent<UILabel>();

    GameObject resultGo = slotTrans.Find( RESULT_GO_NAME ).gameObject;
    resultAnim = resultGo.GetComponent<Animator>();

    // The result label's animation event calls resultShowEndCallBack, which is the step that moves
    // SHOW_RESULT on to AFTER_RESULT.
    AnimEventLizhiResult resultCmp = resultGo.GetComponent<AnimEventLizhiResult>();
    resultCmp.OnShowEnd = resultShowEndCallBack;

    // スキップボタン
    skipGo = transform.Find( SKIP_GO_NAME ).gameObject;
    // Clicks go to onSkipClickCallBack, which checks the current phase itself.
    skipGo.GetComponent<UIMessage>().addEventListener( UIMessage.E_Event.CLICK, onSkipClickCallBack );
  }

  /// <summary>
  /// パネルの更新
  /// </summary>
  private void changeStopPattern()
  {
    // Uses nStopPattern, so initialize must set it first. The left and right reels (0 and 2) show
    // the symbol at their own stop index. The centre reel shows the symbol at the index that
    // LizhiEffectBase.getFarestIdx picks from its stop index, all stop indices and its pattern.
    int nowType = 0;
    for ( int i = 0; i < 3; i++ )
    {
      UISprite panelSpr = reelParts[i].panelSp;
      ReelPatternData.Data data = ReelPatternData.getData( i );
      nowType = nStopPattern[i];

      // 中央は近い方
      if ( i == 1 )
      {
        int farIdx = LizhiEffectBase.getFarestIdx( nowType, nStopPattern, data.nPattern );
        panelSpr.spriteName = SlotSetting.getPanelName( data.nPattern[farIdx] );
      }
      // 左右は当たり図柄と合わせる
      else
      {
        panelSpr.spriteName = SlotSetting.getPanelName( data.nPattern[nowType] );
      }
    }
  }

  /// <summary>
  /// ビンフタの色変更
  /// @param color : データ上の色の数値
  /// </summary>
  protected void changeBottleCap( int color )
  {
    // Null only before makeParts has run, in which case the colour change is skipped.
    if ( capSprList == null )
    {
      return;
    }

    // One sprite name applies to all three caps.
    string colorName = SlotSetting.getReelCapName(color);
    for ( int i = 0; i < 3; i++ )
    {
      capSprList[i].spriteName = colorName;
    }
  }
  #endregion


  /// <summary>
  /// 更新
  /// </summary>
  void Update()
  {
    switch ( ePhase )
    {
      case E_Phase.WAIT:
        break;

      // チャンス文字開始待ち
      case E_Phase.CHANCE_ANIM_WAIT:
        // A trigger set in effectStart takes effect on a later animator update, so the animator is
        // first waited into its "Chance" state; checking for the stop state straight away would
        // match the state it held before the trigger.
        if ( SlotSetting.checkAnimState( chanceAnim, "Chance" ) )
        {
          ePhase = E_Phase.CHANCE_ANIM_PLAY;
        }
        break;

      // チャンス文字再生中
      case E_Phase.CHANCE_ANIM_PLAY:
        if ( SlotSetting.checkAnimState( chanceAnim, SlotSetting.COMMON_STATE_STOP ) )
        {
          slotGo.SetActive( true );
          // slotGo is activated before the 1-second slide from y = 960 to 0, so it is visible for
          // the whole move.
          prefabSetSlideIn( 1.0f );

          ePhase = E_Phase.MOVE_TO_CENTER;
        }
        break;

      // 中央に移動
      case E_Phase.MOVE_TO_CENTER:
        // upateValue writes the tweened position into vPos; a true return ends the move, and the
        // position is still applied below on that frame.
        if ( twVal.upateValue( out vPos ) )
        {
          // Skip is reachable only during the chance text and the slide-in; the button is hidden
          // once the reach effect starts.
          skipGo.SetActive(false);
          bgAnim.SetTrigger( SlotSetting.COMMON_TRIGGER_PLAY );
          lizhiMng.playEffect();
          ePhase = E_Phase.LIZHI_EFFECT_PLAY;
        }
        slotGo.transform.localPosition = vPos;
        break;

      // 演出中
      case E_Phase.LIZHI_EFFECT_PLAY:
        // Stays here until lizhiMng fires its finish callback, which moves on to SHOW_RESULT, or
        // to EXIT for type 3.
        lizhiMng.updateEffect();
        break;

      // 待ちのみ
      case E_Phase.SHOW_RESULT:
        // Left only through resultShowEndCallBack, fired by the result label's animation event.
        break;

      // リザルト表示後
      case E_Phase.AFTER_RESULT:
        // Example: with fResultShowTime 2.0 at 60 frames per second, the slide-out starts about
        // 120 frames after the result-end event.
        fTimer += Time.deltaTime;
        if ( fTimer >= fResultShowTime )
        {
          skipGo.SetActive(false);
          fTimer = 0.0f;

          // Slides back up from y = 0 to BG_HEIGHT over 0.8 seconds.
          prefabSetSlideOut( 0.8f );
          skipGo.SetActive(false);
          ePhase = E_Phase.MOVE_OUTSIDE;
        }
        break;

      // 入力待ち
      case E_Phase.WAIT_INPUT:
        break;

      // 外部に移動
      case E_Phase.MOVE_OUTSIDE:
        // 移動終了
        if ( twVal.upateValue( out vPos ) )
        {
          // Animators are stopped once the prefab is back above, not while it is moving.
          resetAnimation();
          ePhase = E_Phase.RESET_ANIMATION;
        }
        slotGo.transform.localPosition = vPos;
        break;

      // アニメーションリセット
      case E_Phase.RESET_ANIMATION:
        // Play issued in resetAnimation takes effect on a later update, so this waits until the
        // result animator actually reaches its stop state before finishing.
        if ( SlotSetting.checkAnimState( resultAnim, SlotSetting.COMMON_STATE_STOP ) )
        {
          ePhase = E_Phase.EXIT;
        }
        break;

      // 終了処理
      case E_Phase.EXIT:
        // The callback receives bSkip and bonusData before resetState clears them.
        if ( delFin != null )
        {
          delFin( bSkip, bonusData );
        }
        resetState();
        // Back in WAIT, effectStart can run again, but only after a fresh initialize, because
        // resetState cleared bInitialize.
        ePhase = E_Phase.WAIT;
        break;
    }
  }

  /// <summary>
  /// 初期化
  /// @param bd     : ボーナスデータ
  /// @param ed     : スロットエフェクトデータ
  /// @param pt     : 停止パターン
  /// @param capCol : ビンフタの色
  /// </summary>
  public void initialize( SlotBonusData.Data bd, SlotEffectData.Data ed, int[] pt, int capCol )
  {
    // A second call before the run ends is ignored, so the running presentation keeps its data.
    if ( bInitialize )
    {
      return;
    }

    // The array and data objects are stored by reference.
    bonusData         = bd;
    effectData        = ed;
    nStopPattern      = pt;

    // Panels and caps are painted here, before effectStart.
    changeStopPattern();
    changeBottleCap( capCol );

    bInitialize     = true;
  }

  /// <summary>
  /// アニメーションリセット
  /// </summary>
  protected void resetAnimation()
  {
    // Speeds are restored to 1 because the skip handler sets them to 0.
    lizhiMng.resetAnimation();
    chanceAnim.speed  = 1.0f;
    bgAnim.speed      = 1.0f;
    resultAnim.speed  = 1.0f;
    reelSetAnim.speed = 1.0f;

    // アクティブの場合のみ止める
    if ( chanceAnim.gameObject.activeInHierarchy )
    {
      // The stop state is played only on animators whose object is active in the hierarchy;
      // inactive ones are left untouched.
      chanceAnim.Play( SlotSetting.COMMON_STATE_STOP );
    }
    if ( bgAnim.gameObject.activeInHierarchy )
    {
      bgAnim.Play( SlotSetting.COMMON_STATE_STOP );
    }
    if ( resultAnim.gameObject.activeInHierarchy )
    {
      resultAnim.Play( SlotSetting.COMMON_STATE_STOP );
    }
    if ( reelSetAnim.gameObject.activeInHierarchy )
    {
      reelSetAnim.Play( SlotSetting.COMMON_STATE_STOP );
    }

    // The light is handled through a trigger rather than Play, and only when lightGo itself is
    // active.
    if ( lightGo.activeSelf )
    {
      lightAnim.SetTrigger( SlotSetting.COMMON_STATE_STOP );
    }
  }

  /// <summary>
  /// 状態リセット
  /// </summary>
  protected void resetState()
  {
    // Clearing the flag and the data forces a new initialize before the next run;
    // lizhiMng.finalize releases the current effect.
    bInitialize = false;
    bonusData = null;
    effectData = null;
    lizhiMng.finalize();
    lightGo.SetActive( false );
    slotGo.SetActive( false );
    filterGo.SetActive( false );
    chanceAnim.gameObject.SetActive( false );
    vPos = Vector3.zero;

    // スキップフラグ初期化
    bSkip = false;
  }

  /// <summary>
  /// リッチエフェクト演出開始
  /// </summary>
  public void effectStart()
  {
    // Does nothing until initialize has run, and nothing unless the phase is WAIT, so repeated
    // calls during a run are ignored.
    if ( ! bInitialize )
    {
      return;
    }

    if ( ePhase == E_Phase.WAIT )
    {
      skipGo.SetActive( true );
      // The type from nLizhiEffect picks the route. Types 0 to 2 play the chance text and slide
      // the slot in. Type 3 runs on this object with no chance text or slide. Any other value only
      // shows the skip button and leaves the phase at WAIT.
      int type = effectData.nLizhiEffect;
      switch ( type )
      {
        // ボーナス、負け
        case 0:
        case 1:
        case 2:
          {
            // The effect is built under slotGo; for type 0, makeEffectParam returns null.
            lizhiMng.generateEffect( type, slotGo, makeEffectParam( type ) );

            if ( chanceTxtSpr!=null)
            {
              // The sprite index is nStepEffect2 minus one; for example, nStepEffect2 = 1 selects
              // chance index 0.
              chanceTxtSpr.spriteName = SlotSetting.getChanceName(effectData.nStepEffect2 - 1);            
            }
            chanceAnim.gameObject.SetActive( true );
            chanceAnim.SetTrigger( SlotSetting.COMMON_TRIGGER_PLAY );

            filterGo.SetActive( true );

            ePhase = E_Phase.CHANCE_ANIM_WAIT;
          }
          break;

        // ハンター
        case 3:
          {
            // The type 3 effect is built under this object rather than slotGo and starts playing
            // immediately, bypassing the chance and slide-in phases.
            lizhiMng.generateEffect( type, gameObject, makeEffectParam( type ) );
            filterGo.SetActive( true );

            lizhiMng.playEffect();

            SoundManager sndMng = Singleton<SoundManager>.getInstance();
            sndMng.playJingle((int)SoundManager.E_JingleId.LIZHI_START, true, 5, true);

            ePhase = E_Phase.LIZHI_EFFECT_PLAY;
          }
          break;
      }
    }
  }

  /// <summary>
  /// リッチのパラメータ生成
  /// @return object : パラメータ
  /// </summary>
  protected LizhiEffectBase.LizhiParam makeEffectParam( int type )
  {
    // Only types 1 to 3 get a parameter object, holding the same references as the fields; type 0
    // and any other value get null.
    LizhiEffectBase.LizhiParam param = null;
    switch ( type )
    {
      case 1:
      case 2:
      case 3:
        param = new LizhiEffectBase.LizhiParam();
        param.bonusData       = bonusData;
        param.nStopPattern    = nStopPattern;
        param.effectData      = effectData;
        break;
    }
    return param;
  }

  /// <summary>
  /// リールボタンスケールアニメ開始
  /// @param removeIdx : 除外インデックス
  /// </summary>
  protected void startButtonScaleAnim( int removeIdx )
  {
    // i is uint and removeIdx is int, so they are compared as long values; -1 therefore matches no
    // reel and all three animate, while 0 to 2 leaves that reel out.
    for ( uint i = 0; i < 3; i++ )
    {
      if ( i != removeIdx )
      {
        // Ping-pongs the panel parent's scale between 0.9 and 1.1, 0.3 seconds each way.
        var tween = TweenScale.Begin(reelParts[i].panelParentGo , 0.3f, Vector3.one );
        tween.from = new Vector3(0.9f, 0.9f, 1.0f );
        tween.to = new Vector3(1.1f, 1.1f, 1.0f );
        tween.style = UITweener.Style.PingPong;
        tween.method = UITweener.Method.EaseIn;
      }
    }
  }

  /// <summary>
  /// リールボタンスケールアニメ終了
  /// @param removeIdx : 除外インデックス
  /// </summary>
  protected void stopButtonScaleAnim( int removeIdx )
  {
    for ( uint i = 0; i < 3; i++ )
    {
      if ( i != removeIdx )
      {
        // Disables the tween on the panel parent and snaps the scale back to 1; reels without a
        // TweenScale are left alone.
        var tweenScale = reelParts[i].panelParentGo.GetComponent<TweenScale>();
        if ( tweenScale!= null )
        {
          tweenScale.enabled              = false;
          reelParts[i].panelParentGo.transform.localScale  = Vector3.one;
        }
      }
    }
  }

  //--------------------
  // コールバック
  #region [コールバック] リールトウィーン終了時
  /// <summary>
  /// リールトウィーン終了時
  /// </summary>
  private void lizhiEffectFinishCallBack()
  {
    // Routes on the same effect type as effectStart, since each route ends its run differently.
    int type = effectData.nLizhiEffect;
    switch ( type )
    {
      // 負け時、ボーナス
      case 0:
      case 1:
      case 2:
        {
          lizhiEffectFinishCallBack_Common();
        }
        break;

      // ハンター
      case 3:
        {
          lizhiEffectFinishCallBack_JackpotHunter();
        }
        break;
    }
  }

  /// <summary>
  /// 通常、ボーナス時
  /// </summary>
  private void lizhiEffectFinishCallBack_Common()
  {
    // -1 stops the scale animation on all three reels.
    stopButtonScaleAnim( -1 );

    SoundManager sndMng = Singleton<SoundManager>.getInstance();
    // 負け
    if ( bonusData == null )
    {
      fResultShowTime = LOSE_SHOW_TIME; 
      reelSetAnim.SetTrigger( TRIGGER_LOSE );
      resultAnim.SetTrigger( TRIGGER_LOSE );

      sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_NONE);
    }
    // 当たり
    else
    {
      fResultShowTime = WIN_SHOW_TIME;
      // Example: nScore 500 shows "+500".
      scoreLabel.text = "+" + bonusData.nScore.ToString();
      reelSetAnim.SetTrigger("Win");
      lightGo.SetActive( true );
      lightAnim.SetTrigger( SlotSetting.COMMON_TRIGGER_PLAY );
      resultAnim.SetTrigger( TRIGGER_WIN );

      // 演出中なので、SE
      if (bonusData.nBonusType == (int)SlotBonusData.E_BonusType.BONUS_RIGHT )
      {
        sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_MIDIUM);
      }
      else
      {
        sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_BIG);
      }
    }

    // OnLizhiEffectFinish is raised as the result animations are triggered, before the result
    // finishes showing.
    if ( delFinEffect != null )
    {
      delFinEffect();
    }

    // Waits here for the result label's end event.
    ePhase = E_Phase.SHOW_RESULT;
  }

  /// <summary>
  /// ハンター用
  /// </summary>
  private void lizhiEffectFinishCallBack_JackpotHunter()
  {
    // The hunter route has no result display: after notifying and stopping the animators it jumps
    // to EXIT, so the next Update raises OnFinish and resets.
    if ( delFinEffect != null )
    {
      delFinEffect();
    }
    resetAnimation();
    ePhase = E_Phase.EXIT;
  }
  #endregion

  /// <summary>
  /// 背景アニメ停止コールバック
  /// </summary>
  private void bgAnimStopCallBack()
  {
    // Invoked through lizhiMng's OnBgStop.
    if ( bgAnim != null )
    {
      bgAnim.SetTrigger( SlotSetting.COMMON_TRIGGER_STOP );
    }
  }

  /// <summary>
  /// 結果表示終了コールバック
  /// </summary>
  private void resultShowEndCallBack()
  {
    // Zeroing the timer makes AFTER_RESULT count the full show time from this event.
    fTimer   = 0.0f;
    ePhase    = E_Phase.AFTER_RESULT;
  }

  #region [コールバック] スキップボタン押下
  /// <summary>
  /// スキップボタン押下
  /// &param mes : UIメッセージ
  /// &param param : パラメータ
  /// </summary>
  private void onSkipClickCallBack( UIMessage mes, object param )
  {
    // By enum order this accepts CHANCE_ANIM_WAIT through WAIT_INPUT; once the run is moving
    // outside, resetting or exiting, clicks are ignored.
    if ( ePhase > E_Phase.WAIT && ePhase <= E_Phase.WAIT_INPUT ) 
    {
      lizhiMng.skipEffect();
      // Speed 0 freezes each animator where it is until resetAnimation sets it back to 1 after the
      // slide-out.
      chanceAnim.speed  = 0.0f;
      bgAnim.speed      = 0.0f;
      resultAnim.speed  = 0.0f;
      reelSetAnim.speed = 0.0f;
      bSkip             = true;

      stopButtonScaleAnim( -1 );

      // The slide-out tween starts from the centred position, whatever vPos currently holds.
      prefabSetSlideOut( 0.8f );
      skipGo.SetActive(false);
      ePhase = E_Phase.MOVE_OUTSIDE;
    }
    
  }
  #endregion

  /// <summary>
  /// プレハブのスライドアウト
  /// </summary>
  private void prefabSetSlideOut( float time = 0.8f )
  {
    Vector3 start = Vector3.zero;
    Vector3 goal  = new Vector3( 0.0f, BG_HEIGHT, 0.0f );
    // Runs from y = 0 up to BG_HEIGHT over time seconds.
    twVal.setup( TweenValue.E_FunctionType.BACK, EasingBase.E_EasingType.IN, start, goal, time, 0.0f );
  }

  /// <summary>
  /// プレハブのスライドイン
  /// </summary>
  private void prefabSetSlideIn( float time = 1.0f )
  {
    Vector3 start = new Vector3( 0.0f, BG_HEIGHT, 0.0f );
    Vector3 goal  = Vector3.zero;
    // Runs from BG_HEIGHT down to y = 0 over time seconds, the reverse of the slide-out path.
    twVal.setup( TweenValue.E_FunctionType.BACK, EasingBase.E_EasingType.OUT, start, goal, time, 0.0f );
  }
}
