/*
 * Board helpers shared by the play window, working on aryPiece indexed [y][x]. They swap pieces
 * between cells, check neighbours and the direction of a selection, collect pieces by type, color
 * or rarity, and advance nScean through the shake, shuffle, slot bonus, item trade and big
 * obstacle steps. Several handlers are called once per piece and share nCount as a call counter,
 * acting only on the last call. Scores and mission progress are only recorded here, into aryScore
 * and the aryMission* arrays, for later summing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayWindowParts : PlayWindowDeclaration
{
    // Constractor
    public PlayWindowParts()
	{
    }
	
    // 選んだピースを解除する
    protected void resetSelectPeace()
	{
		// Each selected piece is cancelled in selection order. lSelectPeace itself is not emptied
		// here.
		for (int i = 0; i < lSelectPeace.Count; i++)
		{
			lSelectPeace[i].cancelPeace();
		}
	}

    // 座標変更
	protected void changePeace(int x, int y, int nCheckDel)
	{
		// The three-argument form swaps within the same column, so its third argument is a row:
		// (x, y) is swapped with (x, nCheckDel).
		changePeace(x, y, x, nCheckDel);
	}

    // 座標変更
	protected void changePeace(int x, int y, int nCheckDelX, int nCheckDelY)
	{
		// The entries are swapped first so that each object's new vec2Peace matches the cell it
		// now sits in. Only the piece that lands on the target cell is repositioned for falling,
		// renamed and queued in aryFallPieace; the piece left at (x, y) only gets its coordinate
		// updated.
		PeaceObj cPeace = aryPiece[y][x];
		aryPiece[y][x] = aryPiece[nCheckDelY][nCheckDelX];
		aryPiece[nCheckDelY][nCheckDelX] = cPeace;		
		aryPiece[nCheckDelY][nCheckDelX].changeVecter(new Vector2(nCheckDelX, nCheckDelY));
		Vector2 v = new Vector2( nCheckDelX, nCheckDelY );
		aryPiece[nCheckDelY][nCheckDelX].setFallPeace( v );
		// The name is the row-major index with 9 a row, as the board names its cells, for example
		// cell (3,2) becomes "21".
		aryPiece[nCheckDelY][nCheckDelX].changeName( (nCheckDelY * 9 + nCheckDelX).ToString() );
		aryFallPieace.Add( aryPiece[nCheckDelY][nCheckDelX] );
		aryPiece[y][x].changeVecter(new Vector2(x, y));
	}

    // 座標変更(Warp)
	protected void changePeaceWarp(int x, int y, int nChangeX, int nChangeY)
	{
		// Same as changePeace, except that the moved piece is first placed one row above its
		// target cell (nChangeY - 1) before its fall target is set.
		PeaceObj cPeace = aryPiece[y][x];
		aryPiece[y][x] = aryPiece[nChangeY][nChangeX];
		aryPiece[nChangeY][nChangeX] = cPeace;		
		aryPiece[nChangeY][nChangeX].changeVecter(new Vector2(nChangeX, nChangeY));
		aryPiece[nChangeY][nChangeX].setPosition(new Vector2(nChangeX, nChangeY - 1));
		Vector2 v = new Vector2( nChangeX, nChangeY );
		aryPiece[nChangeY][nChangeX].setFallPeace( v );
		aryPiece[nChangeY][nChangeX].changeName( (nChangeY * 9 + nChangeX).ToString() );
		aryFallPieace.Add( aryPiece[nChangeY][nChangeX] );
		aryPiece[y][x].changeVecter(new Vector2(x, y));
	}

    // 座標変更(通常)
	protected void changePeaceNormal(int x, int y, int nChangeX, int nChangeY)
	{
		// Coordinates and positions are updated before the list entries are swapped. cVec is built
		// from the arguments, so the second piece still receives (x, y) after the first piece's
		// vec2Peace has been overwritten. Nothing is queued to fall or renamed.
		Vector2 cVec = new Vector2(x, y);
		aryPiece[y][x].changeVecter( aryPiece[nChangeY][nChangeX].vec2Peace );
		aryPiece[y][x].setPosition();
		aryPiece[nChangeY][nChangeX].changeVecter(cVec);
		aryPiece[nChangeY][nChangeX].setPosition();

		PeaceObj cPeace = aryPiece[y][x];
		aryPiece[y][x] = aryPiece[nChangeY][nChangeX];
		aryPiece[nChangeY][nChangeX] = cPeace;
	}

    // 次に選択されたピースが前に選択されたどの方向にあるかを判定
    // 判定方向フラグを取得
	protected int checkSelectDirection(PeaceObj selectPeace)
	{
		// Compares the candidate with the last selected piece, so lSelectPeace must not be empty.
		// Diagonal steps combine two flags. A step of more than one cell, or the same cell,
		// returns DIRECTION_FLAG_NONE. For example, last (2,3) and next (1,4) give dx = -1 and dy
		// = 1, so the result is LEFT|DOWN; y grows downward.
		PeaceObj baseObj = lSelectPeace[lSelectPeace.Count - 1];
		PeaceObj nextObj = selectPeace;

		int nDirectionX = (int)(nextObj.vec2Peace.x - baseObj.vec2Peace.x);
		int nDirectionY = (int)(nextObj.vec2Peace.y - baseObj.vec2Peace.y);
		
		int nAbsDirectionX = System.Math.Abs( nDirectionX );
		int nAbsDirectionY = System.Math.Abs( nDirectionY );
		
		int nDirectionFlag = DIRECTION_FLAG_NONE;
		if (nAbsDirectionX <= 1 && nAbsDirectionY <= 1)
    	{
    		if (nDirectionX != 0)
    		{
    			if (nDirectionX < 0)
    			{
    				nDirectionFlag |= DIRECTION_FLAG_LEFT;
    			}
    			else {
    				nDirectionFlag |= DIRECTION_FLAG_RIGHT;
    			}
    		}
    		
    		if (nDirectionY != 0)
    		{
    			if (nDirectionY < 0)
    			{
    				nDirectionFlag |= DIRECTION_FLAG_UP;
    			}
    			else {
    				nDirectionFlag |= DIRECTION_FLAG_DOWN;
    			}
    		}
    	}
    	
		return nDirectionFlag;
	}
	
    // 周辺ピースを取得
	protected List<PeaceObj> getAroundPeace(PeaceObj checkPeace)
	{
		// Collects up to eight neighbours that are NORMAL type and not marked bFrozonPiece,
		// checking the edges against PIECE_WIDTH_NUM and PIECE_HEIGH_NUM. The order is: left
		// column (middle, above, below), right column, then directly above and below. A corner
		// cell yields at most three.
		List<PeaceObj> aroundPeace = new List<PeaceObj>();
		int nX = (int)checkPeace.vec2Peace.x;
		int nY = (int)checkPeace.vec2Peace.y;

		// 1段目
		if (nX > 0)
        {
            if (aryPiece[nY][nX - 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY][nX - 1].bFrozonPiece)
            {
				aroundPeace.Add( aryPiece[nY][nX - 1] );
    		}
    		if ((nY > 0) && (aryPiece[nY - 1][nX - 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY - 1][nX - 1].bFrozonPiece))
    		{
				aroundPeace.Add( aryPiece[nY - 1][nX - 1] );
    		}
    		if ((nY < PuzzleData.PIECE_HEIGH_NUM - 1) && (aryPiece[nY + 1][nX - 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY + 1][nX - 1].bFrozonPiece))
    		{
				aroundPeace.Add( aryPiece[nY + 1][nX - 1] );
    		}
        }

		if (nX < PuzzleData.PIECE_WIDTH_NUM - 1)
        {
			if (aryPiece[nY][nX + 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY][nX + 1].bFrozonPiece)
			{
				aroundPeace.Add( aryPiece[nY][nX + 1] );
    		}
    		if ((nY > 0) && (aryPiece[nY - 1][nX + 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY - 1][nX + 1].bFrozonPiece))
    		{
				aroundPeace.Add( aryPiece[nY - 1][nX + 1] );
    		}
    		if ((nY < PuzzleData.PIECE_HEIGH_NUM - 1) && (aryPiece[nY + 1][nX + 1].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY + 1][nX + 1].bFrozonPiece))
    		{
				aroundPeace.Add( aryPiece[nY + 1][nX + 1] );
    		}
        }
		// 2段目
		if ((nY > 0) && aryPiece[nY - 1][nX].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY - 1][nX].bFrozonPiece )
		{
			aroundPeace.Add( aryPiece[nY - 1][nX] );
		}
    	if ((nY < PuzzleData.PIECE_HEIGH_NUM - 1) && aryPiece[nY + 1][nX].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && !aryPiece[nY + 1][nX].bFrozonPiece )
    	{
			aroundPeace.Add( aryPiece[nY + 1][nX] );
    	}
		
		return aroundPeace;
	}

    // 操作不可にしたピースを元に戻す
	public void removalNoActive()
	{
		// Every disabled piece is reactivated, then the list is emptied so the next lock starts
		// fresh.
		if (noActivePeace != null)
		{
			foreach (PeaceObj item in noActivePeace)
			{
				item.activePeace();
			}
			noActivePeace.Clear();
		}
	}

    // ノーアクティブのピースをセットする
	protected void setNoActivePeace(PeaceObj obj)
	{
        // For a normal piece, every NORMAL-type piece of another color (nPieceTypeNum) is
        // disabled. For a special piece, only normal-rarity pieces of another color are disabled,
        // so specials of other colors stay usable. The list is not cleared first, and pieces are
        // appended without checking for duplicates.
        for (int y = 0; y < aryPiece.Count; y++)
        {
            for (int x = 0; x < aryPiece[y].Count; x++)
            {
                if (obj.nPieceRarity == PeaceObj.RARITY_NORMAL)
                {
                    // 通常はスペシャルの上に乗っている通常ピース以外を操作不可
                    if (aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && aryPiece[y][x].nPieceTypeNum != obj.nPieceTypeNum)
                    {
                        aryPiece[y][x].noActivePeace();
                        noActivePeace.Add(aryPiece[y][x]);
                    }
                }
                else if (obj.nPieceRarity > PeaceObj.RARITY_NORMAL)
                {
                    // スペシャルは、そのすべての通常ピース以外を操作不可(すでに操作不可ならそのまま)
                    if (aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && aryPiece[y][x].nPieceRarity == PeaceObj.RARITY_NORMAL &&
                        aryPiece[y][x].nPieceTypeNum != obj.nPieceTypeNum)
                    {
                        aryPiece[y][x].noActivePeace();
                        noActivePeace.Add(aryPiece[y][x]);
                    }
                }
            }
        }
	}

    // すべてのピースを操作不能する
	protected void setAllNoActivePeace()
	{
        // Does nothing in tutorials (nTutorialLevel above 0). Otherwise it clears the list and
        // disables every NORMAL-type piece whose select type is NORMAL.
        if (nTutorialLevel <= 0)
        {
            noActivePeace.Clear();
            for (int y = 0; y < aryPiece.Count; y++)
            {
                for (int x = 0; x < aryPiece[y].Count; x++)
                {
                    // 通常はスペシャルの上に乗っている通常ピース以外を操作不可
                    if (aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL && aryPiece[y][x].nSelectPeaceType == (int)PeaceObj.E_SelectType.NORMAL)
                    {
                        aryPiece[y][x].noActivePeace();
                        noActivePeace.Add(aryPiece[y][x]);
                    }
                }
            }
        }
    }

    // Slotのカウント数チェック
    public void setSlotDrow()
    {
    	// Counts calls in nSlotSetCount and acts on the nPeaceDrowNum-th call. With nPeaceDrowNum
    	// = 3, the counter goes 0 to 1 and then 1 to 2, and the third call fails 3 > 3, reports
    	// the draw and resets the counters. A draw count of 0 or 1 acts on the first call.
    	// Tutorial level 7 reports BONUS_BIG instead of BONUS_NONE.
    	if (nPeaceDrowNum > nSlotSetCount + 1)
    	{
    		nSlotSetCount++;
    	}
    	else
    	{
    		if (nTutorialLevel == 7)
    		{
				cParent.setDrawNum( (uint)nPeaceDrowNum, SlotBonusData.E_BonusType.BONUS_BIG );
			}
			else
			{
				cParent.setDrawNum( (uint)nPeaceDrowNum, SlotBonusData.E_BonusType.BONUS_NONE );
			}
			nSlotSetCount = 0;
			nPeaceDrowNum = 0;
			bPieceMove = false;
    	}
	}

    // Bonus発動以外で入れ替わったピースをチェック
    public void checkSlotBonusMoveEnd( int nSlotBonus )
    {
    	// The step ends only when every piece in arySlotChangePeace has nPiaceChange equal to
    	// nSlotBonus; an empty list counts as ended. In tutorial 7, scenes 3 and 4 hand over to
    	// setTutorial and leave nScean unchanged. A bonus other than 1 or 2 overwrites nSceanOld
    	// but keeps nScean.
    	bool bEnd = true;
    	foreach (PeaceObj obj in arySlotChangePeace)
    	{
    		if (obj.nPiaceChange != nSlotBonus)
    		{
    			bEnd = false;
    		}
    	}

    	if (bEnd)
    	{
			if (nTutorialLevel == 7)
			{
				if ((filter.getTutorialSean() == 3) || (filter.getTutorialSean() == 4))
				{
			   		setTutorial();
			   		return;
				}
			}
    		nSceanOld = nScean;
    		if (nSlotBonus == 1)
    		{
    			nScean = SCEAN_WIN_SLOT_DESTROY;
    		}
    		else if (nSlotBonus == 2)
    		{
    			nScean = SCEAN_WIN_SLOT_CHANGE;
    		}
    	}
    }

    // スコア表示終了
    public void delSquarePeace(PeaceObj obj)
    {
    	// Levels above 6, and the TGS version, pass the piece on to the slot count; otherwise only
    	// bPieceMove is cleared. The object is deleted in both cases.
    	if ((gameData.nLevelID > 6) || VersionData.IsVersion(VersionData.E_VER.TGS))
    	{
    		obj.moveCountSlot();
    	}
    	else
    	{
    		bPieceMove = false;
    	}
    	obj.delObj();
    }

    // Frozenの消去
    public bool delFrozenPeace(PeaceObj obj, SquareObj sObj)
    {
		// Acts only when the square is FROZEN. It breaks the frozen layer and records the square's
		// position in the FROZEN score bucket, and special pieces are also queued in
		// aryClearBonusSpecial. Returns whether a frozen layer was removed.
		bool bDel = false;
		if (sObj.nSquareState == (int)SquareObj.SquareType.FROZEN)
		{
			// DEL
			sObj.destroyFrozen();
			aryScore[SCORE_TYPE_FROZEN].Add( sObj.vec2Peace );
			// スペシャルクッキーならクッキー処理に回す
			if (obj.nPieceRarity > PeaceObj.RARITY_NORMAL)
			{
				aryClearBonusSpecial.Add(obj);
			}
			bDel = true;
		}
		return bDel;
    }

    // ドラゴンクッキーを消すリストを取得
    public List<PeaceObj> getChangePiece()
    {
    	// Filters on the square state in arySquare, not on the piece's bFrozonPiece flag that
    	// getAroundPeace uses.
    	List<PeaceObj> aryGetPeace = new List<PeaceObj>();
        for (int y = 0; y < aryPiece.Count; y++)
        {
            for (int x = 0; x < aryPiece[y].Count; x++)
            {
            	if ((aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL) && (arySquare[y][x].nSquareState != (int)SquareObj.SquareType.FROZEN))
            	{
            		aryGetPeace.Add( aryPiece[y][x] );
            	} 
            }
        }
        return aryGetPeace;
    }

    // スターラインで指定色のクッキーを取得
    public List<PeaceObj> getColorPiece(int nColor)
    {
    	// No frozen check is made here, so pieces of the color on frozen squares are included.
    	List<PeaceObj> aryGetPeace = new List<PeaceObj>();
        for (int y = 0; y < aryPiece.Count; y++)
        {
            for (int x = 0; x < aryPiece[y].Count; x++)
            {
				if ((aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL) && (aryPiece[y][x].nPieceTypeNum == nColor))
				{
            		aryGetPeace.Add( aryPiece[y][x] );
				}
            }
        }
        return aryGetPeace;
    }

    // スペシャルピースを取得
    public List<PeaceObj> getSpecialPiece()
    {
    	// Filters on rarity only, whatever the piece type, and skips frozen squares.
    	List<PeaceObj> aryGetPeace = new List<PeaceObj>();
        for (int y = 0; y < aryPiece.Count; y++)
        {
            for (int x = 0; x < aryPiece[y].Count; x++)
            {
            	if ((aryPiece[y][x].nPieceRarity > PeaceObj.RARITY_NORMAL) && (arySquare[y][x].nSquareState != (int)SquareObj.SquareType.FROZEN))
            	{
            		aryGetPeace.Add( aryPiece[y][x] );
            	}
            }
        }
        return aryGetPeace;
    }

    // 通常ピースのクッキー種別を指定しない状態で取得
    public void setNormalPiece()
    {
    	// nCount is reset together with the list because checkSetShake and checkEndShake count
    	// against aryNormalPiece.Count.
    	nCount = 0;
    	aryNormalPiece.Clear();
    	for (int y = 0; y < aryPiece.Count; y++)
		{
		    for (int x = 0; x < aryPiece[y].Count; x++)
		    {
		    	if ((aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL) && (arySquare[y][x].nSquareState != (int)SquareObj.SquareType.FROZEN))
		    	{
		    		aryNormalPiece.Add( aryPiece[y][x] );
		    	}
		    }
		}
    }

    // 通常ピースのクッキー種別別リストの作成
    public void setNormalPieceType()
    {
       	// Makes one bucket per color, MAX_PIEACE_TYPE_NUM in all; each piece's nPieceTypeNum must
       	// fall in that range to index a bucket.
       	aryPeaceTypeNum.Clear();
    	for (int i = 0; i < MAX_PIEACE_TYPE_NUM; i++)
		{
			aryPeaceTypeNum.Add( new List<PeaceObj>() );
		}
    	for (int y = 0; y < aryPiece.Count; y++)
		{
		    for (int x = 0; x < aryPiece[y].Count; x++)
		    {
		    	if ((aryPiece[y][x].nPieceType == (int)PeaceObj.E_PeaceType.NORMAL) && (arySquare[y][x].nSquareState != (int)SquareObj.SquareType.FROZEN))
		    	{
		    		aryPeaceTypeNum[aryPiece[y][x].nPieceTypeNum].Add( aryPiece[y][x] );
		    	}
		    }
		}
    }

    // 通常ピースかチェック
    protected bool checkNormalPiece(PeaceObj obj)
    {
    	bool bCheck = false;
    	// Applies the same NORMAL-and-not-frozen rule to a single piece, finding its square
    	// through the piece's own vec2Peace.
    	if ((obj.nPieceType == (int)PeaceObj.E_PeaceType.NORMAL) && (arySquare[(int)obj.vec2Peace.y][(int)obj.vec2Peace.x].nSquareState != (int)SquareObj.SquareType.FROZEN))
    	{
    		bCheck = true;
    	}
    	return bCheck;
    }

    // シェイク開始のチェック
    public void checkSetShake()
    {
    	// Called once per normal piece. The first Count - 1 calls only increment nCount, and the
    	// last resets it and starts the step. With three pieces, nCount goes 0 to 1 and 1 to 2,
    	// and the third call fails 3 < 3 and acts; an empty list acts on the first call. Only
    	// SCEAN_SHAKE and SCEAN_SHUFFLE in nSceanNext start anything.
    	if (nCount + 1 < aryNormalPiece.Count)
    	{
    		nCount++;
    	}
    	else
    	{
    		nCount = 0;
    		nCountOld = 0;

    		if (nSceanNext == SCEAN_SHAKE)
    		{
    			setShake();
		    	gmPopShake = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/04_Game/KN_04PrfPopShake", gmMovePanel.transform, null );
		    	// 位置調整用
		    	Transform spScreen = gmPopShake.transform.Find( "ShakeIcon" );
		    	// The pop-up's child is placed from the prefab parameter table entry for this
		    	// pop-up, not from the prefab's own layout.
		    	PuzzleData.Data sData = PuzzleData.PRF_PARAM.aDataList[ (int)PuzzleData.E_PrfParts.POP_SHAKE ];
		    	Vector3 v3 = new Vector3( sData.positionX, sData.positionY, 0 );
		    	spScreen.localPosition = v3;

		    	playWindow.playShake();

		    	nSceanOld = nScean;
		    	nScean = SCEAN_SHAKE;
    		}
    		else if (nSceanNext == SCEAN_SHUFFLE)
    		{
    			gmPopShuffle = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/04_Game/KN_04PrfPopShuffle", gmMovePanel.transform, null );
		    	// 位置調整用
		    	Transform spScreen = gmPopShuffle.transform.Find( "PopBase" );
		    	PuzzleData.Data sData = PuzzleData.PRF_PARAM.aDataList[ (int)PuzzleData.E_PrfParts.POP_SHUFFLE ];
		    	Vector3 v3 = new Vector3( sData.positionX, sData.positionY, 0 );
		    	spScreen.localPosition = v3;

		    	playWindow.playShuffle();
		    	
		    	nSceanOld = nScean;
		    	nScean = SCEAN_SHUFFLE;
    		}
    	}
    }

    // シェイク終了チェック
    public void checkEndShake()
    {
    	// Uses the same last-call counting as checkSetShake. Shake returns to SCEAN_PLAY, and
    	// tutorial 8 scene 1 first runs setTutorial. Shuffle goes to SCEAN_CHECK_BLANK, and if
    	// playWindow.checkDraw() returns nonzero, the game ends with GAME_OVER_NOT_DROW.
    	if (nCount + 1 < aryNormalPiece.Count)
    	{
    		nCount++;
    	}
    	else
    	{
    		if (nSceanNext == SCEAN_SHAKE)
    		{
			     if (nTutorialLevel == 8 && filter.getTutorialSean() == 1)
			     {
			     	setTutorial();
			     }
		 
    			nCount = 0;
    	
			    initActionPlay();
			    
			    nSceanOld = nScean;
	     		nScean = SCEAN_PLAY;
    		}
    		else if (nSceanNext == SCEAN_SHUFFLE)
    		{
    			nCount = 0;

			    initActionPlay();
			    
			    nSceanOld = nScean;
			    nScean = SCEAN_CHECK_BLANK;

				if ( playWindow.checkDraw() != 0 )
				{
					nGameState = GAME_OVER_NOT_DROW;
					bGameEnd = true;
				}
    		}
    	}
	}
	
	// シェイク開始
    protected void setShake()
    {
    	// From here on, each device shake calls playShake, which copies nCount into nCountOld.
    	Singleton<InputDeviceManager>.getInstance().OnShake = playShake;
    }

    // シェイク終了
    protected void endShake()
    {
    	//開始と終了のアニメーション削除
    	for (int i = 0; i < aryNormalPiece.Count; i++)
    	{
    		// Each normal piece gets onWindow before the shake sound is swapped for its finishing
    		// sound. nScean moves to SCEAN_SHAKE_END without updating nSceanOld.
    		aryNormalPiece[i].onWindow();
    	}

    	// サウンド停止開始
		Singleton<SoundManager>.getInstance().stopSe((int)SoundManager.E_SeId.SHAKE_TIME);
		Singleton<SoundManager>.getInstance().playSe((int)SoundManager.E_SeId.SHAKE_TIME_FIN, false, 1f, 1f, 0f );
		
    	nScean = SCEAN_SHAKE_END;
    	nCount = 0;
    	GameObject.Destroy(gmPopShake);
    }

    // シェイク
    void playShake(Vector3 vec3)
    {
    	// The shake vector is ignored; only the current nCount is recorded.
    	nCountOld = nCount;
    }

    // シャッフル終了
    protected void endShuffle()
    {
    	//開始と終了のアニメーション削除
    	for (int i = 0; i < aryNormalPiece.Count; i++)
    	{
    		// Same sequence as endShake, but it also zeroes nCountOld and destroys the shuffle
    		// pop-up.
    		aryNormalPiece[i].onWindow();
    	}

    	// サウンド停止開始
		Singleton<SoundManager>.getInstance().stopSe((int)SoundManager.E_SeId.SHAKE_TIME);
		Singleton<SoundManager>.getInstance().playSe((int)SoundManager.E_SeId.SHAKE_TIME_FIN, false, 1f, 1f, 0f );
		
    	nScean = SCEAN_SHAKE_END;
    	nCount = 0;
    	nCountOld = 0;
    	GameObject.Destroy(gmPopShuffle);
    }

    // ゼリー変更演出終了
    public void endChangeJelly()
    {
		nSceanOld = nScean;
		nScean = SCEAN_CHECK_BLANK;
    }

    // 大型変更演出終了
    protected void checkDestBigObstacle()
    {
    	// 破壊演出対象のチェック
    	for (int i = 0; i < aryBigObstacle.Count; i++)
    	{
    		// Every piece of an obstacle whose checkDestroy is true is marked DESTROY. Damage is
    		// reset on every obstacle, whether destroyed or not.
    		if (aryBigObstacle[i].checkDestroy())
    		{
    			// 破壊開始
	           	List<PeaceObj> lSetPieace = aryBigObstacle[i].getSetPiece();
		        for (int j = 0; j < lSetPieace.Count; j++)
		        {
		            lSetPieace[j].nDestroyPeace = (int)PeaceObj.DESTROY_PEACE.DESTROY;
		        }
    		}
    		
    		// 大型のダメージは一周したら０になっているはずだが、一応ここでリセット
    		aryBigObstacle[i].resetDamage();
		}
    }

    // 大型変更演出終了
    protected void checkDamageBigObstacle()
    {
    	// ダメージチェック
    	for (int i = 0; i < aryBigObstacle.Count; i++)
    	{
    		// A damaged obstacle adds one KETTLE_HIT entry per call, whatever the damage, while
    		// the kettle mission gains the full nDamage. When updateDamege returns true, the
    		// obstacle scores KETTLE_DEL, gets one effect anchored on its first piece, has each
    		// piece blanked and its square flagged bPass and bMove, and is removed. The i-- keeps
    		// the next obstacle from being skipped after RemoveAt.
    		int nDamage = aryBigObstacle[i].getDamage();
    		if (nDamage > 0)
    		{
    			// ダメージを受けた場合はスコア記録
    			aryScore[SCORE_TYPE_KETTLE_HIT].Add( aryBigObstacle[i].vec2Pieace );
    			// 大型のダメージが０でないってことはまだ消えていないので大鍋か鍋なはず
    			aryMissionKettle[MissionWindow.MISSION_KETTLE_TYPE_NORMAL] += nDamage;
    			
    			// 大型のダメージを更新して、０になったらダメージ演出開始
    			if (aryBigObstacle[i].updateDamege())
    			{
		            // スコア記録
		            aryScore[SCORE_TYPE_KETTLE_DEL].Add( aryBigObstacle[i].vec2Pieace );

		           	List<PeaceObj> lSetPieace = aryBigObstacle[i].getSetPiece();
		           	
    				// ダメージを受ける演出開始
		            // 鍋の大型の場合、破壊に対しても演出などが発生してしまうので、まとめて破壊演出を行って見た目に極力違和感を感じさせない
				    setKettleEffect( lSetPieace[0].obj, (int)PieceEffectBase.E_StepType.KETTLE, lSetPieace, 0f );

			        for (int j = 0; j < lSetPieace.Count; j++)
			        {
			           	lSetPieace[j].delObj();
		    			lSetPieace[j].nPieceType = (int)PeaceObj.E_PeaceType.BLANK;
		    			lSetPieace[j].bDrowPeace = false;
		    			
		    			// Fever用
			            lSetPieace[j].vec2DestroyPiece = lSetPieace[j].vec2Peace;
		            
		            	arySquare[(int)lSetPieace[j].vec2Peace.y][(int)lSetPieace[j].vec2Peace.x].bPass = true;
		             	arySquare[(int)lSetPieace[j].vec2Peace.y][(int)lSetPieace[j].vec2Peace.x].bMove = true;
		    		}
		            
    			
		            aryBigObstacle.RemoveAt(i);
		            i--;
    			}
    		}
		}
    }

    // Item交換演出終了
    public void endItemTrade()
    {
    	// Counts calls in nCount, and only the second call ends the trade and moves to
    	// SCEAN_CHECK_BLANK.
    	nCount++;
    	if (nCount == 2)
    	{
		    nSceanOld = nScean;
		    nScean = SCEAN_CHECK_BLANK;
    		playWindow.endUseItem();
    		pCheckTrade = null;
    		nCount = 0;
    	}
    }

    // 名前の違うオブジェクトをチェック
    protected bool checkSelectPeace( PeaceObj obj )
    {
    	bool bCheckPeace = true;
    	if ((nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[0]) || (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[1]) || (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[2]) || (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[3]) || (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[6]) || (nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[8]))
    	{
    		// In the listed tutorial levels, a selection must equal the aryTutorial entry at the
    		// index given by how many have been accepted so far. For example, after two are
    		// accepted, obj must be aryTutorial[2].
    		if (aryTutorial[aryTutorialCheck.Count] == obj)
			{
				aryTutorialCheck.Add(obj);
			}
    		else
    		{
	    		bCheckPeace = false;
    		}
    	}
    	else if (nTutorialLevel == 0 && obj.nPieceType == (int)PeaceObj.E_PeaceType.TIMER)
    	{
    		// Outside tutorials, a timer piece is refused until lSelectPeace holds at least
    		// nTimerNum pieces.
    		PeaceObjDeclaration.KitchenTimer kitchenTimer = obj.getGimmickParam() as PeaceObjDeclaration.KitchenTimer;
    		// 必要な数に足りない場合はpiont判定を行わない
    		if (lSelectPeace.Count < kitchenTimer.nTimerNum)
    		{
    			bCheckPeace = false;
    		}
    	}
    	return bCheckPeace;
    }

    // 名前の違うオブジェクトをチェック
    protected bool checkMultipleSelectPeace( PeaceObj obj )
    {
    	// Timer pieces skip the color check; any other piece must match nSelectType before the
    	// tutorial and timer rules in checkSelectPeace apply.
    	bool bCheckPeace = true;
    	// 通常
		if (nSelectType == obj.nPieceTypeNum || obj.nPieceType == (int)PeaceObj.E_PeaceType.TIMER)
		{
			bCheckPeace = checkSelectPeace( obj );
		}
		else
		{
    		bCheckPeace = false;
		}
    	return bCheckPeace;
    }

	// スロットのシェイク
	protected void setSlotBonusShake()
	{
		// A sprite starts at the "Slot" object and travels along a Bezier path to "shakeButton".
		// OnArrival calls endSlotBonusShake, which finishes the step.
		string spriteName = "eff_Shake_Charge";
		Vector3 moveFromVec3 = GUIManager.getAbsolutePosForNGUI( GameObject.Find( "Slot" ) );

		// GameObject(UISprite)作成し、Parent設定
		UISprite uiSprite = Singleton<GUIManager>.getInstance().createUISprite<UISprite>( "Common/04_Game/KN_04AtsPuzzle", spriteName, moveFromVec3, gmMovePanel.transform , UIWidget.Pivot.Center );
		
		// Layer設定
		uiSprite.gameObject.layer = CommonDefine.getUILayerIndex();
		
		BezieObj bezieObj =  uiSprite.gameObject.AddComponent<BezieObj>();
		bezieObj.OnArrival = endSlotBonusShake; // シェイクが完了したと通知するために必要となる。

		// 作成したObjectを良いように見せるために前面に
		uiSprite.depth = 5003;

		// 計算
		Vector3 moveToVec3 = GUIManager.getAbsolutePosForNGUI( GameObject.Find( "shakeButton" ) );
		
		// モーション用の計算
		Vector3 scalingVec3 = new Vector3( moveFromVec3.x - 60f, moveFromVec3.y + 10f, 0);
		Vector3 moveToClearVec3 = new Vector3( moveToVec3.x, moveToVec3.y - 30f, 0);
		bezieObj.setup(moveFromVec3, moveToVec3, scalingVec3 , moveToClearVec3, 0.3f, 0.0f);
	}
	/// <summary>
	/// Destroys the sprite and adds the bonus shakes except in the TGS version. nShakeTimeNum is
	/// zeroed either way, so the bonus cannot be added twice.
	/// </summary>
	private void endSlotBonusShake(GameObject go,object param){
		// 動作終了後にBE削除
		GameObject.Destroy( go );
		if ( !VersionData.IsVersion(VersionData.E_VER.TGS) )
        {
            // シェイク追加
            cParent.addShakeNum( dataSlotBonus.nShakeTimeNum );
        }
        dataSlotBonus.nShakeTimeNum = 0;

	    nSceanOld = nScean;
        nScean = SCEAN_CHECK_BLANK;
	}
	
	protected void setPieceFall()
	{
        nCount = 0;

        nSceanOld = nScean;
        nScean = SCEAN_CHECK_BLANK;

        // The board parameters are refreshed through playWindow before the drop sound plays.
        playWindow.updateParam();
        playSe( (int)SoundManager.E_SeId.PIECE_DROP );
    }

    protected void playSe( int nSoundId )
    {
        // With no sound manager set, the call is skipped silently.
        if ( sndManeger != null )
        {
            sndManeger.playSe( nSoundId, false, 1f, 1f, 0f );
        }
    }
    
    protected void playSeDrow( int nDrowCount )
    {
    	// Chains of 1 to 12 each have their own sound. 13 and every other value, including 0 and
    	// negatives, play PIECE_DRAW_13_OVER.
    	switch (nDrowCount)
    	{
    	case 1:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_1 );
    		break;
    	case 2:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_2 );
    		break;
    	case 3:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_3 );
    		break;
    	case 4:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_4 );
    		break;
    	case 5:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_5 );
    		break;
    	case 6:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_6 );
    		break;
    	case 7:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_7 );
    		break;
    	case 8:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_8 );
    		break;
    	case 9:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_9 );
    		break;
    	case 10:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_10 );
    		break;
    	case 11:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_11 );
    		break;
    	case 12:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_12 );
    		break;
    	case 13:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_13_OVER );
    		break;
		    
    	default:
		    playSe( (int)SoundManager.E_SeId.PIECE_DRAW_13_OVER );
    		break;
    	}
    }

    protected void playSeDestroy( int nRearityType )
    {
		// Every rarity plays PIECE_ERASE. Red and blue add SP_CROSS_SP, and any other value above
		// normal adds SP_PIECE_USE.
		switch (nRearityType)
		{
			case PeaceObj.RARITY_NORMAL:
			    playSe( (int)SoundManager.E_SeId.PIECE_ERASE );
				break;
			case PeaceObj.RARITY_RED:
			case PeaceObj.RARITY_BLUE:
			    playSe( (int)SoundManager.E_SeId.PIECE_ERASE );
			    playSe( (int)SoundManager.E_SeId.SP_CROSS_SP );
				break;
			default:
			    playSe( (int)SoundManager.E_SeId.PIECE_ERASE );
			    playSe( (int)SoundManager.E_SeId.SP_PIECE_USE );
				break;
		}
    }
    
    public void playSeMakeSpecial()
    {
	    playSe( (int)SoundManager.E_SeId.SP_PIECE_GENERATE );
    }

    // エフェクト終了
    public void endEffect( GameObject obj, int nEffectType )
    {
    	// The effect object is always destroyed. Only a kettle effect finishing during
    	// SCEAN_SHAKE_END starts the piece fall.
    	GameObject.Destroy(obj);
    	
	    // 鍋エフェクトだった場合
	    if (nEffectType == (int)PieceEffectBase.E_StepType.KETTLE && nScean == SCEAN_SHAKE_END)
	    {
	    	// 破壊演出が終わったらピースの落下開始
	        setPieceFall();
	    }
    }
}
