/*
 * Runs the jackpot-hunter reach effect as a phase machine driven by animation events and player
 * clicks. initialize does its own setup without calling the base and instantiates the effect
 * prefab under the given object. It also wires the window click handlers and the callbacks of the
 * start and result animations, then leaves the phase at INIT. play moves to START, and the next
 * update fires the start animation. That animation's event enables the windows, and a click picks
 * window 1 to 4. startResult then swaps to the result animation and sets a chain of triggers
 * chosen from the bonus data and route. Result events draw the target panel and finally move to
 * EXIT, where update marks the effect complete.
 */
using UnityEngine;

/// <summary>
/// リーチパーツ3(ジャックポットハンター)
/// </summary>
public class LizhiEffectJackpotHunter : LizhiEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * private enum
	 * --------------------------------------------------------------------------------------
	 */

	enum E_Phase
	{
		INIT,
		START,
		PLAY_START,
		SELECT_WAIT,
		SHOW_RESULT,
		EXIT
	}

	/* --------------------------------------------------------------------------------------
	 * private constant
	 * --------------------------------------------------------------------------------------
	 */

	private readonly string START_PFAB	= "KN_04PrfSlotLizhi03_Start";
	/// <summary>
	/// Child object names inside the instantiated prefab, used in initialize.
	/// </summary>
	private readonly string RESULT_PFAB = "KN_04PrfSlotLizhi03_Result";
	private readonly string TRIGGER_START		= "Start";

	/// <summary>
	/// Values of effectData.nLizhiRoute. The first pair apply on the jackpot path and the second
	/// trio on the losing path, so the same number means a different route on each.
	/// </summary>
	private const int ROUTE_SCENE6_RIGHT	= 0;
	private const int ROUTE_SCENE6_LEFT		= 1;

	private const int ROUTE_TO_BAD1			= 0;
	private const int ROUTE_TO_BAD2			= 1;
	private const int ROUTE_TO_BAD3			= 2;

	/* --------------------------------------------------------------------------------------
	 * private variable
	 * --------------------------------------------------------------------------------------
	 */
	private E_Phase m_ePhase;

	private Animator m_animStart;
	private Animator m_animResult;
	/// <summary>
	/// Panel sprite inside the result animation; the overridden changePanel draws on it.
	/// </summary>
	private UISprite m_spStop;

	/// <summary>
	/// Selectable windows under the start object. They start with isEnabled false, and selectWindow
	/// turns them on.
	/// </summary>
	private UIMessage[] m_mesWindow;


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
		// Does not call base.initialize, so partsList, panelCenter and reelAnim stay unset here.
		// The overridden changePanel draws on m_spStop instead. A null prefab leaves everything
		// unset.
		if(prefab == null)
		{
			return;
		}
		prefabGo = prefab;

		LizhiParam lizhiParam = param as LizhiParam;
		if(lizhiParam != null)
		{
			// Centre reel target stop, drawn later by onStopReel.
			nStopIdx = lizhiParam.nStopPattern[SlotSetting.REEL_CENTER];
			ReelPatternData.Data data = ReelPatternData.getData(SlotSetting.REEL_CENTER);
			nCurrentIdx = getFarestIdx(nStopIdx, lizhiParam.nStopPattern, data.nPattern);
			nRotIdx = nCurrentIdx;
		}

		GUIManager gui = Singleton<GUIManager>.getInstance();
		// Instance is parented under prefabGo and destroyed in finalize.
		lizhiGo = (GameObject)gui.createPrefabForNGUI(
				"UI/Common/04_Game/KN_04PrfSlotLizhi03",
				prefabGo.transform,
				"LizhiJackpotHunter"
			);

		// startResult and the transitions read this without a null check, so a LizhiParam must be
		// passed.
		this.param = param as LizhiParam;

		Transform trans = lizhiGo.transform;
		GameObject startGo = trans.Find(START_PFAB).gameObject;
		GameObject resultGo = trans.Find(RESULT_PFAB).gameObject;

		m_animStart = startGo.GetComponent<Animator>();
		m_animResult = resultGo.GetComponent<Animator>();
		// Fixed hierarchy path inside the result object; a missing child throws here.
		m_spStop = resultGo.transform.Find("scene6/JACKPOT/ReelPanel_00/ReelPanel_00").GetComponent<UISprite>();
		m_mesWindow = startGo.GetComponentsInChildren<UIMessage>();

		UIMessage[] mes = m_mesWindow;
		// Each window reports clicks to onOpenWindowClick.
		foreach (UIMessage m in mes)
		{
			m.addEventListener(UIMessage.E_Event.CLICK, onOpenWindowClick);
			m.isEnabled = false;
		}

		// Hidden until startResult activates it.
		resultGo.SetActive(false);

		/* アニメーションイベント初期化 */
		AnimEventStartJackpotHunter eventStart = startGo.GetComponent<AnimEventStartJackpotHunter>();
		AnimEventResultJackpotHunter eventResult = resultGo.GetComponent<AnimEventResultJackpotHunter>();
		// The start animation calls selectWindow. The result animation calls onStopReel and later
		// onAnimEndCallBack.
		eventStart.OnSelectWait = selectWindow;
		eventResult.OnAnimEnd = onAnimEndCallBack;
		eventResult.OnStopReel = onStopReel;

		m_ePhase = E_Phase.INIT;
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
		// Only START and EXIT act; the other phases wait for callbacks.
		switch(m_ePhase)
		{
		case E_Phase.INIT:
			break;
		case E_Phase.START:
			// Phase moves on in the same step, so the Start trigger is set only once.
			m_ePhase = E_Phase.PLAY_START;
			m_animStart.SetTrigger(TRIGGER_START);
			break;
		case E_Phase.PLAY_START:
			break;
		case E_Phase.SELECT_WAIT:
			break;
		case E_Phase.SHOW_RESULT:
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
		m_ePhase = E_Phase.START;
	}

	/* -------------------------------------------------------------
	 * Kind : 演出のリセット
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public override void resetAnimation()
	{
	}

	/* --------------------------------------------------------------------------------------
	 * private function
	 * --------------------------------------------------------------------------------------
	 */

	/* -------------------------------------------------------------
	 * Kind : リザルト演出を開始させる
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	private void startResult(int nSelect)
	{
		// Start and result objects swap visibility before the result triggers are set.
		m_animStart.gameObject.SetActive(false);
		m_animResult.gameObject.SetActive(true);

		// The losing path needs both no bonus data and effect category -1. Any bonus data or
		// another category takes the jackpot path.
		if(param.bonusData == null && param.effectData.nEffectCategory == -1)
		{
			transitionResultToBad(nSelect);
		}
		else
		{
			transitionResultJackpot(nSelect);
		}

		m_ePhase = E_Phase.SHOW_RESULT;
	}

	/* -------------------------------------------------------------
	 * Kind : BAD演出の状態遷移を開始させる
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	private void transitionResultToBad(int nSelect)
	{
		// Unity keeps a trigger set until a transition consumes it, so several set at once let the
		// controller pass through the scenes in turn. With nSelect 3 and route 1, StartScene4_3
		// and TooBad2 are set. A route outside 0 to 2 sets none.
		switch(param.effectData.nLizhiRoute)
		{
		case ROUTE_TO_BAD1:
			m_animResult.SetTrigger("StartBad1_" + nSelect);
			break;
		case ROUTE_TO_BAD2:
			m_animResult.SetTrigger("StartScene4_" + nSelect);
			m_animResult.SetTrigger("TooBad2");
			break;
		case ROUTE_TO_BAD3:
			m_animResult.SetTrigger("StartScene4_" + nSelect);
			m_animResult.SetTrigger("Scene5");
			m_animResult.SetTrigger("Scene6Right");
			m_animResult.SetTrigger("TooBad3");
			break;
		}
	}

	/* -------------------------------------------------------------
	 * Kind : JACKPOT演出の状態遷移を開始させる
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	private void transitionResultJackpot(int nSelect)
	{
		// StartScene4 and Scene5 are always set. Route 0 adds Scene6Right and JackPot, route 1
		// adds Scene6Left only, and other routes add nothing.
		m_animResult.SetTrigger("StartScene4_" + nSelect);
		m_animResult.SetTrigger("Scene5");
		switch(param.effectData.nLizhiRoute)
		{
		case ROUTE_SCENE6_RIGHT:
			m_animResult.SetTrigger("Scene6Right");
			m_animResult.SetTrigger("JackPot");
			break;
		case ROUTE_SCENE6_LEFT:
			m_animResult.SetTrigger("Scene6Left");
			break;
		}
	}

	/// <summary>
	/// Same lookup as the base, but drawn on the result sprite m_spStop.
	/// </summary>
	protected override void changePanel(int idx)
	{
		int type = SlotSetting.REEL_CENTER;
		centerData = ReelPatternData.getData(type);
		int nPtn = centerData.nPattern[idx];
		m_spStop.spriteName = SlotSetting.getPanelName(nPtn);
	}

	/* --------------------------------------------------------------------------------------
	 * UI MESSAGE
	 * --------------------------------------------------------------------------------------
	 */
	private void onOpenWindowClick(UIMessage message, object param)
	{
		GameObject go = message.gameObject;
		string name = go.name;
		// Any window name other than Window01 to Window04 keeps the default 1. Window03 gives 3,
		// which startResult turns into triggers such as StartScene4_3.
		int nSelect = 1;
		switch(name)
		{
		case "Window01":
			nSelect = 1;
			break;
		case "Window02":
			nSelect = 2;
			break;
		case "Window03":
			nSelect = 3;
			break;
		case "Window04":
			nSelect = 4;
			break;
		}
		startResult(nSelect);
	}

	/* --------------------------------------------------------------------------------------
	 * ANIM EVENT
	 * --------------------------------------------------------------------------------------
	 */
	private void selectWindow()
	{
		// Start animation event: turns every window on and waits for a click.
		foreach (UIMessage window in m_mesWindow)
		{
			window.isEnabled = true;
		}
		m_ePhase = E_Phase.SELECT_WAIT;
	}

	private void onAnimEndCallBack()
	{
		// Result animation's final event; the next update sets bComplete.
		m_ePhase = E_Phase.EXIT;
	}

	/// <summary>
	/// Result animation event that shows the centre reel's target stop on m_spStop.
	/// </summary>
	private void onStopReel()
	{
		//リールを止める
		changePanel(nStopIdx);
	}
}
