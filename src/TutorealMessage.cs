/// <summary>
/// チュートリアル用
/// </summary>
public class TutorealMessage : MessageBase{
    /**********************
     * JSON Parameter
     ***********************/
    /// <summary>吹き出し位置(Full)X</summary>
    public float fPosWinX;

    /// <summary>吹き出し位置(Full)Y</summary>
    public float fPosWinY;

    /// <summary>吹き出し位置(Small)X</summary>
    public float fPosSmaX;

    /// <summary>吹き出し位置(Small)Y</summary>
    public float fPosSmaY;

    /// <summary>
    /// 吹き出し位置Xを取得する
    /// </summary>
    /// <returns>吹き出し位置(Small)X</returns>
    public float getPosX() {
        // Only the Small position is returned. The Full fields fPosWinX and fPosWinY are not read
        // here.
        float result = fPosSmaX;

        return result;
    }

    /// <summary>
    /// 吹き出し位置Yを取得する
    /// </summary>
    /// <returns>吹き出し位置(Small)Y</returns>
    public float getPosY() {
        // Like getPosX, this returns the Small Y coordinate only.
        float result = fPosSmaY;

        return result;
    }
} // クラスの終わり

/// <summary>
/// チュートリアルリスト
/// </summary>
public class TutoRealMessageList {
    public int              nDataNum;

    /// <summary>リスト配列</summary>
    public TutorealMessage[]    aDataList;

} // クラスの終わり
