/*
 * Builds one mission goal display from a UI transform. setupMissionObj picks a sprite name and a
 * scale factor from the goal kind and its parameter, resizes the child sprite, and shows the
 * target count as three digits. changeMissionCount then lowers the remaining count as progress is
 * reported, stops it at zero and refreshes the label. The getters return the remaining count, the
 * chosen sprite name and the scale. setupMissionObj must run before changeMissionCount or
 * getSpriteName, because both use the UI references it fills in.
 */
using UnityEngine;

/// <summary>
/// ミッションオブジェクト
/// </summary>
public class MissionObj
{
    #region 定数
    /// <summary>
    /// Sprite names used for kind 3 goals, one for each nParam1 value from 0 to 6, as mapped in
    /// setupMissionObj.
    /// </summary>
    public static string MISSON_SPECIAL_VH = "Ats04_MissionIcon_VH";
    public static string MISSON_SPECIAL_SS = "Ats04_MissionIcon_SS";
    public static string MISSON_SPECIAL_RR = "Ats04_MissionIcon_RR";
    public static string MISSON_SPECIAL_H = "Ats04_MissionIcon_H";
    public static string MISSON_SPECIAL_V = "Ats04_MissionIcon_V";
    public static string MISSON_SPECIAL_S = "Ats04_MissionIcon_S";
    public static string MISSON_SPECIAL_R = "Ats04_MissionIcon_R";

    /// <summary>
    /// Scale factors multiply the sprite's existing width and height; for example, a 100-pixel
    /// sprite with SIZE_MISSON_SPECIAL_R becomes 170 pixels.
    /// </summary>
    public static float SIZE_MISSION_GIMMICK = 1.0f;
    public static float SIZE_MISSON_NORMAL = 1.0f;
    public static float SIZE_MISSON_SPECIAL = 1.0f;
    public static float SIZE_MISSON_SPECIAL_R = 1.7f;
    public static float SIZE_MISSON_SPECIAL_RR = 1.5f;
    public static float SIZE_MISSON_SPECIAL_S = 1.125f;
    public static float SIZE_MISSON_SPECIAL_SS = 1.125f;
    #endregion

    #region メンバ変数
    private UISprite sprMissionPeace = null;
    private UILabel lbMissionNum = null;
    /// <summary>
    /// Scale factor chosen by setupMissionObj; it stays 0 until setup runs.
    /// </summary>
    private float fMissionSize = 0;
    #endregion

    #region プロパティ
    /// <summary>
    /// nType selects the goal kind, nParam1 its subtype and nParam2 the starting count;
    /// nNowMissionNum is the count still left.
    /// </summary>
    public int nType { get; private set; }
    public int nParam1 { get; private set; }
    public int nParam2 { get; private set; }
    public int nNowMissionNum { get; private set; }
    #endregion

    #region 初期化
    /// <summary>
    /// 初期化
    /// </summary>
    public MissionObj()
    {
        // Zeroes all state, so the getters return 0 before setup runs.
        init();
    }
    #endregion

    #region メンバ関数
    /// <summary>
    /// 初期化
    /// </summary>
    private void init()
    {
        nType = 0;
        nParam1 = 0;
        nParam2 = 0;
        nNowMissionNum = 0;
        fMissionSize = 0.0f;
    }
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="trn"></param>
    /// <param name="nTyp"></param>
    /// <param name="nMissionType"></param>
    /// <param name="nMissionNum"></param>
    public void setupMissionObj(Transform trn, int nTyp, int nMissionType, int nMissionNum)
    {
        // nParam2 keeps the original count, while nNowMissionNum starts equal to it and is the
        // only one lowered later.
        nType = nTyp;
        nParam1 = nMissionType;
        nParam2 = nMissionNum;
        nNowMissionNum = nMissionNum;
        // Expects children named "Piace" and "Num" that hold a UISprite and a UILabel; if a child
        // is missing, Find returns null and the GetComponent call throws.
        sprMissionPeace = trn.Find("Piace").GetComponent<UISprite>();
        lbMissionNum = trn.Find("Num").GetComponent<UILabel>();
        string piece_sprite_path = string.Empty;

        if (nType == 1 )
        {
            // Kind 1 joins the piece prefix, the separator, nParam1 and a "_0_0" suffix, so
            // nParam1 = 2 ends in "2_0_0".
            piece_sprite_path = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
            fMissionSize = SIZE_MISSON_NORMAL;
        }
        else if (nType == 3 )
        {
            // Subtypes 0 to 6 map to fixed icons, each with its own scale; any other value falls
            // back to the plain piece name at normal scale.
            switch ( nParam1 )
            {
            case 0:
                piece_sprite_path = MISSON_SPECIAL_V;
                fMissionSize = SIZE_MISSON_SPECIAL;
                break;
            case 1:
                piece_sprite_path = MISSON_SPECIAL_H;
                fMissionSize = SIZE_MISSON_SPECIAL;
                break;
            case 2:
                piece_sprite_path = MISSON_SPECIAL_S;
                fMissionSize = SIZE_MISSON_SPECIAL_S;
                break;
            case 3:
                piece_sprite_path = MISSON_SPECIAL_R;
                fMissionSize = SIZE_MISSON_SPECIAL_R;
                break;
            case 4:
                piece_sprite_path = MISSON_SPECIAL_VH;
                fMissionSize = SIZE_MISSON_SPECIAL;
                break;
            case 5:
                piece_sprite_path = MISSON_SPECIAL_SS;
                fMissionSize = SIZE_MISSON_SPECIAL_SS;
                break;
            case 6:
                piece_sprite_path = MISSON_SPECIAL_RR;
                fMissionSize = SIZE_MISSON_SPECIAL_RR;
                break;
            default:
                piece_sprite_path = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
                fMissionSize = SIZE_MISSON_NORMAL;
                break;
            }
        }
        else if ( nType == 2 )
        {
            // Kinds 2 and 4 use a fixed gimmick or obstacle sprite whose name ends in an enum's
            // integer value; nParam1 is ignored.
            piece_sprite_path = SquareObjDeclaration.SQUARE_GMMICK_BASE + PeaceObjDeclaration.ANDER_BAR + (int)SquareObjDeclaration.SquareBaseType.MIST1;
            fMissionSize = SIZE_MISSION_GIMMICK;
        }
        else if ( nType == 4 )
        {
            piece_sprite_path = PeaceObjDeclaration.OBSTACLE_NAME + PeaceObjDeclaration.ANDER_BAR + (int)PeaceObjDeclaration.E_PeaceType.KETTLE;
            fMissionSize = SIZE_MISSION_GIMMICK;
        }
        else
        {
            // Any other kind, including 0, uses the kind 1 naming but with the gimmick scale.
            piece_sprite_path = PeaceObjDeclaration.PEACE_NAME + PeaceObjDeclaration.ANDER_BAR + nParam1 + "_0_0";
            fMissionSize = SIZE_MISSION_GIMMICK;
        }
        // The scale multiplies the sprite's current size, so calling setup again on the same
        // transform compounds the factor; the cast truncates, so 75 × 1.125 = 84.375 becomes 84.
        sprMissionPeace.width = (int)( fMissionSize * sprMissionPeace.width );
        sprMissionPeace.height = (int)( fMissionSize * sprMissionPeace.height );
        sprMissionPeace.spriteName = piece_sprite_path;
        // Format "000" pads to three digits: 7 shows as "007", while 1234 keeps all four digits.
        lbMissionNum.text = nParam2.ToString( "000" );
    }
    /// <summary>
    /// ミッションの数を変更
    /// </summary>
    /// <param name="nChangeNum"></param>
    public void changeMissionCount( int nChangeNum )
    {
        // Once the count reaches 0, later calls change nothing, and the label is not updated.
        if ( nNowMissionNum > 0 )
        {
            int real_change_num = nChangeNum;
            // Clamps so the count never drops below zero: with 3 left and a change of 5, only 3 is
            // subtracted and the label reads "000". A negative change is not clamped and raises
            // the count.
            if ( nNowMissionNum < nChangeNum )
            {
                real_change_num = nNowMissionNum;
            }

            nNowMissionNum -= real_change_num;

            lbMissionNum.text = nNowMissionNum.ToString( "000" );
        }
    }
    /// <summary>
    /// 現残ミッション数を返す
    /// </summary>
    public int getMissionNum()
    {
        return nNowMissionNum;
    }
    /// <summary>
    /// スプライトのパス返す
    /// </summary>
    /// <returns></returns>
    public string getSpriteName()
    {
        // Reads the name back from the sprite, so it reflects whatever was last assigned to that
        // sprite.
        return sprMissionPeace.spriteName;
    }
    /// <summary>
    /// スプライトのサイズ返す
    /// </summary>
    /// <returns></returns>
    public float getSpriteSize()
    {
        return fMissionSize;
    }
    #endregion

}
