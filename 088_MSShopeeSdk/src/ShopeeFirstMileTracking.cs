/*
 * Exposes the first-mile tracking-number endpoints of the shop API: generating, listing, binding,
 * detail and waybill lookups, and listing first-mile channels. Each method passes its request
 * object to the typed ShopeeBase.Post under an /fm_tn path. Failures therefore throw, and shop id,
 * partner id and timestamp are added to every body. Only the bind and waybill calls also write
 * success logs.
 */
using MS.Shopee.Sdk.Request.FirstMileTracking;
using MS.Shopee.Sdk.Response.FirstMileTracking;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Holds no state of its own, and every call here allows timeout retries, since none passes
    /// isRetry false.
    /// </summary>
    public class ShopeeFirstMileTracking : ShopeeBase
    {
        /// <summary>
        /// The shop id is stored by the base class and sent with each request.
        /// </summary>
        public ShopeeFirstMileTracking(long shopId) : base(shopId)
        {
        }


        /// <summary>
        /// 获取虚拟运单号(第一公里虚拟运单号)
        ///</summary>	
        public GenerateFMTrackingNoResponse GenerateFMTrackingNo(GenerateFMTrackingNoRequest request)
        {
            // https://open.shopee.com/documents?module=99&type=1&id=590&version=1&langTag=zh-Hans&catalogyId=
            return this.Post<GenerateFMTrackingNoResponse>("/fm_tn/generate", request);
        }

        /// <summary>
        /// 获取已绑定掏宝单虚拟运单号列表
        ///</summary>	
        public GetShopFMTrackingNoResponse GetShopFMTrackingNo(GetShopFMTrackingNoRequest request)
        {
            // https://open.shopee.com/documents?module=99&type=1&id=1803&version=1&langTag=zh-Hans&catalogyId=754
            return this.Post<GetShopFMTrackingNoResponse>("/fm_tn/get", request);
        }

        /// <summary>
        /// 绑定订单
        ///</summary>	
        public FirstMileCodeBindOrderResponse FirstMileCodeBindOrder(FirstMileCodeBindOrderRequest request)
        {
            // 绑定订单
            return this.Post<FirstMileCodeBindOrderResponse>("/fm_tn/bind", request, isWriteLog: true);
        }

        /// <summary>
        /// 获取虚拟运单号详情
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GetFmTnDetailResponse GetFmTnDetail(GetFmTnDetailRequest request)
        {
            // https://open.shopee.com/documents?module=99&type=1&id=1804&version=1&langTag=zh-Hans&catalogyId=754
            return this.Post<GetFmTnDetailResponse>("/fm_tn/detail", request);
        }

        /// <summary>
        /// 获取虚拟运单号面单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GetFMTrackingNoWaybillResponse GetFMTrackingNoWaybill(GetFMTrackingNoWaybillRequest request)
        {
            // https://open.shopee.com/documents?id=3150&version=2
            return this.Post<GetFMTrackingNoWaybillResponse>("/fm_tn/waybill", request, isWriteLog: true);
        }

        /// <summary>
        /// 获取 SLS 线下网点
        /// </summary>
        /// <returns></returns>
        public GetShopFirstMileChannelResponse GetShopFirstMileChannel(GetShopFirstMileChannelRequest request)
        {
            // https://open.shopee.com/documents?id=6283&version=1
            return this.Post<GetShopFirstMileChannelResponse>("/fm_tn/channels", request);
        }
    }
}
