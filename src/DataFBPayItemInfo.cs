/// <summary>
/// List item data for one payable product; its string fields start empty, not null.
/// </summary>
public class DataFBPayItemInfo : ListItemData
{
	public string product_id = string.Empty;
	public int rc_num;
	public string currency = string.Empty;
	public float amount;
	public int sale_f;
	public string url = string.Empty;
}
