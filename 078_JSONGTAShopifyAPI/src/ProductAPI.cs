/*
 * Wraps the remote shop API for products, variants, images and collections behind one shared
 * instance. It maps responses into the program's ShopifyProduct, ShopifyVariantInfo and
 * ShopifyImage models, and maps those models back into request objects. Each public method gets a
 * client from ApiHelper.GetShopeeApi for the given shop, logs the call through
 * ApiHelper.LoggerInfo and turns an errors payload into an exception via ApiHelper.ErrorBase.
 * Reads join products to collections through GetCollectsList and GetSingleCollectsList, list reads
 * page with a ref cursor URL, and writes rewrite parts of the caller's model from the response.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using MS.Shopify.Sdk;
using MS.Shopify.Sdk.Request;
using MS.Shopify.Sdk.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace JSON.GTA.Shopify.API
{
    /// <summary>
    /// Holds no state besides its single instance, so each call depends only on its arguments and
    /// on what the remote shop returns.
    /// </summary>
    public class ProductAPI
    {
        /// <summary>
        /// Private, so the instance handed out by Current is the only one that can exist.
        /// </summary>
        private ProductAPI() { }

        /// <summary>
        /// A static readonly field is initialised once when the type is first used, so Current
        /// returns the same object for the whole process.
        /// </summary>
        private static readonly ProductAPI _current = new ProductAPI();
        public static ProductAPI Current
        {
            get
            {
                return _current;
            }
        }

        #region 查询货币
        /// <summary>
        /// 查询货币
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string GetCurrency(OnlineShop shopInfo)
        {
            // The client returns raw JSON text here rather than a typed response, so the currency
            // is read by path: the currency field inside the shop object. Text that is not valid
            // JSON makes JObject.Parse throw, and that ends in the general catch below.
            try
            {
                string json = ApiHelper.GetShopeeApi(shopInfo).GetShopInfo(shopInfo.AccessToken);
                // The text is serialised again before logging, so the log holds it as one quoted,
                // escaped JSON string rather than as a nested object.
                ApiHelper.LoggerInfo("GetShopInfo", "shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(json));
                return JObject.Parse(json).Value<JObject>("shop").Value<string>("currency");
            }
            catch (DataException ex)
            {
                // Library exceptions are flattened to a plain Exception whose message joins code
                // and message with a colon, so code C with message M becomes "C:M". The original
                // exception is not kept as the inner exception.
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                // Every other failure ends here, including the exceptions this method throws
                // itself after reading an errors payload. The new message is whatever
                // ApiHelper.RaiseLoginEvent returns for the old message and this shop.
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 获取单一商品信息
        /// <summary>
        /// 获取单一商品信息
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public ShopifyProduct GetProudctInfo(long productId, OnlineShop shopInfo)
        {
            // Fetches one product and maps its images, variants and options into a ShopifyProduct.
            // It also adds the first collection the product belongs to, together with that
            // collection's title. Besides the product request, this costs a full paged walk of the
            // shop's collects through GetCollectsList. When the product's collection id is
            // non-zero, it costs one more request for the title.
            try
            {
                var result = ApiHelper.GetShopeeApi(shopInfo).GetSingleProduct(productId);
                ApiHelper.LoggerInfo("GetSingleProduct", string.Format("productId:{0},shopId:{1}", productId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                // An errors payload only stops the call when ErrorBase turns it into a non-blank
                // message. Otherwise mapping goes on with whatever product data came back
                // alongside it.
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }
                if (result != null && result.product != null)
                {
                    #region 图片
                    // Every image of the product is mapped here, including images tied to
                    // variants. The split into product images and variant images happens later, by
                    // checking each image's VariantIds.
                    List<ShopifyImage> images = new List<ShopifyImage>();
                    if (result.product.images != null && result.product.images.Any())
                    {
                        foreach (var s in result.product.images)
                        {
                            images.Add(new ShopifyImage(s.src)
                            {
                                AdminGraphqlApiId = s.admin_graphql_api_id,
                                Alt = s.alt?.ToString(),
                                CreateTime = s.created_at,
                                Height = s.height,
                                Position = s.position,
                                UpdateTime = s.updated_at,
                                Width = s.width,
                                VariantIds = s.variant_ids,
                                ImageId = s.id,
                                ImageUrl = s.src
                            });
                        }
                    }
                    #endregion
                    #region 变体

                    List<ShopifyVariantInfo> variant = new List<ShopifyVariantInfo>();
                    if (result.product.variants != null && result.product.variants.Any())
                    {
                        foreach (var v in result.product.variants)
                        {
                            // Missing price, compare price and weight become 0. Weight unit and
                            // inventory policy strings go through ApiHelper.ToEnum with its second
                            // argument true. The title becomes the variant name with slashes
                            // turned into line breaks: "Red / L" gives "Red \r\nL", keeping the
                            // space before the slash. VariantOption always has three entries, null
                            // where an option is absent.
                            variant.Add(new ShopifyVariantInfo
                            {
                                AdminGraphqlApiId = v.admin_graphql_api_id,
                                Barcode = v.barcode,
                                ComparePrice = v.compare_at_price.GetValueOrDefault(),
                                FulfillmentService = v.fulfillment_service,
                                Grams = v.grams,
                                InventoryItemId = v.inventory_item_id,
                                InventoryManagement = v.inventory_management,
                                InventoryQuantity = v.inventory_quantity,
                                OldInventoryQuantity = v.old_inventory_quantity,
                                OnlineCreateTime = v.created_at,
                                OnlineUpdateTime = v.updated_at,
                                Position = v.position,
                                PresentmentPrices = "",
                                Sku = v.sku,
                                Price = v.price.GetValueOrDefault(),
                                RequiresShipping = v.requires_shipping,
                                Taxable = v.taxable,
                                VariantId = v.id,
                                Weight = v.weight.GetValueOrDefault(),
                                WeightUnit = ApiHelper.ToEnum<ShopifyWeightUnit>(v.weight_unit, true),
                                VariantName = v.title?.Replace("/ ", "\r\n").Replace("/", "\r\n"),
                                VariantOption = new List<string> { v.option1, v.option2, v.option3 }.ToArray(),
                                Image = new ShopifyImage(images.FirstOrDefault(t => t.VariantIds.Contains(c =>
                                {
                                    // Picks the first image, in the product's image order, whose
                                    // VariantIds holds this variant's id. With no match,
                                    // FirstOrDefault yields null and ?. passes a null address, but
                                    // the variant still gets a ShopifyImage object rather than a
                                    // null Image.
                                    return c == v.id;
                                }))?.ImageUrl),
                                InventoryPolicy = ApiHelper.ToEnum<ShopifyInventoryPolicy>(v.inventory_policy, true)
                            });
                        }
                    }
                    #endregion
                    #region 变体选项
                    List<ShopifyVariantOption> options = new List<ShopifyVariantOption>();
                    // The product counts as multi-spec only when the first value of its first
                    // option is not "Default Title". A product whose first option holds that value
                    // gets an empty options list, which later sets ProudctSpec to SingleProduct.
                    // values[0] of the first option is read directly, so that option is expected
                    // to carry at least one value.
                    if (result.product.options != null && result.product.options.Any() && result.product.options.Length >= 1 && result.product.options.FirstOrDefault().values[0] != "Default Title")
                    {
                        foreach (var p in result.product.options)
                        {

                            // Each option's values are wrapped one by one. An option with no
                            // values still appears, with an empty read-only list.
                            List<ShopifyVariantOptionValue> OptionValues = new List<ShopifyVariantOptionValue>();
                            if (p.values != null && p.values.Any())
                            {
                                foreach (var pv in p.values)
                                {
                                    OptionValues.Add(new ShopifyVariantOptionValue
                                    {
                                        OptionValue = pv
                                    });
                                }
                            }
                            options.Add(new ShopifyVariantOption
                            {
                                OptionName = p.name,
                                OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(OptionValues)
                            });
                        }
                    }
                    #endregion
                    #region 分类ID
                    // collectId stays null when the map has no entry for the product. A title is
                    // fetched only for a non-zero id, so collectTitle stays empty both for a
                    // missing entry and for a stored 0.
                    long? collectId = null;
                    string collectTitle = string.Empty;
                    // The map is rebuilt from the whole shop on every call and holds, for each
                    // product, only the first collection seen while paging.
                    Dictionary<long, long> dics = GetCollectsList(shopInfo);
                    if (dics != null && dics.Any() && dics.ContainsKey(productId))
                    {
                        collectId = dics[productId];
                        if (collectId != 0)
                        {
                            collectTitle = GetSingleCollectsList(collectId.GetValueOrDefault(), shopInfo);
                        }
                    }
                    #endregion
                    
                    // Totals come from the mapped variants. For example, prices 10 and 12.5 with
                    // stock 3 and 5 and ids 101 and 102 give MinPrice 10, MaxPrice 12.5, Stock 8
                    // and VariantIds "101,102". No variants give 0, 0, 0 and an empty string.
                    // Images keeps only images linked to no variant. OnlineStatus is UnListed
                    // exactly when published_at is null.
                    return new ShopifyProduct
                    {
                        Detail = result.product.body_html,
                        Handle = result.product.handle,
                        AdminGraphqlApiId = result.product.admin_graphql_api_id,
                        OnlineCreateTime = result.product.created_at,
                        OnlineUpdateTime = result.product.updated_at,
                        OnlineStatus = result.product.published_at == null ? ShopifyProOnlineStatu.UnListed : ShopifyProOnlineStatu.Listed,
                        ProductId = result.product.id,
                        ProductType = result.product.product_type,
                        ProudctSpec = options.Count == 0 ? ProductSpecStatus.SingleProduct : ProductSpecStatus.MultiSpecProduct,
                        PublishedScope = result.product.published_scope,
                        ReleaseTime = result.product.published_at,
                        Vendor = result.product.vendor,
                        TemplateSuffix = result.product.template_suffix?.ToString(),
                        Tags = result.product.tags,
                        Subject = result.product.title,
                        Variants = new ReadOnlyCollection<ShopifyVariantInfo>(variant),
                        MinPrice = variant.Any() ? variant.Min(p => p.Price) : 0,
                        MaxPrice = variant.Any() ? variant.Max(p => p.Price) : 0,
                        Stock = variant.Any() ? variant.Sum(s => s.InventoryQuantity) : 0,
                        VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(options),
                        Images = images.Where(s => s.VariantIds.Length == 0)?.ToArray(),
                        VariantIds = string.Join(",", variant.Select(t => t.VariantId)),
                        CollectId = collectId,
                        CollectName = collectTitle
                    };
                }
                // Reached when the response or its product is null. The bare exception goes to the
                // general catch, so the caller sees RaiseLoginEvent's result for the default
                // exception message.
                throw new Exception();
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 获取多条商品信息
        /// <summary>
        /// 获取多条商品信息
        /// </summary>
        /// <param name="pageCount"></param>
        /// <param name="shopInfo"></param>
        /// <param name="productUrl"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public List<ShopifyProduct> GetProductInfoList(int pageCount, OnlineShop shopInfo, ref string productUrl)
        {
            // Reads one page of products. productUrl is the paging cursor: when empty, the first
            // page is requested with limit pageCount; otherwise the URL is followed as given and
            // pageCount only reaches the log. On return productUrl holds the next page's URL, or
            // is empty after the last page, so a caller loops until it comes back empty.
            try
            {
                // The collection map is built once per page, before the product request, and
                // shared by every product on that page. Each page still pays for a full walk of
                // the shop's collects.
                var dics = GetCollectsList(shopInfo);
                ProductsListResponse result = new ProductsListResponse();
                if (!string.IsNullOrWhiteSpace(productUrl))
                {
                    result = ApiHelper.GetShopeeApi(shopInfo).GetProductInfoList(productUrl);
                    // The cursor is written straight after the request, before the errors check.
                    // Because it is a ref parameter, a page whose response carries errors still
                    // moves or clears the caller's productUrl before the exception is thrown.
                    if (result.IsNext)
                    {
                        productUrl = result.ProductUrl;
                    }
                    else
                    {
                        productUrl = string.Empty;
                    }
                }
                else
                {
                    ProductsListRequest req = new ProductsListRequest
                    {
                        limit = pageCount
                    };
                    result = ApiHelper.GetShopeeApi(shopInfo).GetProductInfoList(req);
                    if (result.IsNext)
                    {
                        productUrl = result.ProductUrl;
                    }
                    else
                    {
                        productUrl = string.Empty;
                    }
                }

                // Logged after the cursor update, so productUrl here is the next page's URL, not
                // the one just requested. The log uses the same name as the single-product read.
                ApiHelper.LoggerInfo("GetSingleProduct", string.Format("pageCount:{0},shopId:{1},productUrl:{2}", pageCount, shopInfo.ShopIdentity, productUrl), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }
                var list = new List<ShopifyProduct>();
                // An empty products array yields an empty list. A null array skips this block and
                // reaches the throw at the end of the try.
                if (result?.products != null)
                {
                    foreach (var product in result?.products)
                    {
                        #region 图片
                        // Images, variants, options and the collection are mapped as in
                        // GetProudctInfo. The one difference is that price and weight are assigned
                        // as they come instead of through GetValueOrDefault.
                        List<ShopifyImage> images = new List<ShopifyImage>();
                        if (product.images != null && product.images.Any())
                        {
                            foreach (var s in product.images)
                            {
                                images.Add(new ShopifyImage(s.src)
                                {
                                    AdminGraphqlApiId = s.admin_graphql_api_id,
                                    Alt = s.alt?.ToString(),
                                    CreateTime = s.created_at,
                                    Height = s.height,
                                    Position = s.position,
                                    UpdateTime = s.updated_at,
                                    Width = s.width,
                                    VariantIds = s.variant_ids,
                                    ImageId = s.id,
                                    ImageUrl = s.src
                                });
                            }
                        }
                        #endregion
                        #region 变体
                        List<ShopifyVariantInfo> variant = new List<ShopifyVariantInfo>();
                        if (product.variants != null && product.variants.Any())
                        {
                            foreach (var v in product.variants)
                            {
                                variant.Add(new ShopifyVariantInfo
                                {
                                    AdminGraphqlApiId = v.admin_graphql_api_id,
                                    Barcode = v.barcode,
                                    ComparePrice = v.compare_at_price.GetValueOrDefault(),
                                    FulfillmentService = v.fulfillment_service,
                                    Grams = v.grams,
                                    InventoryItemId = v.inventory_item_id,
                                    InventoryManagement = v.inventory_management,
                                    InventoryQuantity = v.inventory_quantity,
                                    OldInventoryQuantity = v.old_inventory_quantity,
                                    OnlineCreateTime = v.created_at,
                                    OnlineUpdateTime = v.updated_at,
                                    Position = v.position,
                                    PresentmentPrices = string.Empty,
                                    Sku = v.sku,
                                    Price = v.price,
                                    RequiresShipping = v.requires_shipping,
                                    Taxable = v.taxable,
                                    VariantId = v.id,
                                    Weight = v.weight,
                                    WeightUnit = ApiHelper.ToEnum<ShopifyWeightUnit>(v.weight_unit, true),
                                    VariantName = v.title?.Replace("/ ", "\r\n").Replace("/", "\r\n"),
                                    VariantOption = new List<string> { v.option1, v.option2, v.option3 }.ToArray(),
                                    Image = new ShopifyImage(images.FirstOrDefault(t => t.VariantIds.Contains(c => {
                                        return c == v.id;
                                    }))?.ImageUrl),
                                    InventoryPolicy = ApiHelper.ToEnum<ShopifyInventoryPolicy>(v.inventory_policy, true)
                                });
                            }
                        }
                        #endregion
                        #region 变体选项
                        List<ShopifyVariantOption> options = new List<ShopifyVariantOption>();
                        if (product.options != null && product.options.Any() && product.options.Length >= 1 && product.options.FirstOrDefault().values[0] != "Default Title")
                        {
                            foreach (var p in product.options)
                            {

                                List<ShopifyVariantOptionValue> OptionValues = new List<ShopifyVariantOptionValue>();
                                if (p.values != null && p.values.Any())
                                {
                                    foreach (var pv in p.values)
                                    {
                                        OptionValues.Add(new ShopifyVariantOptionValue
                                        {
                                            OptionValue = pv
                                        });
                                    }
                                }
                                options.Add(new ShopifyVariantOption
                                {
                                    OptionName = p.name,
                                    OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(OptionValues)
                                });
                            }
                        }
                        #endregion

                        #region 分类ID
                        long? collectId = null;
                        string collectTitle = string.Empty;
                        // Uses the page-wide map built at the start. Only the title lookup costs a
                        // request, one per product with a non-zero collection id.
                        if (dics != null && dics.Any() && dics.ContainsKey(product.id))
                        {
                            collectId = dics[product.id];
                            if (collectId != 0)
                            {
                                collectTitle = GetSingleCollectsList(collectId.GetValueOrDefault(), shopInfo);
                            }
                        }
                        #endregion

                        list.Add(new ShopifyProduct
                        {
                            Detail = product.body_html,
                            Handle = product.handle,
                            AdminGraphqlApiId = product.admin_graphql_api_id,
                            OnlineCreateTime = product.created_at,
                            OnlineUpdateTime = product.updated_at,
                            OnlineStatus = product.published_at == null ? ShopifyProOnlineStatu.UnListed : ShopifyProOnlineStatu.Listed,
                            ProductId = product.id,
                            ProductType = product.product_type,
                            ProudctSpec = options.Count == 0 ? ProductSpecStatus.SingleProduct : ProductSpecStatus.MultiSpecProduct,
                            PublishedScope = product.published_scope,
                            ReleaseTime = product.published_at,
                            Vendor = product.vendor,
                            TemplateSuffix = product.template_suffix?.ToString(),
                            Tags = product.tags,
                            Subject = product.title,
                            Variants = new ReadOnlyCollection<ShopifyVariantInfo>(variant),
                            MinPrice = variant.Any() ? variant.Min(p => p.Price) : 0,
                            MaxPrice = variant.Any() ? variant.Max(p => p.Price) : 0,
                            Stock = variant.Any() ? variant.Sum(s => s.InventoryQuantity) : 0,
                            VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(options),
                            Images = images.Where(s => s.VariantIds.Length == 0)?.ToArray(),
                            VariantIds = string.Join(",", variant.Select(t => t.VariantId)),
                            CollectId = collectId,
                            CollectName = collectTitle
                        });
                    }
                    // Repeats the cursor assignment made right after the request. Both assignments
                    // take the same values from the same result.
                    if (result.IsNext)
                    {
                        productUrl = result.ProductUrl;
                    }
                    else
                    {
                        productUrl = string.Empty;
                    }
                    return list;
                }
                // Only a null products array gets here. The bare exception is passed through
                // RaiseLoginEvent like any other failure.
                throw new Exception();
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 修改图片
        /// <summary>
        /// 修改图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        public string ProductAndVariantImage(ShopifyImage image, OnlineShop shopInfo, long productId)
        {
            // Uploads one image to a product and returns the address the service hosts it at, or
            // an empty string when the response carries no image. GetImageBy runs outside the try,
            // so its own failures reach the caller unchanged.
            var imageContext = ApiHelper.GetImageBy(image.ImageUrl);
            ProductAndVariantImageRequest req = new ProductAndVariantImageRequest();
            // A value from GetImageBy that differs from the input address is sent as attachment
            // content. An unchanged value sends the address itself as src.
            if (imageContext != image.ImageUrl)
            {
                req.image = new ProductAndVariantImageInfo
                {
                    attachment = imageContext,
                };
            }
            else
            {
                req.image = new ProductAndVariantImageInfo
                {
                    src = image.ImageUrl,
                };
            }
            try
            {
                var result = ApiHelper.GetShopeeApi(shopInfo).ProductAndVariantImage(req, productId);
                ApiHelper.LoggerInfo("ProductAndVariantImage", "request:" + JsonConvert.SerializeObject(req) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(result));
                var src = string.Empty;
                if (result?.image != null)
                {
                    src = result.image.src;
                }
                return src;
            }
            catch (Exception)
            {
                // Any failure in the call or the logging, ApiException and DataException included,
                // is replaced by one fixed message that names the image address. The
                // code-and-message form and RaiseLoginEvent are not used here.
                throw new Exception("上传失败,请重试!\r\n图片地址:"+image.ImageUrl);
            }
        }
        #endregion

        #region 创建及更新图片
        /// <summary>
        /// 创建及更新图片
        /// </summary>
        /// <param name="info"></param>
        /// <param name="shopInfo"></param>
        /// <param name="isUploadImg"></param>
        public void ProductAndVariantImage(ShopifyProduct info, OnlineShop shopInfo, bool isUploadImg = false)
        {

            // With isUploadImg false, the product's own images are uploaded one at a time. With
            // true, each variant's image is uploaded bound to that variant's id, and the hosted
            // address is written back into the variant's Image. The two modes never run in one
            // call.
            try
            {
                #region 上传产品图片
                if (!isUploadImg)
                {
                    if (info.Images != null && info.Images.Any())
                    {

                        // Uploads stop at the first failure. Images before it already carry their
                        // new addresses, and the rest keep their old ones.
                        for (int i = 0; i < info.Images.Length; i++)
                        {
                            var imageContext = ApiHelper.GetImageBy(info.Images[i].ImageUrl);
                            ProductAndVariantImageRequest req = new ProductAndVariantImageRequest();

                            if (imageContext != info.Images[i].ImageUrl)
                            {

                                req.image = new ProductAndVariantImageInfo
                                {
                                    attachment = imageContext,
                                };
                            }
                            else
                            {

                                req.image = new ProductAndVariantImageInfo
                                {

                                    src = info.Images[i].ImageUrl,
                                };
                            }
                            try
                            {
                                var result = ApiHelper.GetShopeeApi(shopInfo).ProductAndVariantImage(req, info.ProductId.GetValueOrDefault());
                                ApiHelper.LoggerInfo("ProductAndVariantImage", "request:" + JsonConvert.SerializeObject(req) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(result));
                                if (result?.image != null)
                                {
                                    // Each image's address is replaced in place by the service's
                                    // hosted src.
                                    info.Images[i].ImageUrl = result.image.src;
                                }
                            }
                            catch (Exception)
                            {
                                // The position in the message is one-based, so the first image
                                // reports 1. The address shown is the one that failed, since an
                                // address is only replaced after a successful upload.
                                throw new Exception(string.Format("第{0}张主图上传失败,请重试!\r\n图片地址:{1}", i + 1, info.Images[i].ImageUrl));
                            }
                        }
                    }
                }
                #endregion

                else
                {
                    if (info.Variants != null && info.Variants.Any())
                    {

                        for (int i = 0; i < info.Variants.Count; i++)
                        {
                            // Variants with a blank image address are skipped. Image itself is
                            // read without a null check, so every variant must carry an Image
                            // object.
                            if (!string.IsNullOrWhiteSpace(info.Variants[i].Image.ImageUrl))
                            {
                                var imageContext = ApiHelper.GetImageBy(info.Variants[i].Image.ImageUrl);
                                ProductAndVariantImageRequest req = new ProductAndVariantImageRequest();
                                // The attachment path also needs info.Images to be non-null, even
                                // though only the variant's own address is used; when Images is
                                // null the address goes as src. Attachments get a random name of
                                // 32 hex digits plus .jpg, since the Guid's hyphens are removed.
                                if (info.Images != null && imageContext != info.Variants[i].Image?.ImageUrl)
                                {
                                    req.image = new ProductAndVariantImageInfo
                                    {
                                        attachment = imageContext,
                                        variant_ids = new List<long> { info.Variants[i].VariantId },
                                        filename = Guid.NewGuid().ToString().Replace("-", "").Trim() + ".jpg"
                                    };
                                }
                                else
                                {

                                    req.image = new ProductAndVariantImageInfo
                                    {
                                        src = info.Variants[i].Image.ImageUrl,
                                        variant_ids = new List<long> { info.Variants[i].VariantId }
                                    };
                                }
                                try
                                {
                                    var result = ApiHelper.GetShopeeApi(shopInfo).ProductAndVariantImage(req, info.ProductId.GetValueOrDefault());
                                    ApiHelper.LoggerInfo("ProductAndVariantImage", "request:" + JsonConvert.SerializeObject(req) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(result));
                                    if (result != null && result.errors != null)
                                    {
                                        var msg = string.Empty;
                                        // Only this one error text triggers a second try. On that
                                        // try the image is downloaded here with WebClient and sent
                                        // as base64 attachment content, still bound to the
                                        // variant. Any other error text goes straight to
                                        // ErrorBase.
                                        if (result.errors.ToString().Contains("failed to download. - file not found. Check that file can be found at your URL."))
                                        {
                                            #region 二次上传
                                            WebClient MyWebClient = new WebClient();
                                            try
                                            {

                                                req.image = new ProductAndVariantImageInfo
                                                {
                                                    attachment = Convert.ToBase64String(MyWebClient.DownloadData(info.Variants[i].Image.ImageUrl)),
                                                    variant_ids = new List<long> { info.Variants[i].VariantId },
                                                    filename = Guid.NewGuid().ToString().Replace("-", "").Trim() + ".jpg"
                                                };
                                            }finally
                                            {
                                                // WebClient is disposed even when the download
                                                // throws. In that case the exception leaves through
                                                // the catch below, and no second request is made.
                                                if(MyWebClient != null)
                                                    MyWebClient.Dispose();
                                            }
                                            var result1 = ApiHelper.GetShopeeApi(shopInfo).ProductAndVariantImage(req, info.ProductId.GetValueOrDefault());
                                            ApiHelper.LoggerInfo("ProductAndVariantImage", "request:" + JsonConvert.SerializeObject(req) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(result1));

                                            // A hosted address from the retry replaces the
                                            // variant's address. An empty one turns the retry's
                                            // errors into the message thrown below.
                                            if (!string.IsNullOrWhiteSpace(result1?.image?.src))
                                            {
                                                info.Variants[i].Image.ImageUrl = result1?.image?.src;
                                            }
                                            else
                                            {
                                                msg = ApiHelper.ErrorBase(result1?.errors?.ToString());
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            msg = ApiHelper.ErrorBase(result.errors?.ToString());
                                        }
                                        if (!string.IsNullOrWhiteSpace(msg))
                                        {
                                            throw new Exception(msg);
                                        }
                                    }
                                    // Runs for the first response too, after any retry. When that
                                    // first response has a src, the src replaces the variant's
                                    // address.
                                    if (!string.IsNullOrWhiteSpace(result?.image?.src))
                                    {
                                        info.Variants[i].Image.ImageUrl = result?.image?.src;

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Only the message is kept, so a DataException or ApiException
                                    // from this block reaches the outer handler as a plain
                                    // Exception. It then goes through RaiseLoginEvent instead of
                                    // the code-and-message form.
                                    throw new Exception(ex.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 新增一个变体
        /// <summary>
        /// 新增一个变体
        /// </summary>
        /// <param name="info"></param>
        /// <param name="productId"></param>
        /// <param name="shopInfo"></param>
        public long? CreateProductVariant(ShopifyVariantInfo info, long productId, OnlineShop shopInfo)
        {
            // Adds one variant to an existing product and returns its new id, or null when the
            // response has no variant. The name is split back into up to three options on line
            // breaks: "Red\r\nL" gives option1 Red, option2 L and option3 null. A comma inside a
            // value splits it too, while slashes are not split here. info.Image is read without a
            // null check for its ImageId.
            try
            {
                var options = info.VariantName?.Replace("\r\n", ",").Split(',');
                CreateProductVariantRequest req = new CreateProductVariantRequest
                {
                    variant = new VariantInfo2
                    {
                        image_id = info.Image.ImageId,
                        price = info.Price,
                        option1 = options != null && options.Length >= 1 ? options[0] : null,
                        option2 = options != null && options.Length > 1 ? options[1] : null,
                        option3 = options != null && options.Length > 2 ? options[2] : null
                    }
                };
                var result = ApiHelper.GetShopeeApi(shopInfo).CreateProductVariant(req, productId);
                ApiHelper.LoggerInfo("CreateProductVariant", string.Format("info:{0},productId:{1},shopId:{2}", JsonConvert.SerializeObject(info), productId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }

                return result?.variant?.id;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        /// <summary>
        /// 删除变体
        /// </summary>
        /// <param name="variantId"></param>
        /// <param name="productId"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        public bool DeleteProductVariant(long variantId, long productId, OnlineShop shopInfo)
        {
            try
            {
                // The client takes the product id first and the variant id second, the reverse of
                // this method's parameter order. Its boolean result is returned as is.
                var result = ApiHelper.GetShopeeApi(shopInfo).DeleteProductVariant(productId, variantId);
                ApiHelper.LoggerInfo("DeleteProductVariant", string.Format("productId:{0},variantId:{1},shopId:{2}", productId, variantId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                return result;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }

        #region 创建产品
        /// <summary>
        /// 上传产品
        /// </summary>
        /// <param name="info"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public long? CreateProduct(ShopifyProduct info, OnlineShop shopInfo)
        {
            // Builds a create request from the model, sends it, and returns the new product's id
            // or null. The product is always sent as published. After a successful call, the
            // caller's info may be rewritten from the response, as described where the response is
            // read.
            try
            {
                #region 图片的处理
                List<ImageInfo> imgs = new List<ImageInfo>();
                if (info.Images != null && info.Images.Any())
                {
                    // The product does not exist yet, so its images go with the product request:
                    // a local file or an image held elsewhere as an attachment, a shop-hosted
                    // address as it is.
                    foreach (var image in info.Images)
                    {
                        var imageContext = ApiHelper.GetImageBy(image.ImageUrl);
                        imgs.Add(imageContext != image.ImageUrl ? new ImageInfo { attachment = imageContext } : new ImageInfo { src = image.ImageUrl });
                    }
                }
                #endregion

                #region 变体处理
                List<VariantInfo> models = new List<VariantInfo>();
                if (info.Variants != null && info.Variants.Any())
                {
                    foreach (var item in info.Variants)
                    {
                        // The variant name is split on line breaks and slashes into at most three
                        // options, and parts past the third are dropped. "Red \r\nL", as
                        // GetProudctInfo builds it from "Red / L", gives "Red " with its trailing
                        // space and "L".
                        var variantOptions = item.VariantName?.Replace("\r\n", ",").Replace("/", ",").Split(',');
                        // inventory_policy is left null for OnSaleProduct and otherwise sent as
                        // the enum member's name. weight_unit is likewise the name that ToString
                        // gives the enum value.
                        models.Add(new VariantInfo
                        {
                            option1 = variantOptions != null && variantOptions.Length >= 1 ? variantOptions[0] : null,
                            option2 = variantOptions != null && variantOptions.Length > 1 ? variantOptions[1] : null,
                            option3 = variantOptions != null && variantOptions.Length > 2 ? variantOptions[2] : null,
                            price = item.Price,
                            sku = item.Sku,
                            barcode = item.Barcode,
                            inventory_quantity = item.InventoryQuantity,
                            weight = item.Weight
                            ,
                            weight_unit = item.WeightUnit.ToString(),
                            requires_shipping = item.RequiresShipping,
                            compare_at_price = item.ComparePrice,
                            inventory_policy = item.InventoryPolicy != ShopifyInventoryPolicy.OnSaleProduct ? item.InventoryPolicy.ToString() : null
                        });
                    }
                }
                #endregion

                #region 集合处理
                // Option names and values are always collected, but they reach the request only
                // for a MultiSpecProduct. Any other spec sends null options.
                List<OptionInfo> optioninfo = new List<OptionInfo>();
                if (info.VariantOptions != null && info.VariantOptions.Any())
                {

                    foreach (var v in info.VariantOptions)
                    {
                        optioninfo.Add(new OptionInfo
                        {
                            name = v.OptionName,
                            values = v.OptionValues.Select(t => t.OptionValue).ToList()
                        });
                    }
                }
                #endregion
                CreateProductRequest req = new CreateProductRequest
                {
                    product = new Product
                    {
                        body_html = info.Detail,
                        product_type = info.ProductType,
                        tags = info.Tags,
                        title = info.Subject,
                        vendor = info.Vendor,
                        handle = info.Handle,
                        published = true,
                        images = imgs,
                        variants = models,
                        options = info.ProudctSpec == ProductSpecStatus.MultiSpecProduct ? optioninfo : null

                    }
                };
                var result = ApiHelper.GetShopeeApi(shopInfo).CreateProduct(req);
                // string.Format calls ToString on the request object, so the log shows that text
                // rather than JSON, unlike the serialised response beside it.
                ApiHelper.LoggerInfo("CreateProduct", string.Format("request:{0},shopId:{1}", req, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }
                // The model is rewritten only when the response lists images. A product created
                // without images keeps the caller's variants unchanged, without the ids the
                // response assigned. Images become plain hosted addresses, with no other image
                // fields kept.
                if (result?.product?.images != null && result.product.images.Any())
                {
                    List<ShopifyImage> _imgs = new List<ShopifyImage>();
                    foreach (var image in result.product.images)
                    {
                        _imgs.Add(new ShopifyImage(image.src));
                    }
                    info.Images = _imgs?.ToArray();
                    List<ShopifyVariantInfo> variant = new List<ShopifyVariantInfo>();
                    // Response variant i is paired with info.Variants[i] to carry over the image
                    // address. The response must therefore list variants in the order sent, and no
                    // more of them than info holds. Prices arrive as strings: "19.99" parses to
                    // 19.99, and a blank price gives 0. If info.Variants is null, nothing is added
                    // and Variants ends up empty.
                    for (int i = 0; i < result.product.variants.Length; i++)
                    {
                        if (info.Variants != null)
                        {
                            variant.Add(new ShopifyVariantInfo
                            {
                                AdminGraphqlApiId = result.product.variants[i].admin_graphql_api_id,
                                Barcode = result.product.variants[i].barcode?.ToString(),
                                ComparePrice = result.product.variants[i].compare_at_price.HasValue ? double.Parse(result.product.variants[i].compare_at_price.Value.ToString()) : 0,
                                FulfillmentService = result.product.variants[i].fulfillment_service,
                                Grams = result.product.variants[i].grams,
                                InventoryItemId = result.product.variants[i].inventory_item_id,
                                InventoryManagement = result.product.variants[i].inventory_management?.ToString(),
                                InventoryQuantity = result.product.variants[i].inventory_quantity,
                                OldInventoryQuantity = result.product.variants[i].old_inventory_quantity,
                                OnlineCreateTime = result.product.variants[i].created_at,
                                OnlineUpdateTime = result.product.variants[i].updated_at,
                                Position = result.product.variants[i].position,
                                PresentmentPrices = "",
                                Sku = result.product.variants[i].sku,
                                Price = !string.IsNullOrWhiteSpace(result.product.variants[i].price) ? double.Parse(result.product.variants[i].price) : 0,
                                RequiresShipping = result.product.variants[i].requires_shipping,
                                Taxable = result.product.variants[i].taxable,
                                VariantId = result.product.variants[i].id,
                                Weight = (double)result.product.variants[i].weight,
                                WeightUnit = ApiHelper.ToEnum<ShopifyWeightUnit>(result.product.variants[i].weight_unit, true),
                                VariantName = result.product.variants[i].title?.Replace("/ ", "\r\n").Replace("/", "\r\n"),
                                VariantOption = new List<string> { result.product.variants[i].option1, result.product.variants[i].option2, result.product.variants[i].option3 }.ToArray(),
                                Image = new ShopifyImage(info.Variants[i].Image?.ImageUrl),
                                InventoryPolicy = ApiHelper.ToEnum<ShopifyInventoryPolicy>(result.product.variants[i].inventory_policy, true)
                            });
                        }
                    }
                    info.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(variant);
                }

                return result?.product?.id;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 修改产品
        /// <summary>
        /// 修改产品
        /// </summary>
        /// <param name="info"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public long? EditProduct(ShopifyProduct info, OnlineShop shopInfo)
        {
            // Sends the full product with images, variants and options under info.ProductId, or 0
            // when that is null, and returns the id from the response. When the response lists
            // variants, info.Variants is rebuilt from them as in CreateProduct, pairing by index
            // with the variants sent.
            try
            {

                #region 图片的处理
                // Unlike CreateProduct, no GetImageBy check is made here, and each ImageUrl is
                // sent only as src.
                List<EditImageInfo> imgs = new List<EditImageInfo>();
                if (info.Images != null && info.Images.Any())
                {
                    foreach (var image in info.Images)
                    {
                        imgs.Add(new EditImageInfo()
                        {
                            src = image.ImageUrl
                        });
                    }
                }
                #endregion
                #region 变体处理
                List<VariantInfo> models = new List<VariantInfo>();
                if (info.Variants != null && info.Variants.Any())
                {
                    foreach (var item in info.Variants)
                    {
                        // Options are split exactly as in CreateProduct, on line breaks and
                        // slashes, keeping at most three parts.
                        var variantOptions = item.VariantName?.Replace("\r\n", ",").Replace("/", ",").Split(',');
                        models.Add(new VariantInfo
                        {
                            option1 = variantOptions != null && variantOptions.Length >= 1 ? variantOptions[0] : null,
                            option2 = variantOptions != null && variantOptions.Length > 1 ? variantOptions[1] : null,
                            option3 = variantOptions != null && variantOptions.Length > 2 ? variantOptions[2] : null,
                            price = item.Price,
                            sku = item.Sku,
                            barcode = item.Barcode,
                            inventory_quantity = item.InventoryQuantity,
                            weight = item.Weight
                            ,
                            weight_unit = item.WeightUnit.ToString(),
                            requires_shipping = item.RequiresShipping,
                            compare_at_price = item.ComparePrice,
                            inventory_policy = item.InventoryPolicy != ShopifyInventoryPolicy.OnSaleProduct ? item.InventoryPolicy.ToString() : null

                        });
                    }
                }
                #endregion
                #region 集合处理
                List<OptionInfo> optioninfo = new List<OptionInfo>();
                if (info.VariantOptions != null && info.VariantOptions.Any())
                {

                    foreach (var v in info.VariantOptions)
                    {
                        optioninfo.Add(new OptionInfo
                        {
                            name = v.OptionName,
                            values = v.OptionValues.Select(t => t.OptionValue).ToList()
                        });
                    }
                }
                #endregion

                EditProductRequest req = new EditProductRequest
                {
                    product = new EditProduct
                    {
                        id = info.ProductId.GetValueOrDefault(),
                        body_html = info.Detail,
                        product_type = info.ProductType,
                        tags = info.Tags,
                        title = info.Subject,
                        vendor = info.Vendor,
                        handle = info.Handle,
                        published = true,
                        images = imgs,
                        variants = models,
                        options = info.ProudctSpec == ProductSpecStatus.MultiSpecProduct ? optioninfo : null

                    }
                };
                var result = ApiHelper.GetShopeeApi(shopInfo).EditProduct(req);
                // info is formatted with its ToString, not serialised, so the log shows only what
                // that method returns.
                ApiHelper.LoggerInfo("EditProduct", string.Format("info:{0},shopId:{1}", info, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }

                }
                // Unlike CreateProduct, the rebuild depends only on the response having variants,
                // not images. Prices and weight are converted as they are there.
                List<ShopifyVariantInfo> variant = new List<ShopifyVariantInfo>();
                if (result?.product?.variants != null && result.product.variants.Any())
                {
                    for (int i = 0; i < result.product.variants.Length; i++)
                    {
                        if (info.Variants != null)
                        {
                            variant.Add(new ShopifyVariantInfo
                            {
                                AdminGraphqlApiId = result.product.variants[i].admin_graphql_api_id,
                                Barcode = result.product.variants[i].barcode?.ToString(),
                                ComparePrice = result.product.variants[i].compare_at_price.HasValue ? double.Parse(result.product.variants[i].compare_at_price.Value.ToString()) : 0,
                                FulfillmentService = result.product.variants[i].fulfillment_service,
                                Grams = result.product.variants[i].grams,
                                InventoryItemId = result.product.variants[i].inventory_item_id,
                                InventoryManagement = result.product.variants[i].inventory_management?.ToString(),
                                InventoryQuantity = result.product.variants[i].inventory_quantity,
                                OldInventoryQuantity = result.product.variants[i].old_inventory_quantity,
                                OnlineCreateTime = result.product.variants[i].created_at,
                                OnlineUpdateTime = result.product.variants[i].updated_at,
                                Position = result.product.variants[i].position,
                                PresentmentPrices = "",
                                Sku = result.product.variants[i].sku,
                                Price = !string.IsNullOrWhiteSpace(result.product.variants[i].price) ? double.Parse(result.product.variants[i].price) : 0,
                                RequiresShipping = result.product.variants[i].requires_shipping,
                                Taxable = result.product.variants[i].taxable,
                                VariantId = result.product.variants[i].id,
                                Weight = (double)result.product.variants[i].weight,
                                WeightUnit = ApiHelper.ToEnum<ShopifyWeightUnit>(result.product.variants[i].weight_unit, true),
                                VariantName = result.product.variants[i].title?.Replace("/ ", "\r\n").Replace("/", "\r\n"),
                                VariantOption = new List<string> { result.product.variants[i].option1, result.product.variants[i].option2, result.product.variants[i].option3 }.ToArray(),
                                Image = new ShopifyImage(info.Variants[i].Image?.ImageUrl),
                                InventoryPolicy = ApiHelper.ToEnum<ShopifyInventoryPolicy>(result.product.variants[i].inventory_policy, true)
                            });
                        }
                    }
                    info.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(variant);
                }

                return result?.product?.id;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 获取全部商品的集合(CollectsProduct)
        /// <summary>
        /// 获取全部商品的集合
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Dictionary<long, long> GetCollectsList(OnlineShop shopInfo)
        {
            // Walks every page of product-collection links into one map from product id to
            // collection id, 50 links per request. The first response object doubles as the loop's
            // cursor. Each later page's next URL is copied into it, and IsNext is cleared on the
            // last page to end the loop. Three pages mean three requests.
            try
            {
                Dictionary<long, long> dics = new Dictionary<long, long>();
                var result = ApiHelper.GetShopeeApi(shopInfo).GetCollectsList(new CollectsRequest { limit = 50 });
                CollectMapping(result, dics, shopInfo);
                while (result.IsNext)
                {
                    var resultValue = ApiHelper.GetShopeeApi(shopInfo).GetCollectsList(result.CollectUrl);
                    CollectMapping(resultValue, dics, shopInfo);
                    if (resultValue.IsNext)
                    {
                        // Only the URL moves forward here. result.collects is never refreshed, so
                        // nothing after the loop reads the first response's data.
                        result.CollectUrl = resultValue.CollectUrl;
                    }
                    else
                    {
                        result.IsNext = resultValue.IsNext;
                    }
                }

                return dics;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }

        /// <summary>
        /// 分类映射关系
        /// </summary>
        /// <param name="result"></param>
        /// <param name="dics"></param>
        /// <param name="shopInfo"></param>
        private void CollectMapping(CollectsResponse result, Dictionary<long, long> dics, OnlineShop shopInfo)
        {
            // The log always shows 50 as the page size, matching the first request, even for pages
            // fetched by URL.
            ApiHelper.LoggerInfo("GetCollectsList", string.Format("pageCount:{0},shopId:{1}", 50, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
            if (result?.errors != null)
            {
                var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    throw new Exception(msg);
                }
            }
            if (result?.collects != null && result.collects.Any())
            {
                foreach (var p in result?.collects)
                {
                    // The first collection seen for a product wins. Product 5 linked to collection
                    // 7 on page one and to 9 later keeps 7, so the outcome follows the service's
                    // paging order.
                    if (!dics.ContainsKey(p.product_id))
                    {
                        dics.Add(p.product_id, p.collection_id);
                    }
                }
            }
        }
        #endregion

        #region 获取全部自定义的集合(CustomCollects)
        /// <summary>
        /// 获取全部自定义的集合
        /// </summary>
        /// <param name="pageCount"></param>
        /// <param name="shopInfo"></param>
        /// <param name="collectUrl"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public List<ShopifyCustomCollects> GetCustomCollectsList(int pageCount, OnlineShop shopInfo, ref string collectUrl)
        {
            // collectUrl works like the product cursor. When empty, the first page of custom
            // collections is requested with limit pageCount; otherwise the URL is followed. On
            // return it holds the next page's URL or is empty after the last page. Each collection
            // becomes an id and title pair, and a page without collections returns an empty list
            // rather than throwing.
            try
            {
                List<ShopifyCustomCollects> list = new List<ShopifyCustomCollects>();
                GetCustomCollectsListResponse result = new GetCustomCollectsListResponse();
                if (string.IsNullOrWhiteSpace(collectUrl))
                {

                    result = ApiHelper.GetShopeeApi(shopInfo).GetCustomCollectsList(new CollectsRequest { limit = pageCount });
                    if (result.IsNext)
                    {
                        collectUrl = result.CollectUrl;
                    }
                    else
                    {
                        collectUrl = string.Empty;
                    }
                }
                else
                {

                    result = ApiHelper.GetShopeeApi(shopInfo).GetCustomCollectsList(collectUrl);
                    if (result.IsNext)
                    {
                        collectUrl = result.CollectUrl;
                    }
                    else
                    {
                        collectUrl = string.Empty;
                    }
                }
                // Logged after the cursor update. The log shows only the page size, not which URL
                // was used.
                ApiHelper.LoggerInfo("GetCustomCollectsList", string.Format("pageCount:{0},shopId:{1}", pageCount, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }
                if (result?.custom_collections != null && result.custom_collections.Any())
                {

                    foreach (var p in result.custom_collections)
                    {

                        list.Add(new ShopifyCustomCollects(p.id, p.title));
                    }
                }
                return list;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        /// <summary>
        /// 通过集合ID获取集合的详细信息,一般是获取商品的分类名称
        /// </summary>
        /// <param name="collectId"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        public string GetSingleCollectsList(long collectId, OnlineShop shopInfo)
        {
            // Looks up one custom collection by id and returns its title, or null when the
            // response lacks one. A "Not Found" message from ErrorBase gives an empty string
            // instead of an exception, so GetProudctInfo still maps the product with an empty
            // collection name.
            try
            {
                var result = ApiHelper.GetShopeeApi(shopInfo).GetSingleCollectsList(collectId);
                ApiHelper.LoggerInfo("GetSingleCollectsList", string.Format("collectId:{0},shopId:{1}", collectId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));
                if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (msg == "Not Found")
                    {
                        return string.Empty;
                    }
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                }
                return result?.custom_collection?.title;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }

        #region 增加商品的集合(CollectsProduct)
        /// <summary>
        /// 添加商品的集合
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="collectionId"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool AddCollectsProduct(long productId, long collectionId, OnlineShop shopInfo)
        {
            try
            {
                // Links a product to a collection. Returns true when the response carries a
                // collect with positive product and collection ids. With an errors payload it
                // throws on a non-blank ErrorBase message and otherwise still returns true. With
                // neither a collect nor errors it returns false.
                AddCollectsProductRequest req = new AddCollectsProductRequest
                {
                    collect = new CollectInfo
                    {
                        product_id = productId,
                        collection_id = collectionId
                    }
                };
                var result = ApiHelper.GetShopeeApi(shopInfo).AddCollectsProduct(req);

                ApiHelper.LoggerInfo("AddCollectsProduct", string.Format("productId:{0},collection_id:{1},shopId:{2}", productId, collectionId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));

                if (result?.collect != null && result?.collect?.collection_id > 0 && result?.collect?.product_id > 0)
                {
                    return true;
                }
                else if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                    // An errors payload that ErrorBase reduces to a blank message is treated as
                    // success.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

        #region 上下架产品
        /// <summary>
        /// 上下架产品
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="published"></param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool ShelvesOnlineProduct(long productId, bool published, OnlineShop shopInfo)
        {
            try
            {
                // Sets the product's published state to the given flag. Any product in the
                // response counts as success, without checking its published field against the
                // flag. Errors follow the same rules as AddCollectsProduct.
                var result = ApiHelper.GetShopeeApi(shopInfo).ShelvesOnlineProduct(productId, published);
                ApiHelper.LoggerInfo("ShelvesOnlineProduct", string.Format("productId:{0},published:{1},shopId:{2}", productId, published, shopInfo.ShopIdentity), JsonConvert.SerializeObject(result));

                if (result?.product != null)
                {
                    return true;
                }
                else if (result?.errors != null)
                {
                    var msg = ApiHelper.ErrorBase(result.errors?.ToString());
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        throw new Exception(msg);
                    }
                    return true;
                }
                else
                {
                    // No product and no errors in the response, including a null response, means
                    // the change is reported as not made.
                    return false;
                }
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (ApiException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ApiHelper.RaiseLoginEvent(ex.Message, shopInfo));
            }
        }
        #endregion

    }
}
