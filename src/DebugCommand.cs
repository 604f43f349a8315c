/*
 * Provides a command line in debug builds only: F2 toggles an on-screen text field, Return in
 * OnGUI hands the typed text to Update, and other code polls the static token list through isCmd,
 * isCmdOption and getArgument. Tokens stay in listCmd only from the Update after Return until the
 * next Update clears them, so callers must check within that frame.
 */
using System;
using UnityEngine;



// デバッグ専用のコマンド
public class DebugCommand : MonoBehaviour {

	// コマンド
	protected static System.Collections.Generic.List<string> listCmd = new System.Collections.Generic.List<string>();
	private bool bTxtField = false;
	private Rect rField = new Rect( 10, 10, 300, 24 );
	private string sTxt = string.Empty;
	private bool bRetern = false;

	private void Update(){
		// デバッグ専用
		if ( !DebugUtil.IsDebugBuild ) {
			return;
		}
		if( Input.GetKeyDown( KeyCode.F2 ) )
		{
			bTxtField = !bTxtField;
			sTxt = string.Empty;
		}
		if ( !bRetern ) {
			listCmd.Clear();
		} else {
			// Splitting on single spaces keeps empty tokens, so "a  b" yields three entries. The
			// first token is the command and the later ones are its arguments by index.
			listCmd.AddRange( sTxt.Split(' ') );
			bRetern = false;
		}
	}

	private void OnGUI(){
		// デバッグ専用
		if ( !DebugUtil.IsDebugBuild ) {
			return;
		}
		if( bTxtField )
		{
			GUI.SetNextControlName("cmdField");
			sTxt = GUI.TextField( rField, sTxt );
			// フォーカスを当てるのがOnGUIの中でやらないとだめらしい
			GUI.FocusControl( "cmdField" );
			if ( Event.current.isKey )
			{
				if ( Event.current.keyCode == KeyCode.Escape ) {
					// 入力終了
					bTxtField = false;
				}
				if ( Event.current.keyCode == KeyCode.Return ) {
					// 入力終了
					bTxtField = false;
					bRetern = true;
				}
			}
		}
	}

	public static bool isCmd( string sCmd ){
		// デバッグ専用
		if ( !DebugUtil.IsDebugBuild ) {
			return false;
		}
		if ( 0 < listCmd.Count ) {
			return ( sCmd == listCmd[0] );
		}
		return false;
	}
	
	public static int isCmdOption( string sCmd ){
		// デバッグ専用
		if ( !DebugUtil.IsDebugBuild ) {
			return -1;
		}
		for ( int i=0; i<listCmd.Count; i++ ) {
			if ( sCmd == listCmd[i] ) {
				return i;
			}
		}
		return -1;
	}
	
	public static string getArgument( int nIndex ){
		// デバッグ専用
		if ( !DebugUtil.IsDebugBuild ) {
			return null;
		}
		if ( listCmd.Count <= 0 || listCmd.Count <= nIndex ) {
			return null;
		}
		return listCmd[nIndex];
	}
}
