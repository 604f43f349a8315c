/*
 * Debug scene that hosts the slot machine test UI. awakeScene creates the prefab under the anchor,
 * takes its SlotDebugMain, shows that component's exit button and routes it to onExitButonClick.
 * updateScene fades in, then waits; after the exit button it fades out and ends the scene.
 * destroyScene removes the prefab.
 */
using UnityEngine;

/// <summary>
/// デバッグスロットテスト.
/// </summary>
public class DebugSlotTest : SceneBase {
	// _/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	public enum E_Phase {
		INIT,
		FADE_IN,
		WAIT_INPUT,
		FADE_OUT,
		EXIT
	}
	
	/* =============================================================
	 * Variable
	 */
	private GameObject prefabGo    = null;
	private E_Phase ePhase		   = E_Phase.INIT;
	private SlotDebugMain main	   = null;		// スロットマイン.
	
	// _/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	/// <summary>
	/// 初起動.
	/// </summary>
	public override void awakeScene () {
		// Scene起動時にPrefabにして置いたUIを読み込む.
		prefabGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/PGTest/KN_PGPrfSlotDbg", config.getAnchor().transform, "SlotDebugUI" );
		
		// The prefab root must carry SlotDebugMain, since its methods are called on it right away.
		main = prefabGo.GetComponent<SlotDebugMain>();
		main.showExitButton();
		main.OnClickExitBtn = onExitButonClick;
	}

	/// <summary>
	/// 起動時.
	/// </summary>
	public override void startScene () {
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void updateScene () {
		switch ( ePhase ) {
		case E_Phase.INIT:
			setBlackFadeIn( 0.8f );							// 黒フェード開始.
			ePhase = E_Phase.FADE_IN;
			break;
		case E_Phase.FADE_IN:
			if ( isFadeEnd() == true ) {
				ePhase = E_Phase.WAIT_INPUT;
			}
			break;
		case E_Phase.WAIT_INPUT:	// InputControllerからの入力待ち.
			break;
		case E_Phase.FADE_OUT:
			if ( isFadeEnd() == true ) {
				ePhase = E_Phase.EXIT;
			}
			break;
		case E_Phase.EXIT:
			sceneExit( new SceneBase.EndResult( 0 ) );
			break;
		}
	}

	/// <summary>
	/// 破棄時処理.
	/// </summary>
	public override void destroyScene () {
		// UI破棄.
		if ( prefabGo != null ) {
			Object.Destroy( prefabGo );
		}
	}
	
	/* --------------- Private Function --------------- */
	/// <summary>
	/// 終了ボタンが押された時.
	/// </summary>
	public void onExitButonClick() {
		// A press counts only in WAIT_INPUT, so presses during either fade are ignored.
		if ( ePhase == E_Phase.WAIT_INPUT ) {
			setBlackFadeOut( 0.8f );
			ePhase = E_Phase.FADE_OUT;
		}
	}
}
