/*
 * Offers an in-stage item for RC and, before the window finishes opening, brings the player's
 * stored RC balance up to date. afterInitialize requests the pay item list from the server; for
 * item type 14001 a life check runs first. Outside the editor, the store inventory is then queried
 * for those products, and a leftover owned purchase is reported with reqSetBuyRC and then
 * consumed. Each successful path ends in reqGetStoredRC, whose success fills the current-RC label
 * and sets bGetRC, which openWait returns. The buy button only closes the window with EXIT_BY_BUY;
 * the caller then reads the item, type and RC cost through the getters.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

// ステージ内のアイテム購入

public class BuyItemWindow : WindowBase
{
	public const int EXIT_BY_BUY = 1; /**  OK  */
    public const int EXIT_RESTORE_FAILE = -100;

	private Param param;
    private FixImageButton buyButton;
    private UILabel currentRCLabel;
    private bool bGetRC;
    private string purchaseId;

	public BuyItemWindow()
	{

	}

	// Windowをupdate
	protected override void updateWindow()
	{
        // Runs on every window update. For item type 14001, the buy button is disabled once life
        // equals max_life, and nothing in this class enables it again.
        if (param.dataInfo.item_type_id == 14001 && sys.UserInfo.life == sys.UserInfo.max_life && this.buyButton != null)
        {
            this.buyButton.Enabled = false;
        }
	}

	protected override GameObject makeContents(object param = null)
	{
		// param must be a Param with dataInfo set. Later methods read it without a null check;
		// only getBuyNum and getItemId check for null.
		this.param = param as Param;
        GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_BUY_ITEM_WINDOW, null, "BuyItem");
        
        Transform t = Contents.transform;
        
        UISprite iconSp = t.Find("ItemIcon").GetComponent<UISprite>();
        UILabel itemLabel = t.Find("ItemText").GetComponent<UILabel>();
        UILabel itemExpLabel = t.Find("ItemComment").GetComponent<UILabel>();
        this.currentRCLabel = t.Find("CurrentRC/Text").GetComponent<UILabel>();
        UILabel itemNumLabel = t.Find("BuyButton/Label").GetComponent<UILabel>();
        UILabel ucRcLabel = t.Find("UseRcText").GetComponent<UILabel>();
        this.buyButton = t.Find("BuyButton").GetComponent<FixImageButton>();
        
        uint nItemType = this.param.dataInfo.item_type_id;
        uint nItemId = this.param.dataInfo.item_id;
        
        iconSp.spriteName = ItemData.getStageItemSpriteName(nItemType);
        itemLabel.text = ItemData.getItemName(nItemId);
        itemExpLabel.text = ItemData.getItemExplain((uint)nItemId);
        itemNumLabel.text = this.param.dataInfo.item_num.ToString();
        ucRcLabel.text = this.param.dataInfo.rc_value.ToString() + " RC";
        
        // Only the list and consume handlers are assigned here. The purchase handlers keep
        // whatever another window last set.
        IABManager.onGetListSuccess = this.onGetListSuccess;
        IABManager.onGetListFaile   = this.onGetListFaile;
        IABManager.onConsumeSuccess = this.onConsumeSuccess;
        IABManager.onConsumeFaile   = this.onConsumeFaile;

		return (Contents);
	}
    
    protected override void afterInitialize()
    {
        // For item type 14001, the life check's success callback is what requests the pay item
        // list, so both branches lead into the same chain.
        if (this.param.dataInfo.item_type_id == 14001)
        {
            this.reqCheckLife();
        }
        else
        {
            sys.ConnectMnger.reqGetPayItemList(this.getPaymentItemListCallBack);
        }
    }
    
    protected override bool openWait() {
        // Stays false until getStoredRCCallBack succeeds; on an error reply anywhere in the chain
        // it is never set.
        return (this.bGetRC);
    }
    
    protected void getPaymentItemListCallBack(int nRequestID, object returnObj = null)
	{
		if(nRequestID != (int)ConnectMng.Request.J_REQUEST_GET_PAY_ITEM_LIST) return;
        DataPayItemList retData = returnObj as DataPayItemList;
        if (retData == null)
        {
            DebugUtil.LogError("DataPayItemList is null");
            return;
        }
		
		int nResponseCode = retData.response_code;
        switch(nResponseCode)
		{
		case ConnectMng.API_CODE_SUCCESS:
            {
                // Only the product IDs are kept; this window does not store the list itself.
                DataPayItemList.DataPayItemInfo[] list = retData.payment_list.ToArray();
                
                string [] products = new string[list.Length];
                for (int i = 0; i < list.Length; ++i)
                {
                    products[i] = list[i].product_id;
                }
                // In the Windows or macOS editor, the store inventory query is skipped and the
                // balance is requested directly.
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    this.reqGetStoredRC();
                }
                else
                {
                    IABManager.reqQueryInventory(products);
                }
            }
			break;
		default:
            sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
			break;
		}

	}
    
    protected void onGetListSuccess(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        int getCount = purchases.Count;

        // Only the first owned purchase is handled. After it is consumed, onConsumeSuccess goes
        // straight to the balance request, so any further owned purchases are not reported in this
        // pass, and skus is not used.
        if (0 < getCount)
        {
            this.purchaseId = purchases[0].productId;
            sys.ConnectMnger.reqSetBuyRC(purchases[0].originalJson, purchases[0].signature, string.Empty, 0, 0, this._checkPurchaceResult);
        }
        else
        {
            this.reqGetStoredRC();
        }
    }
    
    protected void onGetListFaile()
    {
        MessageWindow.Param param = new MessageWindow.Param(MessageId.GET_INVENTORY_FAILE);
        Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
    }

	// 通信の戻り値を取る
	protected void _checkPurchaceResult(int nRequestID, object returnObj = null)
	{
		if(nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_BUY_RC) return;
		
		DataSetBuyRC data = returnObj as DataSetBuyRC;
        if (data == null)
        {
            DebugUtil.LogError("DataSetBuyRC is null");
            return;
        }

        int nResponseCode = data.response_code;
        switch (nResponseCode)
        {
            case ConnectMng.API_CODE_SUCCESS:
            // Not-enough-coin and pending replies are treated like success: the product is still
            // consumed, using the ID saved in onGetListSuccess.
            case ConnectMng.API_CODE_NOT_ENOUGH_COIN:
            case ConnectMng.API_CODE_PENDING:
                IABManager.reqConsumeProduct(this.purchaseId);
                break;

            default:
                sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
                break;
        }
	}
    
    protected void onConsumeSuccess()
    {
        this.reqGetStoredRC();
    }
    
    protected void onConsumeFaile()
    {
        MessageWindow.Param param = new MessageWindow.Param(MessageId.BUY_RC_CONFIRM_FAILE);
        Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
    }
	
	protected void reqGetStoredRC()
	{
		sys.ConnectMnger.reqGetStoredRC(this.getStoredRCCallBack);
	}
    
    protected void reqCheckLife()
    {
        sys.ConnectMnger.reqCheckLife(this.checkLifeCallBack);
    }
	
	// 通信の戻り値を取る
	protected void getStoredRCCallBack(int nRequestID, object returnObj = null)
	{
		if(nRequestID != (int)ConnectMng.Request.J_REQUEST_GET_STORED_RC) return;
		
		DataGetStoredRC data = returnObj as DataGetStoredRC;
        if (data == null)
        {
            DebugUtil.LogError("DataGetStoredRC is null");
            return;
        }

		int nResponseCode = data.response_code;
        switch(nResponseCode)
		{
		case ConnectMng.API_CODE_SUCCESS:
			{
				uint rcFree = sys.UserInfo.storedFreeRcValue;
                uint rcPaid = sys.UserInfo.storedPaidRcValue;
                // The shown balance is free plus paid as uint; for example, 30 free and 120 paid
                // shows 150.
                uint rcNum = rcFree + rcPaid;
                
                if (this.currentRCLabel != null)
                {
                    currentRCLabel.text = rcNum.ToString();
                }
                // This is the only place bGetRC becomes true, so it is the point where openWait
                // stops holding the window.
                this.bGetRC = true;
            }
			break;
		default:
            sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
			break;
		}

	}
    
    // 通信の戻り値を取る
    protected void checkLifeCallBack(int nRequestID, object returnObj = null)
    {
        if(nRequestID != (int)ConnectMng.Request.J_REQUEST_CHECK_LIFE) return;
        
        DataCheckLife data = returnObj as DataCheckLife;
        if (data == null)
        {
            DebugUtil.LogError("DataCheckLife is null");
            return;
        }

        int nResponseCode = data.response_code;
        switch(nResponseCode)
        {
        case ConnectMng.API_CODE_SUCCESS:
            sys.ConnectMnger.reqGetPayItemList(this.getPaymentItemListCallBack);
            break;
        default:
            sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
            break;
        }
    }

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
        switch (name) {
		case "BuyButton":
			close(EXIT_BY_BUY);
			break;
		}
	}
	
	public int getItemType()
	{
		// Returns the client-side item ID from the Param, not the server's item_type_id.
		return (param.nClientItemId);
	}
	
	public uint getBuyNum()
	{
		if(param == null)
		{
			return 0;
		}
		// Returns the RC cost of one purchase, or 0 when no Param was given.
		return param.dataInfo.rc_value;
	}

	public uint getItemId()
	{
		if(param == null)
		{
			return 0;
		}

		return param.dataInfo.item_id;
	}

    public class Param
    {
        public DataGetItemList.DataStoreItemInfo dataInfo;
        public int nClientItemId;
    }
}
