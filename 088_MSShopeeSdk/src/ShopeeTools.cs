/*
 * Wraps a seller-side REST API so that each endpoint is one method. Each method builds a JSON
 * body, posts it to a path under _apiUrl through Http.DownloadPost, and passes the response text
 * to a matching mapping class, or to JsonConvert, to get a typed result. Every body carries
 * partner_id, shopid and a timestamp taken from DateTime.Now at call time. Simple bodies come from
 * anonymous objects serialized by Newtonsoft, whose property names become the wire keys. Complex
 * bodies are concatenated by hand: nested lists are serialized with PascalCase names and then
 * renamed through chained string Replace calls. This class adds no fields, and no method depends
 * on another having been called first; ShopAuthorize and ShopAuthorizeReturn only build a URL and
 * send nothing.
 */
using MS.Shopee.Sdk.Repose.Add;
using MS.Shopee.Sdk.Repose.Delete;
using MS.Shopee.Sdk.Repose.Edit;
using MS.Shopee.Sdk.Repose.Get;
using MS.Shopee.Sdk.Repose.Logistics;
using MS.Shopee.Sdk.Repose.Release;
using MS.Shopee.Sdk.Repose.Update;
using MS.Shopee.Sdk.Repose.UploadImgs;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// One instance serves one shop. The id given to the constructor is sent as shopid in every
    /// request body, while the partner id, key and URLs are read from the base type.
    /// </summary>
    public class ShopeeTools : ShopeeToolBase
    {
        /// <summary>
        /// The shop id is handed straight to the base constructor, and every method below reads it
        /// back as _shopId.
        /// </summary>
        public ShopeeTools(long shopId)
            : base(shopId)
        {

        }

        /// <summary>
        /// 商家请求授权(Http get方式2.0)
        /// @status 200-http get授权url
        /// </summary>
        /// <returns></returns>
        public string ShopAuthorize()
        {
            // Any failure is rethrown as a plain Exception carrying only the message, so callers
            // can catch only Exception here, not a more specific type.
            try
            {
                // The hash is collected as lowercase hex. "x2" pads each byte to two digits, so
                // byte 0x0A becomes "0a" and the 32-byte SHA-256 digest always gives a
                // 64-character token.
                StringBuilder str = new StringBuilder();
                using (SHA256Managed sha256 = new SHA256Managed())
                {
                    // The token is the SHA-256 of the UTF-8 bytes of the key followed directly by
                    // the redirect URL, with no separator. Changing either value, or swapping
                    // their order, changes the token.
                    byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(_key + _redirectUrl));
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        str.Append(bytes[i].ToString("x2"));
                    }
                }
                // The redirect URL is written into the query string exactly as it was hashed, so
                // the token in the URL matches the redirect value sent next to it.
                return string.Format("{0}/shop/auth_partner?id={1}&token={2}&redirect={3}", _apiUrl, _partnerId, str.ToString(), _redirectUrl);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// 商家请求授权(Http Return方式2.0)
        /// @status 200-http get授权url
        /// </summary>
        /// <returns></returns>
        public string ShopAuthorizeReturn()
        {
            // Builds the same authorization URL as ShopAuthorize from the same key, redirect URL
            // and partner id; the method bodies are identical.
            try
            {
                StringBuilder str = new StringBuilder();
                using (SHA256Managed sha256 = new SHA256Managed())
                {
                    // Same token rule: SHA-256 over the key plus the redirect URL, hex-encoded at
                    // two characters per byte.
                    byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(_key + _redirectUrl));
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        str.Append(bytes[i].ToString("x2"));
                    }
                }
                return string.Format("{0}/shop/auth_partner?id={1}&token={2}&redirect={3}", _apiUrl, _partnerId, str.ToString(), _redirectUrl);
            }
            catch (Exception ex)
            {
                // The caught exception's type and stack trace are replaced by a new Exception with
                // the same message.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// 获取店铺基本属性
        /// http://open.test.shopee.com.my/documents/shop%20api?version=1#view-shop-information-get-shop-info-1
        /// </summary>
        /// <returns></returns>
        public GetShopInfoResponse GetShopInfo()
        {
            // This body holds only the three common fields. Newtonsoft writes them in declaration
            // order, for example {"partner_id":1,"shopid":2,"timestamp":t}.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now)
            };
            // The response text is not checked here; GetShopInfoMapping.ShopInfoMapping alone
            // turns it into the typed result.
            return GetShopInfoMapping.ShopInfoMapping(Http.DownloadPost(_apiUrl + "/shop/get", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        ///  获取商品详细信息
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public GetProductDetailInfoResponse GetProductDetailInfo(long productId)
        {
            // item_id carries the product id. The anonymous property names are the literal JSON
            // keys, so renaming one changes the request the server receives.
            var info = new
            {
                item_id = productId,
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now)
            };
            return GetProductDetailInfoMapping.DetailMapping(Http.DownloadPost(_apiUrl + "/item/get", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public GetProductListInfoResponse GetProductListInfo(GetProductListInfoRequest info)
        {
            // The JSON is built by hand, and Page is sent unchanged as pagination_offset. With
            // Page 0 and PageSize 100 the text starts
            // {"pagination_offset":0,"pagination_entries_per_page":100, and it stays open so
            // optional fields can follow.
            var str = @"{""pagination_offset"":" + info.Page + @",""pagination_entries_per_page"":" + info.PageSize + @",""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            // The update-time window is added only when both bounds have values. If only one bound
            // is set, neither key is sent.
            if (info.UpdateTimeStart.HasValue && info.UpdateTimeEnd.HasValue)
            {
                // A separating comma is needed because the timestamp fragment above ends without
                // one.
                str += @",";
                str += @"""update_time_from"":" + Common.GetDateTimeStampUnix(info.UpdateTimeStart);
                str += @",""update_time_to"":" + Common.GetDateTimeStampUnix(info.UpdateTimeEnd);
            }
            // The closing brace must come after every optional field, or the text is not valid
            // JSON.
            str += @"}";
            // The raw response goes to GetProductListInfoMapping.ListMapping, which produces the
            // typed list result.
            return GetProductListInfoMapping.ListMapping(Http.DownloadPost(_apiUrl + "/items/get", str));
        }

        /// <summary>
        /// 发布新商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ReleaseProdocutResponse ReleaseProduct(ReleaseProdocutRequest info)
        {
            // The body starts with the three common fields and grows fragment by fragment. Each
            // fragment begins with a comma because the text never ends with one.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            // Title and Detail go through JsonConvert.SerializeObject, so they come out quoted and
            // escaped as JSON strings. CategoryId, Price and Stock are appended in their plain
            // string form without quotes.
            str += @",""category_id"":" + info.CategoryId + @",""name"":" + JsonConvert.SerializeObject(info.Title) + @",""description"":" + JsonConvert.SerializeObject(info.Detail) + @",""price"":" + info.Price + @",""stock"":" + info.Stock;
            // item_sku is sent only for a non-blank Sku, and its quotes are added by hand instead
            // of by serialization.
            if (!String.IsNullOrWhiteSpace(info.Sku))
            {
                str += @",""item_sku"":""" + info.Sku + @"""";
            }
            str += @",""weight"":" + info.Weight;
            // Each package dimension is sent only when it is positive. Zero or a negative value
            // leaves that key out instead of sending 0.
            if (info.PackageLength > 0)
            {
                str += @",""package_length"":" + info.PackageLength;
            }
            if (info.PackageWidth > 0)
            {
                str += @",""package_width"":" + info.PackageWidth;
            }
            if (info.PackageHeight > 0)
            {
                str += @",""package_height"":" + info.PackageHeight;
            }
            //预售商品
            if (info.IsPreorder)
            {
                // days_to_ship is added only for pre-order items, while is_pre_order is sent in
                // both cases.
                str += @",""days_to_ship"":" + info.ShipToDays;
            }

            // bool.ToString() gives "True" or "False", which are not JSON literals; ToLower turns
            // them into true and false.
            str += @",""is_pre_order"":" + info.IsPreorder.ToString().ToLower();
            //关联的SizeChart图片ID
            if (!String.IsNullOrWhiteSpace(info.SizeChart))
            {
                // The size chart id is quoted by hand and left out when blank.
                str += @",""size_chart"":""" + info.SizeChart + @"""";
            }
            //商品状况:new=全新;used=使用过
            str += @",""condition"":""" + info.ProductType + @"""";
            // Each optional list section is skipped completely when null or empty, so no empty
            // arrays are sent for variations, attributes, logistics, images or wholesales.
            if (info.VariationInfos != null && info.VariationInfos.Any())
            {
                // Variations are serialized with their C# property names and then renamed by text
                // replacement. The last two Replace calls remove a variation_sku key whose value
                // is null or an empty string, but only when a comma precedes it. For example,
                // {"Name":"Red","Price":9.9,"Sku":null} becomes {"name":"Red","price":9.9}.
                str += @",""variations"":" + JsonConvert.SerializeObject(info.VariationInfos).Replace(@"Name", @"name").Replace(@"Stock", @"stock").Replace(@"Price", @"price").Replace(@"Sku", @"variation_sku").Replace(@",""variation_sku"":null", "").Replace(@",""variation_sku"":""""", "");
            }
            if (info.AttributeInfos != null && info.AttributeInfos.Any())
            {
                // Attribute keys are renamed after serialization, so
                // {"AttrId":7,"AttrValue":"Cotton"} is sent as
                // {"attributes_id":7,"value":"Cotton"}.
                str += @",""attributes"":" + JsonConvert.SerializeObject(info.AttributeInfos).Replace(@"AttrId", @"attributes_id").Replace(@"AttrValue", @"value");
            }
            if (info.LogisticsInfos != null && info.LogisticsInfos.Any())
            {
                // Logistics entries are renamed key by key after serialization, so
                // {"LogisticsId":3,"IsEnabled":true,"IsFree":false} is sent as
                // {"logistic_id":3,"enabled":true,"is_free":false}.
                str += @",""logistics"":" + JsonConvert.SerializeObject(info.LogisticsInfos).Replace(@"LogisticsId", @"logistic_id").Replace(@"IsEnabled", @"enabled").Replace(@"ShippingFee", @"shipping_fee").Replace(@"SizeId", @"size_id").Replace(@"IsFree", @"is_free");
            }
            if (info.ImageUrls != null && info.ImageUrls.Any())
            {
                // The images array is written by hand, with each URL wrapped as an object with a
                // url key. Two URLs a and b give "images":[{"url":"a"},{"url":"b"}].
                str += @",""images"":[";
                var imageUrlStr = new List<string>();
                foreach (var img in info.ImageUrls)
                {
                    imageUrlStr.Add(@"{""url"":""" + img + @"""}");
                }
                // string.Join puts commas only between entries, so no comma sits before the
                // closing bracket.
                str += string.Join(",", imageUrlStr) + "]";
            }
            if (info.WholesaleInfos != null && info.WholesaleInfos.Any())
            {
                // Wholesale tiers are renamed so that {"Min":2,"Max":5,"Price":8.5} is sent as
                // {"min":2,"max":5,"unit_price":8.5}.
                str += @",""wholesales"":" + JsonConvert.SerializeObject(info.WholesaleInfos).Replace(@"Min", @"min").Replace(@"Max", @"max").Replace(@"Price", @"unit_price");
            }
            str += @"}";
            // The finished text is posted to the add endpoint, and
            // ReleaseProdocutMapping.ReleaseMapping builds the typed result.
            return ReleaseProdocutMapping.ReleaseMapping(Http.DownloadPost(_apiUrl + "/item/add", str));
        }

        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public EditProdocutResponse EditProduct(EditProdocutRequest info)
        {
            // item_id follows the common fields and selects the product to change. Unlike
            // ReleaseProduct, this body carries no price or stock.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now) + @",""item_id"":" + info.ProductId;
            str += @",""category_id"":" + info.CategoryId + @",""name"":" + JsonConvert.SerializeObject(info.Title) + @",""description"":" + JsonConvert.SerializeObject(info.Detail);
            // Same rule as for release: item_sku only for a non-blank Sku, quoted by hand.
            if (!String.IsNullOrWhiteSpace(info.Sku))
            {
                str += @",""item_sku"":""" + info.Sku + @"""";
            }
            str += @",""weight"":" + info.Weight;
            // Package dimensions follow the same positive-only rule as ReleaseProduct.
            if (info.PackageLength > 0)
            {
                str += @",""package_length"":" + info.PackageLength;
            }
            if (info.PackageWidth > 0)
            {
                str += @",""package_width"":" + info.PackageWidth;
            }
            if (info.PackageHeight > 0)
            {
                str += @",""package_height"":" + info.PackageHeight;
            }
            // Unlike ReleaseProduct, days_to_ship is always sent here, whether or not the item is
            // a pre-order.
            str += @",""days_to_ship"":" + info.ShipToDays;
            // Lowercased so the boolean becomes the JSON literal true or false.
            str += @",""is_pre_order"":" + info.IsPreOrder.ToString().ToLower();
            //关联的SizeChart图片ID
            if (!String.IsNullOrWhiteSpace(info.SizeChart))
            {
                str += @",""size_chart"":""" + info.SizeChart + @"""";
            }
            //商品状况:new=全新;used=使用过
            str += @",""condition"":""" + info.ProductType + @"""";
            // Skipped when null or empty; the variation section then does not appear in the body.
            if (info.VariationInfos != null && info.VariationInfos.Any())
            {
                // Edit variations rename Name, VariationId and VariationSku, and no Stock or Price
                // renaming is applied. variation_id keys for null or empty skus are not affected;
                // only variation_sku keys with such values are removed, and only when a comma
                // precedes them.
                str += @",""variations"":" + JsonConvert.SerializeObject(info.VariationInfos).
                    Replace(@"Name", @"name").
                    Replace(@"VariationId", @"variation_id").
                    Replace(@"VariationSku", @"variation_sku").
                    Replace(@",""variation_sku"":null", "").
                    Replace(@",""variation_sku"":""""", "");
            }
            if (info.AttributeInfos != null && info.AttributeInfos.Any())
            {
                // Same attribute renaming as in ReleaseProduct: AttrId becomes attributes_id and
                // AttrValue becomes value.
                str += @",""attributes"":" + JsonConvert.SerializeObject(info.AttributeInfos).Replace(@"AttrId", @"attributes_id").Replace(@"AttrValue", @"value");
            }
            if (info.LogisticsInfos != null && info.LogisticsInfos.Any())
            {
                // Same logistics renaming as in ReleaseProduct, one Replace per key.
                str += @",""logistics"":" + JsonConvert.SerializeObject(info.LogisticsInfos).
                    Replace(@"LogisticsId", @"logistic_id").
                    Replace(@"IsEnabled", @"enabled").
                    Replace(@"ShippingFee", @"shipping_fee").
                    Replace(@"SizeId", @"size_id").
                    Replace(@"IsFree", @"is_free");
            }
            if (info.WholesaleInfos != null && info.WholesaleInfos.Any())
            {
                // Same wholesale renaming as in ReleaseProduct, ending with unit_price.
                str += @",""wholesales"":" + JsonConvert.SerializeObject(info.WholesaleInfos).Replace(@"Min", @"min").Replace(@"Max", @"max").Replace(@"Price", @"unit_price");
            }
            str += @"}";
            // The edit goes to /item/update, and EditProdocutMapping.EditMapping builds the typed
            // result.
            return EditProdocutMapping.EditMapping(Http.DownloadPost(_apiUrl + "/item/update", str));
        }

        /// <summary>
        /// 商品删除
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public DeleteProductResponse DeleteProduct(long productId)
        {
            // Only the item id is added to the common fields; the product is chosen by that id
            // alone.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
            };
            return DeleteProductMapping.DeleteMapping(Http.DownloadPost(_apiUrl + "/item/delete", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 增加商品Variations
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public AddVariationsResponse AddVariations(AddVariationsRequest info)
        {
            // AddVariations body: the common fields, then item_id from ProdouctId, then the
            // optional variation list.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            str += @",""item_id"":" + info.ProdouctId;
            if (info.Variations != null && info.Variations.Any())
            {
                // Here a variation_sku key is removed only when its value is an empty string. A
                // null Sku stays in the body as "variation_sku":null, unlike the other variation
                // builders.
                str += @",""variations"":" + JsonConvert.SerializeObject(info.Variations).Replace("Name", "name").Replace("Stock", "stock").Replace("Sku", "variation_sku").Replace("Price", "price").Replace(@",""variation_sku"":""""", "");
            }
            // Closing brace; with no variations the body is just the common fields plus item_id.
            str += @"}";
            return AddVariationsMapping.VariationsMapping(Http.DownloadPost(_apiUrl + "/item/add_variations", str));
        }

        /// <summary>
        /// 检索product下的Variation
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public GetVariationsResponse GetVariations(long productId)
        {
            // Hand-built header identical to the other string-built requests.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            // The item id is appended together with the closing brace, so it must stay the last
            // field.
            str += @",""item_id"":" + productId + @"}";
            // The tier-variation listing is converted by
            // GetVariationsMapping.TwoVariationsMapping.
            return GetVariationsMapping.TwoVariationsMapping(Http.DownloadPost(_apiUrl + "/item/tier_var/get", str));
        }

        /// <summary>
        /// 删除variation
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="variationId"></param>
        /// <returns></returns>
        public DeleteVariationsResponse DeleteVariations(long productId, long variationId)
        {

            // Both ids are needed: variation_id names the variation to remove, and item_id names
            // the product it belongs to.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                variation_id = variationId
            };

            return DeleteVariationsMapping.DeleteVariationMapping(Http.DownloadPost(_apiUrl + "/item/delete_variation", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 增加商品图片
        /// </summary>
        /// <param name="productId">商品productId</param>
        /// <param name="imageUrls">图片列表</param>
        /// <returns></returns>
        public AddProductImageResponse AddProductImage(long productId, List<string> imageUrls)
        {
            // images holds the URL list as given. Newtonsoft writes a null list as null and an
            // empty one as [].
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                images = imageUrls
            };
            // AddProductImageMapping.AddImageMapping turns the reply into the typed result.
            return AddProductImageMapping.AddImageMapping(Http.DownloadPost(_apiUrl + "/item/img/add", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 删除商品图片
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="imageUrls"></param>
        /// <param name="positions"></param>
        /// <returns></returns>
        public DeleteProductImageResponse DeleteProductImageItem(long productId, List<string> imageUrls, List<int> positions)
        {
            // Image URLs and positions are sent side by side as two separate arrays. Either may be
            // null, which Newtonsoft writes as null.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                images = imageUrls,
                positions = positions
            };
            return DeleteProductImageItemMapping.ImageItemMapping(Http.DownloadPost(_apiUrl + "/item/img/delete", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 修改商品图片
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public UpdateProductImageResponse UpdateProductImageItem(long productId, List<string> imageUrls)
        {
            // The URL list is sent whole under images, in the same shape as AddProductImage but
            // posted to the update path.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                images = imageUrls
            };
            return UpdateProductImageItemMapping.UpdateImageItemMapping(Http.DownloadPost(_apiUrl + "/item/img/update", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public GetAttributesResponse GetAttributes(GetAttributesRequest info)
        {
            // Category and language come from the request object. A null Language is written as
            // null, because Newtonsoft includes null properties by default.
            var attributesInfo = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                category_id = info.CategoryId,
                language = info.Language,
            };
            return GetAttributesMapping.AttributesMapping(Http.DownloadPost(_apiUrl + "/item/attributes/get", JsonConvert.SerializeObject(attributesInfo)));
        }

        /// <summary>
        /// 获取平台目前支持的卖家种类
        /// </summary>
        /// <returns></returns>
        public GetCategoriesResponse GetCategories()
        {
            // No parameters: the category list is requested with only the common fields.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now)
            };
            return GetCategoriesMapping.CategoriesMapping(Http.DownloadPost(_apiUrl + "/item/categories/get", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 插入商品图片
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="imageUrl"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public InsertItemImgResponse InsertItemImg(long productId, string imageUrl, int position)
        {
            // A single URL and a single position are sent as scalar fields, unlike
            // AddProductImage, which takes a list.
            var info = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                image_url = imageUrl,
                position = position
            };
            return InsertItemImgMapping.InsertImg(Http.DownloadPost(_apiUrl + "/item/img/insert", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 修改价格
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public UpdatePriceResponse UpdatePrice(long productId, double price)
        {
            // price is a double, and Newtonsoft writes it in invariant culture, so 12.5 is sent as
            // 12.5 whatever the thread culture.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                price = price
            };
            return UpdatePriceMapping.PriceMapping(Http.DownloadPost(_apiUrl + "/items/update_price", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 修改商品价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdatePriceBatchResponse UpdatePriceBatch(List<UpdatePriceBatchRequest> info)
        {
            // items starts as an empty ArrayList. The anonymous object's property cannot be
            // reassigned, but the list it holds can be filled below. An empty input list still
            // sends "items":[].
            var priceBatch = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                items = new ArrayList()
            };

            // A null list makes foreach throw NullReferenceException before any request is sent.
            foreach (var list in info)
            {
                // Each element becomes an object with item_id and price inside the items array.
                var itemsUpdatePriceBatchInfo = new
                {
                    item_id = list.ProductId,
                    price = list.Price
                };
                priceBatch.items.Add(itemsUpdatePriceBatchInfo);
            }
            // Posted to the batch price path and mapped by
            // UpdatePriceBatchMapping.PriceBatchMapping.
            return UpdatePriceBatchMapping.PriceBatchMapping(Http.DownloadPost(_apiUrl + "/items/update/items_price", JsonConvert.SerializeObject(priceBatch)));
        }

        /// <summary>
        /// 修改库存
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="stock"></param>
        /// <returns></returns>
        public UpdateStockResponse UpdateStock(long productId, int stock)
        {
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = productId,
                stock = stock
            };
            return UpdateStockMapping.StockMapping(Http.DownloadPost(_apiUrl + "/items/update_stock", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 批量修改库存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdatePriceBatchResponse UpdateStockBatch(List<UpdateStockRequest> info)
        {
            // Same batch pattern as UpdatePriceBatch, with stock in place of price.
            var stockBatch = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                items = new ArrayList()
            };
            // As with the price batch, a null list throws at foreach and an empty one sends an
            // empty items array.
            foreach (var list in info)
            {
                var itemsUpdateStockBatchInfo = new
                {
                    item_id = list.ProductId,
                    stock = list.Stock
                };
                stockBatch.items.Add(itemsUpdateStockBatchInfo);
            }
            // The method is declared to return UpdatePriceBatchResponse, so
            // UpdateStockBatchMapping.StockBatch must produce that type.
            return UpdateStockBatchMapping.StockBatch(Http.DownloadPost(_apiUrl + "/items/update/items_stock", JsonConvert.SerializeObject(stockBatch)));
        }

        /// <summary>
        /// 修改商品变体的价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdateVariationPriceResponse UpdateVariationPrice(UpdateVariationPriceRequest info)
        {
            // A single variation's price is identified by item_id and variation_id together.
            var upadeteVariationPriceInfo = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = info.ProductId,
                variation_id = info.VariationId,
                price = info.Price
            };

            return UpdateVariationPriceMapping.VariationPrice(Http.DownloadPost(_apiUrl + "/items/update_variation_price", JsonConvert.SerializeObject(upadeteVariationPriceInfo)));
        }

        /// <summary>
        /// 修改商品变体的价格(批量)
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdateVariationPriceBatchResponse UpdateVariationPriceBatch(List<UpdateVariationPriceRequest> info)
        {
            // In this batch the array is named variations, not items. Each element carries both
            // ids and the new price.
            var updateVariationPriceBatchInfo = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                variations = new ArrayList()
            };
            // A null list throws at foreach, and an empty one posts "variations":[].
            foreach (var list in info)
            {
                var variationsUpdateVariationPriceBatchInfo = new
                {
                    item_id = list.ProductId,
                    variation_id = list.VariationId,
                    price = list.Price
                };
                updateVariationPriceBatchInfo.variations.Add(variationsUpdateVariationPriceBatchInfo);
            }
            return UpdateVariationPriceBatchMapping.VariationPriceBatchMapping(Http.DownloadPost(_apiUrl + "/items/update/vars_price", JsonConvert.SerializeObject(updateVariationPriceBatchInfo)));
        }

        /// <summary>
        /// 修改商品变体的库存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdateVariationStockResponse UpdateVariationStock(UpdateVariationStockRequest info)
        {
            // Single variation stock change, addressed by the product id and the variation id.
            var updateVariationStockInfo = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = info.ProductId,
                variation_id = info.VariationId,
                stock = info.Stock
            };

            return UpdateVariationStockMapping.VariationStockMapping(Http.DownloadPost(_apiUrl + "/items/update_variation_stock", JsonConvert.SerializeObject(updateVariationStockInfo)));
        }

        /// <summary>
        /// 修改商品变体的库存(批量)
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public UpdateVariationPriceBatchResponse UpdateVariationStockBatch(List<UpdateVariationStockRequest> info)
        {
            // Same batch pattern as UpdateVariationPriceBatch, with stock in place of price.
            var updateVariationStockBatchInfo = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                variations = new ArrayList()
            };
            foreach (var list in info)
            {
                // Each element carries variation_id, stock and item_id.
                var variationsUpdateVariationPriceBatchInfo = new
                {
                    variation_id = list.VariationId,
                    stock = list.Stock,
                    item_id = list.ProductId
                };
                updateVariationStockBatchInfo.variations.Add(variationsUpdateVariationPriceBatchInfo);
            }
            // The method is declared to return UpdateVariationPriceBatchResponse, so
            // VariationStockBatchMapping must produce that type.
            return UpdateVariationStockBatchMapping.VariationStockBatchMapping(Http.DownloadPost(_apiUrl + "/items/update/vars_stock", JsonConvert.SerializeObject(updateVariationStockBatchInfo)));
        }

        /// <summary>
        /// 批量上传图片
        /// </summary>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public UploadImageResponse UploadImage(List<string> imageUrls)
        {
            // URLs are copied one by one into an ArrayList so that they serialize as a plain JSON
            // string array under images.
            var uploadInfo = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                images = new ArrayList()
            };
            // A null imageUrls throws NullReferenceException here; an empty list posts
            // "images":[].
            foreach (var list in imageUrls)
            {
                uploadInfo.images.Add(list);
            }
            return UploadImageMapping.UploadMapping(Http.DownloadPost(_apiUrl + "/image/upload", JsonConvert.SerializeObject(uploadInfo)));
        }

        /// <summary>
        /// 支持物流渠道
        /// </summary>
        /// <returns></returns>
        public GetLogisticsResponse GetLogistics()
        {
            // Only the common fields are needed to list logistics channels.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now)
            };
            return GetLogisticsMapping.LogisticsMapping(Http.DownloadPost(_apiUrl + "/logistics/channel/get", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 增加多层级变体
        /// </summary>
        /// <param name="tierVariations"></param>
        /// <returns></returns>
        public TierVariationResponse AddTierVariation(AddTierVariationRequest tierVariations)
        {
            // AddTierVariation body: the common fields, item_id, then an optional variation list.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            str += @",""item_id"":" + tierVariations.ProductId;
            if (tierVariations.Variation != null && tierVariations.Variation.Any())
            {
                // Each element's keys are renamed, then any variation_sku key with a null or empty
                // value is removed when a comma precedes it. For example,
                // {"TierIndex":x,"Stock":5,"Price":9.9,"Sku":""} becomes
                // {"tier_index":x,"stock":5,"price":9.9}.
                str += @",""variation"":" + JsonConvert.SerializeObject(tierVariations.Variation).Replace("TierIndex", "tier_index").Replace("Stock", "stock").Replace("Price", "price").Replace("Sku", "variation_sku").Replace(@",""variation_sku"":null", "").Replace(@",""variation_sku"":""""", "");
            }
            str += @"}";
            return TierVariationMapping.TierVariation(Http.DownloadPost(_apiUrl + "/item/tier_var/add", str));
        }

        /// <summary>
        /// 初始化商品Tier Variation
        /// </summary>
        /// <param name="initTierVariation"></param>
        /// <returns></returns>
        public TierVariationResponse InitTierVariation(InitTierVariationRequest initTierVariation)
        {
            // InitTierVariation can send both the tier menu and the variation list in one body.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            str += @",""item_id"":" + initTierVariation.ProductId;
            if (initTierVariation.TierVariations != null && initTierVariation.TierVariations.Any())
            {
                // Tier entries rename Name and Options. An images_url key holding an empty array
                // is removed, but only when a comma precedes it; a null images_url is not matched
                // and stays.
                str += @",""tier_variation"":" + JsonConvert.SerializeObject(initTierVariation.TierVariations).Replace("Name", "name").Replace("Options", "options").Replace(@",""images_url"":[]", "");
            }
            if (initTierVariation.VariationInfos != null && initTierVariation.VariationInfos.Any())
            {
                // Same variation renaming and sku removal as AddTierVariation.
                str += @",""variation"":" + JsonConvert.SerializeObject(initTierVariation.VariationInfos).Replace("TierIndex", "tier_index").Replace("Stock", "stock").Replace("Price", "price").Replace("Sku", "variation_sku").Replace(@",""variation_sku"":null", "").Replace(@",""variation_sku"":""""", "");
            }
            str += @"}";
            // All four tier-variation methods share TierVariationMapping.TierVariation for their
            // result.
            return TierVariationMapping.TierVariation(Http.DownloadPost(_apiUrl + "/item/tier_var/init", str));
        }

        /// <summary>
        /// 修改两级Variations的TierIndex
        /// </summary>
        /// <param name="updateTierVariationIndex"></param>
        /// <returns></returns>
        public TierVariationResponse UpdateTierVariationIndex(UpdateTierVariationIndexRequest updateTierVariationIndex)
        {
            // variation starts empty and stays empty when VariationInfo is null or empty. The
            // request is still posted with "variation":[].
            var updateTierVariationIndexFinl = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                item_id = updateTierVariationIndex.ProductId,
                variation = new ArrayList()
            };
            if (updateTierVariationIndex.VariationInfo != null && updateTierVariationIndex.VariationInfo.Any())
            {
                foreach (var list in updateTierVariationIndex.VariationInfo)
                {
                    // Each element carries only tier_index and variation_id.
                    var newUpdateTierVariation = new
                    {
                        tier_index = list.TierIndex,
                        variation_id = list.VariationId
                    };
                    updateTierVariationIndexFinl.variation.Add(newUpdateTierVariation);
                }
            }

            return TierVariationMapping.TierVariation(Http.DownloadPost(_apiUrl + "/item/tier_var/update", JsonConvert.SerializeObject(updateTierVariationIndexFinl)));
        }

        /// <summary>
        /// 修改商品tier variation菜单
        /// </summary>
        /// <param name="updateTierVariationList"></param>
        /// <returns></returns>
        public TierVariationResponse UpdateTierVariationList(UpdateTierVariationListRequest updateTierVariationList)
        {
            // UpdateTierVariationList body: the common fields, item_id, then an optional tier
            // menu.
            var str = @"{""partner_id"":" + _partnerId + @",""shopid"":" + _shopId + @",""timestamp"":" + Common.GetDateTimeStampUnix(DateTime.Now);
            str += @",""item_id"":" + updateTierVariationList.ProductId;
            if (updateTierVariationList.TierVariation != null && updateTierVariationList.TierVariation.Any())
            {
                // Same tier renaming as InitTierVariation, including removal of an empty
                // images_url array.
                str += @",""tier_variation"":" + JsonConvert.SerializeObject(updateTierVariationList.TierVariation).Replace("Name", "name").Replace("Options", "options").Replace(@",""images_url"":[]", "");
            }
            str += @"}";
            return TierVariationMapping.TierVariation(Http.DownloadPost(_apiUrl + "/item/tier_var/update_list", str));
        }

        /// <summary>
        /// 下架item
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public UnlistItemResponse UnlistItem(List<UnlistItemRequest> infos)
        {
            // items stays empty when infos is null or empty. Unlike the other batch methods, this
            // one checks for null, so it still posts "items":[].
            var unali = new
            {
                partner_id = _partnerId,
                shopid = _shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                items = new ArrayList()
            };
            if (infos != null && infos.Any())
            {
                foreach (var list in infos)
                {
                    // Each element copies item_id and unlist from the request under the same
                    // lowercase names.
                    var newUnli = new
                    {
                        item_id = list.item_id,
                        unlist = list.unlist
                    };
                    unali.items.Add(newUnli);
                }
            }
            return UnlistItemMapping.UnlistMapping(Http.DownloadPost(_apiUrl + "/items/unlist", JsonConvert.SerializeObject(unali)));
        }

        /// <summary>
        /// 根据国家和语言获取类目列表
        /// </summary>
        /// <param name="countryCode"></param>
        /// <returns></returns>
        public GetCategoriesByCountryResponse GetCategoriesByCountry(CategoriesByCountryRequest countryCode)
        {
            // Only the country comes from the caller. seeds is fixed at 1 and language at
            // "zh-Hans" on every call.
            var maLangCount = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                country = countryCode.CountryCode,
                seeds = 1,
                language = "zh-Hans"
            };
            return GetCategoriesByCountryMapping.CategoriesByCountryMapping(Http.DownloadPost(_apiUrl + "/item/categories/get_by_country", JsonConvert.SerializeObject(maLangCount)));
        }

        /// <summary>
        /// 批量上传图片
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool LocalUploadImages(string key)
        {
            // _serviceUrl is a composite format string, and key replaces its {0} placeholder. If
            // there is no placeholder, key is ignored; a placeholder such as {1} makes
            // string.Format throw FormatException.
            var localImageUrl = string.Format(_serviceUrl, key);
            // This request is a GET with no JSON body. The method returns true when the result has
            // length one or more, and false for an empty result.
            return Http.DownloadImgGet(localImageUrl).Length >= 1;
        }

        /// <summary>
        /// 检索discount促销列表
        /// </summary>
        /// <param name="discountstatus">促销活动状态 不填默认返回所有；不同状态之间用逗号分隔</param>
        /// <param name="paginationoffset">每页起始位置，第一页是0</param>
        /// <param name="paginationentriesperpage">每页有多少个数据案例。取值范围为[1, 100].</param>
        /// <returns></returns>
        public GetDiscountsListResponse GetDiscountsList(string discountstatus, int paginationoffset, int paginationentriesperpage)
        {
            // discount_status is passed through as given; per the parameter doc, several statuses
            // are comma-separated, and a null value is written as null.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                discount_status = discountstatus,
                pagination_offset = paginationoffset,
                pagination_entries_per_page = paginationentriesperpage
            };
            // Unlike most methods here, the response text is deserialized straight into
            // GetDiscountsListResponse, so that type's properties must match the JSON keys.
            return JsonConvert.DeserializeObject<GetDiscountsListResponse>(Http.DownloadPost(_apiUrl + "/discounts/get", JsonConvert.SerializeObject(info)));
        }

        /// <summary>
        /// 获取discount促销详情
        /// </summary>
        /// <param name="discountid">促销id 整数</param>
        /// <param name="paginationoffset">每页起始位置，第一页是0</param>
        /// <param name="paginationentriesperpage">每页有多少个数据案例。取值范围为[1, 100].</param>
        /// <returns></returns>
        public GetDiscountDetailResponse GetDiscountDetail(long discountid, int paginationoffset, int paginationentriesperpage)
        {
            // discount_id selects the promotion, and the two pagination values page through its
            // items.
            var info = new
            {
                partner_id = _partnerId,
                shopid = this._shopId,
                timestamp = Common.GetDateTimeStampUnix(DateTime.Now),
                discount_id = discountid,
                pagination_offset = paginationoffset,
                pagination_entries_per_page = paginationentriesperpage
            };
            // Also deserialized directly, into GetDiscountDetailResponse, without a mapping class.
            return JsonConvert.DeserializeObject<GetDiscountDetailResponse>(Http.DownloadPost(_apiUrl + "/discount/detail", JsonConvert.SerializeObject(info)));
        }
    }
}
