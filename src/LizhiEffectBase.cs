/*
 * Base for the reach effects. It keeps the centre reel's target stop, its starting position and
 * the timing used to cycle the centre panel sprite before it lands. initialize runs SlotEffectBase
 * setup and reads the target stop from LizhiParam. It then chooses a starting position with
 * getFarestIdx and finds the reel-set Animator. Subclasses call rotatePanel once per frame to spin
 * the panel and changePanel to show a given index. play, skipEffect and resetAnimation are empty
 * hooks here. OnBgStop lets an owner be told when an effect wants background music stopped.
 */
using UnityEngine;

/// <summary>
/// リーチ演出基底
/// </summary>
public class LizhiEffectBase : SlotEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * const member
	 * --------------------------------------------------------------------------------------
	 */

	protected const float PANEL_CHANGE_TIME   = 0.05f;
	/// <summary>
	/// Results of getEffectPattern: the stop is one before the winning centre stop, on it, or
	/// anywhere else.
	/// </summary>
	protected const int PATTERN_MISS_BEFORE   = 0;
	protected const int PATTERN_SUCCESS       = 1;
	protected const int PATTERN_MISS_AFTER    = 2;


	/* --------------------------------------------------------------------------------------
	 * public delegate
	 * --------------------------------------------------------------------------------------
	 */

	public delegate void OnBgStopDelegate();


	/* --------------------------------------------------------------------------------------
	 * protected member variable
	 * --------------------------------------------------------------------------------------
	 */

	protected LizhiParam param;
	/// <summary>
	/// Set through OnBgStop. Subclasses check it for null before invoking it.
	/// </summary>
	protected OnBgStopDelegate delBgStop;

	/* 3リールパーツリスト */
	protected UISprite panelCenter;
	/// <summary>
	/// Reloaded from ReelPatternData.getData(REEL_CENTER) by each panel method, rather than kept
	/// from initialize.
	/// </summary>
	protected ReelPatternData.Data centerData;

	/// <summary>
	/// nCurrentIdx is the starting centre position from getFarestIdx. nStopIdx is the target stop
	/// from LizhiParam. nRotIdx is the position advanced by rotatePanel, and it starts equal to
	/// nCurrentIdx.
	/// </summary>
	protected int nCurrentIdx;
	protected int nStopIdx;
	protected int nRotIdx;

	/// <summary>
	/// Accumulates Time.deltaTime between panel changes in rotatePanel.
	/// </summary>
	protected float fPanelChangeTime;

	protected GameObject lizhiGo;
	/// <summary>
	/// Animator on the reel-set child of the prefab, found in initialize.
	/// </summary>
	protected Animator reelAnim;


	/* --------------------------------------------------------------------------------------
	 * public member getter setter
	 * --------------------------------------------------------------------------------------
	 */

	public OnBgStopDelegate OnBgStop
	{
		set { delBgStop = value; }
		get { return delBgStop; }
	}


	/* --------------------------------------------------------------------------------------
	 * public function
	 * --------------------------------------------------------------------------------------
	 */

	/* -------------------------------------------------------------
	 * 役決定しないリールの位置を返す
	 * -------------------------------------------------------------
	 */
	public static int getFarestIdx(int stopIdx, int[] stopPtn, int[] reelPtn)
	{
		// Logs and returns -1 when either pattern array is missing.
		if(stopPtn == null || reelPtn == null)
		{
			DebugUtil.LogError("pattern is null");
			return -1;
		}

		// stopPtn[0] is used as the winning centre stop, while nStopPattern is indexed by
		// SlotSetting.REEL_CENTER elsewhere.
		int nStopCenterIdx = stopPtn[0];
		int nFarIdx = 0;
		int nLoopMax = reelPtn.Length;
		// Index just before the winning stop, wrapped. With 20 panels and stopPtn[0] = 0, prev is
		// 19.
		int prev = nStopCenterIdx - 1;
		if(prev < 0)
		{
			prev  += nLoopMax;
		}
		// One before the win jumps two ahead, skipping the winning panel; any other stop moves one
		// ahead. With 20 panels and stopPtn[0] = 5, stopIdx 4 gives 6, stopIdx 10 gives 11, and
		// stopIdx 19 gives 20, which wraps to 0 below.
		if(stopIdx == prev)	//外れ（左）
		{
			nFarIdx = stopIdx + 2;
		}
		else	//外れ（右）
		{
			nFarIdx = stopIdx + 1;
		}
		// For an in-range stopIdx the sum exceeds the length by at most two, so the modulo brings
		// it back into range.
		if(nFarIdx >= nLoopMax)	//ループ対応
		{
			nFarIdx %= nLoopMax;
		}

		return nFarIdx;
	}

	/* -------------------------------------------------------------
	 * 演出対象となるリールの位置を返す(before, success, after)
	 * -------------------------------------------------------------
	 */
	protected int getEffectPattern(int stopIdx, int[] stopPtn, int[] reelPtn)
	{
		// Classifies stopIdx against the same winning stop stopPtn[0] and the same wrapped
		// previous index as getFarestIdx. There is no null check, so both arrays must be set.
		int nStopCenterIdx = stopPtn[0];
		int nRetPattern = 0;
		int nLoopMax = reelPtn.Length;	//ループ対応
		int prev = nStopCenterIdx - 1;
		if(prev < 0)
		{
			prev += nLoopMax;
		}
		if(stopIdx == prev)	//before
		{
			nRetPattern = PATTERN_MISS_BEFORE;
		}
		else if(stopIdx == nStopCenterIdx)	//success
		{
			nRetPattern = PATTERN_SUCCESS;
		}
		else	//after
		{
			nRetPattern = PATTERN_MISS_AFTER;
		}
		return nRetPattern;
	}

	/// <summary>
	/// Draws the centre pattern entry at idx on the centre reel sprite taken from partsList. idx
	/// must lie within nPattern. Subclasses override this to draw on another sprite.
	/// </summary>
	protected virtual void changePanel(int idx)
	{
		int type = SlotSetting.REEL_CENTER;
		centerData = ReelPatternData.getData(type);
		int nPtn = centerData.nPattern[idx];
		panelCenter.spriteName = SlotSetting.getPanelName(nPtn);
	}

	protected void rotatePanel()
	{
		//回転パネルチェンジ
		fPanelChangeTime += Time.deltaTime;
		// Advances one panel every PANEL_CHANGE_TIME seconds (0.05). At 60 frames per second that
		// is about every third frame.
		if(fPanelChangeTime >= PANEL_CHANGE_TIME)
		{
			fPanelChangeTime = 0.0f;

			nRotIdx ++;

			int type = SlotSetting.REEL_CENTER;
			centerData = ReelPatternData.getData(type);
			int nMax = centerData.nPattern.Length;
			// Wraps when nRotIdx reaches nMax-1. With 20 entries the spin runs up to index 18,
			// then 19 becomes 0.
			if(nRotIdx >= (nMax-1))
			{
				nRotIdx = 0;
			}
			changePanel(nRotIdx);
		}
	}

	public override void initialize(GameObject prefab, object param)
	{
		// Runs first because partsList, read below for panelCenter, is built there.
		base.initialize(prefab, param);

		LizhiParam lizhiParam = param as LizhiParam;
		// Without a LizhiParam the three indices keep their previous values, 0 on a new object.
		if(lizhiParam != null)
		{
			nStopIdx = lizhiParam.nStopPattern[SlotSetting.REEL_CENTER];
			ReelPatternData.Data data = ReelPatternData.getData(SlotSetting.REEL_CENTER);
			nCurrentIdx = getFarestIdx(nStopIdx, lizhiParam.nStopPattern, data.nPattern);
			nRotIdx = nCurrentIdx;
		}

		panelCenter = partsList[SlotSetting.REEL_CENTER].panelSp;

		// Same reel-set child that makeReelParts walked; reelAnim is its Animator.
		GameObject reelSetGo = prefab.transform.Find(SlotSetting.REEL_SET_GO_NAME).gameObject;
		reelAnim = reelSetGo.GetComponent<Animator>();
	}

	public virtual void play()
	{

	}

	public virtual void skipEffect()
	{
	}

	public virtual void resetAnimation()
	{

	}


	/* --------------------------------------------------------------------------------------
	 * public enum
	 * --------------------------------------------------------------------------------------
	 */

	/* リーチ演出タイプ */
	public enum E_LizhiType
	{
		/// <summary>
		/// Values compared as ints by LizhiEffectManager.generateEffect. NONE and any unknown value
		/// produce no effect.
		/// </summary>
		NONE = 0,
		MOLLY_HYAKURETU,
		KETTLE_CLUSH,
		JACKPOT_HUNTER
	}


	/* --------------------------------------------------------------------------------------
	 * inner class
	 * --------------------------------------------------------------------------------------
	 */

	/* リーチ演出引数 */
	public class LizhiParam
	{
		/// <summary>
		/// Kettle and Molly treat a null bonusData as a losing result. The jackpot-hunter effect
		/// also reads nEffectCategory and nLizhiRoute from effectData.
		/// </summary>
		public SlotBonusData.Data bonusData;
		public SlotEffectData.Data effectData;
		/// <summary>
		/// Stop index per reel, indexed by SlotSetting.REEL_*.
		/// </summary>
		public int[] nStopPattern = null;

		/* コンストラクタ */
		public LizhiParam()
		{
		}
	}
}
