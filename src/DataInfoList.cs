/// <summary>
/// List item data for one notice, with ids, language and text fields whose strings start empty;
/// nested E_LangId numbers JP as 1 and ENG as 2.
/// </summary>
public class DataInfoList : ListItemData
{
	public uint info_id;
	public uint important_id;
	public uint lang_id;
	public string info_list_subject = string.Empty;
	public string info_subject = string.Empty;
	public string info_text = string.Empty;
	public string display_date = string.Empty;
    public string link_url = string.Empty;

	public enum E_LangId
	{
		LANG_ID_JP = 1,
		LANG_ID_ENG
	};
}
