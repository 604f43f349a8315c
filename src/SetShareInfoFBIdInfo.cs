/**
 * [1024]シェアアイテム獲得　申請　FB_ID
 */
public class SetShareInfoFBIdInfo {

	/// <summary>
	/// Empty by default until a user id is set.
	/// </summary>
	public string				facebook_id = string.Empty;				// FBユーザーID

}
