/*
 * Holds a response code, paid and free stored rc values, item rows and store item rows priced by
 * rc_value; both lists start empty.
 */
using System.Collections.Generic;

public class DataGetItemList
{
	public class DataStoreItemInfo
	{
		public uint item_id;
		public uint item_type_id;
		public int item_num;
		public uint rc_value;
	}
	
	public int response_code;
	public uint stored_paid_rc_value;
	public uint stored_free_rc_value;
	public List<DataItem> item_info = new List<DataItem>();
	public List<DataStoreItemInfo> store_item_info = new List<DataStoreItemInfo>();
}
