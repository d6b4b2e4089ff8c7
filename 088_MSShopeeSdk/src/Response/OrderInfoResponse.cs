namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Pairs an order's type string with its full detail reply.
    /// </summary>
    public class OrderInfoResponse
    {
        /// <summary>
        /// The order type (NORMAL, CB_OPTION, CNSC).
        /// </summary>
        public string OnlineOrderType { get; set; }

        /// <summary>
        /// 订单详情信息
        /// </summary>
        public GetOrderDetailsResponse ordersDetails { get; set; }
    }
}
