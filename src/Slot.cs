/*
 * Drives a three-reel slot on a UI panel. setDrawNum queues stock entries that light up to four
 * lamps, and rotateStart takes one entry to draw a bonus by weight, pick stop positions and an
 * effect, then start the reels either at once or after a step effect. The reels report back
 * through callbacks: when the left reel stops the right is ordered to stop, and when the right
 * stops the center is either stopped or handed to the Lizhi start delegate. Once all reels stop, a
 * bonus blinks and plays a jingle before the all-stop delegate fires, while a miss fires it at
 * once. showClearBonus flies leftover stock lamps to the score and reports their summed score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////
//================================
// スロット処理クラス
//================================
public class Slot : MonoBehaviour
{
    /// <summary>
    /// One queued spin: the draw count it was earned at and the lamp color derived from that count
    /// by SlotSetting.getLampColor.
    /// </summary>
    private class StockData
    { 
        public uint nDrawNum;
        public int nLampColor;
    }

    public delegate void OnAllReelStopedDelegate(SlotBonusData.Data bonus);
    public delegate void OnClearBonusEndDelegate(int score);
    /// <summary>
    /// Receives the stop pattern and the cap color set for this spin, so the Lizhi effect can show
    /// the same outcome the reels will land on.
    /// </summary>
    public delegate void OnLizhiModeStartDelegate(SlotBonusData.Data bonus, SlotEffectData.Data effect, int[] pattern, int capCol);
    /// <summary>
    /// isLizhi is bLizhiFlag as set by lotteryPattern, fired before any reel starts.
    /// </summary>
    public delegate void OnLotteryDelegate(SlotBonusData.Data bonus, SlotEffectData.Data effect, bool isLizhi);

    // 定数
    private const float BEZIE_CP_VALUE = -100.0f; // ベジェの-100位置
    /// <summary>
    /// Used both as the lamp flight time and as the duration of the score popup that follows.
    /// </summary>
    private const float BEZIE_ARRIVAL_TIME = 0.4f;
    /// <summary>
    /// Together with SLOT_Y, the fixed local position Awake gives the slot.
    /// </summary>
    private const int SLOT_X = 16;

    // スロットのデータ
    private const int SLOT_Y = 300;
    /// <summary>
    /// Indexed by SlotSetting.REEL_LEFT, REEL_CENTER and REEL_RIGHT; filled by makeReel.
    /// </summary>
    private Reel[] reelList = new Reel[3];
    /// <summary>
    /// FIFO of earned spins; entry i drives lamp i in updateLamp and showClearBonus.
    /// </summary>
    private Queue<StockData> stockDataQueue;
    /// <summary>
    /// Kept in step with stockDataQueue: setDrawNum raises it only when it also enqueues,
    /// rotateStart lowers it when it dequeues, and showClearBonus and resetDebugData zero both.
    /// </summary>
    private int nRotStock; // 回すスロットのストック数(最大4)
    // ボーナスのデータ
    private SlotBonusData.Data prevBonus;
    /// <summary>
    /// The effect drawn for the current spin; read by rotateReel and handed to the Lizhi start
    /// delegate from stopReelCallBack.
    /// </summary>
    private SlotEffectData.Data effectData;
    // 回転数
    private int nCurrentDrawNum;
    // ストップポジション
    private int[] nStopPattern;
    // リーチ告知演出フラグ
    private bool bLizhiFlag;
    // エフェクト中か
    private bool bEffectPlaying;
    // ランプのスプライト
    private UISprite[] lampSprList;
    // 瓶のスプライト
    private UISprite[] capSprList;
    // エフェクトマネージャ
    private StepEffectManager stepMng;
    // ハズレ演出を行うかのフラグ
    private bool bPuzzleFinish;
    // コールバック
    private OnLotteryDelegate delLottery;
    /// <summary>
    /// The Slot calls these delegates without owning them; a null delegate is skipped at each call
    /// site.
    /// </summary>
    private OnLizhiModeStartDelegate delLizhiStart;
    private OnAllReelStopedDelegate delAllStop;
    private OnClearBonusEndDelegate delClearEnd;
    // コンフィグマネージャ
    private Configure config;
    // ボーナスの合計スコア
    private int nTotalBonusScore;
    // 箱移動演出中のカウント
    private int nLampCount;
    // 移動演出のゲームオブジェクト
    private GameObject effectGo;
    // スコア位置
    private Vector3 scorePos;
    // アウラゲージのオブジェクト
    private GameObject aulaGo;
    // デプス
    private UIPanel panel;
    // デプススイッチャー
    private DepthSwitcher switcher;
    // 現在セット済みキャップの色
    private int currentCapCol;
    // サウンド
    private SoundManager sndMng;
    // リールが回転した数のカウンタ
    private int nRotReelCnt;
    // 裏リーチを出すか
    private bool bHazureLizhi;
    // リーチ演出抽選データ
    private LizhiEffectBase.E_LizhiType overWriteLizhiType;
    // リーチ演出ルート
    private int overWriteLizhiRoute = -1; // Editor制御用
    
    // ランプへのパス
    private readonly string LAMP_GO_NAME = "SlotStockLamp/StockLamp";

    ///////////////////////////////////////////////////
    // Delegate, Getter/Setter
    ///////////////////////////////////////////////////
    public OnAllReelStopedDelegate OnAllReelStoped
    {
        // The reels call this delegate through stopReelCallBack and blinkEndCallBack once the spin
        // has settled.
        get { return this.delAllStop; }
        set { this.delAllStop = value; }
    }

    /// <summary>
    /// Assigned by the owner; stopReelCallBack invokes it when the right reel stops during a Lizhi
    /// spin.
    /// </summary>
    public OnLizhiModeStartDelegate OnLizhiModeStart
    {
        get { return this.delLizhiStart; }
        set { this.delLizhiStart = value; }
    }

    /// <summary>
    /// Assigned by the owner; both rotateReel overloads invoke it right after a spin's bonus and
    /// effect are drawn.
    /// </summary>
    public OnLotteryDelegate OnLottery
    {
        get { return this.delLottery; }
        set { this.delLottery = value; }
    }

    /// <summary>
    /// Assigned by the owner; showClearBonus and the last lamp arrival report the clear bonus score
    /// through it.
    /// </summary>
    public OnClearBonusEndDelegate OnClearBonusEnd
    {
        get { return this.delClearEnd; }
        set { this.delClearEnd = value; }
    }

    // スロットストック数の取得
    public uint RotateStock
    {
        // Exposes nRotStock, which never goes below 0, so the cast to uint is direct.
        get { return (uint)this.nRotStock; }
    }

    // 演出中確認
    public bool IsEffectPlaying
    {
        // True from the moment a step effect starts until stepEffectFinishCallBack starts the
        // reels.
        get { return this.bEffectPlaying; }
    }

    // ハズレモードにするか
    public bool IsPuzzleFinished
    {
        // The value is passed to every reel as its rotateStart flag.
        get { return this.bPuzzleFinish; }
        set { this.bPuzzleFinish = value; }
    }

    /// <summary>
    /// 0 means ex mode is on and -1 means off; the value is also passed to
    /// SlotBonusData.getDataList, so it selects which bonus table is drawn from.
    /// </summary>
    private int nExMode = -1;
    public bool IsExMode
    {
        get 
        {
            if (nExMode == 0) { return true; }
            return false; 
        }
    }

    /// <summary>
    /// Must run before any other call, since it creates the queue, the step effect manager, the
    /// lamps and the reels.
    /// </summary>
    private void Awake()
    {
        // サウンド
        this.sndMng = Singleton<SoundManager>.getInstance();
        // スロットデータのクリア
        this.stockDataQueue = new Queue<StockData>();
        this.stockDataQueue.Clear();
        
        // コンフィグの実体を拾っておく
        this.config = AccessInstance<Configure>.getComponent();

        // エフェクト
        this.stepMng = new StepEffectManager();
        // Routes the end of every step effect to stepEffectFinishCallBack, which is where reels
        // start after an effect.
        this.stepMng.OnStepEffectFinish = new StepEffectManager.OnStepEffectFinishDelegate(this.stepEffectFinishCallBack);

        // ストック数・ボーナスデータのクリア
        this.nRotStock = 0;
        this.prevBonus = null;
        this.nCurrentDrawNum = 0;
        this.bLizhiFlag = false;
        this.bPuzzleFinish = false;
        this.nExMode = -1;

        // スロット位置の設定
        this.transform.localPosition = new Vector3(SLOT_X, SLOT_Y, 0);

        this.panel = this.gameObject.GetComponent<UIPanel>();
        this.switcher = this.gameObject.GetComponent<DepthSwitcher>();

        // Lamps are built before reels, but neither step depends on the other.
        this.makeLamp();
        this.makeReel();
    }

    ///////////////////////////////////////////////////
    // メソッド
    ///////////////////////////////////////////////////

    //==============================
    //=== 煌き演出の設定
    //==============================
    public void setExMode()
    {
        // Creates the aura object only once; repeated calls just keep ex mode on.
        nExMode = 0;
        if (aulaGo == null)
        {
            aulaGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
                    "UI/Common/04_Game/KN_04PrfSlotAula", this.transform, "spFireSet");
        }
    }

    //==============================
    //=== ストック数に応じてランプを光らせる
    //==============================
    // ランプ関係
    private void makeLamp()
    {
        // Matches SlotSetting.MAX_STOCK, which updateLamp loops over.
        int col = 4;    // ランプは常に4個

        this.lampSprList = new UISprite[col];

        GameObject go = null;

        string name = string.Empty;

        // ランプは最大4個存在させる
        for (int i = 0; i < col; i++)
        {
            // Looks up StockLamp1 through StockLamp4 by appending the 1-based number.
            go = base.transform.Find(LAMP_GO_NAME + (i + 1)).gameObject;
            lampSprList[i] = go.GetComponent<UISprite>();

            // 最初は何も点灯してない状態で
            name = SlotSetting.getLampName((int)SlotSetting.E_LampColor.NONE);
            lampSprList[i].spriteName = name;
        }
    }

    /// <summary>
    /// Lights one lamp per queued entry in queue order and resets the rest. For example, two queued
    /// entries with GREEN and RED light lamps 0 and 1 in those colors and set lamps 2 and 3 to
    /// NONE.
    /// </summary>
    public void updateLamp()
    {
        if (stockDataQueue == null) { return; }

        StockData[] aryStock = stockDataQueue.ToArray();

        if (aryStock == null) { return; }

        int stockMax = aryStock.Length;

        // ストック数に応じてランプを光らせるスプライトを変更する
        for (int i = 0; i < SlotSetting.MAX_STOCK; i++)
        {
            // Reads the same as i < stockMax.
            if (i <= stockMax - 1)
            {
                int type = aryStock[i].nLampColor;
                lampSprList[i].spriteName = SlotSetting.getLampName(type);
            }
            else
            {
                // 溜まってないランプは何も光らせない
                lampSprList[i].spriteName = SlotSetting.getLampName((int)SlotSetting.E_LampColor.NONE);
            }
        }        
    }

    //==============================
    //=== リール設定
    //==============================
    // リールの絵柄データ
	protected void makeReel()
    {
        if (this.gameObject == null)
        {
            return;
        }

        // Indexed by reel position, so entry i holds the pattern for reel i.
        ReelPatternData.Data[] dataList = ReelPatternData.getDataList();

        // リール
        Transform reel = null;
        // パネルオブジェクト
        GameObject panelGo = null;
        // ReelSetのオブジェクト
        Transform reelSetGo = this.transform.Find(SlotSetting.REEL_SET_GO_NAME);

        this.capSprList = new UISprite[3];

        for (int i = 0; i < 3; i++)
        {
            // リールオブジェクトのロード
            reel = reelSetGo.Find(SlotSetting.REEL_GO_NAMES[i]);

            // ReelBase/ReelCap　ビンのオブジェクトの取得
            string name = SlotSetting.REEL_SET_PREFIXS[i] + SlotSetting.BOTTLE_CAP_GO_NAME;
            // The cap sprite path is prefixed per reel, e.g. "L" + BOTTLE_CAP_GO_NAME for the left
            // reel.
            capSprList[i] = reel.Find(name).GetComponent<UISprite>();
            
            // Panelオブジェクトの取得
            panelGo = reel.Find(SlotSetting.PANEL_GO_NAME).gameObject;

            // リールのコンポーネント追加
            reelList[i] = panelGo.AddComponent<Reel>();

            // リールの絵柄データを渡す
            // リールが絵柄データへの参照を渡したあと、独自のRectを作るため負荷は一瞬
            reelList[i].setReelData(dataList[i], SlotBonusData.E_BonusType.BONUS_SMALL_SEED);

            // 停止コールバックを設定
            reelList[i].OnStopReel = this.stopReelCallBack;
            // All three reels share the same callbacks and identify themselves by the pos
            // argument.
            reelList[i].OnBlinkEnd = this.blinkEndCallBack;
            
            // 回転開始コールバックを設定
            reelList[i].OnStartReel = this.startReelCallBack;
        }
    }

    //==============================
    //=== 回転数に応じて瓶の色を変える
    //==============================
    protected int changeBottleCap(uint drawNum)
    {
        // Returns 0, which is E_ReelCapColor.WHITE, if the cap sprites are not built yet.
        if (capSprList == null)
        {
            return 0;
        }

        // 回転までの回転数から瓶の色を決める
        int type = SlotSetting.getReelCapColor(drawNum);

        // 取得したスプライトを変更する 
        for (int i = 0; i < 3; i++) 
        {
            // All three caps get the same color; for example, drawNum 12 falls in the 6–20 band
            // and becomes PURPLE (1).
            capSprList[i].spriteName = SlotSetting.getReelCapName(type);        
        }

        // タイプを返す
        return type;
    }

    //==============================
    //=== 更新処理
    //==============================
    void Update()
    {
        // Advances the step effect each frame; its finish callback is what starts the reels after
        // an effect.
        stepMng.updateEffect();
    }

	//==============================
    //=== スロットボーナスの抽選
    //==============================
    protected SlotBonusData.Data lotteryBonus(uint drawNum, int exmode)
    {
        // 抽選データを取得
        List<SlotBonusData.Data> dataList = SlotBonusData.getDataList(drawNum, exmode);

		// 1～65535の乱数を発生させる
		int rnd = UnityEngine.Random.Range(1, 65536);

		// 抽選個数分ループする
		int nowWeight = 0;
        // Weighted draw over rnd in 1–65535. For example, weights 100 and 200 return the first
        // entry for rnd 1–100 and the second for 101–300, and anything above 300 returns null,
        // which the rest of the slot treats as a miss.
        foreach (SlotBonusData.Data data in dataList)
        {
            int weight = data.getWeight();
			nowWeight += weight;
			
			// 乱数とウエイトの兼ね合いで型を決める
			if (rnd <= nowWeight)
				return data;
		}

		// 該当するデータがなければnullを返す
		return null;
    }

    //==============================
    //=== ボーナスデータから抽選
    //==============================
    protected int[] lotteryPattern(SlotBonusData.Data data, bool lizhiSw = true)
    {
        // Returns one stop index per reel and, when lizhiSw is true, sets bLizhiFlag for this
        // spin.
        int i;

        int col0 = 0;
        int col1 = 0;
        int col2 = 0;

        int[] ret = new int[3];

        // リーチフラグを0に戻しておく
        bool lizhiFlag = false;

        // ボーナスのデータがなければハズレの抽選
		if (data == null)
        {
            // 抽選ポイント
            int lotP = UnityEngine.Random.Range(0, 101);
            // リーチ確率
            int lizhiP = Mathf.CeilToInt(6);

            // 止ポイントがリーチ確率下回ればリーチとして、抽選
            if (lotP <= lizhiP || bHazureLizhi == true)
            {
                // Reached when lotP (0–100) is at most 6, which is 7 of 101 values, or when
                // bHazureLizhi forces it. The level from nCurrentDrawNum picks a weighted type,
                // and the left and right reels stop on that type's panel.
                int level = SlotSetting.getLevel((uint)nCurrentDrawNum);

                LizhiWeightData.Data lwData = LizhiWeightData.LotteryData(level);

                col0 = SlotSetting.getPatternIdx(lwData.nBonusType, reelList[0].getReelPattern());
                // The center reel lands next to the matching panel, so only two of the three reels
                // line up.
                col1 = SlotSetting.getNearStopIdx(lwData.nBonusType, reelList[1].getReelPattern());
                col2 = SlotSetting.getPatternIdx(lwData.nBonusType, reelList[2].getReelPattern());

                lizhiFlag = true;
            }
            else
            {
                // ランダム抽選
                col0 = UnityEngine.Random.Range(0, reelList[0].getPatternLength() - 1);

                // 絵柄数nCol0によって完全ランダムの代入を行う
                int panel0 = reelList[0].getPanelNum(col0);

                // 絵柄数を取ってタイプを出す
                int panel2 = 0;
                do
                {
                    col2 = UnityEngine.Random.Range(0, reelList[2].getPatternLength() - 1);
                    panel2 = reelList[2].getPanelNum(col2);
                } while (panel0 == panel2);

                // 真ん中を絵柄数以内でランダムに決める
                col1 = UnityEngine.Random.Range(0, reelList[1].getPatternLength() - 1);
            }

            // Every branch fills all three slots, so the length check in rotateReel passes for any
            // miss.
            ret[0] = col0;
            ret[1] = col1;
            ret[2] = col2;
        }
        // あたりなら本格的に抽選する
        else
        {
            // A hit lines up the bonus type's panel on all three reels. Only DIARY and SMALL_SEED
            // mark the spin as Lizhi, while LUCkY, SPECIAL and JACKPOT stop straight through. A
            // type not listed leaves ret as all zeros.
            switch (data.nBonusType)
            {
                // 黒塗り
                case (int)SlotBonusData.E_BonusType.BONUS_DIARY:
                    for (i = 0; i < 3; i++)
                    {
                        ret[i] = SlotSetting.getPatternIdx((int)SlotBonusData.E_BonusType.BONUS_DIARY, reelList[i].getReelPattern());
                    }
                    lizhiFlag = true;
                    break;
                // 小当たり
                case (int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED:
                    for (i = 0; i < 3; i++)
                    {
                        ret[i] = SlotSetting.getPatternIdx((int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED, reelList[i].getReelPattern());
                    }
                    lizhiFlag = true;
                    break;
                // ラッキー
                case (int)SlotBonusData.E_BonusType.BONUS_LUCkY:
                    for (i = 0; i < 3; i++)
                    {
                        ret[i] = SlotSetting.getPatternIdx((int)SlotBonusData.E_BonusType.BONUS_LUCkY, reelList[i].getReelPattern());
                    }
                    break;
                // スペシャル
                case (int)SlotBonusData.E_BonusType.BONUS_SPECIAL:
                    for (i = 0; i < 3; i++)
                    {
                        ret[i] = SlotSetting.getPatternIdx((int)SlotBonusData.E_BonusType.BONUS_SPECIAL, reelList[i].getReelPattern());
                    }
                    break;
                case (int)SlotBonusData.E_BonusType.BONUS_JACKPOT:
                    for (i = 0; i < 3; i++)
                    {
                        ret[i] = SlotSetting.getPatternIdx((int)SlotBonusData.E_BonusType.BONUS_JACKPOT, reelList[i].getReelPattern());
                    }
                    break;
            }
        }

        // 抽選フラグに代入
        if(lizhiSw){this.bLizhiFlag = lizhiFlag;}

        // With lizhiSw false, bLizhiFlag keeps whatever value it had from before.
        return ret;
    }

    //==============================
    //=== ボーナスデータから演出抽選
    //==============================
    protected SlotEffectData.Data lotteryEffectData(SlotBonusData.Data bonus)
    {
        // A miss draws from the effect table with key -1; a hit uses its bonus type as the key.
        SlotEffectData.Data data = null;
        if (bonus == null)
        {
            data = SlotEffectData.LotteryData(-1);
        }
        else
        {
            data = SlotEffectData.LotteryData(bonus.nBonusType);
        }
        return data;
    }

    //==============================
    //=== 回転ストックを＋する
    //==============================
    public void setDrawNum(uint draw)
    {
        // 演出スキップ
        if (this.config != null && this.config.bSlotStop)
        {
            return;
        }
        // With the stock queue empty and the reels stopped, prev is 0 and the lamp is not
        // refreshed here.
        int prev = this.nRotStock;
        this.nRotStock++;
        // For example, with 4 in stock a new draw raises the count to 5, which is reset to 4
        // before returning without enqueuing, so the newest draw is dropped.
        if (this.nRotStock > SlotSetting.MAX_STOCK)
        {
            this.nRotStock = SlotSetting.MAX_STOCK;
            return;
        }

        // スロットデータスロットデータ
        StockData stock = new StockData();
        stock.nDrawNum = draw;
        stock.nLampColor = SlotSetting.getLampColor(draw);

        this.stockDataQueue.Enqueue(stock);

        // ランプを光らせる
        // リール回転中は、ストック+しない
        if (!this.checkAllReelStoped())
        {
            // While the reels spin the lamps are refreshed at once.
            updateLamp();
        }
        // 回転上がり時はストック
        else if (prev != 0)
        {
            // When the reels are stopped and stock already existed, the lamps are refreshed too; a
            // first stock taken while stopped leaves them as they are.
            updateLamp();
        }
    }

    //==============================
    //=== デプス切り替え
    //==============================
    public void switchDepth(bool flag)
    {
        if (flag)
        {
            // Both depths come from the DepthSwitcher on the same object.
            this.panel.depth = this.switcher.nAdvanceDepth;
        }
        else
        {
            this.panel.depth = this.switcher.nNormalDepth;
        }
    }

    //==============================
    //=== デバッグスロットストック数を設定
    //==============================
    public void setDebugData(uint draw, uint stock)
    {
        // Replaces the whole queue with stock copies of one draw count. The lamps are not
        // refreshed here.
        this.stockDataQueue.Clear();
        StockData data = null;
        for (uint i = 0; i < stock; i++)
        {
            data = new StockData();
            data.nDrawNum = draw;
            data.nLampColor = SlotSetting.getLampColor(draw);

            this.stockDataQueue.Enqueue(data);
        }
        this.nRotStock = (int)stock;
    }

    //==============================
    //=== デバッグデータのリセット
    //==============================
    public void resetDebugData()
    {
        this.stockDataQueue.Clear();
        this.nRotStock = 0;
    }

    //==============================
    //=== ハズレ確率の上書き
    //==============================
    public void setHazureLizhi(bool flag)
    {
        // When true, every miss goes through the near-miss branch of lotteryPattern.
        this.bHazureLizhi = flag;
    }

    //==============================
    //=== リーチ演出タイプの上書き
    //==============================
    public void setLizhiType(LizhiEffectBase.E_LizhiType type)
    {
        // Applied in rotateReel whenever it differs from NONE.
        this.overWriteLizhiType = type;
    }

    //==============================
    //=== リーチ演出ルートの上書き
    //==============================
    public void setLizhiRoute(int nSelect)
    {
        // Pass -1 to turn the override off again.
        this.overWriteLizhiRoute = nSelect;
    }
    
    //==============================
    //=== 回転開始処理
    //==============================
    public void rotateStart(float interval, SlotBonusData.E_BonusType type = SlotBonusData.E_BonusType.BONUS_NONE, bool effectSw = false)
    {
        // 演出スキップ
        if (this.config != null && this.config.bSlotStop)
        {
            return;
        }

        // リールが回転中なら処理しない
        if (!this.checkAllReelStoped()) { return; }

        // エフェクト演出中なら処理しない
        if (this.bEffectPlaying) { return; }

        // Does nothing when stock is zero, so calls made with no stock are ignored.
        if (this.nRotStock > 0)
        {
            this.nRotStock--;
            if (this.nRotStock <= 0)
            {
                this.nRotStock = 0;
            }
            // Reached only if the counter and the queue have drifted apart; the spin is abandoned
            // after a debug break.
            if (this.stockDataQueue.Count <= 0)
            {
                DebugUtil.LogError("No Stock Data");
                DebugUtil.Break();
                return;
            }

            // Entries are taken first in, first out, so the oldest stock spins first and decides
            // the cap color that the Lizhi delegate later receives.
            StockData data = this.stockDataQueue.Dequeue();
            // 入力された回転数によって瓶の色を変更する (変更した色の情報を引数で渡す)
            this.currentCapCol = changeBottleCap(data.nDrawNum);

            // ボーナスタイプが指定されていなかったら通常抽選
            if (type == SlotBonusData.E_BonusType.BONUS_NONE)
            {
                // リールが回る前に抽選
                this.rotateReel(data.nDrawNum, interval, bPuzzleFinish);
            }
            else
            {
                // 指定されたタイプを抽選から外す
                this.rotateReel(data.nDrawNum, type, interval, effectSw);
            }
        }
    }

    //==============================
    // クリアボーナス表示
    //==============================
    public void showClearBonus(GameObject effGo, Vector3 scorePos)
    {
        // Needs an effect parent, stopped reels and no running effect; otherwise nothing happens
        // and no callback fires.
        if( effGo == null ){ return; }

        if (!checkAllReelStoped()) { return; }

        if (IsEffectPlaying) { return; }

        // With nothing in stock the clear bonus ends at once with a score of 0.
        int cnt = stockDataQueue.Count;
        if (cnt <= 0)
        {
            if (delClearEnd != null)
            {
                delClearEnd(0);
            }
            return;
        }
        
        GUIManager guiMng = Singleton<GUIManager>.getInstance();

        GameObject cloneGo = null;
        GameObject lampGo = null;
        GameObject moveLampGo = null;

        Vector3 lampPos = Vector3.zero;
        Vector3 endCP = Vector3.zero;
        Vector3 startCP = Vector3.zero;
        
        StockData[] aryData = stockDataQueue.ToArray();

        // ベジェ移動
        int DEPTH = 5000;
        
        this.effectGo = effGo;
        this.scorePos = scorePos;

        // ボーナスランプ移動
        for (int i = 0; i < cnt; i++)
        {
            // Lamp i matches queue entry i, the same pairing updateLamp uses.
            lampGo = lampSprList[i].gameObject;
            // ランプの初期位置
            lampPos = lampGo.transform.localPosition;
            // 親からの相対位置に変更
            lampPos += base.gameObject.transform.localPosition;
            
            // ランプ移動予定地点作成
            cloneGo = guiMng.createPrefabForNGUI(
                "UI/Common/04_Game/KN_04PrfSlotLamp",
                effGo.transform, "LampObj" + i);
            
            moveLampGo = cloneGo.transform.Find("Lamp").gameObject;
            UISprite lampSpr = moveLampGo.GetComponent<UISprite>();
            // ランプ個数取得
            lampSpr.spriteName = SlotSetting.getLampName(aryData[i].nLampColor);
            // Flying lamps draw above the UI, one depth step apart so later lamps sit on top.
            lampSpr.depth = DEPTH + i;

            // コールバックの設定
            BezieObj bezieObj = cloneGo.GetComponent<BezieObj>();
            // The StockData rides along so lampArraivalCallBack can score its color.
            bezieObj.Paramter = aryData[i];
            bezieObj.OnArrival = lampArraivalCallBack;

            // Both control points sit 100 units below their end points, which bends the path
            // downward.
            endCP = new Vector3(lampPos.x, lampPos.y + BEZIE_CP_VALUE, 0.0f);
            startCP = new Vector3(scorePos.x, scorePos.y + BEZIE_CP_VALUE, 0.0f);
            
            bezieObj.transform.localPosition = lampPos;
            bezieObj.setup(lampPos, scorePos, endCP, startCP, BEZIE_ARRIVAL_TIME, 0.0f);
        }

        // Arrivals count down from here; the score is reported after the last one.
        nLampCount = cnt;
        nTotalBonusScore = 0;

        // The stock is consumed as soon as the lamps launch, so the updateLamp call below darkens
        // all four lamps.
        stockDataQueue.Clear();
        this.nRotStock = 0;

        updateLamp();
    }

    //==============================
    //=== リール停止命令
    //==============================
    public void rotateStop(int pos)
    {
        // Positions outside 0–2 are ignored.
        if (pos < 0 || pos >= 3)
        {
            return;
        }

        // 演出抽選はここにかいてもいいが、入力値が変わるかもしれないので別の場所に移動
        // リールの回転速度
        float speed = 0.0f;

        // 演出音を再生するかどうかはリールのスタートボタンが推されたときにすでに抽選されていて、
        // ここでも判定できると思う。

        // 速度を変更
        if (bLizhiFlag)
        {
            // A Lizhi spin stops at 0.5 and a normal one at 0.25; stopReelCallBack applies the
            // same rule to the reels it chains.
            speed = 0.5f;
        }
        else
        {
            speed = 0.25f;
        }
        // リールの回転を止める
        reelList[pos].rotateStop(speed);
    }

    //==============================
    //=== リールの一時停止
    //==============================
    public void pause(bool flg)
    {
        // Pauses or resumes all three reels together.
        for (int i = 0; i < 3; i++)
        {
            reelList[i].pause(flg);
        }
    }

    //==============================
    //=== リールの強制停止
    //==============================
    public void forceStop(int pos)
    {
        if (pos < 0 || pos >= 3)
        {
            return;
        }

        // リールの回転を強制で止める
        reelList[pos].forceStop();
    }

    //==============================
    //=== 待機状態かを返す
    //==============================
    public bool isWaiting()
    {
        // Idle means stopped reels, no effect running and no stock left to spin.
        bool boSlot = (this.checkAllReelStoped() && !this.bEffectPlaying && this.nRotStock == 0);
        return boSlot;
    }

	//==============================
    //=== ボーナスによって煌き演出を変更
    //==============================
    public void checkExMode(SlotBonusData.Data bonus)
    {
        // SMALL_SEED ends ex mode and removes the aura, DIARY starts it, and any other type leaves
        // it unchanged.
        if (bonus == null) { return; }

        if (bonus.nBonusType == (int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED)
        {
            nExMode = -1;
            if (aulaGo != null)
            {
                GameObject.Destroy(aulaGo);
                aulaGo = null;
            }
        }
        else if (bonus.nBonusType == (int)SlotBonusData.E_BonusType.BONUS_DIARY)
        {
            nExMode = 0;
            if (aulaGo == null)
            {
                aulaGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
                    "UI/Common/04_Game/KN_04PrfSlotAula", this.transform, "spFireSet");
            }
        }
    }

    //==============================
    //=== スロットを動かす
    //==============================
    protected void rotateReel(uint drawNum, float delayTime, bool stopFlag)
    {
        // Draws in this order: bonus, stop pattern, effect. The pattern step sets bLizhiFlag,
        // which the rest of this method reads.
        SlotBonusData.Data bonus = this.lotteryBonus(drawNum, this.nExMode);

        this.nStopPattern = this.lotteryPattern(bonus);

        this.effectData = this.lotteryEffectData(bonus);

        // Editor overrides replace fields on the drawn effect data.
        if (this.overWriteLizhiType != LizhiEffectBase.E_LizhiType.NONE)
        {
            this.effectData.nLizhiEffect = (int)this.overWriteLizhiType;
        }
        if (this.overWriteLizhiRoute != -1)
        {
            this.effectData.nLizhiRoute = this.overWriteLizhiRoute;
        }

        // Stored before the length check so the stop callbacks always see this spin's bonus.
        this.prevBonus = bonus;

        if (this.nStopPattern == null || this.nStopPattern.Length != 3)
        {
            DebugUtil.LogError("Invalid Pattern Length");
            DebugUtil.Break();
            return;
        }

        // Listeners learn the outcome before any reel moves.
        if (this.delLottery != null)
        {
            this.delLottery(bonus, this.effectData, this.bLizhiFlag);
        }

        // A step effect runs only if the effect defines one and the spin is a hit or a Lizhi. In
        // that case stepEffectFinishCallBack starts the reels with a fixed 0.2 delay instead of
        // delayTime.
        if (effectData.nStepEffect1 != 0)
        {
            // 当たった or リーチだった
            if (bonus != null || this.bLizhiFlag == true)
            {
                int effectNo = effectData.nStepEffect1;
                // makeStepParam returns null for every type except POST_LIZHI_EFFECT.
                stepMng.generateEffect(effectNo, this.gameObject, this.makeStepParam(effectNo, delayTime));
                bEffectPlaying = true;
            }
            // 絵柄の回転予約
            else
            {
                // 3つのリールに絵柄No.を送る
                for (int i = 0; i < 3; i++)
                {
                    reelList[i].rotateStart(nStopPattern[i], delayTime, bPuzzleFinish);
                }
            }
        }
        else
        {
            // 3つのリールに絵柄No.を送る
            for (int i = 0; i < 3; i++)
            {
                reelList[i].rotateStart(nStopPattern[i], delayTime, bPuzzleFinish);
            }
        }
    }
    
    /// <summary>
    /// Forces a given bonus type, drawn from the table for mode -1 instead of nExMode. effectSw
    /// decides both whether bLizhiFlag is updated and whether a step effect may run, and the reels
    /// always get false as their flag.
    /// </summary>
    protected void rotateReel(uint drawNum, SlotBonusData.E_BonusType type, float delayTime, bool effectSw)
    {
        // 強制当選したいボーナス:デバッグ用　modeにタイプを入れるので、タイプ指定時は-1を入れておく
        int exMode = -1;
        SlotBonusData.Data bonus = SlotBonusData.getData(drawNum, exMode, (int)type);

        // With effectSw false, bLizhiFlag keeps its previous value, which the stop callbacks then
        // read.
        this.nStopPattern = this.lotteryPattern(bonus, effectSw);

        this.effectData = this.lotteryEffectData(bonus);

        if (this.overWriteLizhiType != LizhiEffectBase.E_LizhiType.NONE)
        {
            this.effectData.nLizhiEffect = (int)this.overWriteLizhiType;
        }
        if (this.overWriteLizhiRoute != -1)
        {
            this.effectData.nLizhiRoute = this.overWriteLizhiRoute;
        }

        this.prevBonus = bonus;

        if (this.nStopPattern == null || this.nStopPattern.Length != 3)
        {
            DebugUtil.LogError("Invalid Pattern Length");
            DebugUtil.Break();
            return;
        }
        
        if (delLottery != null)
        {
            delLottery(bonus, effectData, this.bLizhiFlag);
        }

        // 次の演出が無い場合直接リールにパターンを送る
        if (effectData.nStepEffect1 != 0 && effectSw)
        {
            // 当たった or リーチだった
            if (bonus != null || this.bLizhiFlag == true)
            {
                int effectNo = effectData.nStepEffect1;
                stepMng.generateEffect(effectNo, this.gameObject, this.makeStepParam(effectNo, delayTime));
                bEffectPlaying = true;
            }
            else
            {
                // 3つのリールに絵柄No.を送る
                for (int i = 0; i < 3; i++)
                {
                    reelList[i].rotateStart(nStopPattern[i], delayTime, false);
                }
            }
        }
        else
        {
            // 3つのリールに絵柄No.を送る
            for (int i = 0; i < 3; i++)
            {
                reelList[i].rotateStart(nStopPattern[i], delayTime, false);
            }
        }
    }

    //==============================
    //=== リール全てが停止したかのチェック
    //==============================
    public bool checkAllReelStoped()
    {
        // True only when all three reels report REEL_STOP.
        int num = 0;
        for (int i = 0; i < 3; i++)
        {
            if (reelList[i].Status == Reel.E_Phase.REEL_STOP)
            {
                num++;
            }
        }

        if (num == 3)
        {
            return true;
        }
        return false;
    }

    //==============================
    //=== ステップエフェクトパラメータを作成する
    //==============================
    protected StepEffectBase.StepParam makeStepParam(int type, float delay)
    {
        // LIZHI_EFFECT, PUZZLE_EFFECT and any other type return null.
        StepEffectBase.StepParam param = null;

        // リーチがなくても、有無を判定できるようになっている
        switch (type)
        {
            case (int)EffectManager.EFFECT_STEP.LIZHI_EFFECT:
                break;
            case (int)EffectManager.EFFECT_STEP.POST_LIZHI_EFFECT:
                param = new StepEffectBase.StepParam();
                param.fDelayTime = delay;
                break;
            case (int)EffectManager.EFFECT_STEP.PUZZLE_EFFECT:
                break;
        }

        return param;
    }

    //==============================
    //=== リール回転開始時コールバック
    //==============================
    protected void startReelCallBack(int pos)
    {
        // The third start ends the spin-start stage: it plays the start sound, resets the count
        // and refreshes the lamps, which now reflect the entry rotateStart already dequeued.
        this.nRotReelCnt++;

        // 最後の三台目のリールが回転を始めたらランプの表示を切る
        if( this.nRotReelCnt >= 3 ){
            // スロットの動作音
            this.sndMng.playSe( (int)SoundManager.E_SeId.REEL_ROTATE_START, false, 1.0f, 1.0f, 0.0f );
            
            this.nRotReelCnt = 0;

            // ランプを消灯する
            updateLamp();
        }
    }
    //==============================
    //=== 停止用コールバック
    //==============================
    protected void stopReelCallBack(int pos)
    {
        // 回転速度
        float speed = 0.0f;
        // 演出音を再生するかどうかはリールのスタートボタンが推されたときにすでに抽選されていて、
        // ここでも判定できると思う。

        // 速度を変更
        if (this.bLizhiFlag)
        {
            // Sets the stop speed of the next reel in the chain: 0.5 for a Lizhi spin and 0.25
            // otherwise.
            speed = 0.5f;
        }
        else
        {
            speed = 0.25f;
        }

        // 逆順でリールを止めているのでこの判定も当然逆になる
        // 左リールを止めたら、右リールを止めるように命令する
        if (pos == (int)SlotSetting.REEL_LEFT)
        {
            // Stopping the left reel only orders the right one to stop, so the all-stopped check
            // is skipped.
            reelList[(int)SlotSetting.REEL_RIGHT].rotateStop(speed);

            // 左右リールが止まった時点で、演出抽選結果を見る
            // 三枚目 = 右に停止予約したリールの音を再生
            this.sndMng.playSe( (int)SoundManager.E_SeId.SLOT_STOP, false, 1.0f, 1.0f, 0.0f );
            return;
        }
        else if (pos == (int)SlotSetting.REEL_RIGHT)
        {
            // 右止めたら演出抽選フラグを確認、演出予約が入っていれば演出言語を回す
            // エフェクトを入れられていない場合は、真ん中のリールの回転を停止させる
            if (this.bLizhiFlag != true)
            {
                // Without a Lizhi the center reel stops next. With one, the flag is cleared and
                // the Lizhi delegate takes over instead of stopping the center, and since that
                // branch does not return the check below still runs.
                reelList[(int)SlotSetting.REEL_CENTER].rotateStop(speed);
                // 文中で停止する時の判定、音を鳴らすのは一枚目のボタンの挙動に統一
                this.sndMng.playSe( (int)SoundManager.E_SeId.SLOT_STOP, false, 1.0f, 1.0f, 0.0f );
                return;
            }
            // 演出が入っている場合は、停止予約を解除し、演出を開始する
            else
            {
                // エフェクトを再生しないように、表示しないようにする
                bLizhiFlag = false;
                // 演出が入っていることに対する文中で停止する時の判定
                // リーチ時の停止音はここだけ
                this.sndMng.playSe( (int)SoundManager.E_SeId.SLOT_TEMPAI, false, 1.0f, 1.0f, 0.0f );
                // 演出停止処理を呼び出す
                if (this.delLizhiStart != null)
                {
                    // ボーナスの抽選結果を伝える追加 bonus
                    this.delLizhiStart(this.prevBonus, this.effectData, this.nStopPattern, this.currentCapCol);
                }
            }
        }

        // 全てのリールが停止したか確認する
        if (this.checkAllReelStoped())
        {
            // A bonus blinks all reels and plays a jingle by type, and the all-stop delegate waits
            // for blinkEndCallBack. A miss reports at once.
            if (this.prevBonus != null)
            {
                // 全ての絵柄のBONUS文字をフラッシュさせる
                for (int i = 0; i < 3; i++)
                {
                    reelList[i].blinkStart();
                }

                // ボーナスが揃ったときの音と光のまたたきは同時に来ない(演出より速くそろえてしまえば来る) Blink->炎演出
                switch (prevBonus.nBonusType)
                {
                    case (int)SlotBonusData.E_BonusType.BONUS_SMALL_SEED:
                        this.sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_SMALL, true, -1, true);
                        break;
                    case (int)SlotBonusData.E_BonusType.BONUS_LUCkY:
                        this.sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_MIDIUM, true, -1, true);
                        break;
                    case (int)SlotBonusData.E_BonusType.BONUS_DIARY:
                        this.sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_BIG, true, -1, true);
                        break;
                    case (int)SlotBonusData.E_BonusType.BONUS_JACKPOT:
                    case (int)SlotBonusData.E_BonusType.BONUS_SPECIAL:
                        this.sndMng.playJingle((int)SoundManager.E_JingleId.BONUS_PREMIRE, true, -1, true);
                        break;
                }
            }
            else
            {
                // リーチがない or リーチは抜けれたが、ボーナスではない
            	this.sndMng.playSe( (int)SoundManager.E_SeId.SLOT_STOP, false, 1.0f, 1.0f, 0.0f );
                // ゲーム中や、演出を回しきったというコールバック
                if (delAllStop != null)
                {
                    // prevBonus is null in this branch.
                    delAllStop(prevBonus);
                }
            }
        }
    }

    /// <summary>
    /// Runs when a reel finishes blinking; it acts only once all reels are stopped, then updates ex
    /// mode from the bonus before reporting.
    /// </summary>
    protected void blinkEndCallBack(int pos)
    {
        // 三枚目のあとに送られてくる設計
        if (this.checkAllReelStoped())
        {
            // 煌き演出抽選
            this.checkExMode(this.prevBonus);

            // ゲーム中や、演出を回しきったというコールバック
            if (this.delAllStop != null)
            {
                this.delAllStop(this.prevBonus);
            }
        }
    }

    //==============================
    //=== ステップエフェクト終了コールバック
    //==============================
    protected void stepEffectFinishCallBack()
    {
        // 3つのリールに絵柄No.を送る時に、ハズレ演出抽選を送る (ハズレ演出を起こすかどうかは、3枚目のリールの開始位置次第)
        for (int i = 0; i < 3; i++)
        {
            // Reels start here after a step effect, all with a 0.2 delay.
            reelList[i].rotateStart(nStopPattern[i], 0.2f, bPuzzleFinish);
        }

        // Cleared after the reels are told to start, so rotateStart stays blocked until then.
        this.bEffectPlaying = false;
    }

	//==============================
    //=== ランプが到着した時のコールバック
    //==============================
    protected void lampArraivalCallBack(GameObject go, System.Object param)
    {
        // Each arrival destroys its lamp and adds its color score. For example, GREEN then RED
        // adds 1000 + 5000, and after the last one a "+6000" popup rises 20 units from 50 below
        // the score before delClearEnd receives 6000.
        if (param == null) { return; }
        StockData data = param as StockData;
        if (data == null) { return; }

        // オブジェクトの削除
        GameObject.Destroy(go);

        // 到着カウント
        nLampCount--;
        // スコア集計
        nTotalBonusScore += SlotSetting.getLampScore(data.nLampColor);

        // ランプの移動演出終了
        if (this.nLampCount <= 0)
        {
            // スコアのエフェクト開始
            GUIManager guiMng = Singleton<GUIManager>.getInstance();
            string num="+" + nTotalBonusScore;
            Vector3 startPos = scorePos - new Vector3(0.0f, 50.0f, 0.0f);
            Vector3 endPos = new Vector3(startPos.x, startPos.y + 20.0f, startPos.z);
            guiMng.createLabelPopUp("ScoreLabel", num, effectGo.transform, startPos, endPos, BEZIE_ARRIVAL_TIME, 5000);
            //スコアの演出終了タイミングでコールバック
            if (this.delClearEnd != null)
            {
                this.delClearEnd(this.nTotalBonusScore);
            }
            // Cleared only after the popup is parented to it.
            effectGo = null;
        }
    }
}
