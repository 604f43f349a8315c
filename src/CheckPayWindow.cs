/*
 * A confirmation dialog that shows the rare coin cost from its Param and closes with EXIT_BY_OK or
 * EXIT_BY_CANCEL depending on the button pressed; the caller can read the cost and item id back
 * through the getters.
 */
using UnityEngine;
using ProjectCommon;

/// <summary>
/// 支払い確認ウィンドウ
/// </summary>
public class CheckPayWindow : WindowBase 
{
	// ------------------------------------------------------------
	// 公開メンバ変数
	public const int EXIT_BY_OK				= 1;
	public const int EXIT_BY_CANCEL			= 2;

	// ------------------------------------------------------------
	// 限定公開メンバ変数

	// ------------------------------------------------------------
	// 非公開メンバ変数

	/// 支払い確認ウィンドウのパラメータクラス
	public class Param
	{
		/// <summary>
		/// Shown in the Explan label as "x " plus the number, so 30 becomes "x 30".
		/// </summary>
		public uint	nNeedRc;
		/// <summary>
		/// Not displayed; it is only kept so the caller can read it back through getItemId.
		/// </summary>
		public uint nItemId;
	};
	
	private CheckPayWindow.Param	param;

	// ------------------------------------------------------------
	// 公開メソッド

	protected override GameObject makeContents( object param = null)
	{
		this.param = param as CheckPayWindow.Param;
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		GameObject obConfig = guiMng.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf009CheckPayWindow",null,"CheckPayContents");
		
		Transform trRoot = obConfig.transform;

		//必要レアコイン
		Transform trCost = trRoot.Find("Explan");
		UILabel lblCoinNum = trCost.GetComponent<UILabel>();
		lblCoinNum.text = "x "+this.param.nNeedRc.ToString();
		
		return obConfig;
	}

	protected override void buttonClickNotify( GameObject ClickGo, string name )
	{
		switch( name )
		{
			case "OkButton":
			{
				this.close(CheckPayWindow.EXIT_BY_OK);
				break;
			}
			case "CancelButton":
			{
				this.close(CheckPayWindow.EXIT_BY_CANCEL);
				break;
			}
		}
	}

	/// <summary>
	/// レアコイン取得メソッド.
	/// </summary>
	/// <returns>レアコイン.</returns>
	public uint getNeedRc()
	{
		// Reads the Param passed to makeContents, so its value only holds once the window has been
		// built.
		return this.param.nNeedRc;
	}

	/// <summary>
	/// アイテムID取得メソッド.
	/// </summary>
	/// <returns>アイテムID.</returns>
	public uint getItemId()
	{
		return this.param.nItemId;
	}

	// ------------------------------------------------------------
	// 限定公開メソッド

	// ------------------------------------------------------------
	// 非公開メソッド
}
