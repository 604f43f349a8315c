/// <summary>
/// メッセージリスト
/// </summary>
public class MessageList {
    /**********************
     * JSON Parameter
     ***********************/
    /// <summary>データ数</summary>
    public int              nDataNum;

    /// <summary>リスト配列</summary>
    public MessageBase[]    aDataList;

} // クラスの終端
