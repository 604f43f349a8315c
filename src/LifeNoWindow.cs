/*
 * Popup shown when life has run out. makeContents keeps the DataUserInfo from Param, builds the
 * prefab, caches the recovery-time label and the buy button, and disables buttons depending on the
 * version and the Facebook login state. setRestTime writes the remaining time as mm:ss when the
 * window is created and again on every updateWindow, and updateWindow also locks the buy button
 * once life reaches max_life. The please button opens an InboxHelpWindow for a life request
 * without closing this window, while the buy button closes it with EXIT_BY_BUY for the caller to
 * act on.
 */
using UnityEngine;

/// <summary>
///  ライフが０の時のウィンドウ
/// </summary>
public class LifeNoWindow : WindowBase
{
    /** @brief  ぷりーず */
    public const int EXIT_BY_PLEASE = 1;
    /** @brief  購入 */
    public const int EXIT_BY_BUY = 2;

    /** @brief  入力パラメータ */
    Param param;
    /** @brief  次の回復テキスト */
    UILabel textTime;

    /** @brief  購入ボタン*/
    FixImageButton buyButton;


    // 入力パラメータ
    public class Param
    {
        /// <summary>
        /// updateWindow and setRestTime read life, max_life and rest_times from this object on
        /// every call, so it must be set before the window updates.
        /// </summary>
        public DataUserInfo userInfo; // ユーザー情報
    }

    //------------------------------------
    // オーバーライド関数
    //------------------------------------


    //============================================
    /** @brief  更新  */
    //============================================
    protected override void updateWindow()
    {
        // 次のスタミナ回復時間を作る
        setRestTime();


        // ライフがマックスの時は購入ボタンを押せないようにする
        if (param.userInfo.life == param.userInfo.max_life)
        {
            // 最大回数の時の処理
            // 購入ボタンを押せないようにする
            if (buyButton != null)
            {
                // Nothing in this class enables the button again, so once life reaches max_life it
                // stays disabled for as long as the window exists.
                buyButton.Enabled = false;
            }
        }
    }

    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {
        // The parameter must be a LifeNoWindow.Param with a non-null userInfo, because setRestTime
        // below and updateWindow both dereference it.
        this.param = param as LifeNoWindow.Param;

        GUIManager gui = Singleton<GUIManager>.getInstance();

        // プレハブ生成
        GameObject gameObject = gui.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf010NoLifeWindow", null, "LifeNoContents");
        Transform myTransform = gameObject.transform;

        // 次の回復テキスト
        Transform trNextLife = myTransform.Find("NextLife");
        Transform trNextTime = trNextLife.Find("NextTime");
        this.textTime = trNextTime.GetComponent<UILabel>();

        // 購入ボタン
        buyButton = myTransform.Find("BuyButton").GetComponent<FixImageButton>();

        // ベータ版時は無効
        if (VersionData.IsVersion(VersionData.E_VER.OPEN_BETA))
        {
            buyButton.Enabled = false;
        }


        // ぷりーずメールボタン
        FixImageButton pleaseButton = myTransform.Find("PleaseButton").GetComponent<FixImageButton>();

        // FB ログインしていないとき，申請は disable 
        FacebookManager facebook = Singleton<FacebookManager>.getInstance();
        Configure conf = AccessInstance<Configure>.getComponent();

        // The please button stays usable when the player is logged in to Facebook or Configure's
        // bThroughFBLogin is set; it is disabled only when both are false.
        if (!facebook.isLogin && !conf.bThroughFBLogin)
        {
            pleaseButton.Enabled = false;
        }


        // 残り時間を作る
        setRestTime();

        return gameObject;
    }


    /** @brief   残り時間を作る  */
    void setRestTime() 
    {
        if (textTime != null)
        {
            // rest_times is treated as seconds: 125 gives minute 2 and second 5, shown as "02:05".
            // Minutes are not capped, so 3725 shows "62:05".
            int minute = (int)this.param.userInfo.rest_times / 60;
            int second = (int)this.param.userInfo.rest_times % 60;

            string sTime = minute.ToString("00") + ":" + second.ToString("00");
            textTime.text = sTime;
        }
    }

    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo, string name)
    {
        switch (name)
        {
            // ぷりーず
            case "PleaseButton":
                {
                    InboxHelpWindow.Param infoParam = new InboxHelpWindow.Param();
                    uint fix = ItemConstants.DIST_TYPE_FREE;
                    uint uniq = ItemConstants.ITEM_ID_REQUEST_LIFE_PLUS1;
                    infoParam.nItemId = ItemConstants.makeItemId(fix, uniq);
                    infoParam.nItemType = ItemConstants.ITEM_TYPE_REQUEST_LIFE;
                    winMng.generateWindow(WindowManager.E_WindowType.INBOX_HELP_WINDOW, infoParam, true);
                }
                break;

            // 購入
            case "BuyButton":
                close(EXIT_BY_BUY);
                break;
        }
    }
}
