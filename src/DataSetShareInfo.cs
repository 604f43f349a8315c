/// <summary>
/// Plain container with a single int response_code, zero by default.
/// </summary>
public class DataSetShareInfo
{
 	public int response_code;
}
