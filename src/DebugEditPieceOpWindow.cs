/*
 * Opens a debug option window for one grid cell. makeContents takes the DebugDrawPiece passed as
 * param and labels the Piece and SquareState buttons from that cell's piece type and square state.
 * It disables each button whose type offers nothing to edit. A click closes the window with a
 * button code and the same DebugDrawPiece, so the caller learns both the chosen action and the
 * cell.
 */
using UnityEngine;

public class DebugEditPieceOpWindow : WindowBase {

	public const int BTN_CANCEL			= 0;
	public const int BTN_PIECE			= 1;
	public const int BTN_SQUARE_STATE	= 2;
	
	DebugDrawPiece ddp = null;
	
	/* ----------------------------------------------- */
	/// <summary>
	/// Contentsを作る.
	/// </summary>
	/// <param name="param">DebugDrawPiece.</param>
	protected override GameObject makeContents ( object param = null ) {
		GameObject contents = guiMng.createPrefabForNGUI( "UI/Common/PGTest/KN_PGPrfEditPieceOpWindow", null, "Contents" );

		Transform tf = null;
		BlueButton btn = null;
		UILabel lbl = null;
		
		// The switches below read ddp directly, so the caller must pass a DebugDrawPiece here.
		ddp = param as DebugDrawPiece;
		
		// ピース系ギミック.
		tf = contents.transform.Find( "Piece" );
		btn = tf.GetComponent<BlueButton>();
		lbl = tf.Find( "Label" ).GetComponent<UILabel>();
		switch (ddp.PieceType)
		{
		case 3:
			lbl.text = "コーヒーカップの種類変更";
			break;
		case (int)PeaceObjDeclaration.E_PeaceType.KETTLE:
			lbl.text = "ケトルのHP変更";
			break;
		case (int)PeaceObjDeclaration.E_PeaceType.TIMER:
			lbl.text = "キッチンタイマーの値変更";
			break;
		default:
			btn.Enabled = false;
			break;
		}
		
		
		// マスギミック.
		tf = contents.transform.Find( "SquareState" );
		btn = tf.GetComponent<BlueButton>();
		lbl = tf.Find( "Label" ).GetComponent<UILabel>();
		switch (ddp.SquareState)
		{
		case (int)SquareObjDeclaration.SquareType.WARP_TOP:
			lbl.text = "ワープ出口の番号変更";
			break;
		case (int)SquareObjDeclaration.SquareType.WARP_UNDER:
			lbl.text = "ワープ入口の番号変更";
			break;
		default:
			btn.Enabled = false;
			break;
		}
		
		return contents;
	}

	/// <summary>
	/// ダイアログ内にあるボタンがクリックされたことを通知されるコールバック.
	/// </summary>
	protected override void buttonClickNotify ( GameObject ClickGo, string name ) {
		// Any other name, including a cancel button, closes with BTN_CANCEL.
		int btnType = BTN_CANCEL;
		
		switch ( name ) {
		case "Piece":
			btnType = BTN_PIECE;
			break;
		case "SquareState":
			btnType = BTN_SQUARE_STATE;
			break;
		}
		
		// ウィンドウを閉じる.
		close( new CloseResult( btnType, ddp ) );
	}
}
