/// <summary>
/// Plain container with a single int response_code, zero until assigned.
/// </summary>
public class DataSetInboxItem
{
	public int response_code;
}
