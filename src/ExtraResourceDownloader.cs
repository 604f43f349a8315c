/*
 * Downloads an encrypted file list for the current platform, then single resource files on
 * request, driven by a phase field that Update reads every frame. init selects DOWN_LIST, and
 * Update calls downList, whose request ends in listDelegate filling dictInfo. download then picks
 * a listed name, and Update calls startDownload, whose request ends in dataDelegate storing the
 * result in dictData for getTextData. A failure sets ERROR and opens a message window whose close
 * callback can restart the step that failed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text; // UTF8.GetString(byte[] bytes)
// Json
using LitJson;

public class ExtraResourceDownloader : DownloaderBase
{
    /// <summary>
    /// One entry of the list file, keyed in dictInfo by sFileName; download accepts only names
    /// found there.
    /// </summary>
    public class Info
    {
        public string sFileName = string.Empty;
        public int nCategory = 1;
    }

    [System.Serializable]
    public class DataList
    {
        public int nDataNum;
        public Info[] aDataList;
    }

    public class Data
    {
        public Texture2D tex2D = null;
        public string sText = string.Empty;
        public int nCategory = 1;
        public Data(string sText, Texture2D tex2D)
        {
            this.sText = sText;
            this.tex2D = tex2D;
        }
    }

    private static readonly string URL_COMMON = "common/";
    private static readonly string URL_PC = "face/";
    private static readonly string URL_IPHONE = "ios/";
    private static readonly string URL_ANDROID = "and/";
    private static readonly string URL_WEBGL = "webgl/";

    /// <summary>
    /// DOWN_NAME is the package fetched first, and LIST_NAME is the entry inside it that holds the
    /// JSON list.
    /// </summary>
    private static readonly string DOWN_NAME = "SOBAD";
    private static readonly string LIST_NAME = "List.json";

    // 状態
    enum E_PHASE
    {
        STOP = 0,
        DOWN_LIST,
        DOWN_LIST_WAIT,
        DOWN_FILE,
        DOWN_FILE_WAIT,
        IDLE,
        ERROR,
    };

    /// <summary>
    /// Starts at IDLE, so nothing is fetched until init runs. eBeforPhase holds the waiting phase
    /// current when an error occurred, and onCloseWindow uses it to choose what to retry.
    /// </summary>
    E_PHASE ePhase = E_PHASE.IDLE;
    E_PHASE eBeforPhase = E_PHASE.IDLE;

    bool isInit = false;
    /// <summary>
    /// After any failure isLoaded is true and isInit is false, so callers need IsInit or IsError to
    /// tell a finished load from a failed one.
    /// </summary>
    bool isLoaded = true;

    // ダウンロードファイル情報
    Dictionary<string, Info> dictInfo = new Dictionary<string, Info>();

    // ダウンロードファイル情報
    Info loadingInfo;

    // ダウンロードされたデータ
    Dictionary<string, Data> dictData = new Dictionary<string, Data>();

    // ウインドウ管理
    WindowManager winMng;

    //////////////////////////////////////////
    // 外部アクセサ
    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }

    }
    public bool IsInit
    {
        get
        {
            return isInit;
        }

    }

    public bool IsError
    {
        get
        {
            return (E_PHASE.ERROR == ePhase);
        }
    }

    /////////////////////////////////////
    // 初期化
    void Awake()
    {
        winMng = Singleton<WindowManager>.getInstance();
    }

    /////////////////////////////////////
    // 処理
    void Update()
    {
        // DOWN_LIST and DOWN_FILE each switch to their waiting phase inside the called method, so
        // each request starts once rather than every frame.
        switch (ePhase)
        {
            case E_PHASE.DOWN_LIST:

                Configure conf = AccessInstance<Configure>.getComponent();

                downList(getURL(conf.getPlatForm()), DOWN_NAME);
                break;
            case E_PHASE.DOWN_LIST_WAIT:

                break;
            case E_PHASE.DOWN_FILE:
                startDownload();
                break;
            case E_PHASE.DOWN_FILE_WAIT:

                break;
            case E_PHASE.ERROR:

                break;
            case E_PHASE.IDLE:
                break;
        }
    }

    // 初期化
    public void init()
    {
        // With bDummyData the component counts as loaded and initialised without any request;
        // otherwise the next Update fetches the list.
        Configure conf = AccessInstance<Configure>.getComponent();

        // 通信しない
        if (conf.bDummyData == true)
        {
            // 即ロード完了状態にする
            isLoaded = true;
            isInit = true;
            ePhase = E_PHASE.IDLE;
        }
        else
        {
            // 初期化開始
            isLoaded = false;
            isInit = false;
            ePhase = E_PHASE.DOWN_LIST;
        }
        
    }

    // エラーウインドウ
    void showErrorWin(int nMessageId)
    {
        // コールバックの登録を行う
        winMng.setCallBack(new WindowManager.OnCloseWindowDelegate(this.onCloseWindow));

        // listDelegate and dataDelegate pass 9 for a network error and 17 for a list that cannot
        // be read.
        MessageWindow.Param param = new MessageWindow.Param(nMessageId);
        winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, param, true);
    }

    // ウインドウを閉じた時のコールバック
    protected void onCloseWindow(WindowBase window, WindowBase.CloseResult result)
    {
        // Only a MessageWindow closed with code 1 retries. A failed list goes back to DOWN_LIST
        // for Update, while a failed file calls startDownload directly with the loadingInfo it
        // still holds. Any other code leaves the phase at ERROR.
        System.Type type = window.GetType();
        int nCode = result.code;
        if (type == typeof(MessageWindow))
        {
            //  通信に戻る
            if (1 == nCode)
            {
                if (eBeforPhase == E_PHASE.DOWN_LIST_WAIT)
                {
                    // ダウンロード再開
                    ePhase = E_PHASE.DOWN_LIST;
                }
                else if (eBeforPhase == E_PHASE.DOWN_FILE || eBeforPhase == E_PHASE.DOWN_FILE_WAIT) { 
                    // ダウンロード再開
                    startDownload();
                }
            }
        }
        // Removed after any window closes, whatever its type, so each error window allows one
        // retry; showErrorWin registers the callback again.
        winMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(this.onCloseWindow));
    }

    // 最新の情報を取得する
    void downList(string sUrl, string sFileName)
    {
        // Both tables are emptied before every list fetch, so retrying the list also discards
        // files already downloaded.
        dictInfo.Clear();
        dictData.Clear();

        StartCoroutine(connect(sUrl + sFileName, sFileName, listDelegate, false));
        ePhase = E_PHASE.DOWN_LIST_WAIT;
    }

    // ダウンロードしたパックファイルをこのメソッドで処理
    void listDelegate(E_ERROR eError, ReceiveData data)
    {
        // Empty text, a package that cannot be decoded or lacks the list entry, and JSON that maps
        // to null all end in ERROR with message 17.
        DataList list = null;
        string json = null;
        // ネットワークエラー
        if (eError == E_ERROR.NETWORK)
        {
            DebugUtil.LogError("Not ExtraResource Data! Network Error.");
            // 再度ダウンロード画面を表示
            eBeforPhase = ePhase;
            endConnect(true, false,E_PHASE.ERROR);
            showErrorWin(9);
            return;
        }
        // データ取得
        if (!string.IsNullOrEmpty(data.sText))
        {
            json = analysisListJson(data.sText);
            if (string.IsNullOrEmpty(json))
            {
                DebugUtil.LogError("Pack File 複合化エラー");
                eBeforPhase = ePhase;
                endConnect(true, false, E_PHASE.ERROR);
                showErrorWin(17);
                return;
            }
        }
        else
        {
            DebugUtil.LogError("None ExtraResource Data!");
            // 再度ダウンロード画面を表示
            eBeforPhase = ePhase;
            endConnect(true, false, E_PHASE.ERROR);
            showErrorWin(17);
            return;
        }
        if (!string.IsNullOrEmpty(json))
        {
            list = LitJson.JsonMapper.ToObject<DataList>(json);
            if (null != list)
            {
                foreach (Info info in list.aDataList)
                {
                    addList(info);
                }
            }
            else
            {
                DebugUtil.LogError("None ExtraResource Data!");
                // 再度ダウンロード画面を表示
                eBeforPhase = ePhase;
                endConnect(true, false, E_PHASE.ERROR);
                showErrorWin(17);
                return;
            }
        }
        // Only a fully parsed list reaches here, leaving the component loaded, initialised and
        // IDLE.
        endConnect(true, true, E_PHASE.IDLE);
    }

    // リストファイルの解析
    private string analysisListJson(string sText)
    {
        PackFileInfo[] aPackInfo = PackFileUtil.decryptToPFI(sText);
        if (null == aPackInfo)
        {
            DebugUtil.LogWarning("リストがありません。複合化に失敗しました。");
            return null;
        }
        // The first entry named LIST_NAME is decoded as UTF-8. With no match, null is returned,
        // and listDelegate treats that as an error.
        for (int i = 0; i < aPackInfo.Length; i++)
        {
            if (LIST_NAME == aPackInfo[i].Name)
            {
                string json = System.Text.Encoding.UTF8.GetString(aPackInfo[i].Data);
                return json;
            }
        }
        return null;
    }

    // テクスチャ情報の一部を取得する
    public bool download(string sName)
    {
        // The request starts on the next Update, so true only means the name was found, not that
        // the file arrived.
        if (dictInfo.ContainsKey(sName))
        {
            loadingInfo = dictInfo[sName];
            ePhase = E_PHASE.DOWN_FILE;
            return true;
        }
        DebugUtil.LogError("Not Found Resource File.");
        return false;
    }

    // ダウンロード
    void startDownload()
    {
        Configure conf = AccessInstance<Configure>.getComponent();

        // The file URL is the platform folder plus the name, so on platform 2 the name a.png
        // becomes sResUrl + "and/a.png".
        string sUrl = getURL(conf.getPlatForm()) + loadingInfo.sFileName;
        // If downList cleared dictInfo after download chose loadingInfo, the phase goes to ERROR
        // without any error window.
        if (dictInfo.ContainsKey(loadingInfo.sFileName))
        {
            StartCoroutine(connect(sUrl, loadingInfo.sFileName, dataDelegate, false));
            ePhase = E_PHASE.DOWN_FILE_WAIT;
        }
        else
        {
            DebugUtil.LogError("Not Found Resource File.");
            ePhase = E_PHASE.ERROR;
        }
    }

    // 通信を終了
    private void endConnect(bool isLoaded, bool isInit, E_PHASE ePhase)
    {
        disposeWWW();
        this.isLoaded = isLoaded;
        this.isInit = isInit;
        this.ePhase = ePhase;
    }

    // ダウンロードしたパックファイルをこのメソッドで処理
    void dataDelegate(E_ERROR eError, ReceiveData data)
    {
        // ネットワークエラー
        if (eError == E_ERROR.NETWORK)
        {
            DebugUtil.LogError("Not Found Resource Data!");
            eBeforPhase = ePhase;
            endConnect(true, false, E_PHASE.ERROR);
            showErrorWin(9);
            return;
        }
        // ダウンロードパックファイル情報を追加する
        addData(data.sName, data.sText, data.tex2D);

        disposeWWW();
        ePhase = E_PHASE.IDLE;
    }

    public bool isData(string sFileName)
    {
        if (dictData.ContainsKey(sFileName))
        {
            return true;
        }
        return false;
    }

    public string getTextData(string sFileName)
    {
        // Returns null for a file not downloaded yet or already removed by deleteData.
        if (!isData(sFileName))
        {
            return null;
        }
        return dictData[sFileName].sText;
    }

    // ファイルデータを削除する
    public void deleteData(string sFileName)
    {
        if (!isData(sFileName))
        {
            return;
        }

        dictData.Remove(sFileName);
    }

    // プラットフォーム別のURLを取得する
    private string getURL(int nCategory)
    {
        Configure conf = AccessInstance<Configure>.getComponent();

        // nCategory is the value of getPlatForm. Values 0 and 1 use the iOS folder, which in Prod
        // gains a version folder (version 3 gives "ios/v3/"); 2 uses the Android folder and any
        // other value uses the common folder.
        switch (nCategory)
        {
            case 0:
            case 1:
                if (conf.sEnviroment == "Prod")
                {
                    return conf.sResUrl + URL_IPHONE + "v" + conf.GetIosVersion + "/";
                }
                else
                {
                    return conf.sResUrl + URL_IPHONE;
                }

            case 2:
                return conf.sResUrl + URL_ANDROID;
            default:
                return conf.sResUrl + URL_COMMON;
        }
    }

    // ファイルリストに情報を追加する
    private void addList(Info info)
    {
        if (dictInfo.ContainsKey(info.sFileName))
        {
            return;
        }
        dictInfo.Add(info.sFileName,info);
    }

    // ダウンロード終了ファイル
    private void addData(string sName, string sText, Texture2D tex2D)
    {
        // An existing name keeps its older data, so downloading the same file again changes
        // nothing unless deleteData removed it first.
        if (dictData.ContainsKey(sName))
        {
            // 既に存在しているなら追加しない
            return;
        }
        dictData.Add(sName, new Data(sText, tex2D));
    }

    public void dumpList()
    {
        DebugUtil.LogWarning("Download Resource Data List Dump");
        foreach (KeyValuePair<string, Info> pair in dictInfo)
        {
            DebugUtil.Log(pair + ":" + pair.Value.sFileName);
        }
        DebugUtil.LogWarning("End List");
    }

}
