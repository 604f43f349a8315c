/*
 * Holds the effect table and draws one effect at random, weighted by nWeight, among the entries of
 * a category. nEffectCategory uses the E_Category values, with -1 for a miss. setData accepts a
 * list only when nDataNum equals its array length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// [JSON]リーチ演出データ用
/// </summary>
public class SlotEffectData
{
	public const int BONUS_MAX_WEIGHT = 65536;	// 最大分母
	
	// リーチ演出の列挙子
	public enum E_Category
	{
		MISS = -1,		// はずれの時
		PREMIRE,	// livePVの時		RTライブの時
		BIG,		// BIG
		MIDIUM,		// Medium
		SEED,	// SmallFruitsSeeD 		SD
		LEEF,	// SmallFruitsLeef		LF
	}

	// kinds of Data.nStepEffect2 (1-based chance names)
	public enum E_EffectType_2 { NONE, RED, GOLD, RAINBOW }

	// リーチ演出パターンごとのデータ
	[System.Serializable]
	public class Data
	{
		public int nEffectCategory;	// 演出のカテゴリ (-1:ハズレ 0:RT 1:ビッグ 2:Medium 3:SD 4:LF)
		public int nStepEffect1;	// アバターを演出しない
		public int nStepEffect2;	// アバターが生えた
		public int nLizhiEffect;	// リーチ演出
		public int nLizhiRoute;	// リーチ演出がリールから２つ飛んだときにチャンス目を出す
		public int nWeight;	// リーチ演出が出てくる確率

		public Data(){
			nEffectCategory = -1;
			nStepEffect1 = 0;
			nStepEffect2 = 0;
			nLizhiEffect = 0;
			nLizhiRoute = 0;
			nWeight = 0;
		}
	}
	
	
	// リーチ演出の一覧
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データの数
		public Data[] aDataList;	// データ一覧
	}

	public static SlotEffectData.DataList dataList = null;	// ドロップファイル

	// データセット
	public static void setData( DataList list ){
		if ( list == null || list.aDataList.Length <= 0 ) {
			return;
		}
		if ( list.nDataNum != list.aDataList.Length ) {
			// 数のあわないデータは無視する
			return;
		}
		dataList = list;
	}

	// 抽出
	protected static List<Data> getDataList( int category ){
		if ( dataList == null || dataList.aDataList == null || dataList.aDataList.Length <= 0 ) {
			return null;
		}
		
		List<Data> data = new List<Data>();
		foreach ( var d in dataList.aDataList ) {
			if ( d.nEffectCategory == category ) {
				data.Add( d );
			}
		}
			
		// No match returns null, so LotteryData never draws from an empty list.
		if ( data.Count <= 0 ) {
			return null;
		}

		return data;
	}

	// BONUS確定
	public static SlotEffectData.Data LotteryData( int category ){
		var dataList = getDataList( category );
		if ( dataList == null) {
			return null;
		}
		int weightMax = 0;
		foreach(Data d in dataList){
			weightMax += d.nWeight;
		}

		int add = 0;
		// The draw runs from 1 to the total, inclusive. Weights 1 and 3 give a total of 4, so a
		// draw of 2 skips the first entry (sum 1) and picks the second (sum 4). If every weight is
		// 0, Random.Range(1, 1) returns 1, no running sum reaches it, and the result is null.
		int lottery = UnityEngine.Random.Range(1,weightMax + 1);
		foreach(Data d in dataList){
			add += d.nWeight;
			if ( add >= lottery ){
				return d;
			}
		}

		return null;
	}
}
