/*
 * Fills in a mission status window prefab that Awake creates under this object. setup expects a
 * MissionStatusParam. Each mission fills the NormaBox child at the same 1-based position with its
 * sprite, size and count, and a null entry hides its box. The total score goes into the label
 * inside ScoreBox.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Zalretix/Custom/MissionStatusParam")]
public class MissionStatusWindow : MonoBehaviour {
	public class MissionStatusParam
	{
		public List<MissionObj> aryMission;
		public uint nScore;
	}

	private GUIManager guiManager;
	private GameObject prfMissionWindow = null;
	private MissionStatusParam param = null;

	private readonly string SCORE_BOX_GO_NAME = "ScoreBox";
	private readonly string MISSION_LIST_GO_NAME = "MissionList";
	private readonly string MISSION_BOX_NAME = "NormaBox";
	private readonly string MISSION_NORMA_NAME = "Norma";
	private readonly string SCORE_NAME = "Score";

	protected void Awake()
	{
		guiManager = Singleton<GUIManager>.getInstance();
		prfMissionWindow = guiManager.createPrefabForNGUI("UI/Common/00_Common/KN_00PrfMissionStatusWindow", this.transform, "missionStatusWindow");
	}

	public void setup(object missionParam)
	{
		param = missionParam as MissionStatusParam;

		Transform missionListTransform = prfMissionWindow.transform.Find(MISSION_LIST_GO_NAME);

		// ミッション情報セット
		for(int i = 0; i < param.aryMission.Count; i++)
		{
			// Boxes are numbered from 1, so entry 0 fills NormaBox1.
			Transform missionBoxTransform = missionListTransform.Find(MISSION_BOX_NAME + (i + 1).ToString());
			if(param.aryMission[i] != null)
			{
				UISprite normaSprite = missionBoxTransform.Find(MISSION_NORMA_NAME).GetComponent<UISprite>();
				normaSprite.spriteName = param.aryMission[i].getSpriteName();
				// getSpriteSize is a factor applied to the prefab's current size, and the result
				// is truncated. Example: 0.5 on a 101-pixel sprite gives 50.
				normaSprite.width = (int)(param.aryMission[i].getSpriteSize() * normaSprite.width);
				normaSprite.height = (int)(param.aryMission[i].getSpriteSize() * normaSprite.height);
				UILabel scoreLabel = missionBoxTransform.Find(SCORE_NAME).GetComponent<UILabel>();
				scoreLabel.text = param.aryMission[i].getMissionNum().ToString();
			}
			else
			{
				// A null entry hides its box instead of filling it.
				missionBoxTransform.gameObject.SetActive(false);
			}
		}

		// score
		Transform scoreBox = prfMissionWindow.transform.Find(SCORE_BOX_GO_NAME);
		UILabel scoreLabel2 = scoreBox.Find(SCORE_NAME).GetComponent<UILabel>();
		scoreLabel2.text = param.nScore.ToString();
	}

	protected void Update()
	{
	}

	void OnEnable()
	{
	}
}
