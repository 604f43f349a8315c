/*
 * Holds one level's board size, move count, colour code, missions, star thresholds and piece grid,
 * and parses a CSV file into a list of such levels. parseCsvData reads the level count from the
 * first cell. For each level it calls the set methods on fixed row offsets, and the number of
 * piece rows comes from the height it has just parsed. setPeace depends on nWidth and nHeight
 * being set first, so the call order in parseCsvData matters.
 */
using System.Collections.Generic;

/**
 * バトル用ステージ情報
 */
public class LevelGameData {
	// ミッション構造体
	public class Mission {
		public int			nType;		// ステージクリア条件(1:Scoreミッション、2:OrderMeals、3:Collect、4:Dish+Cokking、5:OrderDish)、6:Target、7:Ingredient
										// ビンゴミッション(1:ワンペッア(列を合わせて3つ消し),2:スリーカード(3列を合わせて９つ消し)
										//、3:スリーペア(2組の6つ消し)、4:2ペア(1組4つ消し)
		public int			nParam1;	// ミッションパラメータ1
		public int			nParam2;	// ミッションパラメータ2
		// コンストラクタ
		public Mission() {}

	}
	public int					nLevelID;		// Level ID
	public int					nWidth;			// X幅
	public int					nHeight;		// Y幅
	public int					nMove;			// アイテムリセットまでの回数
	public int					nColor;			// ポインターカラーのコード
	public List<LevelGameData.Mission>	listMission = new List<LevelGameData.Mission>();		// Missions
	/// <summary>
	/// Three values, filled by setStarMission from the first three cells of its row.
	/// </summary>
	public int[]				nStarMission = new int[3];	// 星獲得条件
	public List<List<string>>	listPeace;		// 駒データ
	public bool					bClear;			// クリアフラグ (1：クリア, 0：未クリア)
	public int					nStarNum;		// 星獲得数(1退散,2wikipe,3キャンパス ,4タワー,5ハーバー)
	public int					nStageId;		// ステージID

	// デフォルトコンストラクタ
	public LevelGameData() {

	}
	// レベル指定コンストラクタ
	public LevelGameData( int nStageID ) {
		nLevelID = nStageID;
	}
	// 初期化コンストラクタ
	public LevelGameData( int nStageID,int nWidth,int nHeight,int nMove ,List<LevelGameData.Mission> listMission) {
		nLevelID = nStageID;
		this.nWidth = nWidth;
		this.nHeight = nHeight;
		this.nMove = nMove;
		this.listMission = listMission;
	}

	/// <summary>
	/// CSVステージデータをLevelGameData型にパースしリストで返す。
	/// <param name='sFileName'>
	/// CSVファイル名
	/// </param>
	/// </summary>
	public static List<LevelGameData> parseCsvData( string sFileName ) {
		// Rows and cells come back as strings; a null result makes the method return null rather
		// than an empty list.
		List<List<string>> listData = Singleton<ResourceManager>.getInstance().loadFileCsv( sFileName );
		LevelGameData gameData = new LevelGameData();
		List<LevelGameData> levels = new List<LevelGameData> ();

		int nNumLevels = 0;
		int baseIndex = 0;
		if (listData == null) {
			return null;
		}
		// Throws if the first cell is not an integer; a count of 0 yields an empty list.
		nNumLevels = int.Parse (listData[0][0]);

		for (int i = 0; i < nNumLevels; i++) {
			gameData = new LevelGameData();
			gameData.setLevelID(listData[ 1 +  baseIndex ][0]);
			gameData.setWidth(listData[ 2 + baseIndex ][0]);
			gameData.setHeight(listData[ 2 + baseIndex ][1]);

			gameData.setColor(listData[ 3 + baseIndex ][0]);
			gameData.setMove(listData[ 4 + baseIndex ][0]);
			gameData.setMission(listData[ 5 + baseIndex ]);
			gameData.setStarMission(listData[ 6 + baseIndex ]);
			// Takes nHeight rows starting right after the star row, so the width and height must
			// already be parsed; GetRange throws if the file has fewer rows.
			gameData.setPeace(listData.GetRange(7 + baseIndex , gameData.nHeight ));
			
			levels.Add(gameData);	
			// Each level uses 6 header rows plus nHeight piece rows; for example, a level of
			// height 9 moves the next level's ID row from row 1 to row 16.
			baseIndex += 6 + gameData.nHeight;
		}
		return levels;
	}

	//==============================================================
	/**
	 * レベルIDの設定
	 * @param sData レベルID
	 */
	public void setLevelID( string sData ) {
		nLevelID = int.Parse( sData );
	}

	/**
	 * 横の高さの設定
	 * @param sData 横の高さ
	 */
	public void setWidth( string sData )  {
		nWidth = int.Parse( sData );
	}
		
	/**
	 * 縦の高さの設定
	 * @param sData 縦の高さ
	 */
	public void setHeight( string sData ) {
		nHeight = int.Parse( sData );
	}

	/**
	 * 色数の設定
	 * @param sData 色数
	 */
	public void setColor( string sData ) {
		nColor = int.Parse( sData );
	}
		
	/**
	 * 指定回数までに消すと リセットのカウントが減る回数
	 * @param sData 指定回数
	 */
	public void setMove( string sData ) {
		nMove = int.Parse( sData );
	}

	/**
	 * 
	 * クリアフラグ (1：クリア, 0：未クリア)
	 */
	public void setClear(bool bData ) {
		bClear = bData;
	}

	public void setStarNum( int nStarNum ) {
		this.nStarNum = nStarNum;
	}

	public void setStageId( int nStageId ) {
		this.nStageId = nStageId;
	}

	/**
	 * ミッションの設定
	 * @param listData ミッション
	 */
	public void setMission( List<string> listData ) {

		// ミッションの数を算出（パラメータ１、２、３）
		int nNumMission = listData.Count / 3;
		LevelGameData.Mission mission = null;

		// Clearing first means a repeated call replaces the missions instead of adding to them.
		listMission.Clear();

		// Missions come in triples of type, param1 and param2; leftover cells beyond a multiple of
		// 3 are ignored, so 7 cells give 2 missions.
		for( int i = 0; i < nNumMission; i++ ) {
			mission = new LevelGameData.Mission();
			mission.nType = int.Parse( listData[0 + ( i * 3 )] );
			mission.nParam1 = int.Parse( listData[1 + ( i * 3 )] );
			mission.nParam2 = int.Parse( listData[2 + ( i * 3 )] );
			listMission.Add( mission );
		}
	}
	public void setStarMission( List<string> listData ) {
		// A new array is made on each call; the row needs at least 3 cells or indexing throws, and
		// extra cells are ignored.
		this.nStarMission = new int[3];
		for( int i = 0; i < 3; i++ ) {
			nStarMission[i] = int.Parse(listData[i]);
		}
	}

	//==============================================================
	/**
	 * ピースの設定
	 * @param listData 設定
	 */
	public void setPeace( List<List<string>> listData ) {
		List<List<string>> listTemp = new List<List<string>>();
		// Copies only the top-left nHeight by nWidth cells; cells past nWidth in a row are
		// dropped, and shorter rows throw.
		for( int i = 0 ; i < nHeight ; i++ ) {
			List<string> listT = new List<string>();
			for( int j = 0 ; j < nWidth ; j++ ) {
				listT.Add( listData[i][j] );
			}
			listTemp.Add( listT );
		}
		// The new grid replaces any previous one as a whole.
		listPeace = listTemp;
	}
}
