/*
 * Fills in the image URL of each order item in a batch, preferring the variation's own image and
 * falling back to the product's first image. SetProductImageUrl collects the distinct item ids.
 * GetImageUrls turns each id into image models through the variation lookup and backfills blank
 * ones from GetProductDetails. The models are then joined back onto the items by item id, so each
 * id is looked up once, not once per order line.
 */
using MS.Shopee.Sdk;
using MS.Shopee.Sdk.Response;
using System.Collections.Generic;
using System.Linq;

namespace MS.Shopee.Sdk.ERP
{
    class ProductImageUrlSetter
    {
        /// <summary>
        /// Source of both the variation lookup and the product lookup.
        /// </summary>
        readonly ShopeeOrder _shopeeOrder;

        public ProductImageUrlSetter(ShopeeOrder shopeeOrder)
        {
            _shopeeOrder = shopeeOrder;
        }

        public void SetProductImageUrl(MS.Shopee.Sdk.Response.GetOrderDetailsResponse.Order[] orders)
        {
            // A null or empty batch returns before any lookup is made.
            if (orders == null || orders.Length < 1)
            {
                return;
            }
            var allItem = orders.SelectMany(p => p.items);
            var nullImgItem = allItem.Select(d => d.item_id).Distinct();
            // 查询所有包含商品id(item_id)的图片
            List<SetProductImageUrlModel> setProductImgUrl = GetImageUrls(nullImgItem);
            // Each item meets every model of its item id in list order. An exact variation match
            // always overwrites, and a variation-0 model fills only a still-blank URL. For
            // example, item variation 7 facing models 0 then 7 first takes the 0 URL, which the 7
            // URL then replaces.
            allItem.Join(setProductImgUrl, it => it.item_id, pt => pt.item_id, (it, pt) =>
            {
                if (it.variation_id == pt.variation_id)
                {
                    it.ProductImgUrl = pt.ProductImgUrl;
                }
                else if (string.IsNullOrWhiteSpace(it.ProductImgUrl) && pt.variation_id == 0)
                {
                    it.ProductImgUrl = pt.ProductImgUrl;
                }

                return string.Empty;
            }).ToArray();// ToArray 立即执行
        }

        /// <summary>
        /// Builds one model per variation, or a single URL-less model when the lookup fails or has
        /// no variations, then backfills blank URLs.
        /// </summary>
        List<SetProductImageUrlModel> GetImageUrls(IEnumerable<long> productIds)
        {
            List<SetProductImageUrlModel> setProductImgUrl = new List<SetProductImageUrlModel>();
            foreach (var item in productIds)
            {
                var info = _shopeeOrder.GetVarProductInfo(item);
                if (info != null && info.IsSuccess && info.variations?.Length > 0)
                {
                    foreach (var variation in info.variations)
                    {
                        var setimg = new SetProductImageUrlModel();
                        setimg.item_id = info.item_id;
                        setimg.variation_id = variation.variation_id;
                        // Tier indexes apply only when both arrays have equal length; otherwise
                        // the URL waits for the backfill. With tier_index [1, 0], if tier 0 is the
                        // first tier with images, its images_url[1] is used.
                        if (info.tier_variation?.Length == variation.tier_index?.Length)
                        {
                            for (int ti = 0; ti < info.tier_variation.Length; ++ti)
                            {
                                var images_url = info.tier_variation[ti].images_url;
                                if (images_url?.Length > 0)
                                {
                                    setimg.ProductImgUrl = info.tier_variation[ti].images_url[variation.tier_index[ti]];
                                    break;
                                }
                            }
                        }
                        setProductImgUrl.Add(setimg);
                    }
                    continue;
                }

                // Variation id stays 0, so the join uses this model as the fallback for every
                // variation of the item.
                setProductImgUrl.Add(new SetProductImageUrlModel() { item_id = item });
            }

            // Deferred filter, re-evaluated by Any, by the id projection and by the join.
            var setImgIt = setProductImgUrl.Where(p => string.IsNullOrWhiteSpace(p.ProductImgUrl));
            if (setImgIt.Any())
            {
                var details = GetProductDetails(setImgIt.Select(p => p.item_id).Distinct());
                setImgIt.Join(details, it => it.item_id, pt => pt.item_id, (it, pt) =>
                {
                    if (string.IsNullOrWhiteSpace(it.ProductImgUrl))
                    {
                        it.ProductImgUrl = pt.images?.FirstOrDefault();
                    }

                    return string.Empty;
                }).ToArray();// ToArray 立即执行
            }

            return setProductImgUrl;
        }

        /// <summary>
        /// Failed lookups are dropped, so those ids find no match in the caller's join and keep a
        /// blank URL.
        /// </summary>
        List<MS.Shopee.Sdk.Response.ItemGetResponseDto.ItemDto> GetProductDetails(IEnumerable<long> productIds)
        {
            List<ItemGetResponseDto.ItemDto> products = new List<ItemGetResponseDto.ItemDto>();
            foreach (var item in productIds)
            {
                var product = _shopeeOrder.GetProductInfo(item);
                if (product != null && product.IsSuccess && product.item!=null)
                {
                    products.Add(product.item);
                }
            }

            return products;
        }
    }

    /// <summary>
    /// A class, so the join's assignments change the instances held in the list.
    /// </summary>
    class SetProductImageUrlModel
    {
        public long item_id { get; set; }

        public long variation_id { get; set; }

        public string ProductImgUrl { get; set; }
    }
}
