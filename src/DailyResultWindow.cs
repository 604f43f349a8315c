/*
 * A result dialog for the daily bonus: it shows the icon of the won item, chosen by the code in
 * its Param, and closes with EXIT_BY_OK when OkButton is pressed.
 */
using UnityEngine;
using ProjectCommon;
/// <summary>
/// デイリーボーナス結果ウィンドウクラス
/// </summary>
public class DailyResultWindow : WindowBase
{
    /// <summary>
    /// フェイズ
    /// </summary>
    public enum E_Phase
    {
        WAIT_INPUT,     ///< 入力待ち
        CLOSE,          ///< 終了待ち
    };
   /// <summary>
    /// パラメーター
    /// </summary>
    public class Param
    {
        /// <summary>
        /// The prize number taken from the roulette's lot id, expected to be 1 to 6.
        /// </summary>
        public int code;    ///< sprite + nameコード
        ///< コンストラクタ
        public Param( int code ) { this.code = code; }
    }

    private E_Phase         ePhase = E_Phase.WAIT_INPUT;         ///< フェイズ

    /// <summary>
    /// ウィンドウを作る
    /// </summary>
    protected override GameObject makeContents( object param = null )
    {
		GUIManager	guiMng = Singleton<GUIManager>.getInstance();
		GameObject	goWindow = guiMng.createPrefabForNGUI ("UI/Common/03_Select/KN_03Prf011DailyResultWindow", null, "DailyResultWindow");

		Transform iconTrn = goWindow.transform.Find ("Icon");
		UISprite iconSpr = iconTrn.GetComponent<UISprite> ();
		DailyResultWindow.Param p = param as DailyResultWindow.Param;
		// The sprite name is ITEM_NAME plus the mapped number as two digits, so code 1 maps to 5
		// and gives ITEM_NAME followed by 05.
		string sprName = ItemConstants.ITEM_NAME + this.getItemSpriteName (p).ToString ("00");
		iconSpr.spriteName = sprName;
		// Code 6 is sized 141 by 194, and every other code 150 by 150.
		iconSpr.SetDimensions ((int)this.getItemSpriteSize (p).x, (int)this.getItemSpriteSize (p).y);		// 画像サイズ設定
		
		return goWindow;
    }
    
   	/// <summary>
	/// ボタン生成のコールバック
	/// </summary>
	protected override void buttonClickNotify( GameObject ClickGo, string name ){
		switch (name)
		{
			case "OkButton":			// OKボタンをタッチ
				// The phase moves to CLOSE before the window closes, so repeated taps during the
				// close do nothing.
				if ((int)this.ePhase != (int)E_Phase.WAIT_INPUT)
					return;
				this.ePhase = E_Phase.CLOSE;
				this.close(new WindowBase.CloseResult(WindowBase.EXIT_BY_OK));			// ウィンドウを閉じる
				break;
		}
	}

	/// <summary>
	/// 戦利品に対応するスプライトの名前取得
	/// </summary>
	int getItemSpriteName(DailyResultWindow.Param p)
	{
		switch (p.code)
		{
		case 1:
			return 5;
		case 2:
			return 6;
		case 3:
			return 2;
		case 4:
			return 1;
		case 5:
			return 0;
		case 6:
			return 11;
		default:
			// Unknown codes fall back to sprite 0, the same as code 5.
			return 0;
		}
	}
	
	/// <summary>
	/// 戦利品に対応するスプライトのサイズ取得
	/// </summary>
	Vector2 getItemSpriteSize(DailyResultWindow.Param p)
	{
		switch (p.code) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			return new Vector2 (150, 150);
		case 6:
			return new Vector2 (141, 194);
		default:
			return new Vector2 (150, 150);
		}
	}
}
