/**
 * [1011]リザルト報酬アイテム処理　使用アイテム情報
 */
public class SetLevelResultUseItemInfo {
	
	/// <summary>
	/// One used item entry in a level result.
	/// </summary>
	public	uint					item_type_id;			// アイテム種別
	public	int						item_num;				// 使用数

}
