/*
 * Holds a board square's placement and its two layered hazards. The first is a mat base that steps
 * down from 3 to 2 and then from 2 to 1. The second is a frozen overlay that clears in a single
 * hit. Each hazard fades out through a 0.5-second alpha tween, whose oneShot callback hides the
 * sprite once it is transparent.
 */
using UnityEngine;

public class SquareObj : SquareObjDeclaration
{

	//=========================================================================
	/**
     * 更新処理
     */
	public void updatePeace ()
	{}

	//=========================================================================
	/**
     * ポジション
     */
	public void setPosition ()
	{
		setPosition (vec2Peace);
	}

	//=========================================================================
	/**
     * ポジション
     */
	public void setPosition (Vector2 position)
	{
		// The cell is stored first so the parameterless overload can reapply it. Unlike
		// PeaceObjParts, this sets the world position, using the same cell-centre formula.
		vec2Peace = position;
		if (obj != null) {
			obj.transform.position = new Vector3 ((float)PuzzleData.PIESE_SIZE / 2 + PuzzleData.BLANK_WIDTH_LEFT + (PuzzleData.PIESE_SIZE * vec2Peace.x),
			                                      PuzzleData.PIECE_ALL_HEIGH - ((float)PuzzleData.PIESE_SIZE / 2f) + PuzzleData.BLANK_HEIGH_ANDER - (PuzzleData.PIESE_SIZE * vec2Peace.y), 0);
		}
	}

	//=========================================================================
	/**
	* マットブロック破壊
	*/
	public bool destroyMat ()
	{
		bool bRet = false;
		// Base 3 drops to 2 with a sprite swap, and base 2 drops to 1 and fades the mat out. Any
		// other base is left untouched and returns false.
		if (nSquareBase == 2) {
			bRet = true;
			nSquareBase = 1;
			setMatTween ();
		} else if (nSquareBase == 3) {
			bRet = true;
			nSquareBase = 2;
			uiSprSquareBaseGimmick.spriteName = SQUARE_GMMICK_BASE + PeaceObjDeclaration.ANDER_BAR + nSquareBase.ToString ();
		}
		
		return bRet;
	}



	//=========================================================================
	/**
	* MATブロック破壊演出
	*/
	public void setMatTween ()
	{
		if (uiSprSquareBaseGimmick != null) {
			TweenAlpha tween = TweenAlpha.Begin (uiSprSquareBaseGimmick.gameObject, 0.5f, 0f);
			eventDel = EventDelegate.Set (tween.onFinished, collBackMatTween);
			eventDel.oneShot = true;
		}
	}
		
	//=========================================================================
	/**
	* MATブロック破壊演出終了
	*/
	private void collBackMatTween ()
	{
		uiSprSquareBaseGimmick.gameObject.SetActive(false);
	}



	//=========================================================================
	/**
	* フローズン破壊
	*/
	public void destroyFrozen ()
	{
		// Only state 4 thaws: it becomes 0, and bPass and bMove are set true while the overlay
		// fades.
		if (nSquareState == 4) {
			nSquareState = 0;
			setFrozenTween ();
			bPass = true;
			bMove = true;
		}
	}
	
	//=========================================================================
	/**
	* フローズン演出
	*/
	public void setFrozenTween ()
	{
		if (uiSprSquareAppendGimmick != null) {
			TweenAlpha tween = TweenAlpha.Begin (uiSprSquareAppendGimmick.gameObject, 0.5f, 0f);
			eventDel = EventDelegate.Set (tween.onFinished, collBackFrozenTween);
			eventDel.oneShot = true;
		}
	}
	
	//=========================================================================
	/**
	* フローズン演出終了
	*/
	private void collBackFrozenTween ()
	{
		uiSprSquareAppendGimmick.gameObject.SetActive(false);
	}
}
