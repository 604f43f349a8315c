/*
 * Runs a stage's prologue or epilogue conversation between a fixed character and a guest character
 * loaded from an asset bundle. makeContents picks message group 700 (prologue) or 710 (epilogue)
 * for the stage, starts the guest bundle download and enters LOAD_ASSET_BUNDLE. updateWindow polls
 * the asset manager, swaps the "Guest" marker for the created guest and sets bLoadComp, which lets
 * openWait finish and start the BGM. onOpen then shows the first message, and each balloon close
 * callback advances nMsgIdx and shows the next. guestBallon exists only after the guest is
 * created, so no message may be opened before loading completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpisodeWindow : WindowBase
{
	public enum E_Type
	{
		PROLOGUE,
		EPILOGUE
	}

	public enum E_Phase
	{
		INIT,
		LOAD_ASSET_BUNDLE,
		WAIT_INPUT
	}

	public class Param
	{
		/// <summary>
		/// Chooses both the message group and the guest asset name prefix.
		/// </summary>
		public EpisodeWindow.E_Type type;

		/// <summary>
		/// Used as the message index within the group and, cast to uint, to look up the guest
		/// character id.
		/// </summary>
		public int nStageNum;
	}

	private MessageBalloon mollyBallon;

	private MessageBalloon guestBallon;

	private List<MessageBase> msgList;

	private UISprite mollyFaceSpr;

	private UISprite guestFaceSpr;

	/// <summary>
	/// Face sprite name is this prefix plus the emotion number with no padding, e.g. emotion 3
	/// gives "Ats04_MollyMeter_3".
	/// </summary>
	private readonly string MOLLY_FACE_SPR_PREFIX = "Ats04_MollyMeter_";

	/// <summary>
	/// Guest face names pad the emotion to two digits, e.g. emotion 3 gives "Face_03".
	/// </summary>
	private readonly string GUEST_FACE_SPR_PREFIX = "Face_";

	/// <summary>
	/// Guest parts are children named "Part_00" through "Part_15", one per bit of a message's parts
	/// mask.
	/// </summary>
	private readonly string PARTS_NAME_PREFIX = "Part_";

	private EpisodeWindow.Param param;

	/// <summary>
	/// Index into msgList of the message on screen; it starts at 0 and is advanced only by
	/// onCloseMessage.
	/// </summary>
	private int nMsgIdx;

	private GameObject nextBtnGo;

	private GameObject guestCharaGo;

	private EpisodeWindow.E_Phase ePhase;

	/// <summary>
	/// Becomes true once the guest is created in updateWindow; openWait returns it, so the window
	/// stays unopened until then.
	/// </summary>
	private bool bLoadComp;

	private AssetBundleManager assetMng;

	/// <summary>
	/// Followed by a three-digit character id, e.g. id 7 gives "kn_prf04_prologue_guest_007".
	/// </summary>
	private static readonly string PROLOGUE_ASSET_NAME = "kn_prf04_prologue_guest_";

	private static readonly string EPILOGUE_ASSET_NAME = "kn_prf04_epilogue_guest_";

	protected override void awakeWindow()
	{
		this.assetMng = Singleton<AssetBundleManager>.getInstance();
	}

	protected override GameObject makeContents(object param = null)
	{
		// The cast uses "as", so a missing or wrong-typed argument leaves this.param null and the
		// stage lookup below throws.
		this.param = (param as EpisodeWindow.Param);
		GameObject result = this.guiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04Prf008EpisodeWindow", null, "Contents");
		Transform transform = result.transform;
		this.mollyFaceSpr = transform.Find("Morry/Face").GetComponent<UISprite>();
		GameObject gameObject = transform.Find("Morry/Fukidashi").gameObject;
		this.mollyBallon = gameObject.AddComponent<MessageBalloon>();
		// The fixed character's balloon is flipped; the guest's is not.
		this.mollyBallon.FlipBase = true;
		// Both balloons report closing to the same callback, which advances the conversation.
		this.mollyBallon.OnClose = new MessageBalloon.onCloseBaloonDelegate(this.onCloseMessage);
		// Widget and label depths for the balloon come from the DepthMarker on its object.
		DepthMarker component = gameObject.GetComponent<DepthMarker>();
		this.guiMng.setWidgetDepth(gameObject, component.nBaseDepth);
		this.guiMng.setLabelDepth(gameObject, component.nLabelBaseDepth);
		this.nextBtnGo = transform.Find("NextButton").gameObject;
		int stageNum = this.param.nStageNum;
		if (this.param.type == EpisodeWindow.E_Type.PROLOGUE)
		{
			this.msgList = MessageData.getMessageByGroup(700, stageNum);
		}
		else
		{
			this.msgList = MessageData.getMessageByGroup(710, stageNum);
		}
		// With no messages for this group and stage, no contents are returned and loading never
		// starts.
		if (this.msgList == null || this.msgList.Count <= 0)
		{
			DebugUtil.LogError("MessageData is Nothing");
			DebugUtil.Break();
			return null;
		}
		// Only starts the download; the object is created from the same path later in
		// updateWindow.
		this.loadCharaData((uint)stageNum, this.param.type);
		this.ePhase = EpisodeWindow.E_Phase.LOAD_ASSET_BUNDLE;
		return result;
	}

	protected override bool openWait()
	{
		// BGM 4 starts on the poll that first sees loading complete.
		if (this.bLoadComp)
		{
			this.sndMng.playBgm(4, true);
		}
		return this.bLoadComp;
	}

	protected override void onOpen()
	{
		this.openNextMessage();
	}

	protected override void afterInitialize()
	{
		this.visibleCloseBtn(false);
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
		// Closing the balloons triggers onCloseMessage, which moves to the next message.
		case "NextButton":
			this.closeMessage();
			break;
		case "SkipButton":
			this.close(0);
			break;
		}
	}

	protected override void finalize()
	{
		// Stops the BGM and frees assets left unused, such as the guest model.
		this.sndMng.stopBGM(true);
		Resources.UnloadUnusedAssets();
	}

	protected override void updateWindow()
	{
		switch (this.ePhase)
		{
		case EpisodeWindow.E_Phase.LOAD_ASSET_BUNDLE:
			// Checked every frame until the bundle is ready; WAIT_INPUT has no case, so updating
			// does nothing afterwards.
			if (this.assetMng.IsLoaded)
			{
				Transform transform = this.contentsGo.transform;
				uint nStageNum = (uint)this.param.nStageNum;
				GameObject gameObject = transform.Find("Guest").gameObject;
				GameObject gameObject2 = this.loadGuestChara(nStageNum, this.param.type, gameObject);
				// The guest takes the marker's local position, and the marker is destroyed only
				// afterwards because loadGuestChara reads its DepthMarkers.
				gameObject2.transform.localPosition = gameObject.transform.localPosition;
				UnityEngine.Object.Destroy(gameObject);
				this.bLoadComp = true;
				this.ePhase = EpisodeWindow.E_Phase.WAIT_INPUT;
			}
			break;
		}
	}

	private void onCloseMessage()
	{
		int count = this.msgList.Count;
		this.nMsgIdx++;
		// Hides NextButton once the last message is reached, e.g. with 3 messages it hides after
		// the second close, when the index becomes 2; from there only SkipButton ends the window.
		if (this.nMsgIdx >= count - 1)
		{
			this.nextBtnGo.SetActive(false);
		}
		this.openNextMessage();
	}

	private void openNextMessage()
	{
		// Each entry is read as a StoryMessage; nTalkDir 0 speaks from the fixed character, any
		// other value from the guest, and only guest lines change part visibility.
		MessageBase messageBase = this.msgList[this.nMsgIdx];
		StoryMessage storyMessage = messageBase as StoryMessage;
		Color baseColor = storyMessage.getBaseColor();
		if (storyMessage.nTalkDir == 0)
		{
			this.mollyBallon.setData(storyMessage.getText(), baseColor);
			this.mollyBallon.open();
			this.changeMollyFace(storyMessage.nEmotion);
		}
		else
		{
			this.guestBallon.setData(storyMessage.getText(), baseColor);
			this.guestBallon.open();
			this.changeGuestFace(storyMessage.nEmotion);
			this.setPartsVisible(storyMessage.nPartsBit);
		}
	}

	private void closeMessage()
	{
		this.mollyBallon.close();
		this.guestBallon.close();
	}

	private string getMollyFaceSprName(int nEmo)
	{
		return this.MOLLY_FACE_SPR_PREFIX + nEmo.ToString();
	}

	private void changeMollyFace(int nEmo)
	{
		// An emotion of 0 or less keeps the current face.
		if (nEmo > 0)
		{
			this.mollyFaceSpr.spriteName = this.getMollyFaceSprName(nEmo);
		}
	}

	private string getGuestFaceSprName(int nEmo)
	{
		return this.GUEST_FACE_SPR_PREFIX + nEmo.ToString("D2");
	}

	private void changeGuestFace(int nEmo)
	{
		// guestFaceSpr stays null when the guest prefab has no "Face" child, so face changes are
		// skipped.
		if (this.guestFaceSpr != null && nEmo > 0)
		{
			this.guestFaceSpr.spriteName = this.getGuestFaceSprName(nEmo);
		}
	}

	private void setPartsVisible(ushort bit)
	{
		if (this.guestCharaGo == null)
		{
			return;
		}
		Transform transform = this.guestCharaGo.transform;
		Transform transform2 = null;
		string text = string.Empty;
		// Part NN is shown exactly when bit NN of the mask is set, e.g. mask 0x0005 shows Part_00
		// and Part_02 and hides all others; parts the guest lacks are skipped.
		for (ushort num = 0; num < 16; num += 1)
		{
			text = this.PARTS_NAME_PREFIX + num.ToString("D2");
			transform2 = transform.Find(text);
			if (transform2 != null)
			{
				ushort num2 = (ushort)(1 << (int)num);
				if ((num2 & bit) == 0)
				{
					transform2.gameObject.SetActive(false);
				}
				else
				{
					transform2.gameObject.SetActive(true);
				}
			}
		}
	}

	private void loadCharaData(uint stageId, EpisodeWindow.E_Type type)
	{
		// The stage number maps to a guest character id, which with the type forms the bundle
		// path.
		uint charaId = GuestCharaData.getCharaId(stageId);
		string characterPath = EpisodeWindow.getCharacterPath(charaId, type);
		this.assetMng.downloadAssetBundle(characterPath);
	}

	private GameObject loadGuestChara(uint stageId, EpisodeWindow.E_Type type, GameObject guestGo)
	{
		if (guestGo == null)
		{
			DebugUtil.LogWarning("Marker Object is null");
			return null;
		}
		DepthMarker component = guestGo.GetComponent<DepthMarker>();
		if (component == null)
		{
			DebugUtil.LogWarning("Not Attached Marker!");
			return null;
		}
		uint charaId = GuestCharaData.getCharaId(stageId);
		string characterPath = EpisodeWindow.getCharacterPath(charaId, type);
		// Created under the marker's parent and named "Guest_" plus the three-digit id.
		GameObject gameObject = this.assetMng.createObject(characterPath, guestGo.transform.parent);
		gameObject.name = "Guest_" + charaId.ToString("D3");
		this.guestCharaGo = gameObject;
		Transform transform = gameObject.transform;
		GameObject gameObject2 = transform.Find("Fukidashi").gameObject;
		this.guestBallon = gameObject2.AddComponent<MessageBalloon>();
		this.guestBallon.FlipBase = false;
		this.guestBallon.OnClose = new MessageBalloon.onCloseBaloonDelegate(this.onCloseMessage);
		Transform transform2 = transform.Find("Face");
		// Applies the current message's guest face and parts at creation time, so the guest looks
		// right before the first message opens.
		MessageBase messageBase = this.msgList[this.nMsgIdx];
		StoryMessage storyMessage = messageBase as StoryMessage;
		if (transform2 != null)
		{
			this.guestFaceSpr = transform2.GetComponent<UISprite>();
		}
		this.changeGuestFace(storyMessage.nEmotion);
		this.setPartsVisible(storyMessage.nPartsBit);
		// The model takes the marker's depths, and its balloon takes the depths of the marker's
		// own "Fukidashi" child.
		this.guiMng.setWidgetDepth(gameObject, component.nBaseDepth);
		this.guiMng.setLabelDepth(gameObject, component.nLabelBaseDepth);
		DepthMarker component2 = guestGo.transform.Find("Fukidashi").GetComponent<DepthMarker>();
		this.guiMng.setWidgetDepth(gameObject2, component2.nBaseDepth);
		this.guiMng.setLabelDepth(gameObject2, component2.nLabelBaseDepth);
		return gameObject;
	}

	/// <summary>
	/// Any type other than EPILOGUE gets the prologue prefix.
	/// </summary>
	public static string getCharacterPath(uint charaId, EpisodeWindow.E_Type type)
	{
		if (type == EpisodeWindow.E_Type.EPILOGUE)
		{
			return EpisodeWindow.EPILOGUE_ASSET_NAME + charaId.ToString("D3");
		}
		return EpisodeWindow.PROLOGUE_ASSET_NAME + charaId.ToString("D3");
	}
}
