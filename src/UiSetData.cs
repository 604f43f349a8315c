/*
 * Loads the screen positions of SelectUi parts for each platform from a JSON file and caches them
 * in PRF_PARAM. The platform number picks the file: 0 for PC, and 1 or 2 through
 * Configure.E_PlatForm. setup must run before PRF_PARAM is read, since it stays null until then.
 */
using LitJson;

/// <summary>
/// SelectUiSetDataのラッパー
/// </summary>
public class UiSetData
{
	// データ用クラス
	public class Data
	{
		public int positionX;	// 位置
		public int positionY;	// 位置
	}
	
	// データリスト
	public class DataList
	{
		public int nDataNum;
		public UiSetData.Data[] aDataList;
	}
	// テーブル要素
	public enum E_PrfParts
	{
		DAILY_BONUS_BTN = 0,
		CONFIG_BTN,
		INBOX_BTN,
		LIFE_BTN,
		ACHIEVEMENT_BTN,
	};
	
	// プロフ情報
	public static DataList PRF_PARAM = null;

	//----------------------------------------------------------------------
	// @brief		初期化
	// @param[in]	プラットフォーム
	//----------------------------------------------------------------------
	public static void setup(int nPlatForm)
	{
		// 設定ファイル名
		string sFileName = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();
		// プラットフォーム毎に設定
		switch( nPlatForm )
		{
			// PC
			case 0:
			{
				// プラットフォーム毎専用ファイル
				sFileName = res.loadFileJsonApp( "PC_SelectUiPartsPos" );
				break;
			}
			// iOS・Android
			case 1:
			case 2:
			{
				// プラットフォーム毎専用ファイル
				if( nPlatForm == (int)Configure.E_PlatForm.ANDROID ){
					sFileName = res.loadFileJsonApp( "And_SelectUiPartsPos" );
				}else if( nPlatForm == (int)Configure.E_PlatForm.IPHONE ){
					sFileName = res.loadFileJsonApp( "Ios_SelectUiPartsPos" );
				}
				break;
			}
		}
		// ファイル解析
		if( sFileName != null )
		{
			// json解析
			DataList data = LitJson.JsonMapper.ToObject<DataList>(sFileName);
			// A null parse result leaves any earlier PRF_PARAM in place. For a platform number
			// outside 0–2, sFileName stays empty.
			if( data != null )
			{
				// データリストをキャッシュ
				PRF_PARAM = data;
			}
		}
		
	}
}
