/*
 * Extends the shared message record with dialog data: English and Japanese titles, an error code,
 * and label keys and types for the left and right buttons. Its title lookup and formatting mirror
 * getText and formatText, and DialogMessageList is the plain array container for these records.
 */
using System;
using UnityEngine;

/// <summary>
/// メッセージウインドウ用
/// </summary>
public class DialogMessage : MessageBase {
    /**********************
     * JSON Parameter
     ***********************/
    /// <summary>タイトル文字列（英語）</summary>
    public string titleEng = System.String.Empty;
    /// <summary>タイトル文字列（日本語）</summary>
    public string titleJpn = System.String.Empty;
    /// <summary>エラーコード（Webでメッセージではなく、エラーコードで検索していた名残）</summary>
    public int    nErrorCode = -1;
	/// <summary>ボタン種類：表示文字（左）</summary>
	public string btn1Key = System.String.Empty;
	/// <summary>ボタン種類（左）："close","ok","cancel","back","retry","exit"のいずれか </summary>
	public string btn1Type = System.String.Empty;
	/// <summary>ボタン種類：表示文字（右）</summary>
	public string btn2Key = System.String.Empty;
	/// <summary>ボタン種類（右）："close","ok","cancel","back","retry","exit"のいずれか </summary>
	public string btn2Type = System.String.Empty;

    /// <summary>
    /// タイトル文字列を取得する
    /// </summary>
    /// <returns>タイトル文字列</returns>
    public string getTitle() {
        Configure config = AccessInstance<Configure>.getComponent();
        // Language is read from Configure on every call, and any setting other than LANG_JPN falls
        // back to English.
        if (config.sLanguage == CommonDefine.LANG_JPN) {
            return titleJpn;
        } else {
            return titleEng;
        }
    }

    public string formatTitle(params object[] args) {
        string result = System.String.Empty;
        // Only an explicit null skips String.Format; calling formatTitle() with no arguments
        // passes an empty params array, so the title is still formatted.
        if (args == null) {
            return getTitle();
        }
        try {
            result = System.String.Format(getTitle(), args);
        } catch (Exception e) {
            DebugUtil.LogError(e.Message);
            DebugUtil.LogError("Format Error! Title is {0} , messageId is {1}", getTitle(), nMessageId);
            return System.String.Empty;
        }
        return result;
    }
} // クラスの終了

/// <summary>
/// メッセージウインドウ用リスト
/// </summary>
public class DialogMessageList {
    public int              nDataNum;

    /// <summary>リスト配列</summary>
    public DialogMessage[]  aDataList;
    
} // クラスの終端
