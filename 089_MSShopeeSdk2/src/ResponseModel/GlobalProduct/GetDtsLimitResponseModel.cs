/*
 * Allowed days-to-ship ranges, given as a list of int min_limit and max_limit pairs.
 */
using System.Collections.Generic;


namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class GetDtsLimitResponseModel
    {
        public List<Days_to_ship_range_list> days_to_ship_range_list { get; set; }
    }
    public class Days_to_ship_range_list
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }
}
