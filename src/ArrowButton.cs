/*
 * Connects one arrow button to a MapWindow. init stores the window and the direction, then
 * subscribes every UIMessage under the button, so a click anywhere on it calls arrowButtonClick
 * with that direction.
 */
using UnityEngine;

public class ArrowButton
{
	private MapWindow mapWindow;
	private bool bUp;
	private GameObject btnGo;
	public GameObject BtnGo{ get{return btnGo; }}

	public void init(MapWindow mapWindow, Transform button, bool bUp){

		this.mapWindow = mapWindow;
		this.bUp = bUp;
		this.btnGo = button.gameObject;
		UIMessage[] message = button.GetComponentsInChildren<UIMessage>();
		foreach(UIMessage msg in message){
			msg.addEventListener(UIMessage.E_Event.CLICK, onButtonClick);
		}
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	private void onButtonClick(UIMessage message, object param){
		mapWindow.arrowButtonClick(bUp);
	}
}
