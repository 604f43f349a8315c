/*
 * A message window built from a fixed prefab, whose only handled button, OkButton, closes it with
 * EXIT_BY_OK.
 */
using UnityEngine;
using ProjectCommon;

/// <summary>
/// OKボタン付きメッセージウィンドウ.
/// </summary>
public class CmgSnWindow : WindowBase
{
	// ==========================================================================
	// 固定値
	public const int	EXIT_BY_OK				= 1;			// OKボタンを押して終了

	// ==========================================================================

	/// <summary>
	/// 中のコンテンツを構築.
	/// </summary>
	protected override GameObject makeContents( object param=null )
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		// No param is read; all the message content comes from the prefab.
		return guiMng.createPrefabForNGUI ("UI/Common/03_Select/KN_03Prf003CmgSnWindow", null, "CmgSnContents");
	}
	protected override void buttonClickNotify( GameObject ClickGo, string name )
	{
		switch (name)
		{
			case "OkButton":
			{
				this.close(CmgSnWindow.EXIT_BY_OK);
				break;
			}
		}
	}
}
