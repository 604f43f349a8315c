/*
 * Wraps the Android in-app billing singleton in static calls for querying inventory, purchasing
 * and consuming products. setup must run first, since it stores the loading overlay that every
 * request shows. bindService must follow, since requests go out only once it has set the
 * AndroidIAB reference. Each request shows the overlay; the matching on-callback hides it and then
 * invokes whichever delegate is registered for that outcome. unbindService returns the class to
 * its unbound state so bindService can run again.
 */
using UnityEngine;
using System.Collections.Generic;

public class IABManager : Singleton<IABManager>,ISingleTon
{
    #region custom type
    public enum E_State
    {
        NONE,
        IDOLING,
        QUERY_INVENTORY,
        PURCHASE,
        CONSUME,
    }
    public delegate void OnGetListSucceededDelegate(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus);
    public delegate void OnGetListFailedDelegate();
    public delegate void OnPurchaseSucceededDelegate(Prime31.GooglePurchase purchase);
    public delegate void OnPurchaseFailedDelegate();
    public delegate void OnConsumeSucceededDelegate();
    public delegate void OnConsumeFailedDelegate();
    #endregion

    #region defined
    private const int _PURCHASE_QUANTITY = 1;
    #endregion

    #region public static member
    /// <summary>
    /// Each property reads and writes the matching public field below, so assigning either form
    /// registers the same handler.
    /// </summary>
    public static OnPurchaseSucceededDelegate OnPurchaseSucceeded
    {
        get { return onPurchaseSuccess; }
        set { onPurchaseSuccess = value; }
    }

    public static OnPurchaseFailedDelegate OnPurchaseFailed
    {
        get { return onPurchaseFaile; }
        set { onPurchaseFaile = value; }
    }

    public static OnConsumeSucceededDelegate OnConsumeSucceeded
    {
        get { return onConsumeSuccess; }
        set { onConsumeSuccess = value; }
    }

    public static OnConsumeFailedDelegate OnConsumeFailed
    {
        get { return onConsumeFaile; }
        set { onConsumeFaile = value; }
    }

    public static OnGetListSucceededDelegate OnGetListSucceeded
    {
        get { return onGetListSuccess; }
        set { onGetListSuccess = value; }
    }

    public static OnGetListFailedDelegate OnGetListFailed
    {
        get { return onGetListFaile; }
        set { onGetListFaile = value; }
    }

    /// <summary>
    /// Read from the AndroidIAB singleton directly rather than from the cached androidIAB field.
    /// </summary>
    public static bool ChargeSupport
    {
        get { return Singleton<AndroidIAB>.getInstance().ChargeSupport; }
    }

    public static OnGetListSucceededDelegate onGetListSuccess = null;
    public static OnGetListFailedDelegate onGetListFaile = null;
    public static OnPurchaseSucceededDelegate onPurchaseSuccess = null;
    public static OnPurchaseFailedDelegate onPurchaseFaile = null;
    public static OnConsumeSucceededDelegate onConsumeSuccess = null;
    public static OnConsumeFailedDelegate onConsumeFaile = null;
    #endregion

    #region private static member
    /// <summary>
    /// bindService proceeds only from NONE and moves to IDOLING; unbindService moves back to NONE.
    /// </summary>
    private static E_State eState = E_State.NONE;
    /// <summary>
    /// Loading overlay stored by setup; every request and callback uses it.
    /// </summary>
    private static LoadObject loadObj = null;

    private static AndroidIAB androidIAB = null;
    #endregion


    #region public static method
    public static void setup()
    {
        eState = E_State.NONE;
        loadObj = Singleton<LoadObject>.getInstance();
        // These two calls forward only when androidIAB is already set, which bindService does;
        // setup does not set it.
        setLogging(false);
        setAutoVerifySignatures(true);
    }

    public static void bindService()
    {
        // Repeat calls while bound are ignored; a new bind happens only before the first bind or
        // after unbindService.
        if (eState != E_State.NONE)
        {
            return;
        }
        eState = E_State.IDOLING;

        if (androidIAB == null)
        {
            androidIAB = Singleton<AndroidIAB>.getInstance();
        }
        androidIAB.bindService();
    }

    public static void unbindService()
    {
        eState = E_State.NONE;
        loadObj = null;
        androidIAB.unbindService();
        androidIAB = null;
        // List and consume handlers are cleared here, while the purchase handlers keep whatever
        // was registered.
        onConsumeSuccess = null;
        onConsumeFaile = null;
        onGetListSuccess = null;
        onGetListFaile = null;
    }

    public static void reqQueryInventory(string[] skus)
    {
        // Inventory queries also require billing support; purchase and consume requests check only
        // that the service reference exists.
        if (androidIAB != null && ChargeSupport)
        {
            loadObj.showLoad();
            androidIAB.reqQueryInventory(skus);
        }
    }

    public static void reqPurchaseProduct(string sku = null)
    {
        if (androidIAB != null)
        {
            loadObj.showLoad();
            androidIAB.reqPurchaseProduct(sku);
        }
    }

    public static void reqPurchaseProduct(string sku, string developerPayload)
    {
        if (androidIAB != null)
        {
            loadObj.showLoad();
            androidIAB.reqPurchaseProduct(sku, developerPayload);
        }
    }

    public static void reqConsumeProduct(string sku)
    {
        if (androidIAB != null)
        {
            loadObj.showLoad();
            androidIAB.reqConsumeProduct(sku);
        }
    }
    public static void reqConsumeProducts(string[] skus)
    {
        if (androidIAB != null)
        {
            loadObj.showLoad();
            androidIAB.reqConsumeProducts(skus);
        }
    }

    public static void setLogging(bool bEnable)
    {
        if (androidIAB != null)
        {
            androidIAB.setLogging(bEnable);
        }
    }

    public static void setAutoVerifySignatures(bool bEnable)
    {
        if (androidIAB != null)
        {
            androidIAB.setAutoVerifySignatures(bEnable);
        }
    }

    public static void onGetListSucceeded(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
    {
        // The overlay is hidden before any handler runs, and whether or not one is registered;
        // every callback below works the same way.
        loadObj.noShowLoad();
        if (onGetListSuccess != null)
        {
            OnGetListSucceeded(purchases, skus);
        }
    }

    public static void onGetListFailed()
    {
        loadObj.noShowLoad();
        if (onGetListFaile != null)
        {
            OnGetListFailed();
        }
    }

    public static void onPurchaseSucceeded(Prime31.GooglePurchase purchase)
    {
        loadObj.noShowLoad();
        if (onPurchaseSuccess != null)
        {
            OnPurchaseSucceeded(purchase);
        }
    }

    public static void onPurchaseFailed()
    {
        loadObj.noShowLoad();
        if (onPurchaseFaile != null)
        {
            OnPurchaseFailed();
        }
    }

    public static void onConsumeSucceeded()
    {
        loadObj.noShowLoad();
        if (onConsumeSuccess != null)
        {
            OnConsumeSucceeded();
        }
    }

    public static void onConsumeFailed()
    {
        loadObj.noShowLoad();
        if (onConsumeFaile != null)
        {
            OnConsumeFailed();
        }
    }
    #endregion
}
