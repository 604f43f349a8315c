/// <summary>
/// Facebookのユーザーデータ
/// </summary>
public class FBUserData : ListItemData {
    /// <summary>ユーザーID</summary>
    public string id;
    /// <summary>ユーザー名</summary>
    public string name;
    /// <summary>プロフィール画像</summary>
    public Picture picture;

    /// <summary>
    /// プロフィール画像
    /// </summary>
    public class Picture {
        /// <summary>
        /// This wraps the image data one level deeper, matching the shape of the JSON it is read
        /// from.
        /// </summary>
        public PictData data;
    } // 画像クラスの終わり

    /// <summary>
    /// プロフィール画像データ
    /// </summary>
    public class PictData {
        /// <summary>シルエット画像かどうか</summary>
        public bool is_silhouette;
        /// <summary>画像URL</summary>
        public string url = string.Empty;
    } // 画像データクラスの終わり
} // クラスの終わり
