/*
 * Abstract base shared by reach and step-up effects. It keeps the prefab root, the completion flag
 * read through IsComplete, and a table of per-reel parts. initialize stores the prefab and builds
 * partsList by walking the reel-set child for each reel name in SlotSetting. Subclasses override
 * update and finalize and set bComplete when they are done. Nothing here clears bComplete once it
 * is set.
 */
using UnityEngine;

/// <summary>
/// リーチ演出・ステップアップ演出 基底
/// </summary>
public abstract class SlotEffectBase
{
	/* --------------------------------------------------------------------------------------
	 * protected member variable
	 * --------------------------------------------------------------------------------------
	 */

	protected bool bComplete;
	protected bool bInitialize;
	/// <summary>
	/// Root passed to initialize. Subclasses parent their instantiated prefabs under it.
	/// </summary>
	protected GameObject prefabGo;
	/// <summary>
	/// One entry per reel (SlotSetting.REEL_*), filled in makeReelParts.
	/// </summary>
	protected ReelParts[] partsList;

	/* --------------------------------------------------------------------------------------
	 * public member getter setter
	 * --------------------------------------------------------------------------------------
	 */

	public bool IsComplete
	{
		get { return bComplete; }
	}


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
	public virtual void initialize(GameObject prefab, object param)
	{
		// On a null prefab nothing is set and partsList stays null.
		if(prefab == null)
		{
			return;
		}
		prefabGo = prefab;
		makeReelParts(prefabGo.transform);
	}

	/* --------------------------------------------------------------------------------------
	 * private function
	 * --------------------------------------------------------------------------------------
	 */
	private void makeReelParts(Transform root)
	{
		partsList = new ReelParts[(SlotSetting.REEL_MAX)];
		Transform reelSetTrans = null;
		Transform reelParentTrans = null;

		GameObject go = null;

		// Transform.Find returns null for a missing child, so any missing name in this walk throws
		// a NullReferenceException.
		reelSetTrans = root.Find(SlotSetting.REEL_SET_GO_NAME);

		// One entry per reel. REEL_GO_NAMES must have at least REEL_MAX names.
		for(int i = 0; i < SlotSetting.REEL_MAX; i ++)
		{
			partsList[i] = new ReelParts();

			reelParentTrans = reelSetTrans.Find(SlotSetting.REEL_GO_NAMES[i]);

			partsList[i].reelGo = reelParentTrans.gameObject;

			partsList[i].panelParentGo = reelParentTrans.Find(SlotSetting.PANEL_GO_NAME).gameObject;

			go = reelParentTrans.Find(SlotSetting.IMAGE_GO_NAME).gameObject;
			// LizhiEffectBase changes this sprite's spriteName for the centre reel.
			partsList[i].panelSp = go.GetComponent<UISprite>();
		}
	}


	/* -------------------------------------------------------------
	 * Kind : 終了
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public virtual void finalize()
	{
	}

	/* -------------------------------------------------------------
	 * Kind : 更新
	 * Augment : なし
	 * Return : なし
	 * -------------------------------------------------------------
	 */
	public virtual void update()
	{
	}


	/* --------------------------------------------------------------------------------------
	 * inner class
	 * --------------------------------------------------------------------------------------
	 */

	/* リールパーツ */
	public class ReelParts
	{
		/// <summary>
		/// Reel object, the UISprite on its image child, and its panel parent.
		/// </summary>
		public GameObject reelGo;
		public UISprite panelSp;
		public GameObject panelParentGo;

		/* コンストラクタ */
		public ReelParts()
		{
		}
	}
}
