/*
 * Holds one discount's id, name and time window; the times are plain longs that are 0 when unset.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class UpdateDiscountRequest
    {
        public long discount_id { get; set; }
        public long start_time { get; set; }
        public long end_time { get; set; }
        public string discount_name { get; set; }
    }
}
