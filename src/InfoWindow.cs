/*
 * Shows one notice, passed in as a DataInfoList, with its subject, scrollable text and an optional
 * button that opens the notice's link. makeContents builds the prefab, sizes the drag collider to
 * the message label and decides whether scrolling is needed. afterInitialize then turns scrolling
 * off, and onOpen turns it back on only when the text is taller than the panel.
 */
using UnityEngine;

public class InfoWindow : WindowBase
{
	DataInfoList data;
	UIScrollView	scrollView;
	UIDragScrollView	dragPanel;
	UIScrollBar	scrollBar;
	BoxCollider dragPanelCol;

	bool	bScroll;

	protected override GameObject makeContents( object param = null ) {
		// パラメータがお知らせのデータになっているはず。
		this.data = param as DataInfoList;
		if( this.data == null ) {
			DebugUtil.LogWarning("data is null");
		}
		// コンテンツを作成
		GameObject contents = guiMng.createPrefabForNGUI( "UI/Common/02_Title/KN_02Prf002InfoWindow", null, "Contents" );
		
		Transform ctTrans = contents.transform;
		scrollView = ctTrans.Find ("ScrollView").GetComponent<UIScrollView>();
		UILabel title = ctTrans.Find ("Title").GetComponent<UILabel>();
		UILabel message = ctTrans.Find ("ScrollView/dragPanel/Message").GetComponent<UILabel>();
		title.text = data.info_subject;
		message.text = data.info_text;

		// お知らせをスクロールするオブジェクト大きさを更新
		var obj = ctTrans.Find ("ScrollView/dragPanel").gameObject;
		dragPanelCol = obj.GetComponent<BoxCollider>();
		var width = message.width;
		var height = message.height;
		// Sizing the collider to the label lets a drag anywhere on the text scroll it; the
		// collider stays off until SetScrollEnabled turns it on.
		dragPanelCol.size = new Vector3(width,height,1);
		dragPanelCol.enabled = false;
		var center = dragPanelCol.center;
		var localPos = message.transform.localPosition;
		// Moves the collider centre down to the middle of the label: with height 400 and label y
		// -20, posY = -(200 - (-20)) = -220.
		var posY = -(height/2.0f - localPos.y);
		dragPanelCol.center = new Vector3(center.x,posY,center.z);

		dragPanel = obj.GetComponent<UIDragScrollView>();

		var panel = ctTrans.Find ("ScrollView").GetComponent<UIPanel>();
		// Scrolling is enabled only when the text is strictly taller than the panel; equal heights
		// count as fitting.
		if (panel.height >= height){
			bScroll = false;
		}else{
			bScroll = true;
		}

		// スクロールバーの初期設定
		var scrollBarGo = ctTrans.Find ("ScrollBar").gameObject;
		scrollBar = scrollBarGo.GetComponent<UIScrollBar>();

		//　リンクボタンが無効ならリンクボタンをOFF
		if(data.link_url=="none"){
			var link = ctTrans.Find ("DetailButton").gameObject;
			link.SetActive(false);
		}
		return contents;
	}

	protected override void afterInitialize() {
		SetScrollEnabled (false);
	}

	protected override void onOpen(){
		if (bScroll) {
			SetScrollEnabled (true);
		}
	}

	protected override void buttonClickNotify( GameObject clickGo , string name) {
		switch(name){
		case "DetailButton":
			Application.OpenURL(data.link_url);
			break;
		}
	}
	protected void SetScrollEnabled( bool flg ){
		scrollView.enabled = flg;
		dragPanel.enabled = flg;
		scrollBar.enabled = flg;
		scrollBar.gameObject.SetActive(flg);
		dragPanelCol.enabled = flg;
		scrollView.UpdateScrollbars ();
	}
}
