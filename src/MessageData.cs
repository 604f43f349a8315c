/*
 * Stores message arrays per category in a static dictionary and serves lookups over them.
 * setMessageData registers an array for a category, either keeping the first registration or
 * replacing it. getMessage, getMessageWithFormat and getMessageData scan that array for the first
 * entry with the requested message id, and the list methods copy or filter it and sort by
 * nOrderId. getErroCode reads the error code by treating a dialog-category entry as a
 * DialogMessage.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 動的メッセージデータ領域
/// </summary>
public class MessageData {
	// カテゴリ
	/// <summary>Tips（遊び方）: チュートリアル</summary>
	public const int TUTOREAL			= 100;
    /// <summary>
    /// Category keys under which arrays are registered and looked up.
    /// </summary>
    public const int DIALOG_MESSAGE     = 400;
    public const int UI_MESSAGE         = 500;

	public const int PROLOGUE			= 700;
	public const int EPILOGUE			= 710;

	/// <summary>
	/// Dialog (400) message ids read by name; the others are written as numbers in the callers.
	/// </summary>
	public static class E_MSG {
		public const int ERR_FAILURE				= 23;	// general error
		public const int ERR_SHORT_RAINBOW			= 32;	// coins short (opens the charge window)
		public const int ERR_ITEM_SOLD_LIMIT		= 33;	// purchase limit
		public const int ERR_SHORT_HELP				= 40;
		public const int ERR_SHORT_STAR				= 41;
		public const int IT_WILL_BE_READY_SOON		= 45;	// charging not supported
		public const int FB_NEEDS_AUTHORIZE			= 46;
		public const int FB_NOT_ENOUGH_PERMISSION	= 47;
	}

    /// <summary>
    /// Holds the caller's arrays themselves, so later changes to an array are seen by every lookup.
    /// </summary>
    private static Dictionary<int, MessageBase[]> dataList = new Dictionary<int, MessageBase[]>();

    /// <summary>
    /// メッセージデータを設定する
    /// </summary>
    /// <param name="category">カテゴリID</param>
    /// <param name="list">メッセージリスト</param>
    /// <param name="overWrite">上書きするかどうか</param>
    public static void setMessageData(int category, MessageBase[] list, bool overWrite = false) {
        // A null or empty list is ignored, so this method cannot clear a category.
        if (list == null || list.Length == 0) {
            return;
        }
        if (overWrite) {
            // With overWrite, the new array replaces any earlier one for the category.
            if (dataList.ContainsKey(category)) {
                dataList.Remove(category);
                dataList.Add(category, list);
            } else {
                dataList.Add(category, list);
            }
        } else {
            // Without overWrite, the first registered array for a category is kept and later ones
            // are dropped.
            if (! dataList.ContainsKey(category)) {
                dataList.Add(category, list);
            }
        }
    }

    /// <summary>
    /// メッセージを取得する
    /// </summary>
    /// <param name="category">カテゴリID</param>
    /// <param name="messageId">メッセージID</param>
    /// <returns>メッセージ</returns>
    public static string getMessage(int category, int messageId) {
        // A missing category logs a warning, but a missing message id returns the same empty
        // string silently.
        if (! dataList.ContainsKey(category) ){
            DebugUtil.LogWarning("Not Entry category {0}", category);
            return System.String.Empty;
        }
        MessageBase[] list = dataList[category];
        // Linear scan; if two entries share an id, the first in the array wins.
        foreach (MessageBase data in list) {
            if (data.nMessageId == messageId) {
                return data.getText();
            }
        }
        return System.String.Empty;
    }

    /// <summary>
    /// メッセージを取得する (フォーマット指定あり)
    /// </summary>
    /// <param name="category">カテゴリID</param>
    /// <param name="messageId">メッセージID</param>
    /// <param name="args">変数リスト</param>
    /// <returns>変数置き換え後のメッセージ</returns>
    public static string getMessageWithFormat(int category, int messageId, params object[] args) {
        if (!dataList.ContainsKey(category)) {
            DebugUtil.LogWarning("Not Entry category {0}", category);
            return System.String.Empty;
        }
        MessageBase[] list = dataList[category];
        foreach (MessageBase data in list) {
            if (data.nMessageId == messageId) {
                // Arguments go to MessageBase.formatText, so a null array returns unformatted text
                // and a format error returns an empty string.
                return data.formatText(args);
            }
        }
        return System.String.Empty;
    }

    /// <summary>
    /// メッセージデータを取得する
    /// </summary>
    /// <param name="category">カテゴリID</param>
    /// <param name="messageId">メッセージID</param>
    /// <returns>メッセージデータ</returns>
    public static MessageBase getMessageData(int category, int messageId) {
        if (!dataList.ContainsKey(category)) {
            DebugUtil.LogWarning("Not Entry category {0}", category);
            return null;
        }
        MessageBase[] list = dataList[category];
        foreach (MessageBase data in list) {
            if (data.nMessageId == messageId) {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// エラーコードを取得する (メッセージウインドウ用)
    /// </summary>
    /// <param name="messageId">メッセージID</param>
    /// <returns>エラーコード</returns>
    public static int getErroCode(int messageId) {
        // The as cast yields null when the entry is not a DialogMessage, so that case returns -1,
        // just like a missing category or id.
        DialogMessage data = getMessageData(DIALOG_MESSAGE, messageId) as DialogMessage;
        if (data == null) {
            return -1;
        }
        return data.nErrorCode;
    }

    /// <summary>
    /// メッセージリストを取得する
    /// </summary>
    /// <param name="category">カテゴリID</param>
    /// <returns>並び順でソートしたメッセージリスト</returns>
    public static List<MessageBase> getMessageList(int category) {
        // Returns null for an unknown category, unlike the string lookups, which return an empty
        // string.
        if (!dataList.ContainsKey(category)) {
            DebugUtil.LogWarning("Not Entry category {0}", category);
            return null;
        }
        MessageBase[] list = dataList[category];
        // Copies into a new list so that sorting never reorders the registered array.
        var result = new List<MessageBase>();
        foreach (MessageBase data in list) {
            result.Add(data);
        }
		// List.Sort is not stable, so entries with equal nOrderId can come back in any relative
		// order.
		result.Sort(sortByOrderId);
        return result;
    }

	/// <summary>
	/// メッセージリストを取得する
	/// </summary>
	/// <param name="category">カテゴリID</param>
	/// <param name="groupId">グループ番号</param>
	/// <returns>並び順でソートしたメッセージリスト</returns>
	public static List<MessageBase> getMessageByGroup( int category, int groupId ) {
		if( !dataList.ContainsKey( category )) {
			DebugUtil.LogWarning( "Not Entry category {0}", category );
			return null;
		}
		MessageBase[]	aDataList	= dataList[category];
		List<MessageBase>	aResult = new List<MessageBase>();

		// Keeps only entries of the requested group; an unknown group gives an empty list, not
		// null.
		foreach( MessageBase data in aDataList ) {
			if( data.nGroupId == groupId ) {
				aResult.Add( data );
			}
		}
		aResult.Sort( sortByOrderId );
		return aResult;
	}

	private static int sortByOrderId( MessageBase a, MessageBase b ) {
		// Sorts ascending by nOrderId: a = 3 and b = 5 give -2, so a sorts first.
		return a.nOrderId - b.nOrderId;
	}

} // クラスの終端
