/// <summary>
/// Plain container holding a single int result, zero by default.
/// </summary>
public class DataSaveItemList
{
	public int result;
}
