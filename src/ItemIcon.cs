using UnityEngine;

/// <summary>
/// アイテムアイコン
/// One item slot of the start window and the in-game item list. The prefab (KN_00PrfItemIcon)
/// holds "Icon" (UISprite), "Check" (check mark), "Lock" (shown while disabled), "Badge/Num"
/// (stock label) and the buttons "ItemButton" and "BuyButton", which their window handles by the
/// button and parent names.
/// </summary>
public class ItemIcon : MonoBehaviour {

	/// <summary>
	/// アイテムの種類. Indices into stage_item, the same numbers as ItemConstants.Item.
	/// </summary>
	public enum E_ItemType{
		MARK_CHANGE = (int)ItemConstants.Item.SPREAD,		// スプレッド
		PUZZLE_JUMP = (int)ItemConstants.Item.CLONING,		// クローニング
		BOMB = (int)ItemConstants.Item.STOCHASTIC,			// ボム
	}

	private ItemDataInfo itemData;
	private int nItemType;
	private uint nItemId;
	private uint nRcValue;
	private bool bCheck = false;
	private bool bEnable = true;
	private bool bBuyEnable = true;
	private int nBadgeNum;

	/// <summary>
	/// Binds the icon to a stage_item entry; ItemType becomes that entry's index.
	/// </summary>
	public ItemDataInfo ItemData{
		set{
			itemData = value;
			SystemInstance sys = AccessInstance<SystemInstance>.getComponent();
			nItemType = sys.UserInfo.stage_item.IndexOf(value);
			updateInfo();
		}
	}

	/// <summary>stage_itemのインデックス</summary>
	public int ItemType{
		get{ return nItemType; }
	}

	/// <summary>ストアのアイテムID</summary>
	public uint ItemId{
		set{ nItemId = value; }
	}

	/// <summary>購入価格(RC)</summary>
	public uint RcValue{
		set{ nRcValue = value; }
	}

	/// <summary>使用するかのチェック</summary>
	public bool IsCheck{
		get{ return bCheck; }
		set{
			bCheck = value;
			refresh();
		}
	}

	/// <summary>バッジに表示する所持数</summary>
	public int BadgeNumber{
		get{ return nBadgeNum; }
		set{
			nBadgeNum = value;
			refresh();
		}
	}

	public void setDepth(int baseDepth)
	{
		GUIManager gui = Singleton<GUIManager>.getInstance();
		gui.setWidgetDepth(gameObject, baseDepth);
		gui.setLabelDepth(gameObject, baseDepth);
	}

	/// <summary>
	/// false locks the icon: greyed, unchecked and not checkable.
	/// </summary>
	public void setEnabled(bool flag){
		bEnable = flag;
		if(!flag){
			bCheck = false;
		}
		setButtonEnable("ItemButton", flag);
		refresh();
	}

	/// <summary>
	/// The icon stays as it is but its buy button is disabled.
	/// </summary>
	public void setShowBtnEnable(){
		bBuyEnable = false;
		setButtonEnable("BuyButton", false);
	}

	/// <summary>
	/// 所持数を設定する
	/// </summary>
	public void setItem(int nHaveNum){
		itemData.nHave_item_num = nHaveNum;
		updateInfo();
	}

	public void toggleCheck(){
		if(!bEnable || nBadgeNum <= 0){
			return;
		}
		IsCheck = !bCheck;
	}

	/// <summary>
	/// チェックされていれば1つ消費する. 未チェックなら何もしない
	/// </summary>
	public void useItem(){
		if(!bCheck){
			return;
		}
		itemData.nHave_item_num--;
		nBadgeNum--;
		bCheck = false;
		refresh();
	}

	/// <summary>
	/// アイテム情報から表示を更新する
	/// </summary>
	public void updateInfo(){
		nBadgeNum = itemData.nHave_item_num;
		Transform iconTf = transform.Find("Icon");
		if(iconTf != null){
			iconTf.GetComponent<UISprite>().spriteName = global::ItemData.getStageItemSpriteName(itemData.nItem_type_id);
		}
		refresh();
	}

	private void refresh(){
		setChildActive("Check", bCheck);
		setChildActive("Lock", !bEnable);
		setChildActive("Badge", nBadgeNum > 0);
		// The buy button takes the badge's place once the stock is used up.
		setChildActive("BuyButton", nBadgeNum <= 0 && bEnable);
		if(!bBuyEnable){
			// Showing the button again re-enables its UIMessage (OnEnable).
			setButtonEnable("BuyButton", false);
		}
		Transform numTf = transform.Find("Badge/Num");
		if(numTf != null){
			numTf.GetComponent<UILabel>().text = nBadgeNum.ToString();
		}
	}

	private void setChildActive(string name, bool flag){
		Transform tf = transform.Find(name);
		if(tf != null){
			tf.gameObject.SetActive(flag);
		}
	}

	private void setButtonEnable(string name, bool flag){
		Transform tf = transform.Find(name);
		if(tf == null){
			return;
		}
		FixImageButton btn = tf.GetComponent<FixImageButton>();
		if(btn != null){
			btn.Enabled = flag;
		}else{
			tf.GetComponent<UIMessage>().isEnabled = flag;
		}
	}
}
