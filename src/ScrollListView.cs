/*
 * Builds a vertically scrolling, clipped grid of list items on an NGUI panel. Awake sizes the clip
 * area to hold nViewListMax items at nRowNum per row, can attach a scroll bar beside it, and
 * creates a DragPanel child with a collider; items are created under that child. createListItem
 * fills the grid from data up to nListLimit items, and nextPage and prevPage rebuild it one page
 * at a time. Update watches the transform position, which the scroll view moves, to fire the
 * scroll callbacks, and items report clicks through listBtnClickNotify.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Zalretix/Custom/ScrollListView")]
public class ScrollListView : MonoBehaviour {
	public delegate void ListBtnClickDelegate(ListItemBase item,int code);
	public delegate void OnScrollDelegate();
	public delegate void OnScrollStartPosDelegate();
	public delegate void OnScrollEndPosDelegate();

	public enum E_ScrollDir{
		VERTICAL,	//縦
	};
	
	[HeaderAttribute("パネルのデプス値")]
	public int nPanelDepth = 0;
	[HeaderAttribute("リストごとのデプス増加値")]
	public int nPerDepth = 0;
	[HeaderAttribute("スクロールの方向")]
	public E_ScrollDir eScrollDir = E_ScrollDir.VERTICAL;
	[HeaderAttribute("リスト1つの幅")]
	public int nItemWidth = 0;
	[HeaderAttribute("リスト1つの高さ")]
	public int nItemHeight = 0;
	[HeaderAttribute("横に並ぶリストの数")]
	public int nRowNum = 1;
	[HeaderAttribute("リストの縦の間隔")]
	public int nListMarginV = 0;
	[HeaderAttribute("リストの横の間隔")]
	public int nListMarginH = 0;
	[HeaderAttribute("見えるリストの数")]
	public int nViewListMax = 0;
	[HeaderAttribute("リストの表示限界数")]
	public int nListLimit = 0;
	[HeaderAttribute("スクロールバーを使用するか")]
	public bool bUseScrollBar = false;
	[HeaderAttribute("スクロールバーのデプス基準値")]
	public int nBarBaseDepth = 0;
	[HeaderAttribute("スクロールバーと表示領域とのマージン")]
	public int nScrollBarMargin = 0;
	
	protected UIScrollView scrollView = null;
	protected UIScrollBar scrollBar = null;
	protected UIPanel panel = null;
	protected GUIManager guiMng = null;

	protected ListBtnClickDelegate listClickDel = null;
	protected OnScrollStartPosDelegate delScrollStart = null;
	protected OnScrollEndPosDelegate delScrollEnd = null;
	protected OnScrollDelegate delScroll = null;

	/// <summary>
	/// Kept by createListItem so that page changes can rebuild from it; cleared in OnDestroy.
	/// </summary>
	protected ListItemData[] dataList = null;

	/// <summary>
	/// The resting position recorded in Awake. Scrolling moves the transform away from it, and
	/// resetScrollPostion puts it back.
	/// </summary>
	protected Vector3 vDefPos = Vector3.zero;
	protected UIDragScrollView dragView = null;
	protected BoxCollider dragViewCol = null;

	protected int nMaxPage = 0;

	protected List<ListItemBase> itemList = new List<ListItemBase>();
	protected Vector3 prevScrollpos = Vector3.zero;

	protected int nCurrentPage = 1;
	protected string prefabPath = string.Empty;
	
	// Use this for initialization
	void Awake () {
		guiMng = Singleton<GUIManager>.getInstance();
		
		scrollView = gameObject.GetComponent<UIScrollView>();
		if(scrollView == null)
		{
			scrollView = gameObject.AddComponent<UIScrollView>();
		}
		scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
		scrollView.contentPivot = UIWidget.Pivot.TopLeft;
		scrollView.scrollWheelFactor = 1.0f;
		
		panel = gameObject.GetComponent<UIPanel>();
		if(panel == null)
		{
			panel = gameObject.AddComponent<UIPanel>();
		}
		panel.depth = nPanelDepth;
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipSoftness = Vector2.zero;
		panel.cullWhileDragging = true;
		float fMarginV = (float)nListMarginV;
		float fMarginH = (float)nListMarginH;
		// nRowNum is the number of items side by side in one row.
		int nCloumnNum = nRowNum;
		// Example: 200-wide items, 2 per row, with a 10 margin give a list 410 wide.
		float fListWidth = (float)(nItemWidth * nCloumnNum) + fMarginH * (nCloumnNum - 1);
		float fListHeight = (float)nItemHeight;
		
		float panelX = 0f;
		float panelY = 0f;
		float panelHeight = 0f;
		
		// The number of visible rows; for example, 6 visible items at 2 per row make 3 rows.
		int nRowListNum = nCloumnNum <= 0 ? nViewListMax : nViewListMax / nCloumnNum;
		
		vDefPos = transform.localPosition;
		prevScrollpos = vDefPos;
		
		switch(eScrollDir)
		{
		case E_ScrollDir.VERTICAL:
			// Adds up the rows and the gaps between them: 3 rows of 100 with 10 margins give 320.
			// The center is set at -160, so the clip area runs from the origin down to -320.
			panelHeight = (float)(nRowListNum * (fListHeight + fMarginV) - fMarginV);
			panelY = -panelHeight / 2.0f;
			panel.SetRect(panelX,panelY,fListWidth,panelHeight);
			scrollView.movement = UIScrollView.Movement.Vertical;
			break;
		}

		if(bUseScrollBar)
		{
			UISprite scrollBarBg = null;
			
			float scrollBarX = 0f;
			float scrollBarY = 0f;
			
			switch(eScrollDir)
			{
			case E_ScrollDir.VERTICAL:
				// Created under the parent rather than this panel, so the bar is neither clipped
				// nor scrolled with the items; this is also why its position is offset from
				// vDefPos.
				GameObject goScrollBarV = guiMng.createPrefabForNGUI("UI/Common/00_Common/KN_00PrfVerticalScrollBar",this.transform.parent,"ScrollBarV");
				scrollBarBg = goScrollBarV.transform.Find("BackGround").GetComponent<UISprite>();
				scrollBar = goScrollBarV.GetComponent<UIScrollBar>();
				scrollView.verticalScrollBar = scrollBar;
				
				// Places the bar to the right of the list by half the bar background's width plus
				// the margin; width / 2 is integer division. Example: a 410 list, a 20-wide bar
				// and a margin of 5 put x at vDefPos.x + 205 + 10 + 5.
				scrollBarX = vDefPos.x + (((float)fListWidth) / 2.0f) + scrollBarBg.width / 2 + (float)nScrollBarMargin;
				scrollBarY = vDefPos.y + panelY;
				break;
			}
			
			if(scrollBar != null)
			{
				UIWidget[] widgets = scrollBar.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget widget in widgets)
				{
					// Shifts every bar widget's depth by the base value and stretches each one to
					// the clip height.
					widget.depth = nBarBaseDepth + widget.depth;
					widget.height = (int)panel.height;
				}
				scrollBar.transform.localPosition = new Vector3(scrollBarX, scrollBarY, 0f);
			}
			scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
		}
		// Items are parented here so that drags over them reach the scroll view;
		// SetDragColiderSize sets the collider's size later.
		GameObject goDragPanel = guiMng.createGameObject("DragPanel", Vector3.zero, transform);
		dragView = goDragPanel.AddComponent<UIDragScrollView>();
		dragView.scrollView = scrollView;
		dragViewCol = goDragPanel.AddComponent<BoxCollider>();
		goDragPanel.transform.localPosition = Vector3.zero;
	}

	void Update()
	{
		Vector3 vCurrentScrollPos = transform.localPosition;

		// When no more items exist than fit in view, nothing can scroll; prevScrollpos is left
		// unchanged in that case.
		if(itemList.Count <= nViewListMax)
		{
			return;
		}

		if(vCurrentScrollPos == prevScrollpos)
		{
			return;
		}

		if(delScroll != null)
		{
			delScroll();
		}

		// Reaching the resting position again counts as the start. Unity's Vector3 == compares
		// approximately, so small float errors still match.
		if(vCurrentScrollPos == vDefPos)
		{
			if(delScrollStart != null)
			{
				delScrollStart();
			}
		}
		else
		{
			Vector3 vEndScrollPos = Vector3.zero;
			// Total rows, rounded up: 7 items at 2 per row give 4 rows.
			int nListNumMax = nRowNum <= 0 ? itemList.Count : (itemList.Count + nRowNum - 1) / nRowNum;
			int nCloumnNum = nRowNum;
			int nRowListNum = nCloumnNum <= 0 ? nViewListMax : nViewListMax / nCloumnNum;
			// The end offset counts rows of nRowNum items each.
			int nScrollRowNum = nListNumMax - nRowListNum;

			switch(eScrollDir)
			{
			case E_ScrollDir.VERTICAL:
				// Example: 4 rows with 3 visible, 100 high with a 10 margin, put the end position
				// 110 above vDefPos.y.
				float fAddY = (float)(vDefPos.y + nScrollRowNum * (nItemHeight + nListMarginV));
				vEndScrollPos = new Vector3(vDefPos.x,fAddY,0);
				break;
			}

			if(vCurrentScrollPos == vEndScrollPos)
			{
				if(delScrollEnd != null)
				{
					delScrollEnd();
				}
			}
		}

		// Stored only after a change, so each callback fires once per frame in which the list
		// moves.
		prevScrollpos = vCurrentScrollPos;
	}
	
	void OnDestroy()
	{
		// Destroys the item objects and drops the data, so later page calls return early.
		clearItemList();
		dataList = null;
	}
	
	#region GETTER_SETTER
	/// <summary>
	/// スクロールビューを取得する.
	/// </summary>
	/// <returns>スクロールビュー。</returns>
	public UIScrollView ScrollView
	{
		get { return scrollView;}
	}
	
	/// <summary>
	/// リスト押下時のデリゲートを登録する.
	/// </summary>
	/// <param name="del">リスト押下時のコールバックメソッドを持つデリゲート。</param>
	public ListBtnClickDelegate OnListBtnClick { get { return listClickDel; } set { listClickDel = value; } }

	/// <summary>
	/// リストのアイテム数を取得する.
	/// </summary>
	/// <returns>アイテム数。</returns>
	public List<ListItemBase> ItemList { get { return itemList; } }

	public int ListCount{ get { return itemList.Count; } }

	/// <summary>
	/// スクロール時に呼ばれるコールバック.
	/// </summary>
	/// <returns>デリゲート。</returns>
	public OnScrollDelegate OnScroll { get { return delScroll; } set { delScroll = value; } }

	/// <summary>
	/// スクロール開始時に呼ばれるコールバック.
	/// </summary>
	/// <returns>デリゲート。</returns>
	public OnScrollStartPosDelegate OnScrollStartPos { get { return delScrollStart; } set { delScrollStart = value; } }

	/// <summary>
	/// スクロール終了時に呼ばれるコールバック.
	/// </summary>
	/// <returns>デリゲート。</returns>
	public OnScrollEndPosDelegate OnScrollEndPos { get { return delScrollEnd; } set { delScrollEnd = value; } }

	/// <summary>
	/// 現在のページを取得する.
	/// </summary>
	/// <returns>現在のページ。</returns>
	public int CurrentPage
	{
		get{ return nCurrentPage; }
	}

	/// <summary>
	/// 最終ページを取得する.
	/// </summary>
	/// <returns>最終ページ。</returns>
	public int MaxPage
	{
		get{ return nMaxPage; }
	}

	public bool ScrollEnabled
	{
		get{
			if(scrollView != null)
			{
				return scrollView.enabled;
			}
			return false;
		}
		// Needs Awake to have run first, because dragView and dragViewCol are created there.
		set{
			scrollView.enabled = value;
			dragView.enabled = value;
			if(scrollBar != null)
			{
				scrollBar.enabled = value;
				scrollBar.gameObject.SetActive(value);
			}
			dragViewCol.enabled = value;
			//コライダが存在しないのでドラッグで動かない
			scrollView.UpdateScrollbars();
		}
	}
	#endregion GETTER_SETTER

	#region PUBLIC_METHOD
	/// <summary>
	/// スクロールポジションを初期値に戻す.
	/// </summary>
	public void resetScrollPostion()
	{
		scrollView.ResetPosition();
		transform.localPosition = vDefPos;
	}
	
	/// <summary>
	/// Scrolls the bar visible.
	/// </summary>
	public void scrollBarVisible(bool flg)
	{
		// Does nothing while scrolling is disabled, so a disabled list keeps its bar hidden.
		if(ScrollEnabled)
		{
			if(scrollBar != null)
			{
				scrollBar.gameObject.SetActive(flg);
			}
			scrollView.UpdateScrollbars();
		}
	}
	
	/// <summary>
	/// ページ作成時に使用.
	/// </summary>
	/// <param name="prefabPath">Prefab path.</param>
	/// <param name="dataList">Data list.</param>
	public void createListItem<T>(string prefabPath,ListItemData[] dataList) where T : ListItemBase
	{
		// Null or empty data leaves the current items untouched.
		if(dataList == null || dataList.Length <= 0)
		{
			return;
		}
		
		this.dataList = dataList;
		int nItemCount = dataList.Length;
		this.prefabPath = prefabPath;
		
		nCurrentPage = 1;
		// Ceiling of item count over page size: 25 items with nListLimit 10 gives 3 pages; no limit (0) is one page.
		nMaxPage = (nListLimit <= 0) ? 1 : (nItemCount % nListLimit == 0) ? (nItemCount / nListLimit) : (nItemCount / nListLimit) + 1;

		T listItem;
		int nItemDepth = 0;
		int nLabelDepth = 0;
		int nItemOffsetDepth = 0;

		int nRowNum = this.nRowNum;

		GUIManager guiManager = Singleton<GUIManager>.getInstance();
		for(int i=0; i<nItemCount; i++)
		{
			//制限アイテム数以下の場合は、超えたらbreak
			if(nListLimit > 0 && i>= nListLimit)
			{
				break;
			}
			
			GameObject itemGO = guiManager.createPrefabForNGUI(prefabPath,this.dragView.transform,"item"+i);
			listItem = itemGO.AddComponent<T>();	
			listItem.setItemData(dataList[i]);

			// Widget depth rises by nPerDepth per item. Labels start past the depth range of a
			// full page, so they draw over every item. Example: with nPerDepth 10 and nListLimit
			// 5, item 2 has widgets at 20 and labels at 60 + 20 = 80.
			nItemDepth = i * nPerDepth;
			nItemOffsetDepth = (nListLimit +1) * nPerDepth;
			nLabelDepth = nItemOffsetDepth + i * nPerDepth;
		
			guiManager.setWidgetDepth(listItem.gameObject,nItemDepth);
			guiManager.setLabelDepth(listItem.gameObject,nLabelDepth);

			//親View登録
			listItem.setParentView(this);
			
			// The grid cell comes from the index: at 2 per row, item 5 is column 1 of row 2.
			// getListPosition takes the row index first.
			int nLocalX = i % nRowNum;
			int nLocalY = i  / nRowNum;
			itemGO.transform.localPosition = getListPosition(nLocalY,nLocalX);
			
			itemList.Add(listItem);
		}
		
		//スクロールポジションのリセット
		resetScrollPostion();

		//制限以下アイテム数かチェック。制限以下なら、スクロールバー消す。ドラッグも消す
		if(nItemCount > nViewListMax)
		{
			scrollBarVisible(true);
			dragView.enabled = true;
		}
		else
		{
			scrollBarVisible(false);
			dragView.enabled = false;
		}
		//制限以下なら、ドラッグ位置を制限数が見えなくなるように調整
		if(nListLimit > 0 && nItemCount > nListLimit)
		{
			// When the data exceeds the limit, the collider covers only the first page; otherwise
			// it covers every item.
			SetDragColiderSize(nListLimit);
		}
		else
		{
			SetDragColiderSize(nItemCount);
		}
	}

	/// <summary>
	/// 次のページのリストを作成する.
	/// </summary>
	public void nextPage<T>() where T : ListItemBase
	{
		if(dataList == null || dataList.Length <= 0)
		{
			return;
		}
		
		// The old page is destroyed before the page number changes.
		clearItemList();
		
		nCurrentPage++;
		// Clamped, so calling this on the last page rebuilds that same page.
		if(nCurrentPage >= nMaxPage)
		{
			nCurrentPage = nMaxPage;
		}
		
		makeCurrentPageList<T>();
	}

	/// <summary>
	/// 前のページのリストを作成する.
	/// </summary>
	public void prevPage<T>() where T : ListItemBase
	{
		if(dataList == null || dataList.Length <= 0)
		{
			return;
		}
		
		clearItemList();
		
		nCurrentPage--;
		if(nCurrentPage < 1)
		{
			nCurrentPage = 1;
		}
		
		makeCurrentPageList<T>();
	}

	/// <summary>
	/// ページに表示するリストを作成する.
	/// </summary>
	protected void makeCurrentPageList<T>() where T : ListItemBase
	{
		int nAllItemNum = dataList.Length;
		// Example: 25 items with a limit of 10, on page 3, give start 20, 5 remaining and end 25.
		int nStartNum = (nCurrentPage - 1) * nListLimit;
		int nEndNum = 0;
		int nRemain = nAllItemNum - nStartNum;
		if(nRemain < nListLimit)
		{
			nEndNum = nStartNum + nRemain;
		}
		else
		{
			nEndNum = nStartNum + nListLimit;
		}
		
		T listItem;
		int nLoopIndex = 0;
		int nItemDepth = 0;
		int nLabelDepth = 0;
		int nItemOffsetDepth = 0;
		
		int nRowNum = this.nRowNum;
		
		GUIManager guiManager = Singleton<GUIManager>.getInstance();
		
		for(int i=nStartNum; i<nEndNum; i++)
		{
			// Depth and grid position restart at 0 on each page, while object names keep the
			// absolute data index.
			nLoopIndex = i - nStartNum;
			
			GameObject itemGO = guiManager.createPrefabForNGUI(prefabPath,this.dragView.transform,"item"+i);
			listItem = itemGO.AddComponent<T>();
			
			listItem.setItemData(dataList[i]);

			nItemDepth = nLoopIndex * nPerDepth;
			nItemOffsetDepth = (nListLimit +1) * nPerDepth;
			nLabelDepth = nItemOffsetDepth + nLoopIndex * nPerDepth;

			guiManager.setWidgetDepth(listItem.gameObject,nItemDepth);
			guiManager.setLabelDepth(listItem.gameObject,nLabelDepth);

			//親View登録
			listItem.setParentView(this);
			
			int nLocalX = nLoopIndex % nRowNum;
			int nLocalY = nLoopIndex  / nRowNum;
			itemGO.transform.localPosition = getListPosition(nLocalY,nLocalX);
			
			itemList.Add(listItem);
		}
		//スクロールポジションのリセット
		resetScrollPostion();
		
		//制限以下アイテム数かチェック。制限以下なら、スクロールバー消す。ドラッグも消す
		if(nRemain > nViewListMax)
		{
			// The check counts the items from this page's start to the end of the data, not the
			// number built on this page.
			scrollBarVisible(true);
			dragView.enabled = true;
		}
		else
		{
			scrollBarVisible(false);
			dragView.enabled = false;
		}
	}

	/// <summary>
	/// アイテムを全て削除する.
	/// </summary>
	public void clearItemList()
	{
		foreach(ListItemBase item in itemList)
		{
			if(item != null)
			{
				// In Unity, destroyed objects compare equal to null, so items that are already
				// gone are skipped.
				Destroy(item.gameObject);
			}
		}
		
		itemList.Clear();
		resetScrollPostion();
		scrollBarVisible(false);
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// リストの指定のアイテムを削除する。
	/// </summary>
	/// <param name="item">削除対象アイテムオブジェクト</param>
	public void removeItem(ListItemBase item)
	{
		int nItemCount = itemList.Count;
		if(nItemCount <= 0 || item == null)
		{
			return;
		}
		
		// The remaining items are then packed into the gap in their new list order.
		itemList.Remove(item);
		Destroy(item.gameObject);
		
		repositionItem();
		resetScrollPostion();
	}
	
	/// <summary>
	/// 削除フラグのたったアイテムを削除する。
	/// </summary>
	public void removeItemOnDeleteFlg()
	{
		// Each pass removes at most one flagged item and starts over, so the list never changes
		// while it is being iterated. nDelItemCount counts the items kept, and a pass that keeps
		// them all ends the loop. Example: [a, b*, c, d*] takes three passes: remove b, remove d,
		// then keep both remaining items.
		while(true)
		{
			int nItemCount = itemList.Count;
			int nDelItemCount = 0;
			
			ListItemBase item = null;
			for(int i=0; i<nItemCount; i++)
			{
				item = itemList[i];
				if(item.IsDelete)
				{
					itemList.Remove(item);
					Destroy(item.gameObject);
					break;
				}
				nDelItemCount++;
			}
			//リストが存在しない場合、または削除すべきアイテムがなくなった場合はループ終了
			if(nItemCount == 0 || nDelItemCount == nItemCount)
			{
				break;
			}
		}
		
		
		repositionItem();
		resetScrollPostion();
	}
	
	/// <summary>
	/// アイテムを再配置する。
	/// </summary>
	private void repositionItem()
	{
		int nItemCount = itemList.Count;
		int nRowNum = this.nRowNum;

		for(int i = 0; i < nItemCount; i++)
		{
			int nLocalX = i % nRowNum;
			int nLocalY = i  / nRowNum;

			// Position follows list order, so a removal pulls every later item forward.
			itemList[i].transform.localPosition = getListPosition(nLocalY,nLocalX);
		}
		
		//制限以下アイテム数かチェック。制限以下なら、スクロールバー消す。ドラッグも消す
		if(nItemCount > nViewListMax)
		{
			scrollBarVisible(true);
			dragView.enabled = true;
		}
		else
		{
			scrollBarVisible(false);
			dragView.enabled = false;
		}
	}
	
	/// <summary>
	/// リスト押下時のイベント。
	/// </summary>
	/// <param name="item">押下された子リスト</param>
	/// <param name="code">リスト->子リストの押下されたボタンコード</param>
	public void listBtnClickNotify(ListItemBase item,int code)
	{
		// Items registered through setParentView call this; it does nothing when no listener is
		// set.
		if(listClickDel != null)
		{
			listClickDel(item,code);
		}
	}
	#endregion PUBLIC_METHOD

	#region PRIVATE_METHOD
	/// <summary>
	/// リストアイテム座標をを計算する。
	/// </summary>
	/// <returns>座標。</returns>
	/// <param name="col">Col.</param>
	/// <param name="row">Row.</param>
	private Vector3 getListPosition(int col,int row)
	{
		
		// Here col is the row index and row is the column index, and the result is the item's
		// center. With 200-wide items, 2 per row and a 10 margin, column 1 gives -205 + 210 + 100
		// = 105. With 100-high rows and a 10 margin, row 2 gives -220 - 50 = -270.
		float fItemWidth = (float)nItemWidth;
		float fWidthHalf = fItemWidth/ 2f;
		
		float fItemHeight = (float)nItemHeight;
		float fHeightHalf = fItemHeight / 2f;
		
		float fMarginH = (float)nListMarginH;
		float fMarginV = (float)nListMarginV;
		
		float fListRowWidth = (fItemWidth * nRowNum) + (fMarginH * (nRowNum - 1));
		float fListHalfWidth = fListRowWidth / 2.0f ;
		
		Vector3 vPosition = Vector3.zero;
		
		float px = 0f;
		float py = 0f;
		
		switch(eScrollDir)
		{
		case E_ScrollDir.VERTICAL:
			px = -fListHalfWidth + (row * (fItemWidth + fMarginH)) + fWidthHalf;
			py = -1*(col * (fItemHeight + fMarginV)) - fHeightHalf;
			vPosition = new Vector3(px,py,0);
			break;
		}
		
		return vPosition;
	}

	/// <summary>
	/// リストアイテムの合成画像で当り判定の大きさをセットする。
	/// </summary>
	/// <param name="viewNum">見えるアイテム数</param>
	private void SetDragColiderSize(int viewNum)
	{
		float width = (float)nItemWidth;
		float height = (float)nItemHeight;
		
		// Integer division counts full rows only: 7 items at 2 per row give 3 rows.
		int cloumnNum = viewNum / nRowNum;
		
		float fMarginH = (float)nListMarginH;
		float fMarginV = (float)nListMarginV;
		
		float fListWidth = (width * nRowNum) + (fMarginH * (nRowNum - 1));
		float fListHeight = (height * cloumnNum) + (fMarginV * (cloumnNum  - 1));
		
		float fListHalfHeight = fListHeight / 2f; 
		
		switch(eScrollDir)
		{
		case E_ScrollDir.VERTICAL:
			dragViewCol.size = new Vector3(fListWidth,fListHeight,0);
			// Centered half its height below the origin, so the box spans downward from the top of
			// the list. For example, 3 rows of 100 with 10 margins give a box 320 high, centered
			// at -160.
			dragViewCol.center = new Vector3(0,-fListHalfHeight,0);
			break;
		}
	}
	#endregion PRIVATE_METHOD
}
