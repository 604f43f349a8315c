/*
 * Shows one row of a ranking list. setUpFriend fills in rank, name and score from ranking data,
 * then shows a cached face texture, starts a face download, or falls back to a default face.
 * setUpMy shows only the player's best score, with the rank and name labels and the face hidden.
 * While an icon is pending, Update polls the shared FaceIconLoad and hides the loading child once
 * it reports an icon for this user.
 */
using UnityEngine;

public class RankingIcon : MonoBehaviour {

	private enum E_Phase{
		STOP=0,
		ICON_LOAD,
		UPDATE,
	}

	FaceIconLoad faceIconLoad ;

	private uint nUserId;
	private E_Phase ePhase = E_Phase.STOP;

	protected void Update(){
		switch(ePhase){
		case E_Phase.STOP:
			break;
		case E_Phase.ICON_LOAD:
			// Polled every frame until the loader reports an icon for this user id; only then is
			// the loading image hidden.
			if(faceIconLoad.isIcon(nUserId)){
				hideLoadAnimation();
				ePhase = E_Phase.UPDATE;
			}
			break;
		case E_Phase.UPDATE:
			break;
		}
	}

	public void setUpFriend(DataGetLevelDetail.DataRankingFriendInfo rankingInfo){
		faceIconLoad = Singleton<FaceIconLoad>.getInstance ();

		UILabel orderLabel = transform.Find("TextOrder").GetComponent<UILabel>();
		UILabel nameLabel = transform.Find("TextName").GetComponent<UILabel>();
		UILabel scoreLabel = transform.Find("TextPoint").GetComponent<UILabel>();
		GameObject faceObj = transform.Find("face").gameObject;
		UITexture textureFace = faceObj.transform.GetComponent<UITexture>();
		GameObject defoFaceObj = transform.Find("defoFace").gameObject;

		nUserId = rankingInfo.user_id;
		// Only ranks 1 to 3 write the label; any other rank keeps the prefab's text.
		switch(rankingInfo.rank){
		case 1: 
			orderLabel.text = "1"; break;
		case 2: 
			orderLabel.text = "2"; break;
		case 3: 
			orderLabel.text = "3"; break;
		}
		nameLabel.text = rankingInfo.name;
		scoreLabel.text = rankingInfo.score.ToString();

		defoFaceObj.SetActive(false);

		// A cached texture is shown at once, but the phase still moves to ICON_LOAD, so the
		// loading image is hidden by Update once isIcon reports the icon.
		Texture texIcon = faceIconLoad.getIcon(nUserId);
		if(texIcon == null){
			// With no cached icon and no url, the default face is shown and no loading takes
			// place.
			if(string.IsNullOrEmpty(rankingInfo.img_url)){
				DebugUtil.LogWarning("facebook icon url is null or empty");
				defoFaceObj.SetActive(true);
				hideLoadAnimation();
				ePhase = E_Phase.UPDATE;
			}else{
				faceLoad(textureFace,rankingInfo.img_url,nUserId);
				ePhase = E_Phase.ICON_LOAD;
			}
		}else{
			textureFace.mainTexture = texIcon;
			ePhase = E_Phase.ICON_LOAD;
		}
	}

	public void setUpMy(int nMaxUserScore, string sMyFaceUrl, uint nUserId){
		faceIconLoad = Singleton<FaceIconLoad>.getInstance ();
		this.nUserId = nUserId;

		UILabel orderLabel = transform.Find("TextOrder").GetComponent<UILabel>();
		UILabel nameLabel = transform.Find("TextName").GetComponent<UILabel>();
		UILabel scoreLabel = transform.Find("TextPoint").GetComponent<UILabel>();
		GameObject faceObj = transform.Find("face").gameObject;
		GameObject loadObj = transform.Find("load").gameObject;

		orderLabel.enabled = false;
		nameLabel.enabled = false;
		scoreLabel.text = nMaxUserScore.ToString();

		faceObj.SetActive(false);
		loadObj.SetActive(false);
	}
	public void faceLoad(UITexture text,string url,uint nUserId){
		StartCoroutine (faceIconLoad.Load (text, url, nUserId));
	}

	public void setDepth(int baseDepth)
	{
		// Includes inactive children. Each widget's own depth is offset, so depth 3 with base 100
		// becomes 103.
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
		if(widgets != null)
		{
			foreach(UIWidget widget in widgets)
			{
				if(widget == null)
				{
					continue;
				}
				widget.depth = baseDepth + widget.depth;
			}
		}
	}
	//ローディング画像非表示処理
	protected void hideLoadAnimation(){
		GameObject loadGo =  transform.Find("load").gameObject;
		loadGo.gameObject.SetActive(false);
	}
}
