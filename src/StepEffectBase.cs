/*
 * Base for step-up effect parts. It adds a timer, a StepParam holding a delay, and the Stop and
 * Flash state and trigger names to SlotEffectBase. It does not override initialize, update or
 * finalize.
 */
using UnityEngine;

/// <summary>
/// ステップアップ演出 各パーツ基底
/// </summary>
public class StepEffectBase : SlotEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * protected member variable
	 * --------------------------------------------------------------------------------------
	 */

	protected float fTimer;

	protected StepParam param;

	/// <summary>
	/// State names and trigger names share the same strings.
	/// </summary>
	protected readonly string ANIM_STATE_STOP       = "Stop";
	protected readonly string ANIM_STATE_FLASH      = "Flash";

	protected readonly string ANIM_TRIGGER_STOP     = "Stop";
	protected readonly string ANIM_TRIGGER_FLASH    = "Flash";


	/* --------------------------------------------------------------------------------------
	 * public enum
	 * --------------------------------------------------------------------------------------
	 */

	/* ステップアップ演出タイプ */
	public enum E_StepType
	{
		/// <summary>
		/// Step-up effect kinds, with NONE as 0.
		/// </summary>
		NONE = 0,
		BOUNCE,
		FLASH,
		CHANCE_AND_VIB
	}


	/* --------------------------------------------------------------------------------------
	 * inner class
	 * --------------------------------------------------------------------------------------
	 */

	/* ステップアップ演出引数 */
	public class StepParam
	{
		/// <summary>
		/// Delay carried in the step-up argument.
		/// </summary>
		public float fDelayTime;

		/* コンストラクタ */
		public StepParam()
		{
		}
	}
}
