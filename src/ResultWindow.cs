/*
 * Builds a level's result dialog. It instantiates the prefab and checks the score against each of
 * the level's three star thresholds to show and count stars. It fills the score and title labels.
 * When not logged in to Facebook, it hides the share button and centres OK. Each earned star pops
 * in with a staggered scale tween, and the tween's finish callback plays a sound. OK closes with
 * EXIT_BY_OK, while a successful or cancelled share closes with 0.
 */
using UnityEngine;

//---------------------------------------------------------------------
//    「リザルト」ウィンドウ
//---------------------------------------------------------------------
public class ResultWindow : ShareWindow
{
	public class Param
	{
		public uint nScore = 0;
		public LevelGameData data = null;
		public RankingWindow.RankingParam param = null;
	};

	// 終了理由
	public const int EXIT_BY_OK = 1;

	// ディスプレイに表示する星の数
	private const uint STAR_VIEW_MAX = 3;

	// 星オブジェクトの名前
	private readonly string STAR_GO_NAME = "StarList/Star";

	// ランキングオブジェクトの名前
	private readonly string RANKING_GO_NAME = "Ranking";

	// スコアラベル
	private UILabel lbScore = null;

	// 獲得した星の数
	int nMissionStar = 0;

	// 星取得数のカウント用
	int nStarCnt = 0;

	Param param = null;

	// シェアボタン
	GameObject shareBtnGo = null;

	// OKボタン
	GameObject okBtnGo = null;

	// OKボタンの元の座標
	Vector3 okBtnPos = Vector3.zero;

	// 星の数プロパティ
	public int MissionStarNum {
		// Holds the count computed in makeContents, so it stays 0 until the contents have been
		// built.
		get {
			return nMissionStar;
		}
	}

	// セットアップ
	protected override GameObject makeContents( object param = null )
	{
		this.param = param as Param;
		LevelGameData data = this.param.data;

		//======================================
		// Prefabインスタンス生成
		//======================================
		GameObject resultDialogGo = guiMng.createPrefabForNGUI( "UI/Common/04_Game/KN_04Prf004ResultWindow", null, "ResultWindow" );

		//======================================
		// 取得した星の数をカウントし、表示する
		//======================================
		nMissionStar = 0;
		uint nScore = this.param.nScore;
		Transform result = resultDialogGo.transform;
		// Each threshold is checked on its own and nMissionStar counts the passes; with thresholds
		// 1000/2000/3000 and a score of 2500, stars 0 and 1 show and the count is 2.
		for( int i = 0; i < STAR_VIEW_MAX; i++ ) {
			Transform starGoTrn = result.Find( STAR_GO_NAME + i );
			GameObject starGo = starGoTrn.Find( "Star" ).gameObject;

			// 星を獲得できていたら、表示
			int needScore = data.nStarMission[i];
			if( nScore >= needScore ) {
				starGo.SetActive( true );
				starGo.transform.localScale = Vector3.zero;
				TweenScale ts = TweenScale.Begin( starGo, 0.5f, Vector3.one );
				// A delay of i*0.5 with 0.5-second tweens makes star 0 grow over 0–0.5s, star 1
				// over 0.5–1.0s and star 2 over 1.0–1.5s, so they appear one after another.
				ts.delay = i * 0.5f;
				ts.method = UITweener.Method.EaseIn;
				EventDelegate ed = EventDelegate.Set( ts.onFinished, onFinishScale );
				// oneShot makes the callback fire only once for this tween.
				ed.oneShot = true;
				nMissionStar++;
			}
		}

		//======================================
		// スコアを表示する
		//======================================
		UILabel label = result.Find( "Score" ).GetComponent<UILabel>();
		label.text = nScore.ToString();

		// タイトルにLevelIDを入れる
		UILabel title = result.Find( "Title" ).GetComponent<UILabel>();
		title.text = Localization.Get("Level") + " " + data.nLevelID;

		// シェアボタンのゲームオブジェクト取得
		shareBtnGo = result.Find( "ShareButton" ).gameObject;

		// OKボタンのゲームオブジェクト取得
		okBtnGo = result.Find( "OkButton" ).gameObject;

		// Facebookマネージャ取得
		fbMng = Singleton<FacebookManager>.getInstance();

		// Facebookにログインしてない時
		if( fbMng.isLogin == false ) {
			// シェアボタンを非表示にする
			shareBtnGo.SetActive( false );

			// OKボタンの座標を覚えておく
			okBtnPos = okBtnGo.transform.localPosition;

			// OKボタンをセンター配置にする
			Vector3 pos = okBtnPos;
			// Only x is zeroed, so the button keeps its height and depth while moving to the
			// horizontal centre.
			pos.x = 0.0f;
			okBtnGo.transform.localPosition = pos;
		}

		return resultDialogGo;
	}

	// サブウィンドウを作成
	protected override SubWindow makeSubWindow()
	{
		Transform contents = contentsGo.transform;
		GameObject rankingGo = contents.Find( RANKING_GO_NAME ).gameObject;
		RankingWindow rankingWindow = createSubWindow<RankingWindow>( rankingGo );
		rankingWindow.setup( param.param );
		return rankingWindow;
	}

	// ボタンが押された時に呼ばれる
	protected override void buttonClickNotify( GameObject ClickGo, string name )
	{
		switch( name ) {
			case "OkButton":	close( EXIT_BY_OK );			break;

			case "ShareButton":
				// 共有データ（自分）
				FBShareData.Data fbs1 = FBShareData.getData( 1 );
				// Without share data, the error is logged and the window stays open with nothing
				// sent.
				if( fbs1 == null ) {
					DebugUtil.LogError( "No ShareData" );
					break;
				}
				int levelId = param.data.nLevelID;
				uint score = param.nScore;
				// The share text is formatted from the level ID, the score and the earned star
				// count.
				string text = fbs1.getDescriptionWithFormat( levelId, score, nMissionStar );
				sendFBFeedRequest( fbs1, string.Empty, text );
				break;
		}
	}

	// 拡大アニメーションの終了時
	private void onFinishScale()
	{
		// The count is of finished tweens, not star indices, so the first, second and third
		// completions play three different effects, and any later call plays none.
		nStarCnt++;

		switch( nStarCnt ) {
			case 1:
				sndMng.playSe( 50, false, 1.0f, 1.0f, 0.0f );
				break;
			case 2:
				sndMng.playSe( 51, false, 1.0f, 1.0f, 0.0f );
				break;
			case 3:
				sndMng.playSe( 52, false, 1.0f, 1.0f, 0.0f );
				break;
		}
	}

	// ShareAPI成功時に呼ばれる
	protected override void onSuccessShareAPI()
	{
		close( 0 );
	}

	// FBシェアをキャンセルした時
	protected override void onCancelFBFeed()
	{
		close( 0 );
	}
}
