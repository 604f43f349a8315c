/*
 * Debug scene for choosing a level to play. startScene registers three level data files, builds
 * the selection UI and tries to select level 1. The buttons step the selection by 1 or by 15.
 * changeSelectLevel accepts only a value with level data, so the number, the data and the label
 * change together. The OK button passes the chosen data, with a stage id derived from the level
 * number, to the DebugActionMain scene.
 */
using UnityEngine;

public class DebugGameSelect : SceneBase {
	/* =============================================================
	 * const
	 */
	private readonly string[] sCsvFiles = new string[] {
		"normal1",
		"normal2",
		"normal3",
	};
	
	/* =============================================================
	 * member
	 */
	private GameObject goUI = null;
	
	private UILabel selectLabel    = null;
	/// <summary>
	/// Starts at 1 and stays unchanged whenever changeSelectLevel rejects a value.
	/// </summary>
	private int		nSelect		   = 1;
	private LevelGameData selectData = null;
	
	/// <summary>
	/// Scene end result that also carries a LevelGameData; the constructor sets the inherited code
	/// field directly.
	/// </summary>
	public class ResultData : EndResult {
		public LevelGameData data;
		public ResultData ( int code, LevelGameData data ) {
			this.code = code;
			this.data = data;
		}
	}
	
	/// <summary>
	/// シーン起動時
	/// </summary>
	public override void startScene () {
		foreach ( string file in sCsvFiles ) {
			sys.addLevelData( file );
		}
		
		createUI();
		changeSelectLevel( nSelect );
	}
	
	/// <summary>
	/// アップデート関数
	/// </summary>
	public override void updateScene () {
	
	}
	
	/// <summary>
	/// シーン破棄時
	/// </summary>
	public override void destroyScene () {
		if ( null != goUI ) {
			Object.Destroy( goUI );
		}
	}
	
	/// <summary>
	/// UIの生成
	/// </summary>
	private void createUI () {
		goUI = Singleton<GUIManager>.getInstance().createPrefabForNGUI(
			"UI/Common/PGTest/KN_PGPrfGameSelect", null, null );
		
		UIMessage[] listener = goUI.GetComponentsInChildren<UIMessage>();
		foreach ( UIMessage l in listener ) {
			// Listens for PRESS rather than CLICK, so the buttons react as soon as they are
			// pressed.
			l.addEventListener( UIMessage.E_Event.PRESS, onButtonClick );
		}
		
		Transform tf = goUI.transform.Find( "Select" );
		if ( null == tf ) {
			Debug.LogError( "Not Found Select" );
			return;
		}
		selectLabel = tf.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// ボタンをクリックした時
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="param">Parameter.</param>
	private void onButtonClick ( UIMessage message, System.Object param ) {
		GameObject go = message.gameObject;
		switch ( go.name ) {
		case "AddLevel":
			changeSelectLevel( nSelect + 1 );
			break;
		
		case "AddStage":
			// A step of 15 matches the stage id formula below, which puts 15 levels in each stage.
			changeSelectLevel( nSelect + 15 );
			break;
		
		case "SubLevel":
			changeSelectLevel( nSelect - 1 );
			break;
		
		case "SubStage":
			changeSelectLevel( nSelect - 15 );
			break;
		
		case "OkBtn":
			ActionProcess.Param prm = new ActionProcess.Param();
			prm.levelGameData = selectData;
			// The stage id is (level - 1) / 15 + 1 with integer division. Levels 1 to 15 give 1,
			// level 16 gives 2 and level 31 gives 3.
			prm.levelGameData.setStageId( ( nSelect - 1 ) / 15 + 1 );
			prm.useItemList = new System.Collections.Generic.List<DataItem>();
			prm.levelDetail = new DataGetLevelDetail();
			sceneChange( "DebugActionMain", true, prm );
			break;
		
		case "BackBtn":
			sceneExit( new EndResult( 0 ) );
			break;
		}
	}
	
	/// <summary>
	/// 選択しているレベルの変更
	/// </summary>
	/// <param name="value">Value.</param>
	private void changeSelectLevel( int value ) {
		// A value with no level data, such as 0, is ignored and leaves the current selection as it
		// was.
		LevelGameData tempData = sys.getLevelData( value );
		if ( null == tempData ) {
			return;
		}
		
		nSelect = value;
		selectData = tempData;
		updateUI();
	}
	
	/// <summary>
	/// UIの更新
	/// </summary>
	private void updateUI () {
		// The format "000" pads to three digits, so 7 shows as Level:007.
		selectLabel.text = "Level:" + nSelect.ToString( "000" );
	}
}
