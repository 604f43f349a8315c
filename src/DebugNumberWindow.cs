/*
 * Keeps the param it was opened with. Any button click logs the button name and closes with code 0
 * and that param.
 */
using UnityEngine;

public class DebugNumberWindow : WindowBase {
	private object param = null;
	
	protected override GameObject makeContents ( object param = null ) {
		this.param = param;
		return guiMng.createPrefabForNGUI( "UI/Common/PGTest/KN_PGPrfNumberWindow", null, "Contents" );
	}
	
	protected override void buttonClickNotify ( GameObject ClickGo, string name ) {
		int btnType = 0;
		DebugUtil.LogWarning( name );
		
		close( new CloseResult( btnType, param ) );
	}
}
