/*
 * Shows how the player's stored RC splits into free and paid counts, read from the shared UserInfo
 * when the contents are built. The header and caution texts come from the UI message table, and
 * the OK button closes the window with EXIT_BY_OK.
 */
using UnityEngine;

/// <summary>
/// 内訳ウィンドウ.
/// </summary>
public class BreakdownWindow : WindowBase
{
	public const int EXIT_BY_OK       = 1; /**  OK  */

	private UILabel headerLabel = null;
	private UILabel cautionLabel = null;
	private UILabel freeNumLabel = null;
	private UILabel paidNumLabel = null;

	public BreakdownWindow()
	{

	}
	
	protected override GameObject makeContents(object param = null)
	{
		GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_BREAKDOWN_WINDOW, null, "Contents");
		
		freeNumLabel = Contents.transform.Find("Free/Num").GetComponent<UILabel>();
		paidNumLabel = Contents.transform.Find("Paid/Num").GetComponent<UILabel>();
		headerLabel = Contents.transform.Find("HeadTxt").GetComponent<UILabel>();
		cautionLabel = Contents.transform.Find("CautionTxt").GetComponent<UILabel>();
		
		// The counts are read only once, here, so the labels do not change if the stored values
		// change while the window is open.
		SystemInstance sys = AccessInstance<SystemInstance>.getComponent();
		freeNumLabel.text = "x" + sys.UserInfo.storedFreeRcValue;
		paidNumLabel.text = "x" + sys.UserInfo.storedPaidRcValue;
		
		headerLabel.text = MessageData.getMessage(MessageData.UI_MESSAGE, MessageId.BD_WINDOW_HEADER2);
		cautionLabel.text = MessageData.getMessage(MessageData.UI_MESSAGE, MessageId.BD_WINDOW_CAUTION2);

		return Contents;	
	}
	
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
			case "OkButton":
				close(EXIT_BY_OK);
				break;
		}
	}
}
