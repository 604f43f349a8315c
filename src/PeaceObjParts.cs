/*
 * Drives one puzzle piece on screen, using the fields it inherits from PeaceObjDeclaration. It
 * turns grid cells into panel positions, tracks the selection state, swaps sprites when the piece
 * changes type, colour or rarity, and runs the animations around the piece. Animations come in two
 * kinds: sprite copies flown along a BezieObj curve on gmMovePanel, and NGUI tweens whose oneShot
 * callbacks chain into the next step. Most chains end by setting bDelete or by calling back into
 * cParent, which is how the owner learns that a move, trade or conversion has finished.
 */
using UnityEngine;

public abstract class PeaceObjParts : PeaceObjDeclaration
{


	//=========================================================================
	/**
	* 出現位置の取得
	*/
	public Vector3 getStartVec (Vector2 vec2)
	{
		// The x value is the cell centre. The y value has no half-piece subtraction, so the start
		// point sits half a piece above the resting point that getEndVec gives for the same cell.
		// For example, with a piece size of 80, cell (2, 3) gets x = 40 + BLANK_WIDTH_LEFT + 160
		// and y = PIECE_ALL_HEIGH + BLANK_HEIGH_ANDER - 240, where the end point uses - 280.
		Vector3 vec3 = new Vector3 ((float)PuzzleData.PIESE_SIZE / 2f + PuzzleData.BLANK_WIDTH_LEFT + (PuzzleData.PIESE_SIZE * vec2.x),
		                            PuzzleData.PIECE_ALL_HEIGH + PuzzleData.BLANK_HEIGH_ANDER - (vec2.y * PuzzleData.PIESE_SIZE), 0f);
		return vec3;
	}

	//=========================================================================
	/**
	* 移動終了位置の取得
	*/
	public Vector3 getEndVec (Vector2 fallEnd)
	{
		// This is the same cell centre that setPosition uses. It is built as a Vector2 and widened
		// to a Vector3 with z 0 on return.
		Vector2 vec2 = new Vector2 ((float)PuzzleData.PIESE_SIZE / 2f + PuzzleData.BLANK_WIDTH_LEFT + (PuzzleData.PIESE_SIZE * fallEnd.x),
		                            PuzzleData.PIECE_ALL_HEIGH + PuzzleData.BLANK_HEIGH_ANDER - ((float)PuzzleData.PIESE_SIZE / 2f) - (PuzzleData.PIESE_SIZE * fallEnd.y));
		return vec2;
	}

	//=========================================================================
	/**
	* 落下位置
	*/
	public void setFallPeace (Vector2 fallEnd)
	{
		// Both fall setters set nPositionType to 1 together with vec2FallEnd. This one leaves the
		// current position alone, unlike setFallNewPeace.
		nPositionType = 1;
		vec2FallEnd = getEndVec (fallEnd);
	}

	//=========================================================================
	/**
	* 新規落下位置
	*/
	public void setFallNewPeace (Vector2 fallEnds)
	{
		nPositionType = 1;
		if (obj != null) {
			// A new piece jumps to the start point first, so it drops in from half a piece above
			// its cell.
			obj.transform.localPosition = getStartVec (fallEnds);
		}
		vec2FallEnd = getEndVec (fallEnds);
	}

	//=========================================================================
	/**
	* パネル変更
	*/
	public void changeVecter (Vector2 vec2)
	{
		vec2Peace = vec2;
		// This is a row-major index that sets draw order. If PIECE_HEIGH_NUM were 9, cell (3, 2)
		// would give 2*9+3 = 21, so the piece sprite gets depth DEPTH_START_PUZZLE + 21 and the
		// line frame gets DEPTH_START_PUZZLE_LINE + 21.
		nPieceAryNum = (int)(vec2Peace.y * PuzzleData.PIECE_HEIGH_NUM + vec2Peace.x);

		if (uiSprPiece != null) {
			uiSprPiece.depth = nPieceAryNum + DEPTH_START_PUZZLE;
		}
		
		if (uiSprPeaceLine != null) {
			uiSprPeaceLine.depth = nPieceAryNum + DEPTH_START_PUZZLE_LINE;
		}
	}

	//=========================================================================
	/**
	* ポジション
	*/
	public void setPosition ()
	{
		// Snaps obj back to the centre of the cell stored in vec2Peace.
		setPosition (vec2Peace);
	}
	
	//=========================================================================
	/**
	* ポジション
	*/
	public void setPosition (Vector2 position)
	{
		if (obj != null) {
			// The cell centre is half a piece in from the cell's left edge plus the left margin,
			// with rows counted downward from PIECE_ALL_HEIGH + BLANK_HEIGH_ANDER.
			obj.transform.localPosition = new Vector3 ((float)PuzzleData.PIESE_SIZE / 2 + PuzzleData.BLANK_WIDTH_LEFT + (PuzzleData.PIESE_SIZE * position.x),
			                                   PuzzleData.PIECE_ALL_HEIGH - ((float)PuzzleData.PIESE_SIZE / 2f) + PuzzleData.BLANK_HEIGH_ANDER - (PuzzleData.PIESE_SIZE * position.y), 0f);

		}
	}

	//=========================================================================
	/**
	* 回転
	*/
	public void setRotation (Vector3 rotation)
	{
		if (obj != null) {
			// Rotate adds to the current rotation rather than replacing it, so repeated calls
			// accumulate.
			obj.transform.Rotate (rotation);
		}
	}
	
	//=========================================================================
	/**
	* オブジェクト
	*/
	public GameObject getObj ()
	{
		return obj;
	}

	//=========================================
	/*
	* @breif 移動終了
	*/    
	private void MoveEnd (GameObject go, object param)
	{
		// BezieObj arrival callback: it discards the flown copy and tells the parent to redraw the
		// slot.
		GameObject.Destroy (go);
		cParent.setSlotDrow ();
	}

	//=========================================================================
	/**
	* ムーブ用タイマー開始
	*/
	public void moveCountSlot ()
	{
		if (obj != null) {
			// Only selected pieces fly to the slot: state 1, or state 3, which is mark 2 plus
			// selection.
			if ((nSelectPeaceType == 1) || 
					(nSelectPeaceType == 3)) {
				// Subtracting half the display size expresses the piece position relative to the
				// display centre, for placement under gmMovePanel.
				Vector3 movePos = new Vector3 (obj.transform.localPosition.x - PuzzleData.DISPLAY_WIDTH / 2f,
			                               obj.transform.localPosition.y - PuzzleData.DISPLAY_HEIGH / 2f,
			                               obj.transform.localPosition.z);
				
				// A copy of the current sprite does the flying, so the real piece stays where it
				// is.
				UISprite next = Singleton<GUIManager>.getInstance ().createUISprite<UISprite> (
					"Common/04_Game/KN_04AtsPuzzle", 
					uiSprPiece.spriteName, 
					movePos, 
					gmMovePanel.transform, 
					UIWidget.Pivot.Center);
				next.gameObject.layer = CommonDefine.getUILayerIndex ();
				BezieObj bazie = next.gameObject.AddComponent<BezieObj> ();
				bazie.OnArrival = MoveEnd;
				// Adding 5000 to the piece depth keeps the copies stacked in the same order as
				// their source pieces, offset well past those depths.
				next.depth = 5000 + uiSprPiece.depth;

				GameObject objSlot = GameObject.Find ("Slot");

				Vector3 p0 = movePos;
				Vector3 p3 = GUIManager.getAbsolutePosForNGUI (objSlot);
				// The control points leave 60 to the left of and 10 above the piece, and arrive
				// from 30 below the slot.
				Vector3 r0 = new Vector3 (p0.x - 60, p0.y + 10, 0);
				Vector3 r1 = new Vector3 (p3.x, p3.y - 30, 0);
				
				bazie.setup (p0, p3, r0, r1, 0.25f, 0.0f);
			}
		}
	}

	//=========================================================================
	/**
	* オブジェクト削除
	*/
	public void delObj ()
	{
		if (obj != null) {
			// A pending special conversion keeps the piece. It takes the stored rarity, its scale
			// is reset to one, bDelete is cleared and its selection is dropped.
			if (bChangeSpecial) {
				changeRarity ();
				UnityUtil.resetTransformScale (uiSprPiece.gameObject, Vector3.one);
				bDelete = false;
				cancelPeace ();
				bFrozonPiece = false;
				nSelectPeaceType = 0;
				setVisibleVanish (false);
			} else if (bFrozonPiece) {
				cancelPeace ();
				bFrozonPiece = false;
				nSelectPeaceType = 0;
				setVisibleVanish (false);
			} else {
				// Only this branch destroys obj. The other two branches leave the piece on the
				// board.
				nPieceType = 0;
				bDrowPeace = false;
				GameObject.Destroy (obj);
				nSelectPeaceType = 0;
			}
		}
	}

	//=========================================================================
	/**
	* 親オブジェクト設定
	*/
	public void setParent (GameObject gmParent)
	{
		if (obj != null) {
			// gmParent is recorded only when obj exists.
			this.gmParent = gmParent;
			obj.transform.parent = gmParent.transform;
		}
	}
	//=========================================================================
	/**
	* リワインド全リセット
	*/
	public void resetPosition ()
	{
		if (obj != null) {
			// The Vector2 values widen to Vector3 with z 0. Because the world position is set
			// after the local one, the world origin is what finally holds.
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = Vector2.zero;
			obj.transform.position = Vector2.zero;
		}
	}
	
	//=========================================================================
	/**
	* ネームセット
	*/
	public void changeName (string changeName)
	{
		if (obj != null) {
			obj.name = changeName;
		}
	}
	
	
	//=========================================================================
	/**
	* パネルスペシャル設定
	*/
	public void setChangeRerrity (int nSpecialPeace)
	{
		// This only records the rarity. The sprite changes later, when delObj calls changeRarity.
		bChangeSpecial = true;
		nChangePieceRarity = nSpecialPeace;
	}
	
	//=========================================================================
	/**
	* パネルスペシャル設定
	*/
	public void changeRarity ()
	{
		bChangeSpecial = false;
		nPieceRarity = nChangePieceRarity;
		
		// The sprite name is PEACE_NAME, the colour index, the rarity and a trailing 0, joined by
		// ANDER_BAR.
		string spriteName = PEACE_NAME + ANDER_BAR + nPieceTypeNum.ToString () + ANDER_BAR + nPieceRarity.ToString () + ANDER_BAR + "0";
		changePieceSprite (spriteName);
		setVisibleEffect (true);
		playSpecialPieceTween ();
		cParent.playSeMakeSpecial ();
	}
	

	//=========================================================================
	/**
	* コーヒーカップ変更
	*/
	public void changeCup ()
	{
		int strength = 1;
		if (gimmickParam != null) {
			// Without gimmick data the cup shows strength 1. Otherwise gimmickParam must be a
			// CoffeeCup, or the cast throws.
			strength = ((PeaceObjDeclaration.CoffeeCup) gimmickParam).nStrength;
		}		
		
		uiSprPiece.spriteName = OBSTACLE_NAME + ANDER_BAR + nPieceType.ToString () + "_" + strength.ToString ();
	}

	//=========================================================================
	/**
	* セレクト
	*/
	public void selectPeace ()
	{
		// nSelectPeaceType works as two flags: 1 means selected, 2 is a separate mark that
		// survives selection, and 3 means both. Selecting sets the selected part and keeps mark 2.
		if (nSelectPeaceType == 2) {
			nSelectPeaceType = 3;
		} else {
			nSelectPeaceType = 1;
		}

		uiSprSelect.gameObject.SetActive (true);
	}

	//=========================================================================
	/**
	* セレクト破壊範囲
	*/
	public void setScopeDestroy ()
	{
		// The destroy-range frame is created once, lazily, as a child of obj, and is afterwards
		// only shown or hidden. If obj is null on the first call, nothing is created.
		if (uiSprDestFrame == null) {
			if (obj != null) {
				uiSprDestFrame = Singleton<GUIManager>.getInstance ().createUISprite<UISprite> ("Common/04_Game/KN_04AtsPuzzle", SP_BREAK_BASE, Vector3.zero,
			                                                                                obj.transform, UIWidget.Pivot.Center);
				uiSprDestFrame.gameObject.layer = CommonDefine.getUILayerIndex ();
				uiSprDestFrame.depth = nPieceAryNum + DEPTH_START_PUZZLE_DESTROY;
			}
		} else {
			uiSprDestFrame.gameObject.SetActive (true);
		}
	}

	//=========================================================================
	/**
	* セレクト破壊範囲
	*/
	public void delScopeDestroy ()
	{
		if (uiSprDestFrame != null) {
			uiSprDestFrame.gameObject.SetActive (false);
		}
	}

	//=========================================================================
	/**
	* 破壊不能パネル
	*/
	public void noActivePeace ()
	{
		bTargetDrow = false;
		// A half-grey tint shows a piece that cannot be targeted, and bTargetDrow records the same
		// state.
		uiSprPiece.color = new Color (0.5f, 0.5f, 0.5f, 1f);
	}

	//=========================================================================
	/**
	* 破壊可能パネル
	*/
	public void activePeace ()
	{
		bTargetDrow = true;
		uiSprPiece.color = new Color (1f, 1f, 1f, 1f);
	}

	//=========================================================================
	/**
	* パネル選択中の枠
	*/
	public void selectPeaceMove (int nQuarter)
	{
		// Rotation and offset are reset first because the code below uses +=, which would
		// otherwise drift further with each call.
		uiSprPeaceLine.gameObject.SetActive (true);
		uiSprPeaceLine.transform.localRotation = Quaternion.Euler (Vector3.zero);
		uiSprPeaceLine.transform.localPosition = Vector3.zero;
		// The nQuarter bits mean: 1 is right, 2 is left, and 4 and 8 pick the two vertical sides.
		// Bit 1 wins over bit 2, and bit 4 wins over bit 8. For 5 (1|4), the line turns 315
		// degrees and moves half a piece right and half a piece down, onto the corner.
		if ((nQuarter & 1) == 1) {
			// △
			if ((nQuarter & 4) == 4) {
				// ▲
				uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 315f);
				uiSprPeaceLine.transform.localPosition += (Vector3.down * PuzzleData.PIESE_SIZE / 2) + (Vector3.right * PuzzleData.PIESE_SIZE / 2);
			} else if ((nQuarter & 8) == 8) {
				// ▼
				uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 45f);
				uiSprPeaceLine.transform.localPosition += (Vector3.up * PuzzleData.PIESE_SIZE / 2) + (Vector3.right * PuzzleData.PIESE_SIZE / 2);
			} else {
				// →
				uiSprPeaceLine.transform.localPosition += Vector3.right * PuzzleData.PIESE_SIZE / 2;
			}
		} else if ((nQuarter & 2) == 2) {
			// ▽
			if ((nQuarter & 4) == 4) {
				// ▲
				uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 225f);
				uiSprPeaceLine.transform.localPosition += (Vector3.down * PuzzleData.PIESE_SIZE / 2) + (Vector3.left * PuzzleData.PIESE_SIZE / 2);
			} else if ((nQuarter & 8) == 8) {
				// ▼
				uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 135f);
				uiSprPeaceLine.transform.localPosition += (Vector3.up * PuzzleData.PIESE_SIZE / 2) + (Vector3.left * PuzzleData.PIESE_SIZE / 2);
			} else {
				// ←
				uiSprPeaceLine.transform.localPosition += Vector3.left * PuzzleData.PIESE_SIZE / 2;;
			}
		} else if ((nQuarter & 4) == 4) {
			// 上
			uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 90f);
			uiSprPeaceLine.transform.localPosition += Vector3.down * PuzzleData.PIESE_SIZE / 2;

		} else {
			// ▼
			uiSprPeaceLine.transform.localRotation = Quaternion.Euler (0f, 0f, 270f);
			// When none of bits 1, 2 or 4 is set, the line goes to the upper edge, whether or not
			// bit 8 is set.
			uiSprPeaceLine.transform.localPosition += Vector3.up * PuzzleData.PIESE_SIZE / 2;
		}
		// Kitchen timers show their alternate sprite while the selection line is visible, and
		// cancelPeace swaps it back.
		if (nPieceType == 6 && gimmickParam != null){
			uiSprPiece.spriteName = ((PeaceObjDeclaration.KitchenTimer)gimmickParam).getGimmickName (true);
		}
		
	}

	//=========================================================================
	/**
	* セレクト解除
	*/
	public void cancelPeace ()
	{
		// This reverses selectPeace: it drops the selected part and keeps mark 2.
		if (nSelectPeaceType == 3) {
			nSelectPeaceType = 2;
		} else {
			nSelectPeaceType = 0;
		}
		
		hideOptionImage ();
		if (nPieceType == 6 && gimmickParam != null){
			uiSprPiece.spriteName = ((PeaceObjDeclaration.KitchenTimer)gimmickParam).getGimmickName (false);
		}
	}

	//=========================================================================
	/**
	* オプション枠を非表示にする
	*/
	public void hideOptionImage()
	{
		uiSprSelect.gameObject.SetActive (false);
		uiSprPeaceLine.gameObject.SetActive (false);
	}
	
	//=========================================================================
	/**
	* フローパネルのセット
	*/
	public void setFlowPeace (FlowInfo cFlowInfo)
	{
		// The given FlowInfo is stored as is. bFlowPiece is not touched here, but delFlowPeace
		// clears it.
		this.cFlowInfo = cFlowInfo;
	}
	
	public void delFlowPeace ()
	{
		cFlowInfo = null;
		bFlowPiece = false;
	}

	//=========================================================================
	/**
	* フローパネル用クラス作成
	*/
	public void makeFlowPeace ()
	{		
		// Flow info is created only once, and its cell is set only on creation, so an existing
		// record keeps its old vec2Pieace.
		if (cFlowInfo == null) {
			cFlowInfo = new FlowInfo ();
			cFlowInfo.vec2Pieace = vec2Peace;
		}
	}

	public void makeFlowPeaceAll ()
	{		
		if (cFlowInfo == null) {
			cFlowInfo = new FlowInfo ();
			cFlowInfo.vec2Pieace = vec2Peace;
		}
		cFlowInfo.bLeft = true;
		cFlowInfo.bRight = true;
	}

	public void makeFlowPeaceLeft ()
	{		
		if (cFlowInfo == null) {
			cFlowInfo = new FlowInfo ();
		} 
		// Unlike makeFlowPeace, the left and right variants refresh the cell on every call.
		cFlowInfo.vec2Pieace = vec2Peace;
		cFlowInfo.bLeft = true;
	}

	public void makeFlowPeaceRight ()
	{		
		if (cFlowInfo == null) {
			cFlowInfo = new FlowInfo ();
		} 
		cFlowInfo.vec2Pieace = vec2Peace;
		cFlowInfo.bRight = true;
	}

	//=========================================================================
	/**
	* ブロック変更クロス
	*/
	public void changePeaceCross ()
	{
		// nPiaceChange records which item the piece became (1 for cross, 2 for colour). It is
		// passed to cParent when the slot bonus lands.
		nPiaceChange = 1;   
		// ToString("00") pads the index to two digits, giving ITEM_NAME + "00" here and "03" in
		// the colour variant.
		string name = ItemConstants.ITEM_NAME + 0.ToString ("00");
		changePieceSprite (name);
	}

	//=========================================================================
	/**
	* ブロック変更カラー
	*/
	public void changeChangeColor ()
	{
		nPiaceChange = 2;   
		string name = ItemConstants.ITEM_NAME + 3.ToString ("00");
		changePieceSprite (name);
	}

	//=========================================================================
	/**
	* ブロック色変更
	*/
	public void changePeaceColor (int nChangeColor)
	{
		// The current rarity is kept while the colour index in the sprite name is swapped.
		nPieceTypeNum = nChangeColor;
		string spriteName = PEACE_NAME + ANDER_BAR + nPieceTypeNum.ToString () + ANDER_BAR + nPieceRarity.ToString () + ANDER_BAR + 0;
		changePieceSprite (spriteName);
	}

	//=========================================================================
	/**
	* ブロック変更カラー
	*/
	public void setSlotBonus (int nSlotBonus)
	{
		string name = string.Empty;
		
		BezieObj.OnArriveDelegate onArrival;
		// Bonus 2 gives the colour item, and any other value gives the cross item. The piece
		// sprite changes only on arrival, in the chosen callback.
		if (nSlotBonus == 2) {
			name = ItemConstants.ITEM_NAME + 3.ToString ("00");
			onArrival = ColorMoveEnd;
		} else {
			name = ItemConstants.ITEM_NAME + 0.ToString ("00");
			onArrival = CrossMoveEnd;
		}
		
		Vector3 movePos = new Vector3 (obj.transform.localPosition.x - PuzzleData.DISPLAY_WIDTH / 2f,
		                               obj.transform.localPosition.y - PuzzleData.DISPLAY_HEIGH / 2f,
		                               obj.transform.localPosition.z);
		
		GameObject objSlot = GameObject.Find ("Slot");

		//================================================
		GameObject prfSlot = Singleton<GUIManager>.getInstance ().createPrefabForNGUI (
			"UI/Common/04_Game/KN_04PrfSlotBonus", 
	        gmMovePanel.transform, 
	        null);
		UISprite next = prfSlot.transform.Find ("Sprite").GetComponent<UISprite> ();
		Vector3 p3 = GUIManager.getAbsolutePosForNGUI (objSlot);		
		// The prefab starts at the slot and flies to the piece, the reverse direction of
		// moveCountSlot.
		prfSlot.transform.localPosition = p3;
		next.spriteName = name;
		
		BezieObj bazie = prfSlot.AddComponent<BezieObj> ();
		bazie.OnArrival = onArrival;
		next.depth = 5000 + uiSprPiece.depth;
		
		Vector3 p0 = p3;
		Vector3 p2 = movePos;
		Vector3 p1 = new Vector3 (p0.x, p0.y, 0);
		Vector3 p4 = new Vector3 (p2.x, p2.y, 0);
		
		Configure cfg = AccessInstance<Configure>.getComponent ();
		Vector3 position;
		position = new Vector3 ();
		Vector3 added;
		added = new Vector3 ();
		// num picks a side: 0 bends the curve to the negative side, and any other value bends it
		// to the positive side.
		int num = Utility.getRandomInt (0, 2);
		int platform = cfg.getPlatForm ();
		// Platforms 1 and 2 bow the curve upward, and other platforms bow it to the left. For
		// example, platform 1 with num 0 shifts the first control point by (-120, 200) from the
		// slot and the second by (-60, 0) from the piece.
		if (platform == 1 || platform == 2) {
			position.x = (num == 0) ? -120 : 120;
			position.y = 200;
			added.x = (num == 0) ? -60 : 60;
		} else {
			position.x = -320;
			position.y = (num == 0) ? -140 : 140;

			added.x = -50;
			added.y = (num == 0) ? -70 : 70;
		}
		p1 += position;
		p4+=added;
		
		// The arguments are start, end, then the control points near the start and near the end,
		// the same order as the other flights.
		bazie.setup (p0, p2, p1, p4, 0.6f, 0.0f);

		Singleton<SoundManager>.getInstance ().playSe (23, false, 1.0f, 1.0f, 0.0f);

	}

	//=========================================================================
	/**
	* ブロック変更スペシャル
	*/
	public void changePeaceSpecial (int nSpecialPeace)
	{
		// This matches changeRarity, but it takes the rarity directly and leaves bChangeSpecial
		// alone.
		nPieceRarity = nSpecialPeace;
		
		string spriteName = PEACE_NAME + ANDER_BAR + nPieceTypeNum.ToString () + ANDER_BAR + nPieceRarity.ToString () + ANDER_BAR + 0;
		changePieceSprite (spriteName);
		setVisibleEffect (true);
		playSpecialPieceTween ();
		cParent.playSeMakeSpecial ();
	}

	//=========================================================================
	/**
	* ブロック点滅用
	*/
	public void setBlinkPeace ()
	{
		direction = 1;
		col = 0.5f;
	}
	
	//=========================================================================
	/**
	* ブロック点滅用リセット
	*/
	public void resetBlinkPeace ()
	{
		// Clearing bCheckDraw and restoring white removes any tint left behind, including the grey
		// from noActivePeace.
		bCheckDraw = false;
		if (uiSprPiece != null) {
			uiSprPiece.color = new Color (1f, 1f, 1f, 1f);
		}
	}
	
	//=========================================================================
	/**
	* スロットボーナス移動終了
	*/
	private void CrossMoveEnd (GameObject go, object param)
	{
		// The item sprite is applied only once the bonus prefab arrives. Then the prefab is
		// removed and the parent is told which change happened.
		changePeaceCross ();
		GameObject.Destroy (go);
		cParent.checkSlotBonusMoveEnd (nPiaceChange);
	}
	
	//=========================================================================
	/**
	* スロットボーナス移動終了
	*/
	private void ColorMoveEnd (GameObject go, object param)
	{
		changeChangeColor ();
		GameObject.Destroy (go);
		cParent.checkSlotBonusMoveEnd (nPiaceChange);
	}

	//=========================================================================
	/**
	* ウインドウに入る
	*/
	public void offWindow ()
	{
		// The copy flies off the top to (0, 1000) while obj is hidden. Both the copy and bezieObj
		// are kept so onWindow can fly the copy back.
		Vector3 movePos = new Vector3 (obj.transform.localPosition.x - PuzzleData.DISPLAY_WIDTH / 2f,
		                               obj.transform.localPosition.y - PuzzleData.DISPLAY_HEIGH / 2f,
		                               obj.transform.localPosition.z);
		
		UISprite next = Singleton<GUIManager>.getInstance ().createUISprite<UISprite> ("Common/04_Game/KN_04AtsPuzzle", uiSprPiece.spriteName, movePos,
		                                                                               gmMovePanel.transform, UIWidget.Pivot.Center);
		next.gameObject.layer = CommonDefine.getUILayerIndex ();
		bezieObj = next.gameObject.AddComponent<BezieObj> ();
		bezieObj.OnArrival = endOffWindow;
		next.depth = 5000 + uiSprPiece.depth;

		Vector3 p0 = movePos;
		Vector3 p3 = new Vector3 (0, 1000, 0);
		Vector3 p1 = new Vector3 (p0.x - 60, p0.y + 10, 0);
		Vector3 p2 = new Vector3 (p3.x, p3.y - 30, 0);
		
		bezieObj.setup (p0, p3, p1, p2, 0.5f, 0.0f);
		obj.SetActive (false);
	}
	
	//=========================================================================
	/**
	* ウインドウに入る
	*/
	public void onWindow ()
	{
		Vector3 movePos = new Vector3 (obj.transform.localPosition.x - PuzzleData.DISPLAY_WIDTH / 2f,
		                               obj.transform.localPosition.y - PuzzleData.DISPLAY_HEIGH / 2f,
		                               obj.transform.localPosition.z);
		
		// This needs an earlier offWindow, which created bezieObj. The same copy is aimed back at
		// the piece for the return flight.
		bezieObj.OnArrival = endOnWindow;
		Vector3 p0 = new Vector3 (0, 1000, 0);
		Vector3 p3 = movePos;
		Vector3 p1 = new Vector3 (p0.x - 60, p0.y + 10, 0);
		Vector3 p2 = new Vector3 (p3.x, p3.y - 30, 0);

		bezieObj.setup (p0, p3, p1, p2, 0.3f, 0.0f);
	}

	//=========================================================================
	/**
	* 終了
	*/
	private void endOffWindow (GameObject go, object param)
	{
		// The copy is left alive here so onWindow can reuse it.
		cParent.checkSetShake ();
	}
	
	//=========================================================================
	/**
	* 終了
	*/
	private void endOnWindow (GameObject go, object param)
	{
		// Shows the real piece again, removes the copy, and clears bezieObj so the next offWindow
		// starts fresh.
		obj.SetActive (true);

		GameObject.Destroy (go);
		cParent.checkEndShake ();
		bezieObj = null;
	}

	//=========================================================================
	/**
	* 通常削除
	*/
	public void playNormalDeleteTween ()
	{
		hideOptionImage ();
		// The delete tween group ends in callbackPieceDel, which sets bDelete.
		UnityUtil.startNGUITween (obj, TWN_GRP_DEL, callbackPieceDel);


	}

	//=========================================================================
	/**
	* スペシャルペース演出
	*/
	public void playSpecialPieceTween ()
	{
		UnityUtil.startNGUITween (obj, TWN_GRP_SPECIAL);
		
	}

	//=========================================================================
	/**
	* スペシャルペース演出停止
	*/
	public void stopSpecialPieceTween ()
	{
		UnityUtil.stopNGUITween (obj);
		// Returns the sprite to the piece's origin, since the special tween may have moved it.
		uiSprPiece.transform.localPosition = Vector3.zero;
	}

	//=========================================================================
	/**
	* 削除コールバック
	*/
	protected void callbackPieceDel ()
	{
		bDelete = true;
	}

	//=========================================================================
	/**
	* ジミック用演出開始
	*/
	public void setGimmickTween ()
	{
		if (uiSprPiece != null) {
			// Fades to 0.1 alpha over 0.2, then removes the piece. oneShot drops the callback
			// after it fires, and EventDelegate.Set replaces any earlier callback on that list.
			TweenAlpha tween = TweenAlpha.Begin (uiSprPiece.gameObject, 0.2f, 0.1f);
			eventDel = EventDelegate.Set (tween.onFinished, collBackGimmickTween);
			eventDel.oneShot = true;
		}
	}
	
	//=========================================================================
	/**
	* ジミック演出終了
	*/
	private void collBackGimmickTween ()
	{
		// bDelete is set before delObj, so it stays true unless delObj takes the special branch,
		// which clears it.
		bDelete = true;
		delObj ();
	}

	//=========================================================================
	/**
	* フラッシング演出開始
	*/
	public void setFlashingDamage ()
	{
		if (uiSprPiece != null) {
			TweenAlpha tween = TweenAlpha.Begin (uiSprPiece.gameObject, 0.2f, 0.1f);
			eventDel = EventDelegate.Set (tween.onFinished, collFlashingDamageRestart);
			eventDel.oneShot = true;
		}
	}
	
	//=========================================================================
	/**
	* ダメージフラッシング演出再起動
	*/
	private void collFlashingDamageRestart ()
	{
		// The cup sprite is updated while the piece is faded, so the new strength appears as it
		// fades back in.
		if (nPieceType == 3) {
			changeCup ();
		}
		if (uiSprPiece != null) {
			TweenAlpha tween = TweenAlpha.Begin (uiSprPiece.gameObject, 0.2f, 1f);
			eventDel = EventDelegate.Set (tween.onFinished, collBackFlashingDamageEnd);
			eventDel.oneShot = true;
		}
	}
	
	//=========================================================================
	/**
	* ダメージフラッシング演出終了
	*/
	private void collBackFlashingDamageEnd ()
	{
	}
	
	//=========================================================================
	/**
	* ジミック用演出開始
	*/
	public void setJellyTween ()
	{
		// Turns the piece into obstacle type 5 with rarity 0 and drops its special effect. It then
		// fades out over 0.4 before the sprite swap.
		setVisibleEffect (false);
		stopSpecialPieceTween ();
		nPieceType = 5;
		nPieceRarity = 0;
		TweenAlpha tween = TweenAlpha.Begin (uiSprPiece.gameObject, 0.4f, 0f);
		eventDel = EventDelegate.Set (tween.onFinished, collBackJellyTweenRestart);
		eventDel.oneShot = true;
	}
	
	//=========================================================================
	/**
	* ジミック演出再起動
	*/
	private void collBackJellyTweenRestart ()
	{
		// The sprite is swapped at zero alpha and then faded back in. bDelete and endChangeJelly
		// follow once the fade completes.
		string spriteName = OBSTACLE_NAME + ANDER_BAR + nPieceType.ToString ();
		changePieceSprite (spriteName);
		TweenAlpha tween = TweenAlpha.Begin (uiSprPiece.gameObject, 0.4f, 1f);
		eventDel = EventDelegate.Set (tween.onFinished, collBackJellyTweenEnd);
		eventDel.oneShot = true;
	}
	
	//=========================================================================
	/**
	* ジミック演出終わり
	*/
	private void collBackJellyTweenEnd ()
	{	
		bDelete = true;
		cParent.endChangeJelly ();
	}

	//=========================================================================
	/**
	* トレード用演出開始
	*/
	public void setTradeTweem (Vector2 vec2, Vector3 vec3)
	{
		// The grid cell and depth are updated before the move, so the piece already draws in its
		// new order during the tween.
		changeVecter (vec2);
		Vector3 pos = vec3;
		TweenPosition tween = TweenPosition.Begin (obj, 0.2f, pos);
		eventDel = EventDelegate.Set (tween.onFinished, collBackTradeTweenEnd);
		eventDel.oneShot = true;
	}
	
	//=========================================================================
	/**
	* トレード用演出終わり
	*/
	private void collBackTradeTweenEnd ()
	{
		cParent.endItemTrade ();
	}
	
	//=========================================================================
	/**
	* デリゲートのリセット
	*/
	private void initEventDel ()
	{
		if (eventDel != null) {
			eventDel.Clear ();
			eventDel = null;
		}
	}

}
