/*
 * Acts as the persistent hub of the game. Awake registers a fixed list of singletons, wires
 * configuration, network, downloaders, sound, billing and ads, and keeps the object alive across
 * scene loads. Each frame, Update runs every registered singleton in registration order, forces a
 * garbage collection and refreshes the debug labels every 60 frames, and ticks life recovery. The
 * player's user info and level table live here, and the stage-clear, item and pause/resume
 * handlers change them in place. OnDestroy destructs the singletons in the same order they were
 * registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemInstance : MonoBehaviour
{
    /// <summary>
    /// Frame period shared by the forced garbage collection and the debug label refresh in Update.
    /// </summary>
    const int iGCCount = 60;
    /// <summary>
    /// Length in seconds of one FPS sample window.
    /// </summary>
    const int iInterval = 1;
    Configure config;
    float timeNow;
    float frame;
    float fps;
    double lastInterval;
    UIPanel panel;
    UILabel fpsLabel;
    UILabel dbgLabel;
    /// <summary>
    /// Counts down real frame time in lifeTimeCount; each time it reaches zero, one second of
    /// recovery is consumed and it is reset to 1.
    /// </summary>
    float restTimeCount = 1;
    AssetBundleDownloader astDownloader = null;
    ExtraResourceDownloader exResDownloader = null;

    /// <summary>
    /// Filled once in Awake; its order sets the order of update() each frame and of destruct() on
    /// teardown.
    /// </summary>
    List<ISingleTon> updateList = new List<ISingleTon>();

    /// <summary>
    /// The default DateTime value means no pause was recorded; on resume, OnApplicationPause
    /// compares against it to decide whether to credit recovery.
    /// </summary>
    System.DateTime appPauseTimeLife = new System.DateTime();

    bool bClearEffect = false;

    int nLastPlayStage = 0;
    bool bLastLevelClear = false;
    int nAdmobDrawCnt = 0;

    float nScreenWidth = 0;
    float nScreenHeight = 0;
    float nScreenMgnification = 0;

    /// <summary>
    /// Holds at most 30 lines for the debug label, oldest first.
    /// </summary>
    List<string> dbgTxtList = new List<string>();

    ConnectMng connectMng;
    public static readonly int ADMOB_DRAW_INTERVAL = 2; // 広告を表示するプレイカウントの数
	public static readonly int ADMOB_TIMEOUT_FRAME = 300; // 広告読み込みタイムアウトフレーム
    public static readonly int NO_CONNECT_MODE;
    Vector3 vec3SaveMapPos = new Vector3();
    DataUserInfo userInfo = new DataUserInfo();
    List<LevelGameData> listLevel = new List<LevelGameData>();
    DataGetUserId getUserId = new DataGetUserId();
    DataSetLoginInfo loginInfo = new DataSetLoginInfo();

    public DataGetUserId GetUserId
    {
        get { return this.getUserId; }
        set { this.getUserId = value; }
    }
    public DataSetLoginInfo LoginInfo
    {
        get { return this.loginInfo; }
        set { this.loginInfo = value; }
    }
    
    public DataUserInfo UserInfo
    {
        get { return this.userInfo; }
    }
    public bool ClearEffect
    {
        get { return bClearEffect; }
        set { bClearEffect = value; }
    }

    public Vector3 SaveMapPos
    {
        get { return vec3SaveMapPos; }
        set { vec3SaveMapPos = value; }
    }

    public bool LastLevelClear
    {
        get { return bLastLevelClear; }
        set { bLastLevelClear = value; }
    }

    public ConnectMng ConnectMnger
    {
        get { return connectMng; }
    }

    public int LastPlayStage
    {
        get { return nLastPlayStage; }
        set { nLastPlayStage = value; }
    }

    public int AdmobDrawCount
    {
        get { return nAdmobDrawCnt; }
        set { nAdmobDrawCnt = value; }
    }

    public AssetBundleDownloader AstDownloader
    {
        get { return this.astDownloader; }
    }

    public ExtraResourceDownloader ExResDownloader
    {
        get { return this.exResDownloader; }
    }

    public float ScreenWidth
    {
        get { return this.nScreenWidth; }
    }

    public float ScreenHeight
    {
        get { return this.nScreenHeight; }
    }

    public float ScreenMgnification
    {
        get { return this.nScreenMgnification; }
    }

    public bool FacebookError
    {
        get; 
        set;
    }

    /// <summary>
    /// Shareになっている機能のインスタンスを初期化します。
    /// </summary>
    void Awake()
    {
        updateList.Add(Singleton<ResourceManager>.getInstance());
        updateList.Add(Singleton<GUIManager>.getInstance());
        updateList.Add(Singleton<InputDeviceManager>.getInstance());
        updateList.Add(Singleton<WindowManager>.getInstance());
        updateList.Add(Singleton<LoadObject>.getInstance());
        updateList.Add(Singleton<WindowFilter>.getInstance());
        updateList.Add(Singleton<FacebookManager>.getInstance());
        updateList.Add(Singleton<SoundManager>.getInstance());
        updateList.Add(Singleton<FaceIconLoad>.getInstance());
        updateList.Add(Singleton<AssetBundleManager>.getInstance());
        updateList.Add(Singleton<PackFileManager>.getInstance());
        updateList.Add(Singleton<PluginInterface>.getInstance());

        // Requires a scene object named Configure that carries a Configure component; the network
        // manager here and the steps in Start read from it.
        GameObject configGo = GameObject.Find("Configure");
        config = configGo.GetComponent<Configure>();
        connectMng = gameObject.AddComponent<ConnectMng>();
        connectMng.setUp(this, config.sApiUrl, config.getPlatForm());
        astDownloader = this.gameObject.AddComponent<AssetBundleDownloader>();
        exResDownloader = this.gameObject.AddComponent<ExtraResourceDownloader>();

        //SE読み込み
        SoundManager sndMng = Singleton<SoundManager>.getInstance();
        sndMng.loadAllSe();

        //バージョンデータロードで失敗したら、セーブする
        if (!VersionData.commonLoad())
        {
            VersionData.commonSave();
        }

        // Both receive this instance so they can reach the shared state held here.
        SceneBase.init(this, config);
        Singleton<WindowManager>.getInstance().initManager(this);

        //課金設定,接続指示
        IABManager.setup();
        IABManager.bindService();

        //AdMob初期化(ダミー引数)
        AdmobManager.installAdmob(1);

        if(DebugUtil.IsDebugBuild)
        {
            this.gameObject.AddComponent<DebugCommand>();
        }

        // Keeps this object, the components added to it above and the registered list alive across
        // scene changes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// createFPSLabel()でFPS/MEMを描画するUILabelオブジェクトを生成します。
    /// </summary>
    void Start()
    {
        // Starts the first FPS sample window from real time, so it does not depend on the time
        // scale.
        lastInterval = Time.realtimeSinceStartup;
        frame = 0;

        GUIManager guiManager = Singleton<GUIManager>.getInstance();
        Transform anchor = config.getAnchor().transform;
        //create UIPanel temporarily for debug...
        panel = guiManager.createUIPanel("SysPanel", anchor);
        // A high depth keeps the debug panel drawn above ordinary UI panels that have a lower
        // depth.
        panel.depth = 2000;
        panel.gameObject.layer = CommonDefine.getUILayerIndex();
        createFPSLabel();
        createDbgLabel();

        //ウインドウマスク用テクスチャ作成
        guiManager.createFaderObj(anchor);

		DebugUtil.startExceptionHandling();

        //画面の解像度指定に基づいて、ゲーム作成において最低限の解像度に拡張/縮小を行う
        ScreenSetting setting = config.getScreenSetting();

        // fA is the height, in design units, the screen would have if its width were scaled to
        // manualWidth; fB is the width it would have if its height were scaled to manualHeight.
        float fA = (float)setting.manualWidth / (float)Screen.width * (float)Screen.height;
        float fB = (float)setting.manualHeight / (float)Screen.height * (float)Screen.width;

        // Exact float equality holds only when the screen has the same aspect ratio as the design
        // resolution.
        if(fA == setting.manualHeight &&
           fB == setting.manualWidth)
        {
            nScreenWidth = setting.manualWidth;
            nScreenHeight = setting.manualHeight;
            nScreenMgnification = 1.0f;
        }
        else if(fA > setting.manualHeight)
        {
            // A taller screen than the design: 640x960 on 1080x1920 gives fA of about 1137.8, so
            // the virtual height becomes 1137.8 and the magnification 960/1137.8 = 0.84375.
            nScreenWidth = setting.manualWidth; //幅は固定
            nScreenHeight = fA;
            nScreenMgnification = setting.manualHeight / fA;
        }
        else
        {
            // A wider screen than the design: 640x960 on 1536x2048 gives fB = 720, so the virtual
            // width is 720 and the magnification 640/720, about 0.889.
            nScreenWidth = fB;
            nScreenHeight = setting.manualHeight; //高さは固定

            nScreenMgnification = setting.manualWidth / nScreenWidth;
        }
    }

    /// <summary>
    /// WindowManager,GUIManagerの update()を呼び出すのと、GarbageCollectionの呼び出しを行います。
    /// </summary>
    void Update()
    {
        //サブシステム更新
        foreach (ISingleTon itr in updateList)
        {
            itr.update();
        }

        // Fires on every 60th frame as Unity counts them, for example frames 60, 120 and 180.
        if (Time.frameCount % iGCCount == 0)
        {
            System.GC.Collect();
        }

        //デバッグ出力
        frame += 1.0f;
        timeNow = Time.realtimeSinceStartup;
        // Once more than one real second has passed, the frame count is divided by the exact
        // elapsed time; 58 frames over 1.02 seconds gives about 56.9.
        if(timeNow > lastInterval + iInterval)
        {
            fps = frame / (timeNow - (float)lastInterval);
            frame = 0.0f;
            lastInterval = timeNow;
        }
        // The labels refresh on the same 60-frame period, so toggling bShowFps or bDbgLbl in
        // config takes effect within that many frames.
        if (Time.frameCount % iGCCount == 0)
        {
            if(config.bShowFps)
            {
                fpsLabel.enabled = true;
                PluginInterface pluginInterface = Singleton<PluginInterface>.getInstance();
                fpsLabel.text = "FPS:" + fps.ToString("F") + ", " + pluginInterface.getMemoryInfoMessage();
                // Without a Facebook access token, the Facebook user id is shown as NO_USER.
                if (Facebook.Unity.AccessToken.CurrentAccessToken == null)
                {
                    fpsLabel.text += "\n" +
                        "Enviroment:" + config.sEnviroment + "\n" +
                        "UserID:" + GetUserId.user_id + ", FBUserID::" + "NO_USER";
                }
                else
                {
                    fpsLabel.text += "\n" +
                        "Enviroment:" + config.sEnviroment + "\n" +
                        "UserID:" + GetUserId.user_id + ", FBUserID:" + Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
                }
            }
            else
            {
                fpsLabel.enabled = false;
            }
            if(config.bDbgLbl)
            {
                dbgLabel.enabled = true;
            }
            else
            {
                dbgLabel.enabled = false;
            }
        }
        // Life recovery advances every frame, whether or not the debug labels are shown.
        lifeTimeCount();
        
        DebugUtil.dumpException();
	}

    void OnDestroy()
    {
        //サブシステム終了処理
        foreach(ISingleTon itr in updateList)
        {
            itr.destruct();
        }
        updateList.Clear();
    }

    /// <summary>
    /// アプリを中断、あるいは再開時に呼ばれます。
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Life recovery across pauses is handled only on smartphone platforms.
        if (config.isSmartphone())
        {
            if (pauseStatus)
            {
                if(userInfo != null)
                {
                    //スタミナ回復中ならば中断時刻を記録する
                    if (0 < userInfo.rest_times && 0 < userInfo.nRecoveryCycle)
                    {
                        // Recorded only while recovery is running, so nRecoveryCycle was above
                        // zero when the time was stored, which the division on resume relies on.
                        appPauseTimeLife = System.DateTime.Now;
                    }
                }

            }
            else
            {
                // Billing is set up and bound again whenever it is not reported as supported.
                if (false == IABManager.ChargeSupport)
                {
                    IABManager.setup();
                    IABManager.bindService();
                }

                // Any value other than the default DateTime means a pause was recorded.
                if (appPauseTimeLife != new System.DateTime())
                {
                    // 中断していた秒数
                    double elapsedTotalSeconds = (System.DateTime.Now - appPauseTimeLife).TotalSeconds;

                    // Whole elapsed cycles add lives, and the remainder is taken off the
                    // countdown; with cycle 300, rest_times 100, life 2 and 450 seconds away, life
                    // becomes 3 and rest_times -50.
                    userInfo.life += (int)elapsedTotalSeconds / userInfo.nRecoveryCycle;
                    userInfo.rest_times -= (int)elapsedTotalSeconds % userInfo.nRecoveryCycle;

                    // A countdown at zero or below has finished one more cycle, so the overshoot
                    // is carried into a new one; in the example, life becomes 4 and rest_times
                    // becomes 300 - 50 = 250.
                    if (userInfo.rest_times <= 0)
                    {
                        userInfo.life += 1;

                        userInfo.rest_times = userInfo.nRecoveryCycle - userInfo.rest_times * -1;
                    }

                    // Caps life at max_life and stops the countdown.
                    if (userInfo.life >= userInfo.max_life)
                    {
                        userInfo.life = userInfo.max_life;
                        userInfo.rest_times = 0;
                    }

                    // Resetting marks the pause as used, so the next resume does not credit the
                    // same time again.
                    appPauseTimeLife = new System.DateTime();
                }
            }
        }
    }

    /// <summary>
    /// ステージクリア時に呼び出します。渡されたステージIDが今クリアしたステージだった場合、ステージのクリア処置を行います。
    /// </summary>
    public void clearStagePlace(int nStageId, int nStar, bool bDebug = false)
    {
        //最後のステージならば
        if (this.userInfo.userLevel <= nStageId && this.userInfo.clearF == 0)
        {
            // Reached only when the stage is at or beyond the user's level and clearF is still 0.
            // A stage id that is not a multiple of 15 raises userLevel by one, so clearing 14
            // makes it 15. Clearing a multiple of 15 leaves userLevel alone and sets clearF to 1,
            // which stops further advancement through this method.
            if (nStageId % 15 != 0)
            {
                this.userInfo.userLevel++;
            }
            else
            {
                this.userInfo.clearF = 1;
            }

            // Debug clears advance progress without requesting the clear effect.
            if(!bDebug)
            {
                this.ClearEffect = true;
            }
        }
    }

    /// <summary>
    /// レベルデータのロード
    /// </summary>
    public void loadLevelData(string sFileName)
    {
        // Replaces the table: the old list is cleared first and the parsed list takes its place.
        clearLevelData();
        // If parsing returns null, listLevel is left empty.
        listLevel = LevelGameData.parseCsvData(sFileName) ?? new List<LevelGameData>();
    }

    /// <summary>
    /// レベルデータのクリア
    /// </summary>
    public void clearLevelData()
    {
        listLevel.Clear();
    }

    /// <summary>
    /// レベルデータのロード
    /// </summary>
    public void addLevelData(string sFileName)
    {
        // Appends to the current table; a null parse result leaves it unchanged.
        List<LevelGameData> levelList = LevelGameData.parseCsvData(sFileName);

        if(null != levelList)
        {
            listLevel.AddRange(levelList);
        }
    }

    /// <summary>
    /// レベルデータの取得
    /// </summary>
    public LevelGameData getLevelData(int nlevelID)
    {
        // Linear search that returns the first entry with that id, or null when none matches; when
        // addLevelData has added duplicates, the earlier entry wins.
        foreach(LevelGameData itr in listLevel)
        {
            if(nlevelID == itr.nLevelID)
            {
                return itr;
            }
        }
        return null;
    }

    /// <summary>
    /// ステージアイテムリストにアイテムの所持数をセットする
    /// </summary>
    public void formatItemList(List<DataItem> itemList)
    {
        // Zeroing every slot first means item types missing from itemList end with a count of 0.
        for (int i = 0; i < this.userInfo.stage_item.Count; i++)
        {
            //所持数を0に初期化する
            this.userInfo.stage_item[i].nHave_item_num = 0;
        }

        // Each recognised item_type_id maps to a fixed slot from 0 to 9, so stage_item needs at
        // least ten entries once any of them appears. Unrecognised ids are ignored, and a repeated
        // id keeps the last count.
        foreach (DataItem item in itemList)
        {
            if (item.item_type_id == 11003)
            {
                this.userInfo.stage_item[0].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 12001)
            {
                this.userInfo.stage_item[1].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 12002)
            {
                this.userInfo.stage_item[2].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 12003)
            {
                this.userInfo.stage_item[3].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 15002)
            {
                this.userInfo.stage_item[4].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 11001)
            {
                this.userInfo.stage_item[5].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 11002)
            {
                this.userInfo.stage_item[6].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 15001)
            {
                this.userInfo.stage_item[7].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 13002)
            {
                this.userInfo.stage_item[8].nHave_item_num = item.item_num;
            }
            else if (item.item_type_id == 13001)
            {
                this.userInfo.stage_item[9].nHave_item_num = item.item_num;
            }
        }
    }

    /// <summary>
    /// 装備配置前に引数でアイテム数をセットする
    /// </summary>
    public void setOrderItem(List<DataItem> itemList)
    {
        // Adds to the current counts without zeroing, using the same id-to-slot mapping as
        // formatItemList, so repeated ids accumulate.
        foreach (DataItem item in itemList)
        {
            if (item.item_type_id == 11003)
            {
                this.userInfo.stage_item[0].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 12001)
            {
                this.userInfo.stage_item[1].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 12002)
            {
                this.userInfo.stage_item[2].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 12003)
            {
                this.userInfo.stage_item[3].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 15002)
            {
                this.userInfo.stage_item[4].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 11001)
            {
                this.userInfo.stage_item[5].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 11002)
            {
                this.userInfo.stage_item[6].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 15001)
            {
                this.userInfo.stage_item[7].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 13002)
            {
                this.userInfo.stage_item[8].nHave_item_num += item.item_num;
            }
            else if (item.item_type_id == 13001)
            {
                this.userInfo.stage_item[9].nHave_item_num += item.item_num;
            }
        }
    }

	/// <summary>
	/// 取得した購入アイテム情報をユーザー情報にセットする
	/// </summary>
	public void setBuyItemInfo(List<DataGetItemList.DataStoreItemInfo> store_item_info)
	{
        string sId = string.Empty;
        int nLength = 0;

		// Every slot whose nItem_type_id matches the store entry takes its item id and info; a
		// later entry of the same type overwrites an earlier one.
		foreach(DataGetItemList.DataStoreItemInfo info in store_item_info) {
            for (int i = 0; i < this.userInfo.stage_item.Count; i++) 
            {
                sId = info.item_id.ToString();
                nLength = sId.Length;
                if (this.userInfo.stage_item[i].nItem_type_id == info.item_type_id)
                {
                    // Only item ids with eight decimal digits are filtered; a distribution type
                    // other than 100 leaves that slot untouched for this entry.
                    if (nLength == 8)
                    {
                        //ひとまず上位2桁だけで判定を行う
                        uint nDis = ItemConstants.getDistType(info.item_id);
                        if (nDis != 100)
                        {
                            continue;
                        }
                    }                  

                    this.userInfo.stage_item[i].nItem_id = info.item_id;
                    this.userInfo.stage_item[i].storeItemInfo = info;                        

				}
			}
		}
	}

	void createFPSLabel()
    {
        GUIManager guiManager = Singleton<GUIManager>.getInstance();
        ScreenSetting setting = config.getScreenSetting();
		
        // Placed half the design width and height from the panel origin with a bottom-left pivot;
        // for 640x960 the position is (-320, -480).
        UILabel func = guiManager.createUILabel(string.Empty,
                                                new Vector3(-(setting.manualWidth / 2f), -(setting.manualHeight / 2f), 0),
												"fpsLabel", panel.transform, UIWidget.Pivot.BottomLeft);
        func.depth = 0;
        func.effectStyle = UILabel.Effect.Outline;
        func.effectColor = Color.black;
        func.fontSize = 20;

        fpsLabel = func;
    }

    void createDbgLabel()
    {
        GUIManager guiManager = Singleton<GUIManager>.getInstance();
        ScreenSetting setting = config.getScreenSetting();

        // Top-left counterpart of the FPS label, as wide as the design resolution and growing in
        // height as text is added.
        UILabel func = guiManager.createUILabel(string.Empty,
                                                new Vector3(-(setting.manualWidth/2f), (setting.manualHeight/2f), 0),
                                                "dbgLabel", panel.transform, UIWidget.Pivot.TopLeft);
        func.depth = 0;
        func.effectStyle = UILabel.Effect.Outline;
        func.effectColor = Color.black;
        func.fontSize = 12;
        func.overflowMethod = UILabel.Overflow.ResizeHeight;
        func.width = setting.manualWidth;

        dbgLabel = func;
    }

    void lifeTimeCount()
    {
        if (userInfo != null)
        {
            // A cycle of 0 means no recovery is configured; it would also make the modulo below
            // divide by zero.
            if (userInfo.nRecoveryCycle == 0)
            {
                return;
            }

            // At full life the countdown is held at 0.
            if (userInfo.life == userInfo.max_life)
            {
                userInfo.rest_times = 0;
                return;
            }

            // Decremented before the checks below, so it keeps falling on frames where no
            // one-second tick is taken.
            restTimeCount -= Time.deltaTime;
            // A countdown already at 0 while life is below max grants one life at once and
            // restarts a full cycle; this is how recovery resumes after life drops from max.
            if ((int)userInfo.rest_times == 0)
            {
                userInfo.rest_times = userInfo.nRecoveryCycle;
                userInfo.life += 1;
                return;
            }

            // One tick per real second. With cycle 300 and rest_times 1, the tick brings
            // rest_times to 0, and 0 % 300 is 0, so life rises by one and the countdown restarts
            // at 300, or stays at 0 if life reached max.
            if ((0 < userInfo.rest_times) && (restTimeCount <= 0))
            {
                restTimeCount = 1f;
                userInfo.rest_times -= 1;
                if (userInfo.rest_times % userInfo.nRecoveryCycle == 0)
                {
                    userInfo.life += 1;
                    if (userInfo.life == userInfo.max_life)
                    {
                        userInfo.rest_times = 0;
                    }
                    else
                    {
                        userInfo.rest_times = userInfo.nRecoveryCycle;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the label without touching dbgTxtList, so the next addDbgLabelText call replaces
    /// this text with the stored lines.
    /// </summary>
    public void setDbgLabelText(string sValue)
    {
        this.dbgLabel.text = sValue;
    }

    public void addDbgLabelText(string sValue)
    {
        string sText = string.Empty;

        // Drops the oldest line first so at most 30 lines are kept; the text is then rebuilt from
        // the whole list, with each line ending in a newline.
        if (30 <= dbgTxtList.Count)
        {
            dbgTxtList.RemoveAt(0);
        }

        dbgTxtList.Add(sValue);

        foreach (string sList in dbgTxtList)
        {
            sText += sList + "\n";
        }

        this.dbgLabel.text = sText;
    }
}
