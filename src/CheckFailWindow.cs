/*
 * Builds the failure result window from a Param: it loads the window prefab, picks a localized
 * heading by comment type, and passes the mission list and score to a MissionStatusWindow. It then
 * sets up the extend and continue buttons. The buttons are shown only for the DROW_OVER comment
 * type, and version checks, bContinu or a non-positive nDrowThreeNum can disable them. A click
 * records the choice in nCheckFailWindowState and closes the window with the matching EXIT_BY_
 * code, so a caller can read either one. makeContents must run before any click, since it fills
 * param and the button fields.
 */
using System.Collections.Generic;
using UnityEngine;


//--------------------------------------
// 結果表示(失敗)
//--------------------------------------
public class CheckFailWindow : WindowBase {


    //-------------------------------------------------------
    // const
    //-------------------------------------------------------
    /// <summary>
    /// ゲーム終了
    /// </summary>
    public const int EXIT_BY_GAMEEND = 1;
    /// <summary>
    /// 延長
    /// </summary>
    public const int EXIT_BY_BUY_DRAW = 2;
    /// <summary>
    /// 継続ガチャ
    /// </summary>
    public const int EXIT_BY_CONTINUE = 3;

    /// <summary>
    /// 未レベル達成時求めたマスターの達成ボックス表示に使用するラベル名
    /// </summary>
    public const string NAME_MISSION_LABEL = "NormaBox";
    
    /// <summary>
    /// 継続回数持ち上限
    /// </summary>
    public const int MAX_HAVE_CONTINUE = 99;



    //-------------------------------------------------------
    // class
    //-------------------------------------------------------
    // CheckFailWindow用パラメーター
    public class Param
    {
        /// <summary>
        /// Passed unchanged to the mission status display together with aryMission.
        /// </summary>
        public uint nScore;
        /// <summary>
        /// Shown on the continue button clamped to 0–99, while the raw value decides whether that
        /// button is enabled: zero or less disables it.
        /// </summary>
        public int nDrowThreeNum;                   // ドロだし回数
        public List<MissionObj>aryMission;
        public LevelGameData data;
        /// <summary>
        /// Used directly as an index into aryCommentType, so only 0 (DROW_OVER) and 1 (NOT_DROW)
        /// are valid; it also decides whether the two purchase buttons appear at all.
        /// </summary>
        public int nCommentType;
        /// <summary>
        /// When true, the continue button is disabled even if nDrowThreeNum is positive.
        /// </summary>
        public bool bContinu;                       // 継続抽選させないようにする
    }


    
    // Public定義
    public enum eCheckFailState   
    {
        /// <summary>
        /// Set by init in the constructor and stays until a button click replaces it.
        /// </summary>
        NORMAL,         // 未選択
        GAMEEND,        // ゲーム終了
        BUYDROW,        // ドロ延長
        CONTINU,        // 継続ガチャ
    }

    /// <summary>
    /// The values double as indexes into aryCommentType, so this order must match the order of the
    /// localization keys set in init.
    /// </summary>
    public enum eCommentType
    {
        DROW_OVER,   // ドロ終了
        NOT_DROW,    // ミッション未達成
    }

    //--------------------------------------------------------
    // 参照
    public GameObject gmCheckFailWindow;

    //--------------------------------------------------------
    // 変数
    private UILabel  lbScore;
    private UILabel  lbContinuNum;
    private RedButton buyDrawButton;
    private RedButton continuButton;
    
    private Param     param;
    /// <summary>
    /// Holds localization keys, not display text; makeContents passes the chosen key to
    /// Localization.Get.
    /// </summary>
    private string[] aryCommentType;    // 表示するタイトルコメントを変える

    // 関数
    //--------------------------------------------------------
    // 初期化
    public CheckFailWindow() 
    { 
        init(); 
    }
    //--------------------------------------------------------
    // プロパティ　
    public int nCheckFailWindowState { get; set; }     // 選択状態管理


    private void init() 
    {
        nCheckFailWindowState  = (int)eCheckFailState.NORMAL;
        // Index 0 pairs with DROW_OVER and index 1 with NOT_DROW.
        aryCommentType = new string[]{ "DrawOver", "NotDraw" };
    }


    /// <summary>
    /// WindowBase.makeContentsのoverride
    /// </summary>
    /// <param name="param">Param</param>
    /// <returns></returns>
    protected override GameObject makeContents( object param = null )
    {
        // Callers must pass a Param; the lines below read its fields without a null check.
        this.param = param as Param;

        GameObject go = guiMng.createPrefabForNGUI( "UI/Common/04_Game/KN_04Prf001CheckFailWindow", null, "CheckFailContents");

        // コメントを変える
        UILabel comment = go.transform.Find("LabelTop").GetComponent<UILabel>();
        // For example, nCommentType 1 looks up the "NotDraw" key.
        comment.text = Localization.Get(aryCommentType[this.param.nCommentType]);

        // ミッション一覧表示
        MissionStatusWindow.MissionStatusParam statusParam = new MissionStatusWindow.MissionStatusParam();
        MissionStatusWindow mission = go.transform.Find("Mission").GetComponent<MissionStatusWindow>();
        statusParam.aryMission = this.param.aryMission;
        statusParam.nScore = this.param.nScore;
        mission.setup(statusParam);

         buyDrawButton = go.transform.Find("BuyDrowButton").GetComponent<RedButton>();
         continuButton = go.transform.Find("ContinuButton").GetComponent<RedButton>();

        // ドロ負け時商品としてドロ延長・継続を表示する
        if (this.param.nCommentType == (int)eCommentType.DROW_OVER)
        {
            // ドロ延長ボタンの表示
            // 一般版、TGSの時押せないように
            if( VersionData.IsVersion( VersionData.E_VER.OPEN_BETA ) || VersionData.IsVersion( VersionData.E_VER.TGS ) ){  buyDrawButton.Enabled = false; }

            // 継続抽選ボタンの表示
            Transform panel = continuButton.transform.Find("ContinuNum");
            lbContinuNum = panel.Find("Num").GetComponent<UILabel>();
            // The label clamp works like this: -3 shows 0, 150 shows 99 (MAX_HAVE_CONTINUE), and 7
            // shows 7.
            int cnt = this.param.nDrowThreeNum;
            if( this.param.nDrowThreeNum < 0 )
            {
                cnt = 0;
            }
            else if( this.param.nDrowThreeNum > MAX_HAVE_CONTINUE )
            {
                cnt = MAX_HAVE_CONTINUE;
            }
            lbContinuNum.text = cnt.ToString();

            // TGS disables continue as well, while OPEN_BETA only disables the extend button
            // above; both buttons stay visible either way.
            if( this.param.nDrowThreeNum <= 0 || this.param.bContinu || VersionData.IsVersion( VersionData.E_VER.TGS ) )
            {
                continuButton.Enabled = false;
            }
            else
            {
                continuButton.Enabled = true;
            }
        }
        // ミッション失敗の時はドロ延長・継続ボタンを非表示
        else
        {
            // On a mission failure both buttons are hidden rather than disabled, so the game-end
            // button is the only exit offered.
            buyDrawButton.gameObject.SetActive(false);
            continuButton.gameObject.SetActive(false);
        }

        return go;
    }


    //--------------------------------------
    // ボタンクリック処理
    //--------------------------------------
    protected override void buttonClickNotify( GameObject ClickGo, string name )
    {

        // The name is the clicked object's name. Any name not listed leaves the state unchanged
        // and the window open.
        switch (name)
        {
            case "GameEndButton":
                nCheckFailWindowState = (int)eCheckFailState.GAMEEND;
                close( EXIT_BY_GAMEEND );
                break;

            case "BuyDrowButton":
                nCheckFailWindowState = (int)eCheckFailState.BUYDROW;
                close( EXIT_BY_BUY_DRAW );
                break;

            case "ContinuButton":
                nCheckFailWindowState = (int)eCheckFailState.CONTINU;
                close( EXIT_BY_CONTINUE );
                break;
        }
    }
}
