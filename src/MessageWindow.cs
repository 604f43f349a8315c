/*
 * Builds a notice or error dialog from a DialogMessage looked up by the id in Param. The message's
 * error code picks the prefab, and its button keys choose either one centred button or a left and
 * right pair. Error layouts also get an error code and a contact code. The drag area is sized to
 * the text; scrolling is turned off in afterInitialize and turned back on in onOpen only when the
 * text is taller than the panel. Either button closes the window with a Result holding its exit
 * code and the original Param.
 */
using UnityEngine;
/**
  * メッセージウィンドウ
  */
public class MessageWindow : WindowBase
{
	public const int EXIT_BY_BTN_1 = 1;
	public const int EXIT_BY_BTN_2 = 2;

	//--------------------------------------------
	/** 親のウィンドウマネージャーに詰めるパラメータ */
	public class Param
	{
		/// <summary>
		/// nRequestId stays INVALID_ID unless the caller sets it; only a set id is put in front of
		/// the shown error code.
		/// </summary>
		public int nMsgId = SystemData.INVALID_ID;	//! テキストのID
		public int nRequestId = SystemData.INVALID_ID;
		public object data;
		public Param(int msgId) : base()
		{
			nMsgId = msgId;
		}
	}

	//--------------------------------------------
	/**
	 * ウィンドウを閉じた時に親のウィンドウプロセスに渡すパラメータ.
	 */
	public class Result : WindowBase.CloseResult
	{
		public Param sendParam;
		public Result(int code, Param param) : base()
		{
			this.code = code;
			sendParam = param;
		}
	}

	// 制御系.
	private GameObject dragPanelGo;
	private UILabel msgLabel;
	private UILabel errorCodeLabel;
	private UILabel titleLabel;
	private UILabel infoCodeLabel;
	private UIScrollView scrollView;
	private UIDragScrollView dragPanel;
	private UIScrollBar scrollBar;
	private BoxCollider dragPanelCol;
	private bool bScroll;
	private Param param;
	//--------------------------------------------
	/**
	 * Windowが初期化される時にコールされます.
	 */
	protected override GameObject makeContents(object param = null)
	{
		this.param = param as Param;
		// Without a Param the window has no content: it logs, breaks into the debugger and returns
		// null.
		if(this.param == null){
			DebugUtil.LogError("Unknown Param!");
			DebugUtil.Break();
			return null;
		}
		int msgID = this.param.nMsgId;

		DialogMessage message = MessageData.getMessageData(400,msgID) as DialogMessage;

		GameObject contentsPrefab = null;

		//お知らせウィンドウ
		if(message.nErrorCode < 0)
		{
			// A negative nErrorCode means a plain notice. Zero or more uses the error layout,
			// which has ErrorCode and InfoCode children.
			contentsPrefab = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf007MessageWindow",null,"Contents");
		}
		//エラーウィンドウ
		else
		{
			contentsPrefab = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00Prf005ErrorWindow",null,"Contents");
		}

		Transform tf = contentsPrefab.transform;

		titleLabel = tf.Find("Title").GetComponent<UILabel>();

		dragPanelGo = tf.Find("ScrollView/dragPanel").gameObject;
		dragPanel = dragPanelGo.GetComponent<UIDragScrollView>();

		msgLabel = tf.Find("ScrollView/dragPanel/Message").GetComponent<UILabel>();

		// ボタンはプレハブから直接持ってくるとButtonColorがコロコロ変えれず
		// 応用が効かないため、中央に配置する用のボタンを作成し
		// それを他ウィンドウのように移動して使用する。
		if(message.btn2Key == "None")
		{
			// The string None in btn2Key means a single button, placed at the ButtonCenter marker.
			GameObject go = tf.Find("ButtonCenter").gameObject;
			createButton(go, tf, message.btn1Key, message.btn1Type, "Button1");
		}
		else
		{
			GameObject go = tf.Find("ButtonLeft").gameObject;
			createButton(go, tf, message.btn1Key, message.btn1Type, "Button1");

			go = tf.Find("ButtonRight").gameObject;
			createButton(go, tf, message.btn2Key, message.btn2Type, "Button2");
		}

		//エラー系の場合のみ
		if(message.nErrorCode >= 0)
		{
			//テキスト変更
			errorCodeLabel = tf.Find("ErrorCode/Code").GetComponent<UILabel>();
			if( this.param.nRequestId != SystemData.INVALID_ID ){
				// Example: request id 5 and error code 99 give 005, then 0, then 099, shown as
				// 0050099.
				errorCodeLabel.text = this.param.nRequestId.ToString("000")+ "0" + message.nErrorCode.ToString("D3");		// 50099099
			}else{
				errorCodeLabel.text = message.nErrorCode.ToString("D3");	//99
			}
			
			//お問い合わせコードテキスト変更
			infoCodeLabel = tf.Find("InfoCode/Code").GetComponent<UILabel>();
			// A user id of 0 gets a contact code from createNoUserContactCode instead of the
			// stored ContactCode.
			if(sys.GetUserId.user_id != 0)
			{
				infoCodeLabel.text = Localization.Get("ContactCode") + " " + SystemData.ContactCode;
			}
			else
			{
				infoCodeLabel.text = Localization.Get("ContactCode") + " " + SystemData.createNoUserContactCode();
			}
		}

		string title = message.getTitle();
		// A title equal to NONE_STR is shown as an empty title.
		if(title != SystemData.NONE_STR)
		{
			titleLabel.text = title;
		}
		else
		{
			titleLabel.text = string.Empty;
		}

		msgLabel.text = message.getText();


		dragPanelCol = dragPanelGo.GetComponent<BoxCollider>();
		float msgW = msgLabel.width;
		float msgH = msgLabel.height;
		// The drag collider is sized to the message label so dragging works over the whole text.
		dragPanelCol.size = new Vector3(msgW, msgH, 1);
		Vector3 msgPos = msgLabel.transform.localPosition;
		Vector3 center = dragPanelCol.center;
		// Moves the collider centre relative to the label: with msgH 200 and label y 80, posY is
		// -(100 - 80) = -20.
		float posY = -((msgH / 2) - msgPos.y);
		dragPanelCol.center = new Vector3(center.x, posY, center.z);

		UIPanel panel = tf.Find ("ScrollView").GetComponent<UIPanel>();
		scrollView = tf.Find ("ScrollView").GetComponent<UIScrollView>();
		//メッセージ欄より文章が短い場合にスクロールを止める
		if (panel.height >= msgH)
		{
			// Text that fits inside the panel height leaves scrolling off; only taller text turns
			// it on in onOpen.
			bScroll = false;
		}
		else
		{
			bScroll = true;
		}
		GameObject go2 = tf.Find("ScrollBar").gameObject;
		scrollBar = go2.GetComponent<UIScrollBar>();

		return contentsPrefab;
	}

	private void createButton(GameObject baseGo, Transform parent, string key, string type, string name)
	{
		// Any type other than Blue gets the red button prefab.
		string path = "UI/Common/00_Common/"+(type == "Blue" ? "KN_00PrfBlueButton" : "KN_00PrfRedButton");
		GameObject ret = guiMng.createPrefabForNGUI(path,parent,name);
		UILabel label = ret.transform.Find("Label").GetComponent<UILabel>();
		label.text = Localization.Get(key);

		if(baseGo != null){
			//depth調整
			DepthMarker marker = baseGo.GetComponent<DepthMarker>();
			UIWidget[] widgets = ret.GetComponentsInChildren<UIWidget>();
			foreach(UIWidget w in widgets){
				// Shifts every widget in the new button by the marker's base depth, so it draws at
				// the layer given by the placeholder.
				w.depth = w.depth + marker.nBaseDepth;
			}
			//座標設定
			Vector3 lPoint = baseGo.transform.localPosition;
			// The new button takes the placeholder's local position, and the placeholder is then
			// destroyed so only the created button remains.
			ret.transform.localPosition = lPoint;

			//もう必要がない物を削除しておく.
			GameObject.Destroy(baseGo);
		}
	}

	/** ウィンドウが表示/ロードされる前に呼ばれます */
	protected override void afterInitialize()
	{
		visibleCloseBtn(false);
		// Scrolling stays off during the opening animation; onOpen turns it back on when bScroll
		// is set.
		SetScrollEnabled(false);
	}

	/** アニメーションの後に再度呼ばれます. (初期化が終わってからウィンドウが開くまでの処理)*/
	protected override void onOpen()
	{
		if (bScroll)
		{
			SetScrollEnabled(true);
		}
	}

	//----------------------
	// ボタン押下時.
	//----------------------
	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		//OKボタンが押された
		switch(name)
		{
			case "Button1":
				close(new Result(EXIT_BY_BTN_1, param));
				break;
			case "Button2":
				close(new Result(EXIT_BY_BTN_2, param));
				break;
		}
	}


	/**
	 * テキスト内の{0}{1}等をFormatByArray.
	 */
	public void setFormatTxtToMessage(params object[] args)
	{
		if(msgLabel != null && param != null)
		{
			// Reads the message again by id and formats its template with args, replacing any text
			// set earlier. Before makeContents has run, the method does nothing.
			DialogMessage message = MessageData.getMessageData(400,param.nMsgId) as DialogMessage;
			msgLabel.text =  message.formatText(args);
		}
	}

	//----------------------
	// スクロールバー有効化.
	//----------------------
	private void SetScrollEnabled(bool flg)
	{
		scrollView.enabled = flg;
		dragPanel.enabled = flg;
		scrollBar.enabled = flg;
		scrollBar.gameObject.SetActive(flg);
		dragPanelCol.enabled = flg;
		// Refreshes the bars after the toggle so they match the current content.
		scrollView.UpdateScrollbars();
	}
}
