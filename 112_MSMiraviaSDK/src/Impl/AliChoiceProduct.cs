/*
 * Wraps the Ali Choice online-product endpoints for one seller account: create, edit, price and
 * stock changes, and single and list queries. Each method first resolves channel_seller_id and
 * channel through the base helpers GetChannelSellerId and GetChannel. It writes the results back
 * onto the request, so the caller's request object is changed by the call. Each field is then
 * added as its own parameter, with ids and counts as strings and nested objects and lists as JSON
 * strings, and sent with the account's access token. UpdatePrices uses Get; the other methods use
 * Post.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Interface;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// ALI CHOICE 商品 接口
    /// </summary>
    public class AliChoiceProduct : MiraviaServiceBase, IAliChoiceProduct
    {
        /// <summary>
        /// The account info is passed to the base class, which supplies _accountInfo and the
        /// channel helpers used below.
        /// </summary>
        public AliChoiceProduct(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
        /// <summary>
        ///在线商品创建
        /// </summary>
        public MiraviaResponse<ChoiceProductPostResult> CreateOnlineProduct(ChoiceProductPostRequest request)
        {
            // The request's own value goes to GetChannelSellerId and is replaced by what it
            // returns, so the resolved value, not the original, is what gets sent below.
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            // Same resolution for channel, stored back on the request before it is read into the
            // parameters.
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.post", _accountInfo.AccessToken);
            // Fields travel as separate parameters here, unlike the order methods, which send one
            // JSON blob.
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            // Only the nested product DTO is serialized to JSON; channel_seller_id and channel go
            // alongside it as their own parameters.
            keyValues.AddApiParameter("one_stop_service_product_dto", JSON.ToJSON(request.one_stop_service_product_dto));
            return keyValues.Post<ChoiceProductPostResult>();
        }
        /// <summary>
        /// 在线商品编辑
        /// </summary>
        public MiraviaResponse<ChoiceProductEditResult> UpdateOnlineProduct(ChoiceProductEditRequest request)
        {
            // Edit differs from create only in the method name and the request and result types.
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.edit", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            keyValues.AddApiParameter("one_stop_service_product_dto", JSON.ToJSON(request.one_stop_service_product_dto));
            return keyValues.Post<ChoiceProductEditResult>();
        }
        /// <summary>
        /// 修改在线商品价格
        /// </summary>
        public MiraviaResponse<ChoiceProductPricesEditResult> UpdatePrices(ChoiceProductPricesEditRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.prices.edit", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            // product_id picks the product, and sku_price_model_list carries the per-SKU prices as
            // one JSON string.
            keyValues.AddApiParameter("product_id", request.product_id.ToString());
            keyValues.AddApiParameter("sku_price_model_list", JSON.ToJSON(request.sku_price_model_list));
            keyValues.AddApiParameter("channel", request.channel);
            // This is the only product method that sends with Get; its parameters are built the
            // same way as the others.
            return keyValues.Get<ChoiceProductPricesEditResult>();
        }
        /// <summary>
        /// 在线商品查询
        /// </summary>
        public MiraviaResponse<ChoiceProductQueryResult> QueryProduct(ChoiceProductQueryRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.query", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            // A single product id selects the product to read.
            keyValues.AddApiParameter("product_id", request.product_id.ToString());
            return keyValues.Post<ChoiceProductQueryResult>();
        }
        /// <summary>
        /// 在线商品列表
        /// </summary>
        public MiraviaResponse<ChoiceProductsListResult> QueryProductList(ChoiceProductsListRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.products.list", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            // page_size and current_page are sent as numbers in text form, while
            // search_condition_do carries the filters as JSON.
            keyValues.AddApiParameter("page_size", request.page_size.ToString());
            keyValues.AddApiParameter("search_condition_do", JSON.ToJSON(request.search_condition_do));
            keyValues.AddApiParameter("current_page", request.current_page.ToString());
            return keyValues.Post<ChoiceProductsListResult>();
        }
        /// <summary>
        /// 查询在线商品库存
        /// </summary>
        public MiraviaResponse<ChoiceProductStocksQueryResult> QueryStocks(ChoiceProductStocksQueryRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.stocks.query", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            // Stock is read for one product id at a time.
            keyValues.AddApiParameter("product_id", request.product_id.ToString());
            return keyValues.Post<ChoiceProductStocksQueryResult>();
        }
        /// <summary>
        /// 修改在线商品库存
        /// </summary>
        public MiraviaResponse<ChoiceProductStocksUpdateResult> UpdateStocks(ChoiceProductStocksUpdateRequest request)
        {
            request.channel_seller_id = GetChannelSellerId(request.channel_seller_id);
            request.channel = GetChannel(request.channel);
            ApiUtils keyValues = new ApiUtils("aliexpress.choice.product.stocks.update", _accountInfo.AccessToken);
            keyValues.AddApiParameter("channel_seller_id", request.channel_seller_id.ToString());
            keyValues.AddApiParameter("product_id", request.product_id.ToString());
            keyValues.AddApiParameter("channel", request.channel);
            // The per-SKU stock list for the product goes as one JSON string.
            keyValues.AddApiParameter("product_sku_stock_list", JSON.ToJSON(request.product_sku_stock_list));
            return keyValues.Post<ChoiceProductStocksUpdateResult>();
        }
    }
}
