/*
 * Declares the shared constants and state of the play screen and builds its board. The
 * constructor's init allocates the working lists and zeroed mission counters; setupPlayAction then
 * stores the parent objects and level data, computes board and margin sizes, and calls
 * makePlayAction. makePlayAction decodes each cell of the level's string grid into a SquareObj and
 * a PeaceObj, passing them through makeSquareInit and makePieceInit, which fill the warp,
 * aryMakePeaceSquare, jelly, big-obstacle and fixed-square lists. The tutorial helpers hide every
 * non-blank piece except the highlighted ones and, in many steps, switch nScean to SCEAN_TUTORIAL
 * after saving the old scene in nSceanOld. The item helper turns random normal pieces into
 * specials, and the effect helpers hand requests to a PieceEffectManager whose finish callback is
 * playWindow.endEffect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///プレイ画面の宣言
/// </summary>
public abstract class PlayWindowDeclaration
{
	protected const int	CHANGE_PEACE_TIME = 10;
	protected const int	HELP_PEACE_TIME = 150;
	protected const int	DESTROY_PEACE_NUM = 3;
	protected const int CHANGE_SPECIAL_NUM = 6;
	protected const int CHANGE_RAINBOW_NUM = 12;
	protected const int SHAKE_ALL_TIME = 150;
	protected const int SHAKE_TIME = 75;
	protected const int SHAKE_MES_TIME = 30;
	protected const int SHUFFLE_TIME = 15;

	//シーン
	protected const int	SCEAN_FALL = 0;				//ピース落下中
	protected const int	SCEAN_CHECK_BLANK = 1;		//横が揃ったピースの残りを削除したり、移動中のピースがあるかチェック
	protected const int	SCEAN_PLAY = 2;				//プレイ中
	protected const int	SCEAN_WIN_SLOT_SET_CROSS = 3;	//ゲームクリアに向けてスロット回転クロスモード
	protected const int	SCEAN_WIN_SLOT_SET_COLOR = 4;	//ゲームクリアに向けてスロット回転事色
	protected const int	SCEAN_WIN_SLOT_DESTROY = 5;	//ゲームクリアに向けて横揃えたやつを削除
	protected const int SCEAN_WIN_SLOT_CHANGE = 6;	//ゲームクリアに向けてスロット横揃えで出たやつを光らす
	protected const int	SCEAN_DESTROY = 7;			//ピース削除演出
	protected const int SCEAN_REACH = 8;			//リーチ演出
    protected const int SCEAN_CLEAR_BONUS_SPECIAL = 9;	//ゲームクリア後ボーナス（スペシャル）
    protected const int SCEAN_CLEAR_BONUS_SET = 10;	//ゲームクリア後ボーナス（ピース固まる）
    protected const int SCEAN_CLEAR_BONUS = 11;	//ゲームクリア後ボーナス
	protected const int	SCEAN_USE_ITEM = 12;		//アイテム使用ボーナス
	protected const int SCEAN_SHAKE = 13;			//シェイク演出
	protected const int SCEAN_JELLY = 14;			//ゼリー侵食演出
	protected const int SCEAN_TUTORIAL = 15;		//チュートリアルシーン
	protected const int SCEAN_SHUFFLE_BEFORE = 16;		//混ぜるシーン
	protected const int SCEAN_SHUFFLE = 17;		//混ぜるシーン
	protected const int SCEAN_WAIT = 18;		//何もしないシーン
	protected const int SCEAN_DOUBLE_SELECT_WAIT = 19;	// idle while two specials are selected
	protected const int SCEAN_WIN_PIECE_SLOT = 20;	// idle
	protected const int SCEAN_SHAKE_END = SCEAN_WAIT;	// idle: a shake or shuffle ends in it, and a kettle effect that ends in it (actionUpdateDestroy waits in 18) starts the fall

	//ゲーム状態
	protected const int	GAME_PLAY = 0;			//ゲーム中
	protected const int	GAME_CLEAR_POP = 1;	//ゲームクリア演出Tの文字が出る時
	protected const int	GAME_CLEAR_SLOT = 2;	//ゲームクリア演出ピースをT位置まで移動
	protected const int	GAME_CLEAR_SPECIAL = 3;	//ゲームクリア演出で移動が全部終わって超ピース判定まで
	protected const int	GAME_CLEAR_BONUS = 4;	//ゲームクリア演出で移動残りがあるやつ判定まで
	protected const int	GAME_CLEAR = 5;		//ゲームクリア後
	protected const int	GAME_OVER_SLOT = 6;	//ゲームオーバー時スロットにあるピースを画面から消す
	protected const int	GAME_OVER_DROW_OVER = 7;//ゲームオーバー時スロットにあるピースを画面から消す終わったのでカウント開始
	protected const int	GAME_OVER_NOT_DROW = 8;//ゲームオーバー時スロットにあるピースがスロットからなくなったので表示開始
	// States in which updateMoveCount counts a move as made after a clear; nothing sets them yet.
	protected const int	GAME_STATE_INIT = 9;
	protected const int	GAME_STATE_PLAY = 12;
	protected const int	GAME_STATE_FEVER_TIME = 10;
	protected const int	GAME_STATE_SPECIAL_TIME = 11;

	//スコアタイプ
	protected const int	SCORE_TYPE_LINE = 0;		//通常消し
	protected const int	SCORE_TYPE_DEL = 1;		//削除消し
	protected const int	SCORE_TYPE_SPECIAL = 2;	//特殊ピース消し
	protected const int	SCORE_TYPE_SPECIAL_MATCH = 3;	//スペシャルマッチ
	protected const int	SCORE_TYPE_CAP = 4;		//カップ消し
	protected const int	SCORE_TYPE_MAT = 5;	//マット消し
	protected const int	SCORE_TYPE_BLACK = 6;	//ブラック消し
	protected const int	SCORE_TYPE_FROZEN = 7;	//フローズン消し
	protected const int	SCORE_TYPE_KETTLE_HIT = 8;	//ケトル消し
	protected const int	SCORE_TYPE_KETTLE_DEL = 9;	//ケトル消し
	protected const int	SCORE_TYPE_POT_HIT = 10;	//ポット消し
	protected const int	SCORE_TYPE_POT_DEL = 11;	//ポット消し
	protected const int	SCORE_TYPE_MACARON = 12;	//マカロン消し
	protected const int	SCORE_TYPE_MIST = 13;	//ミスト消し
	protected const int SCORE_TYPE_KITCHIN_TIMER_1 = 14; //キッチンタイマー消し12
	protected const int SCORE_TYPE_KITCHIN_TIMER_2 = 15; //キッチンタイマー消し11
	protected const int SCORE_TYPE_KITCHIN_TIMER_3 = 16; //キッチンタイマー消し10
	protected const int SCORE_TYPE_KITCHIN_TIMER_4 = 17; //キッチンタイマー消し9
	protected const int SCORE_TYPE_KITCHIN_TIMER_5 = 18; //キッチンタイマー消し8
	protected const int SCORE_TYPE_KITCHIN_TIMER_6 = 19; //キッチンタイマー消し7
	protected const int SCORE_TYPE_KITCHIN_TIMER_7 = 20; //キッチンタイマー消し6
	protected const int SCORE_TYPE_KITCHIN_TIMER_8 = 21; //キッチンタイマー消し6
	/// <summary>
	/// One past the last score type; init creates exactly this many lists in aryScore, one for each
	/// type 0 to 21, so a new score type must stay below it or be added before it.
	/// </summary>
	protected const int	SCORE_TYPE_MAX = 22;	//MAX

	//ピースの最大数
	protected const int	MAX_PIEACE_TYPE_NUM = 5;

	// Direction of the next selected piece (bit flags)
	protected const int DIRECTION_FLAG_NONE = 0;
	/// <summary>
	/// Each flag is a distinct power of two so several directions can be combined with bitwise OR
	/// and tested with AND; for example LEFT | UP gives 2 | 8 = 10, and NONE (0) means no bit is
	/// set.
	/// </summary>
	protected const int DIRECTION_FLAG_LEFT = 2;
	protected const int DIRECTION_FLAG_RIGHT = 1;
	protected const int DIRECTION_FLAG_UP = 8;
	protected const int DIRECTION_FLAG_DOWN = 4;

	// Square kinds of an older board format read by deleteSelectPieace; no square takes these values.
	protected static class SquareSet {
		public enum SQUARE_BASE_STATE { STOP = -1 }
		public enum SQUARE_STATE { OBSTACLE = -1, BIG_OBSTACLE = -2 }
	}

	//プレイワインドウベース

	//画像リスト
	protected Sprite[][][] arySprite;
	//ピースの二次元配列
	protected List<List<PeaceObj>> aryPiece;
	//プレイ画面マス目の2次元配列
	protected List<List<SquareObj>> arySquare;
	//選択中のピース直列
	protected List<PeaceObj> lSelectPeace;
	//落下中のピース
	protected List<PeaceObj> aryFallPieace;
	//スロットのNo
	protected int nSelectType;
	//削除するピース
	protected List<PeaceObj> aryDestroyObj;
	//ワープ移動先
	protected List<SquareObj> aryWarpArrive;
	//ワープ移動元
	protected List<SquareObj> aryWarpStart;
	//ゼリー
	protected List<PeaceObj> aryJelly;
	//移動しないマス
	protected List<SquareObj> aryFixSquareObj;
	//ゴミが生成するマス
	protected List<FlowInfo> aryMakeFlowPiece;
	//消えるポンド
	protected List<PeaceObj> aryFlowPiece;
	//スロットボーナス
	protected List<SlotBonusData.Data> arySlotBonus;
	//変化ピース
	protected List<PeaceObj> arySlotChangePeace;
	//スロットボーナス
	protected SlotBonusData.Data dataSlotBonus;
	//ヒント
	protected List<PeaceObj> aryHelpSelect;
	//削除する枠
	protected List<PeaceObj> aryDestroyFramePeace;
	//削除するピース
	protected List<PeaceObj> aryDestroyPeace;
	//削除演出リスト
	protected List<PeaceObj> aryDestroyPeaceEff;
	//削除演出(障害物）リスト
	protected List<PeaceObj> aryDestroyObstacleEff;
	//スペシャル削除演出
	public class SpecialEffect
	{
		public List<PeaceObj> aryDelPeace;
		public List<PeaceObj> aryAroundPeace;
		public int nSpecialType;
		public PeaceObj obj;
		public float fTimer;
	}
	//削除演出カウントリスト
	protected List<SpecialEffect> aryDestroyPeaceCount;
	//追加できるスペース
	protected List<SquareObj> aryMakePeaceSquare;
	//ボーナスで出るピース
	protected List<PeaceObj> aryClearBonusPiece;
	//スペシャルに変わるピース
	protected List<PeaceObj> aryClearBonusSpecial;
	//アイテムで変化するピース
	protected List<DataItem> useItemList;
	//チュートリアルで使用するリスト
	protected List<PeaceObj> aryTutorial;
	//チュートリアルでのチェック中ピース
	protected List<PeaceObj> aryTutorialCheck;
	//スペシャル同士の組み合わせ
	public static int	SPECIAL_RED_DOUBLE 		= 2;
	/// <summary>
	/// Each value equals the sum of two colour weights, 1 for red, 4 for blue, 16 for white and 64
	/// for rainbow, so every pair gives a different number; for example RED_BLUE is 1 + 4 = 5,
	/// BLUE_WHITE is 4 + 16 = 20 and RAINBOW_DOUBLE is 64 + 64 = 128.
	/// </summary>
	public static int	SPECIAL_RED_BLUE 			= 5;
	public static int	SPECIAL_BLUE_DOUBLE 		= 8;
	public static int	SPECIAL_RED_WHITE 		= 17;
	public static int	SPECIAL_BLUE_WHITE 		= 20;
	public static int	SPECIAL_WHITE_DOUBLE 		= 32;
	public static int	SPECIAL_RED_RAINBOW 		= 65;
	public static int	SPECIAL_BLUE_RAINBOW 		= 68;
	public static int	SPECIAL_WHITE_RAINBOW 	= 80;
	public static int	SPECIAL_RAINBOW_DOUBLE 	= 128;
	protected List<List<SpecialEffect>> arySpecialEff;
	//得点配列
	protected List<List<Vector2>>	aryScore;
	//今回のプレイで消したピースの残り数
	protected List<int>		aryMissionPeace;
	//今回のプレイで消したマットの数
	protected List<int>		aryMissionMat;
	//今回のプレイでの、ケトルを溜めるのに払ったピースの数
	protected List<int>		aryMissionKettle;
	//スペシャルの数
	protected List<int> aryMissionSpecial;
	//非表示リストにしたピース
	protected IList<PeaceObj> noActivePeace;
	//交換チェック中リスト
	protected PeaceObj pCheckTrade;
	//通常ピースリスト
	protected List<PeaceObj>	aryNormalPiece;

	//消えるまで後1ターンリスト
	protected List<PeaceObj>	aryShuffleNormal;
	//種類順の通常ピースリスト
	protected List<List<PeaceObj>>	aryPeaceTypeNum;
	//Shuffle中の実処理で使うリスト
	protected List<List<PeaceObj>>	aryShufflePiece;
	protected List<List<PeaceObj>>	aryShuffleFrozen;
	protected List<PeaceObj>	aryShuffleSpecial;

	//プレイ画面パーツ
	protected PlayWindow		playWindow;
	protected GameObject		gmMovePanel;
	protected GameObject		gmPopShake;
	protected GameObject		gmPopShuffle;
	protected List<BigObstacleObj> aryBigObstacle;

	//アクション関連
	//全てのラインの続く限りの長さ
	protected float				nAllPeaceWidth;
	protected float				nAllPeaceHeigth;
	protected float				nPiaceRadius;
	//画面の空きサイズ
	protected float				nBlankWidth;
	protected float				nBlankHeigth;

	protected int				nGameState;	//ゲームの状態(ゲーム中かゲームクリア演出かゲームオーバー演出か演出をわけて表示時間を変えている）
	protected int				nScean;		//ゲーム中の場面(木や雨、ピース移動にわかれてる)
	protected int				nSceanOld;	//一つ前のシーン
	protected int				nSceanNext;	//次のシーン
	protected int				nUseItemld;	//使用中のアイテム
	protected int				nPieceTypeNum;	//	使用するピースの数
	protected int				nCount;		//場面カウンター(ゲームクリアまで何コンポするか、ストップウォッチ演出、ゼリー侵食演出
	protected int				nCountOld;	//保存用場面カウンター(アイテムを使って移動できるピースがなくなった時その次移動できなくなる数用）
	protected int				nHelpCount;	//ヒント演出終了判定カウント
	protected int				nSlotSetCount;//スロット内ピース整頓カウント
	protected int				nPeaceDrowNum;//ピースが出来た数

	protected float				fTimer;	//タイマー
	protected bool				bReach;	//リーチフラグ
	protected bool				bGameEnd;	//ゲーム終了のフラグ
	protected bool				bPieceMove;	//ピースが動いているかどうかのフラグ
	protected bool				bErosionJelly;	//ゼリー侵食演出中フラグ
	protected int				nTutorialLevel;	//チュートリアルのレベル

	protected ActCheckMouseOver	checkMouse;	//ピース操作管理変数
	protected LevelGameData		gameData;	//ゲームデータ
	protected ActionMain		cParent;	//共通管理クラス
	protected GameObject		gmParent;	//親オブジェクト
	protected TutorialWindow	filter;		//チュートリアル用黒フィルター
	protected SoundManager		sndManeger;	//サウンド管理
	protected PieceEffectManager pieceEffManeger;	//ピースのエフェクト管理
	protected int				nDeleteRainbowNum;	//前回のプレイで消したレインボーの数

	/// <summary>
	/// Only allocates and zeroes state through init; the board itself does not exist until
	/// setupPlayAction is called.
	/// </summary>
	public PlayWindowDeclaration()
	{
		init( );
	}

	//変数初期化
	private void init()
	{
		//ゲーム状態保持变数
		nGameState			= GAME_PLAY;
		//選択中のピース直列
		lSelectPeace		= new List<PeaceObj>();
		//落下中のピース
		aryFallPieace		= new List<PeaceObj>();
		//消えるピースの種類
		nSelectType			= 0;
		//消えるピース
		aryDestroyObj		= new List<PeaceObj>();
		//非表示リスト
		noActivePeace		= new List<PeaceObj>();
		//得点配列
		aryScore			= new List<List<Vector2>>();
		//スロットボーナス
		arySlotBonus		= new List<SlotBonusData.Data>();
		//変化ピース
		arySlotChangePeace = new List<PeaceObj>();
		//ヒントリスト
		aryHelpSelect		= new List<PeaceObj>();
		//削除枠リスト
		aryDestroyFramePeace		= new List<PeaceObj>();
		//削除リスト
		aryDestroyPeace		= new List<PeaceObj>();
		//変化できるマス
		aryMakePeaceSquare	= new List<SquareObj>();
		//削除演出リスト
		aryDestroyPeaceEff		= new List<PeaceObj>();
		//ボーナスで出るピース
		aryClearBonusPiece		= new List<PeaceObj>();
		//スペシャルに変わるピース
		aryClearBonusSpecial	= new List<PeaceObj>();
		//通常ピースリスト
		aryNormalPiece		= new List<PeaceObj>();
		//種類ごとの通常ピースリスト
		aryPeaceTypeNum		= new List<List<PeaceObj>>();
		//チェック中リスト
		aryTutorial		= new List<PeaceObj>();
		//新しいチェック中リスト
		aryTutorialCheck		= new List<PeaceObj>();
		// Only the outer list is created here; no inner effect lists are added during
		// initialisation.
		arySpecialEff		= new List<List<SpecialEffect>>();
		//ピースが動いているかどうかのフラグ
		bPieceMove			= false;	
		//ゼリー浸食エフェクト実行中
		bErosionJelly		= false;	
		//チュートリアル用の変数
		nTutorialLevel	= 0;
		// The sound manager is the shared singleton instance, while each play window builds its
		// own PieceEffectManager for the effect helpers below.
		sndManeger	= Singleton<SoundManager>.getInstance();
		pieceEffManeger = new PieceEffectManager( );
		//スペシャル消去のエフェクトをかける対象
		aryDestroyPeaceCount = new List<SpecialEffect>();
		fTimer			= 0.0f;
		//消す障害物の演出のためのリスト
		aryDestroyObstacleEff = new List<PeaceObj>( );
		//混ぜるシーンに使うリスト
		aryShufflePiece		= new List<List<PeaceObj>>();
		//消えるまで後1ターン
		aryShuffleNormal		= new List<PeaceObj>();
		aryShuffleFrozen		= new List<List<PeaceObj>>();
		aryShuffleSpecial		= new List<PeaceObj>();
		//シーンカウンター
		nCount			= 0;
		//シーンカウンター
		nCountOld			= 0;
		//ヒント演出終了判定カウンター
		nHelpCount			= 0;
		//スロット整列カウンタ
		nSlotSetCount		= 0;
		//ピース生成数カウンタ
		nPeaceDrowNum		= 0;
		//ゲーム終わったフラグ（ミッションクリア時要らない処理が走らないよう用）
		bGameEnd = false;
		//砂時計使用中のID
		nUseItemld = 0;
		//使用するピースの数
		nPieceTypeNum = 0;
		//前回のプレイで消したレインボーの数
		nDeleteRainbowNum = 0;
		// Creates one empty score list for each score type index, so aryScore[type] is valid for
		// every type below SCORE_TYPE_MAX.
		for( int i = 0; i < SCORE_TYPE_MAX; i++ )
		{
			aryScore.Add( new List<Vector2>() );
		}
		//ミッションに使用するデータ
		aryMissionPeace = new List<int>();
		aryMissionMat	= new List<int>();
		aryMissionSpecial = new List<int>( );
		aryMissionKettle = new List<int>( );
		for( int i = 0; i < MissionWindow.MISSION_PIECE_TYPE_MAX; i++ )
		{
			aryMissionPeace.Add( 0 );
		}
		for( int i = 0; i < MissionWindow.MISSION_MAT_TYPE_MAX; i++)
		{
			aryMissionMat.Add(0);
		}
		// The special-piece mission counter has a fixed length of seven, unlike the other mission
		// lists whose lengths come from MissionWindow constants.
		for( int i = 0;  i < 7; i++)
		{
			aryMissionSpecial.Add( 0 );
		}
		for( int i = 0; i < MissionWindow.MISSION_KETTLE_TYPE_MAX; i++ )
		{
			aryMissionKettle.Add( 0 );
		}
	}

	//プレイ画面用の初期化
	public void setupPlayAction( ActionMain parent, GameObject gmParent ,GameObject gmActionMain, LevelGameData gameData, Camera cme, GameObject gmMovePanel )
	{
		// All three scene fields start at SCEAN_WAIT, the idle scene, so nothing plays until a
		// later step sets another scene.
		nScean			= SCEAN_WAIT;
		nSceanOld		= SCEAN_WAIT;
		nSceanNext		= SCEAN_WAIT;
		this.cParent	= parent;
		this.gmParent	= gmParent;
		this.gameData	= gameData;
		// The colour count must be stored before makePlayAction runs, because makeNormalPieceInit
		// draws random piece types from it while the board is built.
		nPieceTypeNum = gameData.nColor;
		List<List<string>> aryList	= gameData.listPeace;
		
		//全てのラインの続く限りの長さ
		this.nAllPeaceWidth 	= PuzzleData.PIECE_WIDTH_NUM		* PuzzleData.PIESE_SIZE;
		this.nAllPeaceHeigth 	= PuzzleData.PIECE_HEIGH_NUM		* PuzzleData.PIESE_SIZE;
		this.nPiaceRadius		= PuzzleData.PIESE_SIZE				/ 2.0f;
		//	画面の空きサイズ
		this.nBlankWidth		= PuzzleData.DISPLAY_WIDTH		- this.nAllPeaceWidth;
		this.nBlankHeigth		= PuzzleData.DISPLAY_HEIGH		- this.nAllPeaceHeigth;

		this.gmMovePanel = gmMovePanel;

		// Runs last, after gameData, gmParent and gmMovePanel are stored, because the board
		// builders read all of them.
		makePlayAction(aryList, cme);
	}

	/// <summary>
	/// Every board list is recreated here, so a second call replaces the previous board's
	/// registrations instead of appending to them; this also replaces the aryMakePeaceSquare list
	/// that init created.
	/// </summary>
	private void makePlayAction( List<List<string>> aryList, Camera cme ) 
	{
		//移動しない盤面データリスト
		aryFixSquareObj = new List<SquareObj>();
		//移動先定義リスト
		aryWarpArrive = new List<SquareObj>();
		//移動先からのスタート地点定義リスト
		aryWarpStart = new List<SquareObj>();
		//ゴミの生成地点リスト
		aryMakePeaceSquare = new List<SquareObj>();
		//桁外大型障害物
		aryBigObstacle = new List<BigObstacleObj>();
		//ゼリーリスト
		aryJelly = new List<PeaceObj>();
		//盤面データリスト
		arySquare = new List<List<SquareObj>>();
		//ピースリスト
		aryPiece = new List<List<PeaceObj>>();
		//ピースの操作管理
		checkMouse 			= new ActCheckMouseOver();

		// Outer index i is the row (y) and inner index j the column (x), so each cell position is
		// recorded as Vector2(j, i).
		for( int i = 0; i < aryList.Count; i++ )
		{
			List<PeaceObj>		arySize 	= new List<PeaceObj>();
			// This local row list hides the field of the same name, which is why the finished row
			// is added through this.arySquare below.
			List<SquareObj>		arySquare 	= new List<SquareObj>();
			for( int j = 0; j < aryList[i].Count; j++ )
			{
				SquareObj		square	= new SquareObj();
				PeaceObj		piece	= new PeaceObj();

				// uint.Parse throws for a cell string that is not a decimal unsigned number, so
				// the level grid must contain only such values.
				uint			nBuff	= uint.Parse(aryList[i][j]);

				//マス目の状態をビット列から引っ張る
				int				nPeace				= (int)(nBuff	>> 0	& 0x000F);
				int				nPeaceProperty		= (int)(nBuff	>> 4	& 0x0007);
				int				nSquareBaseState	= (int)(nBuff	>> 7	& 0x0003);
				int				nSquareState		= (int)(nBuff	>> 9	& 0x000F);
				int				nLine				= (int)(nBuff	>> 13	& 0x000F);

				//マス目作成
				square.setupSquare( nSquareBaseState, nSquareState, nLine, new Vector2( j, i ) );

				//ピース作成
				piece.setupPeace( playWindow, gmMovePanel, nPeace, new Vector2( j, i ) );

				//マス目のデータを見てどの特殊マス目か判別
				makeSquareInit( square, piece, nSquareBaseState, nSquareState );

				//ピース処理追加
				makePieceInit( square, piece, nPeace, nPeaceProperty, ( i * 9 + j ).ToString() );

				arySquare.Add( square );
				arySize.Add( piece );

				//動かないマス目登録
				if( !square.bMove )
				{
					aryFixSquareObj.Add( square );
				}
			}

			aryPiece.Add( arySize );

			this.arySquare.Add( arySquare );
		}
		// The mouse checker is handed the grid only after every row exists, together with the
		// board extent computed in setupPlayAction.
		checkMouse.setPeaceObj( cme, aryPiece, nAllPeaceWidth, nAllPeaceHeigth );
	}

	//マス目の状態を見て変化するピースの指示
	protected void makeSquareInit( SquareObj square, PeaceObj piece, int nSquareBaseState, int nSquareState ) 
	{																																													   
		//スペシャルなマスの判定						
		switch( nSquareState )
		{
		// Square states 0 and 5–15, which the 4-bit field allows, match no case and give the
		// square no special role.
		case 1:	//ゴミを作るマスの登録
			aryMakePeaceSquare.Add(square);
			break;
		case 2:	//移動先の登録
			square.bPass = false;
			aryWarpArrive.Add(square);
			break;
		case 3:	//移動元の登録
			aryWarpStart.Add(square);
			break;
		// A frozen square is both impassable and immovable, and it flags the piece standing on it
		// as frozen.
		case 4:	//凍ったマス
			square.bPass = false;
			square.bMove = false;
			piece.bFrozonPiece = true;
			break;
		}																															

		//ブロック（動けないマス）判定
		if( nSquareBaseState == 0 )
		{
			square.bPass = false;
			square.bMove = false;
		}
		//親セット
		square.setParent( gmParent );
		// The parent is set before the position is applied.
		square.setPosition( );

	}

	protected void makePieceInit( SquareObj square, PeaceObj piece, int nPeaceType, int nPeaceProperty, string sName )
	{
		// Kind 0 and kinds 7–15 match no case, so the piece keeps only what setupPeace gave it.
		switch( nPeaceType )
		{
		case 0:	//空
			break;
		case 1:	//通常
			makeNormalPieceInit( piece, nPeaceProperty, sName );
			break;
		case 2:	//ブラック
			makeBlackPieceInit( piece, sName );
			break;
		case 3:	//カップ
			makeStonePieceInit( square, piece, nPeaceProperty, sName );
			break;
		case 4:	//ケトル
			makeKettlePieceInit( square, piece, sName );
			break;
		case 5:	//ゼリー
			makeJellyPieceInit( square, piece, sName );
			break;
		case 6:	//キッチンタイマー
			makeTimePieceInit( square, piece, nPeaceProperty, sName );
			break;
		}
	}

	private void makeNormalPieceInit( PeaceObj piece, int nPeaceProperty, string sName )
	{
		int				nType	= 0;

		// Only normal and kitchen-timer pieces are given bDrowPeace in this file.
		piece.bDrowPeace = true;
		//ピースのランダム処理
		if( nPeaceProperty <= (int)PeaceObj.PEACEDRECTION.UNDEFINDE )		//ランダムにする
		{
			nType	= Utility.getRandomInt( 0, nPieceTypeNum  );
		}
		else 
		{
			nType	= nPeaceProperty - 1;
		}
		piece.setPeace( nType, sName );
		piece.setPosition( );
		piece.setParent( gmParent );
	}

	private void makeBlackPieceInit( PeaceObj piece, string sName )
	{
		// Black pieces always use type 0.
		piece.setPeace( 0, sName );
		piece.setPosition( );
		piece.setParent( gmParent );
	}

	private void makeStonePieceInit( SquareObj square, PeaceObj piece, int nPeaceProperty, string sName )
	{
		//カップピース処理
		//動かないマスにする
		square.bPass = false;
		square.bMove = false;
		// The cup takes the cell's property value and then type 0, like the other obstacle pieces.
		piece.setCoffeeCup( nPeaceProperty );
		piece.setPeace( 0, sName );
		piece.setPosition( );
		piece.setParent( gmParent );
	}

	private void makeKettlePieceInit( SquareObj square, PeaceObj piece, string sName )
	{
		//ケトル処理
		int				nMug					= 4;
		int				nMugPieceNum			= 0;
		int				nBigObstackleIndex		= 0;
		bool			bPieceAdd				= false;
		//ケトルのマスを動かないマスにする
		square.bPass = false;
		square.bMove = false;

		//いれるところあるかどうか？
		for( int index = 0; index < aryBigObstacle.Count; index++ )
		{
			// Only obstacles holding fewer than four pieces are tried, and addPiece may still
			// refuse; the first one that accepts takes the piece.
			if( aryBigObstacle[index].getSetPieceNum() < 4 )
			{
				if( aryBigObstacle[index].addPiece( piece ) )
				{
					//ケトルピースを重ねられた
					bPieceAdd				= true;
					// The piece's slot number is the obstacle's count after adding; for example a
					// second kettle cell joining obstacle 0 gets count 2 and index 0.
					nMugPieceNum			= aryBigObstacle[index].getSetPieceNum();
					nBigObstackleIndex		= index;
					break;
				}
			}
		}

		//重ねられなかったら新しく生成
		if( !bPieceAdd )
		{
			// No existing obstacle accepted the piece, so it starts a new one anchored at this
			// piece's grid position.
			BigObstacleObj		bigObstacle		= new BigObstacleObj();

			//マグカップのサイズ
			foreach( LevelGameData.Mission mission in gameData.listMission )
			{
				//ケトル達成数記述	
				if( mission.nType == (int)MissionWindow.MissionType.KETTLE )
				{
					nMug						= mission.nParam2;
					break;
				}
			}

			bigObstacle.setupBigObstacleObj( 4, nMug, piece.vec2Peace );
			aryBigObstacle.Add( bigObstacle );
			bigObstacle.addPiece( piece );
			// The new obstacle holds just this piece, so its count is 1 and its index is the last
			// slot of aryBigObstacle.
			nMugPieceNum = 1;
			nBigObstackleIndex = aryBigObstacle.Count - 1;
		}
	
		// Passes the obstacle index and the piece's count so the piece knows which part of which
		// obstacle it is.
		piece.setBigObstacle( 0, nBigObstackleIndex, nMugPieceNum, sName );
		piece.setPosition( );
		piece.setParent( gmParent );
	}

	private void makeJellyPieceInit( SquareObj square, PeaceObj piece, string sName )
	{
		//ジェリー処理
		//動かないマスにしてゼリーリストへ
		square.bPass = false;
		square.bMove = false;
		piece.setPeace( 0,sName );
		piece.setPosition( );
		piece.setParent( gmParent );
		// Jelly pieces are collected in aryJelly as they are built, so that list holds every jelly
		// cell on the board.
		aryJelly.Add( piece );
	}

	private void makeTimePieceInit( SquareObj square, PeaceObj piece, int nPeaceProperty, string sName )
	{
		//キッチンタイマー
		//動かないマスにする
		square.bPass = false;
		square.bMove = false;
		piece.bDrowPeace = true;
		// The timer takes the cell's property value before the piece type is set to 0.
		piece.setKitchinTimer( nPeaceProperty );
		piece.setPeace( 0, sName );
		piece.setPosition( );
		piece.setParent( gmParent );
	}

		//チュートリアル初期化
	protected void initTutorial()
	{
		// The tutorial applies only when the level ID appears in LIST_TUTORIAL_LEVEL; for other
		// levels filter stays null and nTutorialLevel stays 0.
		if( PuzzleData.LIST_TUTORIAL_LEVEL.IndexOf( gameData.nLevelID ) >= 0 )
		{
			nTutorialLevel = gameData.nLevelID;
			filter = Singleton<TutorialWindow>.getInstance();
			filter.setupTutorial( gmMovePanel, PeaceObjDeclaration.DEPTH_TUTORIAL, nTutorialLevel );
		}
	}

	//タッチる場所指示演出
	protected void setTutorial()
	{
		// filter.setTutorial is called for every tutorial level, so this method relies on
		// initTutorial having created filter; the returned list holds (x, y) board coordinates to
		// highlight.
		List<Vector2>		aryTmp = filter.setTutorial();
		// The branch depends on which tutorial level is running, and within it on the filter's
		// current step from getTutorialSean; each branch shows the filter, chooses the pieces to
		// keep visible and may switch to SCEAN_TUTORIAL.
		if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 0 ] )
		{
			filter.showFilter();
			setTutorialPiece( aryTmp );
			if( filter.getTutorialSean() == 4 )
			{
				// The score display is lifted one step above the tutorial depth, and the scene
				// changes only at step 4; nCount restarts at 0 for the tutorial scene.
				cParent.setDepthScore( PeaceObjDeclaration.DEPTH_TUTORIAL + 1 );
				nCount = 0;
				// The current scene is saved in nSceanOld before switching, which keeps the scene
				// to return to after the tutorial scene.
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 1 ] || 
				 nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 2 ] )
		{
			filter.showFilter();
			setTutorialPiece( aryTmp );
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 3 ] )
		{
			// This level has six filter steps; step 3 switches scene without highlighting, and
			// steps 4 and 5 highlight the pieces in arySlotChangePeace instead of coordinates.
			if( filter.getTutorialSean() == 1 )
			{
				filter.showFilter();
				setTutorialPiece( aryTmp );
				// The slot tutorial is enabled only at step 1 of this level.
				cParent.setSlotTutorial( true );
				nCount = 0;
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
			else if( filter.getTutorialSean() == 2 )
			{
				filter.showFilter();
				setTutorialPiece( aryTmp );
			}
			else if( filter.getTutorialSean() == 3 )
			{
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
			else if( filter.getTutorialSean() == 4 )
			{
				filter.showFilter();
				setTutorialPiece( arySlotChangePeace );
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}	
			else if( filter.getTutorialSean() == 5 )
			{
				filter.showFilter();
				setTutorialPiece( arySlotChangePeace );
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
				nCount = 0;
			}
			else if( filter.getTutorialSean() == 6 )
			{
				filter.showFilter();
				setTutorialPiece( aryTmp );
				// Step 6 lifts the shake display above the tutorial layer before switching scene.
				cParent.setDepthShake( PeaceObjDeclaration.DEPTH_TUTORIAL + 1 );
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
				nCount = 0;
			}
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 4 ] )
		{
			if( filter.getTutorialSean() == 1 )
			{
				// Step 1 of this level adds a tutorial shake through the parent before lifting the
				// shake display above the filter.
				cParent.addTutorialShake( );
				filter.showFilter();
				setTutorialPiece( aryTmp );
				cParent.setDepthShake( PeaceObjDeclaration.DEPTH_TUTORIAL + 1 );
				nCount = 0;
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
			else if( filter.getTutorialSean() == 2 )
			{
				filter.showFilter();
				cParent.setDepthMorry( PeaceObjDeclaration.DEPTH_TUTORIAL + 2 );
				// The type lists are rebuilt first so that aryPeaceTypeNum[2], the third type's
				// pieces, can be highlighted; the display is lifted two steps above the tutorial
				// depth.
				playWindow.setNormalPieceType();
				setTutorialPiece( aryPeaceTypeNum[ 2 ] );
			}
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 5 ] )
		{
			filter.showFilter();
			setTutorialPiece( aryTmp );
			cParent.setDepthMission( PeaceObjDeclaration.DEPTH_TUTORIAL + 1 );
			nCount = 0;
			nSceanOld = nScean;
			nScean = SCEAN_TUTORIAL;
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 6 ] )
		{
			filter.showFilter();
			// Step 1 only switches scene with the filter shown; step 2 highlights the returned
			// coordinates without changing scene.
			if( filter.getTutorialSean() == 1 )
			{
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
				nCount = 0;
			}
			else if( filter.getTutorialSean() == 2 )
			{
				setTutorialPiece( aryTmp );
			}
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 7 ] )
		{
			filter.showFilter();
			if( filter.getTutorialSean() == 1 )
			{
				setTutorialPiece( aryTmp );
				cParent.setDepthMission( PeaceObjDeclaration.DEPTH_TUTORIAL + 1 );
				nCount = 0;
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
			else if( filter.getTutorialSean() == 2 )
			{
				nCount = 0;
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
			}
		}
		else if( nTutorialLevel == PuzzleData.LIST_TUTORIAL_LEVEL[ 8 ] )
		{
			filter.showFilter();
			// Step 1 keeps four fixed cells in row 2 (columns 1, 3, 4 and 6) visible, and step 2
			// narrows this to column 3 alone.
			if( filter.getTutorialSean() == 1 )
			{
				List<PeaceObj>	aryTmp2	= new List<PeaceObj>();
				aryTmp2.Add( aryPiece[ 2 ][ 1 ] );
				aryTmp2.Add( aryPiece[ 2 ][ 3 ] );
				aryTmp2.Add( aryPiece[ 2 ][ 4 ] );
				aryTmp2.Add( aryPiece[ 2 ][ 6 ] );
				setTutorialPiece( aryTmp2 );
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
				nCount = 0;
			}
			else if( filter.getTutorialSean() == 2 )
			{
				List<PeaceObj>	aryTmp2	= new List<PeaceObj>();
				aryTmp2.Add( aryPiece[ 2 ][ 3 ] );
				setTutorialPiece( aryTmp2 );
				nSceanOld = nScean;
				nScean = SCEAN_TUTORIAL;
				nCount = 0;
			}
			else if( filter.getTutorialSean() == 3 )
			{
				setTutorialPiece( aryTmp );
			}
		}
	}

	// チュートリアルリストの作成
	protected void setTutorialPiece( List<Vector2> aryTmp )
	{
		for( int index = 0; index < aryTmp.Count; index++ )
		{
			// Coordinates are stored as (x, y), so y selects the row and x the column of aryPiece.
			aryTutorial.Add( aryPiece[ (int)aryTmp[ index ].y ][ (int)aryTmp[ index ].x ] );
		}
		// The whole aryTutorial list is passed, so pieces added by earlier calls stay visible
		// until noDispTutorial clears the list.
		setTutorialPiece( aryTutorial );
	}

	protected void setTutorialPiece( List<PeaceObj> arySetPiece )
	{
		// GetRange makes a separate copy, so removing matches below leaves the caller's list
		// intact; each entry exempts exactly one piece.
		List<PeaceObj>		aryTmp		= arySetPiece.GetRange( 0, arySetPiece.Count );
		for( int i = 0; i < aryPiece.Count; i++ )
		{
			for( int j = 0; j < aryPiece[ i ].Count; j++ )
			{
				// Blank cells are never hidden or added to noActivePeace.
				if( aryPiece[ i ][ j ].nPieceType != (int)PeaceObj.E_PeaceType.BLANK )
				{
					bool		isCheck			= true;
					for( int k = 0; k < aryTmp.Count; k++ )
					{
						if( aryPiece[ i ][ j ].vec2Peace == aryTmp[ k ].vec2Peace )
						{
							// A matched entry is removed from the copy, so later pieces cannot
							// match it again and the inner loop gets shorter as matches are found.
							aryTmp.RemoveAt( k );
							isCheck = false;
							break;
						}
					}

					if( isCheck )
					{
						// Every non-blank piece not in the list is hidden and recorded in
						// noActivePeace.
						aryPiece[ i ][ j ].noActivePeace();
						noActivePeace.Add( aryPiece[ i ][ j ] );
					}
				}
			}
		}
	}

	protected void endTutorial()
	{
		// The filter is destroyed only when the level ID is at least 1 and a filter exists, and
		// the field is then set to null so it is not destroyed twice.
		if(gameData.nLevelID >= 1 && filter != null )
		{
			filter.destory();
			filter = null;
		}
	}

	protected void noDispTutorial()
	{
		// Starts as true, so without a filter the tutorial state is kept and nTutorialLevel is not
		// reset.
		bool bFilterMode = true;
		// Hidden pieces are handed back through playWindow and the highlight list is emptied
		// before the filter is asked to hide.
		playWindow.removalNoActive( );
		aryTutorial.Clear();
		if( filter != null )
		{
			bFilterMode = filter.noShowFilter();
		}

		// When noShowFilter returns false, the tutorial ends for good: the filter is destroyed and
		// nTutorialLevel drops to 0.
		if( !bFilterMode )
		{
			endTutorial( );
			nTutorialLevel = 0;

		}
	}


	//使用アイテムの整理
	public void setUseItem( List<DataItem> useItemList )
	{
		// A null list is stored as is and changes no pieces.
		this.useItemList = useItemList;
		if( this.useItemList != null )
		{
			// Called before the random draws, which take their targets from aryNormalPiece and
			// shrink it.
			playWindow.setNormalPiece();
			foreach( DataItem tmp in this.useItemList )
			{
				//白ピース
				if( tmp.item_sprite_id == 5 )
				{
					for( int i = 0; i < tmp.item_num; i++ )
					{
						//ターゲットになるピースのインデックス
						int nTarget = UnityEngine.Random.Range( 0, aryNormalPiece.Count );
						aryNormalPiece[ nTarget ].changePeaceSpecial( PeaceObj.RARITY_WHITE );
						// Removing the chosen piece means one call never converts the same piece
						// twice; for example item_num 2 changes two different pieces.
						aryNormalPiece.RemoveAt( nTarget );
					}
				}
				//レインボーピース
				else if( tmp.item_sprite_id == 6 )
				{
					for( int i = 0; i < tmp.item_num; i++ )
					{
						//ターゲットになるピースのインデックス
						int nTarget = UnityEngine.Random.Range( 0, aryNormalPiece.Count );
						// Same draw-and-remove step as for white, so white and rainbow items in
						// one list never pick the same piece either.
						aryNormalPiece[ nTarget ].changePeaceSpecial( PeaceObj.RARITY_RAINBOW );
						aryNormalPiece.RemoveAt( nTarget );
					}
				}
			}
		}
	}

	//画面のピース管理
	//アクション
	protected void initActionPlay( )
	{
		// Blinking is reset before the hint list is cleared, because resetBlink only reaches
		// pieces still in aryHelpSelect.
		resetBlink();
		aryHelpSelect.Clear();
	}

	//点滅のリセット
	protected void resetBlink()
	{
		// Restarts the hint timer count and stops the blink on every piece currently in the hint
		// list.
		nHelpCount = 0;
		for( int i = 0; i < aryHelpSelect.Count; i++ )
		{
			aryHelpSelect[ i ].resetBlinkPeace( );
		}
	}

	//エフェクトセット
	protected void setAnimatorEffect( GameObject obj, int nEffType, int nSpecialType, float fDelayTime = 0 )
	{
		PieceEffectManager.AniParam		param				= new PieceEffectManager.AniParam( );
		param.type				= nEffType;
		// Every effect made by these helpers reports its finish to playWindow.endEffect.
		param.delEffectFin		= new PieceEffectManager.OnStepEffectFinishDelegate(playWindow.endEffect);

		PieceEffectBase.PieceParam		sendParam			= new PieceEffectBase.PieceParam( );
		sendParam.nAniType		= nSpecialType;
		sendParam.fDelayTime	= fDelayTime;
		// The effect is placed at the object's absolute NGUI position.
		sendParam.vec3			= GUIManager.getAbsolutePosForNGUI( obj );

		pieceEffManeger.generateEffect( param, gmMovePanel, sendParam );
	}

	//コピー機
	protected void setSpecialEffect( PeaceObj obj, int nEffType, List<PeaceObj> aryPiece, float fDelayTime = 0 )
	{

		PieceEffectManager.AniParam		param				= new PieceEffectManager.AniParam( );
		param.type				= nEffType;
		param.delEffectFin		= new PieceEffectManager.OnStepEffectFinishDelegate(playWindow.endEffect);

		PieceEffectCloning.CloningParam		sendParam			= new PieceEffectCloning.CloningParam( );
		sendParam.fDelayTime	= fDelayTime;
		// This variant passes the source piece and a list of target pieces instead of a screen
		// position.
		sendParam.obj			= obj;
		sendParam.aryPiece		= aryPiece;

		pieceEffManeger.generateEffect( param, gmMovePanel, sendParam );
	}

	//ケトル（コピー機の亜種）
	protected void setKettleEffect( GameObject obj, int nEffType, List<PeaceObj> aryPiece, float fDelayTime = 0 )
	{
		DebugUtil.Log("ケトルエフェクト開始");
		PieceEffectManager.AniParam		param				= new PieceEffectManager.AniParam( );
		param.type				= nEffType;
		param.delEffectFin		= new PieceEffectManager.OnStepEffectFinishDelegate(playWindow.endEffect);

		PieceEffectKettle.KettleParam	sendParam			= new PieceEffectKettle.KettleParam( );
		sendParam.fDelayTime	= fDelayTime;
		// The kettle effect is shifted half a piece right and half a piece down (negative y) from
		// the object's NGUI position.
		Vector3				pluseVec					= new Vector3( (float)PuzzleData.PIESE_SIZE / 2.0f, -(float)PuzzleData.PIESE_SIZE / 2.0f, 0 );
		sendParam.vec3			= GUIManager.getAbsolutePosForNGUI( obj ) + pluseVec;
		sendParam.aryPiece		= aryPiece;

		pieceEffManeger.generateEffect( param, gmMovePanel, sendParam );
	}

	//マグカップのエフェクトセット
	protected void setMugCupEffect( GameObject obj,int nEffType, float fDelayTime = 0 )
	{
		PieceEffectManager.AniParam		param				= new PieceEffectManager.AniParam( );
		param.type				= nEffType;
		param.delEffectFin		= new PieceEffectManager.OnStepEffectFinishDelegate( playWindow.endEffect );

		PieceEffectMugCup.MupCupParam	sendParam			= new PieceEffectMugCup.MupCupParam( );
		sendParam.fDelayTime	= fDelayTime;
		// The mug-cup effect takes only a position and an optional delay.
		sendParam.vec3			= GUIManager.getAbsolutePosForNGUI( obj );

		pieceEffManeger.generateEffect( param, gmMovePanel, sendParam );
	}

	//リーチ演出フラグ
	public void setReach()
	{
		// This class only ever sets the flag; bReach is not set in init, so it starts at the bool
		// default of false.
		bReach = true;
	}

	//前回のプレイで消したレインボーの数
	public int getDeleteRainbowNum()
	{
		// init sets this counter to 0, and no method in this class changes it afterwards.
		return nDeleteRainbowNum;
	}

}
