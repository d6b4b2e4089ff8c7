/*
 * Body for the airway-bill call: the order numbers to fetch and a batch flag, on top of the
 * inherited shop account fields.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Request
{
    internal class GetAirwayBillRequest:ShopAccountModel
    {
        public List<string> orderNoList { get; set; }
        public bool isBatch { get; set; }
    }
}
