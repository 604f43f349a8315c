/// <summary>
/// Facebookのページング情報
/// </summary>
public class FBPaging {
    /// <summary>カーソル</summary>
    public Cursors cursors;

    /// <summary>
    /// ページングカーソル
    /// </summary>
    public class Cursors {
        /// <summary>前ページのカーソル</summary>
        public string before;
        /// <summary>次ページのカーソル</summary>
        public string after;
    } // カーソルクラスの終わり
} // クラスの終わり
