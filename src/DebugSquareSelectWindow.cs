/*
 * Square base selection window: it loads its prefab and closes with an EXIT_SQUARE code chosen by
 * the clicked button's name.
 */
using UnityEngine;

public class DebugSquareSelectWindow : WindowBase {
	//コード定義
	public const int EXIT_SQUARE_NONE = 1;
	public const int EXIT_SQUARE_BASE = 2;
	public const int EXIT_SQUARE_MAT1 = 3;
	public const int EXIT_SQUARE_MAT2 = 4;

	protected override GameObject makeContents(object param = null)
	{
		return guiMng.createPrefabForNGUI("UI/Common/PGTest/KN_PGPrfSquareSelWindow", null, "Contents");
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		int nRet;
		
		// Unlisted names close with 0, which leaves the editor's square base unchanged.
		nRet = 0;
		switch(name)
		{
			case "SquareNone": nRet = EXIT_SQUARE_NONE; break;
			case "SquareBase": nRet = EXIT_SQUARE_BASE; break;
			case "SquareMat1": nRet = EXIT_SQUARE_MAT1 ; break;
			case "SquareMat2": nRet = EXIT_SQUARE_MAT2 ; break;
		}
		close(new CloseResult(nRet));
	}
}
