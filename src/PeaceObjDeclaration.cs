/*
 * Describes one puzzle-board piece: shared sprite-name and draw-depth constants, enums for piece
 * kinds and states, small gimmick parameter holders, and the code that builds the piece's NGUI
 * sprites. A caller first uses setupPeace to fix the grid cell and type. It may then attach
 * gimmick data with setKitchinTimer or setCoffeeCup, and finally calls setPeace, or
 * setBigObstacle, which calls setPeace. setPeace creates the root GameObject, picks a builder by
 * piece type, and adds hidden line and selection frames. Later calls show the vanish or effect
 * sprites, reset flow and shuffle flags, swap the piece sprite, or draw a rainbow line toward
 * another piece.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ピース定義クラス
/// </summary>
public abstract class PeaceObjDeclaration
{
	/// <summary>
	/// Rarity values are inserted as the second number in normal piece sprite names built by
	/// setPeace.
	/// </summary>
	public const int RARITY_NORMAL = 0;
	public const int RARITY_RED = 1;
	public const int RARITY_BLUE = 4;
	public const int RARITY_WHITE = 16;
	public const int RARITY_RAINBOW = 64;

	/// <summary>
	/// Separator joined between the parts of every sprite name composed in this class.
	/// </summary>
	public static string ANDER_BAR = "_";
	/// <summary>ピース画像名</summary>
	public static string PEACE_NAME = "Ats04_Piece";
	/// <summary>障害ピース画像名</summary>
	public static string OBSTACLE_NAME = "Ats04_Gmk";
	
	/// <summary>破壊用背景画像 depth</summary>
	protected int DEPTH_START_PUZZLE_DESTROY = 1201;
	/// <summary>選択枠画像 depth</summary>
	protected int DEPTH_START_PUZZLE_SELECT =1301;
	/// <summary>ライン画像 depth</summary>
	protected int DEPTH_START_PUZZLE_LINE = 1401;
	/// <summary>背面エフェクト depth</summary>
	protected int DEPTH_START_EFF_BACK = 1501;
	/// <summary>通常ピース画像 depth</summary>
	protected int DEPTH_START_PUZZLE = 1701;
	/// <summary>キッチンタイマー数字 depth</summary>
	protected int DEPTH_START_KT_TIMER = 1801;
	/// <summary>カランコロン depth</summary>
	protected int DEPTH_START_VANISH = 1901;
	/// <summary>通常ピースエフェクト </summary>
	protected int DEPTH_START_EFF = 2001;
	/// <summary>通常ピースエフェクト</summary>
	protected int DEPTH_START_EFF_FRONT = 2601;
	/// <summary>レインボー ラインシール depth</summary>
	protected int DEPTH_START_CLON = 2701;
	/// <summary>
	/// Lies far above every per-piece layer, whose highest base is 2701 plus the cell index.
	/// </summary>
	public static int DEPTH_TUTORIAL = 20000;

	// <summary>
	/// UI atlas
	/// </summary>
	protected string SP_BREAK_BASE = "sp_break_base_00";
	protected string PEACE_LINE = "Ats04_Line_0";
	protected string PIECE_SELECT = "Ats04_Piece_Select";
	protected string VANISH = "eff_Vanish_0";
	protected string CLON = "eff_Clon_0";

	/// <summary>
	/// Tween
	/// </summary>
	protected int TWN_GRP_IDLE = 1;
	protected int TWN_GRP_DEL = 100;
	protected int TWN_GRP_SPECIAL = 200;
	 
	///<summary>色情報種類</summary>	
	public enum E_PeaceColorType
	{
		RED = 0,
		GREEN,
		PURPLE,
		YELLOW,
		BLUE,
		MAX
	}
	///<summary>スロットボーナス種類</summary>	
	public enum E_SlotBonus
	{
		NON = 0,
		CROSS_FIRE,					//クロスファイア
		CHANGE_COLOR,				//色付きピースへの変化
	}
	public enum E_SelectType
	{
		NORMAL = 0,                                      //通常選択
		SELECT,                                               //ライン構成
		SPECIAL,                                              //スペシャル
		SELECT_SPECIAL,                                 //スペシャル選択				
	}
	///<summary>ピースの種類</summary>	
	public enum E_PeaceType
	{
		/// <summary>
		/// These numeric values also go into obstacle sprite names, e.g. KETTLE 4 gives
		/// "Ats04_Gmk_4" and JELLY 5 gives "Ats04_Gmk_5", so renumbering changes which sprites
		/// load.
		/// </summary>
		BLANK = 0,				//何もない
		NORMAL,						//通常ピース
		BLACK,						//黒いピース
		STONE,						//石ピース
		KETTLE,						//やかんピース
		JELLY,						//ゼリーのチャージ
		TIMER,
		ICE, PAIL_ICE, CREAM,		// gimmicks of an older board format; no level places them
	}
	/// <summary>Values of nDestroyPeace.</summary>
	public enum DESTROY_PEACE { NORMAL = 0, DESTROY = 1 }
	/// <summary>nPeaceProperty at or below this gives a random colour.</summary>
	public enum PEACEDRECTION { UNDEFINDE = 0 }

	// <summary>
	/// ピースのステート
	/// </summary>
	public enum E_PeaceStateType
	{	
		NORMAL = 0,			//通常
		SELECT,					//ー選択された状態
		BLANK						//切り抜きされた状態
	};
	/// <summary>
	/// 障害物ピースの位置
	/// </summary>
	public enum E_ObstacleLocation
	{
		LEFT_UP = 0,									//左上
		RIGHT_UP,									//右上
		LEFT_DOWN,									//左下	
		RIGHT_DOWN,								//右下
	}
	public class GimmickParam{
		public GimmickParam(){
		}
	}

	/// <summary>
	/// Strength data for STONE pieces, read by setStonePiece to choose the sprite variant.
	/// </summary>
	public class CoffeeCup : GimmickParam {
		public int nStrength;
		public int nDamageCount;

		public CoffeeCup(){
		}

		public void setupStrength(int nStrength){
			// The stored strength is one more than the argument, so setupStrength(1) leads to the
			// sprite suffix "_2".
			this.nStrength = nStrength + 1;
		}
	}

	/// <summary>
	/// Countdown data for TIMER pieces; the label is attached later by setKitchenTimerPiece.
	/// </summary>
	public class KitchenTimer : GimmickParam{
		public int	nTimerNum;
		public int	nTimerLevel;
		public List<int> aryTimerList;
		public UILabel ulTimer;
		private int KITCHIN_TIMER_LEVEL1 = 5;
		private int KITCHIN_TIMER_LEVEL2 = 7;
		private int KITCHIN_TIMER_LEVEL3 = 10;
		private int KITCHIN_TIMER_LEVEL4 = 15;
		private int KITCHIN_TIMER_LEVEL5 = 18;
		private int KITCHIN_TIMER_LEVEL6 = 20;
		private int KITCHIN_TIMER_LEVEL7 = 23;
		private int KITCHIN_TIMER_LEVEL8 = 27;

		private string GIMICK_NAME_NORMAL = "Ats04_Gmk_6_1";
		private string GIMICK_NAME_SELECT = "Ats04_Gmk_6_2";

		public KitchenTimer(){
			init();
		}

		private void init(){
			// setupTimer indexes this list by level, so levels 0 to 7 are valid: level 0 starts at
			// 5, level 7 at 27.
			aryTimerList = new List<int>(){
				KITCHIN_TIMER_LEVEL1,
				KITCHIN_TIMER_LEVEL2,
				KITCHIN_TIMER_LEVEL3,
				KITCHIN_TIMER_LEVEL4,
				KITCHIN_TIMER_LEVEL5,
				KITCHIN_TIMER_LEVEL6,
				KITCHIN_TIMER_LEVEL7,
				KITCHIN_TIMER_LEVEL8
			};
			nTimerNum = 0;
			nTimerLevel = 0;
		}

		/// <summary>
		/// Sets the starting count from the level table, e.g. level 2 gives nTimerNum 10; a level
		/// outside 0 to 7 makes the List indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public void setupTimer( int nTimerLevel ){
			this.nTimerLevel = nTimerLevel;
			if (aryTimerList != null) {
				nTimerNum = aryTimerList[this.nTimerLevel];
			}
		}

		/// <summary>
		/// Writes the current count into the label, so it should follow setupTimer or it shows 0; a
		/// null label is stored but nothing is written.
		/// </summary>
		public void setTimerLabel( UILabel ulTimer ){
			this.ulTimer = ulTimer;
			if (this.ulTimer != null) {
				this.ulTimer.text = nTimerNum.ToString();
			}
		}

		/// <summary>
		/// Returns the gimmick sprite name for the selected or unselected look.
		/// </summary>
		public string getGimmickName( bool bSelect ){
			string sReturn;

			if (bSelect) {
				sReturn = GIMICK_NAME_SELECT;
			} else {
				sReturn = GIMICK_NAME_NORMAL;
			}
			return sReturn;
		}
	}

	/// <summary>
	/// Holds an E_PeaceType value as an int; setPeace switches on it to choose how the piece is
	/// built.
	/// </summary>
	public int nPieceType{ get; set; }
	public int nPieceTypeNum{ get; set; }
	public int nPieceRarity{ get; set; }
	public int nChangePieceRarity{ get; set; }
	public int nPiaceChange{ get; set; }
	/// <summary>
	/// Row-major cell index set by setupPeace and added to every depth base, so pieces within the
	/// same layer stack by cell order.
	/// </summary>
	public int nPieceAryNum{ get; set; }
	public int nSelectPeaceType{ get; set; }
	public int nDestroyPeace{ get; set; }
	public int nBigObstacleNum{ get; set; }
	public int nBigObstaclePosition{ get; set; }
	public Vector2 vec2Peace;
	public Vector2 vec2FallEnd;
	public bool bDelete;
	public bool bChangeSpecial;
	public bool bFrozonPiece;
	public bool bCheckDraw;
	public bool bCheckShuffle;
	public bool bCheckJelly;
	public bool bTargetDrow;
	public bool bDrowPeace;
	public bool bFlowPiece;
	public bool bFlowPieceEnd;
	public bool bFlowPieceVector;
	public int nMoveCourse;
	public Vector2 vec2DestroyPiece;       //ピースが破壊されていく順番を決めるための一時変数
	public bool bEffect;
	protected BezieObj	bezieObj;
	protected EventDelegate eventDel;
	protected float	col;
	protected int direction;
	protected PlayWindow cParent;
	protected GameObject gmParent;
	protected GameObject gmMovePanel;
	public GameObject obj;
	/// <summary>
	/// Stays null unless setKitchinTimer or setCoffeeCup ran; setPeace reads it for TIMER and STONE
	/// pieces.
	/// </summary>
	public GimmickParam gimmickParam;
	protected UISprite uiSprPiece;
	protected UISprite uiSprDestFrame;
	protected UISprite uiSprSelect;
	protected UISprite uiSprPeaceLine;
	protected UISprite uiSprVanish;
	protected UISprite uiSprRainbowLine;
	protected UIButton uiBtnColor;
	protected Transform trnEffParent;
	protected UITweener[] twnEffect;
	public FlowInfo cFlowInfo{ get; set; }
	public int nPositionType{ get; set; }


	//=========================================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//=========================================================================
	public PeaceObjDeclaration( )
	{
		init();
	}

	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//=========================================================================
	private void init()
	{
		this.nSelectPeaceType = 0;
		this.nPieceRarity = PeaceObjDeclaration.RARITY_NORMAL;
		this.nChangePieceRarity = PeaceObjDeclaration.RARITY_NORMAL;
		this.nPositionType = 0;
		this.nPieceAryNum = 0;
		this.bChangeSpecial = false;
		this.bFlowPiece = false;
		this.bFlowPieceEnd = false;
		this.bFlowPieceVector = false;
		this.bCheckDraw = false;
		this.bFrozonPiece = false;
		this.bCheckJelly = false;
		this.bCheckShuffle = false;
		this.nBigObstacleNum = 0;
		this.nPiaceChange = 0;
		// Unlike the other flags, bTargetDrow starts true.
		this.bTargetDrow = true;
		this.bEffect = false;
		this.bDrowPeace = false;
		this.gimmickParam = null;
	}

	//=========================================================================
	/// <summary>
	/// Setups the peace.
	/// </summary>
	/// <param name="cParent">C parent.</param>
	/// <param name="gmMovePanel">Gm move panel.</param>
	/// <param name="nPeaceType">N peace type.</param>
	/// <param name="vec2">Vec2.</param>
	//=========================================================================
	public void setupPeace(PlayWindow cParent, GameObject gmMovePanel, int nPeaceType,Vector2 vec2)
	{
		this.cParent = cParent;
		this.gmMovePanel = gmMovePanel;
		this.nPieceType = nPeaceType;
		this.vec2Peace = vec2;
		// Row-major index: with a row stride of N, cell (x 2, y 3) gives 3N + 2; it must be set
		// before setPeace because every depth uses it.
		nPieceAryNum = (int)(vec2.y * PuzzleData.PIECE_HEIGH_NUM + vec2.x);
	}

	/// <summary>
	/// 3x3ピースセット用
	/// </summary>
	/// <param name="nPeaceNum">Peace number.</param>
	/// <param name="nBigObstacleNum">Peace big obstacle number.</param>
	/// <param name="nBigObstaclePosition">Peace big obstacle position.</param>
	/// <param name="sName">string sName.</param>
	public void setBigObstacle( int nPeaceNum,int nBigObstacleNum, int nBigObstaclePosition, string sName) {
		// Both values are stored before setPeace so setKettlePiece can read the position.
		this.nBigObstacleNum = nBigObstacleNum;
		this.nBigObstaclePosition = nBigObstaclePosition;
		setPeace(nPeaceNum, sName);
	}

	public void setKitchinTimer( int nTimer ){
		// Must run before setPeace, because setKitchenTimerPiece reads gimmickParam to fill in the
		// timer label.
		gimmickParam = new KitchenTimer();
		(gimmickParam as KitchenTimer).setupTimer(nTimer);	
	}

	public void setCoffeeCup( int nStrength ){
		// Must run before setPeace, because setStonePiece reads the strength from gimmickParam.
		gimmickParam = new CoffeeCup();
		(gimmickParam as CoffeeCup).setupStrength(nStrength);	
	}

	public GimmickParam getGimmickParam(){
		return gimmickParam;
	}

	//=========================================================================
	/// <summary>
	/// Sets the peace.
	/// </summary>
	/// <param name="nPeaceNum">Peace number.</param>
	/// <param name="sName">string sName.</param>
	//=========================================================================
	public void setPeace( int nPeaceNum,  string sName )
	{
		string			sSpriteName = string.Empty;

		// nPieceType, nPieceAryNum, nPieceRarity and any gimmick data must already be set, since
		// the builders below read them.
		this.nPieceTypeNum = nPeaceNum;
		// The new object is the parent of every sprite this piece creates, and isPeace becomes
		// true from here on.
		this.obj = new GameObject(sName);
		this.obj.layer = CommonDefine.getUILayerIndex();

		switch (this.nPieceType)
		{
		case (int)E_PeaceType.NORMAL:
			// For example, type number 3 with rarity 1 gives "Ats04_Piece_3_1_0".
			sSpriteName =  PEACE_NAME
				+ PeaceObjDeclaration.ANDER_BAR + this.nPieceTypeNum
				+ PeaceObjDeclaration.ANDER_BAR + nPieceRarity
				+ PeaceObjDeclaration.ANDER_BAR + 0;
			setNormalPiece(sSpriteName);
			// Only normal pieces get vanish and effect sprites; both lookups search under the
			// "NormalPiece" child that setNormalPiece creates.
			this.findVanish();
			this.findEffect();
			break;
		case (int)E_PeaceType.BLACK:
			setBlackPiece();
			// Black and stone pieces start their idle tween group on the root object.
			UnityUtil.startNGUITween(this.obj,this.TWN_GRP_IDLE);
			break;
		case (int)E_PeaceType.STONE:
			setStonePiece();
			UnityUtil.startNGUITween(this.obj,this.TWN_GRP_IDLE);
			break;
		case (int)E_PeaceType.KETTLE:
			setKettlePiece();
			break;
		case (int)E_PeaceType.JELLY:
			sSpriteName = OBSTACLE_NAME + ANDER_BAR + this.nPieceType;
			setOtherPiece(sSpriteName);
			break;
		case (int)E_PeaceType.TIMER:
			setKitchenTimerPiece();
			break;
		// Unknown types are reported through DebugUtil, and the line and selection frames are
		// still created below.
		default:
			sSpriteName = PEACE_NAME
				+ PeaceObjDeclaration.ANDER_BAR + nPieceTypeNum
				+ PeaceObjDeclaration.ANDER_BAR + nPieceRarity
				+ PeaceObjDeclaration.ANDER_BAR + 0;
			DebugUtil.LogError("PeaceType not found:"+this.nPieceType);
			DebugUtil.Break();
			break;
		}
		// Every type gets a line and a selection frame, both created hidden.
		this.createPazzleLine();
		this.createPazzleSelect();
	}

	/// <summary>
	/// ノーマルピースをセットする
	/// </summary>
	/// <param name="sSpriteName">string sSpriteName.</param>
	private void setNormalPiece(string sSpriteName)
	{
		GameObject	gmBase;
		gmBase = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/04_Game/KN_04PrfPieceObject", this.obj.transform, "NormalPiece");
		// The prefab must contain a child named "piece" carrying a UISprite.
		this.uiSprPiece = gmBase.transform.Find("piece").GetComponent<UISprite>();
		this.uiSprPiece.spriteName = sSpriteName;
		this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
		this.uiSprPiece.MakePixelPerfect();
	}

	/// <summary>
	/// 黒ピースをセットする
	/// </summary>
	private void setBlackPiece()
	{
		GameObject		gmBase;
		gmBase =  Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/04_Game/KN_04PrfPieceBlack", this.obj.transform, "BlackPiece");
		this.uiSprPiece = gmBase.transform.Find("piece").GetComponent<UISprite>();
		this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
	}

	/// <summary>
	/// Sets the kettle piece.
	/// </summary>
	private void setKettlePiece()
	{
		string	sSpriteName = string.Empty;
		// Only the RIGHT_UP part of a big obstacle gets a sprite; for the other locations
		// uiSprPiece is left untouched.
		if (this.nBigObstaclePosition ==  (int)E_ObstacleLocation.RIGHT_UP )
		{
			sSpriteName = OBSTACLE_NAME + PeaceObjDeclaration.ANDER_BAR + this.nPieceType;
			this.uiSprPiece = Singleton<GUIManager>.getInstance().createUISprite<UISprite>(
				"Common/04_Game/KN_04AtsPuzzle", sSpriteName, Vector3.zero, this.obj.transform);
		    this.uiSprPiece.gameObject.layer = CommonDefine.getUILayerIndex();
			this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
			// Offsets the sprite half a piece along x and half a piece down from the cell origin.
			this.uiSprPiece.gameObject.transform.localPosition 
				= new Vector2(PuzzleData.PIESE_SIZE / 2, -1 * PuzzleData.PIESE_SIZE / 2);
		}
	}

	private void setKitchenTimerPiece(){
		GameObject	gmBase;
		gmBase =  Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/04_Game/KN_04PrfKitchenTimer", obj.transform, "KitchenTimer");

		// The prefab must contain Timer/Num with a UILabel and a Gimmick child with a UISprite.
		Transform trnTimer = gmBase.transform.Find ("Timer");
		UILabel ulTimer = trnTimer.Find ("Num").GetComponent<UILabel> ();
		this.uiSprPiece = gmBase.transform.Find("Gimmick").GetComponent<UISprite>();

		// The cast assumes the gimmick data is a KitchenTimer, which setKitchinTimer provides.
		if (gimmickParam != null) {
			(gimmickParam as KitchenTimer).setTimerLabel (ulTimer);
		} else {
			DebugUtil.LogError ("Kitchen Timer parameter not found.");
			DebugUtil.Break ();
		}

		this.uiSprPiece.gameObject.layer = CommonDefine.getUILayerIndex();
		this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
		// The count label uses the timer layer, 100 above the piece layer, so it draws over the
		// timer sprite.
		ulTimer.depth = this.nPieceAryNum + this.DEPTH_START_KT_TIMER;
	}

	private void setStonePiece( ){
		string			sSpriteName = string.Empty;
		GameObject		gmBase = null;
		int				nStrength = 1;

		// Without coffee-cup data the strength falls back to 1 and an error is logged.
		if (gimmickParam != null) {
			nStrength = (gimmickParam as CoffeeCup).nStrength;
		} else {
			DebugUtil.LogError ("Stone parameter not found.");
			DebugUtil.Break ();
		}
		// For example, setCoffeeCup(1) stores strength 2, so the sprite becomes "Ats04_Gmk_3_2".
		sSpriteName = OBSTACLE_NAME + PeaceObjDeclaration.ANDER_BAR + this.nPieceType 
			+ "_" + nStrength.ToString();

		gmBase = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/04_Game/KN_04PrfPieceStone", obj.transform, "MugCup");
		this.uiSprPiece = gmBase.transform.Find("piece").GetComponent<UISprite>();
		this.uiSprPiece.spriteName = sSpriteName;
		this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
	}

	/// <summary>
	/// Sets the other piece.
	/// </summary>
	/// <param name="sSpriteName">string sSpriteName.</param>
	private void setOtherPiece(string sSpriteName)
	{
		// MakePixelPerfect sizes the sprite to its native atlas dimensions.
		this.uiSprPiece = Singleton<GUIManager>.getInstance().createUISprite<UISprite>(
			"Common/04_Game/KN_04AtsPuzzle", sSpriteName, Vector3.zero, this.obj.transform);
		this.uiSprPiece.gameObject.layer = CommonDefine.getUILayerIndex();
		this.uiSprPiece.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE;
		this.uiSprPiece.MakePixelPerfect();
	}

	//=========================================================================
	/// <summary>
	/// Creates the pazzle line.
	/// </summary>
	//=========================================================================
	private void createPazzleLine()
	{
		this.uiSprPeaceLine = Singleton<GUIManager>.getInstance().createUISprite<UISprite>(
			"Common/04_Game/KN_04AtsPuzzle", this.PEACE_LINE, Vector3.zero, this.obj.transform);
		this.uiSprPeaceLine.gameObject.layer = CommonDefine.getUILayerIndex();
		this.uiSprPeaceLine.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE_LINE;
		// Stays hidden until the line display turns it on.
		this.uiSprPeaceLine.gameObject.SetActive(false);
	}

	//=========================================================================
	/// <summary>
	/// Creates the pazzle select.
	/// </summary>
	//=========================================================================
	private void createPazzleSelect()
	{
		this.uiSprSelect = Singleton<GUIManager>.getInstance().createUISprite<UISprite>(
			"Common/04_Game/KN_04AtsPuzzle", this.PIECE_SELECT, Vector3.zero, this.obj.transform);
		this.uiSprSelect.gameObject.layer = CommonDefine.getUILayerIndex();
		this.uiSprSelect.depth = this.nPieceAryNum + this.DEPTH_START_PUZZLE_SELECT;
		// Stays hidden until selection display turns it on.
		this.uiSprSelect.gameObject.SetActive(false);
	}

	private void findVanish()
	{
		UnityEngine.Transform work;
		// Found only under a normal piece's prefab; a missing node or sprite is logged and the
		// field stays null.
		work = this.obj.transform.Find("NormalPiece/vanish");
		if (work == null)
		{
			DebugUtil.LogError("Vanish not found. " + this.obj.name);
			DebugUtil.Break();
			return;
		}
		this.uiSprVanish = work.GetComponent<UISprite>();
		if (this.uiSprVanish == null)
		{
			DebugUtil.LogError("Vanish UISprite not found. " + this.obj.name);
			DebugUtil.Break();
			return;
		}
		this.uiSprVanish.depth = this.nPieceAryNum + DEPTH_START_VANISH;
		// Hidden at build time; setPeaceDel shows it.
		this.setVisibleVanish(false);
	}

	private void findEffect()
	{
		Transform				trnWork = null;
		UISprite				uiSprWork = null;

		this.trnEffParent = this.obj.transform.Find("NormalPiece/Eff");
		// Two back effects (piece_eff02-1, -2) take EFF_BACK plus 0 and 1; six front effects eff01
		// to eff06 ("{0:00}" pads to two digits) take EFF plus 0 to 5.
		for (int i = 1; i <= 2; i++)
		{
			trnWork = this.trnEffParent.Find(string.Format("piece_eff02-{0}", i));
			uiSprWork = trnWork.GetComponent<UISprite>();
			uiSprWork.depth = this.nPieceAryNum + this.DEPTH_START_EFF_BACK + (i - 1);
		}
		for (int i = 1; i <= 6; i++)
		{
			trnWork = this.trnEffParent.Find(string.Format("eff{0:00}", i));
			uiSprWork = trnWork.GetComponent<UISprite>();
			uiSprWork.depth = this.nPieceAryNum + this.DEPTH_START_EFF + (i - 1);
		}
		// Tweeners are collected before setVisibleEffect deactivates the parent, because
		// GetComponentsInChildren without includeInactive skips inactive objects.
		this.twnEffect = this.trnEffParent.GetComponentsInChildren<UITweener>();
		this.setVisibleEffect(false);
	}

	/// <summary>
	/// ピースの情報を取得
	/// </summary>
	/// <returns><c>true</c>, if peace was ised, <c>false</c> otherwise.</returns>
	public bool isPeace()
	{
		// True once setPeace has created the root object.
		bool		bReturn = false;

		if (this.obj != null)
		{
			bReturn = true;
		}
		return bReturn;
	}

	public void setPeaceDel()
	{
		// Shows the vanish sprite; on pieces without one, setVisibleVanish only logs a warning.
		setVisibleVanish(true);
	}

	/// <summary>
	/// Sets the rainbow line.
	/// </summary>
	/// <param name="gmObj">Gm object.</param>
	/// <param name="obj">Object.</param>
	public void setRainbowLine(GameObject gmObj , PeaceObj obj )
	{
		this.bEffect = true;
		// The parameter obj shadows the field, so this.obj is this piece. The y difference is
		// taken the opposite way round to x: this at (2,2) and the target at (5,6) give nRow 3 and
		// nCol -4.
		int nRow = (int)obj.vec2Peace.x - (int)this.vec2Peace.x;
		int nCol =  (int)this.vec2Peace.y - (int)obj.vec2Peace.y;
		float fWkX = nRow * PuzzleData.PIESE_SIZE;
		float fWkY = nCol * PuzzleData.PIESE_SIZE;
		// Distance in cells times piece size; the example above gives 5 pieces.
		float fLength = Mathf.Sqrt(Mathf.Pow(nRow,2) + Mathf.Pow(nCol,2)) * PuzzleData.PIESE_SIZE;
		double fRot =  Mathf.Atan2(nCol , nRow) ;
		// atan2(-4, 3) is about -53.13 degrees, and adding 180 gives about 126.87.
		fRot = (fRot * Mathf.Rad2Deg) + 180;
		Vector3 vec3Pos = GUIManager.getAbsolutePosForNGUI(this.obj);
		this.uiSprRainbowLine  = Singleton<GUIManager>.getInstance().createUISprite<UISprite>(
			"Common/04_Game/KN_04AtsPuzzle", this.CLON, vec3Pos , gmObj.transform);
		this.uiSprRainbowLine.depth = this.nPieceAryNum + DEPTH_START_CLON;
		this.uiSprRainbowLine.transform.Rotate(new Vector3(0,0,(float)fRot));
		this.uiSprRainbowLine.SetRect(0,0,fLength ,this.uiSprRainbowLine.height);
		this.uiSprRainbowLine.transform.localPosition = vec3Pos;
		// Moves the line from this piece's position to the midpoint of the offset, since the
		// sprite is centred on its position.
		this.uiSprRainbowLine.transform.localPosition += new Vector3(fWkX / 2 , fWkY / 2,0);
		this.uiSprRainbowLine.type = UIBasicSprite.Type.Filled;
		this.uiSprRainbowLine.fillDirection = UIBasicSprite.FillDirection.Horizontal;
		// The line starts empty with a horizontal fill, so the visible length depends on
		// fillAmount being raised later.
		this.uiSprRainbowLine.fillAmount = 0;
		this.uiSprRainbowLine.invert = false;
	}

	/// <summary>
	/// Inits the peace parameter.
	/// </summary>
	public void initPeaceParam()
	{
        // Clears the flow and draw-check flags; the other state is kept.
        this.bFlowPiece = false;
        this.bFlowPieceVector = false;
        this.bFlowPieceEnd = false;
        this.bCheckDraw = false;

    }
	/// <summary>
	/// シャッフル用ピースパラメータ
	/// </summary>
	public void initParamShuffle()
	{
		// Clears only the shuffle check flag.
		this.bCheckShuffle = false;
	}

	/// <summary>
	/// Changes the piece sprite.
	/// </summary>
	/// <param name="sSpriteName">string sSpriteName.</param>
	public void changePieceSprite(string sSpriteName )
	{
		string	sChangeSprite = sSpriteName;
		// MakePixelPerfect resizes the sprite to the new image's native size.
		this.uiSprPiece.spriteName = sChangeSprite;
		this.uiSprPiece.MakePixelPerfect();
	}

	public void setVisibleVanish(bool bFlg)
	{
		if (this.uiSprVanish == null)
		{
            // Reached for non-normal pieces, since only findVanish sets uiSprVanish.
            DebugUtil.LogWarning("Vanish sprite not found. " + this.obj.name);
			return;
		}
		this.uiSprVanish.gameObject.SetActive(bFlg);
	}

	public void setVisibleEffect(bool bFlg)
	{
		// Turns the effect tweeners on or off together with the effect parent's active state.
		foreach (UITweener twn in this.twnEffect)
		{
			twn.enabled = bFlg;
		}
		this.trnEffParent.gameObject.SetActive(bFlg);
	}
}
