/*
 * A list row that shows a user's name and face icon, with a check box that can be toggled.
 * awakeItem finds the child objects, and setData fills them from either of two user data types.
 * The check state lives only in the active flag of the Check child, which IsCheck reads and
 * writes.
 */
using UnityEngine;

/// <summary>
/// Friendリストのアイテム.
/// </summary>
public class HelpListItem : ListItemBase
{
	/// <summary> Faceアイコンのサイズ. </summary>
	private const int FACE_ICON_SIZE = 44;

	/// <summary> ユーザ名表示ラベル. </summary>
	protected UILabel nameLabel = null;

	/// <summary> チェックON/OFF用のオブジェクト. </summary>
	protected GameObject checkGo = null;

	/// <summary>
	/// チェック状態プロパティ
	/// </summary>
	public bool IsCheck
	{
		// Reports unchecked when the Check child was not found, and setting the value then has no
		// effect.
		get{
			if( checkGo != null ){
				return checkGo.activeSelf;
			}

			return false;
		}

		set{
			if( checkGo != null ){
				checkGo.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Awake時の初期化を行います.
	/// </summary>
	protected override void awakeItem()
	{
		// Must run before setData, which writes to nameLabel.
		nameLabel = transform.Find("Name").GetComponent<UILabel>();
		checkGo = transform.Find("CheckBox/Check").gameObject;
	}

	/// <summary>
	/// ユーザ情報をセットする.
	/// </summary>
	/// <param name="data">ユーザ情報.</param>
	protected override void setData(object data)
	{
		// Data of any other type leaves these defaults, giving an empty name, an empty image URL
		// and id 0.
		string userName = string.Empty;
		string imgUrl = string.Empty;
		uint id = 0;
		bool isAddImgButton = false;

		if( data is DataInboxFriendInfo ){
			// データから名前とアイコンを設定する.
			DataInboxFriendInfo info = data as DataInboxFriendInfo;
			userName = info.name;
			imgUrl = info.img_url;
			id = info.user_id;
		}else if( data is FBUserData ){
			FBUserData info = data as FBUserData;
			userName = info.name;
			imgUrl = info.picture.data.url;
			id = 0;		// Facebookフレンドにはユーザーのゲーム内IDがまだ登録されていないので0を設定しておく.
		}
		// ユーザ名がNULLの場合は空文字を入れておく.
		userName = string.IsNullOrEmpty(userName) ? string.Empty : userName;
		nameLabel.text = userName;

		// ユーザーIDが0じゃないならFaceアイコンの縁を飾るボタンのギミック画像初期化処理メソッドを呼び出す.
		isAddImgButton = (id != 0) ? true : false;

		// faceアイコンを生成.
		Transform iconParent = transform.Find("Icon");
		GameObject baseIcon = iconParent.Find("Face").gameObject;
		GUIManager guiManager = Singleton<GUIManager>.getInstance();
		// The same flag is passed for both options, so both are enabled only for users with a
		// non-zero id.
		FacebookIcon faceIcon = guiManager.createFacebookIcon("FaceIcon", iconParent, baseIcon, imgUrl, id, isAddImgButton, isAddImgButton);
		faceIcon.setSize(FACE_ICON_SIZE, FACE_ICON_SIZE);
	}

	/// <summary>
	/// リスト上のコンテンツがクリックされた時の処理を呼び出します.
	/// </summary>
	/// <param name="message">UIのイベントメッセージ.</param>
	/// <param name="param">任意のパラメータ.</param>
	protected override int buttonClickNotify(UIMessage message, object param)
	{
		GameObject go = message.gameObject;
		string strName = go.name;
	
		// Only the check box reacts; a click on any other object just returns 0.
		switch( strName ){
		case "CheckBox":
			// チェックON/OFF.
			if( IsCheck ){
				IsCheck = false;
			} else {
				IsCheck = true;
			}
			// The sound plays on every toggle, whether it turns the box on or off.
			Singleton<SoundManager>.getInstance().playSe(3, false, 1f, 1f, 0);
			break;
		}
		return 0;
	}
}
