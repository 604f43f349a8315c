/*
 * Holds a response code, paid and free stored rc values, and item rows.
 */
using System.Collections.Generic;

public class DataSetOrderItem
{
	public int response_code;
	public uint stored_paid_rc_value;
	public uint stored_free_rc_value;
	public List<DataItem> item_info = new List<DataItem>();
}
