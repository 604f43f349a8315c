/*
 * Runs the Molly slap reach effect as a phase machine fed by Molly's animation events. initialize
 * does base setup, instantiates the prefab and picks a finishing punch pattern at random. It also
 * wires the events and shows the starting panel. play starts the reach BGM. update then triggers
 * the jump, waits for the jump state, and in PUNCH_RENDA spins the centre panel while a rapid slap
 * is running. Each rapid slap's end steps the panel one position. JUDGE_NEXT then either repeats
 * the rapid slap or starts the single or one-two finish, and a punch hit steps the panel onto the
 * target. The win or lose trigger follows from the bonus data, and the animation-end event stops
 * BGM and completes the effect.
 */
using UnityEngine;
using System;

/// <summary>
/// リーチパーツ(モリィの百裂ビンタ)
/// </summary>
public class LizhiEffectMolly : LizhiEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * private enum
	 * --------------------------------------------------------------------------------------
	 */

	/* 百裂ビンタフェーズ */
	enum E_Phase
	{
		INIT,
		START,
		JUMP_WAIT,
		PUNCH_RENDA,
		PUNCH_RENDA_WEIGHT,
		PUNCH_ONE,
		PUNCH_ONE_TWO,
		JUDGE_NEXT,
		SHOW_WIN,
		SHOW_LOSE,
		EXIT
	}

	/// <summary>
	/// Indexes into TRIGGER_PUNCHES and values of nPunchIdx.
	/// </summary>
	private const int PUNCH_RENDA   = 0;
	private const int PUNCH_ONE     = 1;
	private const int PUNCH_ONE_TWO = 2;


	private const int PUNCH_ANIM_ONE    = 0;
	private const int PUNCH_ANIM_ONE_TWO    = 1;


	/* --------------------------------------------------------------------------------------
	 * private variable
	 * --------------------------------------------------------------------------------------
	 */
	private E_Phase ePhase;
	/// <summary>
	/// Punch chosen in JUDGE_NEXT.
	/// </summary>
	private int nPunchIdx;

	private AnimEventMolly eventMolly;

	/// <summary>
	/// True between onRendaStart and onRendaEnd; only then does PUNCH_RENDA spin the panel.
	/// </summary>
	private bool bPunchRenda;

	/// <summary>
	/// Finish pattern: 0 waits until the panel is one before the target and uses the single punch;
	/// 1 waits until two before and uses the one-two.
	/// </summary>
	private int nPunchNo;


	/* --------------------------------------------------------------------------------------
	 * private constant
	 * --------------------------------------------------------------------------------------
	 */
	private readonly string MOLLY_GO_NAME           = "Molly";
	private readonly string DAMAGE_GO_NAME          = "DamageSet";
	private readonly string TRIGGER_JUMP            = "Jump";
	private readonly string TRIGGER_WIN             = "Win";
	private readonly string TRIGGER_LOSE            = "Lose";
	/// <summary>
	/// Order matches PUNCH_RENDA, PUNCH_ONE and PUNCH_ONE_TWO.
	/// </summary>
	private readonly string[] TRIGGER_PUNCHES       = {"Renda", "One", "OneTwo"};

	/// <summary>
	/// The jump state is checked on Molly's base layer. Damage and DamageQuick are played on the
	/// reel-set and damage animators.
	/// </summary>
	private readonly string MOLLY_STATE_JUMP    = "Jump";
	private readonly string STATE_DAMAGE            = "Damage";
	private readonly string STATE_QUICK             = "DamageQuick";

	private Animator damageAnim;
	private Animator mollyAnim;


	/* --------------------------------------------------------------------------------------
	 * public function
	 * --------------------------------------------------------------------------------------
	 */

	/* -------------------------------------------------------------
	 * Kind : 初期化
	 * Augment : [prefab]プレハブオブジェクト
	 *		   : [param]引数
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void initialize(GameObject prefab, object param)
	{
		/* プレハブの基本設定はSlotEffectBaseで行う */
		base.initialize(prefab, param);

		/* シーンにプレハブ配置 */
		GUIManager gui = Singleton<GUIManager>.getInstance();
		lizhiGo = (GameObject)gui.createPrefabForNGUI(
				"UI/Common/04_Game/KN_04PrfSlotLizhi01",
				prefabGo.transform,
				"LizhiMolly"
			);

		this.param = param as LizhiParam;

		if(this.param != null)
		{
			//リーチパーツ同士がハマらないところでリーチ。パンチパターン決定
			int nRand = UnityEngine.Random.Range(0,100);
			// Range(0,100) yields 0 to 99, so 0 through 50 (51 of 100 values) pick 0 and 51 to 99
			// pick 1. Without a LizhiParam nPunchNo stays 0.
			if(nRand <= 50)
			{
				nPunchNo = 0;
			}
			else
			{
				nPunchNo = 1;
			}
		}

		/* モリィの取得 */
		GameObject mollyGo = lizhiGo.transform.Find(MOLLY_GO_NAME).gameObject;
		mollyAnim = mollyGo.GetComponent<Animator>();

		/* アニメーションイベント初期化 */
		eventMolly = mollyGo.GetComponent<AnimEventMolly>();
		eventMolly.OnJumpEnd = onJumpEnd;
		eventMolly.OnRendaStart = onRendaStart;
		eventMolly.OnRendaEnd = onRendaEnd;
		eventMolly.OnPunchHit = onPunchHit;
		eventMolly.OnAnimEnd = onAnimEnd;
		eventMolly.OnRendaHit = onRendaHit;

		/* ダメージ時のリール */
		GameObject damageGo = lizhiGo.transform.Find(DAMAGE_GO_NAME).gameObject;
		damageAnim = damageGo.GetComponent<Animator>();

		// Starting panel from getFarestIdx.
		changePanel(nCurrentIdx);

		ePhase = E_Phase.INIT;
		nPunchIdx = 0;
	}


	/* -------------------------------------------------------------
	 * Kind : 終了
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void finalize()
	{
		if(lizhiGo != null)
		{
			GameObject.Destroy(lizhiGo);
		}
	}


	/* -------------------------------------------------------------
	 * Kind : 更新
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void update()
	{
		switch(ePhase)
		{
		case E_Phase.INIT:
			break;

		case E_Phase.START:
			// Phase moves on first, so the jump trigger is set once.
			ePhase = E_Phase.JUMP_WAIT;
			mollyAnim.SetTrigger(TRIGGER_JUMP);
			break;
		case E_Phase.JUMP_WAIT:
			// Waits until Molly's base layer is in Jump. PUNCH_RENDA then idles until onRendaStart
			// raises the flag.
			if(checkMollyAnimState(MOLLY_STATE_JUMP))
			{
				ePhase = E_Phase.PUNCH_RENDA;
			}
			break;

		case E_Phase.PUNCH_RENDA:
			//連打パンチ最中
			if(bPunchRenda)
			{
				// Advances nRotIdx only. nCurrentIdx, stepped by changeNextPanel, is the position
				// that counts, so when the slap ends the panel shows nCurrentIdx plus one.
				rotatePanel();
			}
			break;
		case E_Phase.PUNCH_RENDA_WEIGHT:
			//連打パンチ終了
			if(checkMollyAnimState(SlotSetting.COMMON_STATE_STOP))
			{
				ePhase = E_Phase.JUDGE_NEXT;
			}
			break;
		case E_Phase.PUNCH_ONE:
		case E_Phase.PUNCH_ONE_TWO:
			//通常パンチ終わって止まった
			if(checkMollyAnimState(SlotSetting.COMMON_STATE_STOP))
			{
				// No bonus data means the lose animation.
				if(param.bonusData == null)
				{
					mollyAnim.SetTrigger(TRIGGER_LOSE);
					ePhase = E_Phase.SHOW_LOSE;
				}
				else
				{
					mollyAnim.SetTrigger(TRIGGER_WIN);
					ePhase = E_Phase.SHOW_WIN;
				}
			}
			break;
		case E_Phase.JUDGE_NEXT:
			// With 20 panels, nStopIdx 5 and nPunchNo 0, nPre is 4. If nCurrentIdx is 4 the single
			// punch runs and its hit steps the panel to 5. Otherwise another rapid slap runs,
			// whose end steps nCurrentIdx by one and comes back here. With nStopIdx 0 and nPunchNo
			// 1, nPre is 18.
			int nPre = 0;

			if(nPunchNo == 0)
			{
				nPre = getPatternIdx(nStopIdx - 1);
				nPunchIdx = PUNCH_ONE;
			}
			else
			{
				nPre = getPatternIdx(nStopIdx - 2);
				nPunchIdx = PUNCH_ONE_TWO;
			}

			string nextTrigger = string.Empty;

			if(nCurrentIdx != nPre)
			{
				// Not yet in place: nPunchIdx is overwritten with PUNCH_RENDA, and the damage
				// animations restart with the next rapid slap.
				nPunchIdx = PUNCH_RENDA;
				nextTrigger = TRIGGER_PUNCHES[PUNCH_RENDA];
				mollyAnim.SetTrigger(nextTrigger);
				reelAnim.Play(STATE_DAMAGE);
				damageAnim.Play(STATE_DAMAGE);
				ePhase = E_Phase.PUNCH_RENDA;
			}
			else
			{
				if(nPunchIdx == PUNCH_ONE)
				{
					ePhase = E_Phase.PUNCH_ONE;
				}
				else
				{
					ePhase = E_Phase.PUNCH_ONE_TWO;
				}

				// nPunchIdx is PUNCH_ONE or PUNCH_ONE_TWO here, matching the phase set just above.
				nextTrigger = TRIGGER_PUNCHES[nPunchIdx];

				mollyAnim.SetTrigger(nextTrigger);
			}

			break;

		case E_Phase.SHOW_WIN:
			break;
		case E_Phase.SHOW_LOSE:
			break;

		case E_Phase.EXIT:
			bComplete = true;
			break;
		}
	}


	/* -------------------------------------------------------------
	 * Kind : 演出の開始
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void play()
	{
		Singleton<SoundManager>.getInstance().playBgm((int)SoundManager.E_BgmId.LIZHI, true);
		ePhase = E_Phase.START;
	}


	/* -------------------------------------------------------------
	 * Kind : 演出スキップ
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void skipEffect()
	{
		// Speed 0 freezes Molly and the damage reel. EXIT then sets bComplete on the next update.
		mollyAnim.speed = 0.0f;
		damageAnim.speed = 0.0f;
		ePhase = E_Phase.EXIT;
	}


	/* -------------------------------------------------------------
	 * Kind : 演出のリセット
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void resetAnimation()
	{
		// Restores normal speed and sets the COMMON_STATE_STOP trigger on both animators. Phase
		// and panel indices are left unchanged.
		mollyAnim.speed = 1.0f;
		damageAnim.speed = 1.0f;
		mollyAnim.SetTrigger(SlotSetting.COMMON_STATE_STOP);
		damageAnim.SetTrigger(SlotSetting.COMMON_STATE_STOP);
	}



	/* --------------------------------------------------------------------------------------
	 * private function
	 * --------------------------------------------------------------------------------------
	 */
	private void changeNextPanel()
	{
		// Wraps at nMax, so every entry can be shown. With 20 entries, 19 steps to 0.
		nCurrentIdx ++;	//次

		int type = SlotSetting.REEL_CENTER;
		centerData = ReelPatternData.getData(type);
		int nMax = centerData.nPattern.Length;
		if(nCurrentIdx >= nMax)
		{
			nCurrentIdx = 0;
		}

		changePanel(nCurrentIdx);
	}

	private bool checkMollyAnimState(string stateName)
	{
		if(mollyAnim == null)
		{
			return false;
		}

		// Checks layer 0 only.
		if(mollyAnim.GetCurrentAnimatorStateInfo(0).IsName(stateName))
		{
			return true;
		}

		return false;
	}


	/* --------------------------------------------------------------------------------------
	 * ANIM EVENT
	 * --------------------------------------------------------------------------------------
	 */

	private void onJumpEnd()
	{
		// Starts the Damage state on both the reel set and the damage reel when Molly lands.
		reelAnim.Play(STATE_DAMAGE);
		damageAnim.Play(STATE_DAMAGE);
	}

	private void onRendaHit()
	{
		Singleton<SoundManager>.getInstance().playSe((int)SoundManager.E_SeId.MOLLY_PUNCH, false);
	}

	/* 百裂ビンタ開始 */
	private void onRendaStart()
	{
		bPunchRenda = true;
	}

	/* 百裂ビンタ終わりのタイミング */
	private void onRendaEnd()
	{
		// Flag off first so PUNCH_RENDA stops spinning. Then the panel steps and JUDGE_NEXT waits
		// for the stop state.
		bPunchRenda = false;
		changeNextPanel();
		ePhase = E_Phase.PUNCH_RENDA_WEIGHT;
	}

	private void onPunchHit()
	{
		//リールを止めます
		changeNextPanel();
		// Normalized time 0 restarts DamageQuick on each hit, even if it is already playing.
		damageAnim.Play(STATE_QUICK, 0, 0.0f);
		reelAnim.Play(STATE_QUICK, 0, 0.0f);

		Singleton<SoundManager>.getInstance().playSe((int)SoundManager.E_SeId.MOLLY_PUNCH, false);
	}

	private void onAnimEnd()
	{
		// Stops BGM through the manager, then ends the effect.
		if(delBgStop != null)
		{
			delBgStop();
		}
		ePhase = E_Phase.EXIT;
	}

	/// <summary>
	/// Callers pass nStopIdx minus 1 or 2, so only the negative branch wraps. nStopIdx 1 minus 2
	/// with 20 panels gives 19.
	/// </summary>
	private int getPatternIdx(int idx)
	{
		int type = SlotSetting.REEL_CENTER;
		centerData = ReelPatternData.getData(type);
		int nMax = centerData.nPattern.Length;
		int nRet = 0;
		if(idx < 0)
		{
			nRet = idx + nMax;
		}
		else if(idx > nMax)
		{
			nRet = idx % nMax;
		}
		else
		{
			nRet = idx;
		}
		return nRet;
	}
}
