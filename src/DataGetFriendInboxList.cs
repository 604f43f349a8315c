/*
 * Holds friend inbox results; friend_info starts as an empty list rather than null.
 */
using System.Collections.Generic;

public class DataGetFriendInboxList
{
	public int success_f;
	public int response_code;
	public int friend_num;
	public List<DataInboxFriendInfo> friend_info = new List<DataInboxFriendInfo>();
}
