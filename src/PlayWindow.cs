/*
 * Runs the puzzle's scene state machine and the entry points called by the screen around it. On
 * each call, updatePlay dispatches on nScean to the matching inherited actionUpdate method and
 * then advances piece effects. The start, item, clear, slot and continue methods switch nScean or
 * nGameState, usually saving the old scene in nSceanOld first. Results that affect the status
 * display go back through cParent.
 */
using UnityEngine;

public class PlayWindow : PlayWindowUpdate {
    
    public PlayWindow(){ 
        
        // Stores this instance in the inherited playWindow field, through which
        // PlayWindowBasic.selectOutPieace calls initUpdateDestroy.
        playWindow = this;
    }
    
    /// <summary>
    /// 状態別更新.
    /// </summary>
    public void updatePlay()
    {
        // Each call runs at most one scene handler. The waiting scenes at the bottom run none.
        switch (nScean)
        {
        case SCEAN_FALL:
            //ピース落下状態
            actionUpdateFall();
            break;
        case SCEAN_CHECK_BLANK:
            //空白状態
            actionUpdateBlank();
            break;
        case SCEAN_PLAY:
            //プレイヤー操作状態
            actionUpdatePlay();
            break;
        case SCEAN_WIN_SLOT_SET_CROSS:
            //特殊ピース作成状態
            actionUpdateWinSetCross();
            break;
        case SCEAN_WIN_SLOT_DESTROY:
            //ピース消去状態
            actionUpdateWinDestroy();
            break;
        case SCEAN_WIN_SLOT_SET_COLOR:
            //レインボー作成状態
            actionUpdateWinSetColor();
            break;
        case SCEAN_WIN_SLOT_CHANGE:
            //レインボーピース変色状態
            actionUpdateWinChangeColor();
            break;
        case SCEAN_DESTROY:
            //ピース消し状態
            actionUpdateDestroy();
            break;
        case SCEAN_CLEAR_BONUS_SPECIAL:
            //クリア時のボーナス状態
            actionUpdateClearSpecial();
            break;
        case SCEAN_CLEAR_BONUS_SET:
            //クリア時のボーナススコア準備
            actionUpdateClearBonusSet();
            break;
        case SCEAN_CLEAR_BONUS:
            //クリア時のボーナススコア
            actionUpdateClearBonus();
            break;
        case SCEAN_USE_ITEM:
            //アイテム使用
            actionUpdateUseItem();
            break;            
        case SCEAN_SHAKE:
            //シャッフル
            actionUpdateShake();
            break;
        case SCEAN_TUTORIAL:
            //チュートリアル
            actionUpdatTutorial();
            break;
        case SCEAN_SHUFFLE_BEFORE:
            //シャッフル前
            actionUpdateBeforeShuffle();
            break;
        case SCEAN_SHUFFLE:
            //シャッフル
            actionUpdateShuffle();
            break;
        case SCEAN_DOUBLE_SELECT_WAIT:  // 競合選択中
        case SCEAN_WAIT:
        case SCEAN_WIN_PIECE_SLOT:
            //何もしてない
            break;
        }
        // Piece effects advance on every call, whatever the scene, the waiting scenes included.
        pieceEffManeger.updateEffect();
    }
    
    /// <summary>
    /// ゲーム開始時の処理メソッド
    /// </summary>
    public void startGame()
    {
        // initTutorial runs only for levels not yet cleared. Play then begins from the blank-check
        // scene.
        if (!gameData.bClear)
        {
            //初回シェイクのチェック
            initTutorial();
        }
        nSceanOld = nScean;
        nScean = SCEAN_CHECK_BLANK;
    }

    /// <summary>
    /// シェイク開始時の処理メソッド
    /// </summary>
    public void startShake()
    {
        // When the tutorial level equals LIST_TUTORIAL_LEVEL[4] and the filter is at step 1, the
        // tutorial display is hidden, the shake panel is raised to depth 13 and nCount is reset.
        if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[4] && filter.getTutorialSean() == 1)
        {
            noDispTutorial();
            cParent.setDepthShake(13);
            nCount=0;
        }
        nSceanOld = nScean;
        //シーンをエフェクト準備中に変更
        nScean = SCEAN_WAIT;
        //シーンClear後の移行シーンをシャッフル開始に
        nSceanNext = SCEAN_SHAKE;
        
        // setNormalPiece fills aryNormalPiece before offWindow is called on each of those pieces.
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
        // Accepted only during plain play with nothing selected. Otherwise the method returns
        // false and no state changes.
        if (checkPlayState())
        {
            //ユーザー操作実行
            initActionPlay();
            bRt = true;
            //使用アイテム確認
            nUseItemld = nUseItemId;
            //シーンをアイテム使用中に変更
            nSceanOld = nScean;
            nScean = SCEAN_USE_ITEM;
        }
        return bRt;
    }

    /// <summary>
    /// アイテム使用が終わった時の処理メソッド
    /// </summary>
    public void endUseItem()
    {
        bool bSean=false;
        // bSean tells cParent whether the scene had already left SCEAN_USE_ITEM. Play resumes here
        // only when it had not.
        if (nScean == SCEAN_USE_ITEM)
        {
            nScean = SCEAN_PLAY;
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
        nGameState = GAME_CLEAR_POP;
        // winSlot passes the bGameEnd set here to cParent.changeScore, and continuDrowTherr clears
        // it again.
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
        nGameState = GAME_CLEAR_SPECIAL;
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    public void gameOverPuzzle()
    {
        DebugUtil.Log("ゲームオーバーplaywindow");
        nGameState = GAME_OVER_SLOT;
    }

    /// <summary>
    /// コンティニュー
    /// </summary>
    public void continuDrowTherr()
    {
        DebugUtil.Log("コンティニュー");
        nGameState=GAME_PLAY;
        nScean=SCEAN_CHECK_BLANK;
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
            // A reach state, or tutorial level 7 at filter step 3, sends play back to the blank
            // check. In every case the bonus score goes to cParent and a clone of the bonus is
            // kept.
            bReach = false;
            nSceanOld = nScean;
            nScean = SCEAN_CHECK_BLANK;
        }
        else if(nTutorialLevel == 7 && filter.getTutorialSean()==3){
            
            nSceanOld = nScean;
            nScean = SCEAN_CHECK_BLANK;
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
            nScean = SCEAN_CHECK_BLANK;
        }
        DebugUtil.Log("スロットはずれ");
        // A reach has already switched the scene to SCEAN_CHECK_BLANK above, so restartSlot runs
        // only when there was no reach and play was in SCEAN_PLAY.
        if (nScean == SCEAN_PLAY)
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
        // Tutorial level 8 at filter step 1 allows the shake even while the tutorial scene is
        // running.
        if (nTutorialLevel == 8 && filter.getTutorialSean()==1 && nScean == SCEAN_TUTORIAL)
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
        // Play is free only in SCEAN_PLAY with no pieces in the current selection chain.
        if (nScean == SCEAN_PLAY && lSelectPeace.Count <= 0)
        {
            bRt = true;
        }
        return bRt;
    }
}
