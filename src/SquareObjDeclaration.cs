/*
 * Holds one puzzle board square. setupSquare stores its base type, square state and board
 * position, computes its array index and builds its sprites under a GameObject named "square". A
 * non-blank square always gets a base sprite, plus a mist overlay for the two mist bases and an
 * overlay for warp or frozen states; depths come from the array index plus fixed offsets.
 * setTutorial and delTutorial shift every child sprite's depth up and back, and setParent attaches
 * the built object to the board.
 */
using UnityEngine;

/// <summary>
/// ピース用座標を保持するクラスです
/// </summary>
public abstract class SquareObjDeclaration
{
	// コンストラクタ
	public SquareObjDeclaration()
	{
		// A new square starts with base type 0 (BLANK), array index 0, and bPass and bMove true,
		// until setupSquare or setSprite changes them.
		init();
	}

	/// <summary>
	/// 初期化を行います
	/// </summary>
	private void init()
	{
		// ピースのステートの初期化
		nSquareBase = 0;

		// 行きどまりステートの初期化
		bPass = true;

		// 配列番号の初期化
		nSquareAryNum = 0;

		// 移動可能に入れる
		bMove = true;
	}
	
	/// <summary>
	/// ピースのスプライトをセットします
	/// </summary>
	/// <param name='sprite'>
	/// 設定したいスプライト
	/// </param>
	public void setSprite(Sprite sprBase, Sprite[] sprite, int nSquareAryNum)
	{
		// Only stores the sprites and the index; setBase builds its sprites from atlas names and
		// does not read sprBase or sprSquare.
		this.sprBase = sprBase;
		this.sprSquare = sprite;
		this.nSquareAryNum = nSquareAryNum;
	}	


	/// <summary>
	/// スクエアにチュートリアル用の処理を追加する（基本、だれでもさわれるように深さを調整する）
	/// </summary>
	public void setTutorial()
	{
		if(obj != null)
		{
			// Includes inactive children. Each depth rises by DEPTH_TUTORIAL (20000), so calls
			// must pair with delTutorial; two calls in a row raise the depth by 40000.
			UISprite[] spr = obj.GetComponentsInChildren<UISprite>(true);	

			// スプライトの深さを修正
			foreach(UISprite sprite in spr){sprite.depth = sprite.depth + DEPTH_TUTORIAL;}
		}
	}

	
	/// <summary>
	/// スクエアのチュートリアル用処理を削除する（スクエアの深さを戻す
	/// </summary>
	public void delTutorial()
	{
		if(obj != null)
		{
			// Lowers every child sprite's depth by DEPTH_TUTORIAL, undoing one setTutorial call.
			UISprite[] spr = obj.GetComponentsInChildren<UISprite>(true);	
			
			// スプライトの深さを修正
			foreach(UISprite sprite in spr){sprite.depth = sprite.depth - DEPTH_TUTORIAL;}
		}
	}
	/// <summary>
	/// ピースデータのセットアップを行います
	/// </summary>
	/// <param name='nState'>
	/// 1:ノーマルピース
	/// 2:霧ピース
	/// </param>
	/// <param name='nSquareState'>
	/// 0:ノーマルピース
	/// 1:ピース生成
	/// 2:ワープ・上
	/// 3:ワープ・下
	/// 4:氷結
	/// </param>
	/// <param name='vec2'>
	/// ピースの盤面位置
	/// </param>
	public void setupSquare(int nState, int nSquareState, int nAppendSquareState, Vector2 vec2)
	{
		// The array index is then computed as row times PuzzleData.PIECE_HEIGH_NUM plus column.
		// With 9 there, position (2, 3) gives 3 * 9 + 2 = 29. setBase runs last, using it for
		// depths.
		nSquareBase = nState;
		this.nSquareState = nSquareState;
		this.vec2Peace = vec2;

		// 配列番号の設定
		nSquareAryNum = (int)(vec2.y * PuzzleData.PIECE_HEIGH_NUM + vec2.x);
		// 追加状態を格納
		this.nAppendSquareState = nAppendSquareState;

		// ベースピースを生成
		setBase();
	}
		
	/// <summary>
	/// スクエアの生成
	/// </summary>
	private void setBase()
	{
		// パレットのみ置かなあよ
		if(nSquareBase != (int)SquareBaseType.BLANK)
		{
			// スクエアのオブジェ値
			if(null == obj)
			{
				// Created once and reused. A BLANK square never gets one, so setParent and the
				// tutorial methods do nothing for it.
				obj = new GameObject("square");
				obj.layer = CommonDefine.getUILayerIndex();
			}

			// ピースベース(基本として敷く）
			uiSprSquareBase = Singleton<GUIManager>.getInstance().createUISprite<UISprite>("Common/04_Game/KN_04AtsPuzzle", SQUARE_BASE + "_0", Vector3.zero, obj.transform, UIWidget.Pivot.Center);
			uiSprSquareBase.gameObject.layer = CommonDefine.getUILayerIndex();
			// Depth is the array index plus a layer offset, so within the base (1001), mist (1101)
			// and overlay (2001) layers, squares later in the array draw above earlier ones.
			uiSprSquareBase.depth = nSquareAryNum + DEPTH_START_BACKGROUND;
	
			// 霧ベースのスクエアタイプ
            string sGimmickSquareType = string.Empty;		
			//　追加スクエアタイプ
			string sAppend = string.Empty;
			
			int posAppend = 0;

			if((int)SquareBaseType.MIST1 == nSquareBase)
			{
				// Mist sprite names join SQUARE_GMMICK_BASE, PeaceObjDeclaration.ANDER_BAR and the
				// base number, so MIST1 uses its value 2 and MIST2 uses 3.
				sGimmickSquareType = SQUARE_GMMICK_BASE + PeaceObjDeclaration.ANDER_BAR + nSquareBase.ToString();
			}
			else if((int)SquareBaseType.MIST2 == nSquareBase)
			{
				sGimmickSquareType = SQUARE_GMMICK_BASE + PeaceObjDeclaration.ANDER_BAR + nSquareBase.ToString();
			}

			// ギミック霧
			if(sGimmickSquareType != string.Empty)
			{
				// ピースベース(霧を表示させる
				uiSprSquareBaseGimmick = Singleton<GUIManager>.getInstance().createUISprite<UISprite>("Common/04_Game/KN_04AtsPuzzle", sGimmickSquareType, Vector3.zero, obj.transform, UIWidget.Pivot.Center);
				uiSprSquareBaseGimmick.gameObject.layer = CommonDefine.getUILayerIndex();
				uiSprSquareBaseGimmick.depth = nSquareAryNum + DEPTH_START_BACKGROUND_GIMMICK1;
			}

			// ピースの追加スクエア
			if((int)SquareType.WARP_TOP == nSquareState)
			{
				sAppend = SQUARE_APPEND + PeaceObjDeclaration.ANDER_BAR + nSquareState.ToString();
				// Warp overlays are shifted by half a piece: WARP_TOP moves up by PIESE_SIZE / 2
				// and WARP_UNDER moves down by the same amount. FROZEN keeps posAppend 0 and stays
				// centred.
				posAppend = (int)PuzzleData.PIESE_SIZE / 2;	
			}
			else if((int)SquareType.WARP_UNDER == nSquareState)
			{
				sAppend = SQUARE_APPEND + PeaceObjDeclaration.ANDER_BAR + nSquareState.ToString();
				posAppend = (int)PuzzleData.PIESE_SIZE / -2;	
			}
			else if((int)SquareType.FROZEN == nSquareState)
			{
				sAppend = SQUARE_APPEND + PeaceObjDeclaration.ANDER_BAR + nSquareState.ToString();
			}

			if(sAppend != string.Empty)
			{
				// ピースベース(ワープブロックを表示させる
				uiSprSquareAppendGimmick = Singleton<GUIManager>.getInstance().createUISprite<UISprite>("Common/04_Game/KN_04AtsPuzzle", sAppend, Vector3.zero, obj.transform, UIWidget.Pivot.Center);
				uiSprSquareAppendGimmick.gameObject.layer = CommonDefine.getUILayerIndex();
				uiSprSquareAppendGimmick.depth = nSquareAryNum + DEPTH_START_BACKGROUND_GIMMICK2;
	
				// 場所を設定
				uiSprSquareAppendGimmick.transform.localPosition = Vector3.up * posAppend;
			}
		}
	}	
	
	/// <summary>
	/// ワープピースの描画
	/// </summary>
	public void setWarp()
	{
	}
	
	/// <summary>
	/// 霧ピースの描画
	/// </summary>
	public void setMist(string sName)
	{
	}

	public void setParent(GameObject gmParent)
	{
		if( obj != null )
		{
			// Does nothing until setBase has created obj.
			obj.transform.parent = gmParent.transform;
		}		
	}
	
	// ------------------------------------
	public int nSquareBase{get; set;} // 土台( 0：パレットのみ、1：配置可、2：霧１、3：霧２
	public int nSquareState{get; set;} // スクエア状態( 0：NORMAL、1:Make Peace、2：Warp Top、3：Warp Under
	public int nAppendSquareState{get; set;} // スクエア上に追加する状態　0:何もなし、1:お助け、2:移動禁止
	public int nSquareAryNum{get; set;} // スクエアの配列


	public Vector2 vec2Peace; // ピースの位置情報
	
	public bool bPass; // ピースは行き止まりのやつか？
	public bool bMove; // 移動可能なやつか？
	
	// ----- 
	protected GameObject obj = null; // オブジェクト
	protected UISprite uiSprSquareBase = null; // スクエア用SP
	protected UISprite uiSprSquareBaseGimmick = null; // スクエア用SP(Base 霧表示用)
	protected UISprite uiSprSquareAppendGimmick = null; // スクエア用SP(Append ギミック表示用)
	protected Sprite[] sprSquare; // スクエア用画像
	protected Sprite sprBase; //　スクエアの土台 
	protected EventDelegate eventDel = null;

	protected int DEPTH_START_BACKGROUND = 1001; // 背景用深さ
	protected int DEPTH_START_BACKGROUND_GIMMICK1 = 1101; // ギミック(下)用深さ
	protected int DEPTH_START_BACKGROUND_GIMMICK2 = 2001; // ギミック(上)用深さ
	protected string SQUARE_BASE = "Ats04_PBase"; // スクエアベース
    public static string SQUARE_GMMICK_BASE = "Ats04_GmkBase"; // ギミックスクエアベース
	protected string SQUARE_APPEND = "Ats04_GmkOver"; // 追加スクエア
	protected int DEPTH_TUTORIAL = 20000; // チュートリアル用

	/// <summary>
	/// ベースに表示する画像のタイプ
	/// </summary>
	public enum SquareBaseType
	{
		/// <summary>
		/// Values match the nState numbers passed to setupSquare; BLANK (0) skips all sprite
		/// creation.
		/// </summary>
		BLANK	= 0,
		NORMAL	= 1,
		MIST1	= 2,
		MIST2	= 3,
	};
	
	/// <summary>
	/// ピースに表示する画像のタイプ
	/// </summary>
	public enum SquareType
	{
		/// <summary>
		/// Values match nSquareState. setBase draws overlays only for WARP_TOP, WARP_UNDER and
		/// FROZEN, so NORMAL and MAKE_PEACE get none.
		/// </summary>
		NORMAL	= 0,
		MAKE_PEACE	= 1,
		WARP_TOP	= 2,
		WARP_UNDER	= 3,
		FROZEN	= 4,
	};

};
