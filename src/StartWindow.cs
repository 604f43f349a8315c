/*
 * Popup shown before a stage. makeContents fills the level title, the star goal, the earned stars,
 * the three missions and the three item icons from Param and the user's stage_item data, and
 * registers onCloseWindow with the WindowManager; finalize removes it again. makeSubWindow places
 * a RankingWindow under the Ranking node. Clicking an item toggles it or opens the buy window, and
 * onCloseWindow raises an icon's badge after a BoughtItemWindow closes. The start button closes
 * the window with a Result that holds one DataItem for each checked icon, which is how the caller
 * learns which items to use.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  ポップアップウィンドウ
/// </summary>
public class StartWindow : WindowBase
{
    /** @brief  最大ミッション数 */
    private const int MAX_MISSION_NUM = 3;
    /** @brace  最大星数    */
    private const int MAX_STAR_NUM = 3;

    /** @brief  アイテム表示数 */
    private const int MAX_ITEM_VIEW = 3;

    /** @brief  スタートボタン */
    public const int EXIT_BY_START = 1;
    

    /** @brief  入力パラメータ  */
    private Param param;

    /** @brief  ボタン  */
    private ItemIcon[] iconList;

    /** @brief  アイテムを購入ウィンドウのパラメータ  */
    private BuyItemWindow.Param paramBuyItemWindow;

    // 入力パラメータ
    public class Param
    {
        public int nStageNum; // ステージ番号
        public LevelGameData data; // レベル情報
        public int nStarAchievement; // 星取得数
        public List<DataGetLevelDetail.DataRankingFriendInfo> rankingInfo; // ランキングの構造体
        public int nMaxUserScore; // ユーザーのハイスコアの構造体
        public string sMyFaceUrl; // 自分のfacebook のURL
        public uint nMyUserId; // 自分の id 
        public int nUserLevel; // ユーザーのマックスレベル
        public int nChangeProbability; // おもわぬご褒美
    }

    /** @brief ウィンドウを閉じるときにスタートボタンを押したかどうか見る */
    public class Result : WindowBase.CloseResult
    {
        /// <summary>
        /// Holds one entry for each item icon that was checked when Start was pressed; the list is
        /// empty, not null, when none were.
        /// </summary>
        public List<DataItem> useItemData;
    }


    /* StarObject */
    private readonly string STAR_GO_PREFIX = "Star";
    private readonly string STAR_SP_GO_NAME = "StarBase";
    /// <summary>
    /// These paths are relative to the root of the contents prefab and are resolved with
    /// Transform.Find, so they must match the prefab's hierarchy.
    /// </summary>
    private readonly string SCORE_GO_NAME = "Mission/NormaScore/Score";
    private readonly string MISSION_GO_NAME = "Mission/MissionList";
    private readonly string ITEM_LIST_GO_NAME = "Item/ItemList";
    private readonly string RANKING_GO_NAME = "Ranking";

    //============================================
    /** @brief  生成  */
    //============================================
    protected override GameObject makeContents(object param = null)
    {
        // ウィンドウを閉じた時のコールバックを登録します。
        winMng = Singleton<WindowManager>.getInstance();
        // The callback stays registered until finalize, so it receives close events from other
        // windows too; onCloseWindow picks out BoughtItemWindow among them.
        winMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseWindow));
        
        // Param must be a StartWindow.Param. Its data, counts and ranking fields feed both this
        // method and makeSubWindow.
        this.param = param as StartWindow.Param;

        GUIManager gui = Singleton<GUIManager>.getInstance();
        
        // プレハブ生成
        GameObject gameObject = gui.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf001StartWindow", null, "StartContents");

        LevelGameData data = this.param.data;
        int nStageNum = this.param.nStageNum;
        int nUserLevel = this.param.nUserLevel;

        Transform myTransform = gameObject.transform;

        // "レベル X"
        Transform tr = myTransform.Find("Title");
        UILabel title = tr.GetComponent<UILabel>();
        title.text = Localization.Get("Level") + " " + nStageNum;
        
        // ノルマ(★獲得目安)
        Transform sc = myTransform.Find(SCORE_GO_NAME);
        UILabel scTitle = sc.GetComponent<UILabel>();
        // The score goal label shows only the first entry of nStarMission.
        scTitle.text = data.nStarMission[0].ToString();

        //ステージで獲得した星
        Transform st = myTransform.Find("StarList");

        UISprite[] state = new UISprite[MAX_STAR_NUM];
        for (int i = 0; i < MAX_STAR_NUM; i++)
        {
            // Builds paths from "Star0/StarBase" to "Star2/StarBase" under StarList.
            string path = this.STAR_GO_PREFIX + i + "/" + this.STAR_SP_GO_NAME;
            GameObject star = st.Find(path).gameObject;
            state[i] = star.GetComponent<UISprite>();
        }

        int nAchievement = this.param.nStarAchievement;
        // Stars light from the left: with nStarAchievement at 2, sprites 0 and 1 switch to the big
        // star and sprite 2 keeps its prefab sprite. The value indexes state, so it must stay
        // within 0 to MAX_STAR_NUM.
        for (int i = 0; i < nAchievement; i++)
        {
            state[i].spriteName = "Ats00_StarBig_00";
        }


        //ミッション
        Transform tr_Mission = myTransform.Find(MISSION_GO_NAME);
        GameObject mission = tr_Mission.gameObject;
        for (int i = 0; i < MAX_MISSION_NUM; i++)
        {
            NormaParts normaParts = new NormaParts();
            // Mission slots are numbered from 1, and data.listMission needs at least
            // MAX_MISSION_NUM entries.
            normaParts.setup(i + 1, data.listMission[i].nType, data.listMission[i].nParam1, data.listMission[i].nParam2, mission);
        }

        //アイテム
        Transform tr_Item = myTransform.Find(ITEM_LIST_GO_NAME);
        this.iconList = new ItemIcon[MAX_ITEM_VIEW];
        // Slot i gets this item type. buttonClickNotify maps Item0, Item1 and Item2 to the same
        // three types, so both orders must agree.
        int[] itemList = new int[] { (int)ItemIcon.E_ItemType.MARK_CHANGE, (int)ItemIcon.E_ItemType.PUZZLE_JUMP, (int)ItemIcon.E_ItemType.BOMB };
        for (int i = 0; i < MAX_ITEM_VIEW; i++)
        {
            GameObject itemIcon = tr_Item.Find("Item" + i).gameObject;

            iconList[i] = gui.createItemIcon(itemIcon.name, tr_Item, itemIcon, itemList[i]);
            // The item id and price are taken from the user's stage_item entry indexed by item
            // type, not by slot.
            iconList[i].ItemId = this.sys.UserInfo.stage_item[itemList[i]].storeItemInfo.item_id;
            iconList[i].RcValue = this.sys.UserInfo.stage_item[itemList[i]].storeItemInfo.rc_value;
            
            // ベータ版の時はアイテムの解放レベルを無視して購入できるボタンを有効にする
            if (!VersionData.IsVersion(VersionData.E_VER.TGS))
            {
                // アイテムの解放レベルを超えているとき
                if (this.sys.UserInfo.stage_item[itemList[i]].nUnLockLevel >= nUserLevel)
                {
                    // 回数制のアイテムなので解放条件以上なら無効
                    iconList[i].setEnabled(false);
                }
                // 自分のレベルと現在いるレベルが同じでチュートリアル中の時
                else if (PuzzleData.LIST_TUTORIAL_LEVEL.IndexOf(nStageNum) >= 0 && nStageNum == nUserLevel)
                {
                    // 回数制のアイテムなのでチュートリアルは無効
                    iconList[i].setEnabled(false);
                }
                else if (itemList[i] == (int)ItemIcon.E_ItemType.BOMB)
                {
                    // 現在のステージより上のステージだったら使用できない（ボムは７番目に設置されているため）
                    if ((int)ItemIcon.E_ItemType.BOMB > nStageNum)
                    {
                        iconList[i].setEnabled(false);
                    }
                    // おもわぬご褒美中の場合はアイテムを購入ボタンが使えないようにする
                    else if (this.param.nChangeProbability == DataGetLevelDetail.PROBABILITY_ON)
                    {
                        // During the reward bonus the bomb icon is not disabled; setShowBtnEnable
                        // is applied instead, and buttonClickNotify also blocks checking and
                        // buying the bomb in this state.
                        iconList[i].setShowBtnEnable();
                    }
                }
            }
        }

        // スタートボタンに効果音を設定する
        FixImageButton[] aFixImageButton = gameObject.GetComponentsInChildren<FixImageButton>();
        if (aFixImageButton != null){
            foreach (FixImageButton fixImgBtn in aFixImageButton)
            {
                // Only the button named StartButton gets the play click sound; the other buttons
                // keep their default.
                if (fixImgBtn.gameObject.name == "StartButton")
                {
                    fixImgBtn.setBtnClickSeId((int)SoundManager.E_SeId.PLAY_CLICK);
                }
            }
        }

        // 「アイテムを購入」ボタンのヘルプ画面のパラメータを設定する
        if (this.paramBuyItemWindow == null )
        {
            // Created once and reused for every buy click, so its fields keep the values from the
            // last item chosen.
            this.paramBuyItemWindow = new BuyItemWindow.Param();
        }

        return gameObject;
    }
    
    //============================================
    /** @brief  サブウィンドウ生成
     *  
     *  ランキングを返す
     *  
     *  @return SubWindow   */
    //============================================
    protected override SubWindow makeSubWindow()
    {        
        RankingWindow.RankingParam data = new RankingWindow.RankingParam();
        data.rankingInfo = this.param.rankingInfo;
        data.nMyUserId = this.param.nMyUserId;
        data.sMyFaceUrl = this.param.sMyFaceUrl;
        data.nMaxUserScore = this.param.nMaxUserScore;
                
        // The RankingWindow is built on the Ranking child of contentsGo and set up with the
        // ranking fields copied from Param above.
        Transform contentsTran = contentsGo.transform;
        GameObject obj = contentsTran.Find(RANKING_GO_NAME).gameObject;
        RankingWindow rankingWin = this.createSubWindow<RankingWindow>(obj);
        
        rankingWin.setup((object)data);
                
        return rankingWin;
    }


    //===========================================
    /** @brief  ボタン入力通知  */
    //===========================================
    protected override void buttonClickNotify(GameObject ClickGo, string name)
    {
        // Item buttons sit under the Item0 to Item2 nodes, so the parent's name shows which slot
        // was clicked. With no parent, itemName stays empty and the item cases do nothing.
        Transform parent = ClickGo.transform.parent;
        GameObject itemObject = null;
        string itemName = string.Empty;

        if (parent != null)
        {
            itemObject = parent.gameObject;
            itemName = itemObject.name;
        }
        
        switch ( name )
        {
            // スタート
            case "StartButton" :
            {
                List<DataItem> dataUseItem = new List<DataItem>();
                DataItem tmpDataItem = null;
                uint nUseType = 0;

                ItemIcon icon;
                // Each checked icon adds one DataItem with a count of 1. Its item_type_id is
                // chosen from the icon type using the literal values below, and item_sprite_id
                // keeps the icon type itself.
                for (int j = 0; j < MAX_ITEM_VIEW; j++)
                {
                    icon = iconList[j];
                    if (icon.IsCheck)
                    {
                        tmpDataItem = new DataItem();
                        if (icon.ItemType == (int)ItemIcon.E_ItemType.MARK_CHANGE)
                        {
                            nUseType = 11001;
                        }
                        else if (icon.ItemType == (int)ItemIcon.E_ItemType.PUZZLE_JUMP)
                        {
                            nUseType = 11002;
                        }
                        else
                        {
                            nUseType = 15001;
                        }

                        tmpDataItem.item_type_id = nUseType;
                        tmpDataItem.item_sprite_id = (uint)icon.ItemType;
                        tmpDataItem.item_num = 1; // 一個づつ
                        dataUseItem.Add(tmpDataItem);
                    }

                    if (sys.UserInfo.life > 0)
                    {
                        icon.useItem();
                    }
                }

                // The Result carries CLOSE_BY_START together with the chosen items, so the caller
                // can tell a start apart from other ways of closing.
                StartWindow.Result result = new StartWindow.Result();
                result.code = WindowBase.CloseResult.RESULT_CODE.CLOSE_BY_START;
                result.useItemData = dataUseItem;

                close(result);
            }
            break;

            // アイコン
            case "ItemButton" :
                if (string.IsNullOrEmpty(itemName))
                {
                    break;
                }

                int itemType = 0;

                // Uses the same slot-to-type mapping as makeContents; a name outside Item0 to
                // Item2 leaves itemType at 0.
                if (itemName == "Item0")
                {
                    itemType = (int)ItemIcon.E_ItemType.MARK_CHANGE;
                }
                else if (itemName == "Item1")
                {
                    itemType = (int)ItemIcon.E_ItemType.PUZZLE_JUMP;
                }
                else if (itemName == "Item2")
                {
                    itemType = (int)ItemIcon.E_ItemType.BOMB;
                }
                

                foreach (ItemIcon icon in iconList)
                {
                    if (icon.ItemType == itemType)
                    {
                        // おもわぬご褒美中の場合はアイテムのチェックを付けれないようにする
                        if ((int)ItemIcon.E_ItemType.BOMB == itemType && 
                            this.param.nChangeProbability == DataGetLevelDetail.PROBABILITY_ON)
                        {
                            // return leaves the handler at once, so the bomb's check is not
                            // toggled while the reward bonus is on.
                            return;
                        }

                        icon.toggleCheck();
                        // break stops at the first icon of that type, so each click toggles only
                        // one icon.
                        break;
                    }
                }
                break;

            // 購入
            case "BuyButton":

                // Without charge support, the buy path only shows a coming-soon message and never
                // opens the buy window.
                if( IABManager.ChargeSupport == false ) {
                    MessageWindow.Param messageParam = new MessageWindow.Param(MessageData.E_MSG.IT_WILL_BE_READY_SOON);
                    
                    winMng.generateWindow(WindowManager.E_WindowType.MESSAGE_WINDOW, messageParam, true);                 
                } else {
                    if (string.IsNullOrEmpty(itemName))
                    {
                        break;
                    }

                    if (itemName == "Item0")
                    {
                        this.paramBuyItemWindow.nClientItemId = (int)ItemIcon.E_ItemType.MARK_CHANGE;
                    }
                    else if (itemName == "Item1")
                    {
                        this.paramBuyItemWindow.nClientItemId = (int)ItemIcon.E_ItemType.PUZZLE_JUMP;
                    }
                    else if (itemName == "Item2")
                    {
                        this.paramBuyItemWindow.nClientItemId = (int)ItemIcon.E_ItemType.BOMB;
                    }

                    // おもわぬご褒美中の場合はアイテムを購入ボタンが使えないようにする
                    if ((int)ItemIcon.E_ItemType.BOMB == this.paramBuyItemWindow.nClientItemId &&
                        this.param.nChangeProbability == DataGetLevelDetail.PROBABILITY_ON)
                    {
                        // The bomb's buy window is not opened during the reward bonus.
                        return;
                    }

                    // ウィンドウパラメータに購入時のアイテム情報を設定する
                    this.paramBuyItemWindow.dataInfo = this.sys.UserInfo.stage_item[this.paramBuyItemWindow.nClientItemId].storeItemInfo;

                    this.winMng.generateWindow(
                                WindowManager.E_WindowType.BUY_ITEM_WINDOW,
                        this.paramBuyItemWindow, true);
                }

                break;



            // フレンド
            case "FriendButton":
                break;
        }
        
        return;
    }
    
    // ウィンドウ用コールバック処理
    void onCloseWindow(WindowBase window, WindowBase.CloseResult result)
    {
        // Only closes of a BoughtItemWindow matter here; all other window types are ignored.
        System.Type type = window.GetType();

        // 購入ウインドウ（アイテム購入後）
        if (type == typeof(BoughtItemWindow))
        {
            BoughtItemWindow buyItemWindow = window as BoughtItemWindow;
            int itemType = buyItemWindow.getIemType();

            // 購入ウインドウ（アイテム購入後）で閉じられたら在庫数＋１
            foreach (ItemIcon icon in iconList)
            {
                if (icon.ItemType == itemType)
                {
                    // Each icon whose type matches the bought item gains one on its badge; for
                    // example, buying a bomb raises the bomb icon's count from 2 to 3.
                    icon.BadgeNumber++;
                }
            }
        }

    }
    
    //************************************************************
    // Destroy代わり
    //************************************************************
    protected override void finalize()
    {
        // A new delegate for the same instance and method compares equal to the one registered in
        // makeContents, which is what lets removeCallBack match it.
        winMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseWindow));
    }
}
