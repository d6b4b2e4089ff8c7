/*
 * Same paging shape as the order list response, but each entry also carries a package number. Its
 * nested Order class is separate from GetOrderListResponse.Order.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetShipmentListResponse
    {
        public class Order
        {
            public string order_sn { get; set; } // 订单号
            public string package_number { get; set; } // 包裹号
        }

        public Order[] order_list { get; set; }
        public bool more { get; set; }
        public string next_cursor { get; set; }
    }
}
