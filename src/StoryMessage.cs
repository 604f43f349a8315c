/*
 * Extends the message record with story balloon data (talk direction, emotion, balloon color id
 * and a parts bit field) and turns the color id into one of three fixed balloon colors.
 * StoryMessageList is the matching array container.
 */
using UnityEngine;

/// <summary>
/// ストーリー物吹き出しデータ
/// </summary>
public class StoryMessage : MessageBase {
    
    public const int TALK_DIR_MOLLY = 0;
    public const int TALK_DIR_GUEST = 1;

    private const int COL_ID_PINK = 0;
    private const int COL_ID_BLUE = 1;
    private const int COL_ID_YELLOW = 2;

    /// <summary>方向ID</summary>
    public int nTalkDir;
    /// <summary>表情ID</summary>
    public int nEmotion;
    public int nBaloonColor;
    public ushort nPartsBit;

    private readonly Color32 BAL_COL_PINK   = new Color32(255, 212, 252, 255);
    private readonly Color32 BAL_COL_BLUE   = new Color32(157, 197, 255, 255);
    private readonly Color32 BAL_COL_YELLOW = new Color32(248, 255, 148, 255);

    public Color getBaseColor() {
        // nBaloonColor 1 returns the blue value, and ids outside 0 to 2 fall back to Color.white.
        // The Color32 is converted to Color, with components scaled from 0–255 to 0–1.
        switch (nBaloonColor) {
        case COL_ID_PINK:
            return BAL_COL_PINK;
        case COL_ID_BLUE:
            return BAL_COL_BLUE;
        case COL_ID_YELLOW:
            return BAL_COL_YELLOW;
        default:
            return Color.white;
        }
    }
} // クラスの終わり
/// <summary>
/// ストーリーメッセージリスト
/// </summary>
public class StoryMessageList {
    public int              nDataNum;

    /// <summary>リスト配列</summary>
    public StoryMessage[]    aDataList;

} // クラスの終わり
