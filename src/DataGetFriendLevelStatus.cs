/*
 * Groups a response code with two lists that start empty: per-friend rows with name, level and
 * score, and unlock rows.
 */
using System.Collections.Generic;

public class DataGetFriendLevelStatus
{
    public class DataFriendInfo
    {
        public uint user_id;
        public string name = string.Empty;
        public string img_url = string.Empty;
        public int user_level;
        public int score;
    }
    /// <summary>
    /// Unlock rows carry only user_id and img_url, a subset of DataFriendInfo's fields.
    /// </summary>
    public class DataUnlockInfo
    {
        public uint user_id;
        public string img_url = string.Empty;
    }
    
    public int response_code;
    public List<DataFriendInfo> friend_info = new List<DataFriendInfo>();
    public List<DataUnlockInfo> unlock_info = new List<DataUnlockInfo>();
}
