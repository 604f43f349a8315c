/*
 * Asks the player to confirm a purchase described by a Param, and for RC runs the in-app billing
 * flow before closing. makeContents stores the Param and points the static IABManager callbacks at
 * this window. OK either closes at once with a Result carrying the Param or, for the RC item type,
 * asks the store for the purchase. A successful store purchase goes to the server through
 * reqSetBuyRC, and a success reply leads to consuming the product. A consume success closes with
 * EXIT_BY_OK; other outcomes close with cancel, pending or no codes, or raise a message window.
 */
using UnityEngine;
using Prime31;

// アイテム購入の前の確認する画面

public class BuyCheckWindow : WindowBase
{
    public enum eBuyCheckState : int
    {
        NORMAL = 0,
        CLOSE,
        OK,
    }
    
    public enum E_BuyType : int
    {
        RC = 0,
        ITEM,
    }


    public const int EXIT_BY_NO         = 1; /**  NO  */
	public const int EXIT_BY_OK         = 2; /**  OK  */
	public const int EXIT_BY_CANCEL     = 3; /**  CANCEL  */
    public const int EXIT_BY_PENDING     = 4; /**  PENDING  */
    
    public const int _BUY_CONNECT_CODE_SUCCESS      = 0; //ベンダー通信成功、DBの更新
    public const int _BUY_CONNECT_CODE_DEBUG        = 1; //デバッグ用.通信再度接続する
    public const int _BUY_CONNECT_CODE_CANCEL       = 1383010; //DB互換、時間内にAPI通信失敗の場合、Google側にトランザクション値キャンセル用.DBを変更しない

    public Param param;
    public string sProductId;

    public int nBuyCheckState { get; set; }

	public BuyCheckWindow()
	{
		_init();
	}
	
	void _init()
	{
		nBuyCheckState = (int)eBuyCheckState.NORMAL;
	}
    
    protected void onPurchaseSuccess(GooglePurchase purchase)
    {
        DebugUtil.Log("IAB Purchase success : \n" + purchase.originalJson + "\n" + purchase.signature);
        
        sProductId = purchase.productId;

        // The store's receipt JSON and signature are passed on to the server. sProductId is kept
        // so that the later consume call targets the same product.
        sys.ConnectMnger.reqSetBuyRC(purchase.originalJson, purchase.signature, string.Empty, 0, 0, this._checkPurchaceResult);
    }
    
    protected void onPurchaseFaile()
    {
        DebugUtil.Log("IAB Purchase faile");
        close(EXIT_BY_CANCEL);
    }

	// 通信の戻り値を取る
	protected void _checkPurchaceResult(int nRequestID, object returnObj = null)
	{
		// Only the reply to the reqSetBuyRC request is handled; any other request ID returns
		// without effect.
		if(nRequestID != (int)ConnectMng.Request.J_REQUEST_SET_BUY_RC) return;
		
		DataSetBuyRC data = returnObj as DataSetBuyRC;
        if (data == null)
        {
            DebugUtil.LogError("DataSetBuyRC is null");
            return;
        }

        int nResponseCode = data.response_code;
        // The purchase is consumed only on server success. A pending reply closes with
        // EXIT_BY_PENDING, and any other code closes with EXIT_BY_NO without consuming.
        switch (nResponseCode)
        {
            case ConnectMng.API_CODE_SUCCESS:
                IABManager.reqConsumeProduct(this.sProductId);
                break;

            case ConnectMng.API_CODE_PENDING:
                close(EXIT_BY_PENDING);
                break;

            default:
                close(EXIT_BY_NO);
                break;
        }
	}

    protected void onConsumeSuccess()
    {
        DebugUtil.Log("IAB Consume success");
        close(new Result(EXIT_BY_OK, param));
    }
    
    protected void onConsumeFaile()
    {
        DebugUtil.Log("IAB Consume faile");
        // The window stays open on this path; only a message window is raised on top.
        MessageWindow.Param param = new MessageWindow.Param(MessageId.BUY_RC_CONFIRM_FAILE);
        Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
    }

	protected override GameObject makeContents(object param = null)
	{
        if (param == null)
        {
            DebugUtil.LogWarning("make -BuyCheckWindow- param null !!");
        }
        this.param = param as Param;
        
        // IABManager holds one static handler per event, so the window built last receives the
        // billing callbacks. These assignments must be made before OK can start a purchase.
        IABManager.onPurchaseSuccess    = this.onPurchaseSuccess;
        IABManager.onPurchaseFaile      = this.onPurchaseFaile;
        IABManager.onConsumeSuccess     = this.onConsumeSuccess;
        IABManager.onConsumeFaile       = this.onConsumeFaile;
        
        GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_BUY_CHECK_WINDOW, null, "Check");
        
        return Contents;
	}
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {
        case "OkButton":
            {
                // This requires a Param to have been passed to makeContents. Items other than RC
                // close straight away with the Param in the Result, and the purchase itself is
                // left to whoever handles the close.
                if (param.nItemType == ItemConstants.ITEM_ID_RC)
                {
                    IABManager.reqPurchaseProduct(this.param.sProductId);
                }
                else
                {
                    close(new Result(EXIT_BY_OK, param));
                }
            }
			break;
		
		case "NoButton":
            close(EXIT_BY_NO);
			break;
		}
	}
	
	public void initState()
	{
		nBuyCheckState = (int)BuyCheckWindow.eBuyCheckState.NORMAL;
	}
    
    /// <summary>
    /// Close result that carries the purchase Param back to the window's owner together with the
    /// exit code.
    /// </summary>
    public class Result : WindowBase.CloseResult
    {
        public Param sendParam;
        
        public Result(int code, Param param)
        {
            this.code = code;
            this.sendParam = param;
        }        
    }
    
    public class Param
    {
        public int nItemType;
        public int nAmount;
        public uint nItemId;
        public string sProductId;
        public float fPrice;
        public string sPrice;
        public string currency;
        public int nSaleFlg;
        public string productUrl;
    }

	public class DataList
	{
		public long payment_id;
		public string amount;
		public string currency;
		public string quantity;
		public string status;
		public string signed_request;
		public int error_code;
		public string error_message;

		/// <summary>
		/// Builds a dump of every field, one "name : value" pair per line, for logging.
		/// </summary>
		public string toString()
		{
			return	"payment_id : " + payment_id + "\n" + 
					"amount : " + amount + "\n" + 
					"currency : " + currency + "\n" + 
					"quantity : " + quantity + "\n" + 
					"status : " + status + "\n" + 
					"signed_request : " + signed_request + "\n" + 
					"error_code : " + error_code + "\n" + 
					"error_message : " + error_message;
		}
	}
}
