/*
 * Bounce step-up part: only the base reel-part setup, and it reports itself complete on its first
 * update.
 */
using UnityEngine;

/// <summary>
/// ステップアップ演出 バウンドパーツ
/// </summary>
public class StepEffectBounce : StepEffectBase
{
	public StepEffectBounce()
	{
	}

	public override void initialize(GameObject prefab, object param)
	{
		/* プレハブの基本設定はSlotEffectBaseで行う */
		base.initialize(prefab, null);
	}

	public override void finalize()
	{
	}

	public override void update()
	{
		bComplete = true;
	}
}
