/*
 * Builds its body from a prefab only and closes with EXIT_BY_BUY when BuyButton is pressed, so the
 * parent can act on that code.
 */
using UnityEngine;
public class NoLifeWindow : WindowBase
{
	public enum eConfigState
	{
		NORMAL,	//通常
		CLOSE,	//閉じていいよ
		BUY,	//BuyButtonをクリック済み
	}

	public const int EXIT_BY_BUY = 1;

	private WindowManager parent;

	public int nConfigState
	{
		get;
		set;
	}

	/**
	 * Windowの本体を作る時にコールされます. ここはPrefabを作るだけ
	 */
	protected override GameObject makeContents(object param = null)
	{
		return guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf010NoLifeWindow",null,"Charge");
	}

	/** ボタン押下時の処理 */
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{

		switch (name)
		{
			case "BuyButton":
				close(EXIT_BY_BUY);
				break;
		}
	}
}
