/*
 * An event notice window: it loads the prefab path that Resource.getEventUIPath returns for event
 * 2 and the given path, fills two labels from MessageData entries, and closes with EXIT_BY_OK when
 * EndButton is pressed.
 */
using UnityEngine;
using ProjectCommon;

public class EventChristmasWindow : WindowBase {

	/// <summary>
	/// Left empty, since nothing needs preparing before makeContents.
	/// </summary>
	protected override void awakeWindow()
	{
	}

	protected override GameObject makeContents( object param = null )
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		string		prefpath = Resource.getEventUIPath(2, "UI/Common/03_Select/KN_Ev02_03WinterEventWindow");
		GameObject win = guiMng.createPrefabForNGUI (prefpath, null, "EventChristmasWindow");
		UILabel lblMessage1 = win.transform.Find("LabelMessage1").GetComponent<UILabel>();
		lblMessage1.text = MessageData.getMessage(500, 28);
		UILabel lblMessage2 = win.transform.Find("LabelMessage2").GetComponent<UILabel>();
		lblMessage2.text = MessageData.getMessage(500, 29);
		return win;
	}

	protected override void buttonClickNotify( GameObject ClickGo, string name )
	{
		switch (name)
		{
			case "EndButton":
			{
				close(new WindowBase.CloseResult(WindowBase.EXIT_BY_OK));
				break;
			}
		}
	}
}
