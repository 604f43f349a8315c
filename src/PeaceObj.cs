/*
 * Per-frame update steps for an ordinary puzzle piece, using state inherited from PeaceObjParts. A
 * piece flagged as falling (nPositionType 1, piece type 1 or 2) moves toward vec2FallEnd by a
 * fixed speed each call, then snaps onto it and clears the flag. One variant moves the world
 * position straight down; the other moves the local position, down or on a diagonal course. Other
 * steps pulse a blinking piece's brightness, report whether a piece is ready for removal, and
 * animate and then remove a rainbow line sprite.
 */
using UnityEngine;

/// <summary>
/// 普通のピースクラス
/// </summary>
public class PeaceObj : PeaceObjParts
{
	#region 初期化
	/// <summary>
	/// 初期化
	/// </summary>
	public PeaceObj()
	{
	}
	#endregion

	#region メンバ関数
	/// <summary>
	/// 更新処理
	/// </summary>
	public void updatePeace()
	{
		// Only falling pieces of type 1 or 2 move; all others stay in place on every call.
		if( nPositionType == 1 )
		{
			// Checks one step ahead so the piece never overshoots: if the next step would reach or
			// pass the end height, the piece snaps to vec2FallEnd with z set to 0.
			if( nPieceType == 1 || nPieceType == 2 )
			{
				//落下終了posより上なら
				if( obj.transform.position.y - PuzzleData.PIESE_MOVE_SPEED > vec2FallEnd.y )
				{
					//移動して
					obj.transform.position += Vector3.down * PuzzleData.PIESE_MOVE_SPEED;
				}
				//終了ypos以下なら
				else
				{
					//終了posにセット
					obj.transform.position = new Vector3( vec2FallEnd.x, vec2FallEnd.y, 0.0f );
					//落下処理を終了する
					nPositionType = 0;
				}
			}
		}
	}
	/// <summary>
	/// 更新処理（ブランクピースの変則落下版）
	/// </summary>
	public void updatePeaceBlank()
	{
		// Uses the same stepping as updatePeace but on localPosition, so vec2FallEnd is read
		// relative to the parent here.
		if( nPositionType == 1 )
		{
			if( nPieceType == 1 || nPieceType == 2 )
			{
				//移動方向 0 なら 下ろし
				if( nMoveCourse == 0 )
				{
					//基準座標(localポス)より上なら
					if( obj.transform.localPosition.y - PuzzleData.PIESE_MOVE_SPEED > vec2FallEnd.y )
					{
						//移動して
						obj.transform.localPosition += Vector3.down * PuzzleData.PIESE_MOVE_SPEED;
					}
					//基準座標(localポス)以下なら
					else
					{
						//基準座標(localポス)にセット
						obj.transform.localPosition = new Vector3( vec2FallEnd.x, vec2FallEnd.y, 0.0f );
						//落下処理を終了する
						nPositionType = 0;
					}
				}
				//移動方向 1 なら 左
				else if( nMoveCourse == 1 )
				{
					//基準座標(localポス)より右なら
					if( obj.transform.localPosition.x - PuzzleData.PIESE_MOVE_SPEED > vec2FallEnd.x )
					{
						//移動して
						obj.transform.localPosition += Vector3.left * PuzzleData.PIESE_MOVE_SPEED;
						// The left and right courses also move down on each step, but only x
						// decides when to stop; the final snap then sets y to vec2FallEnd.y.
						obj.transform.localPosition += Vector3.down * PuzzleData.PIESE_MOVE_SPEED;
					}
					//基準座標(localポス)以下なら
					else
					{
						//基準座標(localポス)にセット
						obj.transform.localPosition = new Vector3( vec2FallEnd.x, vec2FallEnd.y, 0.0f );
						//落下処理を終了する
						nPositionType = 0;
					}
				}
				//それ以外なら右
				else
				{
					//基準座標(localポス)より左なら
					if( obj.transform.localPosition.x + PuzzleData.PIESE_MOVE_SPEED < vec2FallEnd.x )
					{
						//移動して
						obj.transform.localPosition += Vector3.right * PuzzleData.PIESE_MOVE_SPEED;
						obj.transform.localPosition += Vector3.down * PuzzleData.PIESE_MOVE_SPEED;
					}
					//基準座標(localポス)以上なら
					else
					{
						//基準座標(localポス)にセット
						obj.transform.localPosition = new Vector3( vec2FallEnd.x, vec2FallEnd.y, 0.0f );
						//落下処理を終了する
						nPositionType = 0;
					}
				}
			}
		}
	}
	/// <summary>
	/// 点滅ピースの更新
	/// </summary>
	public void updateBlinkPeace()
	{
		//明度が低かったら明度を上げる処理
		if( col < 0.5f )
		{
			// Brightness runs as a triangle wave between about 0.5 and 1.0 and reverses at either
			// bound; at 0.04 per call, each half swing takes roughly 13 calls.
			direction = 1;
		}
		//上がってたら下げる処理
		else if( col >= 1.0f )
		{
			direction = -1;
		}
		//色のセット
		col += 0.04f * direction;
		// Only the RGB channels change; alpha stays at 1.
		uiSprPiece.color = new Color( col, col, col, 1.0f );
	}

    /// <summary>
    /// ピースの消し縮みチェック
    /// </summary>
    public bool updateDestroyPeace()
	{
		// A frozen piece returns true; otherwise the method returns bDelete while obj exists, and
		// false once obj is null.
		if( bFrozonPiece == false )
		{
			if( obj != null )
			{
				return bDelete;
			}
		}
		else
		{
			return true;
		}
        return false;

	}
	/// <summary>
	/// 虹エフェクトの更新
	/// </summary>
	public void updateRainbowEff()
	{
		//ラインが存在する時
		if( uiSprRainbowLine != null )
		{
			//エフェクトをつけるフラグがある時
			if( bEffect == true )
			{
				//塗りつぶしの状態がfalseなら
				if( uiSprRainbowLine.invert == false )
				{
					//規定値を足しても超過しないなら
					if( uiSprRainbowLine.fillAmount + 0.15f < 1 )
					{
						//規定値を足す
						uiSprRainbowLine.fillAmount += 0.15f;
					}
					//超過するなら
					else
					{
						//1(最大値)にする
						uiSprRainbowLine.fillAmount = 1.0f;
						//反転状態をtrueに
						uiSprRainbowLine.invert = true;
					}
				}
				//反転状態がtrueなら
				else
				{
					//規定値を引いても超過しないなら
					if( uiSprRainbowLine.fillAmount - 0.15f > 0 )
					{
						//規定値を引く
						uiSprRainbowLine.fillAmount -= 0.15f;
					}
					//超過するなら
					else
					{
						//0(最小値)にする
						uiSprRainbowLine.fillAmount = 0.0f;
						//L破棄
						GameObject.Destroy( uiSprRainbowLine.gameObject );
						//参照を削除
						uiSprRainbowLine = null;
					}
				}
			}
			//フラグがない時
			else
			{
				//Lを破棄
				GameObject.Destroy( uiSprRainbowLine );
				//参照削除
				uiSprRainbowLine = null;
			}
		}
		//存在しない時
		else
		{
			//エフェクトをつけるフラグを削除
			bEffect = false;
		}
	}

	#endregion
}
