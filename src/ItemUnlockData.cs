/*
 * Stores the item unlock entries as one static array. setData keeps the array reference as given,
 * and getItemDataList returns that same array, which is null until setData runs.
 */
using System;
using LitJson;
using UnityEngine;


public class ItemUnlockData
{
	// アイテムごとのデータ
	[System.Serializable]
	public class Data
	{
		public int nLevelId;	// レベルID
		public int nItemType;	// アイテムの種類 0:アバター 1:相棒
		public UInt32 nItemId;	// 個別ID
	}


	// レベルごとのデータリスト
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データ数
		public Data[] aDataList;	// データリスト
	}

	private static Data[] aDataList;

	public ItemUnlockData(){
	}
	// データのセット
	public static void setData( DataList dataList ){
		aDataList = dataList.aDataList;
	}
	
	// アイテムリストの取得
	public static Data[] getItemDataList(){
		return aDataList;
	}

}
