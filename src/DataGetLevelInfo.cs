/*
 * Holds level progress: user level, several int flags and counters, and per-level star counts as
 * level_id and star_num pairs in a list that starts empty.
 */
using System.Collections.Generic;

public class DataGetLevelInfo
{
    public class DataUserStarInfo
    {
        public int level_id;
        public int star_num;
    }

    public int response_code;
	public int user_level;
	public int clear_f;
    public int daily_f;
	public int inbox_f;
	public int total_star_num;
	public int eraser_rest_num;
	public int recovery_cycle;
	public List<DataUserStarInfo> user_star_info = new List<DataUserStarInfo>();
}
