// ================================================================================
/**
 * [1033]アイテム送信　集計
 */
public class SetInboxItemSendInfo {

	/// <summary>
	/// 0 means sending to all friends.
	/// </summary>
	public	uint					send_friend_id;			// 送り先フレンドIDリスト(0の場合は全フレンド)
	public	uint					send_item_id;			// 受取対象アイテムID(集計ループ or 通信毎回ID切り替え)

}
