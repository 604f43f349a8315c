/*
 * Compares the player's best score on a level with one friend's and lets the player post that
 * comparison to a feed. makeContents fills the "Friend" section (64-pixel icon, name, score) and
 * the "User" section (82-pixel icon, name, best score), sets the level title and a comment made
 * from message 500/20 with the friend's name. ShareButton takes share data 2, sets state SHARE,
 * builds the description and sends the feed request; onSuccessShareAPI closes with
 * EXIT_BY_GAMEEND.
 */
using UnityEngine;

public class FriendRankingWindow : ShareWindow
{
	public enum eFriendRankState
	{
		NORMAL,
		SHARE
	}

	public class Param
	{
		public uint nStarNum;

		public uint nMaxUserScore;

		public string sMyFaceUrl;

		public uint nMyUserId;

		/// <summary>
		/// Holds the player's display name, shown in the "User" section.
		/// </summary>
		public string nMyUserName;

		public DataGetLevelDetail.DataRankingFriendInfo dataFriend;

		public LevelGameData gameData;
	}

	public const int EXIT_BY_GAMEEND = 1;

	private FriendRankingWindow.Param param;

	/// <summary>
	/// Holds an eFriendRankState value as an int: 0 is NORMAL, 1 is SHARE once a share is sent.
	/// </summary>
	public int nFreindRankState
	{
		get;
		set;
	}

	public FriendRankingWindow()
	{
		this.init();
	}

	private void init()
	{
		this.nFreindRankState = 0;
	}

	protected override GameObject makeContents(object param = null)
	{
		this.param = (param as FriendRankingWindow.Param);
		GameObject gameObject = this.guiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04Prf007FriendRankWindow", null, "FreindRankWindow");
		Transform transform = gameObject.transform.Find("Friend");
		Transform transform2 = gameObject.transform.Find("User");
		int nLevelID = this.param.gameData.nLevelID;
		uint nMaxUserScore = this.param.nMaxUserScore;
		string name = this.param.dataFriend.name;
		GameObject gameObject2 = transform.Find("Face").gameObject;
		FacebookIcon facebookIcon = this.guiMng.createFacebookIcon(gameObject2.name, transform, gameObject2, this.param.dataFriend.img_url, this.param.dataFriend.user_id, true, true);
		facebookIcon.setSize(64, 64);
		UILabel component = transform.Find("Name").GetComponent<UILabel>();
		component.text = name;
		UILabel component2 = transform.Find("Score").GetComponent<UILabel>();
		component2.text = this.param.dataFriend.score.ToString();
		GameObject gameObject3 = transform2.Find("Face").gameObject;
		FacebookIcon facebookIcon2 = this.guiMng.createFacebookIcon(gameObject3.name, transform2, gameObject3, this.param.sMyFaceUrl, this.param.nMyUserId, true, true);
		facebookIcon2.setSize(82, 82);
		UILabel component3 = transform2.Find("Name").GetComponent<UILabel>();
		component3.text = this.param.nMyUserName;
		UILabel component4 = transform2.Find("Score").GetComponent<UILabel>();
		component4.text = nMaxUserScore.ToString();
		UILabel component5 = gameObject.transform.Find("Title").GetComponent<UILabel>();
		component5.text = Localization.Get("Level") + " " + nLevelID.ToString();
		UILabel component6 = gameObject.transform.Find("coment").GetComponent<UILabel>();
		int what = 500;
		int index = 20;
		// Formats the comment with the friend's name as its only argument.
		component6.text = MessageData.getMessageWithFormat(what, index, new object[]
		{
			name
		});
		return gameObject;
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
		case "ShareButton":
		{
			FBShareData.Data data = FBShareData.getData(2u);
			// Without share data the error is logged and the state stays NORMAL.
			if (data == null)
			{
				DebugUtil.LogError("No ShareData");
			}
			else
			{
				this.nFreindRankState = 1;
				string name2 = this.param.dataFriend.name;
				int nLevelID = this.param.gameData.nLevelID;
				int num = (int)this.param.nMaxUserScore;
				int score = this.param.dataFriend.score;
				// Score margin over the friend, e.g. best 1200 and friend 1000 give 200; the best
				// score is cast from uint to int first.
				int num2 = num - score;
				Configure component = AccessInstance<Configure>.getComponent();
				string description = string.Empty;
				// Japanese text receives the margin, other languages the player's full score, each
				// followed by the friend's name first and the level id last.
				if (component.sLanguage == CommonDefine.LANG_JPN)
				{
					description = data.getDescriptionWithFormat(new object[]
					{
						name2,
						num2,
						nLevelID
					});
				}
				else
				{
					description = data.getDescriptionWithFormat(new object[]
					{
						name2,
						num,
						nLevelID
					});
				}
				// Sent with an empty string as the second argument and the built description.
				this.sendFBFeedRequest(data, string.Empty, description);
			}
			break;
		}
		}
	}

	protected override void onSuccessShareAPI()
	{
		this.close(1);
	}
}
