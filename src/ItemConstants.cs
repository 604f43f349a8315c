/*
 * Defines item kinds and numeric item IDs, and converts between full item IDs and their parts. A
 * full ID is the decimal digits of a distribution code followed by those of a type ID, so
 * makeItemId builds one by joining strings and getDistType reads back the first three digits of an
 * eight-digit ID. makeUnlockReqId builds a request-unlock ID from a level number, and
 * getItemSprName builds a sprite name from a type number.
 */
using UnityEngine;

public class ItemConstants {
	/// <summary>
	/// MAX comes after the last item, so its value, 12, equals the number of items.
	/// </summary>
	public enum Item
	{
		CROSSFIRE = 0,		// クロスファイア
		THUNDER,			// サンダー
		TRADE,				// トレード
		CHANGE_COLOR,		// カラーチェンジ
		SHAKE,				// シェイク
		SPREAD,				// スプレッド
		CLONING,			// クローニング
		STOCHASTIC,			// ．
		DRAW_THREE,			// ドロー3
		DRAW_FIVE,			// ドロー5
		LIFE,				// ライフリカバリー
		PACK5,				// パック
		MAX,
	}
	/// <summary>
	/// Only IDs with exactly this many digits yield a distribution code, as with a three-digit code
	/// such as 100 joined to a five-digit type ID such as 11001.
	/// </summary>
	public const int FULL_ID_LENGTH						= 8;
	// アイテムID
	// 100 OC用
	public const uint ITEM_ID_RC						= 100;
	// 11000 ゲイン用
	// 11001 スプレッド
	public const uint ITEM_ID_SPREAD					= 11001;
	// 11002 クローニング
	public const uint ITEM_ID_CLONING					= 11002;
	// 11003 クロスファイア
	public const uint ITEM_ID_CROSSFIRE					= 11003;
	// 12000 ディフェンス用
	// 12001 サンダー
	public const uint ITEM_ID_THUNDER					= 12001;
	// 12002 トレード
	public const uint ITEM_ID_TRADE						= 12002;
	// 12003 カラーチェンジ
	public const uint ITEM_ID_CHANGE_COLOR				= 12003;
	// 13000 セルフ操作
	//  13001 ドロー5
	public const uint ITEM_ID_DRAW_FIVE					= 13001;
	//  13002 ドロー3
	public const uint ITEM_ID_DRAW_THREE				= 13002;
	// 14000 バフ
	//  14001 ライフマックス
	public const uint ITEM_ID_LIFE_MAX					= 14001;
	//  14002 ライフプラス1
	public const uint ITEM_ID_LIFE_PLUS1				= 14002;
	// 15000 妨害
	//  15001 ．
	public const uint ITEM_ID_STOCHASTIC				= 15001;
	//  15002 シェイク
	public const uint ITEM_ID_SHAKE						= 15002;
	// 16000 サポート
	//  16001〜16014 サポート1〜15
	public const uint ITEM_ID_SUPPORT_15				= 16001;
	public const uint ITEM_ID_SUPPORT_30				= 16002;
	public const uint ITEM_ID_SUPPORT_45				= 16003;
	public const uint ITEM_ID_SUPPORT_60				= 16004;
	public const uint ITEM_ID_SUPPORT_75				= 16005;
	public const uint ITEM_ID_SUPPORT_90				= 16006;
	public const uint ITEM_ID_SUPPORT_105				= 16007;
	public const uint ITEM_ID_SUPPORT_120				= 16008;
	public const uint ITEM_ID_SUPPORT_135				= 16009;
	public const uint ITEM_ID_SUPPORT_150				= 16010;
	public const uint ITEM_ID_SUPPORT_165				= 16011;
	public const uint ITEM_ID_SUPPORT_180				= 16012;
	public const uint ITEM_ID_SUPPORT_195				= 16013;
	public const uint ITEM_ID_SUPPORT_210				= 16014;
	// 17000 リクエスト
	//  17001〜17014 リクエスト1〜15
	public const uint ITEM_ID_REQUEST_15				= 17001;
	public const uint ITEM_ID_REQUEST_30				= 17002;
	public const uint ITEM_ID_REQUEST_45				= 17003;
	public const uint ITEM_ID_REQUEST_60				= 17004;
	public const uint ITEM_ID_REQUEST_75				= 17005;
	public const uint ITEM_ID_REQUEST_90				= 17006;
	public const uint ITEM_ID_REQUEST_105				= 17007;
	public const uint ITEM_ID_REQUEST_120				= 17008;
	public const uint ITEM_ID_REQUEST_135				= 17009;
	public const uint ITEM_ID_REQUEST_150				= 17010;
	public const uint ITEM_ID_REQUEST_165				= 17011;
	public const uint ITEM_ID_REQUEST_180				= 17012;
	public const uint ITEM_ID_REQUEST_195				= 17013;
	public const uint ITEM_ID_REQUEST_210				= 17014;
	// 18000 チャージ
	//  18001〜18014 チャージ1〜15
	public const uint ITEM_ID_CHARGE_15					= 18001;
	public const uint ITEM_ID_CHARGE_30					= 18002;
	public const uint ITEM_ID_CHARGE_45					= 18003;
	public const uint ITEM_ID_CHARGE_60					= 18004;
	public const uint ITEM_ID_CHARGE_75					= 18005;
	public const uint ITEM_ID_CHARGE_90					= 18006;
	public const uint ITEM_ID_CHARGE_105				= 18007;
	public const uint ITEM_ID_CHARGE_120				= 18008;
	public const uint ITEM_ID_CHARGE_135				= 18009;
	public const uint ITEM_ID_CHARGE_150				= 18010;
	public const uint ITEM_ID_CHARGE_165				= 18011;
	public const uint ITEM_ID_CHARGE_180				= 18012;
	public const uint ITEM_ID_CHARGE_195				= 18013;
	public const uint ITEM_ID_CHARGE_210				= 18014;
	// 19000 アンロック・ライフ
	//  19001 ライフアイテム
	public const uint ITEM_ID_REQUEST_LIFE_PLUS1		= 19001;
	// 20000 レインボーコイン
	public const uint ITEM_ID_RAINBOW_COIN				= 20001;
	// 13はギフトドロー３
	public const uint ITEM_TYPE_GIFT_DRAW3				= 13;
	// 14はギフトライフ
	public const uint ITEM_TYPE_GIFT_LIFE				= 14;
	// 16はライフサポート
	public const uint ITEM_TYPE_GIFT_UNLOCK				= 16;
	// 17はライフリクエスト
	public const uint ITEM_TYPE_REQUEST_UNLOCK			= 17;
	// 19はライフリクエストの+1
	public const uint ITEM_TYPE_REQUEST_LIFE			= 19;
	/// <summary>
	/// Three-digit distribution codes, the first part of a full item ID.
	/// </summary>
	public const uint DIST_TYPE_PURCHACED				= 100;
	public const uint DIST_TYPE_FREE					= 200;
	public const uint DIST_TYPE_SALE					= 700;
	public static string ITEM_NAME = "Ats00_Item_";
	/// <summary>
	/// Followed by a three-digit index, this forms an eight-digit request-unlock ID.
	/// </summary>
	private static string HEAD_UNLOCK_REQUEST = "20017";
	public static string getItemSprName(int nItemType)
	{
		// D2 pads to at least two digits: 5 gives Ats00_Item_05, 123 gives Ats00_Item_123.
		return ITEM_NAME + nItemType.ToString( "D2" );
	}
	public static uint getDistType( uint nItemId )
	{
		string buffStr = nItemId.ToString();
		// Any other length, such as the bare type ID 11001, returns 0.
		if( buffStr.Length == FULL_ID_LENGTH  ) {
			string buffDistStr = buffStr.Substring( 0,3 );
			uint nRtnDist = 0;
			// For 20012002 the first three digits parse to 200.
			if (  uint.TryParse( buffDistStr, out nRtnDist )  ) {
				return nRtnDist;
			}
			else {
				return 0;
			}
		}
		else {
			return 0;
		}
	}
	public static uint makeUnlockReqId( int nLevelId )
	{
		// 15単位でリクエストが来る。000~005で指定
		int nReqId = nLevelId / 15;
		string buffResult = HEAD_UNLOCK_REQUEST + nReqId.ToString("000");
		// Unlike makeItemId, this throws on a string that isn't a number, as with the negative
		// index from a level of -15 or below.
		return uint.Parse( buffResult );
	}
	public static uint makeItemId( uint dist, uint type_id )
	{
		string buffResult	= dist.ToString() + type_id.ToString();
		uint nRtn			= 0;
		// If the joined digits exceed uint.MaxValue, TryParse fails, the error is logged and 0 is
		// returned; for dist 100 and type_id 12001 the result is 10012001.
		if ( uint.TryParse( buffResult, out nRtn )) {
			return nRtn;
		}
		else {
			DebugUtil.LogError( "uint parse error" );
			return 0;
		}
	}
}
