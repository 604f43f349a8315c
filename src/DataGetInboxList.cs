/*
 * Pairs inbox_num with an inbox_list that starts empty; inbox_num is a separate field, not derived
 * from the list.
 */
using System.Collections.Generic;

public class DataGetInboxList
{
	public int inbox_num;
	public int response_code;
	public List<DataInboxList> inbox_list = new List<DataInboxList>();
}
