/// <summary>
/// Holds only an int response_code, which defaults to zero when unset.
/// </summary>
public class DataSetUnlock
{
	public int response_code;
}
