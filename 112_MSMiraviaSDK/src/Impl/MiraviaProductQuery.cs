/*
 * Reads products for the authorized account through two Query overloads, chosen by request type.
 * The single-product form sends seller id, product id and channel as separate parameters with Get.
 * The page form serializes the whole request with Newtonsoft.Json into request_param and uses
 * Post. Both fill a zero seller id or a blank channel from the account first.
 */
using Newtonsoft.Json;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Product;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 商品API-查询单个和批量
    /// </summary>
    public class MiraviaProductQuery : MiraviaServiceBase, IMiraviaProductQuery
    {
        public MiraviaProductQuery(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        /// <summary>
        /// 查询单个商品信息
        /// </summary>
        /// <param name="queryRequest"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaProduct> Query(MiraviaQueryRequest queryRequest)
        {
            //获取可选参数
            queryRequest.channel_seller_id = GetChannelSellerId(queryRequest.channel_seller_id);
            queryRequest.channel = GetChannel(queryRequest.channel);
            var fac = new ApiUtils("arise.product.query", _accountInfo.AccessToken);
            fac.AddApiParameter("channel_seller_id", queryRequest.channel_seller_id.ToString());
            fac.AddApiParameter("product_id", queryRequest.product_id.ToString());
            fac.AddApiParameter("channel", queryRequest.channel);
            // This form uses Get, unlike the paged query and the write calls, which post.
            return fac.Get<MiraviaProduct>();
        }

        /// <summary>
        /// 批量查询商品信息
        /// </summary>
        /// <param name="queryPageRequest"></param>
        /// <returns></returns>
        public MiraviaResponse<MiraviaProductPageInfo> Query(MiraviaQueryPageRequest queryPageRequest)
        {
            //获取可选参数
            queryPageRequest.channel_seller_id = GetChannelSellerId(queryPageRequest.channel_seller_id);
            queryPageRequest.channel = GetChannel(queryPageRequest.channel);

            var fac = new ApiUtils("arise.products.list", _accountInfo.AccessToken);
            // Newtonsoft is named in full because, inside this class, JsonConvert binds to the
            // inherited fastJSON helper; the date format makes DateTime fields serialize as
            // yyyy-MM-dd HH:mm:ss.
            fac.AddApiParameter("request_param", Newtonsoft.Json.JsonConvert.SerializeObject(queryPageRequest, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" }));
            return fac.Post<MiraviaProductPageInfo>();
        }
    }
}
