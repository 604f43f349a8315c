/// <summary>
/// Holds only an int response_code, left at zero until assigned.
/// </summary>
public class DataUpdateInboxItem
{
	public int response_code;
}
