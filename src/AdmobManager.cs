/*
 * Wraps the admob plugin behind static methods that share one eState. installAdmob picks the unit
 * ID by nAdmobType and, for interstitials, registers onInterstitialEvent and starts a load. The
 * plugin's onAdLoaded moves the state to HIDE, show moves it to SHOW, and onAdClosed or
 * onAdFailedToLoad drops it to NONE and calls interstitialCompletionHandler. prepareInterstitialAd
 * counts requests in SystemInstance and shows an ad only once per ADMOB_DRAW_INTERVAL calls; on
 * the other calls it reports a close at once. In the editor most calls return early, and
 * pauseWindow and resumeWindow switch a window's scripts off and back on around an ad.
 */
using UnityEngine;
using System;
using admob;

public class AdmobManager : Singleton<AdmobManager>, ISingleTon
{
    public enum E_BANNER_POS
    {
        TOP,
        BOTTOM,

        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,

        MAX,
    }
    public delegate void AdmobManagerHandler(string eventName, string msg);

    //////////////////////////////////////////////////////////////////
    public static event AdmobManagerHandler interstitialCompletionHandler;

    public enum E_STATE
    {
        NONE,
        LOAD,
        HIDE,
        SHOW,

    };
    /// <summary>
    /// The order matches ADMOB_ID, so BANNER is nAdmobType 0 and INTERSTITIAL is 1.
    /// </summary>
    public enum E_TYPE
    {
        BANNER,
        INTERSTITIAL,

        MAX,
    };


    public static E_STATE eState = E_STATE.NONE;

    private static SystemInstance sys    = null;
    private static E_BANNER_POS BANNER_POS = E_BANNER_POS.BOTTOM;

    /// <summary>
    /// Indexed by nAdmobType; a type other than 0 or 1 makes installAdmob throw on this lookup.
    /// </summary>
    private static string[] ADMOB_ID = new string[]
                                    {
                        "YOUR_ADMOB_BANNER_UNIT_ID",        //Ban
                         "YOUR_ADMOB_INTERSTITIAL_UNIT_ID"         //Int
                                    };

    public static int nAdmobType = 0;

    private static LoadObject loadObj = null;

    private static MonoBehaviour[] pausingMonoBehaviours = null;

    ////////////////////////////////////////////////////////////////////////////////////
    private static void _install(string sAdmobID, E_BANNER_POS ePos)
    {
        eState = E_STATE.NONE;

        interstitialCompletionHandler   = null;

        if (Application.isEditor)
            return;

        sys = AccessInstance<SystemInstance>.getComponent();

        if (0 == nAdmobType)
        {
            Admob.Instance().bannerEventHandler += onBannerEvent;
        }
        else
        {
            DebugUtil.LogWarning("AdmobManager::_install");
            Admob.Instance().interstitialEventHandler += onInterstitialEvent;

            Admob.Instance().initAdmob("", sAdmobID );
            Admob.Instance().loadInterstitial();
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////
    public static void setup()  //instance
    {
        if (Application.isEditor)
            return;

        DebugUtil.LogWarning("AdmobManager::setup");
        loadObj         = Singleton<LoadObject>.getInstance();

        // installAdmob only proceeds from NONE, so calling setup first blocks installation until
        // an ad close or release returns the state to NONE.
        eState = E_STATE.HIDE;
    }
    public static void release()  //instance release
    {
        if (E_STATE.NONE == eState)
            return;

        if (Application.isEditor)
            return;

        DebugUtil.LogWarning("AdmobManager::release");
        eState      = E_STATE.NONE;
    }

    public static void installAdmob(int nAdmobType)
    {
        if (E_STATE.NONE != eState)
            return;

        if (Application.isEditor)
            return;

        string sAdmobID = "";
        AdmobManager.nAdmobType = nAdmobType;
        sAdmobID = ADMOB_ID[AdmobManager.nAdmobType];

        if (!string.IsNullOrEmpty(sAdmobID))
        {
            // _install resets eState to NONE right away, so this HIDE does not last; an
            // interstitial reaches HIDE only when the plugin reports onAdLoaded.
            eState = E_STATE.HIDE;
            _install(sAdmobID, BANNER_POS);
        }
    }

    public static void onApplicationPause(bool bPause)
    {  
        if (E_STATE.NONE == eState)
            return;

        if (Application.isEditor)
            return;


    }

    public static void refresh()
    {
        if (E_STATE.NONE == eState)
            return;

        if ( Application.isEditor )
            return;

        // Shows the loading overlay, which show hides again; loadObj must already have been set by
        // setup.
        loadObj.showLoad();

        eState = E_STATE.HIDE;

        DebugUtil.LogWarning("AdmobManager::refresh");
    }

    public static void show()
    {
        // This runs before the state check, so the overlay is hidden even when no ad ends up
        // shown.
        loadObj.noShowLoad();

        if (eState != E_STATE.HIDE)
            return;

        if (Application.isEditor)
            return;

        DebugUtil.LogWarning("AdmobManager::show");
        if (0 != nAdmobType)
        {
            // For a banner type, or an interstitial that is not ready, the state stays HIDE and
            // nothing is shown.
            if( Admob.Instance().isInterstitialReady() )
            {
                eState = E_STATE.SHOW;
                Admob.Instance().showInterstitial();
            }
        }
    }

    public static void hide()
    {
        if (eState != E_STATE.SHOW)
            return;

        if (Application.isEditor)
            return;

        DebugUtil.LogWarning("AdmobManager::hide");

        eState = E_STATE.HIDE;
    }

    public static void cancelLoad()
    {
        if (loadObj == null)
            return;

        loadObj.noShowLoad();
    }


    public static bool isLoading()
    {
        if (Application.isEditor)
            return true;

        if (0 == nAdmobType)
        {
            return true;
        }
        return true;
    }
    /// <summary>
    /// Banners never report an error; for interstitials an ad that is not ready counts as an error,
    /// and the editor always reports one.
    /// </summary>
    public static bool isLoadError()
    {
        if (Application.isEditor)
            return true;

        if (0 == nAdmobType)
        {
            return false;
        }

        return !Admob.Instance().isInterstitialReady();
    }

    public static bool isShow()
    {
        if (Application.isEditor)
            return false;

        if (0 == nAdmobType)
        {
            return false;
        }
        if (E_STATE.SHOW == eState)
            return true;
        return false;
    }

    public static void prepareInterstitialAd()
    {
        DebugUtil.LogWarning("AdmobManager::prepareInterstitialAd");
        if (sys == null)
            sys = AccessInstance<SystemInstance>.getComponent();
        ++sys.AdmobDrawCount;
        if (SystemInstance.ADMOB_DRAW_INTERVAL <= sys.AdmobDrawCount)
            sys.AdmobDrawCount = 0;

        // After the wrap above, the count is always below the interval, so the modulo changes
        // nothing. With an interval of 3 the count runs 1, 2, 0, 1, 2, 0, and an ad is shown on
        // each 2, which is every third call.
        if (SystemInstance.ADMOB_DRAW_INTERVAL - 1 == (sys.AdmobDrawCount % SystemInstance.ADMOB_DRAW_INTERVAL))
        {
            if (!Application.isEditor)
                show();
            else
                onInterstitialEvent(AdmobEvent.onAdClosed, "");
        }
        else
        {
            // Reporting a close here gives the completion handler the same callback it would get
            // after a real ad, and resets eState to NONE.
            onInterstitialEvent(AdmobEvent.onAdClosed, "");
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////
    public static void onBannerEvent(string eventName, string msg)
    {
        DebugUtil.LogWarning("AdmobManager::onBannerEvent :" + eventName);
    }

    public static void onInterstitialEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdLoaded)
        {
            eState = E_STATE.HIDE;
        }
        else if (eventName == AdmobEvent.onAdClosed || eventName == AdmobEvent.onAdFailedToLoad)
        {
            // NONE is the only state from which installAdmob will install and load the next
            // interstitial.
            eState = E_STATE.NONE;
            if (interstitialCompletionHandler != null)
                interstitialCompletionHandler( eventName, msg);
        }
    }

    //広告中断時のwindowポーズの一時処理
    public static void pauseWindow(MonoBehaviour gui)
    {
        Predicate<MonoBehaviour> b = (obj) =>
        {
            return (obj.enabled);
        };
        // GetComponentsInChildren includes gui's own object and skips inactive children. Only
        // enabled scripts are kept, so resumeWindow turns back on exactly those. A second call
        // before resumeWindow replaces the saved list with an empty one.
        pausingMonoBehaviours = Array.FindAll<MonoBehaviour>(gui.GetComponentsInChildren<MonoBehaviour>(), b);

        foreach (MonoBehaviour pauseObj in pausingMonoBehaviours)
        {
            pauseObj.enabled = false;
        }
    }

    //Resume処理
    public static void resumeWindow()
    {
        // Must follow pauseWindow, because it walks the array that call saved and then clears it.
        foreach (MonoBehaviour pauseObj in pausingMonoBehaviours)
        {
            pauseObj.enabled = true;
        }
        pausingMonoBehaviours = null;
    }
}
