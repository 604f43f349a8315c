/*
 * Owns at most one reach effect at a time and forwards the game's calls to it. generateEffect
 * builds the effect for the requested type, initializes it and routes its background-stop signal
 * to OnBgStop. playEffect, updateEffect, skipEffect and resetAnimation pass through and return
 * early when there is no effect. updateEffect calls OnLizhiEffectFinish after each update in which
 * the effect reports complete. finalize tears the effect down and unloads unused assets.
 */
using UnityEngine;

/* -------------------------------------------------------------
 * リーチ演出を管理する
 * -------------------------------------------------------------
 */
public class LizhiEffectManager
{
	/* -------------------------------------------------------------
	 * private variable
	 * -------------------------------------------------------------
	 */

	private OnLizhiEffectFinishDelegate delEffectFin;
	private OnBgAnimStop delBgStop;

	/// <summary>
	/// Null when no effect was generated or after finalize.
	/// </summary>
	private LizhiEffectBase currentEffect;

	/* -------------------------------------------------------------
	 * public delegate
	 * -------------------------------------------------------------
	 */
	public delegate void OnLizhiEffectFinishDelegate();
	public delegate void OnBgAnimStop();

	/* -------------------------------------------------------------
	 * public property
	 * -------------------------------------------------------------
	 */
	public OnLizhiEffectFinishDelegate OnLizhiEffectFinish
	{
		set { delEffectFin = value; }
		get { return delEffectFin; }
	}

	public OnBgAnimStop OnBgStop
	{
		set { delBgStop = value; }
		get { return delBgStop; }
	}


	/* -------------------------------------------------------------
	 * public function
	 * -------------------------------------------------------------
	 */

	/* -------------------------------------------------------------
	 * Kind : 演出を生成
	 * Augment : [type]演出タイプ
	 *		   : [go]プレハブオブジェクト
	 *		   : [param]引数
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public void generateEffect(int type, GameObject go, object param)
	{
		// Cleared first so an unknown type leaves no effect. A previous effect is dropped here
		// without its finalize being called.
		currentEffect = null;
		switch(type)
		{
		case (int)LizhiEffectBase.E_LizhiType.MOLLY_HYAKURETU:
			currentEffect = new LizhiEffectMolly();
			currentEffect.initialize(go, param);
			break;
		case (int)LizhiEffectBase.E_LizhiType.KETTLE_CLUSH:
			currentEffect = new LizhiEffectKettle();
			currentEffect.initialize(go, param);
			break;
		case (int)LizhiEffectBase.E_LizhiType.JACKPOT_HUNTER:
			currentEffect = new LizhiEffectJackpotHunter();
			currentEffect.initialize(go, param);
			break;
		default:
			// なんもなし
			break;
		}

		if(currentEffect != null)
		{
			// Wired after initialize, so nothing in initialize can reach the listener.
			currentEffect.OnBgStop = onBgStopCallBack;
		}
	}


	/* -------------------------------------------------------------
	 * Kind : 演出再生
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public void playEffect()
	{
		if(currentEffect == null)
		{
			//演出なしはnull
			return;
		}
		currentEffect.play();
	}

	/* -------------------------------------------------------------
	 * Kind : 演出更新
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public void updateEffect()
	{
		if(currentEffect == null)
		{
			//演出なしはnull
			return;
		}

		currentEffect.update();

		// IsComplete stays true once set, so the listener is called on every later updateEffect
		// until the effect is finalized or replaced.
		if(currentEffect.IsComplete && delEffectFin != null)
        {
            delEffectFin.Invoke();
        }
	}


	/* -------------------------------------------------------------
	 * Kind : 演出スキップ
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public void skipEffect()
	{
		if(currentEffect == null)
		{
			//演出なしはnull
			return;
		}

		currentEffect.skipEffect();
	}


	/* -------------------------------------------------------------
	 * Kind : 演出再生情報をリセット
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public void resetAnimation()
	{
		if(currentEffect == null)
		{
			//演出なしはnull
			return;
		}

		currentEffect.resetAnimation();
	}


    /* -------------------------------------------------------------
     * Kind : 終了
     * Augment : なし
     * Return : なし
     * -------------------------------------------------------------
     */
    public void finalize()
    {
	    if(currentEffect != null)
	    {
		    currentEffect.finalize();
		    // Cleared so later calls pass through as "no effect".
		    currentEffect = null;
	    }
		// Runs even when there was no effect.
		Resources.UnloadUnusedAssets();
    }


	/* --------------------------------------------------------------------------------------
	 * delegate callback
	 * --------------------------------------------------------------------------------------
	 */

	private void onBgStopCallBack()
	{
		// Forwards the effect's signal; nothing happens while no listener is set.
		if(delBgStop != null)
		{
			delBgStop();
		}
	}
}
