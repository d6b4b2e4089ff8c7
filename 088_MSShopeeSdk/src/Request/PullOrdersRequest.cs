using MS.Shopee.Sdk.Model;
using MS.Shopee.Sdk.Response;
using System;

namespace MS.Shopee.Sdk.Request
{
    /// <summary>
    /// parameter for api pull order
    /// </summary>
    public class PullOrdersRequest : ShopModel
    {
        /// <summary>
        /// Begin Time,(Create Date)
        /// </summary>
        public DateTime? CreateTimeFrom { get; set; }
        /// <summary>
        /// end Time (Create Date)
        /// </summary>
        public DateTime? CreateTimeTo { get; set; }
         /// <summary>
        /// Begin Time, (Update Date) max range 15 days
        /// </summary>
        public DateTime? UpdateTimeFrom { get; set; }
         /// <summary>
        /// end Time  (Update Date) max range 15 days
        /// </summary>
        public DateTime? UpdateTimeTo { get; set; }
        /// <summary>
        /// Order list page
        /// </summary>
        public long Page { set; get; }
        /// <summary>
        /// order page index
        /// </summary>
        public long PageIndex { set; get; }
        /// <summary>
        /// order status unpaid/cancelled/completed/shipped
        /// </summary>
        public string OrderStatus { set; get; }

    }
}
