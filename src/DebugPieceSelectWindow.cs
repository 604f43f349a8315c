/*
 * Piece selection window for the level editor. It loads its prefab as the content and, on any
 * button click, maps the button name to an EXIT_PIECE code and closes with it. DebugLevelEditor
 * then turns that code into the palette's piece type.
 */
using UnityEngine;

public class DebugPieceSelectWindow : WindowBase {
	//コード定義
	public const int EXIT_PIECE_NONE = 1;
	public const int EXIT_PIECE_0 = 2;
	public const int EXIT_PIECE_1 = 3;
	public const int EXIT_PIECE_2 = 4;
	public const int EXIT_PIECE_3 = 5;
	public const int EXIT_PIECE_4 = 6;
	public const int EXIT_PIECE_RND = 7;
	public const int EXIT_PIECE_MUD = 8;
	public const int EXIT_PIECE_MUG = 9;
	public const int EXIT_PIECE_TIMER = 10;
	public const int EXIT_PIECE_KETTLE = 11;
	public const int EXIT_PIECE_JELLY = 12;

	protected override GameObject makeContents(object param = null)
	{
		return guiMng.createPrefabForNGUI("UI/Common/PGTest/KN_PGPrfPieceSelWindow", null, "Contents");
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		int nRet;
		
		// A name not listed closes the window with 0, which the editor's handler matches to no
		// case.
		nRet = 0;
		switch(name)
		{
			case "PieceNone": nRet = EXIT_PIECE_NONE; break;
			case "Piece_0": nRet = EXIT_PIECE_0; break;
			case "Piece_1": nRet = EXIT_PIECE_1; break;
			case "Piece_2": nRet = EXIT_PIECE_2; break;
			case "Piece_3": nRet = EXIT_PIECE_3; break;
			case "Piece_4": nRet = EXIT_PIECE_4; break;
			case "PieceRundom": nRet = EXIT_PIECE_RND; break;
			case "PieceMud": nRet = EXIT_PIECE_MUD; break;
			case "PieceMug": nRet = EXIT_PIECE_MUG; break;
			case "PieceTimer": nRet = EXIT_PIECE_TIMER; break;
			case "PieceKettle": nRet = EXIT_PIECE_KETTLE; break;
			case "PieceJelly": nRet = EXIT_PIECE_JELLY; break;
		}
		close(new CloseResult(nRet));
	}
}
