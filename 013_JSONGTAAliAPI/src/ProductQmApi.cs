/*
 * Wraps the AliExpress product endpoints of the Qimen client for one online shop. Most methods
 * build a request, usually stamped with the shop's ShopIdentity, send it through
 * ApiHelper.GetQmApi, log it with ApiHelper.LoggerInfo and pass the response to
 * ApiHelper.HandleError before mapping it with ProductMapping. Instances are cached per shop id by
 * EnsureInstance, while category lookups share one static client, one static list and one lock
 * across every shop. Product reads go through GetProduct or GetProductInfo, which retry the query
 * and then add category names, promotions and group ids. Listing methods page through ids and
 * fetch details on five parallel workers. PublishNew resends post or edit calls while
 * ProductMapping.FilterInvalidAttr updates a shared counter, and GetProductCKG keeps a thirty-day
 * JSON cache of raw query responses on disk.
 */
using JSON.GTA.Ali.API.Process;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Api.Mapping;
using JSON.GTA.Api.Result;
using JSON.GTA.API.Contract;
using JSON.GTA.ComponentModel;
using JSON.GTA.Exceptions;
using JSON.GTA.Helper;
using Newtonsoft.Json;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// The only per-instance state is CurrentShop; all caches live in static fields, so instances
    /// for different shops share the category cache and its lock.
    /// </summary>
    public class ProductQmApi : IProductAPI, IMustHaveShopInfo
    {
        /// <summary>
        /// Starts signaled, so the first WaitOne in getCategory passes and resets it, and each
        /// later caller blocks until the finally block calls Set. This makes it a
        /// one-thread-at-a-time gate around the shared category client and list. It is not
        /// re-entrant: a thread that called WaitOne again before Set would block itself.
        /// </summary>
        private static AutoResetEvent _categoryAutoResetEvent = new AutoResetEvent(true);
        /// <summary>
        /// Shared category client. getCategory creates it lazily from whichever shop asks first,
        /// and PublishNew replaces it with a client for the publishing shop.
        /// </summary>
        private static IProductCategory2API _categroyApi;
        /// <summary>
        /// Process-wide cache of categories found by id. Entries are added only when a lookup
        /// returns a category and are never removed, and matching is on ID alone, whichever shop
        /// fetched the entry.
        /// </summary>
        private static List<AliProductCategory> _categroyList = new List<AliProductCategory>();

        /// <summary>
        /// Private so that instances come only from EnsureInstance, which keeps one per shop id.
        /// </summary>
        private ProductQmApi(OnlineShop shop)
        {
            this.CurrentShop = shop;
        }

        /// <summary>
        /// Instance cache keyed by ShopId. It is also the lock object in EnsureInstance.
        /// </summary>
        private static readonly Dictionary<long, IProductAPI> Dict = new Dictionary<long, IProductAPI>();

        /// <summary>
        /// Set once in the constructor. GetProductInfo writes Currency into this object, so that
        /// change shows up for every holder of the same OnlineShop reference.
        /// </summary>
        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// Returns the category for an id, first from _categroyList and otherwise from the shared
        /// client's GetPostCategoryById, caching any non-null result. The whole lookup, remote call
        /// included, runs under _categoryAutoResetEvent, so concurrent detail workers queue up
        /// here. A null from the remote call is returned and not cached, so an unknown id is
        /// fetched again on every call. currentShop is used only when the shared client does not
        /// exist yet.
        /// </summary>
        internal static AliProductCategory getCategory(long categroyId, OnlineShop currentShop)
        {
            _categoryAutoResetEvent.WaitOne();
            try
            {
                if (_categroyApi == null)
                {
                    _categroyApi = ProductCategoryQmApi.CreaceInstance(currentShop);
                }

                var category = _categroyList.FirstOrDefault(c => c.ID == categroyId);
                if (category == null)
                {
                    category = _categroyApi.GetPostCategoryById(categroyId);
                    if (category != null)
                    {
                        _categroyList.Add(category);
                    }
                }

                return category;
            }
            finally
            {
                // Set runs in finally so that an exception from the remote lookup still releases
                // the gate; otherwise every later lookup would wait forever.
                _categoryAutoResetEvent.Set();
            }
        }

        /// <summary>
        /// Returns the cached instance for shop.ShopId, creating it on first use. The lock makes
        /// the check and the add one step, so two threads asking for a new shop get the same
        /// object. A later call with a different OnlineShop object that has the same ShopId gets
        /// the instance holding the first object.
        /// </summary>
        public static IProductAPI EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                if (!Dict.TryGetValue(shop.ShopId, out var productApi))
                {
                    productApi = new ProductQmApi(shop);
                    Dict[shop.ShopId] = productApi;
                }

                return productApi;
            }
        }

        /// <summary>
        /// Builds the cache file path for a product: id 123 becomes ProductCache/123.json under the
        /// folder from GetShopDBPath(false). It creates the ProductCache folder if needed, but not
        /// the file.
        /// </summary>
        private string GetDataPath(long productId)
        {
            var productPath = Path.Combine(this.CurrentShop.GetShopDBPath(false), "ProductCache");
            if (!Directory.Exists(productPath))
            {
                Directory.CreateDirectory(productPath);
            }

            return Path.Combine(productPath, $"{productId}.json");
        }

        /// <summary>
        /// 产品磁盘缓存操作，30天误差，数据：砍单价、毛重
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public AliProduct GetProductCKG(long productId, bool isRefresh = false)
        {
            try
            {
                var path = GetDataPath(productId);
                var fileInfo = new FileInfo(path);
                // For a missing file, FileInfo.LastWriteTime reports 1 January 1601 (local time),
                // so the age is far above 30 days and the first call always queries the API.
                // Example: a file written 31 days ago is fetched again; one written 29 days ago is
                // read from disk unless isRefresh is set.
                if ((DateTime.Now - fileInfo.LastWriteTime).TotalDays > 30 || isRefresh)
                {
                    var request = new AliexpressOfferProductQueryRequest()
                    {
                        Id = this.CurrentShop.ShopIdentity,
                        ProductId = productId
                    };
                    var response = ApiHelper.GetQmApi(CurrentShop).OfferProductQuery(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    // The raw response is written before mapping, so the cache holds the full API
                    // payload, and the cached branch below rebuilds the same six fields from it.
                    File.WriteAllText(path, JsonConvert.SerializeObject(response));
                    var productCKG = new AliProduct()
                    {
                        GrossWeight = response.Result.GrossWeight.ToDouble(0.1),
                        CategoryId = response.Result.CategoryId.ToInt64(),
                        PackageLength = response.Result.PackageLength.ToInt32(),
                        PackageWidth = response.Result.PackageWidth.ToInt32(),
                        PackageHeight = response.Result.PackageHeight.ToInt32(),
                        ProductPrice = response.Result.ProductPrice.ToDouble()
                    };
                    // A zero product price falls back to the Max of the SKU prices; the cached
                    // branch repeats the same rule.
                    if (productCKG.ProductPrice == 0)
                    {
                        productCKG.ProductPrice =
                            response.Result.AeopAeProductSKUs.Max(s => s.SkuPrice).ToDouble();
                    }

                    return productCKG;
                }
                else
                {
                    // Any failure in reading, deserializing or mapping the cached file goes to the
                    // catch below, not to the outer logger.
                    try
                    {
                        var responseData =
                            JsonConvert.DeserializeObject<AliexpressOfferProductQueryResponse>(
                                File.ReadAllText(path));
                        var productCKG = new AliProduct()
                        {
                            GrossWeight = responseData.Result.GrossWeight.ToDouble(0.1),
                            CategoryId = responseData.Result.CategoryId.ToInt64(),
                            PackageLength = responseData.Result.PackageLength.ToInt32(),
                            PackageWidth = responseData.Result.PackageWidth.ToInt32(),
                            PackageHeight = responseData.Result.PackageHeight.ToInt32(),
                            ProductPrice = responseData.Result.ProductPrice.ToDouble()
                        };
                        if (productCKG.ProductPrice == 0)
                        {
                            productCKG.ProductPrice =
                                responseData.Result.AeopAeProductSKUs.Max(s => s.SkuPrice).ToDouble();
                        }

                        return productCKG;
                    }
                    catch
                    {
                        // Makes one forced refresh. With isRefresh true that call takes the API
                        // branch and never reaches this catch, so the recursion stops after one
                        // level. Its failures propagate through the outer catch.
                        return this.GetProductCKG(productId, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows with throw, which keeps the original stack. A failure in the
                // refresh call is logged once inside that call and again here.
                ApiHelper.Logger.DebugException($"获取产品：{productId} 失败！", ex);
                throw;
            }
        }

        /// <summary>
        /// 产品上传审核
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public string Findaeproductstatusbyid(long productId)
        {
            // Returns the status string from the response, or null when the response or its Result
            // is missing. No Success flag is checked.
            var request = new AliexpressPostproductRedefiningFindaeproductstatusbyidRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductId = productId
            };
            var response = ApiHelper.GetQmApi(CurrentShop).FindaeProductStatusbyid(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return response?.Result?.Status;
        }

        /// <summary>
        /// 增加子分组
        /// </summary>
        /// <param name="name"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool AddProductChildGroup(string name, long groupId)
        {
            // Creates a group named name under the parent group groupId. The result is true only
            // when Result.Success is true, so a null response or a null Result gives false.
            var request = new AliexpressPostproductCreateproductgroupRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                Name = name,
                ParentId = groupId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductCreateproductgroup(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// 修改产品属性
        /// </summary>
        /// <param name="product"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public bool EditProductAttr(AliProduct product, Field field)
        {
            // Chooses the endpoint by field.SmtName. Only "categoryId" uses the call that sends
            // the category id, the properties and the SKUs together, each built by ProductMapping
            // from product. Every other value sends only the category attributes from
            // ProductMapping.EditProAttr.
            switch (field.SmtName)
            {
                case "categoryId":
                    var request = new AliexpressPostproductEditproductcidattidskuRequest()
                    {
                        Id = this.CurrentShop.ShopIdentity,
                        CategoryId = product.CategoryId,
                        ProductId = product.ProductId,
                        ProductProperties_ = ProductMapping.EditProductAttrMapping(product),
                        ProductSkus_ = ProductMapping.EditSkuAttrMapping(product, this.CurrentShop),
                    };
                    var response = ApiHelper.GetQmApi(CurrentShop).PostproductEditproductcidattidsku(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    // A non-empty ErrorMessage is raised as AliApiException even when HandleError
                    // returned normally. Otherwise the result is true only if Result.Success is
                    // true, so callers get true, false or an exception. The other edit methods
                    // below follow the same pattern.
                    if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
                    {
                        throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                            response.Result.ErrorMessage);
                    }

                    if (response == null) return false;
                    return response.Result?.Success == true;

                default:
                    var proAttrRequest = new AliexpressPostproductEditproductcategoryattributRequest()
                    {
                        Id = this.CurrentShop.ShopIdentity,
                        ProductId = product.ProductId,
                        ProductCategoryAttributes_ = ProductMapping.EditProAttr(product)
                    };
                    var proAttrResponse =
                        ApiHelper.GetQmApi(CurrentShop).PostproductEditproductcategoryattribut(proAttrRequest);
                    ApiHelper.LoggerInfo(proAttrRequest.GetApiName(), proAttrRequest.GetParameters(), proAttrResponse);
                    ApiHelper.HandleError(proAttrResponse, CurrentShop);

                    if (!string.IsNullOrEmpty(proAttrResponse?.Result?.ErrorMessage))
                    {
                        throw new AliApiException(proAttrRequest.GetApiName(), proAttrResponse.Result.ErrorCode,
                            proAttrResponse.Result.ErrorMessage);
                    }

                    if (proAttrResponse == null) return false;
                    return proAttrResponse.Result?.Success == true;
            }
        }

        /// <summary>
        /// 编辑产品单个字段
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldvalue"></param>
        /// <returns></returns>
        public bool EditSimpleProductFiled(long productId, string fieldName, string fieldvalue)
        {
            // Sends one field name and its value, both as strings, for the product. Error handling
            // is the same as in EditProductAttr.
            var request = new AliexpressPostproductEditsimpleproductfiledRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                FiedName = fieldName,
                Fiedvalue = fieldvalue,
                ProductId = productId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductEditsimpleproductfiled(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                    response.Result.ErrorMessage);
            }

            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// 设置sizeCharId
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="sizeCharId"></param>
        /// <returns></returns>
        public bool EditSizeChartId(long productId, long sizeCharId)
        {
            // Attaches size chart sizeCharId to the product. Unlike most edit calls, success is
            // read from Result.IsSuccess.
            var request = new AliexpressPostproductSetsizechartRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductId = productId,
                SizechartId = sizeCharId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductSetsizechart(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                    response.Result.ErrorMessage);
            }

            if (response == null) return false;
            return response.Result?.IsSuccess == true;
        }

        /// <summary>
        /// 商品履约不达标查询
        /// </summary>
        /// <param name="page_size"></param>
        /// <param name="current_page"></param>
        /// <returns></returns>
        public List<DRSProduct> Querydsrddisputeproductlist(int page_size, int current_page)
        {
            // The query travels as one JSON string in Param1. Newtonsoft keeps the anonymous
            // property names, so page_size 20 and current_page 1 give
            // {"member_id":…,"page_size":20,"current_page":1}, with member_id taken from
            // ShopIdentity.
            var param = new
            {
                member_id = CurrentShop.ShopIdentity,
                page_size, current_page
            };
            var request = new AliexpressMerchantRedefiningQuerydsrddisputeproRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                Param1 = JsonConvert.SerializeObject(param)
            };
            var response = ApiHelper.GetQmApi(CurrentShop).Querydsrddisputeproductlist(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            // This response reports errors in ErrorMsg rather than ErrorMessage. When ErrorMsg is
            // empty, the whole response goes to ProductMapping.Mapping.
            if (!string.IsNullOrEmpty(response?.Result?.ErrorMsg))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                    response.Result.ErrorMsg);
            }

            return ProductMapping.Mapping(response);
        }

        /// <summary>
        /// 修改SKU的库存
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="skuOptions"></param>
        /// <returns></returns>
        public bool EditSKUStocks(long productId, AliProductSkuOption[] skuOptions)
        {
            // An empty array is rejected the same way as null, and every option must belong to
            // productId. Both checks throw ArgumentNullException; the second adds a message.
            if (skuOptions == null || skuOptions.Length == 0)
            {
                throw new ArgumentNullException(nameof(skuOptions));
            }

            foreach (var skuOption in skuOptions)
            {
                if (skuOption.ProductId != productId)
                {
                    throw new ArgumentNullException(nameof(skuOptions), "skuOptions的产品Id必须与productId参数一致。");
                }
            }

            var request = new AliexpressPostproductEditmutilpleskustocksRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductId = productId
            };

            var sbSkuStocks = new System.Text.StringBuilder();
            sbSkuStocks.Append('{');
            var isFirst = true;
            foreach (var skuOption in skuOptions)
            {
                // isFirst puts a comma before every entry except the first; isFirstSkuPL does the
                // same with ';' inside a key.
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    sbSkuStocks.Append(",");
                }

                sbSkuStocks.Append("\"");
                if (skuOption.SkuPropertyList != null && skuOption.SkuPropertyList.Length > 0)
                {
                    var isFirstSkuPL = true;
                    foreach (var skuPL in skuOption.SkuPropertyList)
                    {
                        if (isFirstSkuPL)
                        {
                            isFirstSkuPL = false;
                        }
                        else
                        {
                            sbSkuStocks.Append(";");
                        }

                        sbSkuStocks.AppendFormat("{0}:{1}", skuPL.AttrId, skuPL.AttrValueId);
                    }
                }
                else
                {
                    sbSkuStocks.Append("<none>");
                }

                sbSkuStocks.AppendFormat("\":{0}", skuOption.TargetIpmSkuStock);
            }

            sbSkuStocks.Append("}");

            request.SkuStocks = sbSkuStocks.ToString();

            var response = ApiHelper.GetQmApi(CurrentShop).PostproductEditmutilpleskustocks(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode,
                    response.Result.ErrorMessage);
            }

            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// 编辑产品多语言
        /// </summary>
        /// <param name="deTailLocale"></param>
        /// <param name="subject"></param>
        /// <param name="locale"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool EditMultilingual(DeTailLocale deTailLocale, CommonModel subject, Locale locale, long? productId)
        {
            // count limits the audit-pending retry below to one extra call.
            int count = 0;
            // productId is nullable. Under lifted comparison a null value compares false against
            // 0L, so null passes this check; only zero or negative ids throw.
            if (productId <= 0L) throw new ArgumentNullException(nameof(productId), "产品线上id为空");
            var request = new AliexpressPostproductEditmultilanguageproductRequest()
            {
                ProductId = productId,
                Id = this.CurrentShop.ShopIdentity,
                AeopAEProductMultilanguageInfo_ =
                    new AliexpressPostproductEditmultilanguageproductRequest.
                        AeopAeProductMultilanguageInfoDomain()
                    {
                        Locale = locale.ToString(),
                        Subject = subjectConvert(subject),
                        Detail = deTailLocaleConvert(deTailLocale, true),
                        MobileDetail = deTailLocaleConvert(deTailLocale, false)
                    }
            };
            AliexpressPostproductEditmultilanguageproductResponse response;
            // If the edit is refused with PRODUCT_IN_AUDIT_PENDING, the same request is sent once
            // more after 2 seconds. Because count must be below 1, at most two calls are made. Any
            // other outcome, or a second audit-pending reply, leaves the loop and reaches the
            // error check below.
            while (true)
            {
                response = ApiHelper.GetQmApi(CurrentShop).PostproductEditmultilanguageproduct(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);

                if (response?.Result?.ErrorMessage?.Contains("PRODUCT_IN_AUDIT_PENDING") == true && count < 1)
                {
                    count++; Thread.Sleep(2000); continue;
                }
                break;
            }

            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                    response.Result.ErrorMessage);
            }
            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// Returns the subject's Value, or null when no subject is given.
        /// </summary>
        public string subjectConvert(CommonModel subject)
        {
            if (subject == null) return null;
            return subject.Value;
        }

        /// <summary>
        /// Picks WebDetail when isWebdescribe is true and MobileDetail otherwise, and converts
        /// either one with ProductDetailNew.ToConvertString(…, true). A null deTailLocale gives
        /// null, so EditMultilingual then sends null for both detail fields.
        /// </summary>
        public string deTailLocaleConvert(DeTailLocale deTailLocale, bool isWebdescribe)
        {
            if (deTailLocale == null) return null;
            if (isWebdescribe)
                return ProductDetailNew.ToConvertString(deTailLocale.WebDetail, true);
            else
                return ProductDetailNew.ToConvertString(deTailLocale.MobileDetail, true);
        }

        /// <summary>
        ///编辑sku的价格
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="skuOption"></param>
        /// <returns></returns>
        public bool EditSKUPrices(long productId, AliProductSkuOption skuOption)
        {
            // Checks only that the option belongs to productId. A mismatch throws
            // ArgumentNullException with a message.
            if (skuOption.ProductId != productId)
            {
                throw new ArgumentNullException(nameof(skuOption), "skuOption的产品Id必须与productId参数一致。");
            }

            var request = new AliexpressPostproductEditsingleskupriRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductId = productId,
            };

            // Builds the SKU id in the same form as the stock keys in EditSKUStocks: pairs (1,2)
            // and (3,4) give "1:2;3:4".
            string skuid = "";
            if (skuOption.SkuPropertyList != null && skuOption.SkuPropertyList.Length > 0)
            {
                bool isFirstSkuPL = true;
                foreach (var skuPL in skuOption.SkuPropertyList)
                {
                    if (isFirstSkuPL)
                    {
                        isFirstSkuPL = false;
                    }
                    else
                    {
                        skuid += ";";
                    }

                    skuid += $"{skuPL.AttrId}:{skuPL.AttrValueId}";
                }
            }

            request.SkuId = skuid;
            if (string.IsNullOrWhiteSpace(skuid))
            {
                request.SkuId = "<none>";
            }

            // Both prices are sent as the text from their ToString.
            request.SkuPrice = skuOption.Price.ToString();
            request.SalePrice = skuOption.SalePrice.ToString();

            var response = ApiHelper.GetQmApi(CurrentShop).PostproductEditsingleskupri(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(),
                    response.Result.ErrorMessage);
            }

            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// 延长在线时间
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool EnlargeProdcutRenewExpire(long? productId)
        {
            // Asks the server to renew the product's expiry. No ErrorMessage check follows
            // HandleError here; the result rests on Result.IsSuccess alone.
            var request = new AliexpressPostproductRenewexpireRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductId = productId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductRenewexpire(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (response == null) return false;
            return response.Result?.IsSuccess == true;
        }

        /// <summary>
        /// 查询违禁词
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="title"></param>
        /// <param name="productProperties"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        public ProhibitedInfo[] FindAeProductProhibitedWords(long categoryId, string title,
            string[] productProperties,
            string detail)
        {
            // Splits the properties into chunks of at most 100, each serialized as a JSON array.
            // index = Length / 100 + 1, so 250 properties give 3 chunks of 100, 100 and 50.
            // Exactly 200 also give index 3, but the third chunk is empty and the Any check skips
            // it.
            var productPropertiesList = new List<string>();
            if (productProperties != null && productProperties.Any())
            {
                var index = productProperties.Length / 100 + 1;
                for (var i = 0; i < index; i++)
                {
                    var productPropertiesItem = productProperties.Skip(i * 100)?.Take(100)?.ToList();
                    if (productPropertiesItem != null && productPropertiesItem.Any())
                    {
                        productPropertiesList.Add(JsonConvert.SerializeObject(productPropertiesItem));
                    }
                }
            }

            var result = new List<ProhibitedInfo>();
            // Each chunk is checked in its own request carrying the same title and detail, and the
            // hits from all requests are added to one result.
            if (productPropertiesList.Any())
            {
                foreach (var productPropertiesItem in productPropertiesList)
                {
                    var request = new AliexpressPostproductFindproductprohibitedwordsRequest()
                    {
                        Id = this.CurrentShop.ShopIdentity,
                        CategoryId = categoryId,
                        Detail = detail,
                        ProductProperties = productPropertiesItem,
                        Title = title
                    };
                    var response =
                        ApiHelper.GetQmApi(CurrentShop).PostproductFindproductprohibitedwords(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    result.AddRange(ProductMapping.Mapping(response));
                }
            }
            else
            {
                // With null or empty properties, one request is still sent. SerializeObject gives
                // "null" for null and "[]" for an empty array.
                var request = new AliexpressPostproductFindproductprohibitedwordsRequest()
                {
                    Id = this.CurrentShop.ShopIdentity,
                    CategoryId = categoryId,
                    Detail = detail,
                    ProductProperties = JsonConvert.SerializeObject(productProperties),
                    Title = title
                };
                var response = ApiHelper.GetQmApi(CurrentShop).PostproductFindproductprohibitedwords(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                result.AddRange(ProductMapping.Mapping(response));
            }

            return result.ToArray();
        }

        /// <summary>
        /// 获取产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AliProduct GetProduct(long productId)
        {
            // index counts retries: the first attempt plus up to three more, four queries in all.
            int index = 0;
            while (true)
            {
                var request = new AliexpressOfferProductQueryRequest()
                {
                    Id = this.CurrentShop.ShopIdentity,
                    ProductId = productId
                };
                // The query runs before the try, so an exception thrown by the call itself leaves
                // the method at once without a retry. Failures in HandleError, mapping and the
                // enrichment steps are retried, and each retry queries the product again.
                var response = ApiHelper.GetQmApi(CurrentShop).OfferProductQuery(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                try
                {
                    ApiHelper.HandleError(response, CurrentShop);
                    var product = ProductMapping.Mapping(response);

                    // Fills the English and Chinese trade names from the category cache. A
                    // category that cannot be found leaves them unset.
                    var cate = getCategory(product.CategoryId, CurrentShop);
                    if (cate != null)
                    {
                        product.ProductRefrence.TradeName = cate.EnName;
                        product.ProductRefrence.TradeNameCN = cate.CnName;
                    }

                    var requestActive = new AliexpressMarketingStorepromotionsQuerybyproducRequest()
                    {
                        ProductId = productId
                    };
                    var responseActive = ApiHelper.GetQmApi(CurrentShop)
                        .MarketingStorepromotionsQuerybyproduc(requestActive);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    // Each promotion becomes two lines, "活动名称:name(id):" and then "start -- end",
                    // and the promotions are joined with CRLF into Activitys.
                    if (responseActive.PromotionList != null && responseActive.PromotionList.Any())
                    {
                        List<string> actives = new List<string>();
                        foreach (var promotionItem in responseActive.PromotionList)
                        {
                            var active = $"活动名称:{promotionItem.PromotionName}({promotionItem.PromotionId}):\r\n" +
                                         $"{promotionItem.StartTime} -- {promotionItem.EndTime}";
                            actives.Add(active);
                        }

                        product.Activitys = string.Join("\r\n", actives);
                    }

                    // GetProductGroupIds returns null on any failure, so a group lookup error
                    // never triggers a retry here; it only leaves GroupIds unset.
                    var groupIds = this.GetProductGroupIds(productId);
                    if (groupIds != null && groupIds.Any())
                    {
                        product.GroupIds = new SortReadOnlyCollection<long>(groupIds);
                    }

                    return product;
                }
                catch (UnauthorizedException)
                {
                    // Authorization failures are rethrown unchanged before the broader handlers
                    // can see them, so they are never retried.
                    throw;
                }
                catch (AliApiException ex)
                {
                    // Error code 10024000 is rethrown without retry. The login-required message is
                    // rethrown as a plain Exception carrying only the message. Other API errors
                    // retry until index reaches 3, and then the last one is rethrown.
                    ApiHelper.Logger.DebugException($"产品同步失败,产品id：{productId}！", ex);
                    if (ex.ErrorCode == "10024000")
                    {
                        throw ex;
                    }

                    if (ex.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(ex.Message);
                    }

                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Other failures, for example from mapping or the promotion call, use the same
                    // retry count but end in a generic Exception whose inner exception is the last
                    // error.
                    ApiHelper.Logger.DebugException($"产品同步失败,产品id：{productId}！", ex);
                    if (ex.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(ex.Message);
                    }

                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw new Exception("产品同步失败，请稍后重试！", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 获取分组
        /// </summary>
        /// <returns></returns>
        public AliProductGroup[] GetProductGroupList()
        {
            // Fetches the shop's product groups in one call and maps them, with no paging or
            // caching.
            var request = new AliexpressProductProductgroupsGetRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).ProductProductgroupsGet(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            return ProductMapping.Mapping(response);
        }

        /// <summary>
        /// 根据分类ID获取尺码表信息
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductSizeChart[] GetSizeChartInfoByCategoryId(long categoryId)
        {
            var result = new List<ProductSizeChart>();
            var request = new AliexpressPostproductGetsizechartinfobycategoryiRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                CategoryId = categoryId
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductGetsizechartinfobycategoryi(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // A missing Result is reported as AliApiException with an empty code, not as an empty
            // array. A present Result is mapped even if it holds no charts.
            if (response.Result != null)
            {
                result.AddRange(ProductMapping.Mapping(response));
            }
            else
            {
                throw new AliApiException(request.GetApiName(), "", "请求数据失败，请重试");
            }

            return result.ToArray();
        }

        /// <summary>
        /// 下架产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool OfflineAeProduct(long productId)
        {
            // ProductIds takes a string; here it is the one id as text, so 123 becomes "123".
            var request = new AliexpressPostproductOfflineaeproductRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductIds = productId.ToString()
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductOfflineaeproduct(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (response == null) return false;
            return response.Result?.Success == true;
        }

        /// <summary>
        /// 上架产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool OnlineAeProduct(long productId)
        {
            var request = new AliexpressPostproductOnlineaeproductRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                ProductIds = productId.ToString()
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PostproductOnlineaeproduct(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (response == null) return false;
            // Here Success goes through ToBoolean before the comparison, while OfflineAeProduct
            // compares Success directly.
            return response.Result?.Success?.ToBoolean() == true;
        }

        /// <summary>
        /// 设置产品所在分组
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="groupIds"></param>
        /// <returns></returns>
        public long[] SetProductGroupIds(long productId, ReadOnlyCollection<long> groupIds)
        {
            // index counts 30009999 retries, and retryExhausted records that they ran out, which
            // changes the error handling after the loop.
            int index = 0;
            bool retryExhausted = false;
            AliexpressPostproductSetgroupsResponse response;
            while (true)
            {
                // GroupIds joins the ids with commas, so [11, 22] becomes "11,22".
                var request = new AliexpressPostproductSetgroupsRequest()
                {
                    Id = this.CurrentShop.ShopIdentity,
                    ProductId = productId,
                    GroupIds = string.Join(",", groupIds)
                };
                response = ApiHelper.GetQmApi(CurrentShop).PostproductSetgroups(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // Error 30009999 is retried after a 3-second pause. Calls 1 to 3 each sleep and
                // increment index, and a fourth 30009999 sets retryExhausted. That makes at most
                // four calls and nine seconds of waiting. Any other result leaves the loop at
                // once.
                if (response?.Result?.ErrorCode == "30009999")
                {
                    if (index >= 3)
                    {
                        retryExhausted = true;
                        break;
                    }
                    index++;
                    Thread.Sleep(3000); //30009999处理
                }
                else
                {
                    break;
                }
            }

            // After the retries run out, the error message is not raised. The method falls through
            // and returns whatever TargetList holds.
            if (!retryExhausted && !string.IsNullOrWhiteSpace(response?.Result?.ErrorMessage))
            {
                throw new Exception("错误代码:"+response?.Result?.ErrorCode+",错误原因:"+response?.Result?.ErrorMessage+"");
            }
            // TargetList entries are converted with ToInt64. A missing or empty list gives an
            // empty array, never null.
            string[] groupStrings = response?.Result?.TargetList?.ToArray();
            if (groupStrings != null && groupStrings.Any())
            {
                return groupStrings.Select(s => s.ToInt64()).ToArray();
            }
            else
            {
                return new long[0];
            }
        }

        /// <summary>
        /// 获取产品
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="total"></param>
        /// <param name="pageSize"></param>
        /// <param name="onlineState"></param>
        /// <param name="productIds"></param>
        /// <param name="groupId"></param>
        /// <param name="subject"></param>
        /// <param name="detailsEntities"></param>
        /// <returns></returns>
        public AliProduct[] GetProducts(int currentPage, out int total,
            int pageSize, ProductOnlineState? onlineState, long[] productIds = null, long? groupId = null,
            string subject = null, ObservableCollection<FailureDetailsEntity> detailsEntities = null)
        {
            // Explicit ids bypass paging. Each id is fetched in turn with GetProductInfo, whose
            // failures propagate out of this method, and null entries are dropped.
            if (productIds != null && productIds.Any())
            {
                List<AliProduct> products = new List<AliProduct>();
                foreach (var productId in productIds)
                {
                    products.Add(this.GetProductInfo(productId: productId));
                }
                total = 1;
                return products.Where(p => p != null)?.ToArray();
            }

            // index allows three retries of the page query after the first attempt.
            int index = 0;
            while (true)
            {
                var request = new AliexpressPostproductFindproductinfolistqueryRequest()
                {
                    Id = this.CurrentShop.ShopIdentity
                };
                var productInfo =
                    new AliexpressPostproductFindproductinfolistqueryRequest.AeopAeProductListQueryDomain()
                    {
                        CurrentPage = currentPage,
                        GroupId = groupId,
                        PageSize = pageSize
                    };
                // A null onlineState leaves ProductStatusType null; otherwise the enum value is
                // sent as its ToString text.
                productInfo.ProductStatusType = onlineState?.ToString();
                productInfo.Subject = subject;
                request.AeopAEProductListQuery_ = productInfo;
                var response = ApiHelper.GetQmApi(CurrentShop).PostproductFindproductinfolistquery(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                try
                {
                    ApiHelper.HandleError(response, CurrentShop);
                    // Success false becomes an AliApiException built from SubCode and SubMessage,
                    // so it goes into the retry below.
                    if (response != null && response.Result?.Success == false)
                    {
                        throw new AliApiException(request.GetApiName(), response.SubCode, response.SubMessage);
                    }

                    // total comes from ProductCount and defaults to 0. Details for this page's ids
                    // are fetched inside the try, so a failure there also retries the whole page.
                    total = (int)(response?.Result?.ProductCount ?? 0);
                    long[] productIdLsit =
                        response?.Result?.AeopAEProductDisplayDTOList?.Select(s => s.ProductId)
                            ?.ToArray();
                    return this.syncSetProductDetail(productIdLsit, detailsEntities);
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same policy as GetProduct without the error-code checks. The login-required
                    // message is rethrown at once; anything else gets up to three retries and then
                    // a generic Exception that wraps the last error.
                    ApiHelper.Logger.DebugException("同步产品失败！", ex);
                    if (ex.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(ex.Message);
                    }

                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw new Exception("同步产品失败，请稍后重试！", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 设置详细
        /// </summary>
        /// <param name="productIds"></param>
        /// <param name="detailsEntities"></param>
        /// <returns></returns>
        private AliProduct[] syncSetProductDetail(long[] productIds,
            ObservableCollection<FailureDetailsEntity> detailsEntities)
        {
            List<AliProduct> aliProducts = new List<AliProduct>();
            if (productIds != null && productIds.Any())
            {
                // Details are fetched with five concurrent workers. The task manager keeps each
                // successful product, so the order of the result follows completion, not the
                // order of ids.
                using (var tasksManager = new Multitask<long, AliProduct>(5, productIds, proId =>
                {
                    try
                    {
                        return this.GetProductInfo(proId);
                    }
                    catch (Exception ex)
                    {
                        // A failed id is recorded in detailsEntities when a collection was given,
                        // and the exception is then rethrown to the task manager.
                        if (detailsEntities != null)
                        {
                            detailsEntities.Add(new FailureDetailsEntity(proId, ex.Message, this.CurrentShop));
                        }

                        throw ex;
                    }
                }))
                {
                    tasksManager.WaitAll();
                    aliProducts.AddRange(tasksManager.FinishDatas);
                }
            }

            // Null products are filtered out before returning. A null or empty id list gives an
            // empty array.
            return aliProducts.Where(p => p != null).ToArray();
        }

        /// <summary>
        /// 上传产品视频
        /// </summary>
        /// <param name="videoUrl"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public string UgcProductVideoUpload(string videoUrl, long? productId)
        {
            // Uploads a video by URL with MediaType "video". The result is an empty string on
            // success and the server's Message on failure.
            var request = new AliexpressUgcProductVideoUploadRequest()
            {
                Id = this.CurrentShop.ShopIdentity,
                MediaType = "video",
                VideoFileUrl = videoUrl,
                ProductId = productId
            };
            var response = ApiHelper.GetQmApi(CurrentShop).UgcProductVideoUpload(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            if (!response.Result.Success)
            {
                return response.Result.Message;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This overload takes raw bytes and a key, ignores the shop and the product, and hands
        /// both to ApiHelper.UploadFileByVideo.
        /// </summary>
        public bool UgcProductVideoUpload(byte[] datas, string key)
        {
            return ApiHelper.UploadFileByVideo(datas, key);
        }

        /// <summary>
        /// 获取草稿箱产品详细
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AliProduct GetDraftProductDetail(long productId)
        {
            // The draft request carries only ProductId, without the shop identity, and its errors
            // go through the HandleError overload that takes no shop.
            var request = new AliexpressOfferDraftproductGetRequest()
            {
                ProductId = productId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).OfferDraftproductGet(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            try
            {
                ApiHelper.HandleError(response);
                if (response.Result == null)
                {
                    throw new AliApiException(request.GetApiName(), response.SubCode, response.SubMessage);
                }

                var product = ProductMapping.Mapping(response);
                var cate = getCategory(product.CategoryId, this.CurrentShop);
                if (cate != null)
                {
                    product.ProductRefrence.TradeName = cate.EnName;
                    product.ProductRefrence.TradeNameCN = cate.CnName;
                }

                return product;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing Result and authorization errors, is rethrown
                // wrapped in one generic Exception with the original as the inner exception. There
                // is no retry here.
                throw new Exception("草稿箱产品同步失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 草稿箱 - 获取
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public AliProduct[] GetDraftProductList(int currentPage, int pageSize, out int total,
            long[] productIds = null)
        {
            // total is set to 0 first so that the explicit-ids path, which returns early, still
            // assigns it.
            total = 0;
            List<AliProduct> aliProducts = new List<AliProduct>();
            if (productIds != null && productIds.Any())
            {
                // Ids are fetched one at a time. A failed draft throws out of the loop, and nulls
                // are not filtered.
                foreach (var productId in productIds)
                {
                    aliProducts.Add(this.GetDraftProductDetail(productId));
                }

                return aliProducts?.ToArray();
            }

            int index = 0;

            while (true)
            {
                var request = new AliexpressOfferDraftproductsGetRequest()
                {
                    AeopAEProductListQuery_ =
                        new AliexpressOfferDraftproductsGetRequest.AeopAeProductListQueryDomain()
                        {
                            CurrentPage = currentPage,
                            PageSize = pageSize
                        }
                };
                var response = ApiHelper.GetQmApi(CurrentShop).OfferDraftproductsGet(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                try
                {
                    ApiHelper.HandleError(response);

                    // A missing display list is raised as AliApiException and retried like any
                    // other failure.
                    if (response?.Result?.AeopAEProductDisplayDTOList == null)
                    {
                        throw new AliApiException(request.GetApiName(), response?.SubCode, response?.SubMessage);
                    }

                    long[] productIdLsit =
                        response?.Result?.AeopAEProductDisplayDTOList?.Select(s => s.ProductId)?.ToArray();
                    // ProductCount is read without a null check because the display-list test
                    // above has already shown that Result is present.
                    total = (int)response.Result.ProductCount;

                    return this.SyncSetDraftProductDetail(productIdLsit);
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Unlike GetProducts, there is no login-message check: every failure other
                    // than authorization is retried up to three times and then wrapped.
                    ApiHelper.Logger.DebugException("同步产品失败！", ex);
                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw new Exception("同步产品失败，请稍后重试！", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 草稿箱 - 设置详细
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        private AliProduct[] SyncSetDraftProductDetail(long[] productIds)
        {
            List<AliProduct> aliProducts = new List<AliProduct>();
            if (productIds != null && productIds.Any())
            {
                // Runs GetDraftProductDetail on five workers like syncSetProductDetail, but
                // records no failures and does not filter nulls.
                using (var tasksManager = new Multitask<long, AliProduct>(5, productIds, proId =>
                {
                    return this.GetDraftProductDetail(proId);
                }))
                {
                    tasksManager.WaitAll();
                    aliProducts.AddRange(tasksManager.FinishDatas);
                }
            }

            return aliProducts.ToArray();
        }

        /// <summary>
        /// Returns the ids of the groups the product belongs to, or an empty array when it has
        /// none. Any failure gives null, including a missing Result, because the catch swallows
        /// every exception; callers check for both null and empty.
        /// </summary>
        public long[] GetProductGroupIds(long productId)
        {
            var request =
                new AliexpressRedefiningQueryproductgroupidbyproductRequest()
                {
                    ProductId = productId
                };
            var response = ApiHelper.GetQmApi(CurrentShop).RedefiningQueryproductgroupidbyproduct(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            try
            {
                ApiHelper.HandleError(response);

                if (response.Result == null)
                {
                    throw new AliApiException(request.GetApiName(), response.SubCode, response.SubMessage);
                }

                List<long> groupIds = new List<long>();
                if (response.Result.TargetList != null && response.Result.TargetList.Any())
                {
                    foreach (var item in response.Result.TargetList)
                    {
                        groupIds.Add(item.GroupId);
                    }
                }

                return groupIds?.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts a new product or edits an existing one, and records the outcome on product itself.
        /// count and invalidAttrList are passed by ref to ProductMapping.FilterInvalidAttr after
        /// every call. The loop ends only when count exceeds 10, so FilterInvalidAttr alone decides
        /// how many times the request is sent.
        /// </summary>
        public bool PublishNew(AliProduct product, bool isMultilin = false)
        {
            int count = 0;
            List<string> invalidAttrList = new List<string>();
            AliexpressOfferProductPostRequest request;
            AliexpressOfferProductPostResponse response;
            while (true)
            {
                // The edit path is taken only when the product already has a ProductId and its
                // OnlineState is neither 下线 nor 警示. A product without an id, or in either of those
                // states, is posted as new.
                if (product.ProductId != null && product.OnlineState != ProductOnlineState.下线
                                              && product.OnlineState != ProductOnlineState.警示)
                {
                    var editRequest = new AliexpressOfferProductEditRequest()
                    {
                        Id = this.CurrentShop.ShopIdentity,
                        AeopAEProduct_ = ProductMapping.NewEditMapping(product, isMultilin, this.CurrentShop)
                    };
                    var editResponse = ApiHelper.GetQmApi(CurrentShop).OfferProductEdit(editRequest);
                    ApiHelper.LoggerInfo(editRequest.GetApiName(), editRequest.GetParameters(), editResponse);
                    // Runs after each edit response. The edit request is rebuilt from product at
                    // the top of every pass, so changes made here reach the next attempt.
                    ProductMapping.FilterInvalidAttr(product, CurrentShop, editResponse.SubCode, editResponse.SubMessage,
                        ref count, ref invalidAttrList);
                    // Once count passes 10, the edit result is final. HandleError runs, a
                    // SubMessage becomes AliApiException with the invalid attribute names
                    // appended, and a positive returned ProductId marks the product 正常 and 审核中.
                    if (count > 10)
                    {
                        string invalidInfo = string.Empty;
                        if (invalidAttrList != null && invalidAttrList.Any())
                        {
                            // Duplicates are removed with Distinct and the names joined with "、",
                            // so names a, b, a give " 无效系统属性：a、b".
                            invalidInfo = " 无效系统属性：" + string.Join("、", invalidAttrList.Distinct());
                        }

                        ApiHelper.HandleError(editResponse, CurrentShop);
                        if (!string.IsNullOrEmpty(editResponse?.SubMessage))
                        {
                            throw new AliApiException(editRequest.GetApiName(), editResponse.SubCode,
                                 editResponse.SubMessage + invalidInfo);
                        }

                        // A null Result makes the lifted comparison false, which counts as
                        // failure.
                        var success = editResponse.Result?.ProductId > 0;
                        if (success)
                        {
                            product.ProductId = editResponse.Result.ProductId;
                            product.LocalState = LocalState.正常;
                            product.ErrorMessage = string.Empty;
                            product.OnlineState = ProductOnlineState.审核中;
                        }
                        else
                        {
                            // The failure state is written onto product before the throw, so a
                            // caller holding the product sees 失败 and the message even when the
                            // exception propagates.
                            product.LocalState = LocalState.失败;
                            product.ErrorMessage = editResponse?.SubMessage;
                            if (!string.IsNullOrEmpty(editResponse?.SubMessage))
                            {
                                throw new AliApiException(editRequest.GetApiName(), editResponse.SubCode,
                                    editResponse.SubMessage + invalidInfo);
                            }
                        }

                        return success;
                    }

                    // count is still 10 or less, so the edit is sent again.
                    continue;
                }

                // Forecasts categories from the subject and the first image with a non-blank
                // ImageUri. Any failure is ignored and leaves cats null, so NewPostMapping gets
                // null instead of forecast ids.
                List<AliProductCategory> cats = null;
                try
                {
                    // Replaces the static shared client with one for this shop; later getCategory
                    // calls, from any shop, use it.
                    _categroyApi = ProductCategoryQmApi.CreaceInstance(this.CurrentShop);
                    cats = _categroyApi.CategoryForecast(product.Subject, product.Images
                        ?.Where(s => s != null && !string.IsNullOrWhiteSpace(s.ImageUri))
                        ?.FirstOrDefault()?.ImageUri);
                }
                catch
                {
                }

                request = new AliexpressOfferProductPostRequest()
                {
                    Id = this.CurrentShop.ShopIdentity,
                    AeopAEProduct_ = ProductMapping.NewPostMapping(product, isMultilin, this.CurrentShop,
                        cats?.Select(s => s.ID).ToArray()),
                };
                response = ApiHelper.GetQmApi(CurrentShop).OfferProductPost(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ProductMapping.FilterInvalidAttr(product, CurrentShop, response.SubCode, response.SubMessage,
                    ref count, ref invalidAttrList);
                // Post attempts, like edits, repeat until count exceeds 10. Only the post path
                // leaves the loop with break, and its last response is judged after the loop.
                if (count > 10)
                {
                    break;
                }
            }

            string invalidInfo1 = string.Empty;
            if (invalidAttrList != null && invalidAttrList.Any())
            {
                invalidInfo1 = " 无效系统属性：" + string.Join("、", invalidAttrList.Distinct());
            }

            ApiHelper.HandleError(response, CurrentShop);
            // Success means a positive ProductId in the post result. That id is copied onto
            // product together with the states 正常 and 审核中.
            var iisopen = response != null && response?.Result?.ProductId > 0;
            if (iisopen)
            {
                product.ProductId = response.Result.ProductId;
                product.LocalState = LocalState.正常;
                product.ErrorMessage = string.Empty;
                product.OnlineState = ProductOnlineState.审核中;
            }
            else
            {
                product.LocalState = LocalState.失败;
                product.ErrorMessage = response?.SubMessage;
                // A particular SubMessage that names this shop's ShopIdentity is replaced by a
                // purchase-prompt message and returns false without an exception. Any other
                // non-empty SubMessage throws with the invalid attribute names appended.
                if (response?.SubMessage == "店铺“" + CurrentShop.ShopIdentity + "”刊登新产品频率太高，请联系客服。")
                {
                    product.ErrorMessage = "请付费购买功能后，再使用！若已购买，请重新发布";
                    return false;
                }

                if (!string.IsNullOrEmpty(response?.SubMessage))
                {
                    throw new AliApiException(request.GetApiName(), response.SubCode.ToString(),
                        response.SubMessage + invalidInfo1);
                }
            }

            // Without an exception, false comes back only for that special message or when the
            // failed response has an empty SubMessage.
            return iisopen;
        }

        /// <summary>
        /// 采集产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AliProduct GetProductInfo(long productId, bool isnoquery = false)
        {
            // Same four-attempt retry as GetProduct. With isnoquery true, every enrichment call is
            // skipped and only the mapped product is returned, after the currency sync below.
            int index = 0;
            while (true)
            {
                var request = new AliexpressOfferProductQueryRequest()
                {
                    Id = this.CurrentShop.ShopIdentity,
                    ProductId = productId
                };
                var response = ApiHelper.GetQmApi(CurrentShop).OfferProductQuery(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                try
                {
                    ApiHelper.HandleError(response, CurrentShop);
                    // A missing Result is raised with the AliApiException constructor that takes
                    // SubCode text, SubMessage and a ShopType, and is then handled by the catch
                    // blocks below.
                    if (response.Result == null)
                    {
                        throw new AliApiException(response.SubCode.ToString(), response.SubMessage,
                            ShopType.速卖通);
                    }

                    var product = ProductMapping.Mapping(response);
                    if (!isnoquery)
                    {
                        var cate = getCategory(product.CategoryId, this.CurrentShop);
                        if (cate != null)
                        {
                            product.ProductRefrence.TradeName = cate.EnName;
                            product.ProductRefrence.TradeNameCN = cate.CnName;

                            // Features holds JSON text, and an AE_FEATURE_CAR_TYPE of "car" or
                            // "motor" triggers a car model lookup for the product. Malformed JSON
                            // makes JObject.Parse throw, and the generic catch then retries the
                            // whole query.
                            if (!string.IsNullOrWhiteSpace(cate.Features))
                            {
                                var obj = JObject.Parse(cate.Features);
                                if (obj.Value<string>("AE_FEATURE_CAR_TYPE") == "car" ||
                                    obj.Value<string>("AE_FEATURE_CAR_TYPE") == "motor")
                                {
                                    // This uses a category client bound to this shop, not the
                                    // shared static one that getCategory may have created for another shop.
                                    product.CarCascadeDatas = ProductCategoryQmApi.CreaceInstance(this.CurrentShop)
                                        .CarmodelFindListByProductId(productId);
                                }
                            }
                        }

                        // A product with a MsrEuId gets MsrEuName from its category's MsrEu list
                        // when IsEmptyAndGreaterThanZero holds for that list. The match compares
                        // each MsrEuId's string form with the product's, and no match leaves the
                        // name null.
                        if (!string.IsNullOrWhiteSpace(product.MsrEuId))
                        {
                            var msrInfo = ProductCategoryQmApi.CreaceInstance(this.CurrentShop)
                                .GetMsrEuInfos(product.CategoryId, false);
                            if (msrInfo != null && msrInfo.MsrEuInfos.IsEmptyAndGreaterThanZero())
                            {
                                product.MsrEuName = msrInfo.MsrEuInfos
                                    .FirstOrDefault(s => s.MsrEuId.ToString() == product.MsrEuId)?.Name;
                            }
                        }

                        var requestActive = new AliexpressMarketingStorepromotionsQuerybyproducRequest()
                        {
                            ProductId = productId
                        };
                        var responseActive =
                            ApiHelper.GetQmApi(CurrentShop)
                                .MarketingStorepromotionsQuerybyproduc(requestActive);
                        ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                        // Promotions are formatted as in GetProduct, and the list is used only
                        // when IsEmptyAndGreaterThanZero holds for it.
                        if (responseActive.PromotionList.IsEmptyAndGreaterThanZero())
                        {
                            List<string> actives = new List<string>();
                            foreach (var promotionItem in responseActive.PromotionList)
                            {
                                var active = $"活动名称:{promotionItem.PromotionName}({promotionItem.PromotionId}):\r\n" +
                                             $"{promotionItem.StartTime} -- {promotionItem.EndTime}";
                                actives.Add(active);
                            }

                            product.Activitys = string.Join("\r\n", actives);
                        }

                        var groupIds = this.GetProductGroupIds(productId);
                        if (groupIds != null && groupIds.Any())
                        {
                            product.GroupIds = new SortReadOnlyCollection<long>(groupIds);
                        }
                    }

                    // Runs even when isnoquery is set. The shop's currency follows the product's:
                    // it is updated on CurrentShop and sent through
                    // ApiClient.GetShopClient().UpdateCurrency.
                    if (this.CurrentShop.Currency != product.Currency)
                    {
                        this.CurrentShop.Currency = product.Currency;
                        ApiClient.GetShopClient().UpdateCurrency(this.CurrentShop.Currency, this.CurrentShop.ShopIdentity);
                    }

                    return product;
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (AliApiException ex)
                {
                    ApiHelper.Logger.DebugException($"产品同步失败,产品id：{productId}！", ex);
                    // These three error codes are rethrown at once without a retry, whereas
                    // GetProduct stops early only on 10024000.
                    if (ex.ErrorCode == "10004000" || ex.ErrorCode == "10024000" || ex.ErrorCode == "-99999")
                    {
                        throw ex;
                    }

                    // The login-required message ends the method as a plain Exception carrying the
                    // same text.
                    if (ex.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(ex.Message);
                    }

                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Other failures, such as JSON parsing or a category lookup error, are retried
                    // the same way and in the end wrapped in a generic Exception.
                    ApiHelper.Logger.DebugException($"产品同步失败,产品id：{productId}！", ex);
                    if (ex.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(ex.Message);
                    }

                    if (index < 3)
                    {
                        index++;
                        continue;
                    }
                    else
                    {
                        throw new Exception("产品同步失败，请稍后重试！", ex);
                    }
                }
            }
        }
    }
}
