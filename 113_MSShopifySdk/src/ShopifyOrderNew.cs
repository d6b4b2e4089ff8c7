/*
 * Reads and creates Shopify orders through the REST helpers inherited from ShopifySuper, then
 * fills in each returned line item's productImageurl. Successful list, single-order and next-page
 * calls all pass their orders to SetproductImageurl, which gathers distinct product ids, fetches
 * each product's images one request at a time, and picks a variant-specific image or else the
 * product's first image. Paging takes two steps: call GetOrderList with a request model, then pass
 * the returned OrderUrl to the string overload while IsNext is set. Count and product-image
 * lookups return the parsed response with no further processing.
 */
using MS.Shopify.Sdk.New;
using MS.Shopify.Sdk.Request;
using MS.Shopify.Sdk.Response;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MS.Shopify.Sdk
{
    /// <summary>
    /// 订单
    /// </summary>
    public class ShopifyOrderNew : ShopifySuper
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="storeDomain"></param>
        /// <param name="accessToken"></param>
        public ShopifyOrderNew(string storeDomain, string accessToken = null) : base(storeDomain, accessToken) { }


        #region 读取订单列表
        /// <summary>
        /// 获取订单列表
        /// https://shopify.dev/api/admin-rest/2022-07/resources/order#resource_object
        /// STATUS
        /// open ： Returns orders that are open.
        /// closed： Returns orders that are closed.
        /// cancelled：Returns orders that are canceled.
        /// any（default）：Returns orders of any status.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PullOrderResponseDto GetOrderList(PullOrderRequestModel data)
        {
            #region 检测参数

            // A null model throws before any request is made; a model whose properties are all
            // null is accepted and produces a query with no parameters.
            if (data == null) throw new Exception("请求数据异常，不能为空");

            #endregion

            // Model properties become query parameters, e.g. status "open" gives
            // orders.json?status=open; ShopAccount is never sent.
            var url = $"{_storeApiUrl }orders.json?{ShopifySuper.QueryParameterFormatting(data)}";

            var res = Get<PullOrderResponseDto>(url);

            if (res.IsSuccess)
            {
                // This runs only on success, so failed responses keep their error state; it adds
                // one extra request per distinct product in the page.
                SetproductImageurl(res.orders);
            }

            return res;
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="orderUrl">获取分页的网址</param>
        /// <returns></returns>
        public PullOrderResponseDto GetOrderList(string orderUrl)
        {
            #region 检测参数

            if (string.IsNullOrWhiteSpace(orderUrl)) throw new Exception("请求数据异常，不能为空");

            #endregion

            // orderUrl is requested as-is, so it must be a full URL such as the OrderUrl from a
            // previous page; this page's own OrderUrl and IsNext then point to the page after it.
            var res = Get<PullOrderResponseDto>(orderUrl);

            if (res.IsSuccess)
            {
                SetproductImageurl(res.orders);
            }

            return res;
        }

        #endregion

        #region 获取订单计数

        /// <summary>
        /// 获取订单计数
        /// </summary>
        /// <param name="data"></param>
        public OrderCountResponseModel GetCount(PullOrderRequestModel data)
        {
            #region 检测参数

            if (data == null) throw new Exception("请求数据异常，不能为空");

            #endregion

            var url = $"{_storeApiUrl }orders/count.json?{ShopifySuper.QueryParameterFormatting(data)}";

            // The query is built the same way as in the list call, so the count is filtered by the
            // same parameters.
            return Get<OrderCountResponseModel>(url);
        }

        #endregion


        #region 订单详情
        public OrderResponseModel GetOrder(long orderId)
        {

            var url = string.Format("{0}orders/{1}.json", _storeApiUrl, orderId);

            var res = Get<OrderResponseModel>(url);

            if (res.IsSuccess)
            {
                // The single order goes through the same image filling as a list, as a one-element
                // array.
                SetproductImageurl(res.order);
            }

            return res;
        }

        #endregion

        /// <summary>
        /// 获取产品图片列表
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public ProductsListResponse GetProductImageList(params long[] ids)
        {
            #region 检测参数

            // Null and empty arrays both throw, so the URL always carries at least one id.
            if (ids == null) throw new Exception("请求数据异常，不能为空");

            if (ids.Length < 1) throw new Exception("集合不能为空");

            #endregion

            // Ids are joined with commas and only the id and image fields are requested, e.g. ids
            // 1 and 2 give products.json?ids=1,2&fields=id,image.
            var url = $"{_storeApiUrl }products.json?ids={string.Join(",", ids)}";
            url += "&fields=id,image";
            return Get<ProductsListResponse>(url);
        }


        private void SetproductImageurl(params PullOrderResponseDto.Order[] orders)
        {
            // Forwards to SetproductImageurl_New unchanged; every caller in this class goes
            // through this name.
            SetproductImageurl_New(orders);
        }

        private void SetproductImageurl_New(params PullOrderResponseDto.Order[] orders)
        {
            // Null or empty input returns at once, e.g. a page with no orders.
            if (orders == null || orders.Length < 1) return;

            // Distinct ids mean a product that appears in several orders or lines is fetched only
            // once; line items with no product_id are skipped here and later find no images.
            var productIds = orders.SelectMany(p => p.line_items).Where(p => p.product_id.HasValue).Select(p => p.product_id.Value).Distinct().ToList();

            var productImage = new ShopifyProductsImage(_storeDomain, _accessToken);

            //获取图片
            List<MS.Shopify.Sdk.New.Res.Products.ProductImageRes.ProductImage> images = new List<New.Res.Products.ProductImageRes.ProductImage>();
            foreach (var productId in productIds)
            {
                // One request per product; a failed request is skipped without error, so those
                // lines keep their current productImageurl.
                var url = productImage.GetProductsImage(productId, null);
                if (url.IsSuccess)
                {
                    images.AddRange(url.images);
                }
            }

            // If no product returned any images, every line item is left untouched.
            if (images.Count < 1) return;

            //设置图片url
            foreach (var order in orders)
            {
                if (order == null || order.line_items == null || order.line_items.Length < 1) continue;

                foreach (var line in order.line_items)
                {

                    var imageList = images.FindAll(p => p.product_id == line.product_id);
                    //先按照变体匹配
                    if (imageList.Count == 0) continue;

                    // An image whose variant_ids contains the line's variant wins. For example,
                    // for variant 9 with images A (variants 7) and B (variants 9), B is chosen;
                    // for variant 8 the code falls back to A, the product's first image.
                    var image = imageList.FirstOrDefault(p => line.variant_id.HasValue && p.variant_ids != null && p.variant_ids.Contains(line.variant_id.Value));
                    if (image == null)
                    {
                        //商品图片
                        image = imageList.FirstOrDefault();
                    }

                    line.productImageurl = image.src;

                }
            }

        }

        #region 创建订单
        public object CreateOrder(object order)
        {
            var url = _storeApiUrl + "orders.json";
            // The payload is wrapped in an order property before posting, and the reply is
            // deserialized into object, which Json.NET returns as a JObject for a JSON object.
            return Post<object>(url, new { order = order });
        }
        #endregion
    }
}
