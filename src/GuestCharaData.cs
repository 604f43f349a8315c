/*
 * Maps stage ids to guest character ids: setData loads a deserialized DataList into a static
 * dictionary keyed by nStageId, and getCharaId reads the character id for a stage from it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲストデータ
/// </summary>
public class GuestCharaData {
    /// <summary>
    /// データクラス
    /// </summary>
    [Serializable]
    public class Data {
        /// <summary>ステージID</summary>
        public uint nStageId;
        /// <summary>キャラID</summary>
        public uint nCharaId;

    } // データクラスの終わり

    /// <summary>
    /// データリスト
    /// </summary>
    [Serializable]
    public class DataList {
        public int nDataNum;

        /// <summary>ゲストデータの配列</summary>
        public Data[] aDataList;

    } // データリストの終わり

    private static Dictionary<uint, Data> dataList = new Dictionary<uint, Data>();

    /// <summary>
    /// ステージIDをもとに対応したキャラIDを取得する
    /// </summary>
    /// <param name="stageId">ステージID</param>
    /// <returns>キャラID</returns>
    public static uint getCharaId(uint stageId) {
        // Returns 0 both when nothing is loaded and when the stage is unknown, so a caller cannot
        // tell those cases from a record whose nCharaId is 0.
        if (dataList == null || dataList.Count == 0) {
            DebugUtil.LogWarning("NO Data");
            return 0;
        }
        if (dataList.ContainsKey(stageId)) {
            var data = dataList[stageId];
            return data.nCharaId;
        }
        DebugUtil.LogWarning("Not Found");
        return 0;
    }

    /// <summary>
    /// Guestデータをセットする
    /// </summary>
    /// <param name="list">ゲストデータ</param>
    public static void setData(DataList list) {
        if (list == null || list.aDataList.Length <= 0) {
            return;
        }
        int max = list.aDataList.Length;
        Data data = null;
        for (int i = 0; i < max; i++) {
            data = list.aDataList[i];
            // Duplicate stage ids keep the first record; later ones, in this list or in later
            // calls, are skipped.
            if (! dataList.ContainsKey(data.nStageId)) {
                dataList.Add(data.nStageId, data);
            }
        }
    }
} // クラスの終わり
