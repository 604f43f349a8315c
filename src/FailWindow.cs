/*
 * Shows the failure result for a level: mission status, a localized level title and a ranking
 * sub-window. makeContents builds the prefab and feeds the missions and score from Param into
 * MissionStatusWindow; makeSubWindow attaches a RankingWindow to the "Ranking" child with Param's
 * ranking data. RetryButton records RETRY and closes with EXIT_BY_RETRY; FriendButton has no
 * action.
 */
using System.Collections.Generic;
using UnityEngine;

public class FailWindow : WindowBase
{
	public enum eFailState
	{
		NORMAL,
		CLOSE,
		RETRY
	}

	public class Param
	{
		public uint nScore;

		public List<MissionObj> aryMission;

		public LevelGameData data;

		public RankingWindow.RankingParam param;
	}

	public const int EXIT_BY_RETRY = 1;

	private FailWindow.Param param;

	public const string NAME_MISSION_LABEL = "NormaBox";

	private readonly string RANKING_GO_NAME = "Ranking";

	/// <summary>
	/// Holds an eFailState value as an int: 0 is NORMAL and RetryButton sets 2, RETRY.
	/// </summary>
	public int nFailWindowState
	{
		get;
		set;
	}

	public FailWindow()
	{
		this.init();
	}

	private void init()
	{
		this.nFailWindowState = 0;
	}

	protected override GameObject makeContents(object param = null)
	{
		this.param = (param as FailWindow.Param);
		LevelGameData data = this.param.data;
		GameObject gameObject = this.guiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04Prf002FailWindow", null, "FailContents");
		MissionStatusWindow.MissionStatusParam missionParam = new MissionStatusWindow.MissionStatusParam();
		MissionStatusWindow component = gameObject.transform.Find("Mission").GetComponent<MissionStatusWindow>();
		missionParam.aryMission = this.param.aryMission;
		missionParam.nScore = this.param.nScore;
		component.setup(missionParam);
		UILabel component2 = gameObject.transform.Find("Title").GetComponent<UILabel>();
		// Title reads the localized "Level" text, a space and the level id.
		component2.text = Localization.Get("Level") + " " + data.nLevelID;
		return gameObject;
	}

	protected override SubWindow makeSubWindow()
	{
		Transform transform = this.contentsGo.transform;
		GameObject gameObject = transform.Find(this.RANKING_GO_NAME).gameObject;
		RankingWindow rankingWindow = base.createSubWindow<RankingWindow>(gameObject);
		// Relies on makeContents having already stored this.param.
		rankingWindow.setup(this.param.param);
		return rankingWindow;
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
		case "RetryButton":
			this.nFailWindowState = 2;
			this.close(1);
			break;
		case "FriendButton":
			break;
		}
	}
}
