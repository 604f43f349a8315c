/*
 * Fills one notice row of a scroll list. awakeItem caches the Date and Message labels, and setData
 * then copies a DataInfoList's display date and subject into them, doing nothing when data is
 * null.
 */
using UnityEngine;

/// <summary>
/// お知らせリストアイテム
/// </summary>
public class InfoListItem : ListItemBase
{
    private UILabel dateLabel;
    private UILabel titleLabel;

    protected override void awakeItem()
    {
        dateLabel = transform.Find("Date").GetComponent<UILabel>();
        titleLabel = transform.Find("Message").GetComponent<UILabel>();
    }

    protected override void setData(object data)
    {
        if (data == null)
        {
            return;
        }

        DataInfoList infoList = data as DataInfoList;

        // お知らせの表示日時
        dateLabel.text = infoList.display_date;

        // お知らせタイトル
        titleLabel.text = infoList.info_list_subject;
    }
}
