using UnityEngine;

/// <summary>
///  ライフがいっぱい時のウィンドウで表示されるウィンドウ
/// </summary>
public class LifeFullWindow : WindowBase
{
    //-----------------------------------------------------
    // オーバーライド関数
    //-----------------------------------------------------
    
    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {
        // Builds the full-life window; only the request-lives button is adjusted here, and the
        // window gets no input parameter.
        GUIManager gui = Singleton<GUIManager>.getInstance();
        
        // プレハブ生成
        GameObject gameObject = gui.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf005LifeFullWindow", null, "LifeFullContents");
        Transform myTransform = gameObject.transform;

        // ぷりーずメールボタン
        FixImageButton pleaseButton = myTransform.Find("PleaseButton").GetComponent<FixImageButton>();


        FacebookManager facebook = Singleton<FacebookManager>.getInstance();
        Configure conf = AccessInstance<Configure>.getComponent();
        // The request button stays usable when logged in to Facebook or when the configuration
        // flag allows skipping that login; it is disabled only when both are false.
        if (!facebook.isLogin && !conf.bThroughFBLogin)
        {
            pleaseButton.Enabled = false;
        }


        return gameObject;
    }

    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo,string name)
    {
        // Button names come from the prefab's object names, so renaming a button in the prefab
        // silently drops its case here.
        switch( name ) 
        {
            // ぷりーずメール
            case "PleaseButton" :
            {
                InboxHelpWindow.Param infoParam = new InboxHelpWindow.Param();
                uint fix = ItemConstants.DIST_TYPE_FREE;
                uint uniq = ItemConstants.ITEM_ID_REQUEST_LIFE_PLUS1;
                // The request window receives an item id built from the DIST_TYPE_FREE and ITEM_ID_REQUEST_LIFE_PLUS1
                // values, paired with the stamina request type; the same pair is used by the low
                // and no-life windows.
                infoParam.nItemId = ItemConstants.makeItemId(fix, uniq);
                infoParam.nItemType = ItemConstants.ITEM_TYPE_REQUEST_LIFE;
                winMng.generateWindow(WindowManager.E_WindowType.INBOX_HELP_WINDOW,infoParam,true);
            }
            break ;
        }
    }

}
