/*
 * Holds one page of an order listing: order numbers plus the more flag and the next_cursor string
 * for paging.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetOrderListResponse
    {
        public class Order
        {
            public string order_sn { get; set; }
        }

        public Order[] order_list { get; set; }
        public bool more { get; set; }
        public string next_cursor { get; set; }
    }
}
