using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Logistics;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Logistics;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// Wraps the logistics endpoints for one shop, from channel lookup through label creation and
    /// download.
    /// </summary>
    public class ShopeeLogistics : ShopeeBase
    {
        public ShopeeLogistics(long shopId, string accessToken) : base(shopId, accessToken, false)
        {

        }

        /// <summary>
        /// 1.1 获取物流渠道列表 
        /// This api only returns all the channels supported by Shopee for the local sellers.
        /// If a seller wants to check a specific channel is available for him by shipping_channel_id.
        /// </summary>
        public BaseResponseModel<LogisticResponse> GetChannelList()
        {
            var path = "/api/v2/logistics/get_channel_list";
            // No request model is passed because this endpoint takes no parameters of its own.
            return Get<LogisticResponse>(path, null);
        }

        /// <summary>
        /// 1.3 获取跟踪信息
        /// This API is used to get TW orders' tracking information.
        /// Local logistic sellers can hit shopee.logistics.tracking api to update the order status 
        /// and also update the tracking historicals for sellers who are subscribed to it.
        /// </summary>
        public BaseResponseModel<GetTrackingInfoResponse> GetTrackingInfo(GetTrackingInfoRequest model)
        {
            return Get<GetTrackingInfoResponse>("/api/v2/logistics/get_tracking_info", model);
        }
        /// <summary>
        /// 1.4 获取发运参数
        /// This API is used to get the pick up / drop off information . 
        /// For example addess and time slots for pick up order or drop off branch id for drop off order.
        /// </summary>
        public BaseResponseModel<LogisticInfoResponse> GetShippingParameter(string ordersn)
        {
            // The member name is sent as the field name, so order_sn must keep this spelling.
            var p = new { order_sn = ordersn };

            return Get<LogisticInfoResponse>("/api/v2/logistics/get_shipping_parameter", p);
        }
        /// <summary>
        /// 2.2 获取跟踪号
        /// This API is used to get SLS tracking number for orders in status 'TO_PROCESS' 
        /// or READY_TO_SHIP for SLS channel. 
        /// Must be unique and can be used to call pick up API.
        /// </summary>
        public BaseResponseModel<GetTrackingNumberResponse> GetTrackingNumber(GetTrackingNumberRequest model)
        {
            // This passes true as the third argument, as ShipOrder and CreateShippingDocument do;
            // the other calls here leave it at its default.
            return Get<GetTrackingNumberResponse>("/api/v2/logistics/get_tracking_number", model, true);
        }
        /// <summary>
        /// 3.4 获取卖家地址详情
        /// This API is used to get list of shop addresses and sender detail information.
        /// </summary>
        public BaseResponseModel<AddressResponse> GetAddressList()
        {
            return Get<AddressResponse>("/api/v2/logistics/get_address_list", null);
        }
        /// <summary>
        /// 4.2 订单发货
        /// 本地物流订单通过这个API确认发货
        /// </summary>
        public BaseResponseModel<object> ShipOrder(ShipOrderRequest model)
        {
            return Post<object>("/api/v2/logistics/ship_order", model, true);
        }

        /// <summary>
        /// 5.1 获取物流凭证信息
        /// 调用本API获取状态和可用面单信息用于生成物流凭证。用户下单后，该订单的所有包裹信息将显示出来。
        /// This API is used to request shipping documents.
        /// After order is placed, user can use this API to check document status and availability.
        /// </summary>
        public BaseResponseModel<ShippingInfoResponse> GetShippingDocumentInfo(GetShippingDocumentInfoRequest model)
        {
            return Get<ShippingInfoResponse>("/api/v2/logistics/get_shipping_document_info", model);
        }
        /// <summary>
        /// 5.2 获取物流凭证参数
        ///此API用于获取创建指定订单物流凭证所需的参数。仅在目前没有创建物流凭证的情况下有效。
        ///This API is used to get the valid document types and valid shipping document parameters 
        ///for creating airway bill for a specified order_sn. 
        ///This is valid only if no shipping document was created from current time.
        /// </summary>
        public GetShippingDocumentParameterResponse GetShippingDocumentParameter(GetShippingDocumentParameterRequest model)
        {
            // This reply type is used directly instead of BaseResponseModel, so the call goes
            // through UniversalPost and is then handed to SetResponse. The same object is returned
            // to the caller.
            var ret = UniversalPost<GetShippingDocumentParameterResponse>("/api/v2/logistics/get_shipping_document_parameter", model);
            SetResponse(ret);
            return ret;
        }

        /// <summary>
        /// 5.3 创建物流凭证
        /// This API is used to create a shipping document for an order according to the parameters user specified. 
        /// User should always use /get_shipping_document_parameter to get document parameters first,
        /// then use this API to create a shipping document. 
        /// If document parameter is changed, user should use /get_shipping_document_parameter to get the
        /// latest parameters and try this API again to create a new document.
        /// </summary>
        public CreateShippingDocumentResponse CreateShippingDocument(CreateShippingDocumentRequest model)
        {
            // The model should be built from a fresh GetShippingDocumentParameter reply, since the
            // platform rejects parameters that have changed since that call.
            var ret = UniversalPost<CreateShippingDocumentResponse>("/api/v2/logistics/create_shipping_document", model, true);
            SetResponse(ret);
            return ret;
        }
        /// <summary>
        /// 5.4 获取物流凭证结果
        /// 创建物流凭证后，用户将获取一个请求id。
        /// 用户可以调用此API获取物流凭证的创建状态和下载帮助信息
        /// After creating a shipping document with a request_id, 
        /// user will get a request_id of a shipping document. 
        /// This API is used to get a shipping document's creation status and download information.
        /// </summary>
        public GetShippingDocumentResultResponse GetShippingDocumentResult(GetShippingDocumentResultRequest model)
        {
            // The model carries the request id from CreateShippingDocument; poll this until the
            // document is ready before downloading it.
            var ret = UniversalPost<GetShippingDocumentResultResponse>("/api/v2/logistics/get_shipping_document_result", model);
            SetResponse(ret);
            return ret;
        }
        /// <summary>
        /// 5.5 下载物流凭证
        ///创建物流凭证后，用户将获取一个请求id。
        ///此API用于下载物流凭证通过指定file_type
        /// </summary>
        public BaseResponseModel<GetAirwayBillSingleResponse> DownloadShippingDocument(DownloadShippingDocumentRequest model)
        {
            // The file body is not JSON, so this Post overload returns a success flag and leaves
            // the raw body text in json on both branches.
            if (Post("/api/v2/logistics/download_shipping_document", model, out string json))
            {
                // On success the body is stored unchanged in BuuferBase64 without any parsing, and
                // the wrapper's other fields keep their defaults.
                return new BaseResponseModel<GetAirwayBillSingleResponse>
                {
                    response = new GetAirwayBillSingleResponse
                    {
                        BuuferBase64 = json
                    }
                };
            }
            else
            {
                // On failure the body is expected to be the platform's JSON reply, so it is
                // deserialized to surface its error fields.
                return Common.ToObject<BaseResponseModel<GetAirwayBillSingleResponse>>(json);
            }
        }
    }
}
