/*
 * Runs the kettle reach effect. Base setup finds the reel parts and start positions, then the
 * kettle prefab is instantiated and its animation events are wired. play starts the reach BGM and
 * moves to START. The next update sets the kettle Animator's Jadge parameter from whether bonus
 * data exists and fires Start. Later updates spin the centre panel until the crash event lands it
 * on the target stop. The animation-end event moves to EXIT, where update marks the effect
 * complete. skipEffect freezes both animators and jumps to EXIT, and resetAnimation restores speed
 * and returns both to the stop state.
 */
using UnityEngine;

/// <summary>
/// リーチパーツ2(ヤカン)
/// </summary>
public class LizhiEffectKettle : LizhiEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * private enum
	 * --------------------------------------------------------------------------------------
	 */

	/* フェーズ */
	enum E_Phase
	{
		INIT,
		START,
		PLAY_ANIM,
		SHOW_RESULT,
		EXIT
	}


	/* --------------------------------------------------------------------------------------
	 * private constant
	 * --------------------------------------------------------------------------------------
	 */
	private const int JADGE_NONE    = -1;
	/// <summary>
	/// Written to the kettle Animator's Jadge integer: lose or win on start, and none on reset.
	/// </summary>
	private const int JADGE_LOSE    = 0;
	private const int JADGE_WIN     = 1;

	/* 名前 */
	private readonly string KETTLE_GO_NAME          = "KettleSet";
	private readonly string TRIGGER_START           = "Start";
	private readonly string TRIGGER_REEL_SHOCK      = "Shock";


	/* --------------------------------------------------------------------------------------
	 * private variable
	 * --------------------------------------------------------------------------------------
	 */

	private E_Phase ePhase;

	/// <summary>
	/// Set by the crash event; stops rotatePanel in PLAY_ANIM.
	/// </summary>
	private bool bClush;

	private Animator kettleAnim;
	/// <summary>
	/// Animator on the prefab root passed to initialize, separate from the reel-set reelAnim.
	/// </summary>
	private Animator baseAnim;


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
		// Must run first: it provides prefabGo, panelCenter, reelAnim and the start and stop
		// indices used below.
		base.initialize(prefab, param);

		/* シーンにプレハブ配置 */
		GUIManager gui = Singleton<GUIManager>.getInstance();
		lizhiGo = (GameObject)gui.createPrefabForNGUI(
				"UI/Common/04_Game/KN_04PrfSlotLizhi02",
				prefabGo.transform,
				"LizhiKettle"
			);

		this.param = param as LizhiParam;

		/* 取得 */
		Transform trans = lizhiGo.transform;
		GameObject kettleGo = trans.Find(KETTLE_GO_NAME).gameObject;

		kettleAnim = kettleGo.GetComponent<Animator>();
		baseAnim = prefabGo.GetComponent<Animator>();

		/* アニメーションイベント初期化 */
		AnimEventKettle eve = kettleGo.GetComponent<AnimEventKettle>();
		eve.OnKettleClush = onKettleClushCallBack;
		eve.OnKettleBound = onKettleBoundCallBack;
		eve.OnAnimEnd = onAnimEndCallBack;

		// Shows the starting panel chosen by getFarestIdx before play.
		changePanel(nCurrentIdx);

		ePhase = E_Phase.INIT;
		bClush = false;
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
			// Phase moves on first, so Jadge and Start are set only once.
			ePhase = E_Phase.PLAY_ANIM;
			// No bonus data means a losing result for the kettle animation.
			if(param.bonusData == null)
			{
				kettleAnim.SetInteger("Jadge", JADGE_LOSE);
			}
			else
			{
				kettleAnim.SetInteger("Jadge", JADGE_WIN);
			}
			kettleAnim.SetTrigger(TRIGGER_START);

			break;

		case E_Phase.PLAY_ANIM:
			//リールアニメ用パネルチェンジ
			if(!bClush)
			{
				// Spins each frame until the crash event sets bClush.
				rotatePanel();
			}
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
		// Speed 0 freezes both animators where they are. EXIT then sets bComplete on the next
		// update.
		kettleAnim.speed = 0.0f;
		baseAnim.speed = 0.0f;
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
		//アニメを再開
		kettleAnim.speed = 1.0f;
		// Clears the result value, and both animators restart from COMMON_STATE_STOP at normal
		// speed. ePhase and bClush are left as they are.
		kettleAnim.SetInteger("Jadge", JADGE_NONE);
		kettleAnim.Play(SlotSetting.COMMON_STATE_STOP);
		baseAnim.speed = 1.0f;
		baseAnim.Play(SlotSetting.COMMON_STATE_STOP);
	}

	/* --------------------------------------------------------------------------------------
	 * private function
	 * --------------------------------------------------------------------------------------
	 */

	/* --------------------------------------------------------------------------------------
	 * ANIM EVENT
	 * --------------------------------------------------------------------------------------
	 */

	private void onKettleClushCallBack()
	{
		// Set first so later PLAY_ANIM updates no longer spin the panel over the stopped one.
		bClush = true;

		//リールを衝撃でぶらす
		reelAnim.SetTrigger(TRIGGER_REEL_SHOCK);

		//ヤカンシーン遷移
		baseAnim.SetTrigger(SlotSetting.COMMON_TRIGGER_PLAY);

		//リールを止める
		changePanel(nStopIdx);

		ePhase = E_Phase.SHOW_RESULT;

		// SE再生
		SoundManager sm = Singleton<SoundManager>.getInstance();
		sm.playSe((int)SoundManager.E_SeId.KETTLE_CLUSH, false);

		// BGM停止
		if(delBgStop != null) {
			// Reaches LizhiEffectManager.onBgStopCallBack when the manager created this effect.
			delBgStop();
		}
	}

	private void onKettleBoundCallBack()
	{
		// SE再生
		SoundManager sm = Singleton<SoundManager>.getInstance();
		// Bounce animation event: plays the bounce sound only.
		sm.playSe((int)SoundManager.E_SeId.KETTLE_BOUND, false);
	}

	private void onAnimEndCallBack()
	{
		ePhase = E_Phase.EXIT;
	}
}
