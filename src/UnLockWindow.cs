/*
 * Offers three ways to unlock a stage: enough stars, enough helping friends, or paying from the RC
 * balance through a confirm window. makeContents stores Param, registers onCloseWindow, and sets
 * each button's label and enabled state from the star and helper counts, the version and the
 * Facebook login. Star and friend clicks send reqSetUnlock straight away. The rainbow path opens
 * CheckPayWindow; closing it with OK makes onCloseWindow order the item, and a successful order in
 * setOrderItemReturnCallBack then requests the unlock. A successful unlock response closes the
 * window with EXIT_BY_UNLOCK.
 */
using UnityEngine;



/// <summary>
///  ステージアンロック
/// </summary>
public class UnLockWindow : WindowBase
{
    /** @brief  開放しますか */
    public const int EXIT_BY_UNLOCK = 2;

    /** @brief  アンロックに必要なフレンド人数 */
    const int NEED_HELP_USER_NUM = 3;


    /** @brief  入力パラメータ  */
    Param param;
    /** @brief  フレンド数 */
    UILabel textFriendNum;

    // 入力パラメータ
    public class Param
    {
        public uint nNeedRc; // 必要
        /// <summary>
        /// Read as the number of stars required; the star label shows nStageStarNum over this
        /// value.
        /// </summary>
        public int nNeedStar; // 現在星数
        /// <summary>
        /// Read as the number of stars the player has now, and compared against nNeedStar.
        /// </summary>
        public int nStageStarNum; // ステージ長
        public uint nItemId; // item_id;
        /// <summary>
        /// Counts the friends who have helped; NEED_HELP_USER_NUM of them allow a friend unlock.
        /// </summary>
        public int nHelpUser;
        /// <summary>
        /// Used only to build the unlock request id that is sent through the inbox help window.
        /// </summary>
        public int nLevelId;
    }


    //------------------------------------
    // オーバーライド関数
    //------------------------------------
    

    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {
        this.param = param as UnLockWindow.Param;

        // onCloseWindow stays registered until finalize and reacts to closes of CheckPayWindow,
        // MessageWindow and InboxHelpWindow.
        winMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseWindow));
        GameObject gameObject = guiMng.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf004UnLockWindow", null, "UnLockWin");

        Transform myTransform = gameObject.transform;


        int needStar = this.param.nNeedStar;
        int justStar = this.param.nStageStarNum;
        
        // 友達を見るボタン
        Transform btnFriend = myTransform.Find("FriendButton");
        
        // レインボーボタン
        Transform btnRainbow = myTransform.Find("RainbowButton");

        // 獲得星ボタン
        Transform btnStar = myTransform.Find("StarButton");

        if (VersionData.IsVersion(VersionData.E_VER.OPEN_BETA))
        {
            FixImageButton fix = btnRainbow.GetComponent<FixImageButton>();
            fix.Enabled = false;
        }


        // 友達数
        Transform trFriendNum = btnFriend.Find("FriendLabel");
        textFriendNum = trFriendNum.GetComponent<UILabel>();
        // Shows helpers over the requirement, for example "2/3".
        textFriendNum.text = this.param.nHelpUser.ToString() + "/" + NEED_HELP_USER_NUM.ToString();

        // トゲ数
        Transform trStar = btnStar.Find("StarLabel");
        UILabel labelStar = trStar.GetComponent<UILabel>();
        // Shows current stars over required stars: 12 owned and 15 needed gives "12/15", which
        // also disables the star button below.
        labelStar.text = justStar.ToString() + "/" + needStar.ToString();


        // 星か友達が足りている場合はレインボーボタンを押せない
        if ((justStar >= needStar) || (this.param.nHelpUser >= NEED_HELP_USER_NUM))
        {
            FixImageButton fixButton = btnRainbow.GetComponent<FixImageButton>();
            fixButton.Enabled = false;
        }

        // 星がたりない場合はボタンを押せない
        if (justStar < needStar)
        {
            FixImageButton fixButton = btnStar.GetComponent<FixImageButton>();
            fixButton.Enabled = false;
        }

        // FB未ログインならば、友達を見るボタンが押せない
        FacebookManager facebook = Singleton<FacebookManager>.getInstance();
        // When the player is not logged in, both the friend button and its count label are
        // disabled.
        if (!facebook.isLogin){
            FixImageButton fixButton = btnFriend.GetComponent<FixImageButton>();
            fixButton.Enabled = false;
            textFriendNum.enabled = false;
        }
        

        return gameObject;

    }
    

    //============================================
    /** @brief  解放時  */
    //============================================
    protected override void finalize()
    {
        // Removes the close callbacks added on this window, so they stop firing once it is gone.
        winMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseWindow));
        winMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseFacebookAutorize));
    }
    
    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo,string name)
    {
        switch( name ) 
        {
            // こんなの出た友達
            case "FriendButton" :
                // With enough helpers the click requests the unlock with reason 2; otherwise it
                // opens an inbox help window that asks friends to help with this level's unlock.
                if (param.nHelpUser >= NEED_HELP_USER_NUM)
                {
                    reqSetUnlock(2);
                }
                else
                {
                    InboxHelpWindow.Param infoParam = new InboxHelpWindow.Param();
                    infoParam.nItemId = ItemConstants.makeUnlockReqId(this.param.nLevelId);
                    infoParam.nItemType = ItemConstants.ITEM_TYPE_REQUEST_UNLOCK;
                    winMng.generateWindow(WindowManager.E_WindowType.INBOX_HELP_WINDOW, infoParam, true);
                }
                break;


            // レインボー
            case "RainbowButton" :
                {
                    // Only the price and the item id go to the confirm window. The order itself is
                    // sent from onCloseWindow after that window closes with OK.
                    CheckPayWindow.Param infoParam = new CheckPayWindow.Param();
                    infoParam.nNeedRc = param.nNeedRc;
                    infoParam.nItemId = param.nItemId;
                    winMng.generateWindow(WindowManager.E_WindowType.CHECK_PAY_WINDOW,infoParam,true);
                }
                break;


            // 星
            case "StarButton" :
                // Sends the unlock request with reason 1; setUnlockReturnCallBack handles the
                // server's reply.
                reqSetUnlock(1);
                break;
        }
    }

    // 閉じた時のコールバック処理
    protected void onCloseWindow(WindowBase window,WindowBase.CloseResult result)
    {
        System.Type type = window.GetType();
        int code = result.code; 

        if (type == typeof(CheckPayWindow))
        {
            if (code == CheckPayWindow.EXIT_BY_OK)
            {
                // The balance is free plus paid: free 3 and paid 5 give 8, which covers a price of
                // 6, so the order is sent.
                uint nowRc = this.sys.UserInfo.storedFreeRcValue + this.sys.UserInfo.storedPaidRcValue;

                // 必要なメダル枚数は足りているか
                if ( nowRc >= param.nNeedRc)
                {
                    reqSetOrderItem(param.nItemId);
                }
                else
                {
                    // 充電サポートが有効かどうかチェック
                    if (IABManager.ChargeSupport == false) {
                        MessageWindow.Param messageParam = new MessageWindow.Param(MessageData.E_MSG.IT_WILL_BE_READY_SOON);
                        winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, messageParam, true);
                    } else {
                        winMng.generateWindow(WindowManager.E_WindowType.CHARGE_WINDOW, null, true);
                    }
                }
            }
        }

        else if (type == typeof(MessageWindow))
        {
            MessageWindow.Result messageResult = result as MessageWindow.Result;
            // If a Facebook authorization message is closed through its login-again button, this
            // window closes with OK.
            if (messageResult.sendParam.nMsgId == (int)MessageData.E_MSG.FB_NOT_ENOUGH_PERMISSION || 
                messageResult.sendParam.nMsgId == (int)MessageData.E_MSG.FB_NEEDS_AUTHORIZE)
            {
                if (result.code == MessageWindow.Result.RESULT_CODE.FB_AGAIN_LOGIN)
                {
                    close(WindowBase.CloseResult.RESULT_CODE.OK);
                }
            }
        }

        else if (type == typeof(InboxHelpWindow))
        {
            // 友達数を更新する
            textFriendNum.text = param.nHelpUser.ToString() + "/" + NEED_HELP_USER_NUM.ToString();
            // Turns the count label back on after the inbox help window closes.
            textFriendNum.enabled = true;
        }
    }

    /** @brief  商品購入をリクエスト  */
    protected void reqSetOrderItem(uint itemId) {
        // Orders a single unit; the reply arrives in setOrderItemReturnCallBack.
        this.sys.ConnectMnger.reqSetOrderItem(param.nItemId, 1, setOrderItemReturnCallBack);
    }

    /** @brief  商品購入をリクエスト戻り  */
    protected void setOrderItemReturnCallBack(int nRequestID, System.Object returnObj = null)
    {
        // Replies are matched by request id; a reply for any other request is ignored, as is one
        // without DataSetOrderItem data.
        if (nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_ORDER_ITEM)
        {
            return;
        }

        //エラー情報のチェック
        DataSetOrderItem rtnDataInfo = returnObj as DataSetOrderItem;
        if (rtnDataInfo == null) 
        {
            return;
        }

        int errorCode = (int)rtnDataInfo.response_code;

        if (errorCode == ConnectMng.API_CODE_SUCCESS)
        {
            // 装飾情報
            if (SystemInstance.NO_CONNECT_MODE == 1)
            {
                // ノンフリー消費＋フリー消費とする
                if (this.sys.UserInfo.storedFreeRcValue < param.nNeedRc)
                {
                    uint need = param.nNeedRc - this.sys.UserInfo.storedFreeRcValue;
                    this.sys.UserInfo.storedPaidRcValue -= need;
                    this.sys.UserInfo.storedFreeRcValue = 0;
                }
                else
                {
                    this.sys.UserInfo.storedFreeRcValue -= param.nNeedRc;
                }
            }

            // A successful order leads straight into the unlock request with the pay reason, so
            // the window closes only after both calls succeed.
            reqSetUnlock((int)ConnectMng.UnlockReasen.UNLOCK_REASON_PAY);
        }
        else if (errorCode == MessageData.getErroCode((int)MessageData.E_MSG.ERR_SHORT_RAINBOW))
        {
            // 虹のかけらが足りない
            winMng.generateWindow(WindowManager.E_WindowType.CHARGE_WINDOW,null, true);
        }
        else if (errorCode == MessageData.getErroCode((int)MessageData.E_MSG.ERR_ITEM_SOLD_LIMIT))
        {
            // 購入制限
            this.sys.ConnectMnger.showErrorWin((int)MessageData.E_MSG.ERR_ITEM_SOLD_LIMIT, nRequestID);
        }
        else
        {
            // エラー
            this.sys.ConnectMnger.showErrorWin((int)MessageData.E_MSG.ERR_FAILURE, nRequestID);
        }
    }


    /** @brief  アンロックをリクエストリクエスト  */
    protected void reqSetUnlock(int reason) {
        // Requests the unlock for the user's current level from UserInfo, with the reason given by
        // the caller.
        this.sys.ConnectMnger.reqSetUnlock(sys.UserInfo.userLevel, reason, setUnlockReturnCallBack);
    }

    // アンロックを解除リクエスト
    protected void setUnlockReturnCallBack(int nRequestID, System.Object returnObj = null)
    {
        // Replies for other requests are ignored. A missing DataSetUnlock is logged and dropped,
        // and the window stays open.
        if (nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_UNLOCK)
        {
            return;
        }
        DataSetUnlock rtnDataInfo = returnObj as DataSetUnlock;
        if (rtnDataInfo == null) 
        {
            DebugUtil.LogError("DataSetUnlock is null");
            return;
        }
        int errorCode = (int)rtnDataInfo.response_code;

        // Only a success closes the window. Every error code opens an error window through
        // ConnectMng, and the unlock window stays up for another try.
        if (errorCode == ConnectMng.API_CODE_SUCCESS)
        {
            // 成功時は閉じる
            close(UnLockWindow.EXIT_BY_UNLOCK);
        }
        // 必要な友達の人数が足りない
        else if (errorCode == MessageData.getErroCode((int)MessageData.E_MSG.ERR_SHORT_HELP))
        {
            sys.ConnectMnger.showErrorWin((int)MessageData.E_MSG.ERR_SHORT_HELP, nRequestID);
        }
        // 星が足りない
        else if (errorCode == MessageData.getErroCode((int)MessageData.E_MSG.ERR_SHORT_STAR))
        {
            sys.ConnectMnger.showErrorWin((int)MessageData.E_MSG.ERR_SHORT_STAR, nRequestID);
        }
        else
        {
            // エラー
            sys.ConnectMnger.showErrorWin((int)MessageData.E_MSG.ERR_FAILURE, nRequestID);
        }
    }
    
    
    // エラーウィンドウ作成
    void showErrorWin(int nMessageId, int nRequestId = -1)
    {
        MessageWindow.Param msgParam = new MessageWindow.Param(nMessageId);
        msgParam.nRequestId = nRequestId;
        this.winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, msgParam, true);

        // Facebook 認証に関するエラーの場合、FB 再認証ボタンを押して新たな AccessToken を取得
        // できた場合のみアンロックを実行
        if (nMessageId == (int)MessageData.E_MSG.FB_NEEDS_AUTHORIZE ||
            nMessageId == (int)MessageData.E_MSG.FB_NOT_ENOUGH_PERMISSION)
        {
            winMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseFacebookAutorize));
        }
    }

    // 閉じた時のコールバック処理
    protected void onCloseFacebookAutorize(WindowBase window,WindowBase.CloseResult result)
    {
        System.Type type = window.GetType();

        if (type == typeof(MessageWindow))
        {
            MessageWindow.Result messageResult = result as MessageWindow.Result;
            if (messageResult.sendParam.nMsgId == (int)MessageData.E_MSG.FB_NOT_ENOUGH_PERMISSION || 
                messageResult.sendParam.nMsgId == (int)MessageData.E_MSG.FB_NEEDS_AUTHORIZE)
            {
                if (result.code == MessageWindow.Result.RESULT_CODE.FB_AGAIN_LOGIN)
                {
                    close(WindowBase.CloseResult.RESULT_CODE.OK);
                }
            }
        }
    }

}
