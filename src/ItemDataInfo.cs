/// <summary>
/// One item of DataUserInfo.stage_item: stock, ids and unlock level.
/// </summary>
public class ItemDataInfo
{
	/// <summary>
	/// Stock.
	/// </summary>
	public int nHave_item_num;
	/// <summary>
	/// Server item type id (e.g. 15002).
	/// </summary>
	public uint nItem_type_id;
	/// <summary>
	/// Store item id of the entry that sells it.
	/// </summary>
	public uint nItem_id;
	public int nUnLockLevel;
	/// <summary>
	/// Client item type (ItemConstants.Item), the index in stage_item.
	/// </summary>
	public int nClientItemType;
	/// <summary>
	/// The store entry for this item; null until the item list arrived.
	/// </summary>
	public DataGetItemList.DataStoreItemInfo storeItemInfo;
}
