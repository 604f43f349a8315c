/*
 * A debug scene that lets the user paint an 8x9 puzzle field. createUI clones one template cell
 * into the grid and wires clicks. Three palette widgets (ddpPiece, ddpSquare, ddpGmk) hold the
 * current piece, square base and square state. Selection windows update them, and clicking a cell
 * copies them into that cell. A kettle is a 2x2 block tracked by bKettle and BigObstaclePos. A
 * long press opens per-cell option windows, and isMouseMDown dumps all PieceType values to the
 * log.
 */
using UnityEngine;

/// <summary>
/// デバッグ用レベルエディタ
/// </summary>
public class DebugLevelEditor: SceneBase
{
	/// <summary>
	/// Field size in cells; a cell's index is row * WIDTH + column, and the cell object is named
	/// PIECE_OBJ_NAME plus that index.
	/// </summary>
	private const int WIDTH = 8;
	private const int HEIGHT = 9;
	private const string PIECE_OBJ_NAME = "Piece_";

	private GameObject goPrefab;
	/// <summary>
	/// Cell objects indexed the same way as their names; entry 0 is the template taken from the
	/// prefab.
	/// </summary>
	private GameObject[] goPeace = new GameObject[WIDTH * HEIGHT];
	/// <summary>
	/// True while a kettle block is on the field; only one kettle may be placed at a time.
	/// </summary>
	private bool bKettle = false;
	private DebugDrawPiece ddpPiece = null;
	private DebugDrawPiece ddpSquare = null;
	private DebugDrawPiece ddpGmk = null;

	/// <summary>
	/// シーン開始
	/// </summary>
	public override void startScene()
	{
		// UI生成
		createUI();
	}

	/// <summary>
	/// シーン更新
	/// </summary>
	public override void updateScene()
	{
		// Dumps the field to the log on each frame this input check returns true.
		if( Singleton<InputDeviceManager>.getInstance().isMouseMDown() == true ){
			showPieceField();
		}
	}

	/// <summary>
	/// UI生成
	/// </summary>
	private void createUI()
	{
		Vector3 vec = Vector3.zero;
		GameObject goTmp = null;
		GameObject goField = null;
		GameObject goEditCompoent = null;
		UISprite sprite = null;
		UILabel label = null;
		int nDepth = 0;

		//UIプレハブを生成
		goPrefab = GuiMng.createPrefabForNGUI("UI/Common/PGTest/KN_PGPrfLevelEditUI", null, null);
		//取得・追加
		goField = goPrefab.transform.Find("Field").gameObject;
		goEditCompoent = goPrefab.transform.Find("UI").gameObject;
		// The prefab holds only cell 0; the loops below create the other 71 from it.
		goPeace[0] = goField.transform.Find(PIECE_OBJ_NAME + "0").gameObject;
		vec = goPeace[0].transform.localPosition;
		// UIパネル複製追加
		for (int i = 0; i < HEIGHT; i++) {
			for (int j = 0; j < WIDTH; j++) {
				// Cell 0 is skipped so the template keeps its prefab depths and position.
				if(i == 0 && j == 0){
					continue;
				}
				//Square
				nDepth = 1000 + ((i * WIDTH + j) * 7);
				goPeace[i * WIDTH + j] = Object.Instantiate(goPeace[0]) as GameObject;
				goPeace[i * WIDTH + j].transform.parent = goField.transform;
				// Cells are 64 units apart, with columns going right and rows going down. Example:
				// i 1, j 1 gives (vec.x + 64, vec.y - 64, 1).
				goPeace[i * WIDTH + j].transform.localPosition = new Vector3(vec.x + j * 64, vec.y - i * 64, 1);
				goPeace[i * WIDTH + j].transform.localScale = new Vector3(1,1,1);
				goPeace[i * WIDTH + j].name = PIECE_OBJ_NAME + (i * WIDTH + j).ToString();

				sprite = goPeace[i * WIDTH + j].transform.Find("Square").GetComponent<UISprite>();
				sprite.depth = nDepth;
				sprite = goPeace[i * WIDTH + j].transform.Find("PuzzleSp").GetComponent<UISprite>();
				sprite.depth = nDepth + 1;
				sprite = goPeace[i * WIDTH + j].transform.Find("PuzzleDec").GetComponent<UISprite>();
				sprite.depth = nDepth + 2;
				sprite = goPeace[i * WIDTH + j].transform.Find("Frame").GetComponent<UISprite>();
				sprite.depth = nDepth + 3;
				sprite = goPeace[i * WIDTH + j].transform.Find("RndSp").GetComponent<UISprite>();
				sprite.depth = nDepth + 4;

				//Label
				nDepth = 1500 + ((i * WIDTH + j) * 7);
				label = goPeace[i * WIDTH + j].transform.Find("MakeLabel").GetComponent<UILabel>();
				label.depth = nDepth + 5;
				label = goPeace[i * WIDTH + j].transform.Find("RndLabel").GetComponent<UILabel>();
				label.depth = nDepth + 6;
			}
		}
		//エディタ機能追加
		ddpPiece = goEditCompoent.transform.Find("Piece").GetComponent<DebugDrawPiece>();
		ddpSquare = goEditCompoent.transform.Find("Square").GetComponent<DebugDrawPiece>();
		ddpGmk = goEditCompoent.transform.Find("Gimmick").GetComponent<DebugDrawPiece>();

		// イベント設定
		UIMessage[] message;
		// Field cells get both a click and a long-press handler; palette buttons get only a click
		// handler.
		message = goField.GetComponentsInChildren<UIMessage>();
		foreach(UIMessage msg in message)
		{
			msg.addEventListener(UIMessage.E_Event.CLICK, onPieceClick);
			msg.addEventListener(UIMessage.E_Event.LONG_PRESS, onPieceLongPress);
		}
		message = goEditCompoent.GetComponentsInChildren<UIMessage>();
		foreach(UIMessage msg in message)
		{
			msg.addEventListener(UIMessage.E_Event.CLICK, onEditClick);
		}

	}
	/// <summary>
	/// ピース定義を指定する
	/// </summary>
	private void setPieceDeclaration(DebugDrawPiece piece,
		int nBigN, int nBigP, int nPType, int nPtypeN, int nSb, int nSs){
		// Copies every value onto the widget and then redraws it, so callers never need a separate
		// refresh.
		piece.BigObstacleNum = nBigN;
		piece.BigObstaclePos = nBigP;
		piece.PieceType = nPType;
		piece.PieceTypeNum = nPtypeN;
		piece.SquareBase = nSb;
		piece.SquareState = nSs;
		piece.updateDrawPiece();
	}

	/// <summary>
	/// キッチンピースへの変更
	/// </summary>
	private void changeKettle(int nIndex, bool bFlg){

		//4つ分の整合性をとる
		GameObject goField = goPrefab.transform.Find("Field").gameObject;
		int[] nPeace = new int[4];
		DebugDrawPiece ddp = null;
		// The four cells of the 2x2 block, in the order top-left, right, below, below-right. That
		// order's index i is stored as BigObstaclePos, which onPieceClick uses to find the
		// top-left cell again. Example: nIndex 10 gives 10, 11, 18 and 19.
		nPeace[0] = nIndex;
		nPeace[1] = nIndex + 1;
		nPeace[2] = nIndex + WIDTH;
		nPeace[3] = nIndex + WIDTH + 1;
		if( bFlg ){
			for(int i = 0; i < 4; i++){
				ddp = goField.transform.Find(PIECE_OBJ_NAME + nPeace[i]).GetComponent<DebugDrawPiece>();
				// Placing writes the same piece type to all four cells with their corner number;
				// the palette's square base and state are applied too.
				setPieceDeclaration(ddp, i, i, ddpPiece.PieceType, 0, ddpSquare.SquareBase, ddpGmk.SquareState);
			}
		}else{
			for(int i = 0; i < 4; i++){
				ddp = goField.transform.Find(PIECE_OBJ_NAME + nPeace[i]).GetComponent<DebugDrawPiece>();
				// Removing clears the piece data of all four cells but still applies the current
				// square base and state.
				setPieceDeclaration(ddp, 0, 0, 0, 0, ddpSquare.SquareBase, ddpGmk.SquareState);
			}
		}
		// Set only after all four cells have been rewritten.
		bKettle = bFlg;
	}

	//-----------------------------------------------------------
	// コールバック処理
	//-----------------------------------------------------------

	// UIMessgaeのイベント処理:ピースクリック
	protected void onPieceClick(UIMessage message, object param)
	{
		GameObject go = message.gameObject;
		string strName = go.name;
		// The index comes from the object's name. Example: "Piece_13" gives 13, so nX 5 and nY 1.
		int nIndex = int.Parse(strName.Substring(PIECE_OBJ_NAME.Length));
		int nX = nIndex % WIDTH;
		int nY = nIndex / WIDTH;
		DebugDrawPiece ddp = null;

		ddp = go.GetComponent<DebugDrawPiece>();
		//キッチン調整
		if( ddpPiece.PieceType == 4 ){
			// The block reaches one cell right and one cell down, so the last column (x 7) and the
			// last row (y 8) are refused.
			if( nX >= 7 || nY >= 8 ){
				DebugUtil.LogError("その位置にケトルを配置することはできません。");
				return;
			}
			if( bKettle ){
				DebugUtil.LogError("ケトルがすでに配置されています。");
				return;
			}
			changeKettle(nIndex, true);
		}
		else{
			if( ddp.PieceType == 4 ){
				//クリックしてケトルを消す場合は、4つまとめて変更する
				int nChangePeace = 0;
				// Clicking any cell of a kettle steps back to its top-left cell through
				// BigObstaclePos, so the whole block is cleared. Example: position 3 at index 19
				// gives 19 - 8 - 1 = 10.
				switch( ddp.BigObstaclePos ){
				case 0:
					nChangePeace = nIndex;
					break;
				case 1:
					nChangePeace = nIndex - 1;
					break;
				case 2:
					nChangePeace = nIndex - WIDTH;
					break;
				case 3:
					nChangePeace = nIndex - WIDTH - 1;
					break;
				default:
					DebugUtil.LogError("深刻なエラーです");
					return;
				}
				changeKettle(nChangePeace, false);
			}
			// The clicked cell then takes the palette values with no big-obstacle data, including
			// when it was part of a kettle just removed.
			setPieceDeclaration(ddp, 0, 0, ddpPiece.PieceType, ddpPiece.PieceTypeNum, ddpSquare.SquareBase, ddpGmk.SquareState);
		}
	}

	// ピースクリック(長押し)
	protected void onPieceLongPress(UIMessage message, object param)
	{
		GameObject go = message.gameObject;
		DebugDrawPiece ddp = go.GetComponent<DebugDrawPiece>();
		// Opens the option menu for this cell; the result code chosen there picks which follow-up
		// window comes next.
		WinMng.generateWindow(WindowManager.E_WindowType.DBG_EDIT_PIECEOP_WINDOW, ddp, true);
		WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseEditPieceOpWindow));
	}
	// ウィンドウコールバック
	private void onCloseEditPieceOpWindow(WindowBase window, WindowBase.CloseResult result)
	{
		// Each handler detaches its own callback before acting, so later window closes do not
		// reach it again.
		DebugDrawPiece ddp = result.param as DebugDrawPiece;
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseEditPieceOpWindow));
		// A close with no cell attached ends the flow without opening another window.
		if( ddp == null ){
			return;
		}
		switch ( result.code )
		{
			case 1:
				generatePieceOpWindow(ddp);
				break;
			case 2:
				generateSquareStateOpWindow(ddp);
				break;
		}
	}

	/// <summary>
	/// ピースオプションウィンドウの生成
	/// </summary>
	/// <param name="ddp">対象ピース.</param>
	private void generatePieceOpWindow(DebugDrawPiece ddp)
	{
		// Only piece types 4 and 6 have an option window; other types open nothing.
		switch ( ddp.PieceType ){
			case 4:
				//開始タイミングの時間入力
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_NUM_WINDOW, ddp, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onClosePieceOpWindow));
				break;
			case 6:
				//開始タイミングの時間入力
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_NUM_WINDOW, ddp, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onClosePieceOpWindow));
				break;
			default:
				break;
		}
	}
	// ピースオプションウィンドウコールバック
	private void onClosePieceOpWindow(WindowBase window, WindowBase.CloseResult result)
	{
		DebugDrawPiece ddp = result.param as DebugDrawPiece;
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onClosePieceOpWindow));

		switch( ddp.PieceType ){
			case 4:
				break;
			case 6:
				// Only values 1 to 8 are accepted; anything else logs an error and leaves the cell
				// unchanged.
				if( result.code < 1 || result.code > 8 ){
					DebugUtil.LogError("レベル1～8までの間で入力してください。");
					return;
				}
				ddp.setKitchinTimer(result.code);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// スクエアオプションウィンドウの生成
	/// </summary>
	private void generateSquareStateOpWindow(DebugDrawPiece ddp)
	{
		// Square states 2 and 3 open a number input window; other states open nothing.
		switch ( ddp.SquareState ){
			case 2:
			case 3:
				//マットのデータ数値入力
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_NUM_WINDOW, ddp, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseSquareStateOpWindow));
				break;
			default:
				break;
		}
	}
	// スクエアオプションウィンドウコールバック
	private void onCloseSquareStateOpWindow(WindowBase window, WindowBase.CloseResult result)
	{
		DebugDrawPiece ddp = result.param as DebugDrawPiece;
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseSquareStateOpWindow));

		switch( ddp.SquareState ){
			case 2:
			case 3:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// UIMessgaeのイベント処理:クリック
	/// </summary>
	protected void onEditClick(UIMessage message, object param)
	{
		GameObject go = message.gameObject;
		string strName = go.name;
		switch( strName ){
			case "Piece":
				//ピースウィンドウ生成
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_PIECE_WINDOW, null, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onClosePieceSelWindow));
				break;
			case "Square":
				//スクエアウィンドウ生成
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_SQUARE_WINDOW, null, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseSquareSelWindow));
				break;
			case "Gimmick":
				//ギミックウィンドウ生成
				WinMng.generateWindow(WindowManager.E_WindowType.DBG_GMK_WINDOW, null, true);
				WinMng.setCallBack(new WindowManager.OnCloseWindowDelegate(onCloseGimmickSelWindow));
				break;
			default:
				break;
		}
	}
	// ウィンドウコールバック
	private void onClosePieceSelWindow(WindowBase window, WindowBase.CloseResult result)
	{
		// Each result code sets the piece palette. For mud, mug, timer, kettle and jelly only
		// PieceType changes, so PieceTypeNum keeps its previous value. A code of 0 matches
		// nothing, so the palette is unchanged but still redrawn.
		switch( result.code ){
			case DebugPieceSelectWindow.EXIT_PIECE_NONE:
				ddpPiece.PieceType = 0;
				ddpPiece.PieceTypeNum = -1;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_0:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = 0;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_1:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = 1;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_2:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = 2;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_3:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = 3;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_4:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = 4;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_RND:
				ddpPiece.PieceType = 1;
				ddpPiece.PieceTypeNum = -1;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_MUD:
				ddpPiece.PieceType = 2;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_MUG:
				ddpPiece.PieceType = 3;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_TIMER:
				ddpPiece.PieceType = 6;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_KETTLE:
				ddpPiece.PieceType = 4;
				break;
			case DebugPieceSelectWindow.EXIT_PIECE_JELLY:
				ddpPiece.PieceType = 5;
				break;
		}
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onClosePieceSelWindow));
		ddpPiece.updateDrawPiece();
	}
	// ウィンドウコールバック
	private void onCloseSquareSelWindow(WindowBase window, WindowBase.CloseResult result)
	{
		// Result codes 1 to 4 map to square bases 0 to 3; any other code leaves the base
		// unchanged.
		switch( result.code ){
			case DebugSquareSelectWindow.EXIT_SQUARE_NONE:
				ddpSquare.SquareBase = 0;
				break;
			case DebugSquareSelectWindow.EXIT_SQUARE_BASE:
				ddpSquare.SquareBase = 1;
				break;
			case DebugSquareSelectWindow.EXIT_SQUARE_MAT1:
				ddpSquare.SquareBase = 2;
				break;
			case DebugSquareSelectWindow.EXIT_SQUARE_MAT2:
				ddpSquare.SquareBase = 3;
				break;
		}
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseSquareSelWindow));
		ddpSquare.updateDrawPiece();
	}
	// ウィンドウコールバック
	private void onCloseGimmickSelWindow(WindowBase window, WindowBase.CloseResult result)
	{
		// Codes 1 to 5 map to square states 0 to 4, one lower than the code.
		switch( result.code ){
			case 1:
				ddpGmk.SquareState = 0;
				break;
			case 2:
				ddpGmk.SquareState = 1;
				break;
			case 3:
				ddpGmk.SquareState = 2;
				break;
			case 4:
				ddpGmk.SquareState = 3;
				break;
			case 5:
				ddpGmk.SquareState = 4;
				break;
		}
		WinMng.removeCallBack(new WindowManager.OnCloseWindowDelegate(onCloseGimmickSelWindow));
		ddpGmk.updateDrawPiece();
	}


	private void showPieceField()
	{
		// Reads the components fresh each call, so the log always reflects the current cell state.
		DebugDrawPiece[] ddp = new DebugDrawPiece[goPeace.Length];
		string var = string.Empty ;
		for( int i = 0; i < ddp.Length; i++ ){
			ddp[i] = goPeace[i].GetComponent<DebugDrawPiece>();
		}
		// One log line per row, each holding WIDTH comma-separated PieceType values.
		for(int i =0; i < HEIGHT; i++){
			for(int j = 0; j < WIDTH; j++){
				var += ddp[i * WIDTH + j].PieceType + ", " ;
			}
			var +="\n";
		}
		Debug.LogWarning(var);
	}

}
