/*
 * Base record for deserialized message entries, carrying category, id, group, sort order and
 * English and Japanese text. getText chooses the text from the Configure language on every call,
 * and formatText runs that text through String.Format.
 */
using System;
using UnityEngine;

/// <summary>
/// 動的メッセージ読込の基底クラス
/// </summary>
public class MessageBase {
    /**********************
     * JSON Parameter
     ***********************/
    /// <summary>メッセージのカテゴリID </summary>
    public int		nCategory;
    /// <summary>メッセージID</summary>
    public int		nMessageId;
	/// <summary>グループ番号</summary>
	public int		nGroupId;
    /// <summary>英語メッセージ</summary>
    public string   textEng;
    /// <summary>日本語メッセージ</summary>
    public string   textJpn;
	/// <summary>並び順番</summary>
	public int		nOrderId;

    /// <summary>
    /// 維持しているメッセージを取得する.
    /// (言語依存のメッセージを取得する)
    /// </summary>
    /// <returns>メッセージ</returns>
    public string getText() {
        Configure config = AccessInstance<Configure>.getComponent();
        // Only LANG_JPN selects Japanese; every other setting returns textEng.
        if(config.sLanguage == CommonDefine.LANG_JPN) {
            return textJpn;
        } else {
            return textEng;
        }
    }

    /// <summary>
    /// フォーマットを付与してメッセージを取得する.
    /// </summary>
    /// <param name="args">置き換え変数</param>
    /// <returns>置き換え後のメッセージ</returns>
    public string formatText(params object[] args) {
        string result = System.String.Empty;
        // A null array returns the raw text, while a call with no arguments passes an empty array
        // and is still formatted.
        if (args == null) {
            return getText();
        }
        try {
            result = System.String.Format(getText(), args);
        }
        catch (Exception e) {
            DebugUtil.LogError(e.Message);
            DebugUtil.LogError("Format Error! text is {0} , messageId is {1}", getText(), nMessageId);
            return System.String.Empty;
        }
        return result;
    }

} // クラスの終端
