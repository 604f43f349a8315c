/*
 * Stores a static table of stage entries and answers lookups by stage ID: the stars needed to open
 * a stage, its background string, and how many entries are in the normal category. setData must
 * run first. Lookups scan the array in order and return the first entry with a matching ID,
 * logging an error when none matches.
 */
using System;
using LitJson;

public class OpenStageData
{
	// ステージごとの星数データ
	[System.Serializable]
	public class Data
	{
		public int nStarNum;	// ステージ開放星型
		public int nStageID = 1;		// ステージ情報ID
		public string sFileName = string.Empty;		// ファイル名
		public int nCategory = 1;		// カテゴリ名
		public int nLevelCount = 15;	// レベル数
		public string sStageBG = string.Empty;	// ステージの背景文字列
		
		public void dump()
		{
			DebugUtil.Log(
				"ステージID:" + nStageID +
				"\nファイル名:" + sFileName +
				"\nカテゴリ:"	+ nCategory +
				"\nレベル数:" + nLevelCount +
				"\n解放星数:" + nStarNum);
		}
	}

	// データリスト
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データ数
		public Data[] aDataList;	// データリスト
	}

	// 通常カテゴリ
	public static readonly int CATEGORY_NORMAL = 1;

	public static int OpenStage {
		get {
			// Before setData this logs an error and reports zero stages instead of scanning.
			if (dataList == null) {
				DebugUtil.LogError( "OpenStage data list not found." );
				return 0;
			}
			int ctNormal = 0;
			foreach ( var data in dataList.aDataList ) {
				if ( data.nCategory == CATEGORY_NORMAL ) {
					ctNormal++;
				}
			}
			return ctNormal;
		}
	}
	
	private static DataList dataList;
	
	// データセット
	public static void setData( DataList data ){
		if ( data == null ) {
			DebugUtil.LogError( "OpenStage setdata is null." );
			return;
		}
		dataList = data;
	}
	
	// データ抽出
	public static int getStarNum( int nStageId ){
		foreach ( Data data in dataList.aDataList ) {
			if ( data.nStageID == nStageId ) {
				return data.nStarNum;
			}
		}
		// An unknown ID returns 99999 after the error log, so a caller comparing a star count
		// against it gets a large requirement, not an exception.
		DebugUtil.LogError( "OpenStage start data not found." );
		return 99999;
	}

	// ステージの背景文字列
	public static string getStagBG( int nStageId ){
		foreach ( Data data in dataList.aDataList ) {
			if ( data.nStageID == nStageId ) {
				return data.sStageBG;
			}
		}
		DebugUtil.LogError( "OpenStage stage data not found." );
		return string.Empty;
	}

	// debug用
	public static void dump(){
		if ( dataList == null ) {
			return;
		}
		DebugUtil.LogWarning( "Dump OpenStageData" );
		foreach ( Data data in dataList.aDataList ) {
			data.dump();
		}
		DebugUtil.LogWarning( "End Data" );
	}
}
