/*
 * Tracks a level's missions and whether all are complete. setupMissionWindow walks the level's
 * mission list and binds a MissionObj to child "MissionObj_NN" for each entry with a positive
 * type, hiding the child and storing null otherwise, so aryObj indices match the mission list.
 * With no active mission the level counts as cleared at once. changeMissyonNum updates one
 * mission's count and then rescans all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionWindow
{
	public enum MissionType
	{
		NON,
		PIECE,
		MAT,
		SPECIAL,
		KETTLE
	}

	/// <summary>
	/// Fields without an initializer are 0, so RED, MAT NORMAL and KETTLE NORMAL are 0.
	/// </summary>
	public static int MISSION_PIECE_TYPE_RED;

	public static int MISSION_PIECE_TYPE_BLUE = 1;

	public static int MISSION_PIECE_TYPE_GREEN = 2;

	public static int MISSION_PIECE_TYPE_PINK = 3;

	public static int MISSION_PIECE_TYPE_INDIGO = 4;

	public static int MISSION_PIECE_TYPE_MAX = 5;

	public static int MISSION_MAT_TYPE_NORMAL;

	public static int MISSION_MAT_TYPE_MAX = 1;

	public static int MISSION_KETTLE_TYPE_NORMAL;

	public static int MISSION_KETTLE_TYPE_MAX = 1;

	public const int MISSION_SPECIAL_TYPE_HEIGH = 0;

	public const int MISSION_SPECIAL_TYPE_WIDTH = 1;

	public const int MISSION_SPECIAL_TYPE_ASKEW = 2;

	public const int MISSION_SPECIAL_TYPE_RAIBOW = 3;

	public const int MISSION_SPECIAL_TYPE_HEIGH_WIDTH = 4;

	public const int MISSION_SPECIAL_TYPE_ASKEY_DOUBLE = 5;

	public const int MISSION_SPECIAL_TYPE_RAINBOW_DOUBLE = 6;

	public const int MISSION_SPECIAL_TYPE_MAX = 7;

	private List<MissionObj> aryObj;

	private List<List<int>> aryMission;

	private LevelGameData gameData;

	private bool bMissionClear;

	public MissionWindow()
	{
		this.init();
	}

	private void init()
	{
		this.aryObj = new List<MissionObj>();
		this.bMissionClear = false;
	}

	public void setupMissionWindow(Transform trnMission, LevelGameData gameData)
	{
		this.gameData = gameData;
		bool flag = false;
		for (int i = 0; i < this.gameData.listMission.Count; i++)
		{
			// Children are looked up as "MissionObj_00", "MissionObj_01" and so on, by the
			// mission's index.
			Transform transform = trnMission.Find("MissionObj_" + i.ToString("00"));
			if (this.gameData.listMission[i].nType > 0)
			{
				flag = true;
				MissionObj missionObj = new MissionObj();
				missionObj.setupMissionObj(transform, this.gameData.listMission[i].nType, this.gameData.listMission[i].nParam1, this.gameData.listMission[i].nParam2);
				this.aryObj.Add(missionObj);
			}
			else
			{
				transform.gameObject.SetActive(false);
				this.aryObj.Add(null);
			}
		}
		if (!flag)
		{
			this.bMissionClear = true;
		}
	}

	/// <summary>
	/// A null slot is ignored; an index outside aryObj throws from the list indexer.
	/// </summary>
	public void changeMissyonNum(int nMissionNum, int nChangeNum)
	{
		if (this.aryObj != null && this.aryObj[nMissionNum] != null)
		{
			bool flag = true;
			this.aryObj[nMissionNum].changeMissionCount(nChangeNum);
			for (int i = 0; i < this.aryObj.Count; i++)
			{
				// Cleared only when every non-null mission has a remaining count of 0 or less.
				if (this.aryObj[i] != null && this.aryObj[i].nNowMissionNum > 0)
				{
					flag = false;
				}
			}
			this.bMissionClear = flag;
		}
	}

	/// <summary>
	/// Returns the internal list itself, including the null slots for inactive missions.
	/// </summary>
	public List<MissionObj> getMissionObj()
	{
		return this.aryObj;
	}

	public bool getMissionClear()
	{
		return this.bMissionClear;
	}
}
