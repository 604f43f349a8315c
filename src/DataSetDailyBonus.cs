/*
 * Holds lot_id, a response code and item rows in an initially empty list.
 */
using System.Collections.Generic;

public class DataSetDailyBonus
{
	public int lot_id;
	public int response_code;
	public List<DataItem> item_info = new List<DataItem>();
}
