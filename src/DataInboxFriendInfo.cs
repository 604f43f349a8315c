/// <summary>
/// List item data for one inbox friend; name and img_url start as empty strings.
/// </summary>
public class DataInboxFriendInfo : ListItemData
{
	public uint user_id;
	public string name = string.Empty; 
	public string img_url = string.Empty;
	public int send_f;
}
