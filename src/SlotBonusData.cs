/*
 * Holds the bonus table and selects entries by game count and extra mode. getDataList converts the
 * draw count to a level through SlotSetting.getLevel and keeps entries that match that level and
 * mode; getData then picks the one for a bonus type. setData accepts a list only when nDataNum
 * equals the array length, so a mismatched list leaves the earlier table in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// [JSON]ボーナスドロップデータ用
/// </summary>
public class SlotBonusData
{
	public const int BONUS_MAX_WEIGHT = 65536;	// 最大分母
	public const int ALPHA1_LEVEL = 6;	// アルファ目標レベルがスタートするレベル

	// ボーナスの列挙子
	public enum E_BonusType
	{
		BONUS_NONE = -1,		// ボーナスはない
		BONUS_PREMIUM = 0,	// RTライブ
		BONUS_BIG,			// BIG
		BONUS_MEDIUM,		// Medium
		BONUS_SMALL_SEED,	// SD
		BONUS_SMALL_LEEF,	// LF
		BONUS_MAX,			// 抽選内のボーナス
		// スロットの旧名
		BONUS_DIARY = BONUS_BIG,
		BONUS_LUCkY = BONUS_MEDIUM,
		BONUS_RIGHT = BONUS_MEDIUM,
		BONUS_JACKPOT = BONUS_PREMIUM,
		BONUS_SPECIAL = BONUS_SMALL_LEEF,
	}

	// ボーナスの列挙子
	public enum E_ExtraMode
	{
		EX_MODE_NONE = -1,		// 特殊モードはない
		EX_MODE_PROB_CHANGE = 0,	// 確率変動モード
	}

	// ボーナスごとのデータ
	[System.Serializable]
	public class Data : System.ICloneable
	{
		public int nLevel;	// そのレベルで
		public UInt32 nDrawNum;	// このゲーム数の時に
		public int nBonusType;	// どのボーナスを引いた時に
		public int nScore;	// ボーナスのスコア
		public int nShakeTimeNum;	// シェイク爆発をする回数
		public bool bExtraModeFlg;	// 特殊モードに入るかどうか
		public int nExtraMode;	// どの特殊モード（確変、弟有りの時に使う）
		public uint nCrossFireNum;	// 弾が「クロスファイア」で発射される数
		public uint nChangeColorNum;		// ドロップ中に変わる色の回数
		public float fBonusWeight;	// RTなら、二回目は「どの程度」でRTに入るのか

		public Data(){
			nLevel = 0;
			nDrawNum = 0;
			// The value -1 here matches BONUS_NONE, and for nExtraMode it matches EX_MODE_NONE.
			nBonusType = -1;
			nScore = 0;
			nShakeTimeNum = 0;
			bExtraModeFlg = false;
			nExtraMode = -1;
			nChangeColorNum = 0;
			fBonusWeight = 0.0f;
		}

		// 確率のデータ（小数点以下切り上げ）
		public int getWeight(){
			if( fBonusWeight <= 0.0f ){
				return 0;
			}
			// 65536 equals BONUS_MAX_WEIGHT. A bonus weight of 3 gives 65536 / 3 = 21845.33,
			// rounded up to 21846. The guard above prevents dividing by zero or by a negative.
			return Mathf.CeilToInt( 65536.0f/fBonusWeight );
		}

		public object Clone()
   		{
			return new Data()
			{
				nLevel				= this.nLevel,
				nDrawNum			= this.nDrawNum,
				nBonusType			= this.nBonusType,
				nScore				= this.nScore,
				nShakeTimeNum		= this.nShakeTimeNum,
				bExtraModeFlg		= this.bExtraModeFlg,
				nExtraMode			= this.nExtraMode,
				nCrossFireNum		= this.nCrossFireNum,
				nChangeColorNum		= this.nChangeColorNum,
				fBonusWeight		= this.fBonusWeight,
			};
		}
	}
	
	
	// 確率の一覧
	[System.Serializable]
	public class DataList
	{
		public int nDataNum;	// データの数
		public Data[] aDataList;	// データ一覧
	}

	public static SlotBonusData.DataList dataList = null;	// ドロップファイル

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
	public static List<Data> getDataList( uint drawNum, int exmode ){
		if ( dataList == null || dataList.aDataList == null || dataList.aDataList.Length <= 0 ) {
			return null;
		}
		
		List<Data> data = new List<Data>();
		int nLevel = SlotSetting.getLevel( drawNum );
		if( nLevel == -1 ){
			return null;
		}
		foreach ( var d in dataList.aDataList ) {
			if ( d.nLevel == nLevel && d.nExtraMode == exmode ) {
				data.Add( d );
			}
		}
			
		// No match returns null instead of an empty list, so callers need only a null check.
		if ( data.Count <= 0 ) {
			return null;
		}

		return data;
	}

	// BONUS確定
	public static SlotBonusData.Data getData( uint drawNum, int exmode, int bonusType ){
		var dataList = getDataList( drawNum, exmode );
		if ( dataList == null || dataList.Count <= 0 ) {
			return null;
		}
		// If several entries share the requested type, the first one wins.
		foreach ( var data in dataList ) {
			if ( data.nBonusType == bonusType ) {
				return data;
			}
		}

		return null;
	}
}
