/*
 * Shows the confirmation window after an item purchase: makeContents builds the prefab, and the
 * caller then calls setupItemType to put the bought item's name into the message. The OK button
 * closes the window with EXIT_BY_OK, and the stored item type can be read back through getIemType.
 */
using UnityEngine;

/**
 * アイテム購入 購入終わりの画面
 */
public class BoughtItemWindow : WindowBase
{
	
	/** 購入終了状況 */
	public enum eBoughtItemState : int
	{
		NORMAL = 0,
		CLOSE,
	}
	

	public const int EXIT_BY_OK		    = 1; /**  OK  */
	
	private WindowManager parent;

	private int nItemType;
	
	public int nBoughtItemState { get; set; }

	public BoughtItemWindow()
	{

	}
	
	protected override GameObject makeContents(object param = null)
	{
		GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_BOUGHT_WINDOW, null, "Bought");
		return Contents;
	}
	
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {
		case "OkButton":
			close (EXIT_BY_OK);
			break;
		}
	}
	
	/// <summary>
	/// Must be called after makeContents, because it reads the Text label under contentsGo. For the
	/// ITEM_ID_RC type, nItemId is ignored and the RC item's name is used instead.
	/// </summary>
	public void setupItemType(int nItemType, uint nItemId)
	{
		this.nItemType = nItemType;
		Transform t = contentsGo.transform.Find ("Text");
		UILabel l = t.GetComponent<UILabel> ();
		string topName = string.Empty;
		int nMessageId = MessageId.DONE_BUY_STAGE_ITEM;
		if (nItemType == ItemConstants.ITEM_ID_RC) {
			topName = ItemData.getItemName((uint)ItemConstants.ITEM_ID_RC);
		} else {
			topName = ItemData.getItemName(nItemId);
		}
		l.text = MessageData.getMessageWithFormat(MessageData.UI_MESSAGE, nMessageId, topName);
	}
	
	public int getIemType()
	{
		return (nItemType);	
	}
}
