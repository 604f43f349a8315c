using UnityEngine;

public class StepEffectManager
{
  ///---------------------
  // 委譲
  public delegate void OnStepEffectFinishDelegate();

  ///---------------------
  // メンバ変数
  private OnStepEffectFinishDelegate delEffectFin;
  private StepEffectBase currentEffect;

  /// <summary>
  /// 取得・更新
  /// ステップ演出終了通知
  /// @param OnStepEffectFinishDelegate
  /// </summary>
  public OnStepEffectFinishDelegate OnStepEffectFinish
  {
    get{ return delEffectFin; }
    set{ delEffectFin = value; }
  }

  /// <summary>
  /// エフェクト生成
  /// @param type     : 演出タイプ
  /// @param prefabGo : 演出用プレハブ
  /// @param param    : パラメータ
  /// </summary>
  public void generateEffect( int type, GameObject prefabGo, object param )
  {
    // An unknown type leaves no effect, so updateEffect does nothing and the finish callback
    // never fires.
    currentEffect = null;
    switch ( type )
    {
      // バウンド
      case 1:
        {
          currentEffect = new StepEffectBounce();
          currentEffect.initialize( prefabGo, param );
        }
        break;

      // 発光
      case 2:
        {
          currentEffect = new StepEffectFlash();
          currentEffect.initialize( prefabGo, param );
        }
        break;

      // 同時停止 (動きはなく、バウンドと同じく次の更新で終わる)
      case 3:
        {
          currentEffect = new StepEffectBounce();
          currentEffect.initialize( prefabGo, param );
        }
        break;
    }    
  }

  /// <summary>
  /// 更新
  /// </summary>
  public void updateEffect()
  {
    if ( currentEffect == null )
    {
      return;
    }

    currentEffect.update();

    // The effect is finalized and cleared before the callback, so a callback that starts a new
    // effect is not overwritten.
    if ( currentEffect.IsComplete )
    {
      currentEffect.finalize();
      currentEffect = null;

      // 演出終了コールバック
      if ( delEffectFin != null )
      {
        delEffectFin();
      }
    }
  }

  /// <summary>
  /// 終了処理
  /// </summary>
  public void finalize()
  {
    // Finalizes a running effect without raising the finish callback.
    if ( currentEffect != null )
    {
      currentEffect.finalize();
      currentEffect = null;
    }
  }
}
