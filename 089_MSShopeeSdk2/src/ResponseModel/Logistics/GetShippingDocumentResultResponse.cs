/*
 * Result of a shipping document query, built on BaseResponseModel with
 * GetShippingDocumentResultInfo as its type argument. Its result_list entries extend
 * ShippingFailOrder with a status string, and warning lists ShippingOrderInfo items.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Logistics
{
    using System.Collections.Generic;
    using MS.Shopee.Sdk2.Model;

    public class GetShippingDocumentResultResponse : BaseResponseModel<GetShippingDocumentResultInfo>
    {
        public List<ShippingOrderInfo> warning
        {
            get; set;
        }
    }

    public class GetShippingDocumentResultInfo
    {
        public List<GetShippingDocumentResultItem> result_list
        {
            get; set;
        }

    }

    public class GetShippingDocumentResultItem : ShippingFailOrder
    {
        public string status
        {
            get; set;
        }
    }
}
