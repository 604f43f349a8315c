/*
 * Plays a flash on each reel's animator. After param.fDelayTime it sets the flash trigger on all
 * three reels, waits until all three are in the flash state and then until all three are back in
 * the stop state, and then sets bComplete so the owning manager can finish it. The centre reel's
 * animation event plays the chance sound effect.
 */
using UnityEngine;

/// <summary>
/// ステップ演出 : 点滅
/// </summary>
public class StepEffectFlash : StepEffectBase
{
  //---------------------
  // 列挙子
  public enum E_Phase
  {
    DELAY = 0,            /// 遅延
    START,                /// 演出開始
    STATE_CHANGE_WAIT,    /// ステート変更待ち
    ANIM_WAIT,            /// アニメ終了待ち
    EXIT,                 /// 終了
  }

  ///-----------------
  // メンバ変数
  private Animator[] animList;          // 各リールのアニメーター
  private E_Phase ePhase;               // フェーズ

  /// <summary>
  /// 初期化
  /// @param prefab : 演出用プレハブ
  /// @param param  : パラメータ
  /// </summary>
  public override void initialize( GameObject prefab, object param )
  {
    base.initialize( prefab, param );
    // A param of any other type leaves this.param null.
    this.param = param as StepEffectBase.StepParam;

    if ( partsList != null )
    {
      int length = partsList.Length;
      animList = new Animator[length];

      for ( int i = 0; i < length; i++ )
      {
        // アニメーターの取得
        animList[i] = partsList[i].reelGo.GetComponent<Animator>();
        // Only the centre reel hooks the start event, so the sound plays once per flash rather
        // than three times.
        if ( i == 1 )
        {
          AnimEventFlash evtCmp = partsList[i].reelGo.GetComponent<AnimEventFlash>();
          evtCmp.OnStart = onStartFlash;
        }
      }
    }
  }

  /// <summary>
  /// 終了処理
  /// </summary>
  public override void finalize()
  {
  }

  /// <summary>
  /// 更新
  /// </summary>
  public override void update()
  {
    switch ( ePhase )
    {
      case E_Phase.DELAY:
        // fTimer comes from the base class and counts up from the start of this effect.
        fTimer += Time.deltaTime;
        if ( fTimer >= param.fDelayTime )
        {
          ePhase = E_Phase.START;
        }
        break;

      case E_Phase.START:
        for ( int i = 0; i < 3; i++ )
        {
          animList[i].SetTrigger( ANIM_TRIGGER_FLASH );
        }
        ePhase = E_Phase.STATE_CHANGE_WAIT;
        break;

      // Triggers act on a later animator update, so waiting for the flash state first keeps the
      // pre-trigger stop state from counting as finished.
      case E_Phase.STATE_CHANGE_WAIT:
        int chgCount = 0;
        for ( int i = 0; i < 3; i++ )
        {
          AnimatorStateInfo animInfo = animList[i].GetCurrentAnimatorStateInfo( 0 );
          if ( animInfo.IsName( ANIM_STATE_FLASH ) )
          {
            chgCount++;
          }
        }
        if ( chgCount >= 3 )
        {
          ePhase = E_Phase.ANIM_WAIT;
        }
        break;

      case E_Phase.ANIM_WAIT:
        int endCount = 0;
        for ( int i = 0; i < 3; i++ )
        {
          AnimatorStateInfo animInfo = animList[i].GetCurrentAnimatorStateInfo( 0 );
          if ( animInfo.IsName( ANIM_STATE_STOP ) )
          {
            endCount++;
          }
        }
        if ( endCount >= 3 )
        {
          ePhase = E_Phase.EXIT;
        }
        break;

      case E_Phase.EXIT:
        // The effect stays here with bComplete set until the manager finalizes and drops it.
        bComplete = true;
        break;
    }
  }

  /// <summary>
  /// [イベント] フラッシュアニメ開始
  /// </summary>
  private void onStartFlash()
  {
    SoundManager sndMng = Singleton<SoundManager>.getInstance();
    sndMng.playSe( (int)SoundManager.E_SeId.SLOT_CHANCE, false, 1f );
  }
}
