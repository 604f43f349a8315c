/// <summary>
/// Reply of a Facebook feed post, kept by ShareWindow (no field of it is read).
/// </summary>
public class FBFeedReturnData
{
}
