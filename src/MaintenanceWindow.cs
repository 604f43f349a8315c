/*
 * Shows a maintenance notice with message 15 from group 500 and no close button. RetryButton asks
 * the connection manager to retry the request whose id came in Param, and NoticeButton opens an
 * external page. closeWindow lets outside code close the window with code 0.
 */
using UnityEngine;
public class MaintenanceWindow : WindowBase
{
	private MaintenanceWindow.Param param;
	//--------------------------------------------
	/** 親のウィンドウマネージャーに詰めるパラメータ */
	public class Param
	{
		public int nRequestId;
	}

	protected override GameObject makeContents(object param = null)
	{
		this.param = param as MaintenanceWindow.Param;
		GameObject contents = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf018MaintenanceWindow", null, "Maintenance");
		Transform tf = contents.transform;
		UILabel label = tf.Find("Message").GetComponent<UILabel>();
		label.text = MessageData.getMessage(500,15);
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
			case "RetryButton":
				// param is only assigned by a cast in makeContents, so retry requires the caller
				// to have passed a MaintenanceWindow.Param.
				sys.ConnectMnger.retryConnect(param.nRequestId);
				break;
			case "NoticeButton" :
				Application.OpenURL(KannaSetting.TastyTrekPageUrl);
				break;
		}
	}

	public void closeWindow()
	{
		close(new CloseResult(0));
	}
}
