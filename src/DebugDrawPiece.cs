/*
 * Draws one cell of a debug puzzle grid with NGUI sprites. A caller sets the piece and square
 * values through the properties, then calls updateDrawPiece, which redraws the piece layer, the
 * floor layer and the overlay layer in that order. Each layer finds its named child transforms and
 * picks a sprite name by switching on a stored type value. It then turns the child on or off, sets
 * its local offset and sizes the sprite according to eSize. Setting a property changes nothing on
 * screen until the next updateDrawPiece call.
 */
using UnityEngine;

/// <summary>
/// DEBUG用Piece描画クラス.
/// </summary>
public class DebugDrawPiece : MonoBehaviour {
	/// <summary>
	/// Chooses how makePixelPerfect sizes each sprite. Small forces 64 by 64 and Normal uses the
	/// sprite's own pixel size. Only Normal gets the KETTLE offset in checkPiece.
	/// </summary>
	public enum E_SIZE {
		Small,
		Normal,
	}
	
	/// <summary>
	/// Adds no members, so an instance carries only the inherited piece fields that the properties
	/// below wrap.
	/// </summary>
	public class Piece : PeaceObjDeclaration {
	}
	public class Square : SquareObjDeclaration {
	}

	private Piece  piece  = new Piece();
	private Square square = new Square();
	public E_SIZE eSize = E_SIZE.Normal;
	/// <summary>
	/// Number written to the Timer label when a TIMER piece is drawn.
	/// </summary>
	private int nTimer;
	
	/* --------------- Property Function --------------- */
	public int PieceType {
		get { return this.piece.nPieceType; }
		set { this.piece.nPieceType = value; }
	}
	
	public int PieceTypeNum {
		get { return this.piece.nPieceTypeNum; }
		set { this.piece.nPieceTypeNum = value; }
	}
	
	public int BigObstacleNum {
		get { return this.piece.nBigObstacleNum; }
		set { this.piece.nBigObstacleNum = value; }
	}
	
	/// <summary>
	/// checkPiece shows the KETTLE sprite only when this is 0, so every other position of that
	/// obstacle stays hidden.
	/// </summary>
	public int BigObstaclePos {
		get { return this.piece.nBigObstaclePosition; }
		set { this.piece.nBigObstaclePosition = value; }
	}

	public int SquareBase {
		get { return this.square.nSquareBase; }
		set { this.square.nSquareBase = value; }
	}

	public int SquareState {
		get { return this.square.nSquareState; }
		set { this.square.nSquareState = value; }
	}
	
	/// <summary>
	/// ピースと床面の描画反映
	/// </summary>
	public void updateDrawPiece () {
		// If checkPiece returns early because a child is missing, the floor and overlay steps that
		// follow still run.
		checkPiece();
		checkGimmickBottom();
		checkGimmickTop();
	}

	/// <summary>
	/// ピース反映
	/// </summary>
	private void checkPiece () {
		// The number label, its background and the timer label are hidden first, and then only
		// what the piece type needs is turned back on. This keeps an earlier draw's extras from
		// staying visible.
		Transform ptf = this.transform.Find( "PuzzleSp" );
		Transform rtf = this.transform.Find( "RndLabel" );
		Transform stf = this.transform.Find( "RndSp" );
		Transform ttf = this.transform.Find( "Timer" );
		UISprite  sp  = null;
		
		// 探せない.
		if ( null == ptf ) {
			DebugUtil.LogWarning( "not found PuzzleSp:" + this.name );
			return;
		}
		if ( null == rtf ) {
			DebugUtil.LogWarning( "not found RndLabel:" + this.name );
			return;
		}
		if ( null == stf ) {
			DebugUtil.LogWarning( "not found RndSp:" + this.name );
			return;
		}
		if ( null == ttf ) {
			DebugUtil.LogWarning( "not found Timer:" + this.name );
			return;
		}
		
		sp = ptf.GetComponent<UISprite>();
		rtf.gameObject.SetActive( false );
		stf.gameObject.SetActive( false );
		ttf.gameObject.SetActive( false );
		
		// 描く.
		switch( this.PieceType ) {
			
		// NONE.
		case (int)PeaceObjDeclaration.E_PeaceType.BLANK:
			ptf.gameObject.SetActive( false );
			break;
		
		// COLOR.
		case (int)PeaceObjDeclaration.E_PeaceType.NORMAL:
			// A PieceTypeNum of -1 hides the piece sprite and shows the RndLabel and RndSp
			// children instead. Any other value, e.g. 3, selects the sprite Ats04_Piece_3_0_0.
			if (this.PieceTypeNum != -1)
			{
				sp.spriteName = string.Format( "Ats04_Piece_{0}_0_0", this.PieceTypeNum );
				ptf.gameObject.SetActive( true );
			}
			else
			{
				ptf.gameObject.SetActive( false );
				
				rtf.gameObject.SetActive( true );
				stf.gameObject.SetActive( true );
			}
			break;
			
		// Types 2 and 3 are matched as plain numbers. A type not listed in this switch leaves the
		// piece sprite's name and visibility as they were.
		case 2:
			sp.spriteName = "Ats04_Gmk_2";
			ptf.gameObject.SetActive( true );
			break;
			
		case 3:
			sp.spriteName = "Ats04_Gmk_3_1";
			ptf.gameObject.SetActive( true );
			break;
		
		// OBSTACLE.
		case (int)PeaceObjDeclaration.E_PeaceType.KETTLE:
			if ( this.BigObstaclePos == 0 ) {
				sp.spriteName = "Ats04_Gmk_4";
				ptf.gameObject.SetActive( true );
			} else {
				ptf.gameObject.SetActive( false );
			}
			break;
		
		// CLOCK.
		case (int)PeaceObjDeclaration.E_PeaceType.JELLY:
			sp.spriteName = "Ats04_Gmk_5";
			ptf.gameObject.SetActive( true );
			break;
		
		// KITCHIN TIMER.
		case (int)PeaceObjDeclaration.E_PeaceType.TIMER:
			sp.spriteName = "Ats04_Gmk_6_1";
			ptf.gameObject.SetActive( true );
			// This is the only case that shows the Timer label again after it was hidden above.
			setTimer( this.nTimer );
			break;
		}
		
		// キッチンタイマーと障害物は大きいので、大きさ考慮する.
		switch ( this.PieceType ) {
		case (int)PeaceObjDeclaration.E_PeaceType.KETTLE:
			if ( this.eSize == E_SIZE.Normal ) {
				ptf.localPosition = new Vector3( PuzzleData.PIESE_SIZE / 2, -( PuzzleData.PIESE_SIZE / 2 ), 0 );
			}
			break;
		default:
			ptf.localPosition = Vector3.zero;
			break;
		}
		
		// Runs even when the piece sprite is hidden, so its size still follows eSize.
		this.makePixelPerfect( sp );
	}

	/// <summary>
	/// ギミック下（床）反映
	/// </summary>
	private void checkGimmickBottom () {
		// Draws the floor sprite from SquareBase. An unlisted value keeps the earlier sprite and
		// visibility, though the size is still applied.
		Transform tf  = this.transform.Find( "Square" );
		UISprite  sp  = tf.GetComponent<UISprite>();
		switch ( this.SquareBase ) {
		
		// NONE.
		case (int)SquareObjDeclaration.SquareBaseType.BLANK:
			tf.gameObject.SetActive( false );
			break;
		
		// NORMAL.
		case (int)SquareObjDeclaration.SquareBaseType.NORMAL:
			sp.spriteName = "Ats04_PBase_0";
			tf.gameObject.SetActive( true );
			break;
		
		// FROZEN.
		case (int)SquareObjDeclaration.SquareBaseType.MIST1:
			sp.spriteName = "Ats04_GmkBase_2";
			tf.gameObject.SetActive( true );
			break;
		
		case (int)SquareObjDeclaration.SquareBaseType.MIST2:
			sp.spriteName = "Ats04_GmkBase_3";
			tf.gameObject.SetActive( true );
			break;
		}
		
		this.makePixelPerfect( sp );
	}

	/// <summary>
	/// ギミック上
	/// </summary>
	private void checkGimmickTop() {
		// MakeLabel is hidden on every call and shown again only for MAKE_PEACE. PuzzleDec gets a
		// sprite for the two warp states and FROZEN, and is hidden for NORMAL and MAKE_PEACE.
		Transform mtf = this.transform.Find( "MakeLabel" );
		Transform ptf = this.transform.Find( "PuzzleDec" );
		UILabel   lbl = null;
		UISprite  sp  = null;
		
		lbl = mtf.GetComponent< UILabel >();
		lbl.gameObject.SetActive(false);
		
		sp  = ptf.GetComponent<UISprite>();
		
		// 描く.
		switch( this.SquareState ) {
			
		// NONE.
		case (int)SquareObjDeclaration.SquareType.NORMAL:
			ptf.gameObject.SetActive( false );
			break;
		
		// MAKE.
		case (int)SquareObjDeclaration.SquareType.MAKE_PEACE:
			ptf.gameObject.SetActive( false );
			lbl.gameObject.SetActive( true );
			break;
		
		// WARP_OUT.
		case (int)SquareObjDeclaration.SquareType.WARP_TOP:
			sp.spriteName = "Ats04_GmkOver_2";
			ptf.gameObject.SetActive( true );
			break;
		
		// WARP_IN.
		case (int)SquareObjDeclaration.SquareType.WARP_UNDER:
			sp.spriteName = "Ats04_GmkOver_3";
			ptf.gameObject.SetActive( true );
			break;
		
		// WARP_PIECE.
		case (int)SquareObjDeclaration.SquareType.FROZEN:
			// 念のため.
			sp.spriteName = "Ats04_GmkOver_4";
			ptf.gameObject.SetActive( true );
			break;
		}
		
		// ワープの時は表示位置を上下することで、ワープ中のピースの見せ方を実現.
		switch ( this.SquareState ) {
		case (int)SquareObjDeclaration.SquareType.WARP_TOP:
			ptf.localPosition = new Vector3( 0, (int)PuzzleData.PIESE_SIZE / 2, 0 );
			break;
		case (int)SquareObjDeclaration.SquareType.WARP_UNDER:
			ptf.localPosition = new Vector3( 0, -(int)PuzzleData.PIESE_SIZE / 2, 0 );
			break;
		default:
			ptf.localPosition = Vector3.zero;
			break;
		}
		
		this.makePixelPerfect( sp );
	}
	
	/// <summary>
	/// Small pins the sprite to 64 by 64 whatever its art size. Normal lets NGUI size it to the
	/// sprite's own pixel dimensions.
	/// </summary>
	private void makePixelPerfect( UISprite sp ) {
		switch ( eSize ) {
		case E_SIZE.Small:
			sp.width  = 64;
			sp.height = 64;
			break;
		case E_SIZE.Normal:
			sp.MakePixelPerfect();
			break;
		}
	}
	
	/// <summary>
	/// Only forwards to the piece data; nothing is redrawn until updateDrawPiece is called.
	/// </summary>
	public void setKitchinTimer( int nTimer ) {
		piece.setKitchinTimer( nTimer );
	}
	
	public void setCoffeeCup( int nStrength ) {
		piece.setCoffeeCup( nStrength );
	}
	
	/// <summary>
	/// Writes the value straight into the Timer label and shows it, without touching the piece
	/// data. checkPiece hides the label again on the next redraw unless the piece is a TIMER.
	/// </summary>
	public void setTimer ( int nTimer ) {
		Transform tf = this.transform.Find( "Timer" );
		UILabel lbl  = tf.GetComponent<UILabel>();
		
		tf.gameObject.SetActive( true );
		lbl.text = nTimer.ToString();
	}
}
