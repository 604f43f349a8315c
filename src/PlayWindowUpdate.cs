/*
 * Runs the puzzle board one update step per call, as a state machine keyed on nScean. Each step
 * moves on by storing the old value in nSceanOld and setting a new scene number. In the blank
 * phase, actionUpdateBlank calls four methods in a fixed order: rebuild flow sources, refill spawn
 * squares, apply and move flows, and check for the end. When both aryFlowPiece and aryFallPieace
 * are empty, the end check picks the next phase from pending slot bonuses, reach, tutorial level
 * and nGameState. Other steps handle touch selection, slot-bonus presentation, the clear sequence,
 * timed destruction, items, shake, jelly spread, shuffle and tutorial steps. All of them share the
 * grids aryPiece and arySquare, the counter nCount and many base-class lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイシーン処理:Update
/// </summary>
public abstract class PlayWindowUpdate : PlayWindowBasic
{
    /// <summary>
    /// 処理:ブランクアップデート
    /// </summary>
    protected void actionUpdateBlank()
    {
        // ************************************************************************                
        
        // ベースフローの生成
        actionUpdateSetFlowPieceBase();

        // ************************************************************************                
                
        // 落下の設定
        actionUpdateBlankMakeNewPeace();
        
        // 新規フローの生成
        actionUpdateMakeFlowPiece();

        // フローの移動
        actionUpdateMoveFlowPiece();

        // ************************************************************************                
        
        // 演出終了チェック
        actionUpdateCheckEnd();
    }

    /// <summary>
    /// Builds aryMakeFlowPiece only while it is null. Each caller of initUpdateDestroy in this
    /// class nulls it first, so flows are rebuilt in the first blank phase after any destruction.
    /// The first pass collects flow sources around each fixed square in aryFixSquareObj. The second
    /// pass gives each source its allowed sideways directions and registers it. bFlowPieceVector
    /// marks pieces already collected in this pass, so a piece next to two fixed squares is
    /// gathered once.
    /// </summary>
    private void actionUpdateSetFlowPieceBase()
    {
        if (aryMakeFlowPiece == null)
        {
            // フロー設定             
            aryMakeFlowPiece = new List<FlowInfo>();

            // Pieces collected by the first pass, kept in collection order so the second pass can
            // finish each one.
            List<PeaceObj> aryCheckFlow = new List<PeaceObj>();

            // フリーズマスのチェック
            for (int i = 0; i < aryFixSquareObj.Count; i++)
            {
                // 移動存在時は除外
                if (aryFixSquareObj[i].bMove == true)
                {
                    // A square in aryFixSquareObj whose bMove has become true is no longer fixed,
                    // so it is dropped here. i-- makes the loop revisit index i, which now holds
                    // the entry that shifted down.
                    aryFixSquareObj.RemoveAt(i);
                    i--;
                    continue;
                }

                Vector2 vec = aryFixSquareObj[i].vec2Peace;

                // 一番下の行は除外
                if (vec.y >= aryPiece.Count - 1)
                {
                    // The bottom row has no square below it to flow into, and reading row vec.y +
                    // 1 would run past the last row.
                    continue;
                }

                // 下のマスが移動可能な場合
                if (arySquare[(int)vec.y + 1][(int)vec.x].bMove == true && arySquare[(int)vec.y + 1][(int)vec.x].nSquareState != 1)                    
                {                    
                    // 左側のピース
                    if (vec.x > 0)
                    {
                        // A flow starts only when the square directly below the fixed square is
                        // movable and its nSquareState is not 1. The piece on the left then gets
                        // makeFlowPeaceRight, but only if its own square is movable and it was not
                        // already collected.
                        PeaceObj obj = aryPiece[(int)vec.y][(int)vec.x - 1];

                        if (obj.bFlowPieceVector == false &&
                            arySquare[(int)vec.y][(int)vec.x - 1].bMove == true)
                        {
                            // 新規フローのピースを作る
                            obj.makeFlowPeaceRight();
                            obj.bFlowPieceVector = true;

                            aryCheckFlow.Add(obj);
                        }
                    }

                    // 右側のピース
                    if (vec.x < aryPiece[0].Count - 1)
                    {
                        // Mirror of the left case: the piece at x + 1 gets makeFlowPeaceLeft.
                        // Example with a row 9 wide: a fixed square at x = 0 has no left
                        // neighbour, so only this branch runs; at x = 8 only the left branch runs.
                        PeaceObj obj = aryPiece[(int)vec.y][(int)vec.x + 1];

                        if (obj.bFlowPieceVector == false &&
                            arySquare[(int)vec.y][(int)vec.x + 1].bMove == true)
                        {
                            // 新規フローのピースを作る
                            obj.makeFlowPeaceLeft();
                            obj.bFlowPieceVector = true;

                            aryCheckFlow.Add(obj);
                        }
                    }

                    // 下方向に調べる
                    for (int j = (int)vec.y + 1; j < aryPiece.Count - 1; j++)
                    {
                        // Walks down the column under the fixed square, from one row below it to
                        // the row before the last. Pieces already collected are stepped over. The
                        // first piece on a passable square whose type is 1 or 2 becomes a source
                        // and ends the walk. A non-passable square ends the walk with no source. A
                        // passable square holding any other type lets the walk continue downward.
                        PeaceObj obj = aryPiece[j][(int)vec.x];

                        if (obj.bFlowPieceVector == false)
                        {
                            SquareObj squareObj = arySquare[j][(int)vec.x];
                            if (squareObj.bPass == true)
                            {
                                if (obj.nPieceType == 1 ||
                                    obj.nPieceType == 2)
                                {
                                    // 新規フローのピースを作る
                                    obj.makeFlowPeace();
                                    obj.bFlowPieceVector = true;

                                    aryCheckFlow.Add(obj);
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // フローの整理
            for (int i = 0; i < aryCheckFlow.Count; i++)
            {
                // Second pass. Entries without flow info are skipped. vec starts as the piece's
                // own cell, but it is replaced by the matching warp arrival cell when the piece
                // sits on a square with nSquareState 3. The left and right limits below are then
                // judged at that cell.
                FlowInfo info = aryCheckFlow[i].cFlowInfo;

                if (info != null)
                {
                    Vector2 vec = info.vec2Pieace;

                    // ワープ出口の場合
                    if (arySquare[(int)info.vec2Pieace.y][(int)info.vec2Pieace.x].nSquareState == 3)
					{
                        // 自身と同じ番号のワープを探す
                        foreach (SquareObj obj in aryWarpArrive)
                        {
                            // The arrival is the first entry of aryWarpArrive with the same
                            // nAppendSquareState. If none matches, vec keeps the piece's own cell.
                            if (obj.nAppendSquareState == arySquare[(int)info.vec2Pieace.y][(int)info.vec2Pieace.x].nAppendSquareState)
							{
                                // ワープ先の位置で左右の移動可否を判定する
                                vec = obj.vec2Peace;
                                break;
							}
						}
                    }
                    
                    // A sideways direction is enabled only where a neighbouring column exists.
                    // Column 0 enables only right, the last column enables only left, and any
                    // column between enables both.
                    if (vec.x > 0)
                    {
                        // 左方向移動可能に設定
                        aryCheckFlow[i].makeFlowPeaceLeft();
                    }

                    if (vec.x < aryPiece[0].Count - 1)
                    {
                        // 右方向移動可能に設定
                        aryCheckFlow[i].makeFlowPeaceRight();
                    }

                    // Clearing the flag lets the piece be collected again when flows are next
                    // rebuilt.
                    aryCheckFlow[i].bFlowPieceVector = false;

                    // 処理し終わったピースをリストへ入れる
                    aryMakeFlowPiece.Add(aryCheckFlow[i].cFlowInfo);

                    // フローのピースで、まだフローのリストへ入っていない場合はリストへ入れる
                    if (aryCheckFlow[i].nPieceType > 0 &&
                        aryCheckFlow[i].bFlowPiece == false)
                    {
                        // Only pieces with nPieceType above 0 join aryFlowPiece. bFlowPiece keeps
                        // a piece from being added twice; the same flag is set by
                        // actionUpdateBlankMakeNewPeace and checked by actionUpdateMakeFlowPiece.
                        aryCheckFlow[i].bFlowPiece = true;
                        aryFlowPiece.Add(aryCheckFlow[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refills each spawn square in aryMakePeaceSquare whose current piece has nPieceType 0. This
    /// runs on every blank call, so a spawn square is refilled on any later call that finds a
    /// type-0 piece there again. The new piece replaces the grid entry directly. It joins
    /// aryFallPieace for movement and aryFlowPiece for flow, and starts with makeFlowPeace and
    /// nMoveCourse 0.
    /// </summary>
    private void actionUpdateBlankMakeNewPeace()
    {
        // 新規ピースの生成
        for (int i = 0; i < aryMakePeaceSquare.Count; i++)
        {
            SquareObj cSquareObj = aryMakePeaceSquare[i];
            PeaceObj obj = aryPiece[(int)cSquareObj.vec2Peace.y][(int)cSquareObj.vec2Peace.x];

            if (obj.nPieceType == 0)
            {
                // ピース作成
                PeaceObj cPieceNew = new PeaceObj();
                cPieceNew.setupPeace(playWindow, gmMovePanel, 1, new Vector2(obj.vec2Peace.x, obj.vec2Peace.y));
                cPieceNew.bDrowPeace = true;

                // Random.Range with int arguments excludes the upper bound, so the type lies in 0
                // to nPieceTypeNum - 1; with nPieceTypeNum 5 that is 0 to 4. The loop index i is
                // passed as the piece's string argument.
                int nType = UnityEngine.Random.Range(0, nPieceTypeNum);
                cPieceNew.setPeace(nType, i.ToString());
                cPieceNew.setParent(gmParent);
                cPieceNew.resetPosition();

                Vector2 vec2New = new Vector2(obj.vec2Peace.x, obj.vec2Peace.y);
                cPieceNew.setFallNewPeace(vec2New);
                cPieceNew.makeFlowPeace();
                cPieceNew.nMoveCourse = 0;

                aryPiece[(int)obj.vec2Peace.y][(int)obj.vec2Peace.x] = cPieceNew;

                // 落下リストへ登録
                aryFallPieace.Add(cPieceNew);

                // bFlowPiece is set before adding, so neither actionUpdateMakeFlowPiece nor the
                // rebuild pass adds this piece to aryFlowPiece a second time.
                cPieceNew.bFlowPiece = true;
                aryFlowPiece.Add(cPieceNew);
            }
        }
    }

    /// <summary>
    /// Applies each FlowInfo in aryMakeFlowPiece to the grid cell it names. A type-0 cell is filled
    /// by pulling the column above it down one row at a time. An occupied cell gets the flow info
    /// and joins aryFlowPiece. FlowInfo entries whose piece is already flagged bFlowPieceEnd are
    /// dropped here. This works because actionUpdateBlank calls this method before
    /// actionUpdateMoveFlowPiece, which clears that flag.
    /// </summary>
    private void actionUpdateMakeFlowPiece()
    {
        // 新規フローピースの作成
        for (int i = 0; i < aryMakeFlowPiece.Count; i++)
        {   
            PeaceObj obj = aryPiece[(int)aryMakeFlowPiece[i].vec2Pieace.y][(int)aryMakeFlowPiece[i].vec2Pieace.x];

            // 穴のピースの場合
            if (obj.nPieceType == 0)
            {
                // Walks upward from the row above the hole. It stops at the first square with
                // nSquareBase 0, a piece with nPositionType 1, a square with nSquareState 4, or a
                // piece whose type is not 1 or 2. Example: a hole at row 5, type-1 pieces at rows
                // 4 and 3, and a type-3 piece at row 2 give changePeace(x, 4, 5), then
                // changePeace(x, 3, 4), then a stop at row 2.
                int nX = (int)obj.vec2Peace.x;
                for (int j = (int)obj.vec2Peace.y - 1; j >= 0; j--)
                {
                    // エンドポイントの場合
                    if (arySquare[j][nX].nSquareBase == 0)
                        break;

                    // 固定マスの場合
                    if (aryPiece[j][nX].nPositionType == 1)
                        break;

                    // フリーズマスの場合
                    if (arySquare[j][nX].nSquareState == 4)
                        break;

                    // 通常ピースか特殊ピースの場合は入れ替え位置変更
                    if (aryPiece[j][nX].nPieceType == 1 ||
                        aryPiece[j][nX].nPieceType == 2)
                    {
                        changePeace(nX, j, j + 1);
                        // After each changePeace call, nMoveCourse is reset on whatever
                        // aryPiece[j][nX] holds at that point.
                        aryPiece[j][nX].nMoveCourse = 0;
                    }
                    else
                    { // それ以外はチェック終了
                        break;
                    }
                }
            }
            else
            {
                // The flow info is applied again on every call, including to pieces already in
                // aryFlowPiece.
                obj.setFlowPeace(aryMakeFlowPiece[i]);

                if (obj.bFlowPiece == false)
                {
                    obj.bFlowPiece = true;
                    aryFlowPiece.Add(obj);
                }
                else if (obj.bFlowPieceEnd == true)
                { // 移動しなくなったフローのピースの場合リストから削除
                    // RemoveAt shifts later entries down, and i-- revisits the index so the next
                    // FlowInfo is not skipped.
                    aryMakeFlowPiece.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Tries to move each flowing piece once, then advances the falling pieces. A piece that finds
    /// no move is only flagged bFlowPieceEnd. It stays in aryFlowPiece until the next call, when
    /// delFlowPeace runs and the piece is removed. That one-call delay gives
    /// actionUpdateMakeFlowPiece, which runs earlier in the same blank step, the chance to see the
    /// flag and drop the piece's FlowInfo.
    /// </summary>
    private void actionUpdateMoveFlowPiece()
    {
        // フローの移動
        for (int i = 0; i < aryFlowPiece.Count; i++)
        {
            // リストへ終了の判定で追加されている場合
            if (aryFlowPiece[i].bFlowPieceEnd == true)
            {
                aryFlowPiece[i].delFlowPeace();

                // フラグと配列から削除
                aryFlowPiece[i].bFlowPieceEnd = false;
                // The flag is cleared before removal so the piece can be registered for flow again
                // later.
                aryFlowPiece.RemoveAt(i);
                i--;
                continue;
            }

            FlowInfo info = aryFlowPiece[i].cFlowInfo;

            // Only pieces with nPositionType 0 look for a new cell; other pieces stay in the list
            // untouched on this call. Each checkFlowPeace call returns -1 when the piece did not
            // move.
            if (aryFlowPiece[i].nPositionType == 0)
            {
                // 落下位置を決める
                int nRet = -1;

                // まず下方向を確認する
                nRet = checkFlowPeaceUnder(aryFlowPiece[i]);

                // Directions are tried in the order down, left, right. A side is tried only when
                // the piece's FlowInfo allows it and every earlier try returned -1. Example: a
                // piece blocked below with only bRight set skips the left check and tries right.
                if (info.bLeft == true &&
                    nRet == -1)
                {
                    nRet = checkFlowPeaceLeft(aryFlowPiece[i]);
                }

                if (info.bRight == true &&
                    nRet == -1)
                {
                    nRet = checkFlowPeaceRight(aryFlowPiece[i]);
                }

                // When every allowed direction fails, the piece is marked here and removed on the
                // next call, not now.
                if (nRet == -1)
                {       // フロー終了               
                        // リストへ終了の判定で追加
                    aryFlowPiece[i].bFlowPieceEnd = true;
                }
            }
        }

        // 空間の落下処理
        for (int i = 0; i < aryFallPieace.Count; i++)
        {
            // A falling piece leaves the list once its nPositionType is back to 0 and is stepped
            // with updatePeaceBlank while it is 1. Any other value keeps the piece in the list
            // without an update.
            if (aryFallPieace[i].nPositionType == 0)
            {
                aryFallPieace.RemoveAt(i);
                i--;
            }
            else if (aryFallPieace[i].nPositionType == 1)
            {
                aryFallPieace[i].updatePeaceBlank();
            }
        }
    }

    /// <summary>
    /// Acts only when aryFlowPiece and aryFallPieace are both empty; otherwise it does nothing and
    /// the blank phase continues. The order of precedence is a pending slot bonus, then reach, then
    /// a running tutorial, and last nGameState, which picks the next scene or parent action.
    /// </summary>
    private void actionUpdateCheckEnd()
    {
        // フロー、移動ともなくなったらシーン終了
        if (aryFlowPiece.Count <= 0 && aryFallPieace.Count <= 0)
        {
            // フロー後にボーナス揃いがあるか確認
            if (arySlotBonus.Count > 0)
            {
                // A board with no possible move (GAME_OVER_NOT_DROW) goes back to GAME_PLAY while
                // a slot bonus is pending, so the bonus is presented first. The selection is
                // cleared before initUpdateWin reads the board.
                if (nGameState == GAME_OVER_NOT_DROW)
                {
                    nGameState = GAME_PLAY;
                }

                removalNoActive();
                resetSelectPeace();
                lSelectPeace.Clear();

                // ボーナス状態へ遷移する
                initUpdateWin();
                return;
            }

            // リーチ判定
            if (bReach == false)
            {
                // チュートリアル中ならチュートリアルへ遷移する
                if (nTutorialLevel > 0)
                {
                    nSceanOld = nScean;
                    nScean = 2;
                    setTutorial();
                }
                else
                {
                    // In GAME_PLAY, a pending jelly erosion is handled before normal play resumes
                    // through initUpdatePlay.
                    if (nGameState == GAME_PLAY)
                    {
                        if (bErosionJelly == true)
                        {
                            initChangeJelly();
                        }
                        else
                        {
                            initUpdatePlay();
                        }
                    }
                    else if (nGameState == GAME_CLEAR_POP)
                    {
                        // Waits until every reel has stopped and no piece is moving. Until then
                        // nothing changes on this call.
                        if (cParent.checkAllReelStoped() && !bPieceMove)
                        {
                            cParent.setPopClear();

                            nSceanOld = nScean;
                            nScean = 18;
                        }
                    }
                    else if (nGameState == GAME_CLEAR_SPECIAL)
                    {
                        nScean = 9;
                    }
                    else if (nGameState == GAME_CLEAR_BONUS)
                    {
                        nScean = 11;
                    }
                    else if (nGameState == GAME_CLEAR)
                    {
                        cParent.checkFriendRanking();
                    }
                    else if (nGameState == GAME_OVER_SLOT)
                    {
                        // スロットが回っている場合は状態を進める
                        if (cParent.isWaiting() == true)
                        {
                            // While cParent.isWaiting returns true, the state moves to
                            // GAME_OVER_DROW_OVER once no piece is moving. The next time this
                            // check is reached, the failDrowOver branch runs. When isWaiting
                            // returns false, the slot is restarted instead.
                            if (!bPieceMove && nGameState == GAME_OVER_SLOT)
                            {
                                nGameState = GAME_OVER_DROW_OVER;
                            }
                        }
                        else
                        {
                            cParent.restartSlot();
                        }
                    }
                    else if (nGameState == GAME_OVER_DROW_OVER)
                    {
                        cParent.failDrowOver();
                    }
                    else if (nGameState == GAME_OVER_NOT_DROW)
                    {
                        cParent.failNotOver();
                    }
                    else
                    {
                        // Any nGameState not matched above is handled the same way as
                        // GAME_OVER_DROW_OVER.
                        cParent.failDrowOver();
                    }
                }
            }
            else
            { // ミッションリーチならリーチ演出へ遷移する。           
                // Reach takes precedence over the tutorial and over nGameState whenever no bonus
                // is pending.
                nSceanOld = nScean;
                nScean = 8;
                cParent.startReach();
            }
        }
    }

    /// <summary>
    /// 通常状態更新
    /// </summary>
    protected void initUpdatePlay()
    {
        // Prepares the board for player input: passes 0 in the argument that actionUpdatePlay
        // fills with the selection count, resets destroy scaling, restarts the slot and
        // reinitialises play state. checkDraw then decides what follows. A result of 0 sets scene
        // 2 and 1 starts a shuffle. Any other result ends the game with GAME_OVER_NOT_DROW and
        // bGameEnd set.
        cParent.checkDrowPiece(0);
        initDestroyScale();

        // スロットを回す
        cParent.restartSlot();

        initActionPlay();

        switch (checkDraw())
        {
            case 0:
                {
                    // 通常状態へ
                    nSceanOld = nScean;
                    nScean = 2;
                    break;
                }
            case 1:
                {
                    // シャッフルへ
                    initShuffle();
                    break;
                }
            default:
                {
                    // ゲームオーバーへ
                    nSceanOld = nScean;
                    nScean = 1;
                    nGameState = GAME_OVER_NOT_DROW;
                    bGameEnd = true;

                    break;
                }
        }
    }

    /// <summary>
    /// 通常状態更新
    /// </summary>
    protected void actionUpdatePlay()
    {
        // ************************************************************************

        // ボーナス状態があるので終了
        if ((arySlotBonus.Count > 0) && (lSelectPeace.Count == 0))
        {
            // A pending slot bonus is taken only while nothing is selected, so a drag in progress
            // is not cut short. Reach below works the same way: it is acted on only once
            // lSelectPeace is empty.
            removalNoActive();
            resetSelectPeace();
            lSelectPeace.Clear();

            // ボーナス状態へ遷移する
            initUpdateWin();
            return;
        }

        // リーチの終了判定
        if (bReach == false ||
            lSelectPeace.Count > 0)
        {
            // ************************************************************************

            // ヘルプ表示チェック
            if (lSelectPeace.Count == 0)
            {
                // nHelpCount counts idle calls with nothing selected and climbs to 150. The call
                // that finds it at exactly 150 starts the hints in aryHelpSelect blinking (outside
                // tutorials) and moves the counter to 151. From then on, each idle call only
                // advances the blink. This method never resets nHelpCount.
                if (nHelpCount < 150)
                {
                    nHelpCount++;
                }
                else if (nHelpCount == 150)
                {
                    nHelpCount++;
                    if (nTutorialLevel == 0)
                    {
                        foreach (PeaceObj obj in aryHelpSelect)
                        {
                            obj.setBlinkPeace();
                        }
                    }
                }
                else
                {
                    foreach (PeaceObj obj in aryHelpSelect)
                    {
                        obj.updateBlinkPeace();
                    }
                }
            }

            // 入力処理

            if (UnityEngine.Input.GetMouseButton(0))
            {
                PeaceObj obj;

                // 一つ目は最初の選択として判定する
                if (lSelectPeace.Count == 0)
                {
                    // While the button stays held, the first piece of a chain is picked with
                    // checkObjectPeaceFirst and each later piece with checkObjectPeace.
                    obj = checkMouse.checkObjectPeaceFirst();
                }
                else
                {
                    obj = checkMouse.checkObjectPeace();
                }

                if (obj != null &&
                    obj.bDrowPeace)
                {
                    // Only pieces with bDrowPeace set can be selected. After each selection the
                    // parent is given the new selection count.
                    selectOnPieace(obj);
                    cParent.checkDrowPiece(lSelectPeace.Count);
                }
            }
            else
            {
                // 選択中のピースが存在する場合
                if (lSelectPeace.Count > 0)
                {   
                    // 選択のピースを選択されていない状態に変更する
                    selectOutPieace();
                }
            }
        }
        else
        {
            // リーチのため演出へ遷移する
            nSceanOld = nScean;
            // Goes to reach through scene 8 and startReach, the same transition
            // actionUpdateCheckEnd uses.
            nScean = 8;
            cParent.startReach();
        }
    }

    /// <summary>
    /// 通常状態更新
    /// </summary>
    protected void actionUpdateFall()
    {
        // 移動処理
        for (int i = 0; i < aryFallPieace.Count; i++)
        {
            // Advances each falling piece with updatePeace and drops those whose nPositionType has
            // returned to 0. Once none remain, the scene moves to 1.
            if (aryFallPieace[i].nPositionType == 0)
            {
                aryFallPieace.RemoveAt(i);
                i--;
            }
            else if (aryFallPieace[i].nPositionType == 1)
            {
                aryFallPieace[i].updatePeace();
            }
        }

        // 移動が終了したら終了待ち通常状態へ遷移する
        if (aryFallPieace.Count <= 0)
        {
            nSceanOld = nScean;
            nScean = 1;
        }
    }

    /// <summary>
    /// ウィンドウ演出更新
    /// </summary>
    protected void actionUpdateWinSetCross()
    {
        // Does nothing while aryNormalPiece is empty, and nCount does not advance then. Otherwise
        // one piece of arySlotChangePeace is converted every 10 calls, starting at nCount 0, and
        // its position is added to aryScore[2]. Example: with 3 pieces, conversions happen at
        // nCount 0, 10 and 20. At nCount 30, index 3 is out of range and the scene moves to 18.
        if (0 < aryNormalPiece.Count)
        {
            // 10カウント毎に入れ替わる
            if (nCount % 10 == 0)
            {
                int n = nCount / 10;

                // 変更するピースが残っているかのチェック
                if (arySlotChangePeace.Count > n)
                {
                    // クロスファイアに入れ換え
                    arySlotChangePeace[n].setSlotBonus(1);

                    // スコアリストへ入れる
                    aryScore[2].Add(arySlotChangePeace[n].vec2Peace);
                }
                else
                {
                    // 次の演出へ
                    nSceanOld = nScean;
                    nScean = 18;
                    return;
                }
            }
            nCount++;
        }
    }

    /// <summary>
    /// ウィンドウ演出更新
    /// </summary>
    protected void actionUpdateWinDestroy()
    {   
        // 瞬き演出よりは短い
        if (nCount > 15)
        {
            // 消去エフェクト削除
            removeDestroyEff();

            // Runs once nCount exceeds 15; counting from the 0 set by initUpdateWin, that is the
            // call that finds nCount at 16. Crossfire starts on every piece chosen by
            // initUpdateWin, and the selection is deleted. aryMakeFlowPiece is discarded so the
            // next blank phase rebuilds flows for the changed board.
            foreach (PeaceObj obj in arySlotChangePeace)
            {
                // 全てのクロスファイアを始める
                startCrossFire(obj);
            }

            deleteSelectPieace();

            if (aryMakeFlowPiece != null)
            {
                aryMakeFlowPiece.Clear();
                aryMakeFlowPiece = null;
            }

            // 消去処理へ
            initUpdateDestroy();
        }
        else
        {
            nCount++;
        }
    }

    /// <summary>
    /// ウィンドウ演出更新
    /// </summary>
    protected void actionUpdateWinSetColor()
    {
        // 10カウント毎に入れ替わる
        if (nCount % 10 == 0)
        {
            // Same 10-call cadence as actionUpdateWinSetCross, but without the aryNormalPiece
            // check. Each step plays sound effect 23 and applies setSlotBonus(2) to the next
            // chosen piece. The step after the last piece switches to scene 18.
            int n = nCount / 10;
            if (arySlotChangePeace.Count > n)
            {
                Singleton<SoundManager>.getInstance().playSe(23, false, 1.0f, 1.0f, 0.0f);
                arySlotChangePeace[n].setSlotBonus(2);
            }
            else
            {
                // 次の演出へ
                nSceanOld = nScean;
                nScean = 18;
                return;
            }
        }
        nCount++;
    }

    /// <summary>
    /// ウィンドウ演出更新
    /// </summary>
    protected void actionUpdateWinChangeColor()
    {
        // 15カウント待機したら入れ替わる。
        if (nCount > 15)
        {
            // After the same 16-call wait as actionUpdateWinDestroy, every chosen piece starts its
            // colour change in the same call and the scene moves to 1.
            foreach (PeaceObj obj in arySlotChangePeace)
            {
                // 全ての色変更を行う
                startChangeColor(obj);
            }

            nSceanOld = nScean;
            nScean = 1;
        }
        else
        {
            nCount++;
        }
    }

    /// <summary>
    /// ウィンドウ演出
    /// </summary>
    private void initUpdateWin()
    {
        // Picks the pieces for the first pending slot bonus and the scene that presents them.
        // norScean stays 3 for crossfire and becomes 4 for colour change, 18 for shake, or 1 when
        // nothing applies. Only the first entry of arySlotBonus is read, through a foreach that
        // breaks at once; an empty list would leave dataSlotBonus unchanged. Each call handles one
        // kind, in the order crossfire, colour, shake.
        int norScean = 3;
        initActionPlay();

        // リストを初期化
        arySlotChangePeace.Clear();

        // 現状の状態のアイテムを取得してリストを作成
        List<PeaceObj> aryChangeItem = getChangePiece();
        
        foreach (SlotBonusData.Data data in arySlotBonus)
        {
            dataSlotBonus = data;
            break;
        }
        
        if (aryChangeItem.Count > 0)
        {
            if (dataSlotBonus.nCrossFireNum > 0)
            {
                // With more candidates than nCrossFireNum, that many distinct pieces are drawn at
                // random; removing each pick from aryChangeItem prevents duplicates. Example: 5
                // candidates and nCrossFireNum 2 give 2 random pieces and leave 3 in
                // aryChangeItem.
                if (aryChangeItem.Count > dataSlotBonus.nCrossFireNum)
                {
                    for (int i = 0; i < dataSlotBonus.nCrossFireNum; i++)
                    {
                        int n = UnityEngine.Random.Range(0, aryChangeItem.Count);

                        aryChangeItem[n].nDestroyPeace = 1;
                        aryChangeItem[n].nSelectPeaceType = 2;

                        arySlotChangePeace.Add(aryChangeItem[n]);

                        aryChangeItem.RemoveAt(n);
                    }
                }
                else
                {
                    // ピースの個数分全て変更
                    for (int i = 0; i < aryChangeItem.Count; i++)
                    {
                        // When the candidates do not exceed nCrossFireNum, every candidate is
                        // marked. Example: 2 candidates with nCrossFireNum 3 marks both; equal
                        // counts also land here.
                        aryChangeItem[i].nDestroyPeace = 1;
                        aryChangeItem[i].nSelectPeaceType = 2;
                    }

                    // arySlotChangePeace now refers to the same List object as aryChangeItem, not
                    // a copy of it.
                    arySlotChangePeace = aryChangeItem;
                }

                // クロスファイア演出
                if (dataSlotBonus.nChangeColorNum <= 0 && dataSlotBonus.nShakeTimeNum <= 0)
                {
                    // The bonus is dropped only when neither color change nor shake follows. A
                    // pending shake stays queued and is handled on a later call.
                    arySlotBonus.RemoveAt(0);
                }
                else
                {
                    // The crossfire count is zeroed on dataSlotBonus, and the entry stays in
                    // arySlotBonus.
                    dataSlotBonus.nCrossFireNum = 0;
                }
            }
            else if (dataSlotBonus.nChangeColorNum > 0)
            {
                norScean = 4;

                // 色が変わる演出
                for (int i = 0; i < dataSlotBonus.nChangeColorNum && aryChangeItem.Count > 0; i++)
                {
                    // Draws up to nChangeColorNum distinct pieces and stops early if candidates
                    // run out: 3 requested from 2 candidates gives 2. Unlike the crossfire case,
                    // these pieces are not marked for destruction.
                    int n = UnityEngine.Random.Range(0, aryChangeItem.Count);

                    arySlotChangePeace.Add(aryChangeItem[n]);

                    aryChangeItem.RemoveAt(n);
                }

                if (dataSlotBonus.nShakeTimeNum <= 0)
                {
                    // もう演出がなければ取得したボーナスを削除する
                    arySlotBonus.RemoveAt(0);
                }
                else
                {
                    dataSlotBonus.nChangeColorNum = 0;
                }
            }
            else if (dataSlotBonus.nShakeTimeNum > 0)
            {
                // Shake needs no pieces. setSlotBonusShake stores what the shake step uses, and
                // the bonus is removed at once.
                norScean = 18;

                // 揺れる演出に必要情報を格納
                setSlotBonusShake();

                arySlotBonus.RemoveAt(0);
            }
            else
            {
                // All three counts are zero or below, so scene 1 is chosen; the entry is not
                // removed from arySlotBonus here.
                norScean = 1;
            }
        }
        else
        {
            // なにも演出が存在しない場合ボーナス状態を一旦リストから解除
            // 揺れる演出が存在すれば揺れる演出へ遷移する。
            if (dataSlotBonus.nShakeTimeNum > 0)
            {
                // With no candidate pieces, only a shake can still be shown. In both branches the
                // whole arySlotBonus list is cleared, not only its first entry.
                norScean = 18;

                // 揺れる演出に必要情報を格納
                setSlotBonusShake();
            }
            else
            {
                norScean = 1;
            }

            arySlotBonus.Clear();
        }

        // nCount is reset so each presentation scene starts its 10-call or 16-call timing from 0.
        nCount = 0;

        // 次の演出へ
        nSceanOld = nScean;
        nScean = norScean;
    }

    /// <summary>
    /// 処理:スペシャル変更初期化
    /// </summary>
    protected void initUpdateClearSpecial()
    {
        // Empties the old list, assigns the field the list returned by getSpecialPiece, and goes
        // to scene 9, where actionUpdateClearSpecial handles one entry per call.
        aryClearBonusSpecial.Clear();

        // スペシャルのピースがあるか確認
        aryClearBonusSpecial = getSpecialPiece();

        // スペシャルの確認へ
        nSceanOld = nScean;
        nScean = 9;
    }

    /// <summary>
    /// 処理:スペシャル変更アップデート
    /// </summary>
    protected void actionUpdateClearSpecial()
    {
        // スペシャルがある分消して次のがあったらもう一度回す
        if (aryClearBonusSpecial.Count > 0)
        {
            // Takes the head of the list on each call. A piece with nPieceRarity above 0 that
            // isPeace accepts plays its item sound and goes through the destroy phase, with the
            // selection deleted and flows discarded first. Any other head entry is simply removed
            // without effect.
            if (aryClearBonusSpecial[0].nPieceRarity > 0 &&
                aryClearBonusSpecial[0].isPeace())
            {
                // レアのピースが消える時はＳＥを鳴らす                    
                playItemSpecial(aryClearBonusSpecial[0]);

                aryClearBonusSpecial.RemoveAt(0);
                deleteSelectPieace();

                if (aryMakeFlowPiece != null)
                {
                    aryMakeFlowPiece.Clear();
                    aryMakeFlowPiece = null;
                }

                // 消去処理へ
                initUpdateDestroy();
            }
            else
            {
                aryClearBonusSpecial.RemoveAt(0);
            }            
        }
        else
        {
            // ボーナスを取得する処理へ遷移する       
            initUpdateClearBonus();
            // An empty list prepares the clear bonus. nGameState becomes GAME_CLEAR_BONUS, which
            // actionUpdateCheckEnd maps to scene 11.
            nGameState = GAME_CLEAR_BONUS;
        }
    }

    /// <summary>
    /// 処理:クリア初期化
    /// </summary>
    protected void initUpdateClearBonus()
    {
        // n is the remaining move count from the parent. With n above 0, the clear bonus targets
        // min(n, candidates) distinct pieces from getChangePiece. Example: 3 moves and 10
        // candidates give 3 random pieces; 5 moves and 2 candidates give both. With n at 0 or
        // below, aryClearBonusPiece stays empty and actionUpdateClearBonusSet goes straight to
        // scene 11.
        int n = cParent.getMoveCount();

        // ゲーム終了前処理
        aryClearBonusPiece.Clear();

        if (n > 0)
        {
            // 通常ピースを変更
            List<PeaceObj> aryChange = getChangePiece();

            // 配置変更できるピースが残り手数より多い場合は、残り手数分をランダムに選ぶ
            if (aryChange.Count > n)
            {
                for (int i = 0; i < n; i++)
                {
                    int m = UnityEngine.Random.Range(0, aryChange.Count);

                    aryClearBonusPiece.Add(aryChange[m]);
                    aryChange.RemoveAt(m);
                }
            }
            else
            {   // それ以外は配置変更できるピースを全て対象にする
                // aryClearBonusPiece now refers to the list returned by getChangePiece itself.
                aryClearBonusPiece = aryChange;
            }
        }

        nCount = 0;

        // 変更確認へ
        nSceanOld = nScean;
        nScean = 10;
    }

    /// <summary>
    /// 処理:クリアアップデート設定
    /// </summary>
    protected void actionUpdateClearBonusSet()
    {
        if (aryClearBonusPiece.Count > 0)
        {
            // 10カウント毎に入れ替わる
            if (nCount % 10 == 0)
            {
                // One piece is upgraded every 10 calls, starting at nCount 0. Random.Range(0, 2)
                // returns 0 or 1, so rare is 1 or 4 with equal odds. Each upgrade tells the parent
                // that the move count changed. Example: 2 pieces are upgraded at nCount 0 and 10,
                // and nCount 20 switches to scene 11.
                int n = nCount / 10;

                // 変更するピースが残っているかのチェック
                if (aryClearBonusPiece.Count > n)
                {
                    // ランダムで変化後のレアを決める
                    int num = UnityEngine.Random.Range(0, 2);
                    int rare = 1;

                    if (num != 0)
                    {
                        rare = 4;
                    }
                    
                    aryClearBonusPiece[n].changePeaceSpecial(rare);

                    // 手数が変化した
                    cParent.setNextMove(true);
                }
                else
                {
                    // レアのピースが残っているか確認
                    nSceanOld = nScean;
                    nScean = 11;
                }
            }

            nCount++;
        }
        else
        {
            // レアのピースが残っているか確認
            nSceanOld = nScean;
            nScean = 11;
        }
    }

    /// <summary>
    /// 処理:クリアアップデート
    /// </summary>
    protected void actionUpdateClearBonus()
    {
        // レアがある分消して次のがあったらもう一度回す
        if (aryClearBonusPiece.Count > 0)
        {
            // Same pattern as actionUpdateClearSpecial, applied to aryClearBonusPiece: a rare head
            // entry goes through the destroy phase, and any other head entry is dropped. Once the
            // list is empty, the state becomes GAME_CLEAR, which actionUpdateCheckEnd answers with
            // checkFriendRanking, and the scene becomes 1.
            if (aryClearBonusPiece[0].nPieceRarity > 0 &&
                aryClearBonusPiece[0].isPeace())
            {
                // レアのピースが消える時はＳＥを鳴らす                
                playItemSpecial(aryClearBonusPiece[0]);

                aryClearBonusPiece.RemoveAt(0);
                deleteSelectPieace();

                if (aryMakeFlowPiece != null)
                {
                    aryMakeFlowPiece.Clear();
                    aryMakeFlowPiece = null;
                }

                // 消去処理へ
                initUpdateDestroy();
            }
            else
            {
                aryClearBonusPiece.RemoveAt(0);
            }
        }
        else
        {
            // すべてのピースを消したので終了処理へ
            nGameState = GAME_CLEAR;
            nSceanOld = nScean;
            nScean = 1;
		}
    }

    /// <summary>
    /// 処理:消去初期化
    /// </summary>
    public void initUpdateDestroy()
    {   
        // Enters scene 7 and empties the lists of pieces and obstacles in their destroy effect.
        // aryDestroyPeaceCount, arySpecialEff and nCount are left as they are, so anything already
        // queued in them survives. The 5-call cadence in actionUpdateDestroy continues from the
        // current nCount.
        nSceanOld = nScean;
        nScean = 7;

        aryDestroyPeaceEff.Clear();
        aryDestroyObstacleEff.Clear();
    }

    /// <summary>
    /// 処理:消去アップデート
    /// </summary>
    protected void actionUpdateDestroy()
    {   
        // エフェクトが残っているかチェック
        bool bEffectNow = false;

        // 特殊エフェクト演出
        if (arySpecialEff.Count > 0)
        {
            // 演出中にする
            bEffectNow = true;

            // 5カウント毎に処理
            if (nCount % 5 == 0)
            {
                // Runs the destroy in four stages that share bEffectNow: release queued special
                // groups, count down pending deletions, finish piece shrink effects, and apply
                // damage to surrounding obstacles. Any stage with work sets bEffectNow. Only a
                // call on which every stage is idle moves on to falling or to scene 18.
                List<PlayWindowDeclaration.SpecialEffect> special = arySpecialEff[0];
                // A group is released only on a call where nCount is a multiple of 5, and nCount
                // advances only while groups remain, so groups come out 5 calls apart. Each entry
                // joins aryDestroyPeaceCount. Its effect is chosen by nSpecialType: horizontal
                // beam, vertical beam, both, explosion, or a beam plus explosion.
                for (int j = 0; j < special.Count; j++)
                {
                    // 削除リストへ追加
                    aryDestroyPeaceCount.Add(special[j]);

                    // ビームのエフェクト追加
                    if (special[j].nSpecialType != 0)
                    {
                        // 横方向
                        if (special[j].nSpecialType == 4 ||
                            special[j].nSpecialType == 1 ||  
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_BLUE_DOUBLE ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_RED_DOUBLE ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_RED_BLUE)
                        {                            
                            // ビームのエフェクト追加                                    
                            setAnimatorEffect(special[j].obj.obj, 1, special[j].nSpecialType, 0.0f);
                        }
                        // 縦方向
                        else if (special[j].nSpecialType == 16 ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_WHITE_DOUBLE)
                        {                            
                            setAnimatorEffect(special[j].obj.obj, 2, special[j].nSpecialType, 0.0f);
                        }
                        // 縦方向＋横方向
                        else if (special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_BLUE_WHITE ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_RED_WHITE)
                        {                            
                            // Combined beam types start the horizontal effect delayed by
                            // PieceEffectSpread.START_DEL_COUNT and the vertical one at once.
                            // SPECIAL_WHITE_RAINBOW below delays the explosion instead.
                            setAnimatorEffect(special[j].obj.obj, 1, special[j].nSpecialType, PieceEffectSpread.START_DEL_COUNT);
                            setAnimatorEffect(special[j].obj.obj, 2, special[j].nSpecialType, 0.0f);
                        }
                        // 爆発
                        else if (special[j].nSpecialType == 64 ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_RAINBOW_DOUBLE)
                        {
                            // Explosions go through setSpecialEffect with the group's aryDelPeace,
                            // not through the animator on the piece object.
                            setSpecialEffect(special[j].obj, 3, special[j].aryDelPeace, 0.0f);
                        }
                        // 横方向＋爆発
                        else if (special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_RED_RAINBOW ||
                            special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_BLUE_RAINBOW)
                        {                            
                            setAnimatorEffect(special[j].obj.obj, 1, special[j].nSpecialType, 0.0f);
                            setSpecialEffect(special[j].obj, 3, special[j].aryDelPeace, 0.0f);
                        }
                        // 縦＋爆発
                        else if (special[j].nSpecialType == PlayWindowDeclaration.SPECIAL_WHITE_RAINBOW)
                        {                            
                            setAnimatorEffect(special[j].obj.obj, 2, special[j].nSpecialType, 0.0f);
                            setSpecialEffect(special[j].obj, 3, special[j].aryDelPeace, PieceEffectSpread.START_DEL_COUNT);
                        }

                        // オプション画像を非表示にする
                        special[j].obj.hideOptionImage();
                    }
                    
                    // 消去のＳＥを鳴らす
                    playSeDestroy(special[j].nSpecialType);
                }

                // リストから削除
                arySpecialEff.RemoveAt(0);
            }

            nCount++;
        }

        // 消去演出開始
        if (aryDestroyPeaceCount.Count > 0)
        {
            // 演出中にする
            bEffectNow = true;

            for (int i = 0; i < aryDestroyPeaceCount.Count; i++)
            { // タイマーを減らして消す
                // Each pending entry waits until Time.deltaTime has driven its fTimer to 0 or
                // below, so this stage is timed in seconds while group release is counted in
                // calls. Example: fTimer 0.25 with 0.1 s frames goes to 0.15, 0.05 and then -0.05,
                // and the fourth call performs the deletion.
                if (aryDestroyPeaceCount[i].fTimer > 0.0f)
                {                
                    aryDestroyPeaceCount[i].fTimer -= Time.deltaTime;
                }
                else
                {
                    // 消去リストへ移行
                    for (int j = 0; j < aryDestroyPeaceCount[i].aryDelPeace.Count; j++)
                    {
                        // Every piece in the entry is marked deleted, and pieces with bFrozonPiece
                        // skip the normal delete tween. The square under a piece is damaged only
                        // when delFrozenPeace returns false. Each square that destroyMat reports
                        // as destroyed adds one to the normal mat mission count and a score at
                        // index 5.
                        aryDestroyPeaceCount[i].aryDelPeace[j].setPeaceDel();

                        // ギミックの場合は演出が存在しないので呼ばない
                        if (aryDestroyPeaceCount[i].aryDelPeace[j].bFrozonPiece == false)
                        {
                            aryDestroyPeaceCount[i].aryDelPeace[j].playNormalDeleteTween();                            
                        }

                        // ピースが消えた場所のスクエアマスのチェック
                        SquareObj obj = arySquare[(int)aryDestroyPeaceCount[i].aryDelPeace[j].vec2Peace.y][(int)aryDestroyPeaceCount[i].aryDelPeace[j].vec2Peace.x];

                        if (delFrozenPeace(aryDestroyPeaceCount[i].aryDelPeace[j], obj) == false)
                        {
                            if (obj.destroyMat() == true)
                            {
                                // １ダメージミッションのカウント
                                aryMissionMat[MissionWindow.MISSION_MAT_TYPE_NORMAL]++;

                                // マス破壊時のスコアリストへ入れる
                                aryScore[5].Add(obj.vec2Peace);
                            }
                        }
                    }

                    // Deleted pieces move to the shrink stage and surrounding pieces to the
                    // obstacle stage. AddRange keeps duplicates, so an obstacle listed by two
                    // entries is processed once per listing.
                    aryDestroyPeaceEff.AddRange(aryDestroyPeaceCount[i].aryDelPeace);

                    // ギミックの破壊が存在した場合は追加
                    if (aryDestroyPeaceCount[i].aryAroundPeace != null)
                    {
                        aryDestroyObstacleEff.AddRange(aryDestroyPeaceCount[i].aryAroundPeace);                        
                    }

                    // 削除待ちリストから解除
                    aryDestroyPeaceCount.RemoveAt(i);
                    i--;
                }
            }
        }

        // 演出終了したらピースのスケールを戻す
        if (aryDestroyPeaceEff.Count > 0)
        {
            // 演出中にする
            bEffectNow = true;

            for (int i = 0; i < aryDestroyPeaceEff.Count; i++)
            {
                // A piece leaves the shrink stage when updateDestroyPeace returns true, and only
                // then is it removed from the grid through delSquarePeace.
                if (aryDestroyPeaceEff[i].updateDestroyPeace() == true)
                {
                    // arySquareからの削除
                    delSquarePeace(aryDestroyPeaceEff[i]);

                    aryDestroyPeaceEff.RemoveAt(i);
                    i--;
                }
            }
        }

        // ピースの周りのギミック破壊処理
        if (aryDestroyObstacleEff.Count > 0)
        {
            // 演出中にする
            bEffectNow = true;

            // Every entry is removed in the same call whatever its type, so this stage empties the
            // list on each call, and null entries are dropped without effect.
            // checkDamageBigObstacle runs once after the whole batch.
            for (int i = 0; i < aryDestroyObstacleEff.Count; i++)
            {
                // 破壊処理終了のリストがnullではない場合
                if (aryDestroyObstacleEff[i] != null)
                {
                    // 障害物種類がフレンドの場合
                    if (aryDestroyObstacleEff[i].nPieceType == 2)
                    {
                        // Type 2 becomes type 0, is hidden and scores at index 6. Unlike the
                        // jelly, cup and timer branches, it leaves the square's bPass and bMove as
                        // they are.
                        aryDestroyObstacleEff[i].setGimmickTween();

                        aryDestroyObstacleEff[i].nPieceType = 0;
                        aryDestroyObstacleEff[i].bDrowPeace = false;

                        // スコアリストへ入れる
                        aryScore[6].Add(aryDestroyObstacleEff[i].vec2Peace);
                    }
                    // ゼリーマスの場合
                    else if (aryDestroyObstacleEff[i].nPieceType == 5)
                    {
                        // 破壊待ちの配列から削除
                        aryJelly.Remove(aryDestroyObstacleEff[i]);

                        // Removal from aryJelly stops initChangeJelly from spreading from this
                        // jelly. Its square is reopened, and bErosionJelly is cleared so no
                        // erosion follows.
                        aryDestroyObstacleEff[i].setGimmickTween();

                        aryDestroyObstacleEff[i].nPieceType = 0;
                        aryDestroyObstacleEff[i].bDrowPeace = false;                        
                        aryDestroyObstacleEff[i].vec2DestroyPiece = aryDestroyObstacleEff[i].vec2Peace;

                        // スコアリストへ入れる
                        aryScore[13].Add(aryDestroyObstacleEff[i].vec2Peace);

                        // ピースの設置を解除
                        arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bPass = true;
                        arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bMove = true;

                        // ゼリー浸食中であった場合は、終了させる
                        bErosionJelly = false;
                    }
                    // コーヒーカップの場合
                    else if (aryDestroyObstacleEff[i].nPieceType == 3)
                    {
                        PeaceObjDeclaration.CoffeeCup param = aryDestroyObstacleEff[i].getGimmickParam() as PeaceObjDeclaration.CoffeeCup;

                        // Each hit lowers the cup's strength by one and scores at index 4 either
                        // way. Example: strength 2 flashes on the first hit and breaks on the
                        // second, becoming type 0 and reopening its square.
                        param.nStrength--;  // 強度を減らす

                        // 0になっていなければ点滅を行う
                        if (param.nStrength > 0)
                        {
                            aryDestroyObstacleEff[i].setFlashingDamage();

                            // スコアリストへ入れる
                            aryScore[4].Add(aryDestroyObstacleEff[i].vec2Peace);
                        }
                        else
                        {   // 強度がなくなったら破壊する
                            setMugCupEffect(aryDestroyObstacleEff[i].obj, 5, 0.0f);
                            aryDestroyObstacleEff[i].setGimmickTween();

                            aryDestroyObstacleEff[i].nPieceType = 0;
                            aryDestroyObstacleEff[i].bDrowPeace = false;
                            aryDestroyObstacleEff[i].vec2DestroyPiece = aryDestroyObstacleEff[i].vec2Peace;

                            // スコアリストへ入れる
                            aryScore[4].Add(aryDestroyObstacleEff[i].vec2Peace);

                            // ピースの設置を解除
                            arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bPass = true;
                            arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bMove = true;
                        }                        
                    }
                    // ビッグギミックは見た目上のダメージ演出
                    else if (aryDestroyObstacleEff[i].nPieceType == 4)
                    {
                        // Nullだったら表示していないので何もしない
                        if (aryBigObstacle[aryDestroyObstacleEff[i].nBigObstacleNum] != null)
                        {
                            // Big obstacles only show damage here. A null slot in aryBigObstacle
                            // means the obstacle is not displayed, so it is skipped.
                            aryBigObstacle[aryDestroyObstacleEff[i].nBigObstacleNum].setDamage();
                        }
                    }
                    // キッチンタイマーの場合
                    else if (aryDestroyObstacleEff[i].nPieceType == 6)
                    {
                        aryDestroyObstacleEff[i].setGimmickTween();

                        aryDestroyObstacleEff[i].nPieceType = 0;
                        aryDestroyObstacleEff[i].bDrowPeace = false;
                        aryDestroyObstacleEff[i].vec2DestroyPiece = aryDestroyObstacleEff[i].vec2Peace;

                        // スコアリストへ入れる
                        // タイマーのレベルに応じてスコアを変える
                        int n = 14;
                        // The score index is 14 plus the timer level, so level 0 scores at index
                        // 14 and level 2 at 16. Without timer parameters it stays 14.
                        PeaceObjDeclaration.KitchenTimer param = aryDestroyObstacleEff[i].getGimmickParam() as PeaceObjDeclaration.KitchenTimer;

                        if (param != null)
                        {
                            n += param.nTimerLevel;
                        }

                        aryScore[n].Add(aryDestroyObstacleEff[i].vec2Peace);

                        // ピースの設置を解除
                        arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bPass = true;
                        arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x].bMove = true;
                    }
                    // マスの破壊
                    else
                    {
                        // Any other type damages the square under it, with the same mission count
                        // and index-5 score as a deleted piece.
                        SquareObj obj = arySquare[(int)aryDestroyObstacleEff[i].vec2Peace.y][(int)aryDestroyObstacleEff[i].vec2Peace.x];
                        if (obj.destroyMat() == true)
                        {
                            // １ダメージミッションのカウント
                            aryMissionMat[MissionWindow.MISSION_MAT_TYPE_NORMAL]++;

                            // マス破壊時のスコアリストへ入れる
                            aryScore[5].Add(obj.vec2Peace);
                        }
                    }
                    
                    // リストから削除
                    aryDestroyObstacleEff.RemoveAt(i);
                    i--;
                }
                else
                {
                    // リストから削除
                    aryDestroyObstacleEff.RemoveAt(i);
                    i--;
                }
            }

            checkDamageBigObstacle();
        }
        

        if (bEffectNow == false)
        {
            // 落下及び演出終了処理へ
            bool isEffect = pieceEffManeger.checkEffect(4);
            // With every stage idle, pieces fall unless pieceEffManeger.checkEffect(4) reports
            // true, in which case scene 18 waits instead.
            if (isEffect == false)
            {
                setPieceFall();
            }

            else
            {
                nSceanOld = nScean;
                nScean = 18;
            }
        }
    }

    /// <summary>
    /// 処理:アイテム使用
    /// </summary>
    protected void actionUpdateUseItem()
    {
        // While the button is held, the piece under the pointer goes to the item chosen by
        // nUseItemld: 0 is crossfire, 1 thunder and 2 trade; other values do nothing. Releasing
        // the button forgets the first piece of a trade.
        if (UnityEngine.Input.GetMouseButton(0))
        {
            PeaceObj obj = checkMouse.checkObjectPeaceFirst();

            if (obj != null)
            {
                // クロスファイアの場合
                if (nUseItemld == 0)
                {
                    useItemClossFire(obj);
                }
                // サンダーの場合
                else if (nUseItemld == 1)
                {
                    useItemThunder(obj);
                }
                // とりかえ
                else if (nUseItemld == 2)
                {
                    useItemTrade(obj);
                }
            }
        }
        else
        {
            pCheckTrade = null;
        }
    }

    /// <summary>
    /// クロスファイアのアイテム使用
    /// </summary>
    /// <param name="obj">クリックしたピース</param>
    private void useItemClossFire(PeaceObj obj)
    {
        // Only type-1 pieces on squares whose nSquareState is not 4 qualify; other clicks are
        // ignored. The piece becomes a crossfire scored at index 2, is marked for destruction and
        // started, and the selection is deleted. Then the move count is updated, flows are
        // discarded and the destroy phase begins before the parent is told the item use is over.
        if (obj.nPieceType == 1 &&
                arySquare[(int)obj.vec2Peace.y][(int)obj.vec2Peace.x].nSquareState != 4)
        {
            // クロスファイアを変更する
            obj.changePeaceCross();

            // スコアリストへ入れる
            aryScore[2].Add(obj.vec2Peace);

            // 消すピースとして設定
            removeDestroyEff();
            obj.nDestroyPeace = 1;
            obj.nSelectPeaceType = 2;

            // クロスファイア始動            
            startCrossFire(obj);

            // 前の選択ピース削除
            deleteSelectPieace();

            // 手数アップデート
            updateMoveCount();

            if (aryMakeFlowPiece != null)
            {
                aryMakeFlowPiece.Clear();
                aryMakeFlowPiece = null;
            }

            // 消去処理へ
            initUpdateDestroy();
            playWindow.endUseItem();
        }
    }

    /// <summary>
    /// サンダーのアイテム使用
    /// </summary>
    /// <param name="obj">クリックしたピース</param>
    private void useItemThunder(PeaceObj obj)
    {   // 通常ピースのみ電撃ピースへ変える
        // Accepts any type-1 piece. It is scored at index 2 and the thunder is started, followed
        // by the same teardown as the crossfire item except for the updateMoveCount call.
        if (obj.nPieceType == 1)
        {
            // スコアリストへ入れる
            aryScore[2].Add(obj.vec2Peace);  

            // サンダー始動
            startThunder(obj);

            // 前の選択ピース削除
            deleteSelectPieace();

            if (aryMakeFlowPiece != null)
            {
                aryMakeFlowPiece.Clear();
                aryMakeFlowPiece = null;
            }

            // 消去処理へ
            initUpdateDestroy();
            playWindow.endUseItem();
        }
    }

    /// <summary>
    /// ピースを揃えやすいように入れ替える
    /// </summary>
    /// <param name="obj">クリックしたピース</param>
    private void useItemTrade(PeaceObj obj)
    {        
        // A trade takes two calls while the button stays held. The first call stores the
        // qualifying piece in pCheckTrade. A later call that returns a qualifying piece directly
        // left of, right of, above or below it performs the swap. A first click on a
        // non-qualifying piece stores null, so the next qualifying piece becomes the first one
        // instead.
        PeaceObj selectObj = null;  // 選択して入れ替えの最終対象となるピース
        PeaceObj changeObj = null;  // 入れ替える相手のピース
        bool bRet = false;          // 入れ替え可能なピースか

        // nCount is reset on every call, including calls that make no swap.
        nCount = 0;     // 入れ替え演出時間をカウント

        // 通常のピースのみ操作可能とする
        if (obj.nPieceType == 1 &&
            arySquare[(int)obj.vec2Peace.y][(int)obj.vec2Peace.x].nSquareState != 4)
        {
            selectObj = obj;
        }

        // まだ選択済みのピースが存在していないなら保持、存在しているなら入れ替え確認処理を行う
        if (pCheckTrade == null)
        {
            pCheckTrade = selectObj;
        }
        else if (selectObj != null)
        {   // 横にずれていた場合
            // Diagonal picks fail both tests. Picking the same piece again also fails, because
            // neither axis differs by exactly one. changeObj is read from the cell next to
            // pCheckTrade in the chosen direction, which is selectObj's cell. Example: pCheckTrade
            // at (3, 2) and selectObj at (4, 2) take the first branch, with changeObj =
            // aryPiece[2][4].
            if (pCheckTrade.vec2Peace.x != selectObj.vec2Peace.x)
            {   // 縦軸が同じだったら
                if (pCheckTrade.vec2Peace.y == selectObj.vec2Peace.y)
                {
                    // 相手のピースが1個右なら入れ替え処理を
                    if (pCheckTrade.vec2Peace.x == selectObj.vec2Peace.x - 1)
                    {
                        // 入れ替えピースを保存しておく
                        changeObj = aryPiece[(int)pCheckTrade.vec2Peace.y][(int)pCheckTrade.vec2Peace.x + 1];

                        // 入れ替え可能
                        bRet = true;
                    }
                    // 相手のピースが1個左なら入れ替え処理を
                    else if (pCheckTrade.vec2Peace.x - 1 == selectObj.vec2Peace.x)
                    {
                        // 入れ替えピースを保存しておく
                        changeObj = aryPiece[(int)pCheckTrade.vec2Peace.y][(int)pCheckTrade.vec2Peace.x - 1];
                        
                        // 入れ替え可能
                        bRet = true;
                    }                    
                }
            }
            // 縦にずれていた場合
            else if (pCheckTrade.vec2Peace.x == selectObj.vec2Peace.x)
            {
                if (pCheckTrade.vec2Peace.y == selectObj.vec2Peace.y - 1)
                {
                    // 入れ替えピースを保存しておく
                    changeObj = aryPiece[(int)pCheckTrade.vec2Peace.y + 1][(int)pCheckTrade.vec2Peace.x];

                    bRet = true;
                }
                else if (pCheckTrade.vec2Peace.y - 1 == selectObj.vec2Peace.y)
                {
                    // 入れ替えピースを保存しておく
                    changeObj = aryPiece[(int)pCheckTrade.vec2Peace.y - 1][(int)pCheckTrade.vec2Peace.x];

                    bRet = true;
                }
            }
        }

        // 入れ替えを行なう
        if (bRet == true)
        {
            // 入れ替えのピース座標を求めておく
            Vector2 vec2CheckTrade = new Vector2(pCheckTrade.vec2Peace.x, pCheckTrade.vec2Peace.y);
            // Both cells are copied into new vectors before the tweens are set, so the grid swap
            // below uses the cells the pieces held before this call.
            Vector2 vec2ChangeObj = new Vector2(changeObj.vec2Peace.x, changeObj.vec2Peace.y);

            // 入れ換えのトゥイーン設定
            pCheckTrade.setTradeTweem(vec2ChangeObj, changeObj.obj.transform.localPosition);
            changeObj.setTradeTweem(vec2CheckTrade, pCheckTrade.obj.transform.localPosition);

            // 保存データの位置情報の入れ換え
            PeaceObj cPeace = aryPiece[(int)vec2CheckTrade.y][(int)vec2CheckTrade.x];
            aryPiece[(int)vec2CheckTrade.y][(int)vec2CheckTrade.x] = aryPiece[(int)vec2ChangeObj.y][(int)vec2ChangeObj.x];
            aryPiece[(int)vec2ChangeObj.y][(int)vec2ChangeObj.x] = cPeace;

            // 入れ換わり演出終了待機を待つ
            nSceanOld = nScean;
            // Scene 18 waits for the swap tweens; the swap in aryPiece is already complete at this
            // point.
            nScean = 18;
        }
    }

    /// <summary>
    /// 処理:揺れ更新
    /// </summary>
    protected void actionUpdateShake()
    {   // 画面を揺らすのとフローが完全に止まるのでどちらかを待つ
        // Ends when nCount reaches 149, because nCount + 1 then reaches 150, or when nCount has
        // run more than 75 past nCountOld, whichever comes first; both counters are then reset.
        // Example: with nCountOld 20, the second test ends the shake at nCount 96.
        if ((nCount + 1 >= 150) ||
            (nCount - nCountOld) > 75)
        {   // 揺れが終わったら通常状態へ遷移する
            endShake();

            nCount = 0;
            nCountOld = 0;
        }
        else
        {            
            nCount++;
        }
    }

    /// <summary>
    /// 処理:ゼリー変更
    /// </summary>
    protected void initChangeJelly()
    {
        // 浸食フラグを解除
        bErosionJelly = false;

        // ゼリーに変更できるブロックの抽出
        List<PeaceObj> lCheckJelly = new List<PeaceObj>();

        // Collects the type-1 neighbours in all four directions of each jelly, skipping squares
        // with nSquareState 4. A piece next to two jellies is listed twice, so it is twice as
        // likely to be drawn below.
        for (int i = 0; i < aryJelly.Count; i++)
        {
            Vector2 vec = aryJelly[i].vec2Peace;

            if (vec.x > 0 && aryPiece[(int)vec.y][(int)vec.x - 1].nPieceType == 1 &&
                arySquare[(int)vec.y][(int)vec.x - 1].nSquareState != 4)
            {
                lCheckJelly.Add(aryPiece[(int)vec.y][(int)vec.x - 1]);
            }

            if (vec.x < PuzzleData.PIECE_WIDTH_NUM - 1 && aryPiece[(int)vec.y][(int)vec.x + 1].nPieceType == 1 &&
                arySquare[(int)vec.y][(int)vec.x + 1].nSquareState != 4)
            {
                lCheckJelly.Add(aryPiece[(int)vec.y][(int)vec.x + 1]);
            }

            if (vec.y > 0 && aryPiece[(int)vec.y - 1][(int)vec.x].nPieceType == 1 &&
                arySquare[(int)vec.y - 1][(int)vec.x].nSquareState != 4)
            {
                lCheckJelly.Add(aryPiece[(int)vec.y - 1][(int)vec.x]);
            }

            if (vec.y < PuzzleData.PIECE_HEIGH_NUM - 1 && aryPiece[(int)vec.y + 1][(int)vec.x].nPieceType == 1 &&
                arySquare[(int)vec.y + 1][(int)vec.x].nSquareState != 4)
            {
                lCheckJelly.Add(aryPiece[(int)vec.y + 1][(int)vec.x]);
            }            
        }

        if (lCheckJelly.Count > 0)
        {
            // One candidate is drawn at random and its piece type is left as it is. Its square is
            // closed, the piece is hidden, and the square is added to aryFixSquareObj, so the next
            // flow rebuild treats it as fixed. The piece then joins aryJelly and the scene moves
            // to 14. With no candidates, the scene moves to 1 and nothing spreads.
            int n = UnityEngine.Random.Range(0, lCheckJelly.Count);
            Vector2 vec = lCheckJelly[n].vec2Peace;

            // ピースの変更はしない。
            // ピースの存在している枠のパスと処理中フラグをfalseにする
            arySquare[(int)vec.y][(int)vec.x].bPass = false;
            arySquare[(int)vec.y][(int)vec.x].bMove = false;
            aryPiece[(int)vec.y][(int)vec.x].nDestroyPeace = 0;
            aryPiece[(int)vec.y][(int)vec.x].bDrowPeace = false;
            aryPiece[(int)vec.y][(int)vec.x].nSelectPeaceType = 0;
            aryFixSquareObj.Add(arySquare[(int)vec.y][(int)vec.x]);

            lCheckJelly[n].setJellyTween();

            // ゼリーに変更するリストを追加
            aryJelly.Add(lCheckJelly[n]);

            nSceanOld = nScean;
            nScean = 14;
        }
        else
        {
            nSceanOld = nScean;
            nScean = 1;
        }
    }

    /// <summary>
    /// 処理:シャッフル
    /// </summary>
    protected void initShuffle()
    {
        nSceanOld = nScean;
        nScean = 16;

        // Enters scene 16 with nCount 0 and creates a popup under gmMovePanel. The popup's base is
        // placed at the coordinates of PuzzleData.PRF_PARAM.aDataList[9], and its label text comes
        // from MessageData.getMessage(500, 21).
        nCount = 0;

        // シャッフル中のポップを生成
        gmPopShuffle = Singleton<GUIManager>.getInstance().createPrefabForNGUI("UI/Common/04_Game/KN_04PrfMesNoDrow"
              , gmMovePanel.transform
              , null);
        Transform obj = gmPopShuffle.transform.Find("PopBase");

        PuzzleData.Data data = PuzzleData.PRF_PARAM.aDataList[9];
        Vector3 pos = new Vector3(data.positionX, data.positionY, 0);

        obj.localPosition = pos;

        UILabel mes = obj.Find("ShuffleMessage").GetComponent<UILabel>();
        mes.text = MessageData.getMessage(500, 21); // シャッフルを開始します	
    }

    /// <summary>
    /// 処理:シャッフル前更新
    /// </summary>
    protected void actionUpdateBeforeShuffle()
    {
        // 0.5秒たったらシャッフル開始
        if (nCount >= 30)
        {
            // ポップの削除
            GameObject.Destroy(gmPopShuffle);
            // Counts 30 calls from the 0 set in initShuffle and acts on the call that finds nCount
            // at 30. The popup is destroyed and the field nulled. Scene 18 is entered with 17
            // stored in nSceanNext, and after setNormalPiece each piece in aryShuffleNormal is
            // sent offWindow.
            gmPopShuffle = null;

            nSceanOld = nScean;
            nScean = 18;
            nSceanNext = 17;

            setNormalPiece();

            for (int i = 0; i < aryShuffleNormal.Count; i++)
            {
                aryShuffleNormal[i].offWindow();                
            }

            nCount = 0;
        }
        else
        {
            nCount++;
        }
    }

    /// <summary>
    /// 処理:シャッフルアップデート
    /// </summary>
    protected void actionUpdateShuffle()
    {   // 15カウントで通常状態へ
        // endShuffle runs on the call that finds nCount at 14, since nCount + 1 then reaches 15;
        // nCount is not reset here.
        if (nCount + 1 >= 15)
        {
            endShuffle();
        }
        else
        {            
            nCount++;
        }
    }

    /// <summary>
    /// 処理:チュートリアル更新
    /// </summary>
    protected void actionUpdatTutorial()
    {
        // 最初のチュートリアルは先に判定する
        if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[0])
        {
            // Each tutorial level moves through the steps reported by filter.getTutorialSean. In a
            // step with a branch, nCount counts up, and the step ends on the call that finds it
            // above 100, which also resets nCount. A step without a branch leaves nCount
            // unchanged. For the first tutorial level only step 4 is handled, and the method
            // returns so no later level check runs.
            if (filter.getTutorialSean() == 4)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    cParent.setDepthScore(14);

                    nSceanOld = nScean;
                    nScean = 2;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }

            return;
        }

        // Level index 3 has branches for steps 1, 4, 5 and 6. Step 1 turns off the slot tutorial,
        // calls setTutorial and sets scene 2. Steps 4 and 5 go to scenes 5 and 6, and step 6 sets
        // the shake depth to 13 and goes to scene 1.
        if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[3])
        {
            if (filter.getTutorialSean() == 1)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    cParent.setSlotTutorial(false);
                    noDispTutorial();

                    setTutorial();
                    nScean = 2;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
            else if (filter.getTutorialSean() == 4)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    nSceanOld = nScean;
                    nScean = 5;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
            else if (filter.getTutorialSean() == 5)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    nSceanOld = nScean;
                    nScean = 6;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
            else if (filter.getTutorialSean() == 6)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    cParent.setDepthShake(13);

                    nSceanOld = nScean;
                    nScean = 1;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
        }
        else if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[5])
        {
            // Level index 5 has one step, which sets the mission depth to 15 and returns to scene
            // 2.
            if (filter.getTutorialSean() == 1)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    cParent.setDepthMission(15);

                    nSceanOld = nScean;
                    nScean = 2;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
        }
        else if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[6])
        {
            if (filter.getTutorialSean() == 1)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // チュートリアル終了
                    noDispTutorial();

                    // Level index 6 also calls setTutorial before returning to scene 2.
                    setTutorial();
                    nSceanOld = nScean;
                    nScean = 2;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
        }
        else if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[8])
        {
            if (filter.getTutorialSean() == 1)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // Level index 8 step 1 keeps the current scene and only calls setTutorial.
                    // Step 2 also calls setTutorial and then returns to scene 2.
                    noDispTutorial();

                    setTutorial();
                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
            else if (filter.getTutorialSean() == 2)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    noDispTutorial();

                    setTutorial();
                    nCount = 0;

                    nSceanOld = nScean;
                    nScean = 2;
                }
                else
                {
                    nCount++;
                }
            }
        }
        else if (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[7])
        {
            if (filter.getTutorialSean() == 1)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    // Level index 7 follows the same two steps as level 8, except that step 1 also
                    // sets the mission depth to 15 and step 2 does not call setTutorial.
                    noDispTutorial();

                    cParent.setDepthMission(15);
                    setTutorial();

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
            else if (filter.getTutorialSean() == 2)
            {
                if (nCount > 100)
                {   // 一定時間経過したら次へ
                    noDispTutorial();

                    nSceanOld = nScean;
                    nScean = 2;

                    nCount = 0;
                }
                else
                {
                    nCount++;
                }
            }
        }
    }
}
