// ================================================================================
/**
 * [1035]アイテム受取　集計
 */
public class UpdateInboxItemReceiveInfo {
	
	/// <summary>
	/// One receive entry: the inbox id and the friend who sent the item.
	/// </summary>
	public	uint					receive_inbox_id;			// 受取対象送信ID(集計ループ or 通信毎回ID切り替え)
	public	uint					friend_user_id;			// 送信元フレンドID

}
