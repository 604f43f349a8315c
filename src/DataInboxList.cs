/// <summary>
/// List item data for one inbox entry; unlike its sibling types, friend_name and img_url have no
/// initializer and start null.
/// </summary>
public class DataInboxList : ListItemData
{
	public uint inbox_id;
	public uint user_id;
	public string friend_name;
	public string img_url;
    public uint item_id;
    public uint item_num;
	public uint receive_type_id;
}
