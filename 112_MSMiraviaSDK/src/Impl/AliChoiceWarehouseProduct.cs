/*
 * Wraps six remote operations on fully managed warehouse products: create, page query, detail
 * query, bind, unbind and update. Each method builds an ApiUtils call with the account's access
 * token. It serialises the request DTO with FastJSON into one string parameter and returns the
 * typed MiraviaResponse. The four query and binding calls first overwrite the request's seller-id
 * and channel fields with the base class's GetChannelSellerId and GetChannel results, which
 * changes the caller's object in place. Create and Update send the request as given. Every call
 * uses Post except QueryDetail, which uses Get.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
using MS.Miravia.SDK.Interface;

using MS.Miravia.SDK.Dtos.Request.WarehouseProduct;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 全托管发品相关接口
    /// </summary>
    public class AliChoiceWarehouseProduct : MiraviaServiceBase, IAliChoiceWarehouseProduct
    {

        /// <summary>
        /// Hands the account to the base class; every method below reads its access token through
        /// _accountInfo.
        /// </summary>
        public AliChoiceWarehouseProduct(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
        /// <summary>
        /// 创建商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemCreateResponse> Create(ScItemCreateRequest request)
        {

            ApiUtils api = new ApiUtils("aliexpress.ascp.scitem.create", _accountInfo.AccessToken);
            // The whole request travels as one JSON string under a single parameter name, so the
            // DTO's property names become the keys the server reads.
            api.AddApiParameter("scitem_create_request", JSON.ToJSON(request));
            return api.Post<ScItemCreateResponse>();
        }
        /// <summary>
        /// 查询商品列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemQueryResponse> PageQuery(ScItemQueryRequest request)
        {
            // This rewrite must come before serialisation below, or the JSON would carry the
            // caller's raw values; this query uses channel_user_id where the other calls use
            // channel_seller_id.
            request.channel_user_id = GetChannelSellerId(request.channel_user_id);
            request.channel = GetChannel(request.channel);
            ApiUtils api = new ApiUtils("aliexpress.ascp.item.query", _accountInfo.AccessToken);
            api.AddApiParameter("sc_item_query", JSON.ToJSON(request));
            return api.Post<ScItemQueryResponse>();
        }
        /// <summary>
        /// 查询商品详情列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemDetailResponse> QueryDetail(ScItemDetailRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);

            ApiUtils api = new ApiUtils("aliexpress.ascp.item.detail", _accountInfo.AccessToken);
            // This is the only lookup in the class sent through Get; the whole JSON request goes
            // under the name param0.
            api.AddApiParameter("param0", JSON.ToJSON(request));
            return api.Get<ScItemDetailResponse>();
        }
        /// <summary>
        /// 绑定库存单元
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemBindResponse> Bind(ScItemBindRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);

            ApiUtils api = new ApiUtils("aliexpress.ascp.item.bind", _accountInfo.AccessToken);
            // Bind and UnBind take the same request and response types; only the remote method
            // name differs.
            api.AddApiParameter("param0", JSON.ToJSON(request));
            return api.Post<ScItemBindResponse>();
        }
        /// <summary>
        /// 解除库存绑定
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemBindResponse> UnBind(ScItemBindRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);

            ApiUtils api = new ApiUtils("aliexpress.ascp.item.unBind", _accountInfo.AccessToken);
            api.AddApiParameter("param0", JSON.ToJSON(request));
            return api.Post<ScItemBindResponse>();
        }
        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<ScItemUpdateResponse> Update(ScItemUpdateRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.ascp.scitem.update", _accountInfo.AccessToken);
            // Like Create, no seller or channel rewrite happens here, so the request must already
            // hold the values the server expects.
            api.AddApiParameter("scitem_update_request", JSON.ToJSON(request));
            return api.Post<ScItemUpdateResponse>();
        }
    }
}
