/**
 * [1011]リザルト報酬アイテム処理　スロット情報
 */
public class SetLevelResultSlotInfo {
	
	/// <summary>
	/// One slot use entry in a level result.
	/// </summary>
	public	uint					slot_id;				// 使用スロットID
	public	int						slot_num;				// 使用数

}
