/*
 * A SubWindow whose contents come from a ranking prefab. setup expects a RankingParam and turns
 * existing placeholder children named Ranking0, Ranking1 and so on into ranking icons through
 * GUIManager. When logged in it creates one icon per friend entry; otherwise it creates only the
 * player's own entry, in Ranking0.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingWindow : SubWindow {

	public class RankingParam
	{
		public List<DataGetLevelDetail.DataRankingFriendInfo> rankingInfo;
		public int nMaxUserScore;
		public string sMyFaceUrl;
		public uint nMyUserId;
	}
	RankingParam param;
	#region OTHER_PARAM
	
	// <param name="Ranking">ランキングリストGO</param>
	private readonly string RANKING_LIST_GO_NAME = "RankingList";

	#endregion OTHER_PARAM
	
	#region PRIVATE_METHOD
	protected override GameObject makeContents ()
	{
		return guiManager.createPrefabForNGUI("UI/Mobile/00_Common/KN_00PrfRankingWindow",null,"Contents");
	}
	#endregion PRIVATE_METHOD
	
	
	#region PUBLIC_METHOD
	
	public override void setup(object rankParam)
	{
		param = rankParam as RankingParam;
		FacebookManager facebookManager = Singleton<FacebookManager>.getInstance ();
		Transform contentsTransform = contentsGo.transform;
		
		Transform rankListTransform = contentsTransform.Find(RANKING_LIST_GO_NAME);
		//ランキングを作成。ログインしていない場合は、自分のみ作成
		if(facebookManager.isLogin)
		{
			for(int i=0; i<param.rankingInfo.Count; i++)
			{
				// Placeholders are numbered from 0, and one has to exist for every entry in
				// rankingInfo.
				GameObject goRankingPrefab = rankListTransform.Find("Ranking"+i).gameObject;
				guiManager.createFriendRankingIcon(goRankingPrefab.name,rankListTransform,goRankingPrefab,param.rankingInfo[i]);
			}
		}else{
			// Without a login, the player's best score, face url and id all go into the first
			// slot.
			GameObject goRankingPrefab = rankListTransform.Find("Ranking0").gameObject;
			guiManager.createMyRankingIcon(goRankingPrefab.name,rankListTransform,goRankingPrefab,param.nMaxUserScore,param.sMyFaceUrl,param.nMyUserId);
		}
		
	}
	
	#endregion PUBLIC_METHOD
}
