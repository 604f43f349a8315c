/**
 * [1011]リザルト報酬アイテム処理　報酬情報
 */
public class SetLevelResultAddItemInfo {

	/// <summary>
	/// One reward item entry in a level result.
	/// </summary>
	public	uint					item_id;				// アイテムID
	public	uint					item_type_id;			// アイテム種別
	public	int						item_num;				// アイテム数

}
