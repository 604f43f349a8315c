using UnityEngine;

public class PlayWindow : PlayWindowUpdate {
    
    public PlayWindow(){ 
        
        playWindow = this;
    }
    
    /// <summary>
    /// 状態別更新.
    /// </summary>
    public void updatePlay()
    {
        // One frame of the board state machine; DOUBLE_SELECT_WAIT, NONE and WIN_PIECE_SLOT idle
        // until another call changes nScean.
        switch (nScean)
        {
        case (int)SCEAN_TYPE.FALL:
            //ピース落下状態
            actionUpdateFall();
            break;
        case (int)SCEAN_TYPE.BLANK:
            //空白状態
            actionUpdateBlank();
            break;
        case (int)SCEAN_TYPE.PLAY:
            //プレイヤー操作状態
            actionUpdatePlay();
            break;
        case (int)SCEAN_TYPE.WIN_SET_CROSS:
            //特殊ピース作成状態
            actionUpdateWinSetCross();
            break;
        case (int)SCEAN_TYPE.WIN_DESTROY:
            //ピース消去状態
            actionUpdateWinDestroy();
            break;
        case (int)SCEAN_TYPE.WIN_SET_COLOR:
            //レインボー作成状態
            actionUpdateWinSetColor();
            break;
        case (int)SCEAN_TYPE.WIN_CHANGE_COLOR:
            //レインボーピース変色状態
            actionUpdateWinChangeColor();
            break;
        case (int)SCEAN_TYPE.DESTROY:
            //ピース消し状態
            actionUpdateDestroy();
            break;
        case (int)SCEAN_TYPE.CLEAR_SPECIAL:
            //クリア時のボーナス状態
            actionUpdateClearSpecial();
            break;
        case (int)SCEAN_TYPE.CLEAR_BONUS_SET:
            //クリア時のボーナススコア準備
            actionUpdateClearBonusSet();
            break;
        case (int)SCEAN_TYPE.CLEAR_BONUS:
            //クリア時のボーナススコア
            actionUpdateClearBonus();
            break;
        case (int)SCEAN_TYPE.USE_ITEM:
            //アイテム使用
            actionUpdateUseItem();
            break;            
        case (int)SCEAN_TYPE.SHAKE:
            //シャッフル
            actionUpdateShake();
            break;
        case (int)SCEAN_TYPE.TUTORIAL:
            //チュートリアル
            actionUpdatTutorial();
            break;
        case (int)SCEAN_TYPE.BEFORE_SHUFFLE:
            //シャッフル前
            actionUpdateBeforeShuffle();
            break;
        case (int)SCEAN_TYPE.SHUFFLE:
            //シャッフル
            actionUpdateShuffle();
            break;
        case (int)SCEAN_TYPE.DOUBLE_SELECT_WAIT:  // 競合選択中
        case (int)SCEAN_TYPE.NONE:
        case (int)SCEAN_TYPE.WIN_PIECE_SLOT:
            //何もしてない
            break;
        }
        // Piece effects keep updating in every scene, including the idle ones.
        pieceEffManeger.updateEffect();
    }
    
    /// <summary>
    /// ゲーム開始時の処理メソッド
    /// </summary>
    public void startGame()
    {
        // The tutorial is set up only on levels not yet cleared.
        if (!gameData.bClear)
        {
            //初回シェイクのチェック
            initTutorial();
        }
        // Every scene change keeps the previous scene in nSceanOld before overwriting nScean.
        nSceanOld = nScean;
        nScean = (int)SCEAN_TYPE.BLANK;
    }

    /// <summary>
    /// シェイク開始時の処理メソッド
    /// </summary>
    public void startShake()
    {
        // During the shake tutorial step, the tutorial overlay is hidden and the shake panel is
        // raised to depth 13.
        if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[4] && filter.getTutorialSean() == 1)
        {
            noDispTutorial();
            cParent.setDepthShake(13);
            nCount=0;
        }
        nSceanOld = nScean;
        //シーンをエフェクト準備中に変更
        nScean = (int)SCEAN_TYPE.NONE;
        //シーンClear後の移行シーンをシャッフル開始に
        nSceanNext = (int)SCEAN_TYPE.SHAKE;
        
        setNormalPiece();
        for (int ii = 0; ii < aryNormalPiece.Count; ii++)
        {
            aryNormalPiece[ii].offWindow();
        }
    }
    
    /// <summary>
    /// ゲーム中のアイテム使用時の処理メソッド
    /// </summary>
    /// <param name='nUseItemId'>
    /// アイテムID.
    /// </param>
    public bool setUseItem(int nUseItemId)
    {
        bool bRt = false;
        // Item use starts only in PLAY with no chain being traced; otherwise it returns false and
        // the scene is unchanged.
        if (checkPlayState())
        {
            //ユーザー操作実行
            initActionPlay();
            bRt = true;
            //使用アイテム確認
            nUseItemld = nUseItemId;
            //シーンをアイテム使用中に変更
            nSceanOld = nScean;
            nScean = (int)SCEAN_TYPE.USE_ITEM;
        }
        return bRt;
    }

    /// <summary>
    /// アイテム使用が終わった時の処理メソッド
    /// </summary>
    public void endUseItem()
    {
        bool bSean=false;
        // bSean tells the parent whether the scene had already left USE_ITEM; PLAY is restored
        // only when it had not.
        if (nScean == (int)SCEAN_TYPE.USE_ITEM)
        {
            nScean = (int)SCEAN_TYPE.PLAY;
        }
        else
        {
            bSean = true;
        }
        cParent.endUseItem(nUseItemld,bSean);
    }

    /// <summary>
    /// 普通にクリアした時の処理メソッド
    /// </summary>
    public void clearPuzzle()
    {
        DebugUtil.Log("ゲームクリアplaywindow");
        nGameState = (int)GAME_STATE.CLEAR;
        bGameEnd = true;
    }

    /// <summary>
    /// クリア演出のスロットが終わった時の処理メソッド
    /// </summary>
    public void endSlotClearBonus()
    {
        //特殊ピース消え演出の開始
        initUpdateClearSpecial();
        //特殊ピース消え演出中
        nGameState = (int)GAME_STATE.CLEAR_SPECIAL;
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    public void gameOverPuzzle()
    {
        DebugUtil.Log("ゲームオーバーplaywindow");
        nGameState = (int)GAME_STATE.GAME_OVER;
    }

    /// <summary>
    /// コンティニュー
    /// </summary>
    public void continuDrowTherr()
    {
        DebugUtil.Log("コンティニュー");
        nGameState=(int)GAME_STATE.NORMAL;
        // Resumes through BLANK and clears the end flag so play continues.
        nScean=(int)SCEAN_TYPE.BLANK;
        bGameEnd=false;
    }

    /// <summary>
    /// ビンゴ開始時の処理メソッド
    /// </summary>
    /// <param name='bonus'>
    /// ボーナスポイント.
    /// </param>
    public void winSlot(SlotBonusData.Data bonus)
    {   
        //リーチならスロット停止
        if (bReach)
        {
            bReach = false;
            nSceanOld = nScean;
            nScean = (int)SCEAN_TYPE.BLANK;
        }
        else if(nTutorialLevel == 7 && filter.getTutorialSean()==3){
            
            nSceanOld = nScean;
            nScean = (int)SCEAN_TYPE.BLANK;
        }
        //ビンゴ獲得チェック.
        cParent.changeScore(bonus.nScore, bGameEnd);
        //ボーナスポイントストック
        arySlotBonus.Add(bonus.Clone() as SlotBonusData.Data);

    }
    
    /// <summary>
    /// ビンゴハズレ時の処理メソッド
    /// </summary>
    public void loseSlot()
    {
        //リーチならスロット停止
        if (bReach)
        {
            bReach = false;
            nSceanOld = nScean;
            nScean = (int)SCEAN_TYPE.BLANK;
        }
        DebugUtil.Log("スロットはずれ");
        // The slot restarts only when the scene is PLAY; this is checked after the reach reset, so
        // a reach loss leaves the scene in BLANK and no restart happens.
        if (nScean == (int)SCEAN_TYPE.PLAY)
        {
            cParent.restartSlot();
        }
    }
    
    /// <summary>
    /// シェイク実行可能状態か確認
    /// </summary>
    /// <returns>
    /// True可能. False=不可能.
    /// </returns>
    public bool checkPlayStateShake()
    {
        bool bRt = checkPlayState();
        // In tutorial level 8 at step 1, shake is also allowed from the TUTORIAL scene.
        if (nTutorialLevel == 8 && filter.getTutorialSean()==1 && nScean == (int)SCEAN_TYPE.TUTORIAL)
        {
            bRt = true;
        }
        return bRt;

    }

    /// <summary>
    /// 通常操作状態か確認
    /// </summary>
    /// <returns>
    /// True=通常操作. False=他の動作中.
    /// </returns>
    public bool checkPlayState()
    {
        bool bRt = false;
        // Normal play means the PLAY scene with no piece currently selected.
        if (nScean == (int)SCEAN_TYPE.PLAY && lSelectPeace.Count <= 0)
        {
            bRt = true;
        }
        return bRt;
    }
}
