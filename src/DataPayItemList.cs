/*
 * Holds a response code and two product lists; the constructor calls init, which zeroes the code
 * and creates an empty payment_list.
 */
using System.Collections.Generic;

public class DataPayItemList
{
    public class DataPayItemInfo : ListItemData
    {
		public string product_id = string.Empty;
        public int rc_num;
        public string sPrice = string.Empty;
    }

    public class DataAllPayItemInfo : ListItemData
    {
        public string product_id = string.Empty;
    }


    public int response_code;
    public List<DataPayItemInfo> payment_list;
    public List<DataAllPayItemInfo> item_id_list;


    public DataPayItemList()
    {
        init();
    }

    /// <summary>
    /// item_id_list is not set here and stays null, so it needs a null check before use.
    /// </summary>
    private void init()
    {
        response_code = 0;
        payment_list = new List<DataPayItemInfo>();
    }
}
