/*
 * Gathers login data: a password and user id, profile strings that start empty, level and flag
 * ints, life counters, plus notice and event lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataSetLoginInfo
{
    public class DataEventInfo
    {
        public int event_id;
        public int event_type;
    }

    public int response_code;
	public string password = string.Empty;
	public uint user_id;
	public int user_level;
	public int clear_f;
	public int inbox_f;
	public string facebook_id = string.Empty;
	public string img_url = string.Empty;
	public string name = string.Empty;
	public int life_num;
	public int send_f;
	public int rec_time;
	/// <summary>
	/// Both this list and event_list have no initializer and stay null until assigned.
	/// </summary>
	public List<DataInfoList> info_list;
    public List<DataEventInfo> event_list;
}
