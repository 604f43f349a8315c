/*
 * Moves pieces on the shared grids aryPiece (pieces) and arySquare (cells), both indexed [row
 * y][column x]. It slides pieces straight or diagonally down, possibly through warp cells. A shake
 * pass regroups pieces of the most common type around a random seed, a draw check looks for any
 * playable group, and a shuffle forces one when none exists. The flow checks return -1 for no
 * move, 0 for waiting on a still-flowing piece and 1 for a completed move, and the diagonal checks
 * go through checkFlowMovePeace so a piece slides sideways only into a column nothing can fall
 * into. checkDraw must run before playShuffle, because it fills aryShufflePiece, aryShuffleNormal,
 * aryShuffleFrozen and aryShuffleSpecial, which playShuffle reads and edits.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------
/// <summary>
/// PlayWindowの特殊状態ファンクション
/// </summary>
/// 
//--------------------------------------------------------------
public abstract class PlayWindowFunction : PlayWindowSpecial {
	//===================================
	//流れる処理
	//===================================
	/// <summary>
	/// 下に流れるぴーすのチェック
	/// </summary>
	/// <param name="peaceObj">Peace object.</param>
	//-----------------------------------
	protected int checkFlowPeaceUnder(PeaceObj peaceObj){
		// -1 means the piece stays put, 0 means the target cell holds a piece that is itself still
		// flowing, and 1 means the piece was moved and nMoveCourse set to 0 (straight down).
		int nRet = -1;
		Vector2 vec2Peace = peaceObj.vec2Peace;
		//ワープコース
		if(arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nSquareState == 3){
			foreach(SquareObj warpArrive in aryWarpArrive){
				if(warpArrive.nAppendSquareState == arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nAppendSquareState){
					// An arrival cell holding a piece that is not flowing leaves nRet at -1.
					if(aryPiece[(int)warpArrive.vec2Peace.y][(int)warpArrive.vec2Peace.x].nPieceType == 0){//なにもなかったら
						//処理終了
						changePeaceWarp((int)vec2Peace.x,(int)vec2Peace.y,(int)warpArrive.vec2Peace.x,(int)warpArrive.vec2Peace.y);
						peaceObj.nMoveCourse = 0;
						nRet = 1;
					}
					else if(aryPiece[(int)warpArrive.vec2Peace.y][(int)warpArrive.vec2Peace.x].bFlowPiece){
						//いったん処理中断
						nRet = 0;//継続
					}
					// Only the first arrival with a matching value is considered, whatever the
					// outcome.
					break;
				}
			}
		}
		else if((int)vec2Peace.y < aryPiece.Count - 1 && arySquare[(int)vec2Peace.y + 1][(int)vec2Peace.x].nSquareBase != 0){			//pieceがマップ配列の一番下以外場合
			if(aryPiece[(int)vec2Peace.y + 1][(int)vec2Peace.x].nPieceType == 0){//なにもなかったら
				//処理終了
				peaceObj.nMoveCourse = 0;
				changePeace((int)vec2Peace.x,(int)vec2Peace.y,(int)vec2Peace.x,(int)vec2Peace.y + 1);
				nRet = 1;
			}
			else if(aryPiece[(int)vec2Peace.y + 1][(int)vec2Peace.x].bFlowPiece){
				//いったん処理中断
				nRet = 0;//継続
			}
		}
		else{
			//何も変わらない
		}
		return nRet;
	}
	//-----------------------------------
	/// <summary>
	/// 左ナナメに流れるぴーすのチェック
	/// </summary>
	/// <param name="peaceObj">Peace object.</param>
	//-----------------------------------
	protected int checkFlowPeaceLeft(PeaceObj peaceObj){
		// Same -1/0/1 contract as checkFlowPeaceUnder, but a diagonal slide is allowed only when
		// checkFlowMovePeace reports the target column open; a completed left move sets
		// nMoveCourse to 1.
		int nRet = -1;//流れ中
		int nChkRet = -1;//チェック結果
		Vector2 vec2Peace = peaceObj.vec2Peace;
		// From a warp entrance the piece exits one column left of a matching arrival, on the
		// arrival's row; an arrival in column 0 ends the search with nRet as set so far.
		if(arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nSquareState == 3){
			foreach(SquareObj warpArrive in aryWarpArrive){
				if(warpArrive.nAppendSquareState == arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nAppendSquareState){
					if((int)warpArrive.vec2Peace.x - 1 < 0){
						break;
					}
					//マップ端まで確認
					nChkRet = checkFlowMovePeace(new Vector2(warpArrive.vec2Peace.x - 1 , warpArrive.vec2Peace.y));
					// A 0 or -1 from the column check is passed straight through and stops the
					// loop.
					if(nChkRet != 1){
						nRet = nChkRet;
						break;
					}
					//処理終了
					changePeaceWarp((int)vec2Peace.x,(int)vec2Peace.y,(int)warpArrive.vec2Peace.x - 1,(int)warpArrive.vec2Peace.y);
					peaceObj.nMoveCourse = 1;
					// Success does not leave the loop, so later arrivals with the same value are
					// still examined against the changed board.
					nRet = 1;
				}
			}
		}
		else if((int)vec2Peace.y < aryPiece.Count - 1 && (int)vec2Peace.x > 0){		//pieceがマップ配列の一番下以外場合
			if(arySquare[(int)vec2Peace.y + 1][(int)vec2Peace.x - 1].nSquareBase != 0){
				//マップ端まで確認
				nChkRet = checkFlowMovePeace(new Vector2(vec2Peace.x - 1 , vec2Peace.y + 1));
				if(nChkRet != 1){
					nRet = nChkRet;
				}
				else{
					//処理終了
					peaceObj.nMoveCourse = 1;
					changePeace((int)vec2Peace.x,(int)vec2Peace.y,(int)vec2Peace.x - 1,(int)vec2Peace.y + 1);
					nRet = 1;
				}
			}
			else{
				// A down-left cell with nSquareBase 0 is treated as no cell, so the piece stays.
				nRet = -1;
			}
		}
		else{
			//何も変わらない
		}
		return nRet;
	}
	//-----------------------------------
	/// <summary>
	/// 右ナナメに流れるぴーすのチェック
	/// </summary>
	/// <param name="peaceObj">Peace object.</param>
	//-----------------------------------
	protected int checkFlowPeaceRight(PeaceObj peaceObj){
		// Mirror of checkFlowPeaceLeft toward the right, setting nMoveCourse to 2 on success.
		int nRet = -1;//流れ中
		int nChkRet = -1;//チェック結果
		Vector2 vec2Peace = peaceObj.vec2Peace;
		if(arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nSquareState == 3){
			foreach(SquareObj warpArrive in aryWarpArrive){
				if(warpArrive.nAppendSquareState == arySquare[(int)vec2Peace.y][(int)vec2Peace.x].nAppendSquareState){
					// An arrival in the last column of its row cannot send the piece right, so the
					// search ends with nRet as set so far.
					if((int)warpArrive.vec2Peace.x + 1 > aryPiece[(int)warpArrive.vec2Peace.y].Count - 1){
						break;
					}
					//マップ端まで確認
					nChkRet = checkFlowMovePeace(new Vector2(warpArrive.vec2Peace.x + 1 , warpArrive.vec2Peace.y));
					if(nChkRet != 1){
						nRet = nChkRet;
						break;
					}
					//処理終了
					changePeaceWarp((int)vec2Peace.x,(int)vec2Peace.y,(int)warpArrive.vec2Peace.x + 1,(int)warpArrive.vec2Peace.y);
					peaceObj.nMoveCourse = 2;
					nRet = 1;
				}
			}
		}
		else if((int)vec2Peace.y < aryPiece.Count - 1 && (int)vec2Peace.x < aryPiece[(int)vec2Peace.y].Count - 1){		//pieceがマップ配列の一番下以外場合
			// A down-right cell with nSquareBase 0 counts as no cell and leaves the piece where it
			// is.
			if(arySquare[(int)vec2Peace.y + 1][(int)vec2Peace.x + 1].nSquareBase != 0){
				//マップ端まで確認
				nChkRet = checkFlowMovePeace(new Vector2(vec2Peace.x + 1 , vec2Peace.y + 1));
				if(nChkRet != 1){
					nRet = nChkRet;
				}
				else{
					//処理終了
					peaceObj.nMoveCourse = 2;
					changePeace((int)vec2Peace.x,(int)vec2Peace.y,(int)vec2Peace.x + 1,(int)vec2Peace.y + 1);
					nRet = 1;
				}
			}
			else{
				nRet = -1;
			}
		}
		else{
			//何も変わらない
		}
		return nRet;
	}
	//-----------------------------------
	/// <summary>
	/// ずらした時に流れるピースのチェック
	/// 下から上にチェック
	/// </summary>
	/// <returns>The void.</returns>
	//-----------------------------------
	private int checkFlowMovePeace(Vector2 vec2){
		// Walks the target column upward from the target row to row 0 to decide whether a sideways
		// slide may land there: 1 if the column is open, 0 if a flowing piece sits in it, -1
		// otherwise.
		bool bChkFlag = false;
		int nRet = -1;
		Vector2 vec2set = vec2;
		for(int y = (int)vec2set.y ; y >= 0 ; --y){
			SquareObj squareObj = arySquare[y][(int)vec2set.x];
			// A non-passable square ends the walk before its piece is looked at: at the target row
			// it forbids the move (-1), higher up it caps the column so the move is allowed (1).
			if(!squareObj.bPass){										//Passができないものを入れた場合
				if((int)vec2set.y == y){
					nRet = -1;
				}
				else{
					nRet = 1;
				}
				bChkFlag = true;
				break;
			}
			PeaceObj peaceObj = aryPiece[y][(int)vec2set.x];
			// Square state 1 stops the walk with nRet still -1, forbidding the move.
			if(squareObj.nSquareState == 1){			//ブロック
				bChkFlag = true;
				break;
			}
			// Any piece in the column, including one in the target cell itself, stops the walk: a
			// flowing piece gives 0, a resting one keeps -1.
			if(peaceObj.nPieceType != 0){				//いるなら
				if(peaceObj.bFlowPiece){
					nRet = 0;//流れ終わってない
					bChkFlag = true;
					break;
				}
				else{
					bChkFlag = true;
					break;
				}
			}
		}
		// Reaching past row 0 without a stop means the column is empty all the way up. Example:
		// target (2,5) with rows 5 to 0 empty and passable returns 1; a resting piece at row 3
		// would give -1.
		if(!bChkFlag){
			nRet = 1;
		}
		return nRet;
	}
	//===================================
	//シャッフル処理
	//===================================
	/// <summary>
	/// シャッフル処理のはじめの処理
	/// </summary>
	//-----------------------------------
	public void playShake(){
		// setNormalPieceType runs first, then changeShuffleAnaswer scrambles the unfrozen pieces
		// of aryNormalPiece on the grid before a pool is chosen.
		setNormalPieceType();
		changeShuffleAnaswer(aryNormalPiece);
		List<PeaceObj> aryShake = null;
		int nShakeCol = 0;
		// Picks the list in aryPeaceTypeNum with the most entries; the strict comparison keeps the
		// earliest list on a tie, so counts [4,6,6] give index 1, and nShakeCol is then passed to
		// changeShake as the piece type.
		for(int aryCnt = 0; aryCnt < aryPeaceTypeNum.Count ; aryCnt++)
		{
			if(aryShake == null)
			{
				aryShake = aryPeaceTypeNum[aryCnt];
				nShakeCol = aryCnt;
			}else if(aryShake.Count < aryPeaceTypeNum[aryCnt].Count)
			{
				aryShake = aryPeaceTypeNum[aryCnt];
				nShakeCol = aryCnt;
			}
		}
		if(aryShake != null) 
		{
			// Unity's integer Random.Range excludes its upper bound, so the seed index lies in
			// 0..Count-2, and is 0 when Count is 1.
			int nShakeNum = Random.Range(0,aryShake.Count - 1);
			List<PeaceObj> aryNextPeace = new List<PeaceObj>();
			aryNextPeace.Add(aryShake[nShakeNum]);
			// The seed is taken out of its pool so it is never handed back as a replacement for
			// one of its own neighbours.
			aryPeaceTypeNum[nShakeCol].RemoveAt(nShakeNum);
			bool bChkFlag = true;
			// Breadth-first growth: each pass asks changeShake to convert the neighbours of every
			// frontier piece, and the pieces it returns form the next frontier; the first null,
			// meaning the pool ran out, ends the whole shake even in the middle of a pass.
			while(bChkFlag)
			{
				List<PeaceObj> aryHelp = new List<PeaceObj>();
				for(int cnt = 0 ; cnt < aryNextPeace.Count; cnt++){
					List<PeaceObj> aryWork = changeShake(aryNextPeace[cnt],nShakeCol);
					if(aryWork == null){
						bChkFlag = false;
						break;
					}
					aryHelp.AddRange(aryWork);
				}
				aryNextPeace = aryHelp;
			}
		}
	}
	//-----------------------------------
	/// <summary>
	/// シャッフル処理のピースの入れ替え処理
	/// </summary>
	/// <returns>The shake.</returns>
	/// <param name="peaceObj">Peace object.</param>
	/// <param name="nPieceType">N piece type.</param>
	//-----------------------------------
	private List<PeaceObj> changeShake (PeaceObj peaceObj , int nPieceType)
	{
		// Visits the neighbours of peaceObj in the order up, up-right, up-left, down, down-right,
		// down-left, right, left, passing each through changeShakeParts for type nPieceType and
		// collecting the non-null results.
		List<PeaceObj> aryHelp = new List<PeaceObj>();
		bool bSetUp = false;
		bool bSetRight = false;
		bool bSetDown = false;
		bool bSetLeft = false;
		Vector2 nowPeace = peaceObj.vec2Peace;
		if(nowPeace.y > 0)//上
		{
			bSetUp = true;
		}
		if(nowPeace.y < aryPiece.Count - 1)//下
		{
			bSetDown = true;
		}
		if(nowPeace.x > 0)//左
		{
			bSetLeft = true;
		}
		// The right-hand bound compares with the width of row 0, not of the current row.
		if(nowPeace.x < aryPiece[0].Count - 1)//右
		{
			bSetRight = true;
		}
		if(bSetUp)//上
		{
			//左右ナナメ上を出す
			PeaceObj peaceHelp = aryPiece[(int)nowPeace.y-1][(int)nowPeace.x];
			PeaceObj peaceDelete = changeShakeParts(peaceHelp,nPieceType);
			if(peaceDelete != null) {
				aryHelp.Add(peaceDelete);
			}
			// After every conversion the pool is checked; once it is empty the method returns null
			// and the pieces gathered so far are dropped, which playShake treats as the signal to
			// stop.
			if(!checkShake(nPieceType)){
				return null;
			}
			if(bSetRight)
			{
				peaceHelp = aryPiece[(int)nowPeace.y-1][(int)nowPeace.x + 1];
				peaceDelete = changeShakeParts(peaceHelp,nPieceType);
				if(peaceDelete != null) {
					aryHelp.Add(peaceDelete);
				}
				if(!checkShake(nPieceType)){
					return null;
				}
			}
			if(bSetLeft)
			{
				peaceHelp = aryPiece[(int)nowPeace.y-1][(int)nowPeace.x - 1];
				peaceDelete = changeShakeParts(peaceHelp,nPieceType);
				if(peaceDelete != null) {
					aryHelp.Add(peaceDelete);
				}
				if(!checkShake(nPieceType)){
					return null;
				}
			}
		}
		if(bSetDown)//下
		{
			//左右ナナメ下を出す
			PeaceObj peaceHelp = aryPiece[(int)nowPeace.y + 1][(int)nowPeace.x];
			PeaceObj peaceDelete = changeShakeParts(peaceHelp,nPieceType);
			if(peaceDelete != null) {
				aryHelp.Add(peaceDelete);
			}
			if(!checkShake(nPieceType)){
				return null;
			}
			if(bSetRight)
			{
				peaceHelp = aryPiece[(int)nowPeace.y + 1][(int)nowPeace.x + 1];
				peaceDelete = changeShakeParts(peaceHelp,nPieceType);
				if(peaceDelete != null) {
					aryHelp.Add(peaceDelete);
				}
				if(!checkShake(nPieceType)){
					return null;
				}
			}
			if(bSetLeft)
			{
				peaceHelp = aryPiece[(int)nowPeace.y + 1][(int)nowPeace.x - 1];
				peaceDelete = changeShakeParts(peaceHelp,nPieceType);
				if(peaceDelete != null) {
					aryHelp.Add(peaceDelete);
				}
				if(!checkShake(nPieceType)){
					return null;
				}
			}
		}
		if(bSetRight)//右
		{
			PeaceObj peaceHelp = aryPiece[(int)nowPeace.y][(int)nowPeace.x + 1];
			PeaceObj peaceDelete = changeShakeParts(peaceHelp,nPieceType);
			if(peaceDelete != null) {
				aryHelp.Add(peaceDelete);
			}
			if(!checkShake(nPieceType)){
				return null;
			}
		}
		if(bSetLeft)//左
		{
			PeaceObj peaceHelp = aryPiece[(int)nowPeace.y][(int)nowPeace.x - 1];
			PeaceObj peaceDelete = changeShakeParts(peaceHelp,nPieceType);
			if(peaceDelete != null) {
				aryHelp.Add(peaceDelete);
			}
			if(!checkShake(nPieceType)){
				return null;
			}
		}
		// The returned pieces become the next frontier in playShake.
		return aryHelp;
	}
	//-----------------------------------
	/// <summary>
	/// シャッフルで一致したものを入れ替える
	/// </summary>
	/// <returns>The shake parts.</returns>
	/// <param name="peaceObj">Peace object.</param>
	/// <param name="nPieceType">N piece type.</param>
	//-----------------------------------
	private PeaceObj changeShakeParts(PeaceObj peaceObj , int nPieceType)
	{
		// aryIn is the head of the type's pool and is read before anything else, so the pool must
		// be non-empty on entry; the checkShake call after each conversion keeps that true for the
		// next one.
		PeaceObj aryIn = aryPeaceTypeNum[nPieceType][0];
		if(checkNormalPiece(peaceObj)){
			// A normal neighbour of another type is handed to changePeaceNormal together with the
			// pool head's position; the head then leaves the pool and is returned.
			if(peaceObj.nPieceTypeNum != nPieceType) {
				changePeaceNormal((int)peaceObj.vec2Peace.x,(int)peaceObj.vec2Peace.y,(int)aryIn.vec2Peace.x,(int)aryIn.vec2Peace.y);
				aryPeaceTypeNum[nPieceType].RemoveAt(0);
			}else{
				// A neighbour already of the wanted type stays in place and is returned only if it
				// was still in the pool, so a piece already used does not join the frontier twice.
				bool bRemove = aryPeaceTypeNum[nPieceType].Remove(peaceObj);
				if(bRemove){
					aryIn = peaceObj;
				}else{
					aryIn = null;
				}
			}
		}
		// A neighbour that fails checkNormalPiece gets the pool head back without that head being
		// removed from the pool.
		return aryIn;
	}
	//-----------------------------------
	/// <summary>
	/// シャッフルを続けられるかのチェック
	/// 
	/// </summary>
	/// <param name="nPieceType">N piece type.</param>
	//-----------------------------------
	private bool checkShake(int nPieceType){
		// True while the pool for the type still holds at least one piece.
		bool bRet = true;
		if(aryPeaceTypeNum[nPieceType].Count <= 0){
			bRet = false;
		}
		return bRet;
	}
	//===================================
	//ドロー判定処理
	//===================================
	//-----------------------------------
	/// <summary>
	/// ドローの判定処理
	/// </summary>
	/// <returns>The draw.</returns>
	//-----------------------------------
	public int checkDraw(){
		// Returns 0 when a playable group exists, 1 when none does and a shuffle is needed, and 2
		// when none does and no unfrozen piece is left to shuffle; along the way it rebuilds the
		// shuffle collections that playShuffle reads.
		aryShufflePiece.Clear();
		aryShuffleNormal.Clear();
		aryShuffleFrozen.Clear();
		aryShuffleSpecial.Clear();

		List<PeaceObj> deletePieceArray = new List<PeaceObj>();
		int nRet = 1;

		// Five per-type buckets are created, so nPieceTypeNum must lie in 0..4 for the indexing
		// below.
		for(int num = 0 ; num < 5 ; num++){
			aryShufflePiece.Add(new List<PeaceObj>());
			aryShuffleFrozen.Add(new List<PeaceObj>());
		}

		//3つ以上あるものを見つける
		for(int colmun = 0 ; colmun < aryPiece.Count ; colmun++){
			for(int row = 0 ; row < aryPiece[colmun].Count ; row++){
				// Only cells with nPieceType 1 count; specials go to aryShuffleSpecial whether
				// frozen or not, and square state 4 sends a piece to the frozen buckets instead of
				// the shuffle candidates.
				if(aryPiece[colmun][row].nPieceType == 1){//ピースに置いてあるかどうか
					//置いてあったら
					if(aryPiece[colmun][row].nPieceRarity > 0){//特殊ピース
						aryShuffleSpecial.Add(aryPiece[colmun][row]);
					}
					if(arySquare[colmun][row].nSquareState != 4){
						//シャッフル用に候補を入れる
						aryShuffleNormal.Add(aryPiece[colmun][row]);
						aryShufflePiece[aryPiece[colmun][row].nPieceTypeNum].Add(aryPiece[colmun][row]);
					}else{
						aryShuffleFrozen[aryPiece[colmun][row].nPieceTypeNum].Add(aryPiece[colmun][row]);
					}

					// bCheckShuffle marks pieces already swept into a group, so each connected
					// group is measured once, from its first cell in row-major order.
					if(!aryPiece[colmun][row].bCheckShuffle){			//まだチェックしてないなら
						bool bSpecial = false;
						if(aryPiece[colmun][row].nPieceRarity > 0){
							bSpecial = true;
						}

						aryPiece[colmun][row].bCheckShuffle = true;

						aryHelpSelect.Add(aryPiece[colmun][row]);
						// checkSamePeace appends the whole 8-connected same-type group to
						// aryHelpSelect; it returns 1 only when this start piece is special and
						// touches another special.
						int checkRet = checkSamePeace(aryPiece[colmun][row].nPieceTypeNum , 1 , aryPiece[colmun][row].vec2Peace , bSpecial);
						if(checkRet == 0){
							// Example: a group of two is not a move, so its pieces are queued for
							// reset and the scan goes on; a group of three or more ends the scan
							// with 0.
							if(aryHelpSelect.Count < 3){		//一致数が3こ未満なら
								deletePieceArray.AddRange(aryHelpSelect);
								aryHelpSelect.Clear();
							}else{									//ココまで一致数が3こ以上
								deletePieceArray.AddRange(aryHelpSelect);
								nRet = 0;
								break;
							}
						}
						else{
							// Two adjacent specials also count as an available move.
							deletePieceArray.AddRange(aryHelpSelect);
							nRet = 0;
							break;
						}
					}
				}
			}
			// The break above leaves only the row loop, so the outer loop checks nRet itself; an
			// early exit leaves the shuffle collections partly filled.
			if(nRet == 0){
				break;
			}
		}
		if(nRet == 1){
			// No group found and no unfrozen piece to move gives 2.
			if(aryShuffleNormal.Count <= 0){//シャッフルできないターン
				nRet = 2;
			}
		}
		//エラー対策
		foreach(PeaceObj peaceObj in deletePieceArray) {
			peaceObj.initParamShuffle();
		}
		return nRet;
	}
	//-----------------------------------
	/// <summary>
	/// シャッフル処理のはじめの処理
	/// </summary>
	//-----------------------------------
	public void playShuffle(){
		// A sound effect is played through SoundManager before the board is changed.
		SoundManager.getInstance().playSe(26,false,1,1,0);

		// dicTypeDraw holds, per type index, the unfrozen pieces of types that have at least three
		// of them; aryDrawNum lists those keys in ascending order.
		Dictionary<int,List<PeaceObj>> dicTypeDraw = new Dictionary<int, List<PeaceObj>>();//数3つ以上あるもの抜き出したディクショナリー
		List<int> aryDrawNum = new List<int>();
		for(int cnt = 0 ; cnt < aryShufflePiece.Count ; cnt++){
			if(aryShufflePiece[cnt].Count > 2){
				dicTypeDraw.Add(cnt,aryShufflePiece[cnt]);
				aryDrawNum.Add(cnt);
			}
		}

		// A copy is taken so the clustering below can consume it without touching
		// aryShuffleNormal.
		List<PeaceObj> aryInChangePeaceForNormalPeaceArr = new List<PeaceObj>(aryShuffleNormal);		//シャッフルの内容を全部入れる

		List<List<PeaceObj>> lintChangePeace = new List<List<PeaceObj>>();		//3つ以上隣接しているもの
		List<List<PeaceObj>> lintNearPeace = new List<List<PeaceObj>>();		//2つ以上隣接しているもの

		// Splits the copy into 8-connected clusters: the first remaining piece seeds helpList, and
		// a piece within one row and one column of any member joins it, after which the scan
		// restarts from the front (cnt = -1) so pieces skipped earlier get another chance. Each
		// cluster is therefore a full connected component.
		while(aryInChangePeaceForNormalPeaceArr.Count > 0){
			List<PeaceObj> helpList = new List<PeaceObj>();
			for(int cnt = 0; cnt < aryInChangePeaceForNormalPeaceArr.Count ; cnt++){
				if(helpList.Count == 0){
					helpList.Add(aryInChangePeaceForNormalPeaceArr[cnt]);
					aryInChangePeaceForNormalPeaceArr.RemoveAt(cnt);
					--cnt;
				}else{
					int helpListNum = helpList.Count;
					for(int add = 0; add < helpListNum ; add++){
						if(helpList[add].vec2Peace.x - 1 <= aryInChangePeaceForNormalPeaceArr[cnt].vec2Peace.x && helpList[add].vec2Peace.x + 1 >= aryInChangePeaceForNormalPeaceArr[cnt].vec2Peace.x &&
							helpList[add].vec2Peace.y - 1 <= aryInChangePeaceForNormalPeaceArr[cnt].vec2Peace.y && helpList[add].vec2Peace.y + 1 >= aryInChangePeaceForNormalPeaceArr[cnt].vec2Peace.y){
							helpList.Add(aryInChangePeaceForNormalPeaceArr[cnt]);
							aryInChangePeaceForNormalPeaceArr.RemoveAt(cnt);
							cnt = -1;
							break;
						}
					}
				}
			}
			// Clusters of two or more go to lintNearPeace and those of three or more also to
			// lintChangePeace; both hold the same list objects, so removals through one show
			// through the other.
			if(helpList.Count > 1){
				lintNearPeace.Add(helpList);
				if(helpList.Count > 2){
					lintChangePeace.Add(helpList);
				}
			}
		}

		// Main path: needs a type with at least three spare pieces and a cluster of at least three
		// cells to rebuild into that type.
		if(dicTypeDraw.Count > 0 && lintChangePeace.Count > 0){
			//交換し系のリストをランダムで選ぶ
			int listList = Random.Range(0,aryDrawNum.Count - 1);
			int keyNum = aryDrawNum[listList];
			int lisList = Random.Range(0,lintChangePeace.Count - 1);
			int listNum = Random.Range(0,lintChangePeace[lisList].Count - 1);
			List<PeaceObj> manyChangeArray = new List<PeaceObj>();
			List<PeaceObj> addChangeArray = new List<PeaceObj>();
			//交換系のリストの中からランダムで1つ取る
			PeaceObj nowPeaceObj = lintChangePeace[lisList][listNum];
			addChangeArray.Add(lintChangePeace[lisList][listNum]);
			// A chosen cell already of type keyNum is removed from that type's list so it is never
			// used as a swap source; any other cell goes into manyChangeArray to be replaced.
			int helpIndex = dicTypeDraw[keyNum].IndexOf(lintChangePeace[lisList][listNum]);
			if(helpIndex > -1){
				dicTypeDraw[keyNum].RemoveAt(helpIndex);
			}else{
				manyChangeArray.Add(lintChangePeace[lisList][listNum]);
			}
			lintChangePeace[lisList].RemoveAt(listNum);

			bool chkEnd = false;

			// Grows a chain of three cells: each pass collects cluster members adjacent to
			// nowPeaceObj, and while fewer than three are gathered the last one collected becomes
			// the new anchor.
			while(!chkEnd){
				//取ったのと隣接してる場所を交換リストに追加
				for(int cnt = 0; cnt < lintChangePeace[lisList].Count ; cnt ++ ){
					if(nowPeaceObj.vec2Peace.x - 1 <= lintChangePeace[lisList][cnt].vec2Peace.x && nowPeaceObj.vec2Peace.x + 1 >= lintChangePeace[lisList][cnt].vec2Peace.x &&
						 nowPeaceObj.vec2Peace.y - 1 <= lintChangePeace[lisList][cnt].vec2Peace.y && nowPeaceObj.vec2Peace.y + 1 >= lintChangePeace[lisList][cnt].vec2Peace.y){
						addChangeArray.Add(lintChangePeace[lisList][cnt]);
						helpIndex = dicTypeDraw[keyNum].IndexOf(lintChangePeace[lisList][cnt]);
						if(helpIndex > -1){
							dicTypeDraw[keyNum].RemoveAt(helpIndex);
						}else{
							manyChangeArray.Add(lintChangePeace[lisList][cnt]);
						}
						lintChangePeace[lisList].RemoveAt(cnt);
						--cnt;
					}
					// Collection stops as soon as three cells are gathered, even in the middle of
					// the cluster scan.
					if(addChangeArray.Count >= 3){
						break;
					}
				}
				//交換リストの数が3以下なら取った最後のものを次の基準にする
				if(addChangeArray.Count < 3){
					nowPeaceObj = addChangeArray[addChangeArray.Count - 1];
				}else{//3以上なら入れ替え開始
					// Each cell to replace is swapped with the head of the keyNum list, which is
					// then dropped. Example: list [A,Q,R] and chain A, B, C with only A of type
					// keyNum: A leaves the list, B swaps with Q and C with R, so three or more
					// entries always cover the chain.
					for(int  changeCnt = 0; changeCnt < manyChangeArray.Count ; changeCnt++){
						// helpFromPeace is read before anything changes so the target piece can
						// take the source piece's old coordinates; the grid references are then
						// exchanged so aryPiece again matches each piece's vec2Peace.
						Vector2 helpFromPeace = new Vector2(aryPiece[(int)manyChangeArray[changeCnt].vec2Peace.y][(int)manyChangeArray[changeCnt].vec2Peace.x].vec2Peace.x,aryPiece[(int)manyChangeArray[changeCnt].vec2Peace.y][(int)manyChangeArray[changeCnt].vec2Peace.x].vec2Peace.y);
						Vector2 fromPeace = new Vector2(manyChangeArray[changeCnt].vec2Peace.x,manyChangeArray[changeCnt].vec2Peace.y);
						Vector2 toPeace = new Vector2(dicTypeDraw[keyNum][0].vec2Peace.x,dicTypeDraw[keyNum][0].vec2Peace.y);
						aryPiece[(int)fromPeace.y][(int)fromPeace.x].changeVecter(new Vector2(aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.x,aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.y));
						aryPiece[(int)fromPeace.y][(int)fromPeace.x].setPosition();
						aryPiece[(int)toPeace.y][(int)toPeace.x].changeVecter(helpFromPeace);
						aryPiece[(int)toPeace.y][(int)toPeace.x].setPosition();
						PeaceObj peaceobj = aryPiece[(int)fromPeace.y][(int)fromPeace.x];
						aryPiece[(int)fromPeace.y][(int)fromPeace.x] = aryPiece[(int)toPeace.y][(int)toPeace.x];
						aryPiece[(int)toPeace.y][(int)toPeace.x] = peaceobj;
						dicTypeDraw[keyNum].RemoveAt(0);
					}
					chkEnd = true;
				}
			}
		}else{
			// Fallback when no type or no cluster allows a three-cell rebuild.
			bool bNoChange = true;//入れ替えができなかったかどうか
			//特殊ピースを隣接させる
			if(aryShuffleSpecial.Count > 1 && lintNearPeace.Count > 0){
				int nNearCount = 0;
				List<PeaceObj> aryChangeSpecial = new List<PeaceObj>();
				int nearList = Random.Range(0,lintNearPeace.Count - 1);
				int nearNum = Random.Range(0,lintNearPeace[nearList].Count - 1);
				PeaceObj basePeaceObj = lintNearPeace[nearList][nearNum];
				// The base leaves its cluster so the neighbour search below cannot pick it again.
				lintNearPeace[nearList].RemoveAt(nearNum);
				int specialIndex = aryShuffleSpecial.IndexOf(basePeaceObj);
				nNearCount++;
				if(specialIndex > -1){
					aryShuffleSpecial.RemoveAt(specialIndex);
				}else{
					aryChangeSpecial.Add(basePeaceObj);
				}
				// The loop stops after the first cluster member adjacent to the base (nNearCount
				// reaches 2); since clusters are connected components, every member of a cluster
				// of two or more has such a neighbour.
				for(int cnt = 0; cnt < lintNearPeace[nearList].Count ; cnt++){
					if(basePeaceObj.vec2Peace.x - 1 <= lintNearPeace[nearList][cnt].vec2Peace.x && basePeaceObj.vec2Peace.x + 1 >= lintNearPeace[nearList][cnt].vec2Peace.x &&
						basePeaceObj.vec2Peace.y - 1 <= lintNearPeace[nearList][cnt].vec2Peace.y && basePeaceObj.vec2Peace.y + 1 >= lintNearPeace[nearList][cnt].vec2Peace.y){
						nNearCount++;
						specialIndex = aryShuffleSpecial.IndexOf(lintNearPeace[nearList][cnt]);
						if(specialIndex > -1){
							aryShuffleSpecial.RemoveAt(specialIndex);
						}else{
							aryChangeSpecial.Add(lintNearPeace[nearList][cnt]);
						}
					}
					if(nNearCount > 1){
						break;
					}
				}
				// Each non-special cell of the pair is handed to changePeaceNormal with a special
				// outside the pair; specials already in the pair were removed from the list, so at
				// least one remains for each cell that needs one.
				foreach(PeaceObj changeObj in aryChangeSpecial){
					changePeaceNormal((int)changeObj.vec2Peace.x,(int)changeObj.vec2Peace.y,(int)aryShuffleSpecial[0].vec2Peace.x,(int)aryShuffleSpecial[0].vec2Peace.y);
					aryShuffleSpecial.RemoveAt(0);
				}
				bNoChange = false;
			}
			//凍ったピースの周りに同じ種類を集める
			if(aryShufflePiece.Count > 0 && bNoChange){
				List<PeaceObj> aryFrozenChange = new List<PeaceObj>();
				int nChangeType = 0;
				// Looks for a frozen piece whose type has at least three pieces in total and
				// gathers cells from getAroundPeace; nothing breaks out of these loops, so the
				// last qualifying frozen piece decides nChangeType and aryFrozenChange.
				for(int type = 0; type < aryShuffleFrozen.Count ; type++){
					for(int frozen = 0; frozen < aryShuffleFrozen[type].Count ; frozen++){
						int nFrozenNum = aryShuffleFrozen[type].Count;
						int nNormalNum = aryShufflePiece[type].Count;
						if(nFrozenNum + nNormalNum > 2){
							List<PeaceObj> aryAround = getAroundPeace(aryShuffleFrozen[type][frozen]);
							if(aryAround.Count > 1){
								// With two or more spare pieces of the type, the first two cells
								// from getAroundPeace are used.
								if(aryShufflePiece[type].Count > 1){
									nChangeType = type;
									aryFrozenChange = aryAround.GetRange(0,2);
									bNoChange = false;
								}else if(frozen < aryShuffleFrozen[type].Count - 1){
									List<PeaceObj> aryNextAround = getAroundPeace(aryShuffleFrozen[type][frozen + 1]);
									for(int cnt = 0; cnt < aryNextAround.Count ; cnt++){
										if(aryAround.IndexOf(aryNextAround[cnt]) > -1){
											nChangeType = type;
											aryFrozenChange = aryAround;
											bNoChange = false;
										}
									}
								}
							}else if(aryAround.Count == 1 && aryShufflePiece[type].Count == 1 && frozen < aryShuffleFrozen[type].Count - 1){
								List<PeaceObj> aryNextAround = getAroundPeace(aryShuffleFrozen[type][frozen + 1]);
								for(int cnt = 0; cnt < aryNextAround.Count ; cnt++){
									if(aryAround.IndexOf(aryNextAround[cnt]) > -1){
										nChangeType = type;
										aryFrozenChange = aryAround;
										bNoChange = false;
									}
								}
							}
						}
					}
				}
				// The i-th chosen cell is swapped with the i-th unfrozen piece of nChangeType,
				// using the same coordinates-then-references swap as above.
				for(int changeCnt = 0; changeCnt < aryFrozenChange.Count ; changeCnt++){
					Vector2 helpFromPeace = new Vector2(aryPiece[(int)aryFrozenChange[changeCnt].vec2Peace.y][(int)aryFrozenChange[changeCnt].vec2Peace.x].vec2Peace.x,aryPiece[(int)aryFrozenChange[changeCnt].vec2Peace.y][(int)aryFrozenChange[changeCnt].vec2Peace.x].vec2Peace.y);
					Vector2 fromPeace = new Vector2(aryFrozenChange[changeCnt].vec2Peace.x,aryFrozenChange[changeCnt].vec2Peace.y);
					Vector2 toPeace = new Vector2(aryShufflePiece[nChangeType][changeCnt].vec2Peace.x,aryShufflePiece[nChangeType][changeCnt].vec2Peace.y);
					aryPiece[(int)fromPeace.y][(int)fromPeace.x].changeVecter(new Vector2(aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.x,aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.y));
					aryPiece[(int)fromPeace.y][(int)fromPeace.x].setPosition();
					aryPiece[(int)toPeace.y][(int)toPeace.x].changeVecter(helpFromPeace);
					aryPiece[(int)toPeace.y][(int)toPeace.x].setPosition();
					PeaceObj peaceobj = aryPiece[(int)fromPeace.y][(int)fromPeace.x];
					aryPiece[(int)fromPeace.y][(int)fromPeace.x] = aryPiece[(int)toPeace.y][(int)toPeace.x];
					aryPiece[(int)toPeace.y][(int)toPeace.x] = peaceobj;
				}
			}
			// If no strategy changed the board, nGameState becomes GAME_OVER_NOT_DROW.
			if(bNoChange){
				nGameState = GAME_OVER_NOT_DROW;
			}
		}

		DebugUtil.Log("シャッフル終了" + aryHelpSelect.Count);
	}
	//-----------------------------------
	/// <summary>
	/// ドローのチェック
	/// 再帰関数
	/// </summary>
	/// <returns>The same peace.</returns>
	/// <param name="checkType">Check type.</param>
	/// <param name="checkNum">Check number.</param>
	/// <param name="vec2">Vec2.</param>
	/// <param name="bSpecial">特殊ピースからのチェックかどうか</param>
	//-----------------------------------
	private int checkSamePeace(int checkType,int checkNum , Vector2 vec2 , bool bSpecial = false){		//ドロー判定で呼ばれるコンポの確認関数（左　左上　上　右上　右　右下　下　左下）
		// Probes one neighbour per call, picked by checkNum (1 left, 2 up-left, 3 up, 4 up-right,
		// 5 right, 6 down-right, 7 down, 8 down-left), then calls itself with checkNum + 1 on the
		// same cell, so one call with checkNum 1 covers all eight directions.
		int nRet = 0;//0...条件捜査中or一致数3つ未満。 1..特殊ピース同士が隣接しているので処理終了
		switch(checkNum){
		case 1:
			//左
			if(0 < vec2.x){																									//x座標が一番左ならpieceObjはnullになるため
				// Bounds are tested before indexing, and only pieces with nPieceType 1 are
				// considered.
				if(aryPiece[(int)vec2.y][(int)(vec2.x - 1)] != null && aryPiece[(int)vec2.y][(int)(vec2.x - 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					// bSpecial is true only on the direction chain started from the checkDraw
					// start piece, so special adjacency is tested around that piece alone, and a
					// special neighbour counts whatever its type.
					if(bSpecial && aryPiece[(int)vec2.y][(int)(vec2.x - 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y][(int)(vec2.x - 1)]);
						return 1;
					}
					// A same-type neighbour not yet marked is marked, added to aryHelpSelect and
					// flood-filled from direction 1; the nested call gets bSpecial false and its
					// return value is ignored.
					if(aryPiece[(int)vec2.y][(int)(vec2.x - 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y][(int)(vec2.x - 1)].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y][(int)(vec2.x -1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y][(int)(vec2.x -1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y][(int)(vec2.x -1)].vec2Peace);
					}
				}
			}
			break;
		case 2:
			//左上
			if(0 < vec2.x && 0 < vec2.y){																									//x座標が一番左、y座標がない一番上ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)] != null && aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y - 1][(int)(vec2.x - 1)].vec2Peace);
					}
				}
			}
			break;
		case 3:
			//上
			if(0 < vec2.y){																									//y座標が一番上ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y - 1][(int)(vec2.x)] != null && aryPiece[(int)vec2.y - 1][(int)(vec2.x)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y - 1][(int)(vec2.x)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y - 1][(int)(vec2.x)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y - 1][(int)(vec2.x)].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y - 1][(int)(vec2.x)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y - 1][(int)(vec2.x)].vec2Peace);
					}
				}
			}
			break;
		case 4:
			//右上
			if(aryPiece[(int)vec2.y].Count - 1 >= vec2.x + 1 && 0 < vec2.y){												//x座標が一番右、y座標がない一番上ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)] != null && aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y - 1][(int)(vec2.x + 1)].vec2Peace);
					}
				}
			}
			break;
		case 5:
			//右
			if(aryPiece[(int)vec2.y].Count - 1 >= vec2.x + 1){																	//x座標が一番右ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y][(int)(vec2.x + 1)] != null && aryPiece[(int)vec2.y][(int)(vec2.x + 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y][(int)(vec2.x + 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y][(int)(vec2.x + 1)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y][(int)(vec2.x + 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y][(int)vec2.x + 1].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y][(int)(vec2.x + 1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y][(int)(vec2.x + 1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y][(int)(vec2.x + 1)].vec2Peace);
					}
				}
			}
			break;
		case 6:
			//右下
			if(aryPiece[(int)vec2.y].Count - 1 >= vec2.x + 1 && aryPiece.Count - 1 >= vec2.y + 1){													//x座標が一番右、y座標がない一番下ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)] != null && aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y + 1][(int)vec2.x + 1].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y + 1][(int)(vec2.x + 1)].vec2Peace);
					}
				}
			}
			break;
		case 7:
			//下
			if(aryPiece.Count - 1 >= vec2.y + 1){																									//y座標が一番下ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y + 1][(int)(vec2.x)] != null && aryPiece[(int)vec2.y + 1][(int)(vec2.x)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y + 1][(int)(vec2.x)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y + 1][(int)(vec2.x)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y + 1][(int)vec2.x].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y + 1][(int)(vec2.x)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y + 1][(int)vec2.x].vec2Peace);
					}
				}
			}
			break;
		case 8:
			//左下
			if(0 < vec2.x && aryPiece.Count - 1 >= vec2.y + 1){																		//x座標が一番左、y座標が一番下ならpieceObjはnullになるため
				if(aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)] != null && aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)].nPieceType == 1){														//nullじゃないもの見つけたら
					if(bSpecial && aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)].nPieceRarity > 0){		//特殊ピースが隣接している場合
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)]);
						return 1;
					}
					if(aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)].nPieceTypeNum == checkType && !aryPiece[(int)vec2.y + 1][(int)vec2.x - 1].bCheckShuffle){		//同じタイプで、まだドロー判定に入ってない場合
						aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)].bCheckShuffle = true;
						aryHelpSelect.Add(aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)]);
						checkSamePeace(checkType,1,aryPiece[(int)vec2.y + 1][(int)(vec2.x - 1)].vec2Peace);
					}
				}
			}
			break;
		}

		//条件捜査中なら
		if(checkNum < 8){
			checkNum++;
			nRet = checkSamePeace(checkType,checkNum,vec2,bSpecial);
			// When a special pair is found, every entry between the first and the last is reset
			// and removed, leaving the start piece and the special neighbour. Example: [S, a, b,
			// T] drops a and b, leaving [S, T]; outer levels then see a count of 2 and trim
			// nothing.
			if(nRet == 1 && aryHelpSelect.Count > 2){
				foreach(PeaceObj trimObj in aryHelpSelect.GetRange(1,aryHelpSelect.Count-2)){
					trimObj.initParamShuffle();
				}
				aryHelpSelect.RemoveRange(1,aryHelpSelect.Count-2);
			}
		}
		return nRet;
	}
	//------------------------------------
	/// <summary>
	/// シャッフル判定でわかりやすさを出すためにソートする処理
	/// </summary>
	/// <param name="aryPeaceType">Ary peace type.</param>
	//------------------------------------
	protected void changeShuffleAnaswer(List<PeaceObj> aryPeaceType){

		// Fisher-Yates pass over the list indices: for n from Count-1 down to 1 a k in 0..n is
		// drawn, and the pieces at aryPeaceType[n] and aryPeaceType[k] trade grid cells. The list
		// keeps its order; only the pieces' board positions change.
		System.Random rng = new System.Random();
		int n = aryPeaceType.Count;
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			// Any pair involving a frozen piece is skipped, so frozen pieces keep their cells.
			if(aryPeaceType[n].bFrozonPiece || aryPeaceType[k].bFrozonPiece){//氷が当たっていたら処理しない
				continue;
			}
			// Positions are read fresh from each piece at every step because earlier swaps may
			// have moved it; when k equals n the piece is swapped with itself and nothing changes.
			Vector2 fromFromPeace = new Vector2(aryPiece[(int)aryPeaceType[n].vec2Peace.y][(int)aryPeaceType[n].vec2Peace.x].vec2Peace.x,aryPiece[(int)aryPeaceType[n].vec2Peace.y][(int)aryPeaceType[n].vec2Peace.x].vec2Peace.y);
			Vector2 fromPeace = new Vector2(aryPeaceType[n].vec2Peace.x,aryPeaceType[n].vec2Peace.y);
			Vector2 toPeace = new Vector2(aryPeaceType[k].vec2Peace.x,aryPeaceType[k].vec2Peace.y);
			aryPiece[(int)fromPeace.y][(int)fromPeace.x].changeVecter(new Vector2(aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.x,aryPiece[(int)toPeace.y][(int)toPeace.x].vec2Peace.y));
			aryPiece[(int)fromPeace.y][(int)fromPeace.x].setPosition();
			aryPiece[(int)toPeace.y][(int)toPeace.x].changeVecter(fromFromPeace);
			aryPiece[(int)toPeace.y][(int)toPeace.x].setPosition();
			PeaceObj peaceobj = aryPiece[(int)fromPeace.y][(int)fromPeace.x];
			aryPiece[(int)fromPeace.y][(int)fromPeace.x] = aryPiece[(int)toPeace.y][(int)toPeace.x];
			aryPiece[(int)toPeace.y][(int)toPeace.x] = peaceobj;
		}
	}
}
