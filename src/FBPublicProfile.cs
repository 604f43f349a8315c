/// <summary>
/// The player's Facebook profile, the reply of "/me?fields=id,name,locale" (LitJson).
/// </summary>
public class FBPublicProfile
{
	public string id;
	public string name;
	/// <summary>
	/// e.g. "ja_JP"; picks the language at boot.
	/// </summary>
	public string locale;
}
