/*
 * Holds one list of discounts: nested Discount records with id, name, status text and long start
 * and end times, plus request_id, the more flag and ErrorBase error fields.
 */
namespace MS.Shopee.Sdk
{
    public class GetDiscountsListResponse : Model.ErrorBase
    {
        public Discount[] discount { get; set; }

        public string request_id { get; set; }

        public bool more { get; set; }

        public class Discount
        {
            public long discount_id { get; set; }

            public string discount_name { get; set; }

            public long start_time { get; set; }

            public string status { get; set; }

            public long end_time { get; set; }
        }
    }
}
