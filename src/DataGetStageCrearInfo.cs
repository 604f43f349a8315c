/// <summary>
/// Plain container for an int result and an int max_user_level.
/// </summary>
public class DataGetStageCrearInfo
{
	public int result;
	public int max_user_level;
}
