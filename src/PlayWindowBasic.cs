/*
 * Turns finger input into piece chains and commits them. As the finger moves, selectOnPieace
 * starts, extends or cuts back lSelectPeace. On release, selectOutPieace either cancels the chain
 * or commits it: it records score positions, runs the marking checks, then calls
 * deleteSelectPieace. That method walks the whole grid, prepares flowing pieces and tallies
 * destroyed ones through setSpecialMission, before the move count drops and the destroy scene
 * starts. bSpecialPeaceDouble marks a two-piece chain of rarity pieces, which commits even though
 * it is shorter than three.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// aryPiece, arySquare, lSelectPeace, aryScore and the tutorial lists used here are inherited.
/// </summary>
public abstract class PlayWindowBasic : PlayWindowFunction {
   
    //　スペシャルの色の数字をマッチ3つぶんダブルタップし続けた時にダブルカウントのチェック用ブーリアン
    private bool bSpecialPeaceDouble;

    public PlayWindowBasic(){
        
        init();
    }
    
    private void init(){

        // Starts false, and selectOutPieace resets it after every release.
        bSpecialPeaceDouble = false;
        // Receives each piece that deleteSelectPieace prepares to flow.
        aryFlowPiece = new List<PeaceObj>();
    }

    /// <summary>
    /// プレーヤーが指でピースをタッチした時の動作関数
    /// </summary>
    protected void selectOnPieace(PeaceObj setObj)
    {
        //生成されているピースのイベント受け取り
        PeaceObj thisObj = setObj;
        // An empty chain starts here. The first piece that checkSelectPeace accepts becomes the
        // head and fixes nSelectType.
        if (lSelectPeace.Count == 0)
        {
            //点滅ピースを止める
            resetBlink();
            //ピースが選択出来るか確認
            if (checkSelectPeace(thisObj))
            {
                //リストに追加
                lSelectPeace.Add(thisObj);
                nSelectType = thisObj.nPieceTypeNum;
                thisObj.selectPeace();
                //SE再生
                playSeDrow(lSelectPeace.Count);
                
                // Outside tutorials (nTutorialLevel ≤ 0), setNoActivePeace is seeded from the
                // head.
                if (nTutorialLevel <= 0)
                {
                    //ピースの選べない設定
                    setNoActivePeace(thisObj);
                }
            }
        }
        else
        {
            //選択中のピースがスペシャルかどうか調べる
            if (lSelectPeace.Count == 1)
            {
                 // With exactly one piece chosen, only a NORMAL-select piece can extend the chain.
                 // Touching the head again does nothing, because the cut-back branch below is
                 // reached only with two or more pieces.
                 bool barea=true;
                if (thisObj.nSelectPeaceType == (int)PeaceObj.E_SelectType.NORMAL)
                {
                    // When the head and the new piece both have rarity above 0, a piece with a
                    // positive checkSelectDirection that checkSelectPeace accepts forms the pair.
                    // bSpecialPeaceDouble is set, every other piece goes inactive and the special
                    // destroy preview is computed.
                    if(lSelectPeace[0].nPieceRarity > 0 && thisObj.nPieceRarity > 0){
                        int nDirection=checkSelectDirection(thisObj);
                        if(nDirection > 0)
                        {
                            if (checkSelectPeace(thisObj))
                            {
                                bSpecialPeaceDouble=true;
                                lSelectPeace.Add(thisObj);
                                // After Add, the last element is thisObj itself, so
                                // selectPeaceMove receives the direction on the newly added piece.
                                lSelectPeace[lSelectPeace.Count-1].selectPeaceMove(nDirection);//直前のpeaceObjを次のpieceObjもとに移動させる
                                thisObj.selectPeace();
                                setAllNoActivePeace();
                                resetDestroyScale();
                                checkDestroyScaleSpecial();
                                //SE再生
                                playSeDrow(lSelectPeace.Count);
                            }else{
                                barea=false;
                            }
                        
                        }
                        // Whenever both rarities are above 0, the normal extension below is
                        // skipped, whether or not the pair was formed.
                        barea=false;
                    }
                    if(barea){
                        //最初に選択されるのが普通のPeaceObj
						if (checkMultipleSelectPeace(thisObj))
	                    {
	                        //リストに追加
	                        int nDirection=checkSelectDirection(thisObj);
	                        // A piece is appended only when checkMultipleSelectPeace accepts it
	                        // and its direction is positive. If the new piece has RARITY_NORMAL
	                        // and no tutorial is running, the inactive set is rebuilt from it.
	                        if(nDirection > 0)
	                        {
	                            lSelectPeace.Add(thisObj);
	                            lSelectPeace[lSelectPeace.Count-1].selectPeaceMove(nDirection);//直前のpeaceObjを次のpieceObjもとに移動させる
	                            thisObj.selectPeace();
	
	                            //SE再生
	                            playSeDrow(lSelectPeace.Count);
	
	
	                            //ピースの選べない設定
	                            if (thisObj.nPieceRarity == PeaceObj.RARITY_NORMAL
	                                && nTutorialLevel <= 0)
	                            {
	                                //リスト削除
	                                //アクティブPeaceObj
	                                noActivePeace.Clear();
	                                //ピースの選べない設定
	                                setNoActivePeace(thisObj);
	                            }
	                        }
	                    }
                    }
                }
            }
            else if( thisObj.nSelectPeaceType == (int)PeaceObj.E_SelectType.NORMAL
                     || thisObj.nSelectPeaceType == (int)PeaceObj.E_SelectType.SPECIAL
                )
            {
                //最初に選ばれたのが普通のPeaceObj

                //2個目移行のピール
                if (bSpecialPeaceDouble == false && 
                    lSelectPeace[lSelectPeace.Count - 1].nPieceType != (int)PeaceObj.E_PeaceType.PAIL_ICE)
                {
                    // From the second piece on, growth is blocked when a pair has been formed or
                    // when the last piece is PAIL_ICE. Otherwise the same acceptance tests as
                    // above apply.
                    if (checkMultipleSelectPeace(thisObj))
                    {
                        //リストに追加
                        int nDirection=checkSelectDirection(thisObj);
                        if(nDirection > 0){
                            lSelectPeace.Add(thisObj);
                            lSelectPeace[lSelectPeace.Count-1].selectPeaceMove(nDirection);//直前のpeaceObjを次のpieceObjもとに移動させる
                            thisObj.selectPeace();

                            // The destroy preview is recomputed only once the chain reaches three,
                            // the length a normal release needs in order to commit.
                            if (lSelectPeace.Count >= 3)
                            {
                                resetDestroyScale();
                                checkDestroyScale();
                            }

                            //SE再生
                            playSeDrow(lSelectPeace.Count);
                        }

                    }
                }
            }
            else if (thisObj.nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT 
                     || thisObj.nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT_SPECIAL)
            {
                //スペシャルピースだった時の処理
                if (lSelectPeace[lSelectPeace.Count - 1] != thisObj)
                {
                    // Touching a chain piece other than the last cuts the chain back to it:
                    // working down from the end, each later piece is cancelled and removed. For
                    // example, with five pieces and index 1 touched, indices 4, 3 and 2 go and two
                    // remain. Any pair state ends.
                    bSpecialPeaceDouble = false;
                    int nCount = lSelectPeace.Count;
                    for (int ii = nCount-1; 0 <= ii; ii--)
                    {
                        if (lSelectPeace[ii] == thisObj)
                        {
                            break;
                        }
                        else
                        {
                            lSelectPeace[ii].cancelPeace();
                            lSelectPeace.RemoveAt(ii);
                        }
                    }

                    // Back at one piece outside tutorials, the inactive set is rebuilt from the
                    // head, as on a fresh start.
                    if (lSelectPeace.Count == 1 &&
                        nTutorialLevel <= 0)
                    {
                        removalNoActive();
                        setNoActivePeace(lSelectPeace[0]);
                    }



                    resetDestroyScale();
                    // The preview is cleared each time, and redrawn only for chains longer than
                    // two.
                    if(2 < lSelectPeace.Count){
                        checkDestroyScale();
                    }
                    if(nTutorialLevel==PuzzleData.LIST_TUTORIAL_LEVEL[0]
                        ||nTutorialLevel==PuzzleData.LIST_TUTORIAL_LEVEL[1]
                        ||nTutorialLevel==PuzzleData.LIST_TUTORIAL_LEVEL[2]
                        ||nTutorialLevel==PuzzleData.LIST_TUTORIAL_LEVEL[3]
                        ||nTutorialLevel==PuzzleData.LIST_TUTORIAL_LEVEL[6] 
                        ||nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[8]
                       ) {
                        
                        // Keeps the tutorial check list as long as the chain, whose length is all
                        // that is read of it; this assumes aryTutorialCheck holds at least
                        // lSelectPeace.Count entries.
                        aryTutorialCheck.RemoveRange(lSelectPeace.Count-1,aryTutorialCheck.Count-lSelectPeace.Count);
                    }
                }
            }
        }
    }

    /// <summary>
    /// プレーヤーが指をピースから離した時の動作関数
    /// </summary>
    protected void selectOutPieace()
    {
        bool barea=true;
        bool bHitCheck=true;
        // In a tutorial, a release counts only when aryTutorialCheck has as many entries as
        // aryTutorial. Otherwise bHitCheck turns false and even a long chain skips the first
        // commit path. The check list is emptied either way.
        if (nTutorialLevel > 0 )
        {
            if ( nTutorialLevel == 8)
            {
                // Tutorial level 8 also sets the meter panel's depth to 16 on release.
                cParent.setDepthMorry(16);
            }
            if (aryTutorial.Count == aryTutorialCheck.Count)
            {
                removalNoActive();
                noDispTutorial();
            }else{
                bHitCheck=false;
            }
            aryTutorialCheck.Clear();
        }
        else
        {
            removalNoActive();
        }
        //リストの数が3以下ならば元に戻す処理
        int nSelectCount = lSelectPeace.Count;
        // Commit path for three or more pieces with the tutorial check passed.
        if (3 <= nSelectCount && bHitCheck)
        {
            //次のプレハブのために初期化
            initActionPlay();
            delDestroyScale();
            
            //スコア情報追加
            foreach (PeaceObj peace in lSelectPeace)
            {
                // Each chain position goes into the line score list before the pieces are deleted.
                aryScore[SCORE_TYPE_LINE].Add(peace.vec2Peace);
            }
            //大型障害物の破壊
            checkDestBigObstacle();
            //特殊ピースのチェック
            checkChangeSpecial();
            
            //ジェリー侵食状態を整える
            bErosionJelly = true;

            //選択されたピースを消す
            deleteSelectPieace();
            
            //手数をへらす
            updateMoveCount();
            
            //アイスクリーム動かすために消去数情報を増やす
            for (int ii = 0; ii < lSelectPeace.Count; ii++)
            {
                // Only pieces of NORMAL type add to nPeaceDrowNum, so a chain of four with one
                // piece of another type adds 3.
                if (lSelectPeace[ii].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL)
                {
                    nPeaceDrowNum++;
                }
            }
            //フロー用アクティブ取得テーブルの初期化
            if (aryMakeFlowPiece != null)
            {
                // aryMakeFlowPiece is emptied and then set to null, which is why the null check
                // comes first.
                aryMakeFlowPiece.Clear();
                aryMakeFlowPiece = null;
            }

        }
        else if(!bSpecialPeaceDouble)
        {
            // A short chain that is not a pair is cancelled: the preview is reset, the selection
            // is undone, and barea stops the destroy start below.
            resetDestroyScale();
            resetSelectPeace();
            barea=false;
        }
        else
        {
             //次のプレハブのために初期化
            initActionPlay();
            delDestroyScale();
            
            //スコア情報追加
            foreach (PeaceObj peace in lSelectPeace)
            {
                aryScore[SCORE_TYPE_LINE].Add(peace.vec2Peace);
            }
            // The pair path also records the last piece's position as a special match. Unlike the
            // first path, it skips checkChangeSpecial and sets nPeaceDrowNum to the chain length
            // instead of adding to it.
            aryScore[SCORE_TYPE_SPECIAL_MATCH].Add(lSelectPeace[lSelectPeace.Count-1].vec2Peace);
            //大型障害物の破壊
            checkDestBigObstacle();
            //消えた数
            nPeaceDrowNum = lSelectPeace.Count;

            //ジェリー侵食状態を整える
            bErosionJelly = true;

            //選択されたピースを消す
            deleteSelectPieace();
            
            //手数をへらす
            updateMoveCount();
            //フロー用アクティブ取得テーブルの初期化
            if (aryMakeFlowPiece != null)
            {
                aryMakeFlowPiece.Clear();
                aryMakeFlowPiece = null;
            }
        }

        // The chain and the pair flag are cleared on every release, committed or not.
        lSelectPeace.Clear();
        bSpecialPeaceDouble=false;
        if(barea){
            // Only a committed release starts the destroy scene through playWindow and sets
            // bPieceMove.
            playWindow.initUpdateDestroy();
            //ピースがない部分に移動開始
            bPieceMove = true;
        }
    }
    
    /// <summary>
    /// 選択したピースを消す
    /// </summary>
    protected void deleteSelectPieace()
    {
        // Walks the grid one yy at a time, taking xx from the highest index down to 0. The yy
        // range is aryPiece[0].Count, so every inner list must be at least that long. nSearch
        // starts at -1 for each yy and is reset, set to xx or stepped down by the branches below.
        for (int yy = 0; yy < aryPiece[0].Count; yy++)
        {
            int nSearch = -1;
            for (int xx = aryPiece.Count - 1; 0 <= xx; xx--)
            {
                // initPeaceParam runs only for cells that hold a piece.
                if (aryPiece[xx][yy] != null)
                {
                    // Every existing piece gets initPeaceParam before its type is examined.
                    aryPiece[xx][yy].initPeaceParam();
                    if (arySquare[xx][yy].nSquareBase == (int)SquareSet.SQUARE_BASE_STATE.STOP ||
                        arySquare[xx][yy].nSquareState == (int)SquareSet.SQUARE_STATE.OBSTACLE)
                    {
                        if (nSearch > -1)
                        {
                            nSearch = xx;
                        }
                    }

                    if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.BLANK)
                    {
                        nSearch = xx;
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL)
                    {
                        // Pieces on a BIG_OBSTACLE square are not counted in aryMissionPeace when
                        // destroyed, and do not flow when unselected.
                        bool bBigFlag= false;
                        if(arySquare[xx][yy].nSquareState == (int)SquareSet.SQUARE_STATE.BIG_OBSTACLE)
                        {
                            bBigFlag=true;
                        }
                        if (aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.NORMAL)
                        {
                            bool bFlag = true;
                            if (arySquare[xx][yy].nSquareState == (int)SquareSet.SQUARE_STATE.OBSTACLE)
                            {
                                nSearch = xx;
                            }
                            //大型障害物の場合フラグオフ.
                            else if (arySquare[xx][yy].nSquareState == (int)SquareSet.SQUARE_STATE.BIG_OBSTACLE)
                            {
                                bFlag = false;
                            }
                            // An unselected normal piece that is not on a big obstacle is prepared
                            // to flow: makeFlowPeaceAll is called, bFlowPiece is set, and the
                            // piece is recorded in aryFlowPiece.
                            if (bFlag)
                            {
                                //作る側の準備
                                aryPiece[xx][yy].makeFlowPeaceAll();
                                //消す側の準備
                                aryPiece[xx][yy].bFlowPiece = true;
                                //フロー用に記録
                                aryFlowPiece.Add(aryPiece[xx][yy]);

                                nSearch--;
                            }
                        }
                        else if (aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT ||
                                 aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SPECIAL ||
                                 aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT_SPECIAL)
                        {
                            // A selected or special piece marked DESTROY is tallied into the
                            // special mission counts, the rainbow counter during GAME_PLAY, the
                            // delete score list, the per-type mission count and the destroy effect
                            // list.
                            if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY)
                            {
                                //エフェクト作成
                                setSpecialMission(aryPiece[xx][yy]);
                                if( nGameState == GAME_PLAY 
                                    && aryPiece[xx][yy].nPieceRarity== PeaceObj.RARITY_RAINBOW
                                  )
                                {
                                    nDeleteRainbowNum++;
                                }
                                aryScore[SCORE_TYPE_DEL].Add(aryPiece[xx][yy].vec2Peace);
                                if(!bBigFlag)
                                {
                                    aryMissionPeace[aryPiece[xx][yy].nPieceTypeNum]++;
                                }
                                aryDestroyPeaceEff.Add(aryPiece[xx][yy]);
                                // Destroyed pieces without bChangeSpecial flow only on big
                                // obstacle squares. Pieces with bChangeSpecial always flow, since
                                // xx is never below 0 there.
                                if (!aryPiece[xx][yy].bChangeSpecial)
                                {
                                    if (bBigFlag)
                                    {
                                        //作る側の準備
                                        aryPiece[xx][yy].makeFlowPeaceAll();
                                        //消す側の準備
                                        aryPiece[xx][yy].bFlowPiece = true;
                                        //上記の処理が終わった後の場所に
                                        aryFlowPiece.Add(aryPiece[xx][yy]);
                                        nSearch--;
                                    }else{
                                        nSearch = xx;
                                    }
                                }
                                else
                                {
                                    nSearch = xx;
                                    if (nSearch > -1)
                                    {
                                        //作る側の準備
                                        aryPiece[xx][yy].makeFlowPeaceAll();
                                        //消す側の準備
                                        aryPiece[xx][yy].bFlowPiece = true;//フロー用に記録
                                        aryFlowPiece.Add(aryPiece[xx][yy]);
                                        nSearch--;
                                    }
                                }
                            }
                        }
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.JELLY)
                    {
                        // Jelly not marked for destruction flows like an unselected normal piece.
                        // Destroyed jelly only sets nSearch.
                        if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.NORMAL)
                        {

                            if (arySquare[xx][yy].nSquareState == (int)SquareSet.SQUARE_STATE.OBSTACLE)
                            {
                                nSearch = xx;
                            }
                            //作る側の準備
                            aryPiece[xx][yy].makeFlowPeaceAll();
                            //消す側の準備
                            aryPiece[xx][yy].bFlowPiece = true;
                            //フロー用に記録
                            aryFlowPiece.Add(aryPiece[xx][yy]);

                            nSearch--;
                        }
                        else if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY)
                        {
                            nSearch = xx;
                        }
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.STONE)
                    {
                        if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY)
                        {
                            if (nSearch == -1)
                            {
                                nSearch = xx;
                            }
                        }
                        else
                        {
                            // A stone that is not destroyed has its CoffeeCup damage count set to
                            // 0 and goes back to the NORMAL select type.
                            PeaceObjDeclaration.CoffeeCup cupCoffee=aryPiece[xx][yy].getGimmickParam() as PeaceObjDeclaration.CoffeeCup;
                            cupCoffee.nDamageCount = 0;
                            aryPiece[xx][yy].nSelectPeaceType = (int)PeaceObj.E_SelectType.NORMAL;
                            if (nSearch > -1)
                            {
                                nSearch = xx;
                            }
                        }
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.CREAM)
                    {
                        if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY)
                        {
                            if (nSearch == -1)
                            {
                                nSearch = xx;
                            }
                        }
                        else
                        {
                            // Cream that is not destroyed resets nSearch to -1.
                            nSearch=-1;
                        }
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.ICE)
                    {
                        // Ice here and pail ice below are handled alike. Destroyed or
                        // special-selected ones set nSearch only when it is -1; others move it to
                        // xx only when it is already set.
                        if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY
                            || aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT_SPECIAL
                            || aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SPECIAL)
                        {
                            if (nSearch == -1)
                            {
                                nSearch = xx;
                            }
                        }
                        else
                        {
                            if (nSearch > -1)
                            {
                                nSearch = xx;
                            }
                        }
                    }
                    else if (aryPiece[xx][yy].nPieceType == (int)PeaceObj.E_PeaceType.PAIL_ICE)
                    {
                        if (aryPiece[xx][yy].nDestroyPeace == (int)PeaceObj.DESTROY_PEACE.DESTROY
                            || aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SELECT_SPECIAL
                            || aryPiece[xx][yy].nSelectPeaceType == (int)PeaceObj.E_SelectType.SPECIAL)
                        {
                            if (nSearch == -1)
                            {
                                nSearch = xx;
                            }
                        }
                        else
                        {
                            if (nSearch > -1)
                            {
                                nSearch = xx;
                            }
                        }
                    }
                    else
                    {
                        // Any other piece type resets nSearch.
                        nSearch = -1;
                    }
                }
                else
                {
                    // An empty cell sets nSearch only when it is still -1.
                    if (nSearch == -1)
                    {
                        nSearch = xx;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ミッションに関係するスペシャルピース破壊数2通
    /// </summary>
    private void setSpecialMission(PeaceObj obj)
    {
        // Only pieces above RARITY_NORMAL count. Each adds its position to the special score list
        // and bumps the mission counter for its rarity: red goes to WIDTH, blue to HEIGH, white to
        // ASKEW and rainbow to RAIBOW. A rarity matching none of these four is scored but not
        // counted.
        if (obj.nPieceRarity > PeaceObj.RARITY_NORMAL)
        {
            aryScore[SCORE_TYPE_SPECIAL].Add(obj.vec2Peace);
            //ミッションスペシャル
            if (obj.nPieceRarity == PeaceObj.RARITY_RED)
            {
                aryMissionSpecial[MissionWindow.MISSION_SPECIAL_TYPE_WIDTH]++;
            }
            else if (obj.nPieceRarity == PeaceObj.RARITY_BLUE)
            {
                aryMissionSpecial[MissionWindow.MISSION_SPECIAL_TYPE_HEIGH]++;
            }
            else if (obj.nPieceRarity == PeaceObj.RARITY_WHITE)
            {
                aryMissionSpecial[MissionWindow.MISSION_SPECIAL_TYPE_ASKEW]++;
            }
            else if (obj.nPieceRarity == PeaceObj.RARITY_RAINBOW)
            {
                aryMissionSpecial[MissionWindow.MISSION_SPECIAL_TYPE_RAIBOW]++;
            }
        }
    }
}
