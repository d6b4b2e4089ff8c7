/*
 * Wraps the SDK's choice warehouse product client for one shop. It binds and unbinds listing SKUs
 * to warehouse items, creates and updates warehouse items, and queries them by page or by id.
 * Instances are cached per ShopId by EnsureInstance, and each holds the client built in the
 * private constructor, so callers obtain instances only through EnsureInstance. Every public
 * request method builds a request from CurrentShop and its arguments, sends it through that
 * client, logs the exchange, passes the response to HandleError and then reads the result. The two
 * query methods retry failed calls and convert SDK rows into local ChoiceWarehouseProduct and
 * ChoiceRelationProduct objects through the private mapping helpers.
 */
using System;
using System.Collections.Generic;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Dtos.Request.WarehouseProduct;
using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// 选品货品API
    /// </summary>
    public class WarehouseProductApi
    {
        /// <summary>
        /// Cache keyed by ShopId, which is also the lock object in EnsureInstance. Entries are
        /// never removed here, so a shop's instance stays cached for the life of the process.
        /// </summary>
        private static readonly Dictionary<long, WarehouseProductApi> Dict = new Dictionary<long, WarehouseProductApi>();
        /// <summary>
        /// SDK client created once per instance in the constructor and shared by every request
        /// method of that instance.
        /// </summary>
        private IAliChoiceWarehouseProduct aliChoiceWarehouseProduct;

        /// <summary>
        /// Sent as biz_type by Create, Update and PageQuery. Bind, UnBind and QueryDetail don't
        /// include it.
        /// </summary>
        private const long _bizType = 5110000;

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; }

        /// <summary>
        ///  构造方法
        /// </summary>
        /// <param name="shop"></param>
        private WarehouseProductApi(OnlineShop shop)
        {
            CurrentShop = shop;
            // The client is built from the shop given at construction, and the instance keeps
            // using it for every later request.
            aliChoiceWarehouseProduct = SdkAriseLogin.CreateAliChoiceWarehouse(CurrentShop, 0);
        }

        /// <summary>
        /// 返回存在的实例
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WarehouseProductApi EnsureInstance(OnlineShop shop)
        {
            // Locking the shared dictionary makes the lookup and insert one step, so two threads
            // asking for the same ShopId end up with a single instance.
            lock (Dict)
            {
                // Only ShopId is compared. If a later call passes a different OnlineShop object
                // with a cached ShopId, the cached instance is returned with its original
                // CurrentShop, and the new object is ignored.
                if (!Dict.TryGetValue(shop.ShopId, out WarehouseProductApi warehouseProductApi))
                {
                    warehouseProductApi = new WarehouseProductApi(shop);
                    Dict[shop.ShopId] = warehouseProductApi;
                }
                return warehouseProductApi;
            }
        }

        /// <summary>
        /// 商货绑定
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="skuId"></param>
        /// <param name="scItemId"></param>
        /// <returns>是否绑定成功，true成功，false失败</returns>
        public bool Bind(long itemId, long skuId, long scItemId)
        {
            // Channel and seller id come from CurrentShop. The three ids pick the listing SKU and
            // the warehouse item to link.
            ScItemBindRequest request = new ScItemBindRequest()
            {
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                item_id = itemId,
                sku_id = skuId,
                sc_item_id = scItemId
            };
            var response = aliChoiceWarehouseProduct.Bind(request);
            // Logging runs before HandleError, so the request and response are recorded whatever
            // HandleError then does with an error response.
            SdkAriseLogin.LoggerInfo("绑定商货关系", request, response);
            SdkAriseLogin.HandleError(response);
            // The success flag from the response body is returned as is, and false is a result
            // reported by the service, not an exception.
            return response.Body.result.success;
        }

        /// <summary>
        /// 商货解除绑定
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="skuId"></param>
        /// <param name="scItemId"></param>
        /// <returns>是否成功,true成功;false失败</returns>
        public bool UnBind( long itemId, long skuId, long scItemId)
        {
            // Builds the same request shape as Bind; only the SDK method called afterwards
            // differs.
            ScItemBindRequest request = new ScItemBindRequest()
            {
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                item_id = itemId,
                sku_id = skuId,
                sc_item_id = scItemId
            };
            var response = aliChoiceWarehouseProduct.UnBind(request);
            SdkAriseLogin.LoggerInfo("解绑商货关系", request, response);
            SdkAriseLogin.HandleError(response);
            return response.Body.result.success;
        }

        /// <summary>
        /// 创建货品
        /// </summary>
        /// <returns>正确时候请求Id，错误时候返回null</returns>
        public string Create(ChoiceWarehouseProduct product)
        {
            // Weight, OriginBoxPackage and LogisticsAttributes are read with .Value, so each must
            // be set, or InvalidOperationException is thrown before any call is made. The optional
            // price, battery and dangerous type are sent as their ToString text, or null when
            // unset. The feature field is a one-element list holding the integer value of
            // LogisticsAttributes as text: a value of 1 gives the list {"1"}, which ToJsonData
            // then serialises.
            ScItemCreateRequest request = new ScItemCreateRequest()
            {
                gweight = product.GWeight,
                height = product.Height,
                is_danger = product.IsDanger,
                nweight = product.NWeight,
                length = product.Length,
                weight = product.Weight.Value,
                width = product.Width,
                titles = product.Title,
                is_hygroscopic = product.IsHygroscopic,
                origin_box_package = product.OriginBoxPackage.Value,
                customs_unit_price = product.CustomsUnitPrice?.ToString(),
                include_battery = product.IncludeBattery?.ToString(),
                dangerous_type = product.DangerousType?.ToString(),
                feature = new List<string> { ((int)product.LogisticsAttributes.Value).ToString() }.ToJsonData(),
                biz_type = _bizType,
                item_code = product.ItemCode,
                whc_bar_code = product.WhcbarCode
            };
            var response = aliChoiceWarehouseProduct.Create(request);
            SdkAriseLogin.LoggerInfo("创建货品", request, response);
            SdkAriseLogin.HandleError(response);
            // Returns the service's request_no rather than a warehouse item id.
            return response.Body.result.request_no;
        }

        /// <summary>
        /// 更新货品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool Update(ChoiceWarehouseProduct product)
        {
            // Unlike Create, this passes Weight without .Value, and sc_item_id names the item to
            // change. Item code, barcode and channel fields aren't sent. OriginBoxPackage and
            // LogisticsAttributes must still be set, because .Value throws when they are null.
            ScItemUpdateRequest request = new ScItemUpdateRequest()
            {
                GWeight = product.GWeight,
                height = product.Height,
                is_danger = product.IsDanger,
                NWeight = product.NWeight,
                length = product.Length,
                sc_item_id = product.ScitemId,
                weight = product.Weight,
                width = product.Width,
                title = product.Title,
                is_hygroscopic = product.IsHygroscopic,
                origin_box_package = product.OriginBoxPackage.Value,
                customs_unit_price = product.CustomsUnitPrice?.ToString(),
                include_battery = product.IncludeBattery?.ToString(),
                dangerous_type = product.DangerousType?.ToString(),
                feature = new List<string> { ((int)product.LogisticsAttributes.Value).ToString() }.ToJsonData(),
                biz_type = _bizType
            };
            var response = aliChoiceWarehouseProduct.Update(request);
            SdkAriseLogin.LoggerInfo("更新货品", request, response);
            SdkAriseLogin.HandleError(response);
            return response.Body.result.success;
        }
        
        /// <summary>
        /// 货品列表查询
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="total"></param>
        /// <param name="pageSize"></param>
        /// <param name="scItemCode"></param>
        /// <param name="scItemId"></param>
        /// <param name="whcBarCode"></param>
        /// <returns></returns>
        public List<ChoiceWarehouseProduct> PageQuery(int currentPage, out int total, int pageSize, string scItemCode, long? scItemId, string whcBarCode)
        {
            // Counts retries already made. With the check in the catch below, one first attempt
            // plus up to three retries gives at most four calls.
            int isFlag = 0;
            ScItemQueryRequest request = new ScItemQueryRequest()
            {
                biz_type = _bizType,
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                page_index = currentPage,
                page_size = pageSize,
                sc_item_code = scItemCode,
                sc_item_id = scItemId,
                whc_barcode = whcBarCode
            };
            //默认为1，报错重试时使用
            total = 1;
            // Each pass resends the same request object straight away. The loop ends only by
            // returning a page or by throwing.
            while (true)
            {
                try
                {
                    var response = aliChoiceWarehouseProduct.PageQuery(request);
                    SdkAriseLogin.LoggerInfo("查询货品列表", request, response);
                    SdkAriseLogin.HandleError(response);
                    // total takes the service's total_count only after a response has passed
                    // HandleError.
                    total = response.Body.result.total_count;
                    return GetProduct(response.Body.result.data_list);
                }
                catch (UnauthorizedException)
                {
                    // UnauthorizedException is rethrown at once without retries, because its catch
                    // comes before the general one.
                    throw;
                }
                catch (Exception ex)
                {
                    // Trace: failures on attempts 1 to 3 raise isFlag to 1, 2 and 3. A fourth
                    // failure finds isFlag at 3 and throws, with the last exception as the inner
                    // exception.
                    if (isFlag < 3)
                    {
                        isFlag++;
                        continue;
                    }
                    throw new Exception("货品列表查询失败，请稍后重试！",ex);
                }
            }
        }

        /// <summary>
        /// 获取货品列表
        /// </summary>
        /// <param name="data_list"></param>
        private List<ChoiceWarehouseProduct> GetProduct(List<ScItem> data_list)
        {
            var result = new List<ChoiceWarehouseProduct>();
            // The loop runs only when IsEmptyAndGreaterThanZero returns true for data_list.
            // Otherwise the empty list made above is returned, so callers get an empty list and
            // never null.
            if (data_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var product in data_list)
                {
                    // List rows map ExtendFields and relations, which QueryDetail doesn't. They
                    // don't set LogisticsAttributes or the picture fields, and is_origion and
                    // is_hygroscopic are assigned directly with no ToBoolean conversion.
                    result.Add(new ChoiceWarehouseProduct()
                    {
                        ExtendFields = product.extend_fields,
                        BrandId = product.brand_id,
                        BrandName = product.brand_name,
                        CategoryId = product.category_id,
                        CategoryName = product.category_name,
                        Color = product.color,
                        CustomsUnitPrice = product.customs_unit_price,
                        GWeight = product.g_weight,
                        Height = product.height,
                        ItemCode = product.item_code,
                        Length = product.length,
                        TWeight = product.t_weight,
                        NWeight = product.n_weight,
                        PackageMaterial = product.package_material,
                        OriginBoxPackage = product.is_origion,
                        IsHygroscopic = product.is_hygroscopic,
                        Weight = product.weight,
                        Width = product.width,
                        WhcbarCode = product.whc_bar_code,
                        Title = product.title,
                        ScitemId = product.sc_item_id,
                        RelationProducts = GetRelation(product.relation_list)
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 获取绑定商品关系
        /// </summary>
        /// <param name="relation_list"></param>
        /// <returns></returns>
        private List<ChoiceRelationProduct> GetRelation(List<Relation> relation_list)
        {
            var result = new List<ChoiceRelationProduct>();
            // Same guard as GetProduct: an item with no relations gets an empty list, not null.
            if (relation_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var relation in relation_list)
                {
                    // bind_status goes through GetBindStatus, so an unknown code leaves Bindstatus
                    // null.
                    result.Add(new ChoiceRelationProduct()
                    {
                        Bindstatus = GetBindStatus(relation.bind_status),
                        Productid = relation.item_id,
                        Skuid = relation.sku_id
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 获取绑定状态
        /// </summary>
        /// <param name="bind_status"></param>
        /// <returns></returns>
        private ChoiceBindStatus? GetBindStatus(string bind_status)
        {
            //绑定状态，1：未绑定（第三方货品有改动后更新为未绑定，后续用户需重新绑定）；2：已绑定；3：删除；4：合并
            if (string.IsNullOrEmpty(bind_status))
                return null;
            // Codes 1 to 4 map to UnBind, Binded, Delete and Merge. Any other value, null or empty gives
            // null, so callers must treat a missing status as unknown.
            switch (bind_status)
            {
                // Matching is on the exact string, so text such as "01" or " 1" falls to default.
                case "1":
                    return ChoiceBindStatus.UnBind;
                case "2":
                    return ChoiceBindStatus.Binded;
                case "3":
                    return ChoiceBindStatus.Delete;
                case "4":
                    return ChoiceBindStatus.Merge;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 货品详情查询
        /// </summary>
        /// <param name="scItemId"></param>
        /// <returns></returns>
        public ChoiceWarehouseProduct QueryDetail(long scItemId)
        {
            // Same retry budget as PageQuery, at most four calls in all.
            int isFlag = 0;
            ScItemDetailRequest request = new ScItemDetailRequest()
            {
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                sc_item_id = scItemId
            };
            while (true)
            {
                try
                {
                    // There is no separate UnauthorizedException catch here, so every exception
                    // type, that one included, is retried before being wrapped.
                    var response = aliChoiceWarehouseProduct.QueryDetail(request);
                    SdkAriseLogin.LoggerInfo("查询货品详情", request, response);
                    SdkAriseLogin.HandleError(response);
                    // The null-conditional chain passes null to ToModel when the response lacks
                    // Body, result or data. In that case the method returns null instead of
                    // throwing.
                    return ToModel(response?.Body?.result?.data);
                }
                catch (Exception ex)
                {
                    if (isFlag < 3)
                    {
                        isFlag++;
                        continue;
                    }
                    throw new Exception("货品详情查询失败，请稍后重试！",ex);
                }
            }
        }

        /// <summary>
        /// 转换为本地对象
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private ChoiceWarehouseProduct ToModel(ScItemDetail result)
        {
            // A null return means the response carried no detail data. Unlike GetProduct, this
            // converts is_origin and is_hygroscopic with ToBoolean and decodes LogisticsAttributes
            // with GetFeature, but it maps no relations or extend fields.
            if (result == null)
                return null;
            else
                return new ChoiceWarehouseProduct()
                {
                    BrandId = result.brand_id,
                    BrandName = result.brand_name,
                    CategoryId = result.category_id,
                    CategoryName = result.category_name,
                    Color = result.color,
                    GWeight = result.g_weight,
                    TWeight = result.t_weight,
                    WhcbarCode = result.whc_bar_code,
                    CustomsUnitPrice = result.customs_unit_price,
                    Height = result.height,
                    ItemCode = result.item_code,
                    Length = result.length,
                    Title = result.title,
                    NWeight = result.n_weight,
                    Width = result.width,
                    Weight = result.weight,
                    ScitemId = result.sc_item_id,
                    OriginBoxPackage = result.is_origin.ToBoolean(),
                    PackageMaterial = result.package_material,
                    LogisticsPackagePic = result.logistics_package_pic,
                    SalesPackagePic = result.sales_package_pic,
                    IsHygroscopic = result.is_hygroscopic.ToBoolean(),
                    LogisticsAttributes = GetFeature(result.logistics_attributes),
                };
        }

        /// <summary>
        /// 获取商品特征
        /// </summary>
        /// <param name="logistics_attributes"></param>
        /// <returns></returns>
        private ChoiceFeature? GetFeature(string logistics_attributes)
        {
            // Null or empty text returns null before the switch, so an item with no logistics
            // attributes keeps LogisticsAttributes unset. For example, "2" gives PureElectricity.
            if (string.IsNullOrEmpty(logistics_attributes))
                return null;
            // Codes 0 to 3 map to the features of those values. Any other
            // value gives null. This is the reverse of the integer cast used when sending feature
            // in Create and Update.
            switch (logistics_attributes)
            {
                // Matching is on the exact string, so padded or zero-prefixed codes fall to
                // default.
                case "0":
                    return ChoiceFeature.GeneralCargo;
                case "1":
                    return ChoiceFeature.ChargedWithMagnetism;
                case "2":
                    return ChoiceFeature.PureElectricity;
                case "3":
                    return ChoiceFeature.SpecialGoods;
                default:
                    return null;
            }
        }
    }
}
