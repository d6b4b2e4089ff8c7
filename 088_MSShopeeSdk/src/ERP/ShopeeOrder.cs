/*
 * Fetches Shopee order numbers either by an update-time window or by an order status, then loads
 * their details and wraps each order with a shipping type taken from its logistics info.
 * PullOrders and GetOrdersByStatus throw when the response has no orders array; otherwise they
 * pass the order numbers to GetOrdersNos. GetOrdersNos calls GetOrderDetails once for the whole
 * batch, fills item image URLs, and then makes one logistics call per order. The private helpers
 * resolve an image URL for each order item, first from tier-variation images and then from product
 * detail images, all using the shop id held by the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MS.Shopee.Sdk.Request;
using MS.Shopee.Sdk.Response;
using MS.Shopee.Sdk.Response.Logistics;

namespace MS.Shopee.Sdk.ERP
{
    public class ShopeeOrder : ShopeeBase
    {
        public ShopeeOrder(long shopId) : base(shopId)
        {
        }

        /// <summary>
        /// 返回抓取的订单号，然后根据订单号获取详情
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public GetPullOrderModel PullOrders(PullOrdersRequest model)
        {
            // The update-time filter is filled from the update-time fields of the request model.
            object request = new
            {
                update_time_from = Common.GetDateTimeStampUnix(model.UpdateTimeFrom),
                update_time_to = Common.GetDateTimeStampUnix(model.UpdateTimeTo),
                pagination_offset = model.Page,
                pagination_entries_per_page = model.PageIndex
            };
            // A missing orders array counts as an error. An empty array goes on to GetOrdersNos,
            // which returns an empty OrderList without making any detail call.
            PullOrderResponseDto apiResult = Post<PullOrderResponseDto>("/orders/basics", request, true, false);
            if (apiResult.orders == null)
            {
                throw new Exception("返回结果异常");
            }
            else
            {
                return GetOrdersNos(apiResult.orders.Select(p => p.ordersn).ToList());
            }
        }

        /// <summary>
        /// 根据状态获取抓取的订单号，然后根据订单号获取详情
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public GetPullOrderModel GetOrdersByStatus(PullOrdersRequest model)
        {
            // Only the status and paging values are sent; no time window applies here.
            var request = new
            {
                order_status = model.OrderStatus,
                pagination_offset = model.Page,
                pagination_entries_per_page = model.PageIndex
            };
            var apiResult = this.Post<PullOrderResponseDto>("/orders/get", request, true, false);
            if (apiResult.orders == null)
            {
                throw new Exception("返回结果异常");
            }
            else
            {
                return GetOrdersNos(apiResult.orders.Select(p => p.ordersn).ToList());
            }
        }

        /// <summary>
        /// 根据订单号获取订单信息
        /// </summary>
        /// <param name="ordernos"></param>
        /// <returns></returns>
        public GetPullOrderModel GetOrdersNos(List<string> ordernos)
        {
            // Null or empty input returns an empty list and makes no network calls at all.
            if (ordernos == null || ordernos.Count < 1)
            {
                return new GetPullOrderModel
                {
                    OrderList = new List<OrderInfoResponse>()
                };
            }
            var shopeeLogistics = new ShopeeLogistics(_shopId);
            var list = new List<OrderInfoResponse>();
            var detail = GetOrderDetails(ordernos);
            // Images are filled before the loop, so each wrapped order already carries its
            // ProductImgUrl.
            new ProductImageUrlSetter(this).SetProductImageUrl(detail.orders);
            foreach (var item in detail.orders)
            {
                var res = new OrderInfoResponse();
                // Each order costs one extra logistics request. A null result or a null
                // info_needed leaves OnlineOrderType unset.
                var logisticsMethod = shopeeLogistics.GetLogisticInfo(item.ordersn)?.info_needed;
                if (logisticsMethod != null)
                {
                    // The checks run in a fixed order, so dropoff wins when several methods are
                    // present. When none is present the type stays unset.
                    if (logisticsMethod.dropoff != null)
                    {
                        res.OnlineOrderType = "Dropoff";
                    }
                    else if (logisticsMethod.pickup != null)
                    {
                        res.OnlineOrderType = "Pickup";
                    }
                    else if (logisticsMethod.non_integrated != null)
                    {
                        res.OnlineOrderType = "NoniIntegrated";
                    }
                }
                res.ordersDetails = new GetOrderDetailsResponse();
                // Each result wraps a details response that holds just this one order.
                res.ordersDetails.orders = new[] { item };
                list.Add(res);
            }
            return new GetPullOrderModel
            {
                OrderList = list
            };
        }

        /// <summary>
        /// Tries tier-variation images first. An exception whose message contains "no permission to
        /// current api" switches to the item-based path. Any other exception, including one with a
        /// null Message, is rethrown.
        /// </summary>
        private void SetProductImageUrl(GetOrderDetailsResponse.Order[] orders)
        {
            try
            {
                SetProductImageUrlByTiervar(orders);
            }
            catch (Exception ex)
            {
                if (ex.Message?.IndexOf("no permission to current api") > -1)
                {
                    SetProductImageUrlByItem(orders);
                    return;
                }
                throw;
            }
        }

        private void SetProductImageUrlByTiervar(GetOrderDetailsResponse.Order[] orders)
        {
            // The ids are made distinct, so an item that appears in several orders is fetched only
            // once.
            var appendItemIds = orders.SelectMany(p => p.items.Select(d => d.item_id)).Distinct();
            var productDetails = new List<ItemTierVarGetResponseDto>();
            // This sequence is lazy and is only enumerated when an error message needs the item's
            // SKU.
            var items = orders.SelectMany(p => p.items);
            foreach (var item in appendItemIds)
            {
                try
                {
                    var varProduct = GetVarProductInfo(item);
                    if (varProduct != null)
                    {
                        productDetails.Add(varProduct);
                    }
                }
                catch (Exception ex)
                {
                    // For a two-tier variation error the message gets " [item_id,sku]" appended.
                    // For example, item 123 with a blank item_sku and variation_sku "V1" adds "
                    // [123,V1]". The SKU falls back to variation_sku when item_sku is blank.
                    if (ex.Message?.IndexOf("has 2-tier variations") > -1)
                    {
                        var it = items.FirstOrDefault(p => p.item_id == item);
                        if (it != null)
                        {
                            throw new Exception(ex.Message + string.Format(" [{0},{1}]", it.item_id, !string.IsNullOrWhiteSpace(it.item_sku) ? it.item_sku : it.variation_sku));
                        }
                    }
                    throw;
                }
            }
            var productDetailIds = new List<long>();
            foreach (var order in orders)
            {
                // Join is used only for its side effects on each item. ToArray forces it to run;
                // without it the lazy join would never execute.
                var joineds = order.items.Join(productDetails, it => it.item_id, pt => pt.item_id, (it, pt) =>
                {
                    var variation = pt.variations?.FirstOrDefault(p => p.variation_id == it.variation_id);
                    if (variation != null)
                    {
                        // The image is taken only when the product's tier count equals the
                        // variation's tier_index length. The first tier that has images wins,
                        // indexed by that tier's index. For example, tier_index [1,0] with tier 0
                        // images [a,b] gives b.
                        if (pt.tier_variation?.Length == variation.tier_index?.Length)
                        {
                            for (var i = 0; i < pt.tier_variation.Length; i++)
                            {
                                if (pt.tier_variation[i].images_url != null && pt.tier_variation[i].images_url.Length > 0)
                                {
                                    it.ProductImgUrl = pt.tier_variation[i].images_url[variation.tier_index[i]];
                                    break;
                                }
                            }
                        }
                    }
                    // Items still without a URL are queued for a product-detail lookup. Duplicates
                    // are removed later. An item with no matching tier-var result never enters the
                    // join, so it is not queued.
                    if (string.IsNullOrWhiteSpace(it.ProductImgUrl))
                    {
                        productDetailIds.Add(it.item_id);
                    }
                    return string.Empty;
                }).ToArray();
            }
            if (productDetailIds.Any())
            {
                var itemProductDetails = GetProductDetails(productDetailIds.Distinct().ToList());
                foreach (var order in orders)
                {
                    // This pass fills only blank URLs, using the first image, or null when
                    // ImageUrls is null.
                    var joineds = order.items.Join(itemProductDetails, it => it.item_id, pt => pt.ProductId, (it, pt) =>
                    {
                        if (string.IsNullOrWhiteSpace(it.ProductImgUrl))
                        {
                            it.ProductImgUrl = pt.ImageUrls?.FirstOrDefault();
                        }
                        return string.Empty;
                    }).ToArray();
                }
            }
        }

        private void SetProductImageUrlByItem(GetOrderDetailsResponse.Order[] orders)
        {
            var appendItemIds = orders.SelectMany(p => p.items.Select(d => d.item_id)).Distinct();
            // Makes one detail request per distinct item id.
            var productDetails = GetProductDetails(appendItemIds);
            foreach (var order in orders)
            {
                var joineds = order.items.Join(productDetails, it => it.item_id, pt => pt.ProductId, (it, pt) =>
                {
                    // URLs that are already set are kept.
                    if (string.IsNullOrWhiteSpace(it.ProductImgUrl))
                    {
                        it.ProductImgUrl = pt.ImageUrls?.FirstOrDefault();
                    }
                    return string.Empty;
                }).ToArray();
            }
        }

        private List<ProductDetail> GetProductDetails(IEnumerable<long> productIds)
        {
            var ShopeeTools = new ShopeeTools(_shopId);
            var itemProductDetails = new List<ProductDetail>();
            foreach (var item in productIds)
            {
                // Makes one request per id. A null result or missing ProductInfo is skipped, so
                // that item simply finds no join match and keeps its current URL.
                var resultApi = ShopeeTools.GetProductDetailInfo(item);
                if (resultApi != null && resultApi.ProductInfo != null)
                {
                    itemProductDetails.Add(resultApi.ProductInfo);
                }
            }
            return itemProductDetails;
        }

        /// <summary>
        /// 根据OrderSn列表批量获取订单详情
        /// </summary>
        /// <param name="ordersnList">订单列表</param>
        /// <returns></returns>
        public GetOrderDetailsResponse GetOrderDetails(List<string> ordersnList)
        {
            // Duplicate order numbers are dropped before sending, and a null list is sent as null.
            var request = new
            {
                ordersn_list = ordersnList != null ? ordersnList.Distinct().ToList() : null
            };
            var result = Post<GetOrderDetailsResponse>("/orders/detail", request, true, true);
            // Callers receive the response only after VerifyErrors has run on it.
            result.VerifyErrors();
            return result;
        }

        /// <summary>
        /// 获取多属性值的商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ItemTierVarGetResponseDto GetVarProductInfo(Int64 productId)
        {
            object request = new
            {
                item_id = productId
            };
            return PostRequest<ItemTierVarGetResponseDto>("/item/tier_var/get", request, true);
        }

        public ItemGetResponseDto GetProductInfo(Int64 productId)
        {
            object request = new
            {
                item_id = productId
            };
            return PostRequest<ItemGetResponseDto>("/item/get", request, true);
        }
    }
}
