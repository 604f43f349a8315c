/*
 * String and random helpers. The suffix filters build regular expressions and run them through
 * getMatchStringArray. The random helpers all draw from one shared System.Random, which
 * setRandomSeed can replace with a seeded instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Utility
{
	/// <summary>ランダム</summary>
	public static System.Random rand = new System.Random();


	/// <summary>
	/// 文字列配列の要素からMatchしたものを出す
	/// </summary>
	/// <returns>The last string.</returns>
	/// <param name="sSource">要素</param>
	/// <param name="sEnd">調べたい語尾</param>
	public static string[] filteringLastString( string[] sSource, string sEnd )
	{
		// The suffix is used as a regex pattern as given, so ".png" also matches "apng", because
		// the dot matches any character.
		string sPattern				= sEnd + "$";
		if( string.IsNullOrEmpty( sEnd ) ){
			return null;
		}
		return getMatchStringArray( sSource, sPattern );
	}

	/// <summary>
	/// 複数の調べたい語尾に対応
	/// </summary>
	/// <returns>The last string.</returns>
	/// <param name="sSource">要素</param>
	/// <param name="sEnd">複数の調べたい語尾</param>
	public static string[] filteringLastString( string[] sSource, string[] sEnd )
	{
		string sPattern				= string.Empty;
		if( null == sEnd || 0 == sEnd.Length ){
			return null;
		}
		for( int i = 0; i < sEnd.Length; i++ ){
			// For {".png", ".jpg"} the pattern becomes ".png$|.jpg$"; the bar is left off after
			// the last suffix.
			sPattern				+= sEnd[ i ] + "$";
			// OR 結合する為に最後の要素だけ付けない
			if( ( sEnd.Length - 1 ) != i ) {
				sPattern			+= "|";
			}
		}
		return getMatchStringArray( sSource, sPattern );
	}

	/// <summary>
	/// パターンにマッチした要素を出力する
	/// </summary>
	/// <returns>matchMatch</returns>
	/// <param name="sSource">要素</param>
	/// <param name="sPattern">パターン</param>
	public static string[] getMatchStringArray( string[] sSource, string sPattern )
	{
		List<string> items 			= new List<string>();
		
		// Null or empty input gives null, while input with no matches gives an empty array, so
		// callers must handle both.
		if( null == sSource || 0 == sSource.Length ||
			string.IsNullOrEmpty( sPattern ) ) {
			return null;
		}
		
		foreach( string source in sSource ){
			
			Regex regex				= new Regex( sPattern );
			if( regex.IsMatch( source ) ){
				items.Add( source );
			}
		}
		return items.ToArray();
	}


	/// <returns>ランダムな文字列.</returns>
	/// <param name="sTable">ランダムの候補リスト</param>
	/// <param name="nLength">生成したい文字列長</param>
	public static string generateRundomString( string sTable, int nLength )
	{
		char[]  cGenerate 			= null;
		
		// An empty table gives null, but a length of zero or less gives an empty string, because
		// generateRundomChar returns null for it.
		if( string.IsNullOrEmpty( sTable ) ){
			return null;
		}
		
		cGenerate 					= generateRundomChar( sTable.ToCharArray(), nLength );
		
		return( null == cGenerate ) ? string.Empty : new string( cGenerate );
	}
	
	
	/// <returns>ランダムな文字配列.</returns>
	/// <param name="cTable">ランダムの候補リスト</param>
	/// <param name="nLength">生成したい文字列長</param>
	public static char[] generateRundomChar( char[] cTable, int nLength )
	{
		char[] cGenerate 			= null;
		
		if( null == cTable || 0 >= cTable.Length || 0 >= nLength ){
			return null;
		}
		
		cGenerate 					= new char[ nLength ];
		
		for( int i=0; i < nLength; i++ ) {
			// Characters are drawn independently with replacement; a character listed twice in the
			// table is twice as likely.
			int rundomNum 			= rand.Next( cTable.Length );
			char ch 				= cTable[ rundomNum ];
			cGenerate[ i ] 			= ch; 
		}
		
		return cGenerate;
	}


	/// <summary>
	/// シード地を決める
	/// </summary>
	/// <param name="nSeed">Seed.</param>
	public static void setRandomSeed( int nSeed )
	{
		// Replacing the shared instance makes every later draw, by any caller, follow the seeded
		// sequence.
		rand = new System.Random( nSeed );
	}

	/// <summary>
	/// ランダムな整数
	/// </summary>
	/// <returns>ランダム</returns>
	public static int getRandomInt( int nMin, int nMax )
	{
		// nMax is exclusive: (1, 7) yields 1 through 6, equal bounds return nMin, and nMin above
		// nMax throws ArgumentOutOfRangeException.
		return rand.Next( nMin, nMax );
	}


}
