/*
 * Wraps a locked map button. init hides the release graphic and routes clicks on any UIMessage
 * under the button to mapWindow.clickUnlockBtn.
 */
using UnityEngine;		// Unityクラス使うのに必要

public class UnLockButton {

	private MapWindow mapWindow;
	
	private UIButton btn;
	private GameObject nomalButtonGo;
	private GameObject releaseButtonGo;

	public UnLockButton() {
		
	}
	
	public void init(MapWindow mapWindow, Transform button) {
		this.mapWindow = mapWindow;

		nomalButtonGo = button.Find("Chip").gameObject;
		releaseButtonGo = button.Find("UnLockRelease").gameObject;
		releaseButtonGo.SetActive(false);
		
		Transform trBtn = button.Find("Chip");
		
		btn = trBtn.GetComponent<UIButton>();
		
		UIMessage[] uiMessages = button.GetComponentsInChildren<UIMessage>();
		foreach (UIMessage uiMessage in uiMessages) {
			uiMessage.addEventListener(UIMessage.E_Event.CLICK, onButtonClick);
		}
	}
	
	public void setEnable(bool flg) {
		btn.isEnabled = flg;
	}

	/// <summary>
	/// Swaps the visible graphic from the Chip object to UnLockRelease. setEnable still acts on the
	/// Chip's UIButton.
	/// </summary>
	public void releaseLock() {
		nomalButtonGo.SetActive(false);
		releaseButtonGo.SetActive(true);
	}
	
	private void onButtonClick(UIMessage message, object param) {
		mapWindow.clickUnlockBtn();
	}
}
