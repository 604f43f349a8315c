/*
 * Shows the list of notices. makeContents keeps the List<DataInfoList> passed as the window
 * parameter, builds the prefab and hooks the list's click callback. afterInitialize then fills the
 * ScrollListView with one InfoListItem per notice, and clicking a row opens an INFO_WINDOW with
 * that row's data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// お知らせリストウインドウ
/// </summary>
public class InfoListWindow : WindowBase
{
    private ScrollListView listView;
	private List<DataInfoList> infoList;

    protected override GameObject makeContents(object param = null)
    {
		infoList = param as List<DataInfoList>;

        GameObject gameObject = guiMng.createPrefabForNGUI("UI/Common/02_Title/KN_02Prf001InfoListWindow", null, "Contents");
        Transform myTransform = gameObject.transform;

        //リストのセットアップ
        listView = myTransform.Find("ScrollView").GetComponent<ScrollListView>();
        listView.OnListBtnClick = listBtnClickCallBack;

        return gameObject;
	}

	//========================================
	/** @brief  生成後に必ず呼ばれる  */
	//========================================
	protected override void afterInitialize()
	{
		// A parameter that is not a List<DataInfoList> leaves infoList null, so no rows are
		// created.
		if(infoList != null) {
			// リストを生成
			listView.createListItem<InfoListItem>( "UI/Common/02_Title/KN_02PrfInfoListItem", infoList.ToArray() );
		}
	}

    private void listBtnClickCallBack(ListItemBase item, int code)
    {
        DataInfoList data = item.Data as DataInfoList;
		winMng.generateWindow(WindowManager.E_WindowType.INFO_WINDOW,data,true);
    }
}
