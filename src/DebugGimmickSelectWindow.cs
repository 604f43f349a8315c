/*
 * Debug window for choosing a floor gimmick. It shows its prefab and, on a click, closes with the
 * EXIT_GMK code matched by button name.
 */
using UnityEngine;

public class DebugGimmickSelectWindow : WindowBase {

	/// <summary>
	/// Codes start at 1, so a click on a name not listed below closes with 0 and matches none of
	/// them.
	/// </summary>
	public const int EXIT_GMK_NONE		= 1;
	public const int EXIT_GMK_MAKE		= 2;
	public const int EXIT_GMK_WARP_OUT	= 3;
	public const int EXIT_GMK_WARP_IN	= 4;
	public const int EXIT_GMK_FROZEN	= 5;
		
	/* ----------------------------------------------- */
	/// <summary>
	/// Contentsを作る.
	/// </summary>
	/// <param name="param">Parameter.</param>
	protected override GameObject makeContents ( object param = null ) {
		GameObject contents = guiMng.createPrefabForNGUI( "UI/Common/PGTest/KN_PGPrfGmkSelWindow", null, "Contents" );

		return contents;
	}

	/// <summary>
	/// ダイアログ内にあるボタンがクリックされたことを通知されるコールバック.
	/// </summary>
	protected override void buttonClickNotify ( GameObject ClickGo, string name ) {
		int btnType = 0;
		
		switch ( name ) {
		case "None":
			btnType = EXIT_GMK_NONE;
			break;
		case "MakePiece":
			btnType = EXIT_GMK_MAKE;
			break;
		case "WarpOut":
			btnType = EXIT_GMK_WARP_OUT;
			break;
		case "WarpIn":
			btnType = EXIT_GMK_WARP_IN;
			break;
		case "Frozen":
			btnType = EXIT_GMK_FROZEN;
			break;
		}
		
		// ウィンドウを閉じる.
		close( new CloseResult( btnType ) );
	}
}
