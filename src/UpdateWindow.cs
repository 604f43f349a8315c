/*
 * Shows an update prompt with no close button; its text depends on the platform value in Param. On
 * Android the UpdateButton is hidden. Otherwise, pressing it opens a redirect page chosen by
 * nPlatForm. closeWindow lets outside code close the window with code 0.
 */
using UnityEngine;
public class UpdateWindow : WindowBase
{
	private UpdateWindow.Param param;
	//--------------------------------------------
	/** 親のウィンドウマネージャーに詰めるパラメータ */
	public class Param
	{
		public int nPlatForm;
	}

	protected override GameObject makeContents(object param = null)
	{
		this.param = param as UpdateWindow.Param;
		GameObject contents = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf019UpdateWindow", null, "Update");
		Transform tf = contents.transform;
		UILabel label = tf.Find("Message").GetComponent<UILabel>();
		// Android gets message 26 and loses the UpdateButton; every other platform gets message 27
		// and keeps the button.
		if (this.param.nPlatForm == (int)Configure.E_PlatForm.ANDROID){
			label.text = MessageData.getMessage(500,26);
			contents.transform.Find("UpdateButton").gameObject.SetActive(false);
		}else{
			label.text = MessageData.getMessage(500,27);
		}
		return contents;
	}
	protected override void afterInitialize()
	{
		visibleCloseBtn(false);
	}

	//--------------------------------------------
	/** ボタン押下時の処理 */
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name)
		{
			case "UpdateButton":
				// Only platform values 2 and 1 open a page; any other value makes the button do
				// nothing.
				if (param.nPlatForm == 2){
					Application.OpenURL(KannaSetting.RedirectPageAndUrl);
				}else if(param.nPlatForm == 1){
					Application.OpenURL(KannaSetting.RedirectPageIosUrl);
				}
				break;
		}
	}

	public void closeWindow()
	{
		close(new CloseResult(0));
	}
}
