/// <summary>
/// Plain container for a maintenance flag and a response code, both ints.
/// </summary>
public class DataCheckMaintenance
{
    public int maintenance_f;
    public int response_code;
}
