/*
 * Shows and hides a loading overlay prefab, which GUIManager creates on the first showLoad; later
 * calls only toggle it active.
 */
using UnityEngine;
 
public class LoadObject : Singleton<LoadObject>, ISingleTon
{
    /////////////////////////////////////////////////////////
    private GameObject loadGo = null;
    ////////////////////////////////////////////////////////////////////////////////////
    public LoadObject()
    {
    }

    public override void init()
    {
    }

    private void setObject()
    {
        GUIManager guiManager = Singleton<GUIManager>.getInstance();

        loadGo = guiManager.createPrefabForNGUI(
            "UI/Common/00_Common/KN_00PrfLoad",
            null, //メッセージ受信先(指定なし)
            "LoadObject");

    }
    public void showLoad()
    {
        // The first call creates the overlay without calling SetActive, and noShowLoad does
        // nothing until that happens.
        if (loadGo == null)
            setObject();
        else
            loadGo.gameObject.SetActive(true);
    }
    public void noShowLoad()
    {
        if (loadGo != null)
            loadGo.gameObject.SetActive(false);
    }


}
