/*
 * Carries level detail: the user's best score and star count, a change_probability int, a friend
 * ranking list and item rows, both lists starting empty.
 */
using System.Collections.Generic;

public class DataGetLevelDetail
{
    /// <summary>
    /// Named int values 0 and 1; as static readonly rather than const, they are read at run time
    /// instead of being copied into callers.
    /// </summary>
    public static readonly int PROBABILITY_OFF          = 0;
    public static readonly int PROBABILITY_ON           = 1;
	
    public class DataRankingFriendInfo
    {
        public int rank;
        public uint user_id;
        public string name = string.Empty;
        public string img_url = string.Empty;
        public int score;
    }

    public int response_code;
	public int max_user_score;
	public int max_user_star;
	public int change_probability;
	public List<DataRankingFriendInfo> ranking_friend_info = new List<DataRankingFriendInfo>();
	public List<DataItem> item_info = new List<DataItem>();
}
