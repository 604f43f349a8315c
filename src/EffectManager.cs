/// <summary>
/// Step effect numbers of the slot (the effect numbers StepEffectManager.generateEffect takes,
/// StepEffectBase.E_StepType).
/// </summary>
public static class EffectManager
{
	public enum EFFECT_STEP
	{
		/// <summary>Bounce (no parameter).</summary>
		LIZHI_EFFECT = 1,
		/// <summary>Flash (needs a StepParam with the delay).</summary>
		POST_LIZHI_EFFECT,
		/// <summary>Chance and vibration (no parameter).</summary>
		PUZZLE_EFFECT,
	}
}
