/*
 * Popup for low life. makeContents keeps the DataUserInfo from Param, builds the low-life prefab
 * and caches the next-recovery label and the buy button. It disables buy in the open beta, and
 * disables please when neither the Facebook login nor bThroughFBLogin holds. setRestTime renders
 * rest_times as mm:ss at creation and again on each updateWindow, which also disables buy once
 * life equals max_life. Please opens an InboxHelpWindow for a one-life request and leaves this
 * window open; buy closes it with EXIT_BY_BUY.
 */
using UnityEngine;

/// <summary>
///  ライフが少ない時のウィンドウ
/// </summary>
public class LifeSmallWindow : WindowBase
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
        /// setRestTime and updateWindow read this on every update, so it must stay non-null for the
        /// whole life of the window.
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
                // Disabling is one-way here: if life later drops below max_life, the button does
                // not come back.
                buyButton.Enabled = false;
            }
        }
    }

    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {

        // The caller must pass a LifeSmallWindow.Param; the field is not null-checked before
        // updateWindow and setRestTime use it.
        this.param = param as LifeSmallWindow.Param;

        GUIManager gui = Singleton<GUIManager>.getInstance();

        // プレハブ生成
        GameObject gameObject = gui.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf006LifeSmallWindow", null, "LifeSmallContents");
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
        FacebookManager facebook = Singleton<FacebookManager>.getInstance();
        Configure conf = AccessInstance<Configure>.getComponent();

        // The please button is blocked only when the player is neither logged in to Facebook nor
        // allowed through by bThroughFBLogin.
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
            // The cast happens before the division and the remainder, so 59 shows "00:59", 60
            // shows "01:00" and 754 shows "12:34".
            int minute = (int)this.param.userInfo.rest_times / 60;
            int second = (int)this.param.userInfo.rest_times % 60;

            string sTime = minute.ToString("00") + ":" + second.ToString("00");
            textTime.text = sTime;
        }
    }

    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo,string name)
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
            case "BuyButton" :
                // Closing with EXIT_BY_BUY hands the purchase over to whoever handles this
                // window's close result.
                close(EXIT_BY_BUY);
                break;
        }
    }
}
