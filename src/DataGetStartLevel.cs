/*
 * Holds a game id, a response code and item rows in a list that starts empty.
 */
using System.Collections.Generic;

public class DataGetStartLevel
{
	public uint game_id;
	public int response_code;
	public List<DataItem> item_info = new List<DataItem>();
}
