/*
 * Keeps a static list of weighted entries and draws one at random among those for a level. setData
 * ignores a null or empty list and keeps the previous data.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// [JSON]リーチ演出用確率データ
/// </summary>
public class LizhiWeightData
{

	// ボーナスごとのデータ
	[System.Serializable]
	public class Data
	{
		public int nLevel;		// そのレベルで
		public int nBonusType;	// どのボーナスを引いた時に
		public int nWeight;	// どの程度の確率で

		public Data(){
			nLevel = 0;
			nBonusType = -1;
			nWeight = 0;
		}
	}
	
	
	// 確率の一覧
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データの数
		public Data[] aDataList;	// データ一覧
	}

	public static LizhiWeightData.DataList dataList = null;	// ドロップファイル

	// データセット
	public static void setData( DataList list ){
		if ( list == null || list.aDataList == null || list.aDataList.Length <= 0 ) {
			return;
		}
		dataList = list;
	}

	// 抽出
	private static List<Data> getDataList( int level ){
		if ( dataList == null ){
			return null;
		}

		List<Data> data = new List<Data>();

		foreach(Data d in dataList.aDataList)
		{
			if(d.nLevel == level)
			{
				data.Add(d);
			}
		}		
		return data;
	}

	// 確率計算
	public static LizhiWeightData.Data LotteryData(int level)
	{
		List<Data> list = getDataList( level );

		if( list == null) return null;

		int weightMax = 0;
		foreach(Data d in list)
		weightMax += d.nWeight;

		int add =0;
		// Draws from 1 to the total, inclusive, and returns the first entry whose running sum
		// reaches the draw. Weights 3, 5 and 2 give a total of 10, so a draw of 4 passes 3, then
		// hits 8 and picks the second entry.
		int lottery = UnityEngine.Random.Range(1,weightMax + 1);
		foreach(Data d in list)
		{
			add+= d.nWeight;
			if (add >= lottery)
			{
				return d;
			}
		}
		
		return null;
	}

}
