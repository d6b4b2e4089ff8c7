/*
 * Reads the seller's channel relations with a single Get that carries only the shared access
 * token. The result lists each channel_seller_id with its seller, currency and shop name.
 */
using Iop.Api.Util;
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;

namespace MS.Arise.SDK.Impl
{
    public class AriseSeller : AriseServiceBase, IAriseSeller
    {
        public AriseSeller(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }

        /// <summary>
        /// 全球速卖通seller关系接口：global.seller.relation.query
        /// </summary>
        public AriseResponse<AriseSellerRelationResult> Query()
        {
            ApiUtils api = new ApiUtils("global.seller.relation.query", _ariseAuthInfo.AccessToken);

            return api.Get<AriseSellerRelationResult>();
        }
    }
}
