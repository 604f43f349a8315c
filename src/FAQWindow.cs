/*
 * Shows the FAQ explanation text from the UI message table and opens the FAQ page URL from
 * settings when the visit button is pressed. Its button handler never calls close.
 */
using UnityEngine;

/// <summary>
/// よくある質問ウィンドウ.
/// </summary>
public class FAQWindow : WindowBase
{
    protected override GameObject makeContents(object param = null)
    {
        GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_FAQ_WINDOW, null, "Contents");

        Transform t = Contents.transform;

        UILabel explainLabel = t.Find("Explain").GetComponent<UILabel>();

        explainLabel.text = MessageData.getMessage(MessageData.UI_MESSAGE, MessageId.FAQ_WINDOW_EXPLAIN);

        return Contents;
    }

    protected override void buttonClickNotify(GameObject ClickGo, string name)
    {
        switch (name)
        {
            case "VisitButton":
                Application.OpenURL(KannaSetting.FAQPageUrl);
                break;
        }
    }
}
