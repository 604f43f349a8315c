/*
 * Shows a Login or Logout button with a matching message and opens FBConnectWindow when the button
 * is pressed. onCloseWindow is registered with the window manager while the contents are built and
 * removed in finalize. When an FBConnectWindow closes, onCloseWindow updates the label and text
 * from the child's fbResultCode, then closes this window with code 0.
 */
using UnityEngine;
using Facebook.Unity;
public class FBLoginWindow : WindowBase
{
	public class Result : WindowBase.CloseResult
	{
		public Result(int code) : base()
		{
			this.code = code;
		}
	}

	private FacebookManager fbMng;
	private UILabel btnLabel;
	private UILabel msgLabel;

	// ログイン前のメッセージ
	private const int	MSG_CHG_ID_LOGIN	= 6;	// ブレイクアイテムを100％入手」や「10ステップ進む」アイテムを使用する際には、Facebookでログインする必要があります。
	// ログイン後のメッセージ
	private const int	MSG_CHG_ID_LOGOUT	= 5;	// 同じFacebookアカウントでdoubleっコネクト！と繋がったプレイヤー一覧表示。ご利用のデバイスではログアウトすると、レベル情報が保存できません。お気をつけください。

	protected override GameObject makeContents(object param = null)
	{
		GameObject contents = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf013FBLoginWindow",null,"Contents");
		btnLabel = contents.transform.Find("LoginButton/Label").GetComponent<UILabel>();
		msgLabel = contents.transform.Find("Message").GetComponent<UILabel>();
		fbMng = Singleton<FacebookManager>.getInstance();
		// The starting label follows the current login state; onCloseWindow updates it again after
		// a change.
		if(fbMng.isLogin)
		{
			btnLabel.text = "Logout";
			changeText(MSG_CHG_ID_LOGOUT);
		}
		else
		{
			btnLabel.text = "Login";
			changeText(MSG_CHG_ID_LOGIN);
		}

		winMng.setCallBack(onCloseWindow);

		return contents;
	}

	protected override void buttonClickNotify(GameObject ClickGo ,string name)
	{
		switch(name)
		{
		case "LoginButton":
			winMng.generateWindow(WindowManager.E_WindowType.FB_CONNECT_WINDOW,null,false);
			break;
		}
	}

	/** 子ウィンドウが閉じた時に呼ばれる */
	private void onCloseWindow(WindowBase window,WindowBase.CloseResult result)
	{
		System.Type type = window.GetType();
		if (type == typeof(FBConnectWindow))
		{
			FBConnectWindow.Result processResult = result as FBConnectWindow.Result;
			if (processResult != null)
			{

				// Only FB_LOGOUT and FB_LOGIN_SUCCESS change the texts. Cancel, error or FB_NONE
				// leave them as they were, and the window closes in every case.
				if(processResult.fbResultCode == FBConnectWindow.FB_LOGOUT)
				{
					btnLabel.text = "Login";
					changeText(MSG_CHG_ID_LOGIN);
				}
				else if(processResult.fbResultCode == FBConnectWindow.FB_LOGIN_SUCCESS)
				{
					btnLabel.text = "Logout";
					changeText(MSG_CHG_ID_LOGOUT);
				}
			}
			//結果はpackにため込むように
			close(0);
		}
	}
	protected override void finalize()
	{
		winMng.removeCallBack(onCloseWindow);
	}

	protected void changeText(int msgId)
	{
		// Messages come from group 500; a null or empty string keeps the current label text.
		string message = MessageData.getMessage(500,msgId);
		if (string.IsNullOrEmpty(message) == true)
		{
			return;
		}
		msgLabel.text = message;
	}
}
