/*
 * Turns the board positions collected in the aryScore buckets into a point total and floating
 * score labels, then passes the total and the mission progress to cParent. updateParam runs
 * checkScore first and then updateMission, but updateMission is skipped once bGameEnd is set.
 * checkScore scores each bucket at a fixed value per recorded position. Through addScore it merges
 * labels for positions that show up in several buckets into one GetScoreInfo, shows them, empties
 * every bucket and reports the total. updateMission moves the counts gathered in the aryMission*
 * arrays into the missions that ask for them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayWindowParam : PlayWindowParts
{
	// 140105 ScoreConst

	// スペシャルクッキー消し(+設置想定のスコア）
	private const int SCORE_SPECIAL = 250;
	// スペシャルマッチ
	private const int SCORE_SPECIAL_MATCH = 3000;
	// ジェリーパズル移動先
	private const int SCORE_CAP = 250;
	// マットパズル消し
	private const int SCORE_MAT = 250;
	// 塗料パズル消し
	private const int SCORE_FROZEN = 250;
	// 背景ブラック消し
	private const int SCORE_BLACK = 250;
	// 靄消し
	private const int SCORE_MIST = 500;
	// 鍋ダメージ
	private const int SCORE_KETTLE_DAMAGE = 800;
	// 鍋クリア
	private const int SCORE_KETTLE_DELETE = 2500;
	// 大鍋ダメージ
	private const int SCORE_POT_DAMAGE = 800;
	// 大鍋クリア
	private const int SCORE_POT_DELETE = 5000;

	// キッチンタイマークリア
	private const int SCORE_KITCHEN_TIMER_DELETE_1 = 800;
	/// <summary>
	/// The eight kitchen timer values rise from 800 to 5000, and each is paired in checkScore with
	/// the SCORE_TYPE_KITCHIN_TIMER_ bucket that has the same suffix.
	/// </summary>
	private const int SCORE_KITCHEN_TIMER_DELETE_2 = 1000;
	private const int SCORE_KITCHEN_TIMER_DELETE_3 = 1200;
	private const int SCORE_KITCHEN_TIMER_DELETE_4 = 1600;
	private const int SCORE_KITCHEN_TIMER_DELETE_5 = 2000;
	private const int SCORE_KITCHEN_TIMER_DELETE_6 = 3000;
	private const int SCORE_KITCHEN_TIMER_DELETE_7 = 4000;
	private const int SCORE_KITCHEN_TIMER_DELETE_8 = 5000;


	public PlayWindowParam()
	{
    }

	/// <summary>
	/// Score is reported before mission progress. After the game ends, the mission counters are
	/// neither sent nor zeroed.
	/// </summary>
	public void updateParam()
    {
    	checkScore();

    	if (!bGameEnd)
    	{
    		updateMission();
    	}
    }

	/// <summary>
	/// A move in one of the GAME_STATE_ states counts as made after a clear; any other state (normal
	/// play included) counts it toward the draw count and, at zero moves left, the game over.
	/// </summary>
	protected void updateMoveCount()
    {
    	if ((nGameState == GAME_STATE_INIT) || (nGameState == GAME_STATE_PLAY) || (nGameState == GAME_STATE_FEVER_TIME) || (nGameState == GAME_STATE_SPECIAL_TIME))
    	{
    		cParent.setNextMove(true);
    	}
    	else
    	{
    		cParent.setNextMove(false);
    	}
    }

    // スコアチェック
	protected void checkScore()
	{
		// The list starts empty so that the addScore calls below have a list to merge into even
		// when no normal match scored.
		int nScore = 0;
		List<GetScoreInfo> lGetScoreInfo = new List<GetScoreInfo>();

		// Normal
		int nPeaceNum = aryScore[0].Count;
		int nScoreNormal = 0;		// コマスコア
		// Points per piece grow with the size of the match: 3 pieces give 20 each, every extra
		// piece adds 10, and from 8 up the value stays at 70. Fewer than 3 gives 0 and nothing is
		// added. For example, 5 pieces give 40 each, so 200 goes into nScore.
		if (nPeaceNum == 3)
		{
			nScoreNormal = 20;
		}
		else if (nPeaceNum == 4)
		{
			nScoreNormal = 30;
		}
		else if (nPeaceNum == 5)
		{
			nScoreNormal = 40;
		}
		else if (nPeaceNum == 6)
		{
			nScoreNormal = 50;
		}
		else if (nPeaceNum == 7)
		{
			nScoreNormal = 60;
		}
		else if (nPeaceNum >= 8)
		{
			nScoreNormal = 70;
		}
		
		// 消し数に該当してスコアが入った場合
		if (nScoreNormal > 0)
	    {
	    	// 加算する
	    	nScore += nScoreNormal * nPeaceNum;
	    	// The empty list is replaced by one label per normal-match position, numbered by its
	    	// place in the bucket.
	    	lGetScoreInfo = addNewScore(aryScore[0], nScoreNormal);
	    }
	    
	    // The two special branches exclude each other. When SPECIAL has entries, the SPECIAL_MATCH
	    // bucket earns nothing and is cleared below. The MACARON bucket is scored, at 60 each,
	    // only inside one of these branches.
	    if (aryScore[SCORE_TYPE_SPECIAL].Count > 0)
	    {
	    	// スペシャルクッキー消し
	    	nScore += aryScore[SCORE_TYPE_SPECIAL].Count * SCORE_SPECIAL;
	    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_SPECIAL], SCORE_SPECIAL);
	    	// 出てきたクッキーをスコアに加算
	    	nScore += aryScore[SCORE_TYPE_MACARON].Count * 60;
	    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_MACARON], 60);
	    }
	    else if (aryScore[SCORE_TYPE_SPECIAL_MATCH].Count > 0)
	    {
	    	// SpecialMatch
	    	nScore += SCORE_SPECIAL_MATCH;
	    	// The total gains 3000 once, however many entries the bucket holds, while addScore
	    	// gives each of its positions a 3000 label. With two entries, nScore rises by 3000 and
	    	// two labels show 3000.
	    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_SPECIAL_MATCH], SCORE_SPECIAL_MATCH);
	    	
	    	// 出てきたクッキーをスコアに加算
	    	nScore += aryScore[SCORE_TYPE_MACARON].Count * 60;
	    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_MACARON], 60);
	    }


    	// ゼリーパズル移動先
    	nScore += aryScore[SCORE_TYPE_CAP].Count * SCORE_CAP;
    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_CAP], SCORE_CAP);

    	// マットパズル消し
    	nScore += aryScore[SCORE_TYPE_MAT].Count * SCORE_MAT;
    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_MAT], SCORE_MAT);

    	// 塗料パズル消し
    	nScore += aryScore[SCORE_TYPE_FROZEN].Count * SCORE_FROZEN;
    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_FROZEN], SCORE_FROZEN);

    	// 背景ブラック消し
    	nScore += aryScore[SCORE_TYPE_BLACK].Count * SCORE_BLACK;
    	lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_BLACK], SCORE_BLACK);

    	// The offset is half a piece to the right and half a piece down in y. It is passed only
    	// for the kettle buckets, and addScore applies it only to labels it creates, not to labels
    	// it merges into.
    	Vector2 decreaseVec = new Vector2( PuzzleData.PIESE_SIZE / 2f, -PuzzleData.PIESE_SIZE / 2f );

		// 鍋ダメージ
		nScore += aryScore[SCORE_TYPE_KETTLE_HIT].Count * SCORE_KETTLE_DAMAGE;
		lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KETTLE_HIT], SCORE_KETTLE_DAMAGE, decreaseVec);

		// 鍋クリア
		nScore += aryScore[SCORE_TYPE_KETTLE_DEL].Count * SCORE_KETTLE_DELETE;
		lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KETTLE_DEL], SCORE_KETTLE_DELETE, decreaseVec);

		// 大鍋ダメージ
		nScore += aryScore[SCORE_TYPE_POT_HIT].Count * SCORE_POT_DAMAGE;
		// Pot buckets use the zero offset of the three-argument addScore.
		lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_POT_HIT], SCORE_POT_DAMAGE);

		// 大鍋クリア
		nScore += aryScore[SCORE_TYPE_POT_DEL].Count * SCORE_POT_DELETE;
		lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_POT_DEL], SCORE_POT_DELETE);


		// 靄消し
		nScore += aryScore[SCORE_TYPE_MIST].Count * SCORE_MIST;
		lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_MIST], SCORE_MIST);

		// 140105 Add キッチンタイマースコア追加 START

	    // キッチンタイマークリア
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_1].Count * SCORE_KITCHEN_TIMER_DELETE_1;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_1], SCORE_KITCHEN_TIMER_DELETE_1);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_2].Count * SCORE_KITCHEN_TIMER_DELETE_2;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_2], SCORE_KITCHEN_TIMER_DELETE_2);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_3].Count * SCORE_KITCHEN_TIMER_DELETE_3;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_3], SCORE_KITCHEN_TIMER_DELETE_3);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_4].Count * SCORE_KITCHEN_TIMER_DELETE_4;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_4], SCORE_KITCHEN_TIMER_DELETE_4);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_5].Count * SCORE_KITCHEN_TIMER_DELETE_5;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_5], SCORE_KITCHEN_TIMER_DELETE_5);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_6].Count * SCORE_KITCHEN_TIMER_DELETE_6;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_6], SCORE_KITCHEN_TIMER_DELETE_6);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_7].Count * SCORE_KITCHEN_TIMER_DELETE_7;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_7], SCORE_KITCHEN_TIMER_DELETE_7);
	    nScore += aryScore[SCORE_TYPE_KITCHIN_TIMER_8].Count * SCORE_KITCHEN_TIMER_DELETE_8;
	    lGetScoreInfo = addScore(lGetScoreInfo, aryScore[SCORE_TYPE_KITCHIN_TIMER_8], SCORE_KITCHEN_TIMER_DELETE_8);

		// 140105 Add キッチンタイマースコア追加 END

	    
	    foreach( GetScoreInfo getScoreInfo in lGetScoreInfo )
	    {
	    	// Labels are shown only after every bucket has been merged, so a position hit by
	    	// several buckets shows one combined label.
	    	getScoreInfo.viewScore();
	    }
	    
    	// Clearing every bucket up to SCORE_TYPE_MAX keeps scores from being counted twice on the
    	// next call.
    	for (int i = 0; i < SCORE_TYPE_MAX; i++)
	    {
	    	aryScore[i].Clear();
	    }
	    
	    // bGameEnd goes along with the total.
	    cParent.changeScore(nScore, bGameEnd);
    }

    /// <summary>
    /// Builds a fresh list with one label per entry, indexed by list position. Duplicate positions
    /// in the input are not merged here.
    /// </summary>
    protected List<GetScoreInfo> addNewScore( List<Vector2> aryScore, int nScore )
    {
    	List<GetScoreInfo> lGetScoreInfo = new List<GetScoreInfo>();

    	for (int i = 0; i < aryScore.Count; i++ )
		{
			GetScoreInfo getScoreInfo = new GetScoreInfo();
			getScoreInfo.setupGetScore( gmMovePanel, aryScore[i], nScore, i );
			lGetScoreInfo.Add( getScoreInfo );
		}
    	
    	return lGetScoreInfo;
    }

    protected List<GetScoreInfo> addScore(List<GetScoreInfo> aryScoreInfo, List<Vector2> aryScore, int nScore)
    {
    	return addScore( aryScoreInfo, aryScore, nScore, new Vector2( 0, 0 ) );
    }

    /// <summary>
    /// For each position, the existing labels are searched for one whose vec2Pieace equals it
    /// exactly; a match gets updateScore(nScore). Otherwise a new label is added with index
    /// aryScoreInfo.Count and offset vec2. Because new labels join the same list, a position
    /// repeated within aryScore merges into the label made for its first occurrence. The list
    /// passed in is modified and returned.
    /// </summary>
    protected List<GetScoreInfo> addScore(List<GetScoreInfo> aryScoreInfo, List<Vector2> aryScore, int nScore, Vector2 vec2)
    {
    	// 既存のスコア情報に含まれるかチェック
    	for (int i = 0; i < aryScore.Count; i++ )
		{
    		bool isNewVec2 = true;
    		
			for (int j = 0; j < aryScoreInfo.Count; j++ )
			{
				if (aryScoreInfo[j].vec2Pieace.Equals( aryScore[i] ))
	    		{
	    			isNewVec2 = false;
	    			aryScoreInfo[j].updateScore( nScore );
	    			break;
	    		}
			}
			
			if (isNewVec2)
			{
				// 新規のスコア情報を作成して追加
				GetScoreInfo getScoreInfo = new GetScoreInfo();
				getScoreInfo.setupGetScore( gmMovePanel, aryScore[i], nScore, aryScoreInfo.Count );
				getScoreInfo.setRevise(vec2);
				aryScoreInfo.Add(getScoreInfo);
			}
		}
    	
    	return aryScoreInfo;
    }

    // ミッション更新
    protected void updateMission()
    {
    	// Each PIECE, MAT, KETTLE or SPECIAL mission uses nParam1 as its index into the matching
    	// counter array. A count above zero is sent with the mission's index and then zeroed, so
    	// when two missions share a type and nParam1, only the first one receives the count.
    	// Missions of other types are left alone.
    	for (int i = 0; i < gameData.listMission.Count; i++)
    	{
    		if (gameData.listMission[i].nType == (int)MissionWindow.MissionType.PIECE)
    		{
    			// クッキータイプごとの消し数更新
	    		if (aryMissionPeace[gameData.listMission[i].nParam1] > 0)
	    		{
	    			cParent.changeMissyonNum(i, aryMissionPeace[gameData.listMission[i].nParam1]);
	    			aryMissionPeace[gameData.listMission[i].nParam1] = 0;
	    		}
    		}
    		else if (gameData.listMission[i].nType == (int)MissionWindow.MissionType.MAT)
    		{
    			// マット消し数更新
	    		if (aryMissionMat[gameData.listMission[i].nParam1] > 0)
	    		{
	    			cParent.changeMissyonNum(i, aryMissionMat[gameData.listMission[i].nParam1]);
	    			aryMissionMat[gameData.listMission[i].nParam1] = 0;
	    		}
    		}
    		else if (gameData.listMission[i].nType == (int)MissionWindow.MissionType.KETTLE)
    		{
    			// 鍋消し数更新
	    		if (aryMissionKettle[gameData.listMission[i].nParam1] > 0)
	    		{
	    			cParent.changeMissyonNum(i, aryMissionKettle[gameData.listMission[i].nParam1]);
	    			aryMissionKettle[gameData.listMission[i].nParam1] = 0;
	    		}
    		}
    		else if (gameData.listMission[i].nType == (int)MissionWindow.MissionType.SPECIAL)
    		{
    			// スペシャルクッキー消し数更新
	    		if (aryMissionSpecial[gameData.listMission[i].nParam1] > 0)
	    		{
	    			cParent.changeMissyonNum(i, aryMissionSpecial[gameData.listMission[i].nParam1]);
	    			aryMissionSpecial[gameData.listMission[i].nParam1] = 0;
	    		}
    		}
    	}
    }
}
