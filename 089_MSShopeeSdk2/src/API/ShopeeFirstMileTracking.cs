/*
 * Wraps the first-mile tracking endpoints: listing orders that can be bound, creating and listing
 * tracking numbers, binding and unbinding orders, channels, details and waybills. Most calls pass
 * straight to the base `Get` or `Post`. Bind and unbind read their own response types through
 * `UniversalPost` and then apply `SetResponse` by hand. The waybill call may return either a PDF
 * or JSON and handles the two cases apart.
 */
using MS.Shopee.Sdk2.RequestModel.FirstMileTracking;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.FirstMileTracking;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// 一程物流单号管理
    /// </summary>
    public class ShopeeFirstMileTracking : ShopeeBase
    {
        public ShopeeFirstMileTracking(long shopId, string accessToken) : base(shopId, accessToken)
        {
        }

        /// <summary>
        /// 获取可绑定的订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetUnbindOrderListResponse> GetUnbindOrderList(GetUnbindOrderListRequest req)
        {
            return Get<GetUnbindOrderListResponse>("/api/v2/first_mile/get_unbind_order_list", req);
        }

        /// <summary>
        /// 批量生成一程运单号
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GenerateFMTrackingNoResponse> GenerateFMTrackingNo(GenerateFMTrackingNoRequest req)
        {
            // `logSuccess` is true, so successful replies are logged as well.
            return Post<GenerateFMTrackingNoResponse>("/api/v2/first_mile/generate_first_mile_tracking_number", req, true);
        }

        /// <summary>
        /// 获取卖家已生成的一段物流单号列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetShopFMTrackingNoResponse> GetShopFMTrackingNo(GetShopFMTrackingNoRequest req)
        {
            return Get<GetShopFMTrackingNoResponse>("/api/v2/first_mile/get_tracking_number_list", req);
        }

        /// <summary>
        /// 按FM批量绑定订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public FirstMileCodeBindOrderResponse FirstMileCodeBindOrder(FirstMileCodeBindOrderRequest req)
        {
            // `SetResponse` accepts only a `BaseResponseModel<T>`, so this response type has to
            // derive from one for the call to compile; that also gives failed replies a translated
            // message.
            var res = UniversalPost<FirstMileCodeBindOrderResponse>("/api/v2/first_mile/bind_first_mile_tracking_number", req, true);
            SetResponse(res);
            return res;
        }

        /// <summary>
        /// 按FM批量解绑订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public FirstMileCodeUnbindOrderResponse FirstMileCodeUnbindOrder(FirstMileCodeUnbindOrderRequest req)
        {
            var res = UniversalPost<FirstMileCodeUnbindOrderResponse>("/api/v2/first_mile/unbind_first_mile_tracking_number", req, true);
            SetResponse(res);
            return res;
        }
        /// <summary>
        /// 获取一程物流渠道
        /// </summary>
        /// <param name="region">地区(MY/SG)</param>
        /// <returns></returns>
        public BaseResponseModel<GetChannelListResponse> GetShopFirstMileChannel(string region)
        {
            // The anonymous object yields a single query key, `region`, from the argument as
            // given.
            var req = new
            {
                region = region
            };
            return Get<GetChannelListResponse>("/api/v2/first_mile/get_channel_list", req);

        }
        /// <summary>
        /// 按一段物流单号批量获取面单
        /// </summary>
        /// <param name="trackingNumbers"></param>
        /// <returns></returns>
        public BaseResponseModel<GetWaybillResponse> GetFmTrackingNoWaybill(string[] trackingNumbers)
        {
            var request = new
            {
                tracking_numbers = trackingNumbers
            };

            string buffer;
            // True means the reply was a PDF. The base64 text is then wrapped in a new envelope,
            // and no other envelope fields are set.
            if (Post("/api/v2/first_mile/get_waybill", request, out buffer))
            {
                return new BaseResponseModel<GetWaybillResponse>
                {
                    response = new GetWaybillResponse
                    {
                        BuuferBase64 = buffer
                    }
                };
            }

            // Otherwise the buffer is JSON text and is parsed directly; this path does not go
            // through `SetResponse`, so its message is left as the server sent it.
            return Common.ToObject<BaseResponseModel<GetWaybillResponse>>(buffer);
        }
        /// <summary>
        /// 获取一段物流单号详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<FirstMileDetailResponse> GetFmTnDetail(FirstMileDetailRequest req)
        {
            return Get<FirstMileDetailResponse>("/api/v2/first_mile/get_detail", req);
        }

    }
}
