/*
 * Builds a framed sub-window. initialize loads a shared frame prefab under the given parent and
 * asks the subclass for its contents through makeContents. It nests the contents inside the frame,
 * sizes the frame background from the contents' SubWindowSetting, and offsets widget and label
 * depths by the marker's base values. Clicks from UIMessage components in the frame are routed to
 * buttonClickNotify. initialize uses the GUIManager cached in Awake, so Awake must have run first.
 */
using UnityEngine;

public class SubWindow : MonoBehaviour
{
    protected GUIManager guiManager;
    protected GameObject prefabGo;
    protected GameObject contentsGo;
    protected SubWindowSetting setting;
    protected WindowManager winMng;
    protected SystemInstance sys;
    /// <summary>
    /// Set only after every step of initialize succeeds, so a later call returns at once instead of
    /// creating a second frame and adding the depth offsets again.
    /// </summary>
    bool bInitialize = false;

    void Awake()
    {
        guiManager = Singleton<GUIManager>.getInstance();
    }
    
    //パネルの幅取得
    public int Width
    {
        get
        {
            // Reads 0 until initialize has found the SubWindowSetting; Height behaves the same
            // way.
            if (setting != null)
            {
                return setting.nBgWidth;
            }
            return 0; ;
        }
    }

    //パネルの高さ取得
    public int Height
    {
        get
        {
            if (setting != null)
            {
                return setting.nBgHeight;
            }
            return 0;
        }
    }

    //プレファブゲームオブジェクト取得
    public GameObject PrefabGo
    {
        get
        {
            if (prefabGo != null)
            {
                return prefabGo;
            }
            return null;
        }
    }
    
    /// <summary>
    /// 全てのUIWidgetの深度をセットする
    /// </summary>
    void setWidgetDepth(int depth)
    {
        // Includes inactive children and adds the base to each widget's own depth, so relative
        // order inside the contents is kept; a widget at depth 3 with base 100 ends at 103.
        UIWidget[] gWidgetList = contentsGo.GetComponentsInChildren<UIWidget>(true);
        if (gWidgetList != null)
        {
            for (int i = 0; i < gWidgetList.Length; i++)
            {
                if (gWidgetList[i] == null) continue;
                //ベース深度分足しておく
                gWidgetList[i].depth = depth + gWidgetList[i].depth;
            }
        }
    }

    /// <summary>
    /// 全てのUILabelの深度をセットする
    /// </summary>
    void setLabelDepth(int depth)
    {
        UILabel[] gLabelList = contentsGo.GetComponentsInChildren<UILabel>(true);
        if (gLabelList != null)
        {
            for (int i = 0; i < gLabelList.Length; i++)
            {
                if (gLabelList[i] == null) continue;
                //ベース深度分足しておく
                gLabelList[i].depth = depth + gLabelList[i].depth;
            }
        }
    }
    //サブウインドウの更新処理
    virtual protected void UpdateWindow()
    {
    }
    //サブウインドウの破棄処理
    virtual protected void DestroyWindow()
    {
    }
    //ボタンクリック通知
    virtual protected void buttonClickNotify(UIMessage message, object param)
    {
    }

	virtual public void setup(object param)
    {
    }

    /// <summary>
    /// Runs every frame from Awake onward, even before initialize succeeds, so an UpdateWindow
    /// override may see null setting and contents.
    /// </summary>
    void Update()
    {
	    UpdateWindow();
    }

    /**
    このゲームオブジェクトが破棄された時に呼び出されます。
    */
    void OnDestroy()
    {
        // Destroying the frame also destroys the contents that initialize nested under it;
        // DestroyWindow is called after that.
        if(prefabGo != null)
        {
            Destroy(prefabGo);
            prefabGo = null;
        }
        DestroyWindow();
    }

    //ダイアログの内容を作成する
    virtual protected GameObject makeContents()
    {
        return null;
    }

    //ウインドウ初期化
    public void initialize(Transform parent, DepthMarker marker)
    {
        if (bInitialize) return;

        sys = AccessInstance<SystemInstance>.getComponent();
        winMng = Singleton<WindowManager>.getInstance();

        //パネル初期化
        prefabGo = guiManager.createPrefabForNGUI(
            "UI/Common/00_Common/KN_00PrfSubWindowBase",
            parent, "SubWindow");
        //中身のゲームオブジェクト初期化
        contentsGo = makeContents();

        // On either failure the method returns with bInitialize still false, leaving in place
        // whatever object was already created.
        if (prefabGo == null || contentsGo == null)
        {
            DebugUtil.LogError(string.Format("SubWindow Initialize Failed"));
            DebugUtil.Break();
            return;
        }
        // The contents are reparented under the frame, then placed at local zero.
        contentsGo.transform.parent = prefabGo.transform;
        contentsGo.transform.localPosition = Vector3.zero;

        // The setting must sit on the root of the contents object, because GetComponent here does
        // not search children.
        setting = contentsGo.GetComponent<SubWindowSetting>();
        if (setting == null)
        {
            DebugUtil.LogError("Setting is not Found");
            DebugUtil.Break();
            return;
        }

        //枠バックサイズ設定
        UISprite sprBg = prefabGo.transform.Find("Bg").GetComponent<UISprite>();
        sprBg.width = setting.nBgWidth;
        sprBg.height = setting.nBgHeight;

        //レイヤー初期化
        setWidgetDepth(marker.nBaseDepth);
        setLabelDepth(marker.nLabelBaseDepth);

        //イベントリスナーの登録を行う
        UIMessage[] buttons = prefabGo.GetComponentsInChildren<UIMessage>(true);
        // The search runs on the frame, so buttons of both the frame and the nested contents,
        // active or not, are wired to buttonClickNotify.
        foreach(UIMessage button in buttons)
        {
            button.addEventListener(UIMessage.E_Event.CLICK, this.buttonClickNotify);
        }

        bInitialize = true;
    }
}
