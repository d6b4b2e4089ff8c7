using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    /// <summary>
    /// B.1.1.10.4
    /// </summary>
    public class GetShippingDocumentInfoRequest:ShippingOrderInfo
    {
    }
}
