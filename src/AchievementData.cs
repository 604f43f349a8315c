/*
 * Keeps a static table of star-count ranges and returns the title text for a star count, in
 * Japanese or English by the configured language. setData must run before getProfesName, which
 * reads the stored list directly.
 */
using LitJson;

public class AchievementData
{
	// ---データ構造---

	// 一つ分のデータ
	public class Data
	{
		public int		nStartNum;		// 開始
		public int		nEndNum;		// 終了
		public string	sProfesJpn;			// 日本語
		public string	sProfesEng;			// 英語
	}

	// データリスト
	public class DataList
	{
		public int nDataNum;
		public AchievementData.Data[] aDataList;
	}

	// データリスト
	static DataList dataList = null;

	// ---データ操作---

	// データをセットする
	public static void setData( DataList data ){
		if ( data == null ) {
			DebugUtil.LogError( "AchievementData setdata is null." );
			return;
		}
		dataList = data;
	}

	// 条件から肩書きを取得する
	public static string getProfesName( int nStarNum ){
		Configure conf = AccessInstance<Configure>.getComponent();
		string sName = string.Empty;
		for( int i=0; i<dataList.aDataList.Length; i++ ){
			// Both bounds are inclusive and the first match wins: with ranges 0–9 and 10–19, a
			// count of 10 picks the second. No match returns the empty string.
			if ( dataList.aDataList[i].nStartNum <= nStarNum && nStarNum <= dataList.aDataList[i].nEndNum ) {
				if ( conf.sLanguage == CommonDefine.LANG_JPN ){
					sName = dataList.aDataList[i].sProfesJpn;
				} else {
					sName = dataList.aDataList[i].sProfesEng;
				}
				break;
			}
		}
		return sName;
	}
}
