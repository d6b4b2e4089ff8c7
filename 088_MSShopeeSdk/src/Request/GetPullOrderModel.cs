/*
 * Collects pulled orders together with any message and error text from the pull.
 */
using MS.Shopee.Sdk.Response;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Request
{
    public class GetPullOrderModel
    {
        /// <summary>
        /// The orders
        /// </summary>
        public List<OrderInfoResponse> OrderList { set; get; }
        public string Msg { get; set; }
        public string Error { get; set; }
    }
}
