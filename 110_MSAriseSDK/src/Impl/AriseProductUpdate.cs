/*
 * Changes existing products: status, SKU prices, SKU stock and full product data. Each method
 * starts a new ApiUtils with its endpoint and the shared access token, adds channel_seller_id and
 * channel as text, serializes the list or product payload with JsonConvert and calls Post.
 * SetOnline is the only method that picks its endpoint at run time, from an enum argument.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;

namespace MS.Arise.SDK.Impl
{
    public class AriseProductUpdate : AriseServiceBase, IAriseProductUpdate
    {
        public AriseProductUpdate(AriseAccountInfo ariseAuthInfo)
            : base(ariseAuthInfo)
        { }
        /// <summary>
        /// 上架商品 arise.product.online
        /// </summary>
        public AriseResponse<AriseSetStatusResult> SetOnline(AriseSetStatusRequest request, AriseSetStatusEnum setStatusEnum)
        {
            // Online is the default endpoint and only AriseSetStatusEnum.Offline switches it, so
            // any other value, including one cast from an undefined number, puts products online.
            string apiName = "arise.product.online";

            if (setStatusEnum == AriseSetStatusEnum.Offline)
            {
                apiName = "arise.product.offline";
            }

            ApiUtils api = new ApiUtils(apiName, _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            // product_ids is serialized to JSON as a whole, so several products change status in
            // one call.
            api.AddApiParameter("product_ids", JsonConvert(request.product_ids));
            api.AddApiParameter("channel", request.channel);

            return api.Post<AriseSetStatusResult>();
        }
        /// <summary>
        /// 修改商品价格：arise.product.price.update
        /// </summary>
        public AriseResponse<AriseProductIdInfo> SetPrice(AriseSetPriceRequest request)
        {
            ApiUtils api = new ApiUtils("arise.product.price.update", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("product_id", request.product_id.ToString());
            api.AddApiParameter("channel", request.channel);
            // Prices for all the listed SKUs go in one JSON string alongside a single product_id.
            api.AddApiParameter("sku_price_model_list", JsonConvert(request.sku_price_model_list));

            return api.Post<AriseProductIdInfo>();
        }
        /// <summary>
        /// 更新商品库存 arise.product.stock.update
        /// </summary>
        public AriseResponse<AriseProductIdInfo> SetStock(AriseSetStockRequest request)
        {
            ApiUtils api = new ApiUtils("arise.product.stock.update", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("product_id", request.product_id.ToString());
            api.AddApiParameter("channel", request.channel);
            // The parameter name is sku_stock_model_list while the value comes from
            // AriseSkuStockListModel; renaming either side changes what the server receives.
            api.AddApiParameter("sku_stock_model_list", JsonConvert(request.AriseSkuStockListModel));

            return api.Post<AriseProductIdInfo>();
        }
        /// <summary>
        /// 更新商品信息：arise.product.update
        /// </summary>
        public AriseResponse<AriseProductIdInfo> Update(AriseUpdateRequest request)
        {
            ApiUtils api = new ApiUtils("arise.product.update", _ariseAuthInfo.AccessToken);
            api.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            api.AddApiParameter("channel", request.channel);
            api.AddApiParameter("product", JsonConvert(request.product));

            return api.Post<AriseProductIdInfo>();
        }
    }
}
