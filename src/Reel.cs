/*
 * Drives one reel's symbol display as a per-frame phase machine. rotateStart arms the reel with a
 * stop index and a start delay, after which Update cycles the panel sprite through the pattern
 * given by setReelData. Once the full-speed spin time has passed and a stop is requested (by
 * rotateStop, or automatically for position 0), the reel either snaps to the stop symbol or runs
 * past it, slows down and halts on it. Callbacks report rotation start, stop and blink end with
 * the reel's position. setReelData must come before rotateStart, because the pattern length and
 * the sprite come from it.
 */
using UnityEngine;

/// <summary>
/// リールの挙動を管理するクラス
/// </summary>
public class Reel : MonoBehaviour
{
  ///--------------------
  // 定数
  private const float ROTATE_TIME         = 1.0f;
  private const float STOP_TIME           = 1.0f;
  /// <summary>
  /// Both are seconds between symbol changes in rotatePanel: 0.06 gives the fast spin and 0.3 the
  /// slow final approach.
  /// </summary>
  private const float PANEL_MAX_CHANGE_TIME = 0.06f;
  private const float PANEL_MIN_CHANGE_TIME = 0.3f;
  /// <summary>
  /// Each blink is two toggles, 0.25 seconds apart, so four blinks take eight toggles and 2
  /// seconds.
  /// </summary>
  private const int PANEL_BLINK_NUM = 4;
  private const float PANEL_BLINK_TIME = 0.25f;

  ///--------------------
  // 列挙子
  // フェーズ
  public enum E_Phase : int
  {
    REEL_STOP = 0,          // 停止中
    REEL_ROTATE,            // 回転開始
    REEL_WAIT,              // ウエイト
    ROTATE_FAR_INDEX,       // 遠い方に加速（止める方向に合わせるため）
    REEL_ACCEL_DOWN,        // 減速して左右当たり時の遅延開始
    REEL_FORCE_STOP,        // パズル成功時の強制停止
    REEL_SMOOTH_STOP,       // 停止
    PANEL_BLINK,            // 点滅中
  }
  
  ///--------------------
  /// 委譲
  // 停止時
  public delegate void OnStopReelDelegate( int pos );
  public delegate void OnBlinkEndDelegate( int pos );
  public delegate void OnRotateStartDelegate( int pos );  // 回転開始時

  ///--------------------
  // メンバ変数
  private ReelPatternData.Data patternData;       // パターンデータ
  private float fRotTime;                         // 回転時間
  private float fPanelChangeTime;                 // パネル交換時間（ここが小さいほどパネル交換が速い）
  private float fPanelTime;                       // パネル交換用タイマー
  private float fBlinkTime;                       // 点滅タイマー
  private int nBlinkCount;                        // 点滅カウンタ
  private bool bPanelActive;                      // パネルON / OFF
  /// <summary>
  /// In REEL_ROTATE this is the start delay; in REEL_WAIT it is the stop delay, loaded from
  /// fStopDelayTime or set by rotateStop.
  /// </summary>
  private float fDelayTime;                       // リール回転時の遅延
  private float fStopDelayTime;                   // 回転開始中に受けた停止遅延
  
  private E_Phase ePhase;                         // 現在フェーズ
  private int nStopIdx;                           // 止めたい位置
  /// <summary>
  /// The index one after nStopIdx, wrapping to 0; the reel runs at full speed until it shows this
  /// symbol, then decelerates.
  /// </summary>
  private int nFarIdx;                            // 近くのインデックス
  private OnStopReelDelegate delStop;             // 停止時委譲
  private OnBlinkEndDelegate delBlink;            // 点滅終了時委譲
  private OnRotateStartDelegate delStart;         // 回転開始後委譲
  /// <summary>
  /// Set by setReelData for position 0, so that reel stops without a rotateStop call.
  /// </summary>
  private bool bAutoStop;                         // オート停止
  private bool bStopFlg;                          // 停止したい
  
  private UISprite panelSprite;                   // リールパネルのスプライト
  private int nSpriteIdx;                         // 現在の絵柄のインデックス
  /// <summary>
  /// Set from rotateStart's stopFlag; sends the stop through REEL_FORCE_STOP.
  /// </summary>
  private bool bPuzzleFinish;                     // パズル完了フラグ


  private TweenValue twVal;                       // Tween

  private bool bPause;


  /// <summary>
  /// 更新・受取
  /// 停止時委譲
  /// @param delegate OnStopReelDelegate
  /// </summary>
  public OnStopReelDelegate OnStopReel
  {
    get{ return delStop; }
    set{ delStop = value; }
  }

  /// <summary>
  /// 更新・受取
  /// 点滅終了時委譲
  /// @param delegate OnBlinkEndDelegate
  /// </summary>
  public OnBlinkEndDelegate OnBlinkEnd
  {
    get{ return delBlink; }
    set{ delBlink = value; }
  }


  /// <summary>
  /// リール回転開始後委譲
  /// @param delegate OnRotateStartDelegate
  /// </summary>
  public OnRotateStartDelegate OnStartReel
  {
    get{ return delStart; }
    set{ delStart = value; }
  }

  /// <summary>
  /// 取得
  /// フェーズ取得
  /// @return E_Phase
  /// </summary>
  public E_Phase Status
  {
    get{ return ePhase; }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected void Initialize()
  {
    nStopIdx            = 0;
    nFarIdx            = 0;
    fPanelChangeTime    = 0.0f;

    patternData          = null;
    ePhase               = E_Phase.REEL_STOP;

    bAutoStop            = false;
    bStopFlg            = false;
    panelSprite          = null;
    nSpriteIdx          = 0;
    bPanelActive        = true;
    bPuzzleFinish        = false;

    // This tween is reused for every deceleration.
    twVal                = new TweenValue();
  }

  /// <summary>
  /// Awake
  /// </summary>
  protected void Awake()
  {
    Initialize();
  }

  /// <summary>
  /// Update
  /// </summary>
  protected void Update()
  {
    // While paused, every timer and phase is frozen.
    if ( base.gameObject == null || bPause )
    {
      return;
    }

    switch( ePhase )
    {
      // リール全停
      case E_Phase.REEL_STOP:
        break;

      // リール回転
      case E_Phase.REEL_ROTATE:
        // The start delay counts down first, and delStart fires once when it runs out. A delay of
        // zero or less skips this branch, so delStart is not raised for that rotation.
        if ( fDelayTime > 0.0f )
        {
          fDelayTime -= Time.deltaTime;
          if ( fDelayTime <= 0.0f )
          {
            fDelayTime = 0.0f;

            // この後委譲
            if ( delStart != null )
            {
              delStart( patternData.nPosition );
            }
          }
        }
        else
        {
          rotatePanel();

          fRotTime += Time.deltaTime;
          if ( fRotTime >= ROTATE_TIME )
          {
            fRotTime    = 0.0f;
            // A stop delay received during REEL_ROTATE is moved into fDelayTime here, so it counts
            // from the end of the full-speed spin.
            fDelayTime  = fStopDelayTime;
            fStopDelayTime = 0.0f;
            ePhase       = E_Phase.REEL_WAIT;
          }
        }
        break;

      // リール回転後 ( 左右は取りあえず待ち方向に )
      case E_Phase.REEL_WAIT:
        rotatePanel();

        if ( fDelayTime > 0.0f )
        {
          fDelayTime -= Time.deltaTime;
        }
        else
        {
          // The reel keeps spinning here until a stop is requested and the delay has elapsed.
          if ( bAutoStop || bStopFlg )
          {
            bStopFlg = false;
            if ( bPuzzleFinish )             // パズル完了時の強制停止
            {
              ePhase = E_Phase.REEL_FORCE_STOP;
            }
            else
            {
              // Slows fPanelChangeTime from 0.06 to 0.3 over 2 seconds; the tween is read only
              // once REEL_ACCEL_DOWN starts.
              twVal.setup( TweenValue.E_FunctionType.LINEAR, EasingBase.E_EasingType.NONE, PANEL_MAX_CHANGE_TIME, PANEL_MIN_CHANGE_TIME, 2.0f );
              ePhase = E_Phase.ROTATE_FAR_INDEX;
            }
          }
        }
        break;

      // 遠い方に行く
      case E_Phase.ROTATE_FAR_INDEX:
        rotatePanel();

        // Example: with a 5-symbol pattern and nStopIdx 2, nFarIdx is 3. The reel spins at full
        // speed until symbol 3 shows, then slows through 4, 0 and 1 and stops on 2, so nearly a
        // full turn is always slowed.
        if ( nSpriteIdx == nFarIdx )
        {
          ePhase = E_Phase.REEL_ACCEL_DOWN;
        }
        break;
      
      // 減速して左右当たり時の遅延後加速
      case E_Phase.REEL_ACCEL_DOWN:
        // When the tween finishes, the change time is pinned at 0.3 and the reel keeps rotating
        // until it shows the stop index.
        if ( twVal.upateValue( out fPanelChangeTime ) )
        {
          fPanelChangeTime = PANEL_MIN_CHANGE_TIME;
          ePhase = E_Phase.REEL_SMOOTH_STOP;
        }
        rotatePanel();
        break;
      
      // パズル完了時の強制停止
      case E_Phase.REEL_FORCE_STOP:
        // Snaps straight to the stop symbol with no deceleration and reports the stop in the same
        // frame.
        int[] patterns = getReelPattern();
        changePanel( patterns[ nStopIdx ] );
        ePhase = E_Phase.REEL_STOP;

        if ( delStop != null )
        {
          delStop( patternData.nPosition );
        }
        break;

      // 停止
      case E_Phase.REEL_SMOOTH_STOP:
        rotatePanel();
        // Checked after rotatePanel, so the reel stops on the frame the stop symbol appears; the
        // fast change time is restored for the next spin.
        if ( nStopIdx == nSpriteIdx )
        {
          ePhase = E_Phase.REEL_STOP;
          fPanelChangeTime = PANEL_MAX_CHANGE_TIME;

          if ( delStop != null )
          {
            delStop( patternData.nPosition );
          }
        }
        break;

      // 点滅中
      case E_Phase.PANEL_BLINK:
        fBlinkTime += Time.deltaTime;
        if ( fBlinkTime >= PANEL_BLINK_TIME )
        {
          fBlinkTime = 0.0f;
          nBlinkCount++;
          bPanelActive = ( bPanelActive ) ? false : true;
          panelSprite.gameObject.SetActive( bPanelActive );

          // Two toggles make one blink; when nBlinkCount reaches 8, 8 >> 1 is 4 and blinking ends.
          // After an even number of toggles, the panel is back to its starting visibility.
          int endCount = nBlinkCount >> 1;
          if ( endCount >= PANEL_BLINK_NUM )
          {
            nBlinkCount = 0;
            ePhase = E_Phase.REEL_STOP;

            if ( delBlink != null )
            {
              delBlink( patternData.nPosition );
            }
          }
        }
        break;
    }
  }

  /// <summary>
  /// リールデータの設定
  /// @param ReelPatternData.Data data
  /// </summary>
  public void setReelData( ReelPatternData.Data data, SlotBonusData.E_BonusType type )
  {
    // Null data is ignored, and any previous data is kept.
    if ( data == null )
    {
      return;
    }

    patternData = data;
    // The position 0 reel stops by itself; other positions need rotateStop.
    if ( data.nPosition == 0 )
    {
      bAutoStop = true;
    }

    makePanel( data.nPattern, type );
  }

  public void blinkStart()
  {
    // Ignored unless the reel is stopped.
    if ( ePhase != E_Phase.REEL_STOP )
    {
      return;
    }

    ePhase = E_Phase.PANEL_BLINK;
  }

  /// <summary>
  /// リール起動時
  /// @param ptnIdx : パターンインデックス ( 止める時はこれだけでOK )
  /// @param delay  : リールのタイムラグ
  /// </summary>
  public void rotateStart( int ptnIdx, float delay, bool stopFlag )
  {
    // Ignored unless the reel is stopped, so a spinning reel cannot be restarted.
    if ( ePhase != E_Phase.REEL_STOP )
    {
      return;
    }
    
    // 止めるインデックス
    nStopIdx      = ptnIdx;

    // 次、のインデックス
    nFarIdx = ptnIdx + 1;
    // Example: with length 5 and ptnIdx 4, nFarIdx becomes 5, which wraps to 0.
    int length = getPatternLength();
    if ( nFarIdx >= length )
    {
      nFarIdx = 0;
    }

    ePhase              = E_Phase.REEL_ROTATE;
    fDelayTime            = delay;
    fStopDelayTime        = 0.0f;
    bPuzzleFinish        = stopFlag;
    fPanelChangeTime    = PANEL_MAX_CHANGE_TIME;
  }

  /// <summary>
  /// [物理ボタン用]タップして停止
  /// @param delay : 止める遅延
  /// </summary>
  public void rotateStop( float delay=0.5f )
  {
    // Sets the stop request; the default delay is 0.5 seconds.
    bStopFlg = true;
    if ( ePhase == E_Phase.REEL_ROTATE )
    {
      fStopDelayTime = delay;
    }
    else
    {
      fDelayTime = delay;
    }
  }

  /// <summary>
  /// 強制停止（演出スキップ用）
  /// </summary>
  public void forceStop()
  {
    // Jumps to the stop symbol without deceleration and without raising delStop.
    ePhase   = E_Phase.REEL_STOP;
    changePanel( patternData.nPattern[ nStopIdx ] );
  }

  #region [メソッド] パネルパターン作成（リール図柄の作成）
  /// <summary>
  /// リール図柄の作成
  /// @param patterns : パネルパターン配列
  /// @param type     : ラグビーボールかバスケのボールか
  /// </summary>
  protected void makePanel( int[] patterns, SlotBonusData.E_BonusType type )
  {
    if ( base.gameObject == null || patterns == null )
    {
      return;
    }

    // Spinning starts from the first index whose symbol equals the bonus type, or from 0 if none
    // matches.
    int length = patterns.Length;
    int idx = 0;
    for ( int i = 0; i < length; i++ )
    {
      if ( patterns[i] == (int)type )
      {
        idx = i;
        break;
      }
    }
    nSpriteIdx = idx;

    // パネルの生成
    panelSprite = base.gameObject.GetComponentInChildren<UISprite>();
    panelSprite.spriteName = SlotSetting.getPanelName( (int)type );

  }

  /// <summary>
  /// リールパターンのみ取得
  /// @return int[] : パネルパターン配列
  /// </summary>
  public int[] getReelPattern()
  {
    return patternData.nPattern;
  }

  /// <summary>
  /// リールパターンの長さ
  /// @return int : パネルパターンの長さ
  /// </summary>
  public int getPatternLength()
  {
    return patternData.nPattern.Length;
  }

  /// <summary>
  /// パネルパターンの番号取得
  /// @param int idx
  /// @return int : 該当配列番号の図柄
  /// </summary>
  public int getPanelNum( int idx )
  {
    int length = getPatternLength();
    // An out-of-range index returns -1 instead of throwing.
    if ( idx < 0 || idx > length-1 )
    {
      return -1;
    }

    return patternData.nPattern[idx];
  }

  #endregion

  /// <summary>
  /// ポーズ
  /// </summary>
  public void pause( bool flg )
  {
    bPause = flg;
  }

  #region [メソッド] 回転
  /// <summary>
  /// パネルを回転
  /// </summary>
  protected void rotatePanel()
  {
    // Advances at most one symbol per frame. For example, at 60 frames per second (about 0.0167
    // seconds a frame) with a 0.06 change time, the symbol changes every fourth frame.
    fPanelTime += Time.deltaTime;
    if ( fPanelTime >= fPanelChangeTime)
    {
      fPanelTime = 0.0f;

      int[] patterns = getReelPattern();
      int length = patterns.Length;

      nSpriteIdx++;
      if ( nSpriteIdx >= length )
      {
        nSpriteIdx = 0;
      }
      
      changePanel( patterns[ nSpriteIdx ] );
    }
  }

  /// <summary>
  /// パネルの図柄変更
  /// </summary>
  protected void changePanel( int pattern )
  {
    if ( panelSprite != null )
    {
      panelSprite.spriteName = SlotSetting.getPanelName( pattern );
    }
  }
  #endregion
}
