/*
 * Models the reply that reports which shipping-document types can be used. The result list is
 * supplied as GetShippingDocumentParameterInfo through the BaseResponseModel type argument. The
 * top-level warning list holds ShippingOrderInfo entries. Each result item inherits
 * ShippingOrderInfo, so it names its order and adds a suggested type plus the selectable types.
 */
using System.Collections.Generic;
using MS.Shopee.Sdk2.Model;

namespace MS.Shopee.Sdk2.ResponseModel.Logistics {
    public class GetShippingDocumentParameterResponse : BaseResponseModel<GetShippingDocumentParameterInfo>
    {
        public List<ShippingOrderInfo> warning { get; set; }
    }

    /// <summary>
    /// 获取列表响应
    /// </summary>
    public class GetShippingDocumentParameterInfo
    {
        /// <summary>
        /// One entry per order queried; an order reported in warning need not appear here.
        /// </summary>
        public List<GetShippingDocumentParameterInfoItem> result_list { get; set; }
    }

    /// <summary>
    /// 获取列表项
    /// </summary>
    public class GetShippingDocumentParameterInfoItem : ShippingOrderInfo
    {
        /// <summary>
        /// 建议的快递文件类型
        /// </summary>
        public string suggest_shipping_document_type { get; set; }

        /// <summary>
        /// 可用的快递文件类型
        /// </summary>
        public string[] selectable_shipping_document_type { get; set; }
    }
}
