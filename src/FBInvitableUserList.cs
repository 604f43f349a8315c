using System.Collections.Generic;

/// <summary>
/// Facebookの招待可能ユーザーリスト
/// </summary>
public class FBInvitableUserList {
    /// <summary>ユーザーデータのリスト</summary>
    public List<FBUserData> data;
    /// <summary>ページング情報</summary>
    public FBPaging paging;
} // クラスの終わり
