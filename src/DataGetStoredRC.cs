/// <summary>
/// Holds paid and free stored rc values as uints, with a response code.
/// </summary>
public class DataGetStoredRC
{
	public uint stored_paid_rc_value;
	public uint stored_free_rc_value;
	public int response_code;
}
