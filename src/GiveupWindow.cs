/*
 * Asks whether to continue or give up a level. The lower label is filled from message 500/19;
 * ContinueButton records CONTINUE (2) and closes with EXIT_BY_CONTINUE, while EndButton records
 * END (3) and closes with EXIT_BY_END.
 */
using UnityEngine;

public class GiveupWindow : WindowBase
{
	public enum eCheckGiveupState
	{
		NORMAL,
		CLOSE,
		CONTINUE,
		END
	}

	public const int EXIT_BY_CONTINUE = 1;

	public const int EXIT_BY_END = 2;

	/// <summary>
	/// Holds an eCheckGiveupState value as an int, starting at NORMAL (0).
	/// </summary>
	public int nCheckGiveupState
	{
		get;
		set;
	}

	public GiveupWindow()
	{
		this.init();
	}

	private void init()
	{
		this.nCheckGiveupState = 0;
	}

	protected override GameObject makeContents(object param = null)
	{
		GameObject gameObject = this.guiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04Prf003GiveupWindow", null, "GiveupContents");
		Transform transform = gameObject.transform;
		UILabel component = transform.Find("LabelUnder").GetComponent<UILabel>();
		component.text = MessageData.getMessage(500, 19);
		return gameObject;
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
		case "ContinueButton":
			this.nCheckGiveupState = 2;
			this.close(1);
			break;
		case "EndButton":
			this.nCheckGiveupState = 3;
			this.close(2);
			break;
		}
	}
}
