/*
 * Holds the reel pattern table, loaded by setData or built by createDataList as a fallback, and
 * serves it sorted by reel position. Lookups by position go through getDataList. Each call builds
 * and sorts a fresh copy, while the stored array keeps its original order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// [JSON]リールデータ用
/// </summary>
public class ReelPatternData
{
	// リール列挙子
	public enum E_Pattern
	{
		PREMIUM = 0,	// プレミアム
		BIG,			// ビッグ
		MIDIUM,			// ミドル
		SEED,			// スモールSeeD
		LEEF,			// スモールリーフ
		MAX
	}

	// リールごとのデータ
	[System.Serializable]
	public class Data
	{
		public int nPosition;	// リールの位置
		public int nPatternNum;	// パターンの数
		public int[] nPattern;	// パターン

		public Data(){
			nPosition = -1;
			nPatternNum = 0;
			nPattern = null;
		}
	}
	
	
	// リールの設定
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データの数
		public Data[] aDataList;	// データ一覧
	}

	private static readonly int[] DEFAULT_REEL_PATTERN = new int[] { (int)E_Pattern.PREMIUM, (int)E_Pattern.MIDIUM, (int)E_Pattern.SEED, (int)E_Pattern.BIG, (int)E_Pattern.LEEF };
	public static ReelPatternData.DataList dataList = null;	// ドロップファイル

	// 並び替え用の比較
	private static System.Comparison<ReelPatternData.Data> cb;

	// データセット
	public static void setData( DataList list ){
		if ( list == null || list.aDataList == null || list.aDataList.Length <= 0 ) {
			return;
		}
		dataList = list;
	}
	// データゲット
	public static Data[] getDataList(){
		if ( dataList == null ) {
			return null;
		}
		List<Data> list = new List<Data>();
		foreach ( var data in dataList.aDataList ) {
			list.Add( data );
		}
		// Subtracting positions sorts them in ascending order: positions 2, 0, 1 come back as 0,
		// 1, 2.
		list.Sort((Data a, Data b)=>{
			return a.nPosition - b.nPosition;
		});
		return list.ToArray();
	}
	// 位置指定
	public static Data getData( int pos ){
		Data[] dataList = ReelPatternData.getDataList();
		if ( dataList == null || dataList.Length <= 0 ) {
			return null;
		}
		// The first entry with the requested position wins, and an absent position returns null.
		foreach ( Data data in dataList ) {
			if ( data.nPosition == pos ) {
				return data;
			}
		}
		return null;
	}

	// Sheetが無い時のDefaultデータ作成

	public static void createDataList(){
		// データ作成
		List<Data> m_List = new List<Data>();
		Data def1 = new Data();
		def1.nPosition = 0;
		def1.nPatternNum = 10;
		// All three defaults hold a reference to the same DEFAULT_REEL_PATTERN array, so changing
		// the contents of one entry's pattern changes every reel's.
		def1.nPattern = DEFAULT_REEL_PATTERN;
		Data def2 = new Data();
		def2.nPosition = 1;
		def2.nPatternNum = 10;
		def2.nPattern = DEFAULT_REEL_PATTERN;
		Data def3 = new Data();
		def3.nPosition = 2;
		def3.nPatternNum = 10;
		def3.nPattern = DEFAULT_REEL_PATTERN;
		m_List.Add( def1 );
		m_List.Add( def2 );
		m_List.Add( def3 );
		// This replaces any data set earlier by setData.
		dataList = new DataList();
		dataList.aDataList = m_List.ToArray();
		dataList.nDataNum = m_List.Count;
	}

}
