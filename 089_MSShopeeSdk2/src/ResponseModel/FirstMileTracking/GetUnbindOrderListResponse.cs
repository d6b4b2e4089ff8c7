/*
 * One page of orders for first-mile unbinding, with more and next_cursor for paging. Each Order
 * gives order_sn, package_number and a logistics_status string.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    public class GetUnbindOrderListResponse
    {
        public Order [] order_list
        {
            get;set;
        }
        public bool more
        {
            get;set;
        }
        public string next_cursor
        {
            get;set;
        }
        public class Order
        {
            public string order_sn
            {
                get;set;
            }
            public string package_number
            {
                get;set;
            }
            public string logistics_status
            {
                get;set;
            }
        }
    }
}
