/*
 * Body for the logistics-info lookup: one order number plus the inherited shop account fields.
 */
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Request
{
    internal class GetRequet:ShopAccountModel
    {
        public string ordersn { get; set; }
    }
}
