/*
 * Holds a response code, a payable item list and a sale flag; payment_list starts null.
 */
using System.Collections.Generic;

public class DataFBPayItemList
{
    public int response_code;
    public List<DataFBPayItemInfo> payment_list;
    public int sale_f;
}
