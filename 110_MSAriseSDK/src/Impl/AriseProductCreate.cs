/*
 * Creates a product by posting arise.product.create with the seller id, the channel and the
 * product serialized to JSON. The returned AriseProductIdInfo carries the new product's id.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;
using MS.Arise.SDK.Product;

namespace MS.Arise.SDK.Impl
{
    public class AriseProductCreate : AriseServiceBase, IAriseProductCreate
    {
        public AriseProductCreate(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }
        /// <summary>
        /// 上架线上商品：arise.product.create
        /// </summary>
        /// <param name="ariseProductPostInfo"></param>
        public AriseResponse<AriseProductIdInfo> CreateOnlineProduct(AriseProductPostInfo ariseProductPostInfo)
        {
            ApiUtils api = new ApiUtils("arise.product.create", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", ariseProductPostInfo.channel_seller_id.ToString());
            // Only the nested product is serialized; channel_seller_id and channel travel as
            // separate parameters, not inside the JSON.
            api.AddApiParameter("product", JsonConvert(ariseProductPostInfo.product));
            api.AddApiParameter("channel", ariseProductPostInfo.channel);

            return api.Post<AriseProductIdInfo>();
        }
    }
}
