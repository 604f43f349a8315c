/*
 * Builds the Christmas event overlay on the stage select map and sends its button clicks back to
 * StageSelect. setUp loads the event prefab and writes the piece count into its label. It moves
 * the labels for English, places the four corner objects and the event button for the given
 * platform, and subscribes each UIMessage in the overlay. setUp must run before any click or
 * destroy, because it stores the StageSelect the click handler queries and creates the root object
 * that destroy removes.
 */
using UnityEngine;

public class ChristmasMapObj
{
	private StageSelect stageSelect;
	private GameObject goChristmasObj;

	/// <summary>
	/// Fixed local positions used as-is when nPlatForm is 0.
	/// </summary>
	private Vector3 PC_VEC3_RIGHT_UP = new Vector3(338f, 180f, 0f);
	private Vector3 PC_VEC3_RIGHT_DOWN = new Vector3(360f, -194f, 0f);
	private Vector3 PC_VEC3_LEFT_UP = new Vector3(-342f, 180f, 0f);
	private Vector3 PC_VEC3_LEFT_DOWN = new Vector3(-354f, -192f, 0f);
	private Vector3 PC_VEC3_EVENT_BTN = new Vector3(320f, -238f, 0f);

	/// <summary>
	/// Baseline positions for nPlatForm 2; setUp pushes them outward by the screen-size offsets
	/// computed there.
	/// </summary>
	private Vector3 AN_VEC3_RIGHT_UP = new Vector3(170f, 290f, 0f);
	private Vector3 AN_VEC3_RIGHT_DOWN = new Vector3(192f, -348f, 0f);
	private Vector3 AN_VEC3_LEFT_UP = new Vector3(-170f, 290f, 0f);
	private Vector3 AN_VEC3_LEFT_DOWN = new Vector3(-183f, -343f, 0f);
	private Vector3 AN_VEC3_EVENT_BTN = new Vector3(144f, -390f, 0f);

	/// <summary>
	/// Baseline positions for nPlatForm 1, shifted in the same way as the Android set.
	/// </summary>
	private Vector3 IOS_VEC3_RIGHT_UP = new Vector3(170f, 290f, 0f);
	private Vector3 IOS_VEC3_RIGHT_DOWN = new Vector3(192f, -348f, 0f);
	private Vector3 IOS_VEC3_LEFT_UP = new Vector3(-170f, 290f, 0f);
	private Vector3 IOS_VEC3_LEFT_DOWN = new Vector3(-183f, -343f, 0f);
	private Vector3 IOS_VEC3_EVENT_BTN = new Vector3(144f, -390f, 0f);

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="nPlatForm">0:PC, 1:iOS, 2:Android</param>
	public void setUp(StageSelect stageSelect, int nPlatForm, int nPieaceNum, Configure config)
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		this.stageSelect = stageSelect;
		// クリスマスUI
		string path = Resource.getEventUIPath(2, "UI/Common/03_Select/KN_Ev02_03PrfMapChristmasObj");
		this.goChristmasObj = guiMng.createPrefabForNGUI(path, null, "ChristmasObj");

		// ピース数設定
		UILabel label1 = goChristmasObj.transform.Find("Evebt_btn/LabelNum").GetComponent<UILabel>();
		// The count is shown exactly as passed; no clamping or formatting is applied.
		label1.text = nPieaceNum.ToString();

		// 英語対応
		if( config.sLanguage == CommonDefine.LANG_ENG ){
			// Only the label positions change for English; the text of LabelPiece is not touched
			// here.
			UILabel label2 = goChristmasObj.transform.Find("Evebt_btn/LabelPiece").GetComponent<UILabel>();
			label1.transform.localPosition = new Vector3(51f, -34f, 0f);
			label2.transform.localPosition = new Vector3(54f, -63f, 0f);
		}
		// PF毎に座標設定
		GameObject goRU = goChristmasObj.transform.Find("Obj_RightUp").gameObject;
		GameObject goRD = goChristmasObj.transform.Find("Obj_RightDown").gameObject;
		GameObject goLU = goChristmasObj.transform.Find("Obj_LeftUp").gameObject;
		GameObject goLD = goChristmasObj.transform.Find("Obj_LeftDown").gameObject;
		GameObject goEB = goChristmasObj.transform.Find("Evebt_btn").gameObject;

		SystemInstance sysInstance = AccessInstance<SystemInstance>.getComponent();
		ScreenSetting screenSetting = config.getScreenSetting();

		// Values of nPlatForm other than 0, 1 and 2 match no branch, so the objects keep the
		// positions stored in the prefab.
		if(0 == nPlatForm)
		{ // PCの場合は調整不要だが既存箇所を上書きで我慢
			goRU.transform.localPosition = PC_VEC3_RIGHT_UP;
			goRD.transform.localPosition = PC_VEC3_RIGHT_DOWN;
			goLU.transform.localPosition = PC_VEC3_LEFT_UP;
			goLD.transform.localPosition = PC_VEC3_LEFT_DOWN;
			goEB.transform.localPosition = PC_VEC3_EVENT_BTN;
		}
		else
		{
			if(2 == nPlatForm)
			{
				// The surplus of the real screen over the manual layout size is split in half, so
				// each side moves by half of it. Example: ScreenWidth 800, manualWidth 640 gives
				// left 160 and fMoveLeft 80, so the right-up object goes to x 250 and the left-up
				// object to x -250.
				float left = sysInstance.ScreenWidth - screenSetting.manualWidth;
				float up = sysInstance.ScreenHeight - screenSetting.manualHeight;
				float fMoveLeft = 0;
				float fMoveUp = 0;
				// If the reported screen height or width is not positive, that axis keeps an
				// offset of 0 and the baseline position is used unchanged.
				if(sysInstance.ScreenHeight > 0)
				{
					fMoveUp = up / 2;
				}
				if(sysInstance.ScreenWidth > 0)
				{
					fMoveLeft = left / 2;
				}
				// Upper objects move up by fMoveUp and lower ones move down. Right-side objects
				// and the event button move right by fMoveLeft, and left-side ones move left, so
				// everything stays pinned to its corner.
				goRU.transform.localPosition = new Vector3(AN_VEC3_RIGHT_UP.x + fMoveLeft, AN_VEC3_RIGHT_UP.y + fMoveUp, AN_VEC3_RIGHT_UP.z);
				goRD.transform.localPosition = new Vector3(AN_VEC3_RIGHT_DOWN.x + fMoveLeft, AN_VEC3_RIGHT_DOWN.y - fMoveUp, AN_VEC3_RIGHT_DOWN.z);
				goLU.transform.localPosition = new Vector3(AN_VEC3_LEFT_UP.x - fMoveLeft, AN_VEC3_LEFT_UP.y + fMoveUp, AN_VEC3_LEFT_UP.z);
				goLD.transform.localPosition = new Vector3(AN_VEC3_LEFT_DOWN.x - fMoveLeft, AN_VEC3_LEFT_DOWN.y - fMoveUp, AN_VEC3_LEFT_DOWN.z);
				goEB.transform.localPosition = new Vector3(AN_VEC3_EVENT_BTN.x + fMoveLeft, AN_VEC3_EVENT_BTN.y - fMoveUp, AN_VEC3_EVENT_BTN.z);
				
			}
			else if(1 == nPlatForm)
			{
				// Same calculation as the Android branch, applied to the iOS baseline positions.
				float left = sysInstance.ScreenWidth - screenSetting.manualWidth;
				float up = sysInstance.ScreenHeight - screenSetting.manualHeight;
				float fMoveLeft = 0;
				float fMoveUp = 0;
				if(sysInstance.ScreenHeight > 0)
				{
					fMoveUp = up / 2;
				}
				if(sysInstance.ScreenWidth > 0)
				{
					fMoveLeft = left / 2;
				}
				goRU.transform.localPosition = new Vector3(IOS_VEC3_RIGHT_UP.x + fMoveLeft, IOS_VEC3_RIGHT_UP.y + fMoveUp, IOS_VEC3_RIGHT_UP.z);
				goRD.transform.localPosition = new Vector3(IOS_VEC3_RIGHT_DOWN.x + fMoveLeft, IOS_VEC3_RIGHT_DOWN.y - fMoveUp, IOS_VEC3_RIGHT_DOWN.z);
				goLU.transform.localPosition = new Vector3(IOS_VEC3_LEFT_UP.x - fMoveLeft, IOS_VEC3_LEFT_UP.y + fMoveUp, IOS_VEC3_LEFT_UP.z);
				goLD.transform.localPosition = new Vector3(IOS_VEC3_LEFT_DOWN.x - fMoveLeft, IOS_VEC3_LEFT_DOWN.y - fMoveUp, IOS_VEC3_LEFT_DOWN.z);
				goEB.transform.localPosition = new Vector3(IOS_VEC3_EVENT_BTN.x + fMoveLeft, IOS_VEC3_EVENT_BTN.y - fMoveUp, IOS_VEC3_EVENT_BTN.z);
			}
		}
		// イベント設定
		UIMessage[] message;
		// Every UIMessage in the overlay gets the same handler; onButtonClick picks the action
		// from the clicked object's name.
		message = goChristmasObj.GetComponentsInChildren<UIMessage>();
		foreach(UIMessage msg in message)
		{
			msg.addEventListener(UIMessage.E_Event.CLICK, onButtonClick);
		}
	}

	public void destroy()
	{
		// Destroying the root removes the whole overlay together with its listeners' objects.
		Object.Destroy(goChristmasObj);
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	protected void onButtonClick(UIMessage message, object param)
	{
		// Clicks are ignored while the map is changing, while the clear effect or an unlock effect
		// is playing.
		if(!stageSelect.getChangeMapFlg() &&
		   !stageSelect.getSys().ClearEffect &&
		    !stageSelect.checkUnlockEffect())
		{
			GameObject go = message.gameObject;
			string strName = go.name;
			
			// Only the object named "Evebt_btn" has an action; clicks on any other subscribed
			// object do nothing.
			switch( strName )
			{
				case "Evebt_btn":
					// クリスマスウィンド表示
					stageSelect.showChristmasWindow();
					break;
			}
		}
	}
}
