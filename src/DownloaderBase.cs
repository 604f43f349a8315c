/*
 * Runs a single web request as a coroutine and passes its result to a delegate supplied by the
 * caller. A subclass starts connect with StartCoroutine. connect first disposes any request still
 * held in the www field, then starts either a plain download or a cached asset-bundle load. It
 * waits for the request to finish and calls the delegate with an error code and a ReceiveData.
 */
using UnityEngine;
using System.Collections;

public class DownloaderBase : MonoBehaviour
{
    /// <summary>
    /// connect only reports NONE or NETWORK, and no code here produces TIMEOUT.
    /// </summary>
    public enum E_ERROR{
        NONE,
        NETWORK,
        TIMEOUT,
    };
    /// <summary>
    /// sName carries the sFileName argument rather than the URL, so one callback can tell its
    /// requests apart. A bundle load fills only bundle, and a plain load fills sText and tex2D.
    /// </summary>
    public class ReceiveData
    {
        public string sName;
        public string sText;
        public Texture2D tex2D;
        public AssetBundle bundle;

        public ReceiveData(string sName, string sText, Texture2D tex2D, AssetBundle bundle)
        {
            this.sName = sName;
            this.sText = sText;
            this.tex2D = tex2D;
            this.bundle = bundle;
        }
    }

    public delegate void ConnectDelegate(E_ERROR eError,ReceiveData data);

    WWW www;
    protected float fProgress;

    private ConnectDelegate del;

    private bool isDownloading = false;

    /// <summary>
    /// Set true at the start of connect and cleared just before the delegate runs, so it already
    /// reads false inside the callback.
    /// </summary>
    public bool IsDownloading
    {
        get
        {
            return isDownloading;
        }
    }

    /// <summary>
    /// With isBundle, Unity's cache supplies the bundle when a copy stored under the same nVersion
    /// exists; otherwise it is downloaded. nVersion has no effect on plain requests.
    /// </summary>
    public IEnumerator connect(string sUrl, string sFileName, ConnectDelegate del, bool isBundle = false, int nVersion = 1)
    {
        disposeWWW();
        isDownloading = true;
        string sUrlAvoidCache = sUrl + (sUrl.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        if (isBundle)
        {
            www = WWW.LoadFromCacheOrDownload(sUrl, nVersion);
        }
        else
        {
            www = new WWW(sUrl);
            DebugUtil.Log(sUrl + ", isBundle:" + isBundle);
        }
        this.del = del;

        fProgress = 0.0f;
        // Yielding the WWW suspends the coroutine until the request finishes, so error and payload
        // are read only after that.
        yield return www;
        while (!www.isDone)
        {
            fProgress = www.progress;
        }

        // On error isDownloading is cleared and the delegate still runs, with every payload field
        // null.
        if (!string.IsNullOrEmpty(www.error))
        {
            DebugUtil.LogError(www.error);
            isDownloading = false;
            this.del(E_ERROR.NETWORK, new ReceiveData(sFileName, null,null,null));
            yield break;
        }

        // Cleared on success as well as on a failed request.
        isDownloading = false;
        if (isBundle)
        {
            this.del(E_ERROR.NONE, new ReceiveData(sFileName, null, null, www.assetBundle));
        }
        else
        {
            this.del(E_ERROR.NONE, new ReceiveData(sFileName, www.text, www.texture, null));
        }
    }

    // LoadFromCacheOrDownload 用の メソッド

    // iOSは cache有効時間 >= アップデート時間を守らないとキャッシュが使用されなくなってしまうので,
    // [アセットバンドルデータ + (ダウンロード用 ハッシュデータ + 識別用CRCデータ)]ペアベース で実装する
    public IEnumerator connect(string sUrl, string sFileName, ConnectDelegate del, 
        Hash128 hash, uint uCrc, bool isBundle = false)
    {
        disposeWWW();
        isDownloading = true;
        string sUrlAvoidCache = sUrl + (sUrl.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        if (isBundle)
        {
            // The cached bundle is identified by hash, and uCrc is the checksum Unity compares the
            // downloaded data against; zero skips that check.
            www = WWW.LoadFromCacheOrDownload(sUrl, hash, uCrc);
            DebugUtil.Log(sUrl + ", isBundle:" + isBundle);
        }
        else
        {
            www = new WWW(sUrl);
        }
        this.del = del;

        fProgress = 0.0f;
        yield return www;
        while (!www.isDone)
        {
            fProgress = www.progress;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            DebugUtil.LogError(www.error);
            isDownloading = false;
            this.del(E_ERROR.NETWORK, new ReceiveData(sFileName, null, null, null));
            yield break;
        }

        isDownloading = false;
        if (isBundle)
        {
            this.del(E_ERROR.NONE, new ReceiveData(sFileName, null, null, www.assetBundle));
        }
        else
        {
            this.del(E_ERROR.NONE, new ReceiveData(sFileName, www.text, www.texture, null));
        }
    }
    
    /// <summary>
    /// Nulling the field makes a second call do nothing, so both this class and the subclass can
    /// call it freely.
    /// </summary>
    protected void disposeWWW()
    {
        if (null != www)
        {
            www.Dispose();
            www = null;
        }
    }
}
