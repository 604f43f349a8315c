/// <summary>
/// Holds a response code with paid and free stored rc values as uints.
/// </summary>
public class DataSetBuyRC
{
	public int response_code;
	public uint stored_paid_rc_value;
	public uint stored_free_rc_value;
}
