/*
 * Shows the stage-clear result and offers a Facebook post of it through the ShareWindow base.
 * makeContents reads the level number and star count from Param, fills the title and star labels,
 * and hides the share button when the player is not logged in. buttonClickNotify closes the window
 * on OK, or checks the access token before posting. A successful post reaches onSuccessShareAPI,
 * which closes the window with an OK result.
 */
using UnityEngine;

/// <summary>
///  ステージクリアウィンドウ
/// </summary>
public class StageClearWindow : ShareWindow
{
    /** @brief  OKを押した時 */
    public const int EXIT_BY_OK = 1;
    

    /** @brief  入力パラメータ  */
    Param param;


    // 入力パラメータ
    public class Param
    {
        public int nStageStarNum; // 星の数
        public int nLevelNum; // レベル
    }

    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {
        // The share callback needs param later, when the token check finishes, to read nLevelNum
        // and nStageStarNum again.
        this.param = param as StageClearWindow.Param;

        GUIManager gui = Singleton<GUIManager>.getInstance();

        // プレハブ生成
        GameObject go = gui.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf002ClearWindow", null, "StageClearWin");

        int nLevelNum = this.param.nLevelNum;
        int nStageStarNum = this.param.nStageStarNum;

        Transform tr = go.transform;

        // 「クリア！」
        Transform  goTitle =  tr.Find("TextTitle");
        UILabel labelTitle = goTitle.GetComponent<UILabel>();
        // Integer division puts fifteen levels in each stage: level 31 gives stage 2, and level 14
        // gives stage 0.
        int nStageNum = nLevelNum / 15;
        labelTitle.text = MessageData.getMessageWithFormat(500, 18, nStageNum);

        // 星の数
        Transform  subGo1 =  tr.Find("TextStarNum");
        UILabel textObj1 = subGo1.GetComponent<UILabel>();
        // The label reads, for example, "x 3" for three stars.
        textObj1.text = "x "+ nStageStarNum.ToString();

        // シェアボタン
        // fb 未ログイン時はシェアボタンを出さない
        if (!fbMng.isLogin)
        {
            GameObject btnObj = tr.Find("ShareButton").gameObject;
            btnObj.SetActive(false);


            // ボタンを中心に寄せる
            GameObject norikoButton = tr.Find("OkButton").gameObject;
            Vector3 pos = norikoButton.transform.localPosition;
            pos.x = 0f;
            norikoButton.transform.localPosition = pos;
        }
        
        return go;
    }


    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo,string name)
    {
        switch( name ) 
        {
            // OKボタン
            case "OkButton" :
                close(EXIT_BY_OK);
                break;


            // シェアボタン
            case "ShareButton" :
            {
                FacebookManager fb = Singleton<FacebookManager>.getInstance();
                // The post is made only inside this callback, after the token check. A refused
                // token logs the user out and shows a message window instead.
                fb.validateAccessToken((bool grant) => {
                    if (!grant)
                    {
                        // 認証が必要
                        Singleton<FacebookManager>.getInstance().logoutFB();
                        MessageWindow.Param msgParam = new MessageWindow.Param(48);
                        Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, msgParam, true);
                    }
                    else
                    {
                        // fb 投稿
                        FBShareData.Data dt = FBShareData.getData(SHARE_ID_STAGE_CLEAR);
                        // Without share data for SHARE_ID_STAGE_CLEAR, an error is logged and
                        // nothing is posted, so the window stays open.
                        if (dt == null)
                        {
                            DebugUtil.LogError("No ShareData");
                            return;
                        }
                        int nStageNum = param.nLevelNum / 15;
                        int nStageStarNum = param.nStageStarNum;
                        // The description format gets the stage number first and the star count
                        // second, using the same division by fifteen as the title.
                        string desc = dt.getDescriptionWithFormat(new object[]{ nStageNum, nStageStarNum });
                        sendFBFeedRequest(dt, string.Empty, desc);
                    }
                });            
            }
            break;
        }
    }

    //===========================================
    /** @brief  fb 投稿完了
     */
    //===========================================
    protected override void onSuccessShareAPI()
    {        
        // 結果回収時データは返さない
        close(WindowBase.CloseResult.RESULT_CODE.OK);
    }
    
    
}
