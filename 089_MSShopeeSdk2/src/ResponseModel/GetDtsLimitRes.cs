/*
 * Days-to-ship limits: a minimum and maximum range, and the value for items that are not on
 * pre-order.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetDtsLimitRes
    {
        public Days_to_ship_limit days_to_ship_limit { get; set; }
        public int non_pre_order_days_to_ship { get; set; }
    }
    public class Days_to_ship_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }
}
