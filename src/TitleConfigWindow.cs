/*
 * Sets up the title screen's settings window. makeContents loads the prefab, keeps the BGM and SE
 * off icons and the stored state, and shows each off icon when its flag is not 1.
 * buttonClickNotify toggles those icons through inherited methods, opens the FAQ or Facebook login
 * windows, or opens the policy and terms pages in the browser.
 */
using UnityEngine;

/**
 * [ES0_25]設定画面
 *
 * <pre>
 * ユーザーデータを正しくサーバへ保存する設定を可能にする。
 * FB連携していない場合は連携を可能にする。
 *
 * </pre>
 */


/**
 * 設定ウィンドウ
 */
public class TitleConfigWindow : ConfigWindow {

	protected override GameObject makeContents( object param = null ) {
		// ウィンドウを管理する
		winMng = Singleton<WindowManager>.getInstance();
		
		// 設定を表示するウィンドウを開く
		GameObject go = guiMng.createPrefabForNGUI( "UI/Mobile/02_Title/KN_02Prf011TitleConfigWindow", null  , "Config");
		
		Transform goTransform = go.transform;
		BgmNoGo = goTransform.Find("BGMButton/Off").gameObject;
		SeNoGo = goTransform.Find("SEButton/Off").gameObject;


		// 現在の状況を保持
		data = SystemData.getStateData();
		// Any flag value other than 1, such as 0, counts as off and shows the icon.
		int bgmFlag = data.nBgmFlag;
		int seFlag = data.nSeFlag;

		if(bgmFlag == 1) {
			BgmNoGo.SetActive(false);
		}else{
			BgmNoGo.SetActive(true);
		}
		if(seFlag == 1) {
			SeNoGo.SetActive(false);
		}else{
			SeNoGo.SetActive(true);
		}
		return go;
	}

	protected override void buttonClickNotify( GameObject ClickGo , string name ) {
		switch( name ) {
		case "BGMButton":
			toggleBgmNoIcon();
			break;
		case "SEButton":
			toggleSeNoIcon();
			break;
		case "FAQButton":
			winMng.generateWindow(WindowManager.E_WindowType.FAQ_WINDOW, null , true );
			break;

		case "FBButton":
			winMng.generateWindow(WindowManager.E_WindowType.FB_LOGIN_WINDOW, null, true);

			break;

		case "PPButton":
			UnityEngine.Application.OpenURL(KannaSetting.PolicyPageUrl);
			break;

		case "EULAButton":
			UnityEngine.Application.OpenURL(KannaSetting.TermsPageUrl);
			break;
		}
	}

}
