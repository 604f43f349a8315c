/*
 * Bridges the Prime31 Google billing plugin to IABManager. bindService subscribes the handlers
 * below to GoogleIABManager events and initialises billing with the license key, and each result
 * event is forwarded to a matching static IABManager callback. eState stays NONE until
 * billingSupportedEvent moves it to IDOLING. Every request and setter returns without effect while
 * the state is NONE, so nothing is sent before billing is confirmed or after unbindService. A
 * purchase request allocates a fresh CompleteParam, which the awaiting-verification event fills
 * with the purchase data and signature.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class AndroidIAB : Singleton<AndroidIAB>, ISingleTon
{
    ////////////////////////////////////////////////////////////////////////////////////////////////
    public enum E_State
    {
        /// <summary>
        /// Only NONE and IDOLING are assigned in this class.
        /// </summary>
        NONE,
        IDOLING,
        QUERY_INVENTORY,
        PURCHASE,
        CONSUME,
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    public class CompleteParam
    {
        /// <summary>
        /// purchase is never filled in by this class; purchaseData and signature come from
        /// purchaseCompleteAwaitingVerificationEvent.
        /// </summary>
        public GooglePurchase purchase = null;
        public string purchaseData = null;
        public string signature = null;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    private const string _PUBLIC_KEY = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    ////////////////////////////////////////////////////////////////////////////////////////////////
    private bool            bLog                = false;

    private bool            bAutoVerifySignatures  = false;

    private E_State         eState              = E_State.NONE;

    /// <summary>
    /// Replaced on each reqPurchaseProduct and null until the first one, so the verification event
    /// must not arrive before a purchase request.
    /// </summary>
    private CompleteParam   param               = null;

    private string          sPurchaseData       = null;
    private string          sSignature          = null;

    /// <summary>
    /// Starts true, so ChargeSupport reports support before the plugin has answered; only
    /// billingNotSupportedEvent sets it false.
    /// </summary>
    private bool            bChargeSupport      = true;

    public bool ChargeSupport
    {
        get { return bChargeSupport; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    // private functions
    protected void billingSupportedEvent()
    {
        // Unlocks the request methods, which all refuse to act while the state is NONE.
        eState = E_State.IDOLING;
        bChargeSupport = true;
    }
    protected void billingNotSupportedEvent( string error )
    {
        // eState stays NONE here, so all later requests and setters are ignored.
        bChargeSupport = false;
    }

    protected void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        //discussion:ブリッジの引数指定
        IABManager.onGetListSucceeded(purchases, skus);
    }
    /// <summary>
    /// The error text is not passed on, so IABManager learns only that the query failed.
    /// </summary>
    protected void queryInventoryFailedEvent( string error )
    {
        //discussion:ブリッジの引数指定
        IABManager.onGetListFailed();
    }

    protected void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        param.purchaseData = purchaseData;
        param.signature = signature;
    }
    protected void purchaseSucceededEvent(GooglePurchase purchase)
    {
        //discussion:ブリッジの引数指定
        IABManager.onPurchaseSucceeded(purchase);
    }
    protected void purchaseFailedEvent(string error, int errorcode)
    {
        //discussion:ブリッジの引数指定
        IABManager.onPurchaseFailed();
    }

    protected void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        //discussion:ブリッジの引数指定
        IABManager.onConsumeSucceeded();
    }
    protected void consumePurchaseFailedEvent(string error)
    {
        //discussion:ブリッジの引数指定
        IABManager.onConsumeFailed();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    // interface
    public void bindService()
    {
        // Each call adds another subscription, so pair it with one unbindService. The handlers are
        // attached before init so they are in place for the events init triggers.
        GoogleIABManager.billingSupportedEvent              += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent           += billingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent       += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent          += queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;

        GoogleIABManager.purchaseSucceededEvent             += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent                += purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent      += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent         += consumePurchaseFailedEvent;

        //ライセンスキー
        DebugUtil.LogWarning("IAB License key:" + _PUBLIC_KEY);

        GoogleIAB.init(_PUBLIC_KEY);
    }
    public void unbindService()
    {
        // The plugin is unbound before the handlers are removed. eState goes back to NONE, so
        // requests are refused until billing is reported as supported again.
        GoogleIAB.unbindService();

        GoogleIABManager.billingSupportedEvent              -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent           -= billingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent       -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent          -= queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent  -= purchaseCompleteAwaitingVerificationEvent;

        GoogleIABManager.purchaseSucceededEvent             -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent                -= purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent      -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent         -= consumePurchaseFailedEvent;

        eState = E_State.NONE;
    }

    public void setLogging(bool bEnable)
    {
        // While the state is NONE the call is dropped and bLog keeps its old value, so isLogging
        // reports the last accepted setting.
        if (E_State.NONE == eState) return;
        GoogleIAB.enableLogging(bEnable);
        bLog = bEnable;
    }
    public bool isLogging()
    {
        return bLog;
    }

    public void setAutoVerifySignatures(bool bEnable)
    {
        // Same rule as setLogging: the flag changes only when the plugin call was actually made.
        if (E_State.NONE == eState) return;
        GoogleIAB.setAutoVerifySignatures(bEnable);
        bAutoVerifySignatures = bEnable;
    }
    public bool isAutoVerifySignatures()
    {
        return bAutoVerifySignatures;
    }

    public void reqQueryInventory(string[] skus)
    {
        if (E_State.NONE == eState) return;
        GoogleIAB.queryInventory(skus);
    }

    public void reqPurchaseProduct(string sku)
    {
        if (E_State.NONE == eState) return;
        ///////////////////////////////////////////
        param = null;
        // Discards any verification data left over from an earlier purchase before the new one
        // starts.
        param = new CompleteParam();

        GoogleIAB.purchaseProduct(sku);
    }
    public void reqPurchaseProduct(string sku, string developerPayload)
    {
        if (E_State.NONE == eState) return;
        ///////////////////////////////////////////
        param = null;
        param = new CompleteParam();

        GoogleIAB.purchaseProduct(sku, developerPayload);
    }

    public void reqConsumeProduct(string sku)
    {
        if (E_State.NONE == eState) return;

        GoogleIAB.consumeProduct(sku);
    }

    public void reqConsumeProducts(string[] skus)
    {
        if (E_State.NONE == eState) return;

        GoogleIAB.consumeProducts(skus);
    }
}
