/*
 * Builds the puzzle screen's status display and keeps it in step with play. setupParam creates the
 * background parts, mission window, item list, shake button, meter and score meter prefabs under
 * the puzzle background, places each one from PuzzleData.PRF_PARAM.aDataList, and hands subtrees
 * to ScoreWindow, MissionWindow and MoveCountWindow. Afterwards game code calls the public
 * methods. These either forward to those helpers and the item icons or directly update the shake
 * label and mask, the meter face, the star sprites and the score gauge. The shake count and life
 * are read from and written to the shared user info object.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Most members read objects that setupParam creates or stores (itemList, trnShake, the panels,
/// userInfo, gameData), so calling them before setupParam throws a NullReferenceException. getStars
/// and getScore only read fields set by the constructor.
/// </summary>
public class ParamWindow
{
    //スターの最大表示数
    private const uint STAR_VIEW_MAX = 3;
    //アイテムの最大所持数
    private const uint MAX_ITEM = 3;
    //スター表示位置差分数
    private const int STAR_MAX_NUM = 430;
    //モーリーメーターの表示レベル数値
    private const int MORRY_METTER_ZERO = 0;
    /// <summary>
    /// Lower bounds for the face levels in updateMorryMetter: a count from MORRY_METTER_TWO up to
    /// but not including MORRY_METTER_THREE gives level 2, and each later bound starts the next
    /// level, up to level 7 from MORRY_METTER_SEVEN on.
    /// </summary>
    private const int MORRY_METTER_ONE = 6;
    private const int MORRY_METTER_TWO = 11;
    private const int MORRY_METTER_THREE = 21;
    private const int MORRY_METTER_FOUR = 31;
    private const int MORRY_METTER_FIVE = 41;
    private const int MORRY_METTER_SIX = 51;
    private const int MORRY_METTER_SEVEN = 61;
    //モーリーメーターの画像分割表示画像
    private const string SPRITE_NAME_MORRY_FACE = "Ats04_MollyMeter_";
    /// <summary>
    /// Sprite name given to a star in aryStar once updateScore finds its threshold reached. Nothing
    /// in this class switches a star back.
    /// </summary>
    private const string SPRITE_NAME_ACTIVE_STAR = "Ats00_StarBig_00";

    /// <summary>
    /// スコア管理
    /// </summary>
    private ScoreWindow scoreWindow = null;
    
    /// <summary>
    /// 手数管理
    /// </summary>
    private MoveCountWindow moveCountWindow = null;
    
    /// <summary>
    /// ミッション管理
    /// </summary>
    private MissionWindow missionWindow = null;
    
    /// <summary>
    /// 更新用スコア値
    /// </summary>
    public uint nScoreNew { get; set; }

    /// <summary>
    /// セットしたスコア値
    /// </summary>
    private uint nScoreSet;
    
    /// <summary>
    /// ユーザー情報管理
    /// </summary>
    private DataUserInfo userInfo = null;
    
    /// <summary>
    /// ゲームデータ管理
    /// </summary>
    private LevelGameData gameData = null;
    
    /// <summary>
    /// アイテム情報配列
    /// </summary>
    private ItemIcon[] itemList = null;
    
    /// <summary>
    /// シェイク結果表示ラベル
    /// </summary>
    private UILabel ulShakeNum = null;
    
    /// <summary>
    /// スター1トランスフォーム
    /// </summary>
    private Transform trnStar1 = null;
    
    /// <summary>
    /// スター2トランスフォーム
    /// </summary>
    private Transform trnStar2 = null;
    
    /// <summary>
    /// スプライト配列
    /// </summary>
    private List<UISprite> aryStar = null;
    
    /// <summary>
    /// モーリーメーターの顔スプライト
    /// </summary>
    private UISprite uiMorryFace = null;
    
    /// <summary>
    /// スコアメーターゲージスプライト
    /// </summary>
    private UISprite uiScoreMetter = null;
    
    /// <summary>
    /// シェイストパネル
    /// </summary>
    private UIPanel pnShake = null;
    
    /// <summary>
    /// メーリーメーターパネル
    /// </summary>
    private UIPanel pnMorryMetter = null;
    
    /// <summary>
    /// スコアメーターパネル
    /// </summary>
    private UIPanel pnScoreMetter = null;
    
    /// <summary>
    /// クリアミッションパネル
    /// </summary>
    private UIPanel pnMissionSpace = null;
    
    /// <summary>
    /// シェイクトランスフォーム
    /// </summary>
    private Transform trnShake = null;
    
    /// <summary>
    /// ミッション表示中の星の数
    /// </summary>
    private int nMissionStar = 0;
    
    /// <summary>
    /// スコアメーターゲージの基準値
    /// </summary>
    private double nScorePercent = 0.0;
    
    /// <summary>
    /// 背景プレファブ
    /// </summary>
    private GameObject gmPazzleBg = null;
    
    /// <summary>
    /// おまけ背景プレファブ
    /// </summary>
    private GameObject gmBgPrefab = null;
    
    /// <summary>
    /// パズル操作プレハブ
    /// </summary>
    private GameObject gmMovePanel = null;
    
    /// <summary>
    /// シャッフルボタン座標
    /// </summary>
    private Vector3 vec3ShakePos = Vector3.zero;
    
    /// <summary>
    /// 次の残り手数保管
    /// </summary>
    private int nMoveCount = 0;
    
    /// <summary>
    /// モーリーメーターの表示レベル
    /// </summary>
    private int nMorryMetterNum = 0;
    
    /// <summary>
    /// スコアメーターの下初期化
    /// </summary>
    public ParamWindow()
    {
        //サイズ制御
        init();
    }

    /// <summary>
    /// サイズの初期化処理
    /// </summary>
    private void init()
    {
        // nScoreNew and nScoreSet both start at 0, so updateScore does nothing until some score is
        // added.
        nScoreNew = 0;
        nScoreSet = 0;
        nMoveCount = 0;
        nScorePercent = 0;
        // Equal to level 0, so the meter face keeps the prefab's own sprite until
        // updateMorryMetter first computes a nonzero level.
        nMorryMetterNum = 0;
        // Created here because setScoreMetter appends the three star sprites to it and updateScore
        // indexes them 0 to 2.
        aryStar = new List<UISprite>();
    }
    
    /// <summary>
    /// 下地の設定
    /// </summary>
    /// <param name='userInfo'>
    /// ユーザー情報.
    /// </param>
    /// <param name='gameData'>
    /// ゲームデータ.
    /// </param>
    /// <param name='pazzleBg'>
    /// パズル画面の背景.
    /// </param>
    public void setupParam(DataUserInfo userInfo, LevelGameData gameData, GameObject pazzleBg,GameObject gmMovePanel)
    {
        GUIManager manager = GUIManager.getInstance();
        
        // Stored first because every prefab created below, including those made in the set*
        // helpers, is parented to this transform.
        this.gmPazzleBg = pazzleBg;
        //背景プレハブCreate
        gmBgPrefab = GUIManager.getInstance().createPrefabForNGUI(
            "UI/Mobile/04_Game/KN_04PrfPuzzleBgParts",
            this.gmPazzleBg.transform,
            "BgParts");
        this.gmMovePanel = gmMovePanel;
        
        // gameData and userInfo have to be assigned before the helper calls at the end: setUseItem
        // and setShake read userInfo, and setScoreMetter reads gameData.nStarMission.
        this.gameData = gameData;
        this.userInfo = userInfo;
        //手数表示
        Transform trnMove = gmBgPrefab.transform.Find("ConfigButton");
        // Each element's local position comes from one fixed entry of PRF_PARAM.aDataList, with z
        // forced to 0. In this class entry 0 places the shake button, 1 the config button, 2 the
        // move base, 3 the meter, 4 the mission base, 5 the item list and 6 the score meter.
        PuzzleData.Data aData = PuzzleData.PRF_PARAM.aDataList[1];
        Vector3 trnPos = new Vector3(
            aData.positionX,
            aData.positionY,
            0.0f);
        trnMove.localPosition = trnPos;
        
        //坂道のあれこれ
        Transform trnMoveBase = gmBgPrefab.transform.Find("MoveBase");
        PuzzleData.Data aData2 = PuzzleData.PRF_PARAM.aDataList[2];
        Vector3 trnPos2 = new Vector3(
            aData2.positionX,
            aData2.positionY,
            0.0f);
        trnMoveBase.localPosition = trnPos2;
        
        //ミッション表示窓作製
        GameObject prefab = manager.createPrefabForNGUI(
            "UI/Mobile/04_Game/KN_04PrfMissionSpace",
            this.gmPazzleBg.transform,
            "ClearMission");
        // Kept so that setDepthMission can change this panel's depth later.
        pnMissionSpace = prefab.GetComponent<UIPanel>();
        //ミッション表示位置調整
        Transform trnMissionSpace = prefab.transform.Find("MissionBase");
        PuzzleData.Data aData3 = PuzzleData.PRF_PARAM.aDataList[4];
        trnMissionSpace.localPosition = new Vector3(
            aData3.positionX,
            aData3.positionY,
            0.0f);
        //スコア管理
        Transform trnScore = trnMissionSpace.Find("Score");
        // The Score and Mission children sit under MissionBase, so they move with the position set
        // just above.
        scoreWindow = new ScoreWindow();
        scoreWindow.setupScore(trnScore);
        //ミッション管理
        Transform trnMission = trnMissionSpace.Find("Mission");
        missionWindow = new MissionWindow();
        missionWindow.setupMissionWindow(trnMission, this.gameData);
        //手数管理
        moveCountWindow = new MoveCountWindow();
        // The move counter is built on MoveBase and starts from gameData.nMove.
        moveCountWindow.setupMoveCount(trnMoveBase, this.gameData.nMove);
        //アイテム表示製作
        setUseItem();
        //シェイク設定
        setShake();
        //モーリーメーター設定
        setMorryMetter ();
        //スコアメーター設定
        setScoreMetter ();
    }

    /// <summary>
    /// アイテム表示窓の作製
    /// </summary>
    private void setUseItem()
    {
        GUIManager manager = GUIManager.getInstance();
        
        GameObject prefab = manager.createPrefabForNGUI(
            "UI/Common/04_Game/KN_04PrfItemList",
            this.gmPazzleBg.transform,
            "ItemList");
        PuzzleData.Data aData = PuzzleData.PRF_PARAM.aDataList[5];
        Vector3 itemListPos = new Vector3(
            aData.positionX,
            aData.positionY,
            0.0f);
        prefab.transform.localPosition = itemListPos;
        
        // One icon per slot. MAX_ITEM fixes the count at 3, which matches the ItemBase0 to
        // ItemBase2 children looked up below.
        itemList = new ItemIcon[MAX_ITEM];
        Transform ItemBaseAll = prefab.transform;
        // Slot ii shows item id itemIdFind[ii], and the same id indexes the unlock table.
        int[] itemIdFind = new int[] { 0,1,2,};
        for (int ii = 0; ii < MAX_ITEM; ii++)
        {
            // If the prefab lacks this child, Find returns null and reading gameObject throws.
            GameObject ItemBase = ItemBaseAll.Find("ItemBase" + ii).gameObject;
            itemList[ii] = manager.createItemIcon(ItemBase.name, ItemBaseAll, ItemBase, itemIdFind[ii]);
            ItemUnlockData.Data[] param = ItemUnlockData.getItemDataList();
            // Outside the TGS version, an icon is disabled while the item's nLevelId is at least
            // userLevel. For example, nLevelId 5 keeps it disabled at user level 5 and leaves it
            // enabled at 6. A null table, or an id past the table's end, leaves the icon enabled.
            if (!VersionData.IsVersion(VersionData.E_VER.TGS) 
                &&	param != null && itemIdFind[ii] < param.Length
                && param[itemIdFind[ii]].nLevelId >= userInfo.userLevel)
            {
                itemList[ii].setEnabled(false);
            }
        }
    }

    /// <summary>
    /// シェイク表示窓の作製
    /// </summary>
    private void setShake()
    {
        GUIManager manager = GUIManager.getInstance();
        
        GameObject prefab = manager.createPrefabForNGUI(
            "UI/Common/04_Game/KN_04PrfShake",
            this.gmPazzleBg.transform,
            "Shake");
        pnShake = prefab.GetComponent<UIPanel>();
        //使用個数表示関連
        trnShake = prefab.transform.Find("shakeButton");
        // Entry 0 positions the shakeButton child, not the prefab root.
        PuzzleData.Data aData = PuzzleData.PRF_PARAM.aDataList[0];
        Vector3 trnPos = new Vector3(
            aData.positionX,
            aData.positionY,
            0.0f);
        trnShake.localPosition = trnPos;
        // Saved as the origin of the popup that addShakeEff shows.
        vec3ShakePos = trnShake.localPosition;
        ulShakeNum = trnShake.Find("Num").GetComponent<UILabel>();
        // The shake count is userInfo.stage_item[4].nHave_item_num. updateShake, addShakeEff and
        // addShakeNum read or write the same slot.
        ulShakeNum.text = userInfo.stage_item[4].nHave_item_num.ToString();
        // The lock check runs before updateShake. When the check sets bLock, updateShake then
        // leaves the mask it turned on as it is.
        if (!VersionData.IsVersion(VersionData.E_VER.TGS))
        {
            //ロック状態チェック
            checkShakeLock();
        }
        //シェイク数更新
        updateShake();
    }

    /// <summary>
    /// モーリーメーターの作製
    /// </summary>
    private void setMorryMetter()
    {
        GUIManager manager = GUIManager.getInstance();
        
        GameObject prefab = manager.createPrefabForNGUI(
            "UI/Common/04_Game/KN_04PrfMorryMetter02",
            this.gmPazzleBg.transform,
            "MorryMetter");
        pnMorryMetter = prefab.GetComponent<UIPanel>();
        Transform trnMorryMetter = prefab.transform.Find("MorryMetter");
        PuzzleData.Data aData = PuzzleData.PRF_PARAM.aDataList[3];
        Vector3 trnPos = new Vector3(
            aData.positionX,
            aData.positionY,
            0.0f);
        trnMorryMetter.localPosition = trnPos;
        // Shrinks the meter to 90 percent in x and y; z stays 1.
        trnMorryMetter.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        // The face sprite is the only part of the meter changed afterwards, through
        // updateMorryMetter.
        uiMorryFace = trnMorryMetter.Find("body/head/face").GetComponent<UISprite>();
    }

    /// <summary>
    /// スコアメーターの作製
    /// </summary>
    private void setScoreMetter()
    {
        GUIManager manager = GUIManager.getInstance();
        
        GameObject prefab = manager.createPrefabForNGUI(
            "UI/Common/04_Game/KN_04PrfScoreMetter",
            this.gmPazzleBg.transform,
            "ScoreMetter");
        pnScoreMetter = prefab.GetComponent<UIPanel>();
        Transform ScoreObj = prefab.transform.Find("ScoreMetterObj");
        PuzzleData.Data aData = PuzzleData.PRF_PARAM.aDataList[6];
        Vector3 trnPos = new Vector3(
            aData.positionX,
            aData.positionY,
            0.0f);
        ScoreObj.localPosition = trnPos;
        
        //装飾
        Transform ornamentBg = ScoreObj.Find("Ornament_BG");
        // The decoration is shown or hidden according to PuzzleData.SET_LEAF.
        ornamentBg.gameObject.SetActive(PuzzleData.SET_LEAF);
        
        //ゲージ
        uiScoreMetter = ScoreObj.Find("Milk").GetComponent<UISprite>();
        
        //スター１を移動させる
        trnStar1 = ScoreObj.Find("ScoreObj1");
        // Stars 1 and 2 slide left from their prefab spot by STAR_MAX_NUM times the fraction of
        // the third threshold they fall short of. With thresholds 1000, 2000 and 3000, star 1
        // moves 430 × (1 − 0.333) ≈ 286.7 units left and star 2 about 143.3. Star 3 is not moved.
        double star1Pos = (double)gameData.nStarMission[0] / (double)gameData.nStarMission[2];
        trnStar1.localPosition += (Vector3.left * (float)(STAR_MAX_NUM * (1.0 - star1Pos)));
        //スター２を移動させる
        trnStar2 = ScoreObj.Find("ScoreObj2");
        double star2Pos = (double)gameData.nStarMission[1] / (double)gameData.nStarMission[2];
        trnStar2.localPosition += (Vector3.left * (float)(STAR_MAX_NUM * (1.0 - star2Pos)));
        Transform trnStar3 = ScoreObj.Find("ScoreObj3");
        
        // aryStar index ii pairs with nStarMission[ii], which updateScore compares against the
        // score.
        aryStar.Add(trnStar1.Find("Star").GetComponent<UISprite>());
        aryStar.Add(trnStar2.Find("Star").GetComponent<UISprite>());
        aryStar.Add(trnStar3.Find("Star").GetComponent<UISprite>());
    }

    /// <summary>
    /// シェイクのロックチェック
    /// </summary>
    private void checkShakeLock()
    {
        ItemUnlockData.Data[] aItemData = ItemUnlockData.getItemDataList();
        // Same rule as setUseItem, applied to entry 4: the button is locked while nLevelId + 1 >
        // userLevel, that is, while userLevel ≤ nLevelId. A null table, or one with fewer than
        // five entries, leaves it unlocked.
        if (aItemData != null && 4 < aItemData.Length)
        {
            if(aItemData[4].nLevelId + 1 > userInfo.userLevel)
            {
                // bLock makes updateShake skip its mask toggling, so the mask turned on here stays
                // on whatever the count is. The count label and background are hidden as well.
                ShakeButton scr = trnShake.GetComponent<ShakeButton>();
                scr.bLock = true;
                scr.Enabled = false;

                Transform trnShakeMask=trnShake.Find("Mask");
                trnShakeMask.gameObject.SetActive(true);

                Transform trnShakeBack=trnShake.Find("Background");
                trnShakeBack.gameObject.SetActive(false);
                
                Transform trnShakeNum=trnShake.Find("Num");
                trnShakeNum.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// アイテム表示指定の変更処理
    /// </summary>
    /// <param name='nItemType'>
    /// アイテムの種類
    /// </param>
    /// <param name='flag'>
    /// トグル状態
    /// </param>
    public void selectUseItem(int nItemType,bool flag)
    {
        // The first icon whose ItemType matches takes the flag. If none matches, nothing changes.
        foreach (ItemIcon icon in itemList)
        {
            if (icon.ItemType == nItemType)
            {
                icon.IsCheck = flag;
                break;
            }
        }
    }

    /// <summary>
    /// アイテム表示の更新
    /// </summary>
    public void updateUseItem()
    {
        // Refreshes every icon, disabled ones included.
        foreach (ItemIcon icon in itemList)
        {
            icon.updateInfo();
        }
    }
    
    /// <summary>
    /// 消費するアイテムの準備
    /// </summary>
    /// <param name='itemType'>
    /// アイテムタイプID.
    /// </param>
    public void submitItem(int itemType)
    {
        // Only the first icon of that type is used, and an unknown type is ignored.
        foreach (ItemIcon icon in itemList)
        {
            if (icon.ItemType == itemType)
            {
                icon.useItem();
                break;
            }
        }
    }
    /// <summary>
    /// アイテムタイプを指定して所持アイテム数を変更する
    /// </summary>
    public void setItem(int itemType, int nHaveNum)
    {
        // Sets the held count on the first icon of that type, if there is one.
        foreach (ItemIcon icon in itemList)
        {
            if (icon.ItemType == itemType)
            {
                icon.setItem(nHaveNum);
                break;
            }
        }
    }

    /// <summary>
    /// アイテムを使用するかの確認
    /// </summary>
    /// <param name='itemType'>
    /// アイテムタイプID.
    /// </param>
    /// <returns>
    /// True=使用. False=使用しない.
    /// </returns>
    public bool IsUseItem(int itemType)
    {
        // Reports the check state of the first icon of that type.
        foreach (ItemIcon icon in itemList)
        {
            if (icon.ItemType == itemType)
            {
                return icon.IsCheck;
            }
        }
        // A type with no icon counts as not in use.
        return false;
    }

    /// <summary>
    /// シェイクの更新処理
    /// </summary>
    public void updateShake()
    {
        // Reads the count fresh from user data on each call, so changes made elsewhere to
        // stage_item[4] appear on the next call.
        int nShake = userInfo.stage_item[4].nHave_item_num;
        ulShakeNum.text = nShake.ToString();

        ShakeButton scrShake = trnShake.GetComponent<ShakeButton>();
        // While the button is locked, the mask stays as checkShakeLock set it.
        if (!scrShake.bLock)
        {
            // The mask covers the button when the count is 0 or below and is removed when the
            // count is positive.
            if (0 < nShake)
            {
                Transform trnShake = this.trnShake.Find("Mask");
                trnShake.gameObject.SetActive(false);
            }
            else
            {
                Transform trnShake = this.trnShake.Find("Mask");
                trnShake.gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// スコア値の変更
    /// </summary>
    /// <param name='nChangeScore'>
    /// 変更するスコアの値.
    /// </param>
    public void changeScore(int nChangeScore)
    {
        // Adds to the pending score and pushes it at once, so nScoreSet equals nScoreNew when this
        // returns.
        nScoreNew += (uint)nChangeScore;
        //スコア表示適応処理
        updateScore();
    }
    
    /// <summary>
    /// モーリーメーターの更新処理
    /// </summary>
    /// <param name='nDrowNum'>
    /// 消去ターン数.
    /// </param>
    public void updateMorryMetter(int nDrowNum)
    {
        // Maps the count to a level by the bounds above. For example, 5 gives 0, 6 to 10 give 1,
        // 15 gives 2, 45 gives 5, and 61 or more gives 7.
        int nLevel = 0;
        if (nDrowNum < 6)
        {
            nLevel = MORRY_METTER_ZERO;
        }
        else if (nDrowNum < MORRY_METTER_TWO)
        {
            nLevel = 1;
        }
        else if (nDrowNum < MORRY_METTER_THREE)
        {
            nLevel = 2;
        }
        else if (nDrowNum < MORRY_METTER_FOUR)
        {
            nLevel = 3;
        }
        else if (nDrowNum < MORRY_METTER_FIVE)
        {
            nLevel = 4;
        }
        else if (nDrowNum < MORRY_METTER_SIX)
        {
            nLevel = 5;
        }
        else if (nDrowNum < MORRY_METTER_SEVEN)
        {
            nLevel = 6;
        }
        else
        {
            nLevel = 7;
        }
        
        // The sprite is reassigned only when the level changes, so repeated calls within one band
        // do nothing.
        if (nMorryMetterNum != nLevel)
        {
            nMorryMetterNum = nLevel;
            //表情Set
            uiMorryFace.spriteName = SPRITE_NAME_MORRY_FACE + nMorryMetterNum.ToString();
        }
    }
    
    /// <summary>
    /// 手数の更新
    /// </summary>
    /// <returns>
    /// 既に更新が存在する場合の手数.
    /// </returns>
    public int setNextMove()
    {
        // Keeps the value from MoveCountWindow in nMoveCount as well as returning it.
        nMoveCount = moveCountWindow.setNextMove();
        return nMoveCount;
    }
    
    /// <summary>
    /// ミッション１の値を変えるメソッド
    /// </summary>
    /// <param name='nMissionNum'>
    /// 変えるミッションの番号.
    /// </param>
    /// <param name='nChangeNum'>
    /// 変更値.
    /// </param>
    public void changeMissyonNum(int nMissionNum, int nChangeNum)
    {
        // Forwards to the MissionWindow built in setupParam, as getMissionClear and getMissionObj
        // also do.
        missionWindow.changeMissyonNum(nMissionNum, nChangeNum);
    }
    
    /// <summary>
    /// ミッションクリアチェック
    /// </summary>
    /// <returns>
    /// True=クリア. False=ミッション残りあり.
    /// </returns>
    public bool getMissionClear()
    {
        return missionWindow.getMissionClear();
    }
    
    /// <summary>
    /// モリーのライフの基準値を作る
    /// </summary>
    /// <param name='nLife'>
    /// セットするモリーのライフの値.
    /// </param>
    public void setLife(int nLife)
    {
        // Clamps to max_life. With max_life 5, an input of 7 stores 5 and an input of 3 stores 3.
        // Any value below max_life is stored unchanged.
        if (userInfo.max_life > nLife)
        {
            userInfo.life = nLife;
        }
        else
        {
            userInfo.life = userInfo.max_life;
        }
    }
    
    /// <summary>
    /// モリーの命を減らす
    /// </summary>
    /// <returns>
    /// true =モリーが生きている falseモリー死ぬ.
    /// </returns>
    public bool useLife()
    {
        bool bRt=false;
        // Takes one life only when some remain. Life 1 becomes 0 and the call returns true; the
        // next call finds 0, leaves it and returns false.
        if(userInfo.life > 0 )
        {
            userInfo.life--;
            bRt=true;
        }
        return bRt;
    }
    
    /// <summary>
    /// スコアの更新
    /// </summary>
    public void updateScore()
    {
        // Work happens only when the pending score differs from the last pushed one, so a call
        // with no change neither refreshes ScoreWindow nor replays star sounds.
        if (nScoreSet != nScoreNew)
        {
            nScoreSet = nScoreNew;
            scoreWindow.setScore(nScoreSet);
            //星表示
            if (nMissionStar < STAR_VIEW_MAX)
            {
                // Starts at the first unlit star and lights each star whose threshold the score
                // reaches, playing the star sound once per star. With thresholds 1000, 2000 and
                // 3000, a score of 2500 and no star lit, stars 0 and 1 light and nMissionStar
                // becomes 2. Star 2 waits for a later score.
                for (int ii = nMissionStar; ii < STAR_VIEW_MAX; ii++)
                {
                    if (gameData.nStarMission[ii] <= nScoreSet)
                    {
                        SoundManager manager = SoundManager.getInstance();
                        manager.playSe((int)SoundManager.E_SeId.GET_STAR);
                        aryStar[ii].spriteName = SPRITE_NAME_ACTIVE_STAR;
                        nMissionStar++;
                    }
                }
            }
            //ゲージの割り合い算出
            int nScoreMax = gameData.nStarMission[STAR_VIEW_MAX - 1];
            // The gauge share is the score divided by the last threshold, nStarMission[2]. For
            // example, 2500 / 3000 = 0.83333, which rounds to 0.8333 at four places away from
            // zero. Any score past the last threshold is capped at 1.
            double nScore = (double)nScoreSet / (double)nScoreMax;
            double nScorePercentOld = System.Math.Round(nScore, 4, System.MidpointRounding.AwayFromZero);
            if (1.0f < nScorePercentOld)
            {
                nScorePercentOld = 1.0f;
            }
            //値が大きい場合のみ変更
            if (nScorePercent < nScorePercentOld)
            {
                // fillAmount only rises. A share lower than the one already shown leaves the gauge
                // unchanged.
                nScorePercent = nScorePercentOld;
                uiScoreMetter.fillAmount = (float)nScorePercent;
            }
        }
    }
    
    /// <summary>
    /// シェイクの表示深度の指定
    /// </summary>
    /// <param name='nDepth'>
    /// 表示深度.
    /// </param>
    public void setDepthShake(int nDepth)
    {
        // Sets the sorting depth of the panel made by setShake. The three setDepth methods below
        // do the same for their own panels.
        pnShake.depth = nDepth;
    }

    /// <summary>
    /// モーリーメーターの表示深度の指定
    /// </summary>
    /// <param name='nDepth'>
    /// 表示深度.
    /// </param>
    public void setDepthMorry(int nDepth)
    {
        pnMorryMetter.depth = nDepth;
    }

    /// <summary>
    /// スコアメーターの表示深度の指定
    /// </summary>
    /// <param name='nDepth'>
    /// 表示深度.
    /// </param>
    public void setDepthScore(int nDepth)
    {
        pnScoreMetter.depth = nDepth;
    }

    /// <summary>
    /// 手数、ミッションの深度
    /// </summary>
    public void setDepthMission(int nDepth)
    {
        pnMissionSpace.depth = nDepth;
    }

    /// <summary>
    /// シェイク表示を増やす
    /// </summary>
    /// <param name='nShakeNum'>
    /// 増やす数.
    /// </param>
    public void addShakeEff(int nShakeNum)
    {
        // The count rises immediately, but the label is not refreshed here. endShakeNum, hooked to
        // the popup's OnAlphaOut, calls updateShake once the popup fades.
        userInfo.stage_item[4].nHave_item_num += nShakeNum;
        GUIManager manager = GUIManager.getInstance();
        string nShakePlus = "+"+nShakeNum.ToString();
        // The popup starts 30 units left of and 50 units above the saved shake button position. It
        // then moves to a point 20 units higher, parented under gmMovePanel.
        Vector3 trnMove = vec3ShakePos + new Vector3(-30.0f, 50.0f, 0.0f);
        Vector3 trnMove2 = new Vector3(trnMove.x, trnMove.y + 20.0f, trnMove.z);
        LabelPopUp obj=manager.createLabelPopUp("AddShakeLabel",nShakePlus,gmMovePanel.transform,trnMove,trnMove2,0.4f,5000);
        obj.OnAlphaOut = endShakeNum;
    }

    /// <summary>
    /// シェイクの表示額を増やす
    /// </summary>
    /// <param name='nShakeNum'>
    /// 増やす値.
    /// </param>
    public void addShakeNum(int nShakeNum)
    {
        // Unlike addShakeEff, this refreshes the label and mask at once and shows no popup.
        userInfo.stage_item[4].nHave_item_num +=nShakeNum;
        updateShake();
    }

    /// <summary>
    /// Callback set on the addShakeEff popup. It brings the shake label and mask up to date after
    /// the popup fades.
    /// </summary>
    public void endShakeNum()
    {
        updateShake();
    }

    /// <summary>
    /// 手数の値を取得
    /// </summary>
    /// <returns>
    /// 今の手数.
    /// </returns>
    public int getMoveCount()
    {
        // Forwards to MoveCountWindow. changeMoveCount and addMoveCount below forward the writes
        // in the same way.
        return moveCountWindow.getMoveCount();
    }

    /// <summary>
    /// 手数の値を変更する
    /// </summary>
    /// <param name='nMoveCount'>
    /// 変更値.
    /// </param>
    public void changeMoveCount(int nMoveCount)
    {
        moveCountWindow.setMoveCount(nMoveCount);
    }

    /// <summary>
    /// 手数を増やす
    /// </summary>
    /// <param name='nMoveCount'>
    /// 増やす手数.
    /// </param>
    public void addMoveCount(int nMoveCount)
    {
        moveCountWindow.addMoveCount(nMoveCount);
    }

    /// <summary>
    /// スターの表示数を返す
    /// </summary>
    /// <returns>
    /// つけているスターの数.
    /// </returns>
    public int getStars()
    {
        // Number of stars lit by updateScore, from 0 to 3. It never decreases.
        return nMissionStar;
    }

    /// <summary>
    /// スコアの表示値を返す
    /// </summary>
    /// <returns>
    /// スコアの表示値.
    /// </returns>
    public uint getScore(){

        // Returns the last score pushed to ScoreWindow. This can lag nScoreNew when that property
        // was set directly and updateScore has not run since.
        return nScoreSet;
    }

    /// <summary>
    /// 現在のミッション情報を返す。
    /// </summary>
    /// <returns>
    /// 現在のミッション情報.
    /// </returns>
    public List<MissionObj> getMissionObj(){

        return missionWindow.getMissionObj();
    }

}
