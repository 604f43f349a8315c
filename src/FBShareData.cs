/*
 * Keeps a process-wide table of Facebook share records keyed by share id. setData copies the
 * records of a deserialized DataList into a static dictionary, and getData returns them by id.
 * Each Data record holds English and Japanese pairs of link title, caption and description, plus
 * link and picture URLs. Its getters choose the Japanese or English field from the current
 * Configure language at call time, and the WithFormat variants pass that text through
 * String.Format.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Facebook用のシェアデータ
/// </summary>
public class FBShareData {
    /// <summary>
    /// データクラス
    /// </summary>
    [Serializable]
    public class Data {
        // 各データ取得用の関数(呼び出しもとでは全言語のデータを意識しないで済むように)

        public uint nShareId;
        public string linkUrl = string.Empty;
        public string linkTitleEng = string.Empty;
        public string linkTitleJpn = string.Empty;
        public string pictureUrl = string.Empty;
        public string captionEng = System.String.Empty;
        public string captionJpn = System.String.Empty;
        public string descEng = System.String.Empty;
        public string descJpn = System.String.Empty;

        /// <summary>
        /// リンク名を取得する
        /// </summary>
        /// <returns>リンク名</returns>
        public string getLinkTitle() {
            Configure config = AccessInstance<Configure>.getComponent();
            // Any language other than LANG_JPN selects the English field.
            if (config.sLanguage == CommonDefine.LANG_JPN) {
                return linkTitleJpn;
            } else {
                return linkTitleEng;
            }
        }

        /// <summary>
        /// キャプションを取得する
        /// </summary>
        /// <returns>キャプション</returns>
        public string getCaption() {
            Configure config = AccessInstance<Configure>.getComponent();
            if (config.sLanguage == CommonDefine.LANG_JPN) {
                return captionJpn;
            } else {
                return captionEng;
            }
        }

        /// <summary>
        /// フォーマットされたキャプションを取得する
        /// </summary>
        /// <param name="args">フォーマット対象</param>
        /// <returns>フォーマット済みのキャプション</returns>
        public string getCaptionWithFormat(params object[] args) {
            string result = System.String.Empty;
            // A null array returns the raw caption; an empty params call still goes through
            // String.Format, so escaped braces such as "{{" are unescaped.
            if (args == null) {
                return getCaption();
            }
            try {
                result = System.String.Format(getCaption(), args);
            } catch (Exception e) {
                DebugUtil.LogError(e.Message);
                DebugUtil.LogError("Format Error! text is {0}", getCaption());
                return System.String.Empty;
            }
            return result;
        }

        /// <summary>
        /// 説明文を取得する
        /// </summary>
        /// <returns>説明文</returns>
        public string getDescription() {
            Configure config = AccessInstance<Configure>.getComponent();
            if (config.sLanguage == CommonDefine.LANG_JPN) {
                return descJpn;
            } else {
                return descEng;
            }
        }

        /// <summary>
        /// フォーマットされた説明文を取得する
        /// </summary>
        /// <param name="args">フォーマット対象</param>
        /// <returns>フォーマット済みの説明文</returns>
        public string getDescriptionWithFormat(params object[] args) {
            string result = System.String.Empty;
            // Same null and failure handling as getCaptionWithFormat, applied to the description.
            if (args == null) {
                return getDescription();
            }
            try {
                result = System.String.Format(getDescription(), args);
            } catch (Exception e) {
                DebugUtil.LogError(e.Message);
                DebugUtil.LogError("Format Error! text is {0}", getDescription());
                return System.String.Empty;
            }
            return result;
        }


    } // データクラスの終わり

    /// <summary>
    /// データリスト
    /// </summary>
    [Serializable]
    public class DataList {
        public int nDataNum;
        public Data[] aDataList;
    } // データリストの終わり

    /// <summary>
    /// All lookup state is static, so instances carry no data.
    /// </summary>
    public FBShareData() {
    }

    /// <summary>
    /// Shared by every caller for the life of the process; nothing in this class removes entries,
    /// so every record added stays.
    /// </summary>
    private static Dictionary<uint, Data> dataList = new Dictionary<uint, Data>();

    /// <summary>
    /// ShareIDでデータを引き出す。
    /// </summary>
    /// <param name="shareId">シェアID</param>
    /// <returns>データクラス</returns>
    public static Data getData(uint shareId) {
        // An empty table and a missing id both return null and differ only in the logged warning,
        // so callers must null-check the result.
        if (dataList == null || dataList.Count == 0) {
            DebugUtil.LogWarning("NO Data");
            return null;
        }
        if (dataList.ContainsKey(shareId)) {
            return dataList[shareId];
        }
        DebugUtil.LogWarning("Not Found");
        return null;
    }

    /// <summary>
    /// シェアデータをセットする
    /// </summary>
    /// <param name="list">シェアデータ</param>
    public static void setData(DataList list) {
        // Null or empty input leaves the table unchanged.
        if (list == null || list.aDataList.Length <= 0) {
            return;
        }
        int max = list.aDataList.Length;
        Data data = null;
        for (int i = 0; i < max; i++) {
            data = list.aDataList[i];
            // The first record wins: if two records share nShareId 5, the earlier one is kept and
            // the later one is dropped without a warning. Later setData calls cannot replace an
            // existing id.
            if (!dataList.ContainsKey(data.nShareId)) {
                dataList.Add(data.nShareId, data);
            }
        }
    }

} // クラスの終わり
