/*
 * Holds an int result and item rows in a list that starts empty.
 */
using System.Collections.Generic;

public class DataSetItem
{
	public int result;
	public List<DataItem> item_info = new List<DataItem>();
}
