/*
 * Holds the slot's shared constants and static helpers: object paths, sprite name prefixes, reel
 * indexes, lamp scores, and the lamp and cap color enums. The helpers map a draw count to a level,
 * a lamp color and a cap color; the color bands are 0–5, 6–20 and 21 or more, and the level splits
 * these further. Slot turns those numbers into sprite names and lamp scores. getPatternIdx and
 * getNearStopIdx turn a panel number into a stop index on a reel's pattern array, which Slot uses
 * to line up or nearly line up the reels.
 */
using UnityEngine;

/////////////////////////////////////
//===============================
// スロットの定数・共通登録
//===============================
public class SlotSetting
{
    ////////////////////////////////////////////
    // 定数
    ////////////////////////////////////////////
    //vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv
    // 絵柄の名前(止めている絵柄位置を求めるときに使う)
    public static readonly string[] REEL_GO_NAMES
        = new string[]{ "LeftReel", "CenterReel", "RightReel" };

    // リールのPrefix
    public static readonly string[] REEL_SET_PREFIXS
        = new string[]{ "L", "C", "R" };

    // リールのルートオブジェクト
    public static readonly string REEL_SET_GO_NAME = "ReelSet";

    // パネルオブジェクト
    public static readonly string PANEL_GO_NAME = "Panel";
    // パネルのイメージ
    public static readonly string IMAGE_GO_NAME = "Panel/Image";
    // 瓶へのパス
    public static readonly string BOTTLE_CAP_GO_NAME = "ReelSet/ReelBase/ReelCap";
    //^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^

    // リールのオブジェクト数
    public const int REEL_NONE  = -1;
    /// <summary>
    /// Reel indexes follow the order of REEL_GO_NAMES, REEL_SET_PREFIXS and Slot's reel array.
    /// </summary>
    public const int REEL_LEFT  = 0;
    public const int REEL_CENTER= 1;
    public const int REEL_RIGHT = 2;
    public const int REEL_MAX   = 3;

    /// <summary>
    /// Summed per flying lamp in Slot's clear bonus.
    /// </summary>
    private const int LAMP_SCORE_GREEN  = 1000;
    private const int LAMP_SCORE_YELLOW = 3000;
    private const int LAMP_SCORE_RED    = 5000;

    // リールの絵柄プレート名
    private static readonly string PANEL_NAME_PREFIX = "ats04_ReelPanel_";
    // ストックランプ名接頭文字
    private static readonly string LAMP_NAME_PREFIX = "ats04_SlotStockLamp_";
    // 瓶のプレート名
    private static readonly string REELCAP_NAME_PREFIX = "ats04_ReelCap_";
	// チャンス文字の名前
	private static readonly string CHANCE_NAME_PREFIX = "ats04_SlotChanceText_";
   
    // アニメーションのステート名
    public static readonly string COMMON_STATE_STOP = "Stop";

    // アニメーションのトリガー名
    public static readonly string COMMON_TRIGGER_STOP = "Stop";
    public static readonly string COMMON_TRIGGER_PLAY = "Play";

    // ストックランプの色enum
    public enum E_LampColor
    {
        /// <summary>
        /// NONE is the unlit lamp sprite, and the numbers become the sprite name suffix.
        /// </summary>
        NONE = 0,
        GREEN = 1,   // 通常時
        YELLOW = 2,  // R5~20時
        RED = 3,     // R21時
    }

    // 瓶の色enum
    public enum E_ReelCapColor
    {
        WHITE  = 0,
        PURPLE = 1,
        RED    = 2,
    }

    // ストックの最大
    public const int MAX_STOCK = 4;

    // リーチ演出の値の合計値
    public const int LIZHI_EFFECT_VALUE = 15;

    // アニメーションのベースレイヤー
    public const int ANIM_LAYER_BASE = 0;

    // リールのパターン名を取得
    public static string getPanelName(int pattern)
    {
        // Pads to two digits, e.g. pattern 3 gives "ats04_ReelPanel_03".
        return PANEL_NAME_PREFIX + pattern.ToString("D2");
    }

    // ストックランプの名前を取得
    public static string getLampName(int no)
    {
        return LAMP_NAME_PREFIX + no.ToString("D2");
    }

    // 瓶のプレート名を取得
    public static string getReelCapName(int no)
    {
        return REELCAP_NAME_PREFIX + no.ToString("D2");
    }

	// チャンスの文字のプレート名を取得
	public static string getChanceName(int no)
	{
		return CHANCE_NAME_PREFIX + no.ToString("D2");
	}

    // レベルを取得
    public static int getLevel(uint drawNum)
    {
        // Bands: 0–5 gives 1, 6–10 gives 2, 11–20 gives 3, 21–30 gives 4 and 31 or more gives 5;
        // for example, 12 gives 3.
        if (drawNum <= 5)
        {
            return 1;
        }
        else if (drawNum >= 6 && drawNum <= 10)
        {
            return 2;
        }
        else if (drawNum >= 11 && drawNum <= 20)
        {
            return 3;
        }
        else if (drawNum >= 21 && drawNum <= 30)
        {
            return 4;
        }
        else if (drawNum >= 31)
        {
            return 5;
        }
        else
        {
            return -1;
        }
    }

    // ランプの色を取得
    public static int getLampColor(uint drawNum)
    {
        // For example, 20 gives YELLOW and 21 gives RED; these bands match the cap colors.
        int type = (int)E_LampColor.NONE;

        if (drawNum <= 5)
        {
            type = (int)E_LampColor.GREEN;
        }
        else if (drawNum >= 6 && drawNum <= 20)
        {
            type = (int)E_LampColor.YELLOW;
        }
        else if (drawNum >= 21)
        {
            type = (int)E_LampColor.RED;
        }

        return type;
    }

    // ランプに対応するスコアを取得
    public static int getLampScore(int color)
    {
        int score = 0;
        // NONE or any unknown color scores 0.
        switch (color)
        {
            case (int)E_LampColor.GREEN:
                score = LAMP_SCORE_GREEN;
                break;
            case (int)E_LampColor.YELLOW:
                score = LAMP_SCORE_YELLOW;
                break;
            case (int)E_LampColor.RED:
                score = LAMP_SCORE_RED;
                break;
        }
        return score;
    }

    // 瓶の色を取得
    public static int getReelCapColor(uint drawNum)
    {
        // Same band edges as getLampColor, so a stock's lamp and its cap color change together.
        int type = (int)E_ReelCapColor.WHITE;

        // 回転数から登録されている瓶の色を割り出す
        if (drawNum <= 5)
        {   // 回転数が0回から5回
            type = (int)E_ReelCapColor.WHITE;
        }
        else if (drawNum >= 6 && drawNum <= 20)
        {   // 回転数が6回から20回
            type = (int)E_ReelCapColor.PURPLE;
        }
        else if (drawNum >= 21)
        {   // 回転数が21回以上
            type = (int)E_ReelCapColor.RED;
        }
        return type;
    }

    // 絵柄番号から位置を引く
    public static int getPatternIdx( int panel, int[] patterns )
    {
        // Wraps panel once into 0–4 (-1 becomes 4 and 5 becomes 0), then returns the first
        // matching index. It returns -1 for a null or empty array or when no entry matches.
        if( patterns == null || patterns.Length <= 0 ){ return -1; }
        
        int i;
        int patLen = patterns.Length;
        int panelMax = 5;
        
        if (panel < 0)
        {
            panel += panelMax;
        }
        else if (panel >= panelMax)
        {
            panel -= panelMax;
        }
        
        for (i = 0; i < patLen; i++)
        {
            if (patterns[i] == panel)
            {
                return i;
            }
        }
        return -1;
    }

    public static int getNearStopIdx( int panel, int[] patterns )
    {
        // Picks idx-1 or idx+1 at random and wraps it. With 10 entries, idx 0 can give 9 and idx 9
        // can give 0; if the panel is absent, idx is -1 and the result is 8 or 0.
        int idx = getPatternIdx( panel, patterns );
        int[] check = new int[2];
        check[0] = idx - 1;
        check[1] = idx + 1;

        // The integer overload excludes the upper bound, so sel is 0 or 1.
        int sel = Random.Range( 0, 2 );
        int result = check[sel];
        int patLen = patterns.Length;
        
        if( result < 0 )
        {
            result += patLen;
        }
        if( result >= patLen )
        {
            result -= patLen;
        }

        return result;
    }
    
    // アニメーションのステート判定
    public static bool checkAnimState(Animator anim, string stateName)
    {
        // Checks only the base layer's current state, not a pending transition.
        if (anim == null) { return false; }
        
        // ステートの判定
        if (anim.GetCurrentAnimatorStateInfo(SlotSetting.ANIM_LAYER_BASE).IsName(stateName))
            return true;

        return false;
    }
}
