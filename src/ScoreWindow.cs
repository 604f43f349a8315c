using UnityEngine;

/// <summary>
/// スコアウインドウ
/// </summary>
public class ScoreWindow {

	/// <summary>
	/// スコアラベル
	/// </summary>
	UILabel label;
	/// <summary>
	/// スコア
	/// </summary>
	uint nScore;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ScoreWindow()
	{
		init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void init()
	{
		nScore = 0;
		// label is still null here, so this call returns at once and leaves nScore at 0.
		setScore( 0 );
	}

	/// <summary>
	/// スコア用のウインドウの初期化
	/// </summary>
	public void setupScore( Transform trnScore )
	{
		label = trnScore.Find( "ScoreLabel" ).GetComponent< UILabel >();
		// Twelve digits, zero-padded: a score of 42 shows as 000000000042; uint's maximum has ten
		// digits, so it always fits.
		label.text = nScore.ToString("000000000000");
	}

	/// <summary>
	/// スコア設定
	/// </summary>
	/// <param name="nScore">スコア</param>
	public void setScore( uint nScore )
	{
		// Before setupScore the score is dropped, not stored.
		if( null == label ) return;
		this.nScore = nScore;
		label.text = this.nScore.ToString("000000000000");
	}
}
