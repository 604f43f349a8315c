/*
 * Shows an item's icon, its name and a fixed explanation text, all driven by the ids in Param. The
 * window closes with EXIT_BY_OK when the OK button is pressed.
 */
using UnityEngine;
using UDT;

// アイテム開放ウィンドウ
public class ItemUnlockWindow : WindowBase
{
	//終了種別
	public const int		EXIT_BY_OK = 1;

	/// <summary>
	/// nItemType picks the icon sprite and nItemid the displayed name. Both must be set before the
	/// window opens, since makeContents reads param without a null check.
	/// </summary>
	public class Param
	{
		public uint			nItemid;
		public int			nItemType;
	}

	Param						param;


	//===========================================================================
	//オーバーライド
	//============================================================================
	//コンテンツ生成
	protected override GameObject makeContents(object param = null)
    {
		this.param = param as Param;

		GUIManager guiMng = Singleton<GUIManager>.getInstance();

		GameObject contents = guiMng.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf008ItemUnlockWindow", null, "ItemUnlockContents");

		Transform trans = contents.transform;

		Transform iconTrans = trans.Find("ItemIcon");
		Transform nameTrans = trans.Find("ItemName");
		Transform mesTrans = trans.Find("Explain");

		UISprite sprite = iconTrans.GetComponent<UISprite>();
		sprite.spriteName = ItemConstants.getItemSprName(this.param.nItemType);

		UILabel lavel = nameTrans.GetComponent<UILabel>();
		lavel.text = ItemData.getItemName(this.param.nItemid);

		UILabel lavel1 = mesTrans.GetComponent<UILabel>();
		
		// The explanation is the fixed text from category 500, id 25, and does not depend on the
		// item.
		lavel1.text = MessageData.getMessage(500, 25);

		return contents;
	}

	//ボタン押下通知
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {

		case "OkButton":

			//ウィンドウを閉じる
			this.close(ItemUnlockWindow.EXIT_BY_OK);

			break;
		}
	}

}
