/*
 * Lists RC packs for purchase and hands the chosen pack to the caller as a BuyCheckWindow.Param.
 * afterInitialize fetches the pay item list from the server. Outside the editor, it then queries
 * the store inventory, copies store prices onto matching entries, and reports and consumes one
 * leftover purchase before requesting the stored RC balance. Only a successful balance reply fills
 * the count label, sets bListGetFin (which ends openWait) and builds the scroll list. Choosing an
 * entry fills delverParam and closes with EXIT_BY_BUY, either directly or after a server
 * availability check, and the caller reads the result through getParameter.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

// チャージ画面

public class ChargeWindow : WindowBase
{
	public const int EXIT_BY_BUY  = 1; /**  OK  */

    private bool bListGetFin;
    private BuyCheckWindow.Param delverParam;
    private UILabel coinNumLabel;
    private ScrollListView listView;
    /// <summary>
    /// Filled from the server's pay item list and updated in place with store prices. The same
    /// array is later given to the scroll list.
    /// </summary>
    private DataPayItemList.DataPayItemInfo[] itemDataList;
    private string purchaseId;

	public ChargeWindow()
	{
	}
	
	protected override GameObject makeContents(object param = null)
	{
        GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_CHARGE_WINDOW, null, "Charge");

	    Transform t = Contents.transform;
        
        this.coinNumLabel = t.Find("Remain/Icon/Num").GetComponent<UILabel>();
        this.listView = t.Find("ScrollView").GetComponent<ScrollListView>();
        
        this.listView.OnListBtnClick = this.listBtnClickCallBack;
        
        // Purchase handlers are not assigned here, so the static IABManager slots for them keep
        // whatever another window set.
        IABManager.onGetListSuccess = this.onGetListSuccess;
        IABManager.onGetListFaile   = this.onGetListFaile;
        IABManager.onConsumeSuccess = this.onConsumeSuccess;
        IABManager.onConsumeFaile   = this.onConsumeFaile;
        
		return (Contents);	
	}
    
    protected override void afterInitialize()
    {
        sys.ConnectMnger.reqGetPayItemList(this.getPaymentItemListCallBack);
    }
    
    protected override bool openWait() {
        return (this.bListGetFin);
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
                this.itemDataList = retData.payment_list.ToArray();
                
                // In the editor, no store prices are copied onto the entries, and the balance
                // request follows at once.
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    this.reqGetStoredRC();
                }
                else
                {
                    string [] products = new string[this.itemDataList.Length];
                    for (int i = 0; i < this.itemDataList.Length; ++i)
                    {
                        products[i] = this.itemDataList[i].product_id;
                    }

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
        // Matches store SKUs to list entries by product ID and copies the store's price string.
        // The inner break stops at the first matching entry, and entries with no matching SKU keep
        // their existing sPrice.
        for (int i = 0; i < skus.Count; ++i)
        {
            for (int j = 0; j < itemDataList.Length; ++j)
            {
                if (skus[i].productId == itemDataList[j].product_id)
                {
                    itemDataList[j].sPrice = skus[i].price;
                    break;
                }
            }
        }
        
        int getCount = purchases.Count;

        // Only the first owned purchase is reported and consumed; the other entries in purchases
        // are not handled in this pass.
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
            // These replies are handled like success, so the leftover purchase is consumed with
            // the product ID saved in onGetListSuccess. Any other code shows an error and ends the
            // chain, which leaves openWait false.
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

				// Shows the combined total; for example, 30 free and 120 paid gives x150.
				coinNumLabel.text = "x" + (rcFree + rcPaid);

				bListGetFin = true;

				// The list is built only after the balance arrives, so any store prices copied in
				// onGetListSuccess are already on the entries.
				listView.createListItem<ChargeListItem>(Resource.PFAB_UI_00_CHARGE_LIST_ITEM, this.itemDataList);
			}
			break;
		default:
            sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
			break;
		}

	}
    
    protected void reqCheckFBPurchacable(string productId, int saleFlg)
    {
        sys.ConnectMnger.reqCheckFBPurchacable(productId, saleFlg, this.checkFBPurchacableCallBack);
    }

	// Facebookの購入確認
	protected void checkFBPurchacableCallBack(int nRequestID, object returnObj = null)
	{
		if(nRequestID != (int)ConnectMng.Request.J_REQUEST_CHECK_FB_PAY_AVAIABLE) return;

		DataCheckFBPurchacable data = returnObj as DataCheckFBPurchacable;
        if (data == null)
        {
            DebugUtil.LogError("DataCheckFBPurchacable is null");
            return;
        }
		
		int nResponseCode = data.response_code;
        switch(nResponseCode)
		{
		case ConnectMng.API_CODE_SUCCESS:
		{
			// Closing here leaves delverParam, already filled by listBtnClickCallBack, for the
			// caller to read.
			close(EXIT_BY_BUY);
		}
		break;
		
		default:
            sys.ConnectMnger.showErrorWin(ConnectMng.RESPONSE_CODE_ERROR, nRequestID);
			break;
		}

	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {
		case "BDButton":
			// The breakdown window opens on top of this one; the other two buttons open external
			// pages whose URLs come from settings.
			winMng.generateWindow(WindowManager.E_WindowType.BREAK_DOWN_WINDOW, null, true);
			break;

		case "ActButton":
			Application.OpenURL(KannaSetting.PaymentPageUrl);
			break;

		case "SCTButton":
			Application.OpenURL(KannaSetting.SCTPageUrl);
			break;
		}
	}

	private void listBtnClickCallBack(ListItemBase item, int code)
	{
		ChargeListItem listItem = item as ChargeListItem;

		// Items that are not ChargeListItem are ignored.
		if(listItem != null)
		{
			// DataFBPayItemInfo entries carry a numeric amount, a currency and a URL, and they go
			// through the server availability check before the window closes. All other entries
			// are read as DataPayItemList.DataPayItemInfo.
			if(listItem.Data is DataFBPayItemInfo)
			{
				DataFBPayItemInfo data = listItem.Data as DataFBPayItemInfo;
				{
					// 次のコールバックの時に使うので保存しておく
					this.delverParam = new BuyCheckWindow.Param();
					
					this.delverParam.nAmount 		= data.rc_num;
					this.delverParam.nItemId 		= ItemConstants.ITEM_ID_RC;
					this.delverParam.nItemType	 	= (int)ItemConstants.ITEM_ID_RC;
					this.delverParam.productUrl	    = data.url;
					this.delverParam.nSaleFlg		= data.sale_f;
					this.delverParam.currency		= data.currency;
					this.delverParam.fPrice		    = data.amount;
					this.delverParam.sProductId		= data.product_id;

					this.reqCheckFBPurchacable(data.product_id, data.sale_f);
				}
			}
			else
			{
				DataPayItemList.DataPayItemInfo data = listItem.Data as DataPayItemList.DataPayItemInfo;
				
				// 次のコールバックの時に使うので保存しておく
				this.delverParam = new BuyCheckWindow.Param();
				
				this.delverParam.nAmount 		= data.rc_num;
				this.delverParam.nItemId 		= ItemConstants.ITEM_ID_RC;
				this.delverParam.nItemType	 	= (int)ItemConstants.ITEM_ID_RC;
				this.delverParam.nSaleFlg		= 0;
				// Store packs carry their price in the sPrice string, so fPrice is zeroed and the
				// sale flag is cleared.
				this.delverParam.fPrice		    = 0f;
				this.delverParam.sPrice		    = data.sPrice;
				this.delverParam.sProductId		= data.product_id;
                
                // The editor cannot make a store purchase, so it shows the inventory-failure
                // message and keeps the window open instead of closing.
                if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    MessageWindow.Param param = new MessageWindow.Param(MessageId.GET_INVENTORY_FAILE);
                    Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
                }
                else
                {
                    close(EXIT_BY_BUY);
                }
			}
		}
	}
	
	/// <summary>
	/// Builds num fake entries with product IDs Product0, Product1 and so on, and RC counts of
	/// (i+1)*10; for num 3, the last entry has rc_num 30.
	/// </summary>
	protected DataFBPayItemList createDebugFBPaymentList(int num)
	{
		DataFBPayItemList returnData = new DataFBPayItemList();

		DataFBPayItemInfo itemData = null;	
		List<DataFBPayItemInfo> payList = new List<DataFBPayItemInfo>();	
		
		for (int i = 0; i < num; i++)
		{
			itemData = new DataFBPayItemInfo();
			itemData.product_id = "Product" + i;
			itemData.sale_f = 0;
			itemData.rc_num		= (i + 1) * 10;
			itemData.amount		= 1.0f;
			itemData.currency	= "USD";
			itemData.url		= "http://example.com";
			payList.Add(itemData);
		}

		returnData.response_code = 0;
		returnData.payment_list = payList;
		returnData.sale_f = 0;

		return (returnData);
	}
	
	/// <summary>
	/// Builds a fake store list in which every entry uses the RC item ID as product_id, with rc_num
	/// (i+1)*10 and sPrice (i+1)*100. For example, num 2 gives 10 RC at 100 and 20 RC at 200.
	/// </summary>
	protected DataPayItemList createDebugPaymentList(int num)
	{
		DataPayItemList returnData = new DataPayItemList();
		List<DataPayItemList.DataPayItemInfo> payList = new List<DataPayItemList.DataPayItemInfo>();	
		
		DataPayItemList.DataPayItemInfo itemData = null;	

		for (int i = 0; i < num; i++)
		{
			itemData = new DataPayItemList.DataPayItemInfo();
			itemData.product_id		= ItemConstants.ITEM_ID_RC.ToString();
			itemData.rc_num			= (i + 1) * 10;
			itemData.sPrice		    = ((i + 1) * 100).ToString();
			payList.Add(itemData);
		}
		
		returnData.response_code = 0;
		returnData.payment_list = payList;
		
		return (returnData);
	}

	/// <summary>
	/// Null until a list entry has been selected; each selection replaces it.
	/// </summary>
	public BuyCheckWindow.Param getParameter()
	{
		return (this.delverParam);
	}
}
