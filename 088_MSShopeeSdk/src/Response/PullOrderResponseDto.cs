using MS.Shopee.Sdk.Response;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// One page of pulled orders; keep pulling while more is true.
    /// </summary>
    public class PullOrderResponseDto : BaseResponseDto
    {
        /// <summary>
        /// order lists
        /// </summary>
        public Order[] orders { set; get; }
        /// <summary>
        /// indicate there is more data to pull
        /// </summary>
        public bool more { set; get; }

        public class Order
        {
            /// <summary>
            /// The order number for the order.
            /// </summary>
            public string ordersn { set; get; }
            /// <summary>
            /// The unpaid/cancelled/completed/shipped
            /// </summary>
            public string order_status { set; get; }
            /// <summary>
            /// Last time the order was updated
            /// </summary>
            public int update_time { set; get; }
        }
    }
}
