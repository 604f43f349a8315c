/*
 * Holds the puzzle board layout as static fields and loads the part positions for each platform.
 * Field initializers give the defaults. setup then overwrites the piece size, board size and
 * margins from the screen settings. It derives the SHIFT_ variants used when the real screen is
 * larger than the layout, and parses the platform's JSON into PRF_PARAM. setup must run before
 * other code reads these values, because derived fields are computed only at the time of the call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PuzzleDataのラッパー
/// </summary>
public class PuzzleData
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
		public PuzzleData.Data[] aDataList;
	}
	// テーブル要素
	public enum E_PrfParts
	{
		SHAKE = 0,
		CON_BUTTON,
		MOVE_BASE,
		MORRY_METTER,
		MISSION_BASE,
		ITEM_LIST,
		SCORE_METTER,
		POP_START,
		POP_CLEAR,
		POP_SHUFFLE,
		POP_SHAKE,
		PAETS_MAX,		//最大数
	};
	
	// チュートリアルレベルの種類
	public enum E_TutorialLevel
	{
		TUTORIAL_1 = 0,
		TUTORIAL_2,
		TUTORIAL_3,
		TUTORIAL_4,
		TUTORIAL_5,
		TUTORIAL_6,
		TUTORIAL_7,
		TUTORIAL_8,
		TUTORIAL_9,
		MAX
	}

	// プロフ情報
	public static DataList PRF_PARAM = null;

	// ピースサイズ
	public static float	PIESE_SIZE					= 64.0f;
	public static float	DISPLAY_WIDTH					= 540.0f;
	public static float	DISPLAY_HEIGH					= 960.0f;
	
	// ピースの並び
	public static int	PIECE_WIDTH_NUM				= 8;
	public static int	PIECE_HEIGH_NUM				= 9;
	
	// ピースの全体の大きさ
	public static float	PIECE_ALL_WIDTH				= PIESE_SIZE * PIECE_WIDTH_NUM;
	public static float	PIECE_ALL_HEIGH				= PIESE_SIZE * PIECE_HEIGH_NUM;
	
	// 余白の大きさ
	public static float	BLANK_HEIGH_ANDER				= 89.0f;
	/// <summary>
	/// With the defaults, (540 − 512) / 2 = 14 on each side.
	/// </summary>
	public static float	BLANK_WIDTH_LEFT				= (DISPLAY_WIDTH - PIECE_ALL_WIDTH) / 2;
	public static float	BLANK_WIDTH_RIGHT				= BLANK_WIDTH_LEFT;
	
	// ピースのズレサイズ
	public static float	SHIFT_SPACE_HEIGHT				= 0.0f;
	public static float	SHIFT_PIESE_SIZE_X				= PIESE_SIZE;
	public static float	SHIFT_PIESE_SIZE_Y				= PIESE_SIZE;
	
	// ピースの全体の大きさ
	public static float	SHIFT_PIECE_ALL_WIDTH			= PIECE_ALL_WIDTH;
	public static float	SHIFT_PIECE_ALL_HEIGH			= PIECE_ALL_HEIGH;
	
	// 余白の大きさ
	public static float	SHIFT_BLANK_HEIGH_ANDER		= BLANK_HEIGH_ANDER;
	public static float	SHIFT_BLANK_WIDTH_LEFT			= BLANK_WIDTH_LEFT;
	public static float	SHIFT_BLANK_WIDTH_RIGHT		= BLANK_WIDTH_RIGHT;
	
	//ピース移動速度
	public static float	PIESE_MOVE_SPEED				= 16;

	//チュートリアル枠の文字サイズ
	public static int		TUTORIAL_FONT_SIZE				= 24;
	
	//落ちてくるピースが、左右に振られるかどうか
	public static bool		SET_LEAF						= true;
	
	//チュートリアルの中での、パーティクル演出とガイドラインの移動が必要になるレベル
	public static List<int> LIST_TUTORIAL_LEVEL			= new List<int>();

	/// <summary>
	/// The list field's initializer runs before this body, so the list already exists when these
	/// entries are added.
	/// </summary>
	static PuzzleData()
	{
		LIST_TUTORIAL_LEVEL.Add(1);
		LIST_TUTORIAL_LEVEL.Add(3);
		LIST_TUTORIAL_LEVEL.Add(5);
		LIST_TUTORIAL_LEVEL.Add(7);
		LIST_TUTORIAL_LEVEL.Add(8);
		LIST_TUTORIAL_LEVEL.Add(10);
		LIST_TUTORIAL_LEVEL.Add(16);
		LIST_TUTORIAL_LEVEL.Add(61);
		LIST_TUTORIAL_LEVEL.Add(91);
	}

	//----------------------------------------------------------------------
	// @brief		初期化
	// @param[in]	プラットフォーム
	// @param[in]	スクリーンの設定情報
	//----------------------------------------------------------------------
	public static void setup(int nPlatForm,ScreenSetting set)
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
				sFileName = res.loadFileJsonApp( "PC_PuzzlePartsPos" );
				// ピースのサイズ (Slot版と同じサイズ(縦は７個分の大きさ)で作られた素材を使う)
				PIESE_SIZE = 64;
				// 外枠情報(手動で設定した値を使用する)
				DISPLAY_WIDTH  = set.manualWidth;
				DISPLAY_HEIGH  = set.manualHeight;
				// ピースの並び
				PIECE_WIDTH_NUM = 8;
				PIECE_HEIGH_NUM = 9;
				// ピースの全体の大きさ
				PIECE_ALL_WIDTH = (PIESE_SIZE * PIECE_WIDTH_NUM);
				PIECE_ALL_HEIGH = (PIESE_SIZE * PIECE_HEIGH_NUM);
				// ブランク右(位置は合わせておく)
				BLANK_WIDTH_RIGHT = (10);
				// ブランク高さ
				BLANK_HEIGH_ANDER = (26);

				//ピース移動速度
				PIESE_MOVE_SPEED = 16;

				//チュートリアル枠の文字サイズ
				TUTORIAL_FONT_SIZE = 20;

				// ブランク左(合わせ)
				BLANK_WIDTH_LEFT = DISPLAY_WIDTH - (PIECE_ALL_WIDTH + BLANK_WIDTH_RIGHT);

				//落ちてくるピースが、左右に振られるかどうか
				SET_LEAF = false;
				
				// WIN/Macではズレサイズは起こらない（起こったとしたら、縦16:9以下のゲームウインドウを使っている場合だけ）
				// ピースのズレサイズの取得
				SHIFT_SPACE_HEIGHT			= 0.0f;
				// On PC every SHIFT_ value copies its unshifted value. The left margin above takes
				// what remains after a fixed right margin of 10: a manual width of 540 leaves 540
				// − (512 + 10) = 18.
				SHIFT_PIESE_SIZE_X			= PIESE_SIZE;
				SHIFT_PIESE_SIZE_Y			= PIESE_SIZE;
				
				// ピースの全体の大きさ
				SHIFT_PIECE_ALL_WIDTH		= PIECE_ALL_WIDTH;
				SHIFT_PIECE_ALL_HEIGH		= PIECE_ALL_HEIGH;

				// 余白の大きさ
				SHIFT_BLANK_HEIGH_ANDER	= BLANK_HEIGH_ANDER;
				SHIFT_BLANK_WIDTH_LEFT		= BLANK_WIDTH_LEFT;
				SHIFT_BLANK_WIDTH_RIGHT	= BLANK_WIDTH_RIGHT;
				break;
			}
			// iOS・Android
			case 1:
			case 2:
			{
				// プラットフォーム毎専用ファイル
				if( nPlatForm == (int)Configure.E_PlatForm.ANDROID ){
					sFileName = res.loadFileJsonApp( "And_PuzzlePartsPos" );
				}else if( nPlatForm == (int)Configure.E_PlatForm.IPHONE ){
					sFileName = res.loadFileJsonApp( "Ios_PuzzlePartsPos" );
				}
				// ピースのサイズ (Slot版と同じサイズ(縦は７個分の大きさ)で作られた素材を使う)
				PIESE_SIZE = 64;
				// 外枠情報(手動で設定した値を使用する)
				DISPLAY_WIDTH  = set.manualWidth;
				DISPLAY_HEIGH  = set.manualHeight;
				// ピースの並び
				PIECE_WIDTH_NUM = 8;
				PIECE_HEIGH_NUM = 9;
				// ピースの全体の大きさ
				PIECE_ALL_WIDTH = (PIESE_SIZE * PIECE_WIDTH_NUM);
				PIECE_ALL_HEIGH = (PIESE_SIZE * PIECE_HEIGH_NUM);
				// ブランク左(位置は合わせておく)
				BLANK_WIDTH_LEFT = ((DISPLAY_WIDTH - PIECE_ALL_WIDTH) / 2);

				//ピース移動速度
				PIESE_MOVE_SPEED = 16;
				
				// ピースのズレサイズの取得
				SHIFT_SPACE_HEIGHT			= 0.0f;
				SHIFT_PIESE_SIZE_X			= PIESE_SIZE;
				SHIFT_PIESE_SIZE_Y			= PIESE_SIZE;

				// ピースの全体の大きさ
				SHIFT_PIECE_ALL_WIDTH		= PIECE_ALL_WIDTH;
				SHIFT_PIECE_ALL_HEIGH		= PIECE_ALL_HEIGH;

				// 余白の大きさ
				SHIFT_BLANK_HEIGH_ANDER	= BLANK_HEIGH_ANDER;
				SHIFT_BLANK_WIDTH_LEFT		= BLANK_WIDTH_LEFT;
				SHIFT_BLANK_WIDTH_RIGHT	= BLANK_WIDTH_RIGHT;
				// The SHIFT_ values start equal to the unshifted ones and are scaled by
				// ScreenMgnification only on an axis where the screen exceeds the layout.
				// Vertically, SHIFT_SPACE_HEIGHT becomes half the scaled leftover height: 100
				// spare pixels at 1.1 give (100 × 1.1) / 2 = 55.
				SystemInstance	system = AccessInstance<SystemInstance>.getComponent();
				// 横の空きを調べる
				float fBlankWidth = system.ScreenWidth - DISPLAY_WIDTH;	// スクリーンの横幅から枠を引いたもの
				// 縦の空きを調べる
				float fBlankHeight = system.ScreenHeight - DISPLAY_HEIGH;	// スクリーンの縦幅から枠を引いたもの
				// 横に空きがある場合
				if( fBlankWidth > 0 )
				{
					// 差分を計算
					SHIFT_PIESE_SIZE_X *= system.ScreenMgnification;
					// ピースの全体の大きさ
					SHIFT_PIECE_ALL_WIDTH		= (SHIFT_PIESE_SIZE_X * PIECE_WIDTH_NUM);
				}
				// 縦に空きがある場合
				if( fBlankHeight > 0 )
				{
					// 差分を計算
					SHIFT_BLANK_HEIGH_ANDER *= system.ScreenMgnification;
					// 縦に何スペースあけないといけないか
					SHIFT_SPACE_HEIGHT = (( fBlankHeight * system.ScreenMgnification) / 2);
					// 差分を計算
					SHIFT_PIESE_SIZE_Y *= system.ScreenMgnification;
					// ピースの全体の大きさ
					SHIFT_PIECE_ALL_HEIGH		= (SHIFT_PIESE_SIZE_Y * PIECE_HEIGH_NUM);
				}
				// 余白の大きさ
				SHIFT_BLANK_WIDTH_LEFT		= ((DISPLAY_WIDTH - SHIFT_PIECE_ALL_WIDTH) / 2);
				// The left margin just computed centres the scaled board within DISPLAY_WIDTH, and
				// the right margin mirrors it. At 1.1, 64 × 1.1 × 8 = 563.2 and (540 − 563.2) / 2
				// = −11.6, so the margin can go negative.
				SHIFT_BLANK_WIDTH_RIGHT	= SHIFT_BLANK_WIDTH_LEFT;
				break;
			}
		}
		// ファイル解析
		if( sFileName != null )
		{
			// json解析
			DataList data = LitJson.JsonMapper.ToObject<DataList>(sFileName);
			// PRF_PARAM is replaced only when parsing yields an object, so a null result leaves
			// the earlier data in place.
			if( data != null )
			{
				// データリストをキャッシュ
				PRF_PARAM = data;
			}
		}
	}
}
