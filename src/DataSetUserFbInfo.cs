/// <summary>
/// Holds a password string starting empty, a user id and a response code.
/// </summary>
public class DataSetUserFbInfo
{
	public string password = string.Empty;
	public uint user_id;
	public int response_code;
}
