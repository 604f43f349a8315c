/*
 * Shows one inbox entry in a list. awakeItem caches the message and button labels, and setData
 * takes a DataInboxList and fills in the icon, the message and the button caption. Entries with a
 * user_id come from a friend; they get a Facebook icon plus a message chosen by receive_type_id.
 * Entries with user_id 0 show an item icon with the item name and count. All messages come from
 * group 500 of MessageData through changeText.
 */
using System;
using UnityEngine;

public class RequestListItem : ListItemBase
{
    private const int ICON_SIZE = 56;
    private UILabel msgLabel;
    private UILabel btnLabel;

    public RequestListItem()
    {
    }

    protected override void awakeItem()
    {
        this.msgLabel = base.transform.Find("Message").GetComponent<UILabel>();
        this.btnLabel = base.transform.Find("RequestButton/Label").GetComponent<UILabel>();
    }

    protected override void setData(object data)
    {
        if (data != null)
        {
            DataInboxList list = data as DataInboxList;
            if (list.user_id != 0)
            {
                Transform parent = base.transform.Find("Icon");
                UnityEngine.GameObject prefab = parent.Find("FaceIcon").gameObject;
                GUIManager singleton = Singleton<GUIManager>.getInstance();
                FacebookIcon icon = singleton.createFacebookIcon("FaceIcon", parent, prefab, list.img_url, list.user_id, true, true);
                icon.setSize(ICON_SIZE, ICON_SIZE);
                char[] separators = new char[] { ' ' };
                // Only the first space-separated word of the friend name is shown: "A B" gives
                // "A", a single word is used whole, and a null or empty name yields an empty
                // string.
                string[] strArray = string.IsNullOrEmpty(list.friend_name) ? new string[] { string.Empty, string.Empty } : list.friend_name.Split(separators);
                string name = ((strArray != null) && (strArray.Length > 1)) ? strArray[0] : list.friend_name;
                // Each listed type sets its message and button caption and then returns. Any other
                // type keeps the created icon but leaves the previous text in place.
                switch (list.receive_type_id)
                {
                    case 13:
                        this.changeText(4, new object[] { name });
                        this.btnLabel.text = Localization.Get("Accept");
                        return;

                    case 14:
                        this.changeText(1, new object[] { name });
                        this.btnLabel.text = Localization.Get("Accept");
                        return;

                    case 16:
                        this.changeText(8, new object[] { name, ItemData.getItemName(list.item_id) });
                        this.btnLabel.text = Localization.Get("OK");
                        return;

                    case 17:
                        this.changeText(3, new object[] { name, ItemData.getItemName(list.item_id) });
                        this.btnLabel.text = Localization.Get("OK");
                        return;

                    case 19:
                        this.changeText(2, new object[] { name });
                        this.btnLabel.text = Localization.Get("Send");
                        return;
                }
            }
            else
            {
                UISprite component = base.transform.Find("Icon/ItemIcon").GetComponent<UISprite>();
                component.spriteName = ItemData.getStageItemSpriteName(list.item_id);
                component.width = ICON_SIZE;
                component.height = ICON_SIZE;
                component.gameObject.SetActive(true);
                this.changeText(16, new object[] { ItemData.getItemName(list.item_id), list.item_num });
                this.btnLabel.text = Localization.Get("Accept");
            }
        }
    }

    protected void changeText(int msgId, params object[] args)
    {
        string str = string.Empty;
        // A null args selects the unformatted message. Every call in this class passes an array,
        // so those calls take the formatted path.
        if (args == null)
        {
            str = MessageData.getMessage(500, msgId);
        }
        else
        {
            str = MessageData.getMessageWithFormat(500, msgId, args);
        }
        // An empty lookup result keeps the label's current text rather than blanking it.
        if (!string.IsNullOrEmpty(str))
        {
            this.msgLabel.text = str;
        }
    }
}
