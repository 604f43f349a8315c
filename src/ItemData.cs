/*
 * Holds the static item table and resolves item names, explanations and stage sprite names from an
 * item id. setData fills a static dictionary keyed by nItemId. Each lookup first normalizes the
 * id, reading an 8-digit id as the five digits after its first three, before querying the
 * dictionary or the sprite table. Each Data record returns its Japanese or English text according
 * to the Configure language at the time of the call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムデータ（Static）
/// </summary>
public class ItemData {
    /// <summary>
    /// Digit count at which an id is trimmed to its last five digits before lookup.
    /// </summary>
    private const int ITEM_ID_PLACE_MAX      = 8;

    /// <summary>
    /// Process-wide and only ever added to, so records loaded once serve all later lookups.
    /// </summary>
    private static Dictionary<uint, Data> dataList = new Dictionary<uint, Data>();

    /// <summary>
    /// データクラス
    /// </summary>
    [Serializable]
    public class Data {

        /// <summary>
        /// アイテムの名前を取得する
        /// </summary>
        /// <returns>アイテム名</returns>
        public string getItemName() {
            Configure config = AccessInstance<Configure>.getComponent();
            // Any language other than LANG_JPN yields the English text.
            if (config.sLanguage == CommonDefine.LANG_JPN) {
                return textJpn;
            } else {
                return textEng;
            }
        }

        /// <summary>
        /// アイテムの説明文を取得する
        /// </summary>
        /// <returns>アイテム説明文</returns>
        public string getItemExplain() {
            Configure config = AccessInstance<Configure>.getComponent();
            if (config.sLanguage == CommonDefine.LANG_JPN) {
                return explainJpn;
            } else {
                return explainEng;
            }
        }

        public uint nItemId;
        /// <summary>テキスト（英語）</summary>
        public string textEng = System.String.Empty;
        /// <summary>テキスト（日本語）</summary>
        public string textJpn = System.String.Empty;
        /// <summary>説明文（英語）</summary>
        public string explainEng = System.String.Empty;
        /// <summary>説明文（日本語）</summary>
        public string explainJpn = System.String.Empty;

    } // データクラスの終わり

    /// <summary>
    /// データリスト
    /// </summary>
    [Serializable]
    public class DataList {
        public int nDataNum;

        /// <summary>アイテムデータの配列</summary>
        public Data[] aDataList;

    } // データリストの終わり

     /// <summary>
    /// アイテム名を取得する
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <returns>アイテム名</returns>
    public static string getItemName(uint itemId) {
        // Example: 12312001 has 8 digits, so "12312001".Substring(3, 5) gives "12001" and the
        // lookup uses 12001; ids with any other digit count, such as 12001 itself, are used
        // unchanged.
        int  nTypePlace = getPlaceNum(itemId);
        uint nItemId    = itemId;
        if (nTypePlace == ITEM_ID_PLACE_MAX) {
            //8桁のIDはアイテムIDとして読んであげます
            string strId  = itemId.ToString();
            strId = strId.Substring(3, 5);
            if (! uint.TryParse(strId, out nItemId)) {
                DebugUtil.LogWarning("string parse error!");
                return System.String.Empty;
            }
        }
        
        // A parse failure, an empty table and an unknown id all return an empty string and differ
        // only in the warning text.
        if (dataList == null || dataList.Count == 0) {
            DebugUtil.LogWarning("NO Data");
            return System.String.Empty;
        }
        if (dataList.ContainsKey(nItemId)) {
            Data data = dataList[nItemId];
            return data.getItemName();
        }
        DebugUtil.LogWarning("Not Found");
        return System.String.Empty;
    }

    /// <summary>
    /// アイテム説明文を取得する
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <returns>アイテム説明文</returns>
    public static string getItemExplain(uint itemId) {
        int nTypePlace = getPlaceNum(itemId);
        uint nItemId = itemId;
        // Uses the same id normalization as getItemName, so both methods resolve the same record
        // for a given id.
        if (nTypePlace == ITEM_ID_PLACE_MAX) {
            //8桁のIDはアイテムIDとして読んであげます
            string strId = itemId.ToString();
            strId = strId.Substring(3, 5);
            if (!uint.TryParse(strId, out nItemId)) {
                DebugUtil.LogWarning("string parse error!");
                return System.String.Empty;
            }
        }

        if (dataList == null || dataList.Count == 0) {
            DebugUtil.LogWarning("NO Data");
            return System.String.Empty;
        }
        if (dataList.ContainsKey(nItemId)) {
            Data data = dataList[nItemId];
            return data.getItemExplain();
        }
        DebugUtil.LogWarning("Not Found");
        return System.String.Empty;
    }

    /// <summary>
    /// Itemのリストをセットする
    /// </summary>
    /// <param name="list">アイテムデータ</param>
    public static void setData(DataList list) {
        // Null or empty input is ignored; for duplicate nItemId values the first record stays and
        // later ones are dropped.
        if (list == null || list.aDataList.Length <= 0) {
            return;
        }
        int max = list.aDataList.Length;
        Data data = null;
        for (int i = 0; i < max; i++) {
            data = list.aDataList[i];
            if (!dataList.ContainsKey(data.nItemId)) {
                dataList.Add(data.nItemId, data);
            }
        }
    }

    private static readonly string ITEM_SPR_PREFIX = "Ats00_Item_";

    // 既存実装で無理やり当てていたコードの名残 / 内容をよく見ないで関数にした / 引数はアイテムID
    public static string getStageItemSpriteName( uint itemId )
    {
        int nTypePlace = getPlaceNum( itemId );
        uint nItemId = itemId;
        // Normalized the same way, but the result never touches the dictionary, so sprite names
        // resolve even before setData runs.
        if( nTypePlace == ITEM_ID_PLACE_MAX ) {
            //8桁のIDはアイテムIDとして読んであげます
            string strId = itemId.ToString();
            strId = strId.Substring( 3, 5 );
            if( ! uint.TryParse( strId, out nItemId ))
            {
                DebugUtil.LogWarning( "string parse error!" );
                return System.String.Empty;
            }
        }


        // Example: 12002 maps to 2 and the name becomes "Ats00_Item_02"; "D2" pads to two digits,
        // so 10 gives "Ats00_Item_10".
        int nItemSpriteId = getStageItemSpriteNo( nItemId ); // 変換

        return ITEM_SPR_PREFIX + nItemSpriteId.ToString( "D2" );
    }

    // 引数はアイテムID
    private static int getStageItemSpriteNo( uint itemTypeId ) {
        int nRtn = 0;
        // Ids not listed keep the initial 0, so they get the same sprite number as 11003.
        switch( itemTypeId )
        {
            case 11003: nRtn = 0; break;
            case 12001: nRtn = 1; break;
            case 12002: nRtn = 2; break;
            case 12003: nRtn = 3; break;
            case 15002: nRtn = 4; break;
            case 11001: nRtn = 5; break;
            case 11002: nRtn = 6; break;
            case 15001: nRtn = 7; break;
            case 13002: nRtn = 8; break;
            case 13001: nRtn = 9; break;
            case 14002: nRtn = 10; break;
            case 14001: nRtn = 10; break;
        }
        return nRtn;
    }


    /// <summary>
    /// アイテムIDの桁数を取得する
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <returns>桁数</returns>
    private static int getPlaceNum(uint itemId) {
        // Counts decimal digits from the base-10 logarithm: 12001 gives floor(4.08) + 1 = 5, and
        // 12312001 gives floor(7.09) + 1 = 8.
        return (int)System.Math.Log10(itemId) + 1;
    }
} // クラスの終わり
