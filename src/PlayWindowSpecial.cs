/*
 * Works out which board cells a move destroys and queues the effects that play it.
 * checkDestroyScale handles an ordinary selection and checkDestroyScaleSpecial a pair of special
 * pieces, while playItemSpecial, startThunder and startCrossFire start destruction from one piece.
 * The line, area, colour and diagonal scanners mark each cell they hit through setDestroyPeace or
 * setDestroyObstacle, which also fill the shared aryDestroyFramePeace and aryDestroyPeace lists.
 * Each scanner builds a pair of lists, plain pieces at index 0 and gimmicks at index 1. Special
 * pieces caught in a scan are expanded recursively through checChaink and checkSpecialDestroy,
 * each level one chain depth deeper in arySpecialEff. setDestroyScalePeace then shows the marked
 * cells, and resetDestroyScale or delDestroyScale later clears the marks and empties the shared
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Declares no fields of its own; it reads and writes the board (aryPiece, arySquare), the
/// selection (lSelectPeace) and the destroy and effect lists it gets from its base class.
/// </summary>
public abstract class PlayWindowSpecial : PlayWindowParam {

	//========================================================================
	// プレイウィンドウ特殊演出
	//========================================================================
	// エフェクトの準備
	protected void checkChangeSpecial()
	{
		// Picks the rarity value passed to setChangeRerrity for the last counted piece of a long
		// selection. A trailing type 6 piece is not counted, so the end index then points at the
		// piece before it. For 6 to 11 counted pieces the direction of the final step decides:
		// both coordinates changing gives 16, only x changing gives 1, the same x gives 4. 12 or
		// more gives 64. Example: 7 pieces whose last step goes from (2,3) to (3,3) give 1, which
		// checkSpecialDestroy expands into a row clear. The selection must hold at least one
		// piece.
		int nSelectLength = lSelectPeace.Count;

		// ライフなら１つ減らす
		if (lSelectPeace[lSelectPeace.Count - 1].nPieceType == 6)
		{
			nSelectLength--;
		}

		int nEendPos = nSelectLength - 1;

		// 連結効果
		if (nSelectLength >= 6
			&& nSelectLength < 12)
		{
			// 遅延の設定、エフェクトは最後のみ
			Vector2 vec2Start = lSelectPeace[nEendPos - 1].vec2Peace;
			// nEendPos - 1 is a valid index here because at least 6 pieces are counted.
			Vector2 vec2End = lSelectPeace[nEendPos].vec2Peace;

			if (vec2Start.x != vec2End.x)
			{
				if (vec2Start.y != vec2End.y)
				{
					lSelectPeace[nEendPos].setChangeRerrity(16);
				}
				else
				{
					lSelectPeace[nEendPos].setChangeRerrity(1);
				}
			}
			else
			{
				lSelectPeace[nEendPos].setChangeRerrity(4);
			}
		}
		else if (nSelectLength >= 12)
		{
			// 遅延の設定、エフェクトは最後のみ
			lSelectPeace[nEendPos].setChangeRerrity(64);
		}
	}

	// ブロック壊すのを取得する
	private PeaceObj setDestroyObstacle(PeaceObj obj)
	{
		// Applies a line or area hit to a cell that setDestroyPeace did not take. It returns the
		// cell when the caller should put it in its gimmick list, or null otherwise. The list it
		// adds to is the shared aryDestroyPeace field, not the callers' local lists of the same
		// name.
		PeaceObj retObj =null;

		// 木箱と有刺鉄線か確認
		if (obj.nPieceType == 2 
			|| obj.nPieceType == 5)
		{
			if (obj.nDestroyPeace == 0)
			{
				retObj = obj;

				// Setting nSelectPeaceType to 2 makes every scan pass over this cell from now on,
				// so a crate or wire is hit only once.
				obj.nDestroyPeace = 1;
				obj.nSelectPeaceType = 2;

				aryDestroyPeace.Add(obj);
			}
		}
		// コーヒーカップなら耐久を減らす
		else if (obj.nPieceType == 3)
		{
			if (obj.nDestroyPeace == 0)
			{
				// On cups nSelectPeaceType works as two flags: this path adds 2 and
				// checkAroundPieace adds 1. So 0 becomes 2 and 1 becomes 3, and a cup already at 2
				// or 3 is not changed or listed again.
				PeaceObjDeclaration.CoffeeCup temp = obj.getGimmickParam() as PeaceObjDeclaration.CoffeeCup;
				// The count goes up on every call, but the first area hit in a pass resets it to
				// 1. A second hit in the same pass finds the type at 2 or 3 and raises it to 2,
				// which marks the cup destroyed when nStrength is 2.
				temp.nDamageCount += 1;

				if (obj.nSelectPeaceType != 2 && obj.nSelectPeaceType != 3)
				{
					obj.nSelectPeaceType += 2;

					if (obj.nSelectPeaceType != 0)
					{
						aryDestroyPeace.Add(obj);
						temp.nDamageCount = 1;
					}
				}

				if (temp.nDamageCount >= temp.nStrength)
				{
					obj.nDestroyPeace = 1;
				}

				// A cup not yet destroyed is returned on every hit, even one that only adds
				// damage.
				retObj = obj;
			}
		}
		// BigObstacle(マット)だったら
		else if (obj.nPieceType == 4)
		{
			// Type 4 is returned whether or not its big obstacle still exists. It is listed and
			// damaged only when the aryBigObstacle slot for nBigObstacleNum is non-null, and every
			// call damages it again.
			retObj = obj;

			if (aryBigObstacle[obj.nBigObstacleNum] != null)
			{
				aryDestroyPeace.Add(obj);
				aryBigObstacle[obj.nBigObstacleNum].setDamage();
			}
		}
		else if (obj.nPieceType != 6)
		{
			// Any other type except 6 is judged by the floor square under it. Square bases 2 and 3
			// put the cell in the gimmick list, and only type 0 cells are also queued for the
			// destroy display. Type 1 pieces reach this branch only when setDestroyPeace returned
			// null for them.
			SquareObj squareObj = arySquare[(int)obj.vec2Peace.y][(int)obj.vec2Peace.x];

			if (squareObj.nSquareBase == 2
				|| squareObj.nSquareBase == 3)
			{
				retObj = obj;

				if (obj.nPieceType == 0)
				{
					aryDestroyPeace.Add(obj);
				}
			}
		}

		return retObj;
	}

	// ブロック壊すのを取得する
	private PeaceObj setDestroyPeace(PeaceObj obj)
	{
		// Marks a type 1 piece as destroyed and queues it in aryDestroyFramePeace; any other type
		// returns null so the caller can try setDestroyObstacle. A piece whose nSelectPeaceType is
		// 1 or 3 becomes 3 and returns null, so it is not listed as a newly hit piece. Any other
		// value becomes 2 and the piece is returned. resetDestroyScale later turns 3 back into 1
		// and 2 into 0.
		PeaceObj retObj = null;

		// ピースだったら
		if (obj.nPieceType == 1)
		{
			obj.nDestroyPeace = 1;

			aryDestroyFramePeace.Add(obj);

			if (obj.nSelectPeaceType == 1 || obj.nSelectPeaceType == 3)
			{
				obj.nSelectPeaceType = 3;
			}
			else
			{
				obj.nSelectPeaceType = 2;
				retObj = obj;
			}
		}

		return retObj;
	}

	// 連鎖の確認
	protected void checChaink(List<PeaceObj> aryPiece, int nDestroyNum = 0)
	{
		// Expands each special piece in a hit list one chain depth deeper and drops it from the
		// list, because its own effect already includes it as the centre. checkSpecialDestroy
		// returns true for any positive rarity, so a rarity that matches no branch is still
		// dropped. The recursion ends because every piece in these lists was set to 2 by
		// setDestroyPeace, and the scans pass over cells marked 2 or 3.
		for (int i = 0; i < aryPiece.Count; i++)
		{
			int nTempNum = nDestroyNum + 1;

			if (checkSpecialDestroy(aryPiece[i], nTempNum))
			{
				// Stepping i back after RemoveAt keeps the element that moved into slot i from
				// being skipped.
				aryPiece.RemoveAt(i);
				i--;
			}
		}
	}

	// 破壊のエフェクトの追加
	protected void setDestroyEff(List<List<PeaceObj>> aryPeace, int nRarityType, PeaceObj obj, int nDestroyNum, float nDelCount = 0)
	{
		// Queues one effect in arySpecialEff under chain depth nDestroyNum. aryPeace must hold the
		// plain list at index 0 and the gimmick list at index 1. nDelCount becomes the effect's
		// starting timer.
		var specialEffect = new PlayWindowDeclaration.SpecialEffect();
		specialEffect.nSpecialType	= nRarityType;
		specialEffect.aryDelPeace	= aryPeace[0];
		specialEffect.aryAroundPeace= aryPeace[1];
		specialEffect.obj			= obj;
		specialEffect.fTimer		= nDelCount;
		
		// Missing depth slots are filled with empty lists. Example: with 1 slot and nDestroyNum 3,
		// roopCount is 2 and the loop adds 3 lists, giving 4 slots so that index 3 exists.
		if (arySpecialEff.Count <= nDestroyNum)
		{
			int roopCount = (nDestroyNum - arySpecialEff.Count);
			for (int i = 0; i <= roopCount; i++)
			{
				arySpecialEff.Add(new List<PlayWindowDeclaration.SpecialEffect>());
			}
		}

		arySpecialEff[nDestroyNum].Add(specialEffect);
	}

	// 破壊のエフェクトの削除
	protected void removeDestroyEff()
	{
		// Drops every queued effect at all depths. The entry points that start a new destruction
		// call this first, so depths start again from 0.
		arySpecialEff.Clear();
	}

	// 上下の破壊
	protected void destroyHeigth(Vector2 vec2, int nDestroyNum = 0)
	{
		// Same scan with bSet true, so the effect is always queued.
		destroyHeigth(vec2, true, nDestroyNum);
	}

	/// <summary>
	/// Hits the column through vec2, walking outward through higher and then lower row indices,
	/// with vec2 itself not scanned. It returns the plain and gimmick lists. With bSet false no
	/// effect is queued here, and the caller merges and registers the lists.
	/// </summary>
	protected List<List<PeaceObj>> destroyHeigth(Vector2 vec2, bool bSet, int nDestroyNum = 0)
	{
		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();

		// 上の確認
		for (int yCount = (int)vec2.y + 1; yCount < aryPiece.Count; yCount++)
		{
			// Cells already marked 2 or 3 are passed over, but the walk goes on beyond them.
			if (aryPiece[yCount][(int)vec2.x].nSelectPeaceType != 2
				&& aryPiece[yCount][(int)vec2.x].nSelectPeaceType != 3)
			{
				PeaceObj destPeaceObj	= null;
				PeaceObj destGimmickObj	= null;

				// An unmarked type 2 cell takes the hit and then ends this direction, so crates
				// block the line.
				if (aryPiece[yCount][(int)vec2.x].nPieceType == 2)
				{
					destGimmickObj = setDestroyObstacle(aryPiece[yCount][(int)vec2.x]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
					break;
				}
				// setDestroyPeace handles type 1 pieces; anything it turns down goes to
				// setDestroyObstacle.
				destPeaceObj = setDestroyPeace(aryPiece[yCount][(int)vec2.x]);

				if (destPeaceObj != null)
				{
					aryDestroyPeace.Add(destPeaceObj);
				}
				else
				{
					destGimmickObj = setDestroyObstacle(aryPiece[yCount][(int)vec2.x]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
				}
			}
		}

		// 下の確認
		for (int yCount = (int)vec2.y - 1; yCount >= 0; yCount--)
		{
			if (aryPiece[yCount][(int)vec2.x].nSelectPeaceType != 2
				&& aryPiece[yCount][(int)vec2.x].nSelectPeaceType != 3)
			{
				PeaceObj destPeaceObj	= null;
				PeaceObj destGimmickObj	= null;

				if (aryPiece[yCount][(int)vec2.x].nPieceType == 2)
				{
					destGimmickObj = setDestroyObstacle(aryPiece[yCount][(int)vec2.x]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
					break;
				}

				destPeaceObj = setDestroyPeace(aryPiece[yCount][(int)vec2.x]);

				if (destPeaceObj != null)
				{
					aryDestroyPeace.Add(destPeaceObj);
				}
				else
				{
					destGimmickObj = setDestroyObstacle(aryPiece[yCount][(int)vec2.x]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
				}
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);

		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		if (bSet)
		{
			// The centre is added after checChaink so that a special centre piece is not expanded
			// a second time.
			aryDestroyPeace.Add(aryPiece[(int)vec2.y][(int)vec2.x]);
			setDestroyEff(retAryDestroy, 4, aryPiece[(int)vec2.y][(int)vec2.x], nDestroyNum);
		}

		return retAryDestroy;
	}

	// 左右の破壊
	protected void destroyWidth(Vector2 vec2, int nDestroyNum = 0)
	{
		destroyWidth(vec2, true, nDestroyNum);
	}

	/// <summary>
	/// Row version of destroyHeigth: it walks the columns to the right and left of vec2 with the
	/// same skip and stop rules, and queues a type 1 effect when bSet is true. The row length comes
	/// from aryPiece[0], so every row is taken to be that long.
	/// </summary>
	protected List<List<PeaceObj>> destroyWidth(Vector2 vec2, bool bSet, int nDestroyNum = 0)
	{
		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();

		// 右の確認
		for (int xCount = (int)vec2.x + 1; xCount < aryPiece[0].Count; xCount++)
		{
			if (aryPiece[(int)vec2.y][xCount].nSelectPeaceType != 2
				&& aryPiece[(int)vec2.y][xCount].nSelectPeaceType != 3)
			{
				PeaceObj destPeaceObj	= null;
				PeaceObj destGimmickObj	= null;

				if (aryPiece[(int)vec2.y][xCount].nPieceType == 2)
				{
					destGimmickObj = setDestroyObstacle(aryPiece[(int)vec2.y][xCount]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}

					break;
				}
				destPeaceObj = setDestroyPeace(aryPiece[(int)vec2.y][xCount]);

				if (destPeaceObj != null)
				{
					aryDestroyPeace.Add(destPeaceObj);
				}
				else
				{
					destGimmickObj = setDestroyObstacle(aryPiece[(int)vec2.y][xCount]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
				}
			}
		}

		// 左の確認
		for (int xCount = (int)vec2.x - 1; xCount >= 0; xCount--)
		{
			if (aryPiece[(int)vec2.y][xCount].nSelectPeaceType != 2
				&& aryPiece[(int)vec2.y][xCount].nSelectPeaceType != 3)
			{
				PeaceObj destPeaceObj	= null;
				PeaceObj destGimmickObj	= null;

				if (aryPiece[(int)vec2.y][xCount].nPieceType == 2)
				{
					destGimmickObj = setDestroyObstacle(aryPiece[(int)vec2.y][xCount]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}

					break;
				}

				destPeaceObj = setDestroyPeace(aryPiece[(int)vec2.y][xCount]);

				if (destPeaceObj != null)
				{
					aryDestroyPeace.Add(destPeaceObj);
				}
				else
				{
					destGimmickObj = setDestroyObstacle(aryPiece[(int)vec2.y][xCount]);
					if (destGimmickObj != null)
					{
						aryDestroyGimmickPeace.Add(destGimmickObj);
					}
				}
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);

		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		if (bSet)
		{
			aryDestroyPeace.Add(aryPiece[(int)vec2.y][(int)vec2.x]);
			setDestroyEff(retAryDestroy, 1, aryPiece[(int)vec2.y][(int)vec2.x], nDestroyNum);
		}

		return retAryDestroy;
	}

	// 周りの破壊
	protected void destroyAround(Vector2 vec2, int nDestroyNum = 0)
	{
		destroyAround(vec2, true, nDestroyNum);
	}

	/// <summary>
	/// Hits the 3x3 block around vec2, clipped to the board, including the centre cell unless it is
	/// already marked 2 or 3. Unlike the line scans, type 2 cells stop nothing here. With bSet the
	/// effect starts with the timer PieceEffectSpread.START_DEL_COUNT.
	/// </summary>
	protected List<List<PeaceObj>> destroyAround(Vector2 vec2, bool bSet, int nDestroyNum = 0)
	{
		// The Width pair bounds the rows (y) and the Height pair bounds the columns (x). Example:
		// on 9 rows with y = 8, the test 8 > 9 fails and the end row is clipped to 8. With y = 1,
		// the test 0 < 0 fails and the start row is 0.
		int nDestroyWidthEnd;
		if ((aryPiece.Count - 1) > ((int)vec2.y + 1))
		{
			nDestroyWidthEnd = (int)vec2.y + 1;
		}
		else
		{
			nDestroyWidthEnd = aryPiece.Count -1;
		}

		int nDestroyWidthStart;
		if (0 < ((int)vec2.y - 1))
		{
			nDestroyWidthStart = (int)vec2.y - 1;
		}
		else
		{
			nDestroyWidthStart = 0;
		}

		int nDestroyHeightEnd;
		if ((aryPiece[0].Count - 1) > ((int)vec2.x + 1))
		{
			nDestroyHeightEnd = (int)vec2.x + 1;
		}
		else
		{
			nDestroyHeightEnd = aryPiece[0].Count -1;
		}

		int nDestroyHeightStart;
		if (0 < ((int)vec2.x - 1))
		{
			nDestroyHeightStart = (int)vec2.x - 1;
		}
		else
		{
			nDestroyHeightStart = 0;
		}

		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();
		
		// 上下右左の確認
		for (int yCount = nDestroyWidthStart; yCount <= nDestroyWidthEnd; yCount++)
		{
			for (int xCount = nDestroyHeightStart; xCount <= nDestroyHeightEnd; xCount++)
			{
				if (aryPiece[yCount][xCount].nSelectPeaceType != 2
					&& aryPiece[yCount][xCount].nSelectPeaceType != 3)
				{
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					destPeaceObj = setDestroyPeace(aryPiece[yCount][xCount]);
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[yCount][xCount]);

						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);
		
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		if (bSet)
		{
			aryDestroyPeace.Add(aryPiece[(int)vec2.y][(int)vec2.x]);
			setDestroyEff(retAryDestroy, 16, aryPiece[(int)vec2.y][(int)vec2.x], nDestroyNum, PieceEffectSpread.START_DEL_COUNT);
		}

		return retAryDestroy;
	}

	// 周りの二つを破壊
	protected void destroyAroundDouble(Vector2 vec2, int nDestroyNum = 0)
	{
		// Same as destroyAround for a 5x5 block, and the effect is always queued. The tests
		// compare y + 1 and y - 1, which still keeps y + 2 and y - 2 inside the board. On 9 rows,
		// y = 6 passes 8 > 7 and reaches row 8; y = 7 fails 8 > 8 and is clipped to row 8.
		int nDestroyWidthEnd;
		if ((aryPiece.Count - 1) > ((int)vec2.y + 1))
		{
			nDestroyWidthEnd = (int)vec2.y + 2;
		}
		else
		{
			nDestroyWidthEnd = aryPiece.Count -1;
		}

		int nDestroyWidthStart;
		if (0 < ((int)vec2.y - 1))
		{
			nDestroyWidthStart = (int)vec2.y - 2;
		}
		else
		{
			nDestroyWidthStart = 0;
		}

		int nDestroyHeightEnd;
		if ((aryPiece[0].Count - 1) > ((int)vec2.x + 1))
		{
			nDestroyHeightEnd = (int)vec2.x + 2;
		}
		else
		{
			nDestroyHeightEnd = aryPiece[0].Count -1;
		}

		int nDestroyHeightStart;
		if (0 < ((int)vec2.x - 1))
		{
			nDestroyHeightStart = (int)vec2.x - 2;
		}
		else
		{
			nDestroyHeightStart = 0;
		}

		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();
		
		// 上下右左の確認
		for (int yCount = nDestroyWidthStart; yCount <= nDestroyWidthEnd; yCount++)
		{
			for (int xCount = nDestroyHeightStart; xCount <= nDestroyHeightEnd; xCount++)
			{
				if (aryPiece[yCount][xCount].nSelectPeaceType != 2
					&& aryPiece[yCount][xCount].nSelectPeaceType != 3)
				{
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					destPeaceObj = setDestroyPeace(aryPiece[yCount][xCount]);
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[yCount][xCount]);

						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);

		// The centre is added after checChaink so it is not expanded again as a special.
		aryDestroyPeace.Add(aryPiece[(int)vec2.y][(int)vec2.x]);
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		setDestroyEff(retAryDestroy, PlayWindowDeclaration.SPECIAL_WHITE_DOUBLE, aryPiece[(int)vec2.y][(int)vec2.x], nDestroyNum, PieceEffectSpread.START_DEL_COUNT);
	}

	// 全種類の破壊
	protected void destroyTypePeace(PeaceObj pObj, int peaceTypeNum, int nDestroyNum = 0)
	{
		destroyTypePeace(pObj, peaceTypeNum, true, nDestroyNum);
	}

	/// <summary>
	/// Hits every unmarked type 1 piece on the board whose nPieceTypeNum equals peaceTypeNum,
	/// damaging the gimmicks next to each one first through checkAroundPieace. obj is added only
	/// with bSet, after the chain check, and gets an effect of type 64.
	/// </summary>
	protected List<List<PeaceObj>> destroyTypePeace(PeaceObj obj, int peaceTypeNum, bool bSet, int nDestroyNum = 0)
	{
		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();
		
		for (int yCount = 0; yCount < aryPiece.Count; yCount++)
		{
			for (int xCount = 0; xCount < aryPiece[yCount].Count; xCount++)
			{
				if (aryPiece[yCount][xCount].nPieceType == 1
					&& aryPiece[yCount][xCount].nPieceTypeNum == peaceTypeNum
					&& aryPiece[yCount][xCount].nSelectPeaceType != 2
					&& aryPiece[yCount][xCount].nSelectPeaceType != 3)
				{
					aryDestroyGimmickPeace.AddRange(checkAroundPieace(aryPiece[yCount][xCount].vec2Peace));

					PeaceObj destPeaceObj = null;
					PeaceObj destGimmickObj = null;

					destPeaceObj = setDestroyPeace(aryPiece[yCount][xCount]);
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[yCount][xCount]);

						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);
		
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		if (bSet)
		{
			aryDestroyPeace.Add(obj);
			setDestroyEff(retAryDestroy, 64, obj, nDestroyNum);
		}

		return retAryDestroy;
	}


	// 全種類の破壊
	protected void destroyAllPeace(PeaceObj obj, int nDestroyNum = 0)
	{
		// Hits every unmarked type 1 piece of any colour, damaging neighbouring gimmicks first,
		// and always queues the effect on obj. It does not call checChaink, so special pieces in
		// this list are not expanded into their own effects.
		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();
		
		for (int yCount = 0; yCount < aryPiece.Count; yCount++)
		{
			for (int xCount = 0; xCount < aryPiece[yCount].Count; xCount++)
			{
				if (aryPiece[yCount][xCount].nPieceType == 1
					&& aryPiece[yCount][xCount].nSelectPeaceType != 2
					&& aryPiece[yCount][xCount].nSelectPeaceType != 3)
				{
					PeaceObj destPeaceObj = null;
					PeaceObj destGimmickObj = null;

					aryDestroyGimmickPeace.AddRange(checkAroundPieace(aryPiece[yCount][xCount].vec2Peace));
					
					destPeaceObj = setDestroyPeace(aryPiece[yCount][xCount]);
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[yCount][xCount]);

						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
		}

		aryDestroyPeace.Add(obj);
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		setDestroyEff(retAryDestroy, PlayWindowDeclaration.SPECIAL_RAINBOW_DOUBLE, obj, nDestroyNum);
	}

	// 斜め
	protected void destroyDiagonal(Vector2 vec2, int nDestroyNum = 0)
	{
		// Walks the four diagonals out from vec2 and then queues the effect on the centre piece.
		// It uses the line scans' rules: cells marked 2 or 3 are passed over, and an unmarked type
		// 2 cell takes the hit and ends that diagonal.
		List<List<PeaceObj>> retAryDestroy = new List<List<PeaceObj>>();

		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();
		
		// 右下の確認
		int nXMax = (int)vec2.x;
		int nYMax = (int)vec2.y;
		
		while (true)
		{
			// Both coordinates move on each step, so from (2,2) this loop visits (3,3), (4,4) and
			// so on until either index leaves the board.
			nXMax += 1;
			nYMax += 1;
			if ((nXMax < aryPiece[0].Count) && nYMax < aryPiece.Count)
			{
				if (aryPiece[nYMax][nXMax].nSelectPeaceType != 2
					&& aryPiece[nYMax][nXMax].nSelectPeaceType != 3)
				{
					// ピースが取得
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					if (aryPiece[nYMax][nXMax].nPieceType == 2)
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
						break;
					}
					
					destPeaceObj = setDestroyPeace(aryPiece[nYMax][nXMax]);
					
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
			else
			{
				break;
			}
		}

		// 左上の確認
		nXMax = (int)vec2.x;
		nYMax = (int)vec2.y;

		while (true)
		{
			nXMax -= 1;
			nYMax -= 1;
			if (nXMax >= 0 && nYMax >= 0)
			{
				if (aryPiece[nYMax][nXMax].nSelectPeaceType != 2
					&& aryPiece[nYMax][nXMax].nSelectPeaceType != 3)
				{
					// ピースが取得
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					if (aryPiece[nYMax][nXMax].nPieceType == 2)
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
						break;
					}

					destPeaceObj = setDestroyPeace(aryPiece[nYMax][nXMax]);
					
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
			else
			{
				break;
			}
		}

		// 右上の確認
		nXMax = (int)vec2.x;
		nYMax = (int)vec2.y;

		while (true)
		{
			nXMax += 1;
			nYMax -= 1;
			if ((nXMax < aryPiece[0].Count) && nYMax >= 0)
			{
				if (aryPiece[nYMax][nXMax].nSelectPeaceType != 2
					&& aryPiece[nYMax][nXMax].nSelectPeaceType != 3)
				{
					// ピースが取得
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					if (aryPiece[nYMax][nXMax].nPieceType == 2)
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
						break;
					}

					destPeaceObj = setDestroyPeace(aryPiece[nYMax][nXMax]);
					
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
			else
			{
				break;
			}
		}

		// 左したの確認
		nXMax = (int)vec2.x;
		nYMax = (int)vec2.y;

		while (true)
		{
			nXMax -= 1;
			nYMax += 1;
			if (nXMax >= 0 && nYMax < aryPiece.Count)
			{
				if (aryPiece[nYMax][nXMax].nSelectPeaceType != 2
					&& aryPiece[nYMax][nXMax].nSelectPeaceType != 3)
				{
					// ピースが取得
					PeaceObj destPeaceObj	= null;
					PeaceObj destGimmickObj	= null;

					if (aryPiece[nYMax][nXMax].nPieceType == 2)
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
						break;
					}

					destPeaceObj = setDestroyPeace(aryPiece[nYMax][nXMax]);
					
					if (destPeaceObj != null)
					{
						aryDestroyPeace.Add(destPeaceObj);
					}
					else
					{
						destGimmickObj = setDestroyObstacle(aryPiece[nYMax][nXMax]);
						if (destGimmickObj != null)
						{
							aryDestroyGimmickPeace.Add(destGimmickObj);
						}
					}
				}
			}
			else
			{
				break;
			}
		}

		// 連鎖の確認
		checChaink(aryDestroyPeace, nDestroyNum);

		aryDestroyPeace.Add(aryPiece[(int)vec2.y][(int)vec2.x]);
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		setDestroyEff(retAryDestroy, PlayWindowDeclaration.SPECIAL_RED_BLUE, aryPiece[(int)vec2.y][(int)vec2.x], nDestroyNum);
	}


	// 破壊の確認
	protected bool checkSpecialDestroy(PeaceObj obj, int nDestroyNum = 0)
	{
		// Expands a special piece by its rarity: 4 clears its column, 1 its row, 16 the 3x3 block
		// and 64 every piece of its colour, each registered at depth nDestroyNum. It returns true
		// for any rarity above 0, even one that matches no branch, and false otherwise; callers
		// use this to tell plain pieces from specials.
		bool bRet = true;
		if (obj.nPieceRarity > 0)
		{
			Vector2 vec2 = obj.vec2Peace;

			if (obj.nPieceRarity == 4)
			{
				destroyHeigth(vec2, nDestroyNum);
			}
			else if (obj.nPieceRarity == 1)
			{
				destroyWidth(vec2, nDestroyNum);
			}
			else if (obj.nPieceRarity == 16)
			{
				destroyAround(vec2, nDestroyNum);
			}
			else if (obj.nPieceRarity == 64)
			{
				destroyTypePeace(obj, obj.nPieceTypeNum, nDestroyNum);
			}
		}
		else
		{
			bRet = false;
		}

		return bRet;
	}

	// 消す準備
	protected void checkDestroyScale()
	{
		// Builds the destruction for an ordinary selection. Selected type 1 specials expand at
		// depth 0 and stay out of the plain list, while the other type 1 pieces go into it. Every
		// type 1 piece is marked destroyed and damages its neighbours, and type 6 entries go
		// straight into the gimmick list. The plain effect is queued with rarity 0 and no centre,
		// and setDestroyScalePeace then shows the marks.
		removeDestroyEff();

		List<List<PeaceObj>> retAryDestroy		= new List<List<PeaceObj>>();
		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();

		for (int selCount = 0; selCount < lSelectPeace.Count; selCount++)
		{
			if (lSelectPeace[selCount].nPieceType == 1)
			{
				Vector2 vec2 = lSelectPeace[selCount].vec2Peace;

				// 変身のを抜く、消すのから
				if (!checkSpecialDestroy(lSelectPeace[selCount]))
				{
					aryDestroyPeace.Add(lSelectPeace[selCount]);
				}

				// 消すリストを作る
				lSelectPeace[selCount].nDestroyPeace = 1;

				aryDestroyGimmickPeace.AddRange(checkAroundPieace(vec2));
			}
			else if (lSelectPeace[selCount].nPieceType == 6)
			{
				lSelectPeace[selCount].nDestroyPeace = 1;
				aryDestroyGimmickPeace.Add(lSelectPeace[selCount]);
			}
		}

		// 消すとギミックの設定
		retAryDestroy.Add(aryDestroyPeace);
		// Because the selected specials were registered first, the base effect lands after them in
		// the depth 0 slot.
		retAryDestroy.Add(aryDestroyGimmickPeace);

		// 破壊の場所を入れる
		setDestroyEff(retAryDestroy, 0, null, 0);

		// 破壊する場所を表示
		setDestroyScalePeace();
	}

	// アイテム特殊のセット
	protected void playItemSpecial(PeaceObj obj)
	{
		// 特殊エフェクトのリセット
		removeDestroyEff();

		// 消すリストを作る
		obj.nDestroyPeace = 1;

		// 変身のを抜く、消すのから
		obj.nSelectPeaceType = 2;

		// obj is marked destroyed and set to 2 first so the scans pass over it; destroyAround
		// would otherwise process the centre cell a second time. A non-special obj queues no
		// effect here.
		checkSpecialDestroy(obj);
	}

	// 特殊破壊演出のセット
	protected void setDestroyScalePeace()
	{
		// 土台の破壊スケールを設定（チェスボード、コンクリート）
		for (int i = 0; i < aryDestroyFramePeace.Count; i++)
		{
			// Shows every cell marked so far. aryDestroyFramePeace holds type 1 pieces from
			// setDestroyPeace, and aryDestroyPeace holds the gimmicks from setDestroyObstacle and
			// checkAroundPieace.
			aryDestroyFramePeace[i].setScopeDestroy();
		}

		// ピースの破壊スケールを設定
		for (int i = 0; i < aryDestroyPeace.Count; i++)
		{
			aryDestroyPeace[i].setScopeDestroy();
		}
	}

	// 破壊演出のリセット（演出が終わってから）
	protected void resetDestroyScale()
	{
		// 土台の破壊スケールを設定
		for (int i = 0; i < aryDestroyFramePeace.Count; i++)
		{
			// Reverses the marks once the effect has run. A frame piece at 3 was selected before
			// the hit and goes back to 1; everything else goes back to 0. Both lists are emptied,
			// and cup damage counts are not touched.
			aryDestroyFramePeace[i].nDestroyPeace = 0;

			if (aryDestroyFramePeace[i].nSelectPeaceType == 3)
			{
				aryDestroyFramePeace[i].nSelectPeaceType = 1;
			}
			else
			{
				aryDestroyFramePeace[i].nSelectPeaceType = 0;
			}
			aryDestroyFramePeace[i].delScopeDestroy();
		}
		aryDestroyFramePeace.Clear();

		// ピースの破壊スケールを設定
		for (int i = 0; i < aryDestroyPeace.Count; i++)
		{
			aryDestroyPeace[i].nDestroyPeace = 0;
			aryDestroyPeace[i].nSelectPeaceType = 0;
			aryDestroyPeace[i].delScopeDestroy();
		}
		aryDestroyPeace.Clear();
	}

	// 破壊演出の削除（破壊のに）
	protected void delDestroyScale()
	{

		// Removes the display and empties both lists, but unlike resetDestroyScale it leaves
		// nDestroyPeace and nSelectPeaceType as they are.
		for (int i = 0; i < aryDestroyFramePeace.Count; i++)
		{
			aryDestroyFramePeace[i].delScopeDestroy();
		}

		// ピースの破壊スケールを設定
		for (int i = 0; i < aryDestroyPeace.Count; i++)
		{
			aryDestroyPeace[i].delScopeDestroy();
		}

		aryDestroyFramePeace.Clear();
		aryDestroyPeace.Clear();
	}

	// 破壊演出に関する初期化
	protected void initDestroyScale()
	{
		// Empties both lists without touching the pieces in them.
		aryDestroyFramePeace.Clear();
		aryDestroyPeace.Clear();
	}

	// 特殊同士の破壊
	protected void checkDestroyScaleSpecial()
	{
		// Resolves a move made with two special pieces. Only lSelectPeace[0] goes into the plain
		// list of the base effect. Every selected piece is marked destroyed and damages its
		// neighbours, and the colour of a selected rarity 64 piece is kept. The combined effect is
		// centred on lSelectPeace[1], so at least two pieces must be selected.
		removeDestroyEff();

		List<List<PeaceObj>> retAryDestroy		= new List<List<PeaceObj>>();
		List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
		List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();

		aryDestroyPeace.Add(lSelectPeace[0]);

		// This local hides the nPieceTypeNum member that startChangeColor uses. It stays 0 unless
		// a rarity 64 piece is selected, and only the rainbow branches read it.
		int nPieceTypeNum = 0;

		// 消すピースの登録
		for (int selCount = 0; selCount < lSelectPeace.Count; selCount++)
		{
			// 消すリストを作る
			lSelectPeace[selCount].nDestroyPeace = 1;
			aryDestroyGimmickPeace.AddRange(checkAroundPieace(lSelectPeace[selCount].vec2Peace));

			if (lSelectPeace[selCount].nPieceRarity == 64)
			{
				nPieceTypeNum = lSelectPeace[selCount].nPieceTypeNum;
			}
		}

		// 消すとギミックの設定
		retAryDestroy.Add(aryDestroyPeace);
		retAryDestroy.Add(aryDestroyGimmickPeace);

		// 破壊の場所を入れる
		setDestroyEff(retAryDestroy, 0, null, 0);

		// Rarities 1, 4, 16 and 64 give a different sum for each unordered pair, so the sum
		// identifies the combination: 1 + 4 = 5, 4 + 16 = 20, 16 + 64 = 80, 64 + 64 = 128.
		int nRarityType = lSelectPeace[0].nPieceRarity + lSelectPeace[1].nPieceRarity;

		if (nRarityType == PlayWindowDeclaration.SPECIAL_BLUE_DOUBLE
			|| nRarityType == PlayWindowDeclaration.SPECIAL_RED_DOUBLE)
		{
			DebugUtil.Log("青ダブル、赤ダブル" + lSelectPeace[1].vec2Peace);
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesWidth	= null;

			// With bSet false neither scan queues its own effect. Both still run checChaink, so
			// specials they reach are queued at depth 1.
			aryDesHeigth = destroyHeigth(lSelectPeace[1].vec2Peace, false);
			aryDesWidth = destroyWidth(lSelectPeace[1].vec2Peace, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesWidth[0]);
			aryDesHeigth[1].AddRange(aryDesWidth[1]);
			// The centre is added once, after both lists are merged, and the merged pair is queued
			// as a single effect.
			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0);
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_WHITE_DOUBLE)
		{
			DebugUtil.Log("白ダブル");
			// destroyAroundDouble queues its own effect at depth 0, so nothing is merged in this
			// branch.
			destroyAroundDouble(lSelectPeace[1].vec2Peace);

			// 分析数値を加える
			aryMissionSpecial[5]++;
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_RAINBOW_DOUBLE)
		{
			DebugUtil.Log("虹ダブル");
			destroyAllPeace(lSelectPeace[1]);

			// 分析数値を加える
			aryMissionSpecial[6]++;
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_RED_BLUE)
		{
			DebugUtil.Log("赤青");
			destroyDiagonal(lSelectPeace[1].vec2Peace);

			// 分析数値を加える
			aryMissionSpecial[4]++;
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_RED_WHITE)
		{
			DebugUtil.Log("赤白");
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesAround	= null;

			// aryDesHeigth holds the destroyWidth result in this branch, and it is merged with the
			// 3x3 block around lSelectPeace[1].
			aryDesHeigth = destroyWidth(lSelectPeace[1].vec2Peace, false);
			aryDesAround = destroyAround(lSelectPeace[1].vec2Peace, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesAround[0]);
			aryDesHeigth[1].AddRange(aryDesAround[1]);

			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0, PieceEffectSpread.START_DEL_COUNT);
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_BLUE_WHITE)
		{
			DebugUtil.Log("青白");
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesAround	= null;

			aryDesHeigth = destroyHeigth(lSelectPeace[1].vec2Peace, false);
			aryDesAround = destroyAround(lSelectPeace[1].vec2Peace, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesAround[0]);
			aryDesHeigth[1].AddRange(aryDesAround[1]);

			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0, PieceEffectSpread.START_DEL_COUNT);
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_RED_RAINBOW)
		{
			DebugUtil.Log("赤虹");
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesPeaceType= null;

			aryDesHeigth = destroyWidth(lSelectPeace[1].vec2Peace, false);
			// With bSet false destroyTypePeace does not add lSelectPeace[1] to its list, so it is
			// added only once below.
			aryDesPeaceType = destroyTypePeace(lSelectPeace[1], nPieceTypeNum, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesPeaceType[0]);
			aryDesHeigth[1].AddRange(aryDesPeaceType[1]);

			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0);
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_BLUE_RAINBOW)
		{
			DebugUtil.Log("青虹");
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesPeaceType= null;

			aryDesHeigth = destroyHeigth(lSelectPeace[1].vec2Peace, false);
			aryDesPeaceType = destroyTypePeace(lSelectPeace[1], nPieceTypeNum, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesPeaceType[0]);
			aryDesHeigth[1].AddRange(aryDesPeaceType[1]);

			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0);
		}
		else if (nRarityType == PlayWindowDeclaration.SPECIAL_WHITE_RAINBOW)
		{
			DebugUtil.Log("白虹");
			List<List<PeaceObj>> aryDesHeigth	= null;
			List<List<PeaceObj>> aryDesPeaceType= null;

			aryDesHeigth = destroyAround(lSelectPeace[1].vec2Peace, false);
			aryDesPeaceType = destroyTypePeace(lSelectPeace[1], nPieceTypeNum, false);

			// リストの統合
			aryDesHeigth[0].AddRange(aryDesPeaceType[0]);
			aryDesHeigth[1].AddRange(aryDesPeaceType[1]);

			aryDesHeigth[0].Add(lSelectPeace[1]);

			setDestroyEff(aryDesHeigth, nRarityType, lSelectPeace[1], 0, PieceEffectSpread.START_DEL_COUNT);
		}

		// 破壊する場所を設定
		setDestroyScalePeace();
	}

	// 周りのブロックの取得
	protected List<PeaceObj> checkAroundPieace(Vector2 vec2)
	{
		// 上下右左のブロックを探す
		List<PeaceObj> retAroundPeace = new List<PeaceObj>();
		// Damages the gimmicks directly above, below, left and right of vec2 and returns the ones
		// it hit; plain pieces are ignored. The board bounds come from PuzzleData.PIECE_HEIGH_NUM
		// and PIECE_WIDTH_NUM rather than aryPiece, and null cells are skipped.
		List<PeaceObj> retDestroyPeace = new List<PeaceObj>();

		// 上
		if (vec2.y > 0)
		{
			retAroundPeace.Add(aryPiece[(int)(vec2.y - 1)][(int)vec2.x]);
		}
		// 下
		if (vec2.y < PuzzleData.PIECE_HEIGH_NUM - 1)
		{
			retAroundPeace.Add(aryPiece[(int)(vec2.y + 1)][(int)vec2.x]);
		}
		// 左
		if (vec2.x > 0)
		{
			retAroundPeace.Add(aryPiece[(int)vec2.y][(int)(vec2.x - 1)]);
		}
		// 右
		if (vec2.x < PuzzleData.PIECE_WIDTH_NUM - 1)
		{
			retAroundPeace.Add(aryPiece[(int)vec2.y][(int)(vec2.x + 1)]);
		}

		for (int i = 0; i < retAroundPeace.Count; i++)
		{
			if (retAroundPeace[i] != null)
			{
				// Types 2 and 5 are hit once; ones already marked destroyed are left out.
				if (retAroundPeace[i].nPieceType == 2 || retAroundPeace[i].nPieceType == 5)
				{
					if (retAroundPeace[i].nDestroyPeace == 0)
					{
						retAroundPeace[i].nDestroyPeace = 1;
						retAroundPeace[i].nSelectPeaceType = 2;
						aryDestroyPeace.Add(retAroundPeace[i]);
						retDestroyPeace.Add(retAroundPeace[i]);
					}
				}
				else if (retAroundPeace[i].nPieceType == 3)
				{
					if (retAroundPeace[i].nDestroyPeace == 0)
					{
						PeaceObjDeclaration.CoffeeCup cupParam = 
							retAroundPeace[i].getGimmickParam() as PeaceObjDeclaration.CoffeeCup;

						// Only cups not yet hit by a neighbour in this pass (type 0 or 2) take
						// damage. The type then becomes 1 or 3, so a second selected piece next to
						// the same cup does not hit it again.
						if (retAroundPeace[i].nSelectPeaceType == 0
							|| retAroundPeace[i].nSelectPeaceType == 2)
						{
							// The count is set rather than added, so a neighbour hit counts as
							// one; a cup with nStrength 1 is destroyed at once.
							cupParam.nDamageCount = 1;
							retAroundPeace[i].nSelectPeaceType += 1;
							aryDestroyPeace.Add(retAroundPeace[i]);
							retDestroyPeace.Add(retAroundPeace[i]);

							if (cupParam.nDamageCount >= cupParam.nStrength)
							{
								retAroundPeace[i].nDestroyPeace = 1;
							}
						}
					}
				}
				else if (retAroundPeace[i].nPieceType == 4)
				{
					// Type 4 cells are listed on every call, even when their big obstacle slot is
					// empty, and each call damages an existing obstacle again.
					aryDestroyPeace.Add(retAroundPeace[i]);
					if (aryBigObstacle[retAroundPeace[i].nBigObstacleNum] != null)
					{
						aryBigObstacle[retAroundPeace[i].nBigObstacleNum].setDamage();
					}
					retDestroyPeace.Add(retAroundPeace[i]);
				}
			}
		}

		return retDestroyPeace;
	}
	
	/// <summary>
	/// Clears the row and the column through obj and queues them as one effect at depth 0 with the
	/// SPECIAL_BLUE_DOUBLE type, then calls checkDestBigObstacle. arySpecialEff is not cleared
	/// here, so the effect joins whatever is already queued.
	/// </summary>
	protected void startCrossFire(PeaceObj obj)
	{
		List<List<PeaceObj>> aryDesHeigth	= null;
		List<List<PeaceObj>> aryDesWidth	= null;

		aryDesHeigth = destroyHeigth(obj.vec2Peace, false);
		aryDesWidth = destroyWidth(obj.vec2Peace, false);

		// リストの統合
		aryDesHeigth[0].AddRange(aryDesWidth[0]);
		aryDesHeigth[1].AddRange(aryDesWidth[1]);
		aryDesHeigth[0].Add(obj);

		setDestroyEff(aryDesHeigth, PlayWindowDeclaration.SPECIAL_BLUE_DOUBLE, obj, 0);

		// ビックギミック確認
		checkDestBigObstacle();
	}

	/// <summary>
	/// Destroys the single piece obj. It is marked first so the scans pass over it, then expanded
	/// if it is special. Otherwise a rarity 0 effect is queued with obj alone and the gimmicks next
	/// to it. checkDestBigObstacle runs in both cases.
	/// </summary>
	protected void startThunder(PeaceObj obj)
	{
		// 消すフラグを立てる
		obj.nDestroyPeace = 1;
		obj.nSelectPeaceType = 2;

		// 特殊エフェクトのリセット
		removeDestroyEff();

		// スペシャルかどうかを確認
		if (!checkSpecialDestroy(obj))
		{
			List<List<PeaceObj>> retAryDestroy		= new List<List<PeaceObj>>();
			List<PeaceObj> aryDestroyPeace			= new List<PeaceObj>();
			List<PeaceObj> aryDestroyGimmickPeace	= new List<PeaceObj>();

			aryDestroyGimmickPeace = checkAroundPieace(obj.vec2Peace);
			
			// リストの統合
			aryDestroyPeace.Add(obj);
			retAryDestroy.Add(aryDestroyPeace);
			retAryDestroy.Add(aryDestroyGimmickPeace);

			setDestroyEff(retAryDestroy, 0, obj, 0);
		}

		// ビックギミック確認
		checkDestBigObstacle();
	}

	// 虹の色変え開始
	protected void startChangeColor(PeaceObj obj)
	{
		// 変更するかのフラグ
		obj.nPiaceChange = 0;

		// 変更するピースの取得
		List<PeaceObj>  aryChangePeace = getColorPiece(obj.nPieceTypeNum);

		// 置き換えるピースの取得
		int nChangeColor = Random.Range(0, nPieceTypeNum);
		// Random.Range with int arguments leaves out the upper bound, so the roll is 0 to
		// nPieceTypeNum - 1. A roll equal to obj's own colour moves up one, or down one when it is
		// the last colour. Example: with 5 colours and obj colour 4, a roll of 4 becomes 3; with
		// obj colour 2, a roll of 2 becomes 3.
		if (obj.nPieceTypeNum == nChangeColor)
		{
			if (nChangeColor < nPieceTypeNum - 1)
			{
				nChangeColor++;
			}
			else
			{
				nChangeColor--;
			}
		}

		// ピースの書き換え
		for (int i = 0; i < aryChangePeace.Count; i++)
		{
			// Every piece in the list getColorPiece returned for obj's colour gets the same new
			// colour.
			aryChangePeace[i].changePeaceColor(nChangeColor);
		}
	}
}
