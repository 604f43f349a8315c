using UnityEngine;

/// <summary>
/// Facebookのアイコン
/// Shows a user's profile picture in the child "Face" (UITexture), from FaceIconLoad's cache or
/// downloaded.
/// </summary>
public class FacebookIcon : MonoBehaviour {

	/// <summary>
	/// Looked up on every call; a missing "Face" child or UITexture ends in a
	/// NullReferenceException.
	/// </summary>
	private UITexture getFace(){
		return transform.Find("Face").GetComponent<UITexture>();
	}

	public void setup(string sUrl, uint nUserId, bool bCache, bool bRedirect){
		FaceIconLoad faceIconLoad = Singleton<FaceIconLoad>.getInstance();
		UITexture textureFace = getFace();
		// A cached icon wins, so nothing is downloaded when FaceIconLoad already holds one for
		// this user.
		Texture texIcon = faceIconLoad.getIcon(nUserId);
		if(texIcon != null){
			textureFace.mainTexture = texIcon;
		}else if(!string.IsNullOrEmpty(sUrl)){
			StartCoroutine(faceIconLoad.Load(textureFace, sUrl, nUserId, bCache, bRedirect));
		}else{
			DebugUtil.LogWarning("facebook icon url is null or empty");
		}
	}

	public void setSize(int w, int h){
		UITexture textureFace = getFace();
		textureFace.width = w;
		textureFace.height = h;
	}

	public void setDepth(int baseDepth)
	{
		GUIManager gui = Singleton<GUIManager>.getInstance();
		gui.setWidgetDepth(gameObject, baseDepth);
		gui.setLabelDepth(gameObject, baseDepth);
	}
}
