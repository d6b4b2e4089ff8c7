/*
 * Deserialization target for one discount. start_time and end_time stay Unix seconds;
 * Common.GetDateTimeStampUnix turns such a long into local time. Each item carries both its
 * original price and its promotion price.
 */
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply of /discount/detail, read straight from the reply's field names.
    /// </summary>
    public class GetDiscountDetailResponse : Model.ErrorBase
    {
        public long discount_id { get; set; }
        public string discount_name { get; set; }
        public long start_time { get; set; }
        public long end_time { get; set; }
        public string status { get; set; }
        public Item[] items { get; set; }
        public string request_id { get; set; }
        public bool more { get; set; }

        public class Item
        {
            public long item_id { get; set; }
            public string item_name { get; set; }
            public int purchase_limit { get; set; }
            public double item_original_price { get; set; }
            public double item_promotion_price { get; set; }
            public int stock { get; set; }
        }
    }
}
