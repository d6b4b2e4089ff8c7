/*
 * Wraps the Shopee global (cross-border) product endpoints for one OnlineShop. It lists and reads
 * global items and their models, creates and updates items, tier variations, prices, stock and
 * size charts, publishes items to regional shops, and looks up categories, brands, attributes and
 * merchant data. Most methods share one loop: build the request, send it through
 * ApiHelper.GetShopeeCnscApi, log it with ApiHelper.LoggerInfo, and return on IsSuccess. Otherwise
 * the call repeats while ApiHelper.HandAuth accepts the error and message, and AliApiException is
 * thrown once it does not. A successful response that still carries a message is treated as a
 * failure, usually by returning false. AddGlobalProduct writes the new global item id onto the
 * product, which InitTierVarition and the update methods read, while brand and attribute lookups
 * are cached as JSON files under the shop's database folder.
 */
namespace JSON.GTA.Shopee.API
{
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using JSON.GTA.API.Contract;
    using JSON.GTA.BasicLibrary;
    using JSON.GTA.Entity;
    using JSON.GTA.Exceptions;
    using JSON.GTA.Shopee.Entity;
    using MS.Shopee.Sdk2.ERP;
    using MS.Shopee.Sdk2.RequestModel;
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using MS.Shopee.Sdk2.ResponseModel;
    using MS.Shopee.Sdk2.ResponseModel.GlobalProduct;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Attribute = MS.Shopee.Sdk2.RequestModel.Attribute;
    using ShopeeProduct = JSON.GTA.Shopee.Entity.ShopeeProduct;
    using Tier_variation = MS.Shopee.Sdk2.RequestModel.GlobalProduct.Tier_variation;
    using Option_list = MS.Shopee.Sdk2.RequestModel.GlobalProduct.Option_list;
    using Brand = MS.Shopee.Sdk2.RequestModel.Brand;
    using Attribute_list = MS.Shopee.Sdk2.RequestModel.Attribute_list;
    using Attribute_value_list = MS.Shopee.Sdk2.RequestModel.Attribute_value_list;
    using Dimension = MS.Shopee.Sdk2.RequestModel.Dimension;

    /// <summary>
    /// Shopee商品API接口
    /// </summary>
    public class ProductCnscApi
    {
        /// <summary>
        /// 当前实例
        /// </summary>
        public static ProductCnscApi Current { get; } = new ProductCnscApi();

        #region 基础

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="shop">店铺信息</param>
        /// <param name="offset">偏移量</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="isNextPage">是否可以取下一页数据</param>
        /// <param name="onlineStatus">在线商品状态</param>
        /// <returns>商品集合</returns>
        public Dictionary<string, List<long>> GetProductList(OnlineShop shop, int pageSize, string offset, out bool isNextPage, params ProductOnlineStatus[] onlineStatus)
        {
            // Declared outside the loop so the last failed response is still in scope for the
            // exception thrown after the loop; every HandAuth-style method below uses the same
            // arrangement.
            BaseResponseModel<GetGlobalItemListResponseModel> result;
            do
            {
                // Reset on every pass so a retried call cannot carry over a true from an earlier
                // attempt; the out parameter is assigned before any return.
                isNextPage = false;
                // The same offset and pageSize are resent on every retry; the caller pages by
                // passing the returned dictionary's key back in as the next offset.
                result = ApiHelper.GetShopeeCnscApi(shop).GetGlobalItemList(offset, pageSize);

                //记录日志
                ApiHelper.LoggerInfo("GetGlobalItemList", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}-{1}", offset, pageSize)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));

                List<long> productIds = new List<long>();
                if (result.IsSuccess)
                {
                    // Stays empty when Shopee reports no further page, so an empty-string key
                    // together with isNextPage false marks the last page.
                    string nextOffset = "";
                    if (result.response.has_next_page)
                    {
                        isNextPage = true;
                        nextOffset = result.response.offset;
                    }
                    // Only the global item ids are kept; the remaining list fields are dropped,
                    // and callers load details later through GetGlobalItemInfos.
                    productIds.AddRange(result.response.global_item_list.Select(s => s.global_item_id));
                    // Returns a single-entry dictionary whose key is the offset for the next call
                    // and whose value is this page's ids. For example, a page with has_next_page
                    // true and offset "20" yields the key "20" with that page's ids.
                    return new Dictionary<string, List<long>> { { nextOffset, productIds } };
                }
            } while (ApiHelper.HandAuth(shop, result.error, result.message));
            // Reached only after HandAuth returns false for a failed response; the exception
            // carries Shopee's error code and message.
            throw new AliApiException(ShopType.Shopee, "GetGlobalItemList", result.error, result.message);
        }

        /// <summary>
        /// 获取类目
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<ProductCategory> GetCategorys(OnlineShop shop)
        {
            BaseResponseModel<GetCategoryResponseModel> result;
            do
            {
                // Names are requested in "zh-hans". display_category_name is stored as the Cn name
                // and original_category_name as the plain name.
                result = ApiHelper.GetShopeeCnscApi(shop).GetCategory("zh-hans");

                //记录日志
                ApiHelper.LoggerInfo("GetCategory", "dataInfo:" + JsonConvert.SerializeObject("zh-hans") + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));

                if (result.IsSuccess)
                {
                    List<ProductCategory> categories = new List<ProductCategory>();
                    foreach (var item in result.response.category_list)
                    {
                        // Size chart support is not queried here, so every category comes back
                        // with IsSuppSizechart false; SupportSizeChart answers that question per
                        // category.
                        bool supportSizeChart = false;
                        // Every category is tagged "Global". ParentId and HasChildren keep the
                        // tree shape so callers can rebuild the hierarchy from this flat list.
                        categories.Add(new ProductCategory()
                        {
                            CategoryId = item.category_id,
                            CatetoryCnName = item.display_category_name,
                            CatetoryName = item.original_category_name,
                            CountriesCode = "Global",
                            ParentId = item.parent_category_id,
                            HasChildren = item.has_children,
                            IsSuppSizechart = supportSizeChart
                        });
                    }
                    return categories;
                }
            } while (ApiHelper.HandAuth(shop, result.error, result.message));
            throw new AliApiException(ShopType.Shopee, "GetCategory", result.error, result.message);
        }

        /// <summary>
        /// 判断是否支持上传sizeChart
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryID"></param>
        /// <returns></returns>
        public bool SupportSizeChart(OnlineShop shop, long categoryID)
        {
            // Counts failed attempts. The first call plus up to three retries gives at most four
            // calls before the method gives up.
            int tryCount = 0;
            BaseResponseModel<SupportSizeChartResponseModel> result = null;
            // Unlike the other methods, this one neither logs nor goes through HandAuth; only
            // thrown exceptions are retried.
            while (true)
            {
                try
                {
                    // The long category id is cast to int for the client call.
                    result = ApiHelper.GetShopeeCnscApi(shop).SupportSizeChart((int)categoryID);
                    // A response without a payload, including an unsuccessful one, is read as "no
                    // size chart support" and not as an error.
                    if (result.response != null)
                    {
                        return result.response.support_size_chart;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    // Any exception counts as a failed attempt. Counts 1, 2 and 3 loop back, and
                    // the fourth exception returns false instead of propagating.
                    tryCount++;
                    if (tryCount <= 3)
                    {
                        continue;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// 新增Global Product
        /// </summary>
        public bool AddGlobalProduct(OnlineShop shop, ShopeeProduct product)
        {
            AddGlobalItemRequestModel addGlobalItemRequestModel;
            BaseResponseModel<AddGlobalItemResponseModel> response;
            List<string> imgIds;
            do
            {
                // The whole request, including image and attribute lists, is rebuilt on each pass
                // of the HandAuth loop, so a retry rereads the product's current values.
                addGlobalItemRequestModel = new AddGlobalItemRequestModel
                {
                    category_id = (int)product.CategoryId,
                    condition = product.Condition.ToString(),
                    description = product.Detail,
                    global_item_name = product.Subject,
                    global_item_sku = product.Sku,
                    pre_order = new GlobalPreOrder
                    {
                        days_to_ship = product.ShipToDays
                    },
                    weight = product.Weight,
                    normal_stock = product.Stock,
                    original_price = product.Price,
                    dimension = new Dimension
                    {
                        package_height = product.PackageHeight,
                        package_length = product.PackageLength,
                        package_width = product.PackageWidth
                    },
                    brand = new Brand
                    {
                        brand_id = (int)product.BrandId,
                        original_brand_name = product.BrandName
                    },
                    description_type = product.DescriptionType.ToString()
                };
                //SideMessage
                if (product.DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    // When DescriptionInfo has no image field, the extended form is dropped.
                    // description_type becomes normal and the text fields, joined with
                    // Environment.NewLine, replace product.Detail as the description.
                    if (!product.DescriptionInfo.Any(s => s.FieldType.Equals(DescrFieldType.image)))
                    {
                        addGlobalItemRequestModel.description_type = ProductDescriptionType.normal.ToString();
                        addGlobalItemRequestModel.description = string.Join(Environment.NewLine, product.DescriptionInfo.Select(s => s.Text));
                    }
                    else
                    {
                        // Mixed text and image content is sent as an extended description in
                        // DescriptionInfo order, and description_type keeps the product's own
                        // value in this branch.
                        List<Field_List> fileList = new List<Field_List>();
                        foreach (var item in product.DescriptionInfo)
                        {
                            if (item.FieldType == DescrFieldType.text)
                            {
                                fileList.Add(new Field_List()
                                {
                                    field_type = item.FieldType.ToString(),
                                    text = item.Text
                                });
                            }
                            else
                            {
                                // Any field that is not text is treated as an image, and its id is
                                // the last URL path segment. For example, the path /a/b/xyz has
                                // Segments "/", "a/", "b/", "xyz", giving "xyz". new Uri throws on
                                // a null, relative or malformed URL.
                                Uri urlDesc = new Uri(item.ImageUrl);
                                int lenDesc = urlDesc.Segments.Length;
                                string imageIdDesc = urlDesc.Segments[lenDesc - 1];
                                fileList.Add(new Field_List()
                                {
                                    field_type = item.FieldType.ToString(),
                                    image_info = new Image_Info
                                    {
                                        image_id = imageIdDesc
                                    }
                                });
                            }
                        }
                        // description_info is set only in this branch; in the normal-text branch
                        // it stays unset.
                        addGlobalItemRequestModel.description_info = new Description_Info
                        {
                            extended_description = new Extended_Description()
                            {
                                field_list = fileList.ToArray()
                            }
                        };
                    }
                }
                //Product Images
                imgIds = new List<string>();
                // Product images are reduced to ids the same way, by the last URL path segment,
                // keeping the order of product.Images.
                foreach (var item in product.Images)
                {
                    Uri url = new Uri(item.ImageUri);
                    int len = url.Segments.Length;
                    imgIds.Add(url.Segments[len - 1]);
                }
                addGlobalItemRequestModel.image = new Image_id_list
                {
                    image_id_list = imgIds
                };
                //Attribute Info
                addGlobalItemRequestModel.attribute_list = new List<Attribute_list>();
                // Attributes may be null. Attributes with null SelectValues are left out, while
                // one with an empty SelectValues list is still sent with an empty value list.
                if (product.Attributes != null)
                {
                    foreach (var item in product.Attributes)
                    {
                        if (item.SelectValues != null)
                        {
                            Attribute_list attributeInfo = new Attribute_list
                            {
                                attribute_id = (int)item.AttrId
                            };
                            attributeInfo.attribute_value_list = new List<Attribute_value_list>();
                            foreach (var sv in item.SelectValues)
                            {
                                // Attribute and value ids are narrowed from long to int for the
                                // request model.
                                attributeInfo.attribute_value_list.Add(new Attribute_value_list
                                {
                                    value_id = (int)sv.AttrValueId,
                                    original_value_name = sv.AttrValue,
                                    value_unit = sv.ValueUnit
                                });
                            }
                            addGlobalItemRequestModel.attribute_list.Add(attributeInfo);
                        }
                    }
                }
                // Sends the create request; the full request body is logged next to the response
                // so a rejected create can be traced.
                response = ApiHelper.GetShopeeCnscApi(shop).ReleaseGlobalProduct(addGlobalItemRequestModel);

                //记录日志
                ApiHelper.LoggerInfo("ReleaseGlobalProduct", "dataInfo:" + JsonConvert.SerializeObject(addGlobalItemRequestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    // A success that still carries a message is reported as false, and ProductId
                    // stays unchanged.
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    // Stores the new global item id on the caller's product, where
                    // InitTierVarition and the update methods read it.
                    product.ProductId = response.response.global_item_id;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "ReleaseGlobalProduct", response.error, response.message);
        }

        /// <summary>
        /// 获取店铺DTS限制
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="categoryId">分类Id</param>
        /// <returns>结果</returns>
        public DtsLimitResult GetDtsLimit(OnlineShop shop, long categoryId)
        {
            BaseResponseModel<GetDtsLimitResponseModel> result;
            do
            {
                // Asks for the days-to-ship ranges allowed for this category; the id is cast to
                // int for the client.
                result = ApiHelper.GetShopeeCnscApi(shop).GetDtsLimit((int)categoryId);

                //记录日志
                ApiHelper.LoggerInfo("GetDtsLimit", $"shopId:{shop.ShopIdentity},categoryId:{categoryId}", JsonConvert.SerializeObject(result));

                if (result.IsSuccess)
                {
                    // The first range's min_limit becomes NonPreDay. The list needs at least one
                    // entry, or the [0] index throws.
                    DtsLimitResult dtsResult = new DtsLimitResult()
                    {
                        NonPreDay = result.response.days_to_ship_range_list[0].min_limit
                    };
                    // A second range, when present, becomes the DTS interval; with only one range,
                    // Min and Max both fall back to 0. For example, ranges [{min 2}, {min 7, max
                    // 30}] give NonPreDay 2 and DtsLimit 7 to 30.
                    var dtsLimit = result.response.days_to_ship_range_list.Count > 1 ? result.response.days_to_ship_range_list[1] : null;
                    dtsResult.DtsLimit = new Entity.Interval() { Min = dtsLimit?.min_limit ?? 0, Max = dtsLimit?.max_limit ?? 0 };
                    return dtsResult;
                }
            } while (ApiHelper.HandAuth(shop, result.error, result.message));

            throw new AliApiException(ShopType.Shopee, "GetDtsLimit", result.error, result.message);
        }

        /// <summary>
        /// 初始化商品变种属性
        /// </summary>
        public bool InitTierVarition(OnlineShop shop, ShopeeProduct info)
        {
            InitTierVariationRequestModel variationInfo;
            BaseResponseModel<object> response;
            do
            {
                // global_item_id falls back to 0 when the product has no ProductId, so it depends
                // on AddGlobalProduct having stored one first.
                variationInfo = new InitTierVariationRequestModel
                {
                    global_item_id = info.ProductId.GetValueOrDefault(),
                    tier_variation = new List<Tier_variation>()
                };
                // With no variation attributes, nothing is sent and false is returned; a false
                // result can therefore mean either "no tiers" or a rejected call.
                if (info.VariationAttr != null && info.VariationAttr.Any())//包含变种属性
                {
                    int index = 0;
                    foreach (var opType in info.VariationAttr)
                    {
                        index++;
                        Tier_variation tv = new Tier_variation
                        {
                            name = opType.Name,
                            option_list = new List<Option_list>()
                        };
                        // Options are sent in the order of opType.Values, and that order defines
                        // the option positions used in tier_index below.
                        foreach (var opValue in opType.Values)
                        {
                            string imageId = "";

                            // An option image is optional. Only a non-blank CustomImage URI yields
                            // an image id (its last path segment); otherwise image stays null.
                            if (opValue.CustomImage != null && !string.IsNullOrWhiteSpace(opValue.CustomImage.ImageUri))
                            {
                                Uri url = new Uri(opValue.CustomImage?.ImageUri);
                                int len = url.Segments.Length;
                                imageId = url.Segments[len - 1];
                            }
                            MS.Shopee.Sdk2.RequestModel.GlobalProduct.Image m = null;
                            if (!string.IsNullOrWhiteSpace(imageId))
                            {
                                m = new MS.Shopee.Sdk2.RequestModel.GlobalProduct.Image
                                {
                                    image_id = imageId
                                };
                            }
                            tv.option_list.Add(new Option_list
                            {
                                option = opValue.Value,
                                image = m
                            });
                        }
                        variationInfo.tier_variation.Add(tv);
                    }
                }
                else//没有变种属性
                {
                    return false;
                }
                variationInfo.global_model = new List<GlobalModel>();//变种款式
                // Null or empty Variations still lead to a call: the tiers are sent with an empty
                // model list.
                if (info.Variations != null && info.Variations.Any())
                {
                    foreach (var variation in info.Variations)
                    {
                        // Each model is linked to its options by position, not by text. index1 is
                        // VariationValue1's position in the first tier's values, and index2 is
                        // looked up only when a second tier exists. For example, tiers Color [Red,
                        // Blue] and Size [S, M] with a Blue/M variation give tier_index [1, 1].
                        var index1 = info.VariationAttr[0].Values.IndexOf(s => s.Value == variation.VariationValue1);
                        int index2 = -1;
                        if (info.VariationAttr.Count > 1)
                        {
                            index2 = info.VariationAttr[1].Values.IndexOf(s => s.Value == variation.VariationValue2);
                        }
                        // A two-element tier_index is sent only when index2 is above -1; with one
                        // tier, or when index2 stays at -1, only index1 is sent.
                        variationInfo.global_model.Add(new GlobalModel
                        {
                            global_model_sku = variation.Sku,
                            normal_stock = variation.Stock,
                            original_price = variation.Price,
                            tier_index = index2 > -1 ? new List<int> { index1, index2 } : new List<int> { index1 }
                        });
                    }
                }
                response = ApiHelper.GetShopeeCnscApi(shop).InitTierVariation(variationInfo);

                //记录日志
                ApiHelper.LoggerInfo("InitTierVariation", "dataInfo:" + JsonConvert.SerializeObject(variationInfo) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    // A success that carries a message counts as failure and returns false.
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "InitTierVariation", response?.error, response?.message);
        }

        /// <summary>
        /// 添加Model变种信息
        /// </summary>
        public bool AddGlobalMode(OnlineShop shop, long itemId, List<ProductVariationUpdateInfo> infos)
        {
            AddGlobalModelRequestModel requestModel;
            BaseResponseModel<object> response;
            do
            {
                // global_model starts empty and is filled only when infos passes
                // IsEmptyAndGreaterThanZero; otherwise the request goes out with no models.
                requestModel = new AddGlobalModelRequestModel
                {
                    global_item_id = itemId,
                    global_model = new List<GlobalModel>()
                };
                if (infos.IsEmptyAndGreaterThanZero())
                {
                    foreach (var var in infos)
                    {
                        // TierIndex is passed through unchanged. Unlike InitTierVarition, nothing
                        // here derives it from option values, so it must already hold positions in
                        // the item's current tier option lists.
                        requestModel.global_model.Add(new GlobalModel
                        {
                            global_model_sku = var.Sku,
                            normal_stock = var.Stock,
                            original_price = var.Price,
                            tier_index = var.TierIndex
                        });
                    }
                }
                response = ApiHelper.GetShopeeCnscApi(shop).AddGlobalModel(requestModel);

                //记录日志
                ApiHelper.LoggerInfo("AddGlobalModel", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "AddGlobalModel", response?.error, response?.message);
        }

        /// <summary>
        /// 更新Item级别的变种属性
        /// </summary>
        public bool UpdateTierVariation(OnlineShop shop, ShopeeProduct product)
        {
            UpdateTierVariationRequestModel uptvr;
            BaseResponseModel<object> response;
            do
            {
                // ProductId.Value throws InvalidOperationException when the product has no id, so
                // this method needs an item that already exists online.
                uptvr = new UpdateTierVariationRequestModel
                {
                    global_item_id = product.ProductId.Value,
                    tier_variation = new List<Tier_variation>()
                };
                // Unlike InitTierVarition, a product without variation attributes does not return
                // early; the call is still made with an empty tier_variation list.
                if (product.VariationAttr != null && product.VariationAttr.Any())
                {
                    int index = 0;
                    foreach (var opType in product.VariationAttr)
                    {
                        index++;
                        // Options and their images are built exactly as in InitTierVarition, but
                        // no model list is sent; existing models keep their tier_index positions.
                        Tier_variation tv = new Tier_variation
                        {
                            name = opType.Name,
                            option_list = new List<Option_list>()
                        };
                        foreach (var opValue in opType.Values)
                        {
                            string imageId = "";

                            if (opValue.CustomImage != null && !string.IsNullOrWhiteSpace(opValue.CustomImage.ImageUri))
                            {
                                Uri url = new Uri(opValue.CustomImage?.ImageUri);
                                int len = url.Segments.Length;
                                imageId = url.Segments[len - 1];
                            }
                            MS.Shopee.Sdk2.RequestModel.GlobalProduct.Image m = null;
                            if (!string.IsNullOrWhiteSpace(imageId))
                            {
                                m = new MS.Shopee.Sdk2.RequestModel.GlobalProduct.Image
                                {
                                    image_id = imageId
                                };
                            }
                            tv.option_list.Add(new Option_list
                            {
                                option = opValue.Value,
                                image = m
                            });
                        }
                        uptvr.tier_variation.Add(tv);
                    }
                }
                response = ApiHelper.GetShopeeCnscApi(shop).UpdateTierVariation(uptvr);

                //记录日志
                ApiHelper.LoggerInfo("UpdateTierVariation", "dataInfo:" + JsonConvert.SerializeObject(uptvr) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "UpdateTierVariation", response?.error, response?.message);
        }

        /// <summary>
        /// 更新变种当中的model信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="itemId"></param>
        /// <param name="variations"></param>
        /// <returns></returns>
        public bool UpdateGlobalModel(OnlineShop shop, long itemId, List<ProductVariationUpdateInfo> variations)
        {
            UpdateGlobalModelRequestModel requestModel;
            BaseResponseModel<object> response;
            do
            {
                // Only the model id and its SKU are sent per variation; price and stock are
                // changed through UpdatePrice and UpdateStock.
                requestModel = new UpdateGlobalModelRequestModel
                {
                    global_item_id = itemId,
                    global_model = new List<UpdateGlobalModel>()
                };
                // When variations fails IsEmptyAndGreaterThanZero, the request is still sent, with
                // an empty model list.
                if (variations.IsEmptyAndGreaterThanZero())
                {
                    foreach (var var in variations)
                    {
                        requestModel.global_model.Add(new UpdateGlobalModel
                        {
                            global_model_sku = var.Sku,
                            global_model_id = var.ModelId
                        });
                    }
                }
                response = ApiHelper.GetShopeeCnscApi(shop).UpdateGlobalModel(requestModel);

                //记录日志
                ApiHelper.LoggerInfo("UpdateGlobalModel", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));

            throw new AliApiException(ShopType.Shopee, "UpdateGlobalModel", response?.error, response?.message);
        }

        /// <summary>
        /// 上传SizeChart
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="productId"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public bool UpdateSizeChart(OnlineShop shop, long productId, string imageUrl)
        {
            string imageId;
            BaseResponseModel<object> response;
            do
            {
                // Reset on each pass. It stays null when imageUrl is blank, and that null id is
                // still passed to the client.
                imageId = null;
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    // The image id is the last URL path segment, as for product images; new Uri
                    // throws on a malformed URL.
                    Uri url = new Uri(imageUrl);
                    int len = url.Segments.Length;
                    imageId = url.Segments[len - 1];
                }
                response = ApiHelper.GetShopeeCnscApi(shop).UpdateSizeChart(productId, imageId);

                //记录日志
                ApiHelper.LoggerInfo("UpdateSizeChart", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}-{1}", productId, imageId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));

            throw new AliApiException(ShopType.Shopee, "UpdateSizeChart", response?.error, response?.message);
        }

        /// <summary>
        /// 更新价格
        /// </summary>
        public bool UpdatePrice(OnlineShop shop, long itemId, List<ProductVariationUpdateInfo> variations)
        {
            UpdateGlobalPriceRequestModel requestModel;
            BaseResponseModel<object> response;

            do
            {
                // One price entry per variation, keyed by model id. variations is enumerated
                // directly, so it must not be null, and an empty list sends an empty price_list.
                requestModel = new UpdateGlobalPriceRequestModel
                {
                    global_item_id = itemId,
                    price_list = new List<GlobalPriceItem>()
                };
                foreach (var item in variations)
                {
                    requestModel.price_list.Add(new GlobalPriceItem
                    {
                        global_model_id = item.ModelId,
                        original_price = item.Price
                    });
                }
                response = ApiHelper.GetShopeeCnscApi(shop).UpdatePrice(requestModel);

                //记录日志
                ApiHelper.LoggerInfo("UpdatePrice", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));

            throw new AliApiException(ShopType.Shopee, "UpdatePrice", response?.error, response?.message);
        }

        /// <summary>
        /// 更新库存
        /// </summary>
        public bool UpdateStock(OnlineShop shop, long itemId, List<ProductVariationUpdateInfo> variations)
        {
            // Unlike the other update methods, the request is built once before the loop, and
            // every HandAuth retry resends the same object.
            UpdateGlobalStockRequestModel requestModel = new UpdateGlobalStockRequestModel
            {
                global_item_id = itemId,
                stock_list = new List<GlobalStockList>()
            };
            foreach (var item in variations)
            {
                // Each entry sets normal_stock for one model id; an empty variations list sends an
                // empty stock_list.
                requestModel.stock_list.Add(new GlobalStockList
                {
                    global_model_id = item.ModelId,
                    normal_stock = item.Stock
                });
            }
            BaseResponseModel<object> response;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).UpdateStock(requestModel);

                //记录日志
                ApiHelper.LoggerInfo("UpdateStock", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "UpdateStock", response?.error, response?.message);
        }

        /// <summary>
        /// 批量获取Shopee商品
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="itemIds">商品Id集合</param>
        /// <returns>商品集合</returns>
        public List<ShopeeProduct> GetGlobalItemInfos(OnlineShop shop, params long[] itemIds)
        {
            BaseResponseModel<GetGlobalItemInfoResponseModel> response;
            List<ShopeeProduct> response2;
            do
            {
                // All requested ids go out in a single call, with the params array copied into a
                // new List for the client.
                response = ApiHelper
                    .GetShopeeCnscApi(shop)
                    .GetGlobalItemInfo(new List<long>(itemIds));

                //记录日志
                ApiHelper.LoggerInfo("GetGlobalItemInfo", "dataInfo:" + JsonConvert.SerializeObject(itemIds) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                // Reset on every pass so a HandAuth retry does not keep products from an earlier
                // attempt.
                response2 = new List<ShopeeProduct>();
                if (response.IsSuccess)
                {
                    // A null or empty item list returns an empty list instead of throwing.
                    if (response.response.global_item_list?.Any() != true)
                    {
                        return response2;
                    }
                    foreach (var item in response.response.global_item_list)
                    {
                        // Enum.Parse is case-sensitive and throws ArgumentException if Shopee
                        // returns a condition, status or description type the local enums do not
                        // define. Price and Currency come from the first price_info entry and the
                        // video fields from the first video, falling back to 0 or null when
                        // absent.
                        ShopeeProduct shopeeProduct = new ShopeeProduct
                        {
                            CategoryId = ConvertExt.ToInt64(item.category_id).GetValueOrDefault(),
                            Condition = (ProductConditionType)Enum.Parse(typeof(ProductConditionType), item.condition),
                            Detail = item.description,
                            Subject = item.global_item_name,
                            BrandId = item.brand.brand_id,
                            BrandName = item.brand.original_brand_name,
                            Sku = item.global_item_sku,
                            Images = item.image.image_url_list.Select(s => new ShopeeProImage(s)).ToArray(),
                            Weight = item.weight,
                            PackageHeight = item.dimension.package_height,
                            PackageWidth = item.dimension.package_width,
                            PackageLength = item.dimension.package_length,
                            ShipToDays = item.pre_order?.days_to_ship ?? 0,
                            SizeChart = item.size_chart,
                            IsVariation = item.has_model,
                            ProductId = item.global_item_id,
                            OnlineStatus = (ProductOnlineStatus)Enum.Parse(typeof(ProductOnlineStatus), item.global_item_status),
                            OnlineCreateTime = ConvertExt.ToDateTime(item.create_time),
                            OnlineUpdateTime = ConvertExt.ToDateTime(item.update_time),
                            Price = item.price_info?.FirstOrDefault()?.original_price ?? 0,
                            Currency = item.price_info?.FirstOrDefault()?.currency,
                            ThumbnailUrl = item.video?.FirstOrDefault()?.thumbnail_url,
                            Duration = item.video?.FirstOrDefault()?.duration ?? 0,
                            VideoUrl = item.video?.FirstOrDefault()?.video_url,
                            DescriptionType = (ProductDescriptionType)Enum.Parse(typeof(ProductDescriptionType), item.description_type)
                        };
                        //Description Type 
                        if (shopeeProduct.DescriptionType == ProductDescriptionType.extended)
                        {
                            // Extended items map each field back to its type, image URL and text.
                            // If the extended field list is missing or fails
                            // IsEmptyAndGreaterThanZero, DescriptionInfo is left unset.
                            if (item.description_info != null && item.description_info.extended_description != null && item.description_info.extended_description.field_list.IsEmptyAndGreaterThanZero())
                            {
                                List<ExtendedDescriptionMode> extendedDescriptionModels = new List<ExtendedDescriptionMode>();
                                foreach (var field in item.description_info.extended_description.field_list)
                                {
                                    extendedDescriptionModels.Add(new ExtendedDescriptionMode
                                    {
                                        FieldType = ApiHelper.ToEnum<DescrFieldType>(field.field_type, true),
                                        ImageUrl = field.image_info == null ? null : field.image_info.image_url,
                                        Text = field.text
                                    });
                                }
                                shopeeProduct.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(extendedDescriptionModels);
                            }
                        }
                        else
                        {
                            // Normal descriptions are wrapped as one text field so callers read
                            // DescriptionInfo the same way for both types; AddGlobalProduct and
                            // UpdateGlobalItem turn such an all-text list back into a normal
                            // description.
                            var extendeds = new[] { new ExtendedDescriptionMode { FieldType = DescrFieldType.text, Text = item.description } };
                            shopeeProduct.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(extendeds);
                        }

                        // Attributes is set for every item, to an empty array when the item has
                        // none, and each value list is kept in response order.
                        var atts = new List<ShopeeAttribute>();
                        if (item.attribute_list?.Any() == true)
                        {
                            foreach (var attr in item.attribute_list)
                            {
                                var attrValues = new List<ShopeeAttributeValue>();
                                foreach (var av in attr.attribute_value_list)
                                {
                                    attrValues.Add(new ShopeeAttributeValue
                                    {
                                        AttrValueId = av.value_id,
                                        AttrValue = av.original_value_name,
                                        ValueUnit = av.value_unit
                                    });
                                }
                                atts.Add(new ShopeeAttribute
                                {
                                    AttrId = attr.attribute_id,
                                    SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(attrValues)
                                });
                            }
                        }
                        shopeeProduct.Attributes = atts.ToArray();
                        // Stock comes only from the stock_info entry whose stock_type is 2; if
                        // there is none, Stock keeps its default.
                        var stockInfo = item.stock_info?.FirstOrDefault(s => s?.stock_type == 2);
                        if (stockInfo != null)
                        {
                            shopeeProduct.Stock = stockInfo.normal_stock;
                        }

                        if (shopeeProduct.IsVariation)//是否存在变种信息
                        {
                            // Each item with has_model costs one more API call. That call has its
                            // own HandAuth loop and can throw, which ends the whole batch.
                            var result = GetGlobalModeList(shop, item.global_item_id);
                            if (result != null)
                            {
                                // VariationAttr and Variations are set only when the returned
                                // lists pass IsEmptyAndGreaterThanZero.
                                if (result.VariationAttrs.IsEmptyAndGreaterThanZero())
                                {
                                    shopeeProduct.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(result.VariationAttrs);
                                }
                                if (result.ShopeeVariations.IsEmptyAndGreaterThanZero())
                                {
                                    shopeeProduct.Variations = new ReadOnlyCollection<ShopeeVariation>(result.ShopeeVariations);
                                }
                            }

                            // VariationIds joins the positive model ids with commas; for example,
                            // models 101, 0 and 102 give "101,102". An item without Variations
                            // gets an empty string, and items without has_model leave it unset.
                            shopeeProduct.VariationIds = shopeeProduct.Variations == null ? string.Empty : string.Join(",", shopeeProduct.Variations.Select(t => t.VariationId).Where(n => n > 0));
                        }
                        try
                        {
                            // The published-site lookup is best-effort: any exception is swallowed
                            // and PushSites stays unset, and a null from GetPublishedList yields
                            // null through ?.ToArray().
                            shopeeProduct.PushSites = GetPublishedList(shop, item.global_item_id)?.ToArray();
                        }
                        catch
                        {
                        }
                        response2.Add(shopeeProduct);
                    }
                    return response2;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "GetGlobalItemInfo", response?.error, response?.message);
        }

        /// <summary>
        /// 获取Item列表
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="itemId">商品Id</param>
        /// <returns>结果</returns>
        public ProductVariationInfo GetGlobalModeList(OnlineShop shop, long itemId)
        {
            BaseResponseModel<GetGlobalModelListResponseModel> response;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).GetGlobalModelList(itemId);

                //记录日志
                ApiHelper.LoggerInfo("GetGlobalModelList", "dataInfo:" + JsonConvert.SerializeObject(itemId) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));
                if (response.IsSuccess)
                {
                    // Starts empty and is returned as is when the payload is null or global_model
                    // fails IsEmptyAndGreaterThanZero, leaving VariationAttrs and ShopeeVariations
                    // at their defaults.
                    ProductVariationInfo productVariationInfo = new ProductVariationInfo();
                    if (response.response != null)
                    {
                        if (response.response.global_model.IsEmptyAndGreaterThanZero() == false)
                        {
                            return productVariationInfo;
                        }
                        var variationList = new List<ShopeeVariationAttr>();
                        // Tiers are mapped in response order, so a model's tier_index positions
                        // still match these option lists.
                        if (response.response.tier_variation?.Any() == true)
                        {
                            foreach (var attr in response.response.tier_variation)
                            {
                                var attrValues = new List<VariationValue>();
                                foreach (var av in attr.option_list)
                                {
                                    var volist = new VariationValue
                                    {
                                        Value = av.option,
                                    };
                                    if (av.image != null)
                                    {
                                        // CustomImage wraps the returned image URL; an option
                                        // without an image keeps CustomImage null.
                                        volist.CustomImage = new ShopeeProImage(av.image?.image_url);
                                    }
                                    attrValues.Add(volist);
                                }
                                variationList.Add(new ShopeeVariationAttr
                                {
                                    Name = attr.name,
                                    Values = new ReadOnlyCollection<VariationValue>(attrValues)
                                });
                            }
                        }
                        productVariationInfo.VariationAttrs = variationList;

                        var modelInfoList = new List<ShopeeVariation>();
                        foreach (var mo in response.response.global_model)
                        {
                            // Price comes from the model's price_info, and stock from its
                            // stock_info entry of type 2, as at item level.
                            ShopeeVariation shopeeVariation = new ShopeeVariation
                            {
                                VariationId = mo.global_model_id,
                                Sku = mo.global_model_sku,
                                Price = mo.price_info.original_price
                            };
                            var stockInfo = mo.stock_info.FirstOrDefault(s => s.stock_type == 2);
                            if (stockInfo != null)
                            {
                                shopeeVariation.Stock = stockInfo.normal_stock;
                            }
                            // tier_index positions are turned back into option text, the reverse
                            // of what InitTierVarition builds. For example, tiers Color [Red,
                            // Blue] and Size [S, M] with tier_index [1, 0] give Blue and S. A
                            // count other than 1 or 2 leaves both values unset.
                            if (mo.tier_index.Count == 1)
                            {
                                shopeeVariation.VariationValue1 = response.response.tier_variation[0].option_list[mo.tier_index[0]].option;
                            }
                            if (mo.tier_index.Count == 2)
                            {
                                shopeeVariation.VariationValue1 = response.response.tier_variation[0].option_list[mo.tier_index[0]].option;
                                shopeeVariation.VariationValue2 = response.response.tier_variation[1].option_list[mo.tier_index[1]].option;
                            }
                            // The raw positions are kept alongside the resolved text.
                            shopeeVariation.TierIndex = mo.tier_index;
                            modelInfoList.Add(shopeeVariation);
                        }
                        productVariationInfo.ShopeeVariations = modelInfoList;
                    }
                    return productVariationInfo;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "GetGlobalModelList", response?.error, response?.message);
        }

        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="shopeeProduct">商品</param>
        /// <returns>结果</returns>
        public bool UpdateGlobalItem(OnlineShop shop, ShopeeProduct shopeeProduct)
        {
            // Built once before the loop, so every HandAuth retry resends the same request.
            // ProductId.Value throws InvalidOperationException when the product has no id.
            UpdateGlobalItemRequestModel updateGlobalItemRequestModel = new UpdateGlobalItemRequestModel
            {
                category_id = (int)shopeeProduct.CategoryId,
                condition = shopeeProduct.Condition.ToString(),
                description = shopeeProduct.Detail,
                global_item_id = shopeeProduct.ProductId.Value,
                global_item_sku = shopeeProduct.Sku,
                global_item_name = shopeeProduct.Subject,
                normal_stock = shopeeProduct.Stock,
                pre_order = new GlobalPreOrder
                {
                    days_to_ship = shopeeProduct.ShipToDays
                },
                weight = shopeeProduct.Weight,
                brand = new Brand()
                {
                    brand_id = (int)shopeeProduct.BrandId,
                    original_brand_name = shopeeProduct.BrandName
                },
                original_price = shopeeProduct.Price,
                description_type = shopeeProduct.DescriptionType.ToString()
            };
            // dimension is sent only if at least one package size is positive; when all three are
            // zero or below it is left out of the request.
            if (shopeeProduct.PackageHeight > 0 || shopeeProduct.PackageLength > 0 || shopeeProduct.PackageWidth > 0)
            {
                updateGlobalItemRequestModel.dimension = new Dimension
                {
                    package_height = shopeeProduct.PackageHeight,
                    package_length = shopeeProduct.PackageLength,
                    package_width = shopeeProduct.PackageWidth
                };
            }

            //SideMessage
            if (shopeeProduct.DescriptionInfo.IsEmptyAndGreaterThanZero())
            {
                // Description handling matches AddGlobalProduct: an all-text DescriptionInfo
                // becomes a normal description joined with Environment.NewLine, and any image
                // field switches to an extended field list.
                if (!shopeeProduct.DescriptionInfo.Any(s => s.FieldType.Equals(DescrFieldType.image)))
                {
                    updateGlobalItemRequestModel.description_type = ProductDescriptionType.normal.ToString();
                    updateGlobalItemRequestModel.description = string.Join(Environment.NewLine, shopeeProduct.DescriptionInfo.Select(s => s.Text));
                }
                else
                {
                    List<Field_List> fileList = new List<Field_List>();
                    foreach (var item in shopeeProduct.DescriptionInfo)
                    {
                        if (item.FieldType == DescrFieldType.text)
                        {
                            fileList.Add(new Field_List()
                            {
                                field_type = item.FieldType.ToString(),
                                text = item.Text
                            });
                        }
                        else
                        {
                            // Non-text fields are treated as images; new Uri throws on a null or
                            // malformed URL before any request is sent.
                            Uri urlDesc = new Uri(item.ImageUrl);
                            int lenDesc = urlDesc.Segments.Length;
                            string imageIdDesc = urlDesc.Segments[lenDesc - 1];
                            fileList.Add(new Field_List()
                            {
                                field_type = item.FieldType.ToString(),
                                image_info = new Image_Info
                                {
                                    image_id = imageIdDesc
                                }
                            });
                        }
                    }
                    updateGlobalItemRequestModel.description_info = new Description_Info
                    {
                        extended_description = new Extended_Description()
                        {
                            field_list = fileList.ToArray()
                        }
                    };
                }
            }
            //Attribute Info
            updateGlobalItemRequestModel.attribute_list = new List<Attribute_list>();
            // Attributes and each SelectValues are enumerated here without the null checks
            // AddGlobalProduct makes, so both need to be non-null.
            foreach (var item in shopeeProduct.Attributes)
            {
                Attribute_list attributeInfo = new Attribute_list
                {
                    attribute_id = (int)item.AttrId
                };
                attributeInfo.attribute_value_list = new List<Attribute_value_list>();
                foreach (var sv in item.SelectValues)
                {
                    attributeInfo.attribute_value_list.Add(new Attribute_value_list
                    {
                        value_id = (int)sv.AttrValueId,
                        original_value_name = sv.AttrValue,
                        value_unit = sv.ValueUnit
                    });
                }
                updateGlobalItemRequestModel.attribute_list.Add(attributeInfo);
            }
            List<string> imgIds = new List<string>();
            //Product Images
            foreach (var item in shopeeProduct.Images)
            {
                // Images become ids from their last URL path segment, in the order of
                // shopeeProduct.Images.
                Uri url = new Uri(item.ImageUri);
                int len = url.Segments.Length;
                imgIds.Add(url.Segments[len - 1]);
            }
            updateGlobalItemRequestModel.image = new Image_id_list
            {
                image_id_list = imgIds
            };
            BaseResponseModel<AddGlobalItemResponseModel> response;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).UpdateGlobalProduct(updateGlobalItemRequestModel);

                //记录日志
                ApiHelper.LoggerInfo("UpdateGlobalProduct", "dataInfo:" + JsonConvert.SerializeObject(updateGlobalItemRequestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));


                if (response.IsSuccess)
                {
                    // A success that carries a message is reported as false.
                    if (!string.IsNullOrWhiteSpace(response.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "UpdateGlobalProduct", response?.error, response?.message);
        }

        /// <summary>
        /// 删除变种信息
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="itemId">商品Id</param>
        /// <param name="modelId">变种Id</param>
        /// <returns>结果</returns>
        public bool DeleteGlobalModel(OnlineShop shop, long itemId, long modelId)
        {
            BaseResponseModel<DeleteGlobalModelResponseModel> response;

            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).DeleteGlobalModel(itemId, modelId);

                //记录日志
                ApiHelper.LoggerInfo("DeleteGlobalModel", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0},{1}", itemId, modelId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                // A failed call returns false at once, without HandAuth. The loop repeats only
                // when a successful call has a non-blank message and HandAuth returns true.
                if (!response.IsSuccess)
                {
                    return false;
                }
                // A clean success can still list per-shop failures; these raise one
                // AliApiException whose message has one line per failed shop id.
                if (string.IsNullOrWhiteSpace(response.message))
                {
                    //如果存在失败的则抛出异常消息
                    if (response.response.failures.IsEmptyAndGreaterThanZero())
                    {
                        throw new AliApiException(ShopType.Shopee, "DeleteGlobalModel", response.error,
                            string.Join(Environment.NewLine, response.response.failures.Select(s => string.Format("失败的店铺：{0}", s.shop_id)))
                            );
                    }
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "DeleteGlobalModel", response?.error, response?.message);
        }

        /// <summary>
        /// 获取商品可发布的店铺列表
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="itemId">Item级别</param>
        /// <returns>结果</returns>
        public List<CnscShopInfo> GetPublishableShop(OnlineShop shop, long itemId)
        {
            BaseResponseModel<GetPublishableShopResponseModel> response;
            List<CnscShopInfo> result;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).GetPublishableShop(itemId);

                //记录日志
                ApiHelper.LoggerInfo("GetPublishableShop", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}", itemId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                // Rebuilt on each pass so a retry starts from an empty list.
                result = new List<CnscShopInfo>();

                // A failed call yields an empty list without HandAuth or an exception. Only a
                // success with a message goes through the HandAuth loop, and it throws once
                // HandAuth returns false.
                if (!response.IsSuccess)
                {
                    return result;
                }
                if (string.IsNullOrWhiteSpace(response.message))
                {
                    // A null publishable_shop list also yields an empty list.
                    if (response.response.publishable_shop != null)
                    {
                        foreach (var pshop in response.response.publishable_shop)
                        {
                            result.Add(new CnscShopInfo()
                            {
                                ShopId = pshop.shop_id,
                                ShopRegion = pshop.shop_region
                            });
                        }
                        return result;
                    }
                    return new List<CnscShopInfo>();
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "GetPublishableShop", response?.error, response?.message);
        }

        /// <summary>
        /// 获取商品在分销店铺上的已发布列表
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="itemId">Item级别</param>
        /// <returns>结果</returns>
        public List<CnscProductPublishedResult> GetPublishedList(OnlineShop shop, long itemId)
        {
            BaseResponseModel<GetPublishedListResponseModel> response;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).GetPublishedList(itemId);

                //记录日志
                ApiHelper.LoggerInfo("GetPublishedList", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}", itemId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    // A success with a message returns null, not an empty list; GetGlobalItemInfos
                    // handles that through ?.ToArray().
                    if (!string.IsNullOrWhiteSpace(response.message))
                    {
                        return null;
                    }
                    // Each regional copy of the global item becomes one result with its item id,
                    // status, shop id and region.
                    return response.response.published_item.Select(s => new CnscProductPublishedResult()
                    {
                        ItemId = s.item_id,
                        ItemStatus = s.item_status,
                        ShopId = s.shop_id,
                        ShopRegion = s.shop_region
                    }).ToList();
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "GetPublishedList", response?.error, response?.message);
        }

        /// <summary>
        /// 获取发布Shopee商品的任务结果
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="taskId">任务Id</param>
        /// <returns>结果</returns>
        public bool GetPublishTaskResult(OnlineShop shop, long taskId)
        {
            BaseResponseModel<GetPublishTaskResultResponseModel> response;

            // Polls until the task leaves the processing state; there is no cap on the number of
            // polling rounds.
            while (true)
            {
                response = ApiHelper.GetShopeeCnscApi(shop).GetPublishTaskResult(taskId);

                //记录日志
                ApiHelper.LoggerInfo("GetPublishTaskResult", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}", taskId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message))
                    {
                        return false;
                    }
                    // While the status is "processing", the thread sleeps 2000 ms and asks again,
                    // blocking the caller for as long as the task runs.
                    if (response.response.publish_status == "processing")
                    {
                        Thread.Sleep(2000);
                        continue;
                    }
                    // A success entry with a positive shop_id means published. A failed entry with
                    // a reason is raised as an exception carrying that reason, and anything else
                    // returns false.
                    if (response.response.success != null && response.response.success.shop_id > 0)
                    {
                        return true;
                    }
                    else if (response.response.failed != null && !string.IsNullOrWhiteSpace(response.response.failed.failed_reason))
                    {
                        throw new AliApiException(ShopType.Shopee, "GetPublishTaskResult", response.error, response.response.failed.failed_reason);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Non-success responses go through HandAuth: true repeats the poll, and false ends
                // the loop so the exception below is thrown.
                if (!ApiHelper.HandAuth(shop, response.error, response.message))
                {
                    break;
                }
            }
            throw new AliApiException(ShopType.Shopee, "GetPublishTaskResult", response?.error, response?.message);
        }

        /// <summary>
        /// 创建发布Shopee商品的任务
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="shopId">分销店铺Id</param>
        /// <param name="region">站点</param>
        /// <param name="itemId">商品Id</param>
        /// <returns>结果,商品Id</returns>
        public long CreatePublishTask(OnlineShop shop, long shopId, long itemId, string region)
        {
            // Convert.ToInt32 throws OverflowException when shopId is outside Int32 range. The
            // request is built once and reused on every retry.
            CreatePublishTaskRequestModel createPublishTaskRequest = new CreatePublishTaskRequestModel
            {
                global_item_id = itemId,
                shop_id = Convert.ToInt32(shopId),
                shop_region = region
            };
            BaseResponseModel<CreatePublishTaskResponseModel> response;
            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).CreatePublishTask(createPublishTaskRequest);


                //记录日志
                ApiHelper.LoggerInfo("CreatePublishTask", "dataInfo:" + JsonConvert.SerializeObject(createPublishTaskRequest) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    // Returns the task id to poll with GetPublishTaskResult; a success with a
                    // message throws instead of returning a value.
                    if (string.IsNullOrWhiteSpace(response.message))
                    {
                        return response.response.publish_task_id;
                    }
                    else
                    {
                        throw new AliApiException(ShopType.Shopee, "CreatePublishTask", response.error, response.message);
                    }
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "CreatePublishTask", response?.error, response?.message);
        }

        /// <summary>
        /// 设置分销店铺-商品同步字段
        /// </summary>
        /// <param name="shop">线上店铺</param>
        /// <param name="fieldModels">字段</param>
        /// <returns>结果</returns>
        public bool SetSyncField(OnlineShop shop, List<CnscProductSyncFieldModel> fieldModels)
        {
            // One sync entry per field model, copying its field flags, shop id and region. shop_id
            // is narrowed with Convert.ToInt32, which throws OverflowException beyond Int32 range.
            SetSyncFieldRequestModel requestModel = new SetSyncFieldRequestModel
            {
                shop_sync_list = fieldModels.Select(s => new Shop_sync_list()
                {
                    category = s.Ccategory,
                    days_to_ship = s.DaysToShip,
                    media_information = s.MediaInformation,
                    name_and_description = s.NameAndDescription,
                    price = s.Price,
                    shop_id = Convert.ToInt32(s.ShopId),
                    shop_region = s.ShopRegion,
                    tier_variation_name_and_option = s.TierVariationNameAndOption
                }).ToList()
            };
            BaseResponseModel<object> response;

            do
            {
                response = ApiHelper.GetShopeeCnscApi(shop).SetSyncField(requestModel);

                //记录日志
                ApiHelper.LoggerInfo("SetSyncField", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                if (response.IsSuccess)
                {
                    if (!string.IsNullOrWhiteSpace(response.message))
                    {
                        return false;
                    }
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, response.error, response.message));
            throw new AliApiException(ShopType.Shopee, "SetSyncField", response?.error, response?.message);
        }

        #endregion

        #region 类目属性

        /// <summary>
        /// 获取类目品牌缓存路径
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private string GetDataPathBrand(OnlineShop shop, long categoryId)
        {
            // Each category gets its own folder under the shop's database path, created on demand
            // so the later File.WriteAllText has a directory; the returned file may not exist yet.
            var path = Path.Combine(shop.GetShopDBPath(), "CategoryBrand", categoryId.ToString());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, "CategoryBrand.json");
        }

        /// <summary>
        /// 获取类目属性缓存路径
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private string GetDataPath(OnlineShop shop, long categoryId)
        {
            // Same layout as the brand cache, with a separate folder name so attribute and brand
            // files for one category never collide.
            var path = Path.Combine(shop.GetShopDBPath(), "CategoryAttrInfo", categoryId.ToString());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, "CategoryAttrInfo.json");
        }

        /// <summary>
        /// 获取类目的品牌
        /// </summary>
        /// <param name="shop">店铺</param>
        /// <param name="categoryId">类目</param>
        /// <param name="isRefresh">是否需要强制刷新</param>
        /// <returns>结果</returns>
        public List<ProductBrandModel> GetBrandList(OnlineShop shop, long categoryId, bool isRefresh = false)
        {
            List<ProductBrandModel> productBrandModels = new List<ProductBrandModel>();
            string path = GetDataPathBrand(shop, categoryId);
            // For a missing file, FileInfo.LastWriteTime reports a time far in the past, so an
            // absent cache always counts as older than one day and triggers a download.
            var info = new FileInfo(path);
            if ((DateTime.Now - info.LastWriteTime).TotalDays > 1 || isRefresh)
            {
                // Pages of 50 brands with status 1 are requested. offset moves to next_offset
                // after each page until has_next_page is false.
                int offset = 0;
                do
                {
                    GetBrandListRequestModel requestModel = new GetBrandListRequestModel
                    {
                        category_id = (int)categoryId,
                        page_size = 50,
                        status = 1,
                        offset = offset
                    };
                    var response = ApiHelper.GetShopeeCnscApi(shop).GetBrandList(requestModel);

                    //记录日志
                    ApiHelper.LoggerInfo("GetBrandList", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                    if (response.IsSuccess)
                    {
                        foreach (var item in response.response.brand_list)
                        {
                            productBrandModels.Add(new ProductBrandModel
                            {
                                BrandId = item.brand_id,
                                DisplayName = item.display_brand_name,
                                OriginalName = item.original_brand_name
                            });
                        }
                        offset = response.response.next_offset;
                        if (!response.response.has_next_page)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // A failed page throws at once, with no HandAuth retry, and nothing is
                        // written to the cache.
                        throw new AliApiException(ShopType.Shopee, "GetBrandList", response.error, response.message);
                    }
                } while (true);
                // The list is cached only after the last page arrives. An empty result is cached
                // as well and is replaced at the next stale or forced refresh.
                File.WriteAllText(path, JsonConvert.SerializeObject(productBrandModels));
            }
            else
            {
                try
                {
                    // A fresh cache is read back; any read or parse failure forces a download
                    // through a recursive call with isRefresh true.
                    return JsonConvert.DeserializeObject<List<ProductBrandModel>>(File.ReadAllText(path));
                }
                catch (Exception)
                {
                    return GetBrandList(shop, categoryId, true);
                }
            }
            return productBrandModels;
        }

        /// <summary>
        /// 获取类属性
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public List<ProductAttr> GetAttributes(OnlineShop shop, long categoryId, bool isRefresh = false)
        {
            string path = GetDataPath(shop, categoryId);
            var info = new FileInfo(path);
            // The attribute cache stays valid for 10 days, and a missing file counts as stale for
            // the same reason as in GetBrandList.
            if ((DateTime.Now - info.LastWriteTime).TotalDays > 10 || isRefresh)
            {
                BaseResponseModel<GetAttributesResponseModel> result;
                do
                {
                    result = ApiHelper.GetShopeeCnscApi(shop).GetAttributes("zh-hans", (int)categoryId);

                    //记录日志
                    ApiHelper.LoggerInfo("GetAttributes", "dataInfo:" + JsonConvert.SerializeObject("zh-hans" + "," + categoryId) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));

                    if (result.IsSuccess)
                    {
                        // A success with a message is raised as an error and is not cached.
                        if (!string.IsNullOrWhiteSpace(result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "GetAttributes", result.error, result.message);
                        }
                        //写json到新的路径
                        File.WriteAllText(path, JsonConvert.SerializeObject(result));
                        // The full response envelope is written to the cache, which is why the
                        // read path below deserializes a BaseResponseModel before mapping its
                        // payload.
                        return GetAttrMapping(result.response);
                    }
                } while (ApiHelper.HandAuth(shop, result.error, result.message));
                throw new AliApiException(ShopType.Shopee, "GetAttributes", result.error, result.message);
            }
            else
            {
                try
                {
                    // Unreadable or corrupt cache content falls back to a forced refresh, which
                    // then rewrites the file.
                    var responseSys = JsonConvert.DeserializeObject<BaseResponseModel<GetAttributesResponseModel>>(File.ReadAllText(path));
                    return GetAttrMapping(responseSys.response);
                }
                catch (Exception)
                {
                    return GetAttributes(shop, categoryId, true);
                }
            }
        }

        /// <summary>
        /// 匹配属性
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private List<ProductAttr> GetAttrMapping(GetAttributesResponseModel result)
        {
            List<ProductAttr> attributes = new List<ProductAttr>();
            if (result.attribute_list != null && result.attribute_list.Any())
            {
                foreach (var attr in result.attribute_list)
                {
                    // The numeric or enum input_type and input_validation_type are turned into
                    // strings and mapped onto local enums by ApiHelper.ToEnum.
                    var type = ApiHelper.ToEnum<AttributeInputType>(attr.input_type.ToString(), true);

                    var attrType = ApiHelper.ToEnum<AttributeType>(attr.input_validation_type.ToString(), true);

                    // Values and units are collected for every attribute, even when the chosen
                    // input type ignores them.
                    List<ProductAttrValue> productAttrValues = new List<ProductAttrValue>();
                    if (attr.attribute_value_list != null && attr.attribute_value_list.Any())
                    {
                        foreach (var vl in attr.attribute_value_list)
                        {
                            productAttrValues.Add(new ProductAttrValue
                            {
                                DisplayValueName = vl.display_value_name,
                                Id = vl.value_id,
                                ValueName = vl.original_value_name,
                                ValueUnit = vl.value_unit
                            });
                        }
                    }
                    List<string> attributeUnit = new List<string>();
                    if (attr.attribute_unit != null && attr.attribute_unit.Any())
                    {
                        foreach (var item in attr.attribute_unit)
                        {
                            attributeUnit.Add(item);
                        }
                    }
                    // The input type picks the attribute class. TEXT_FILED becomes a free-input
                    // attribute that also carries the validation type, and the four selection
                    // types carry the values as Children. NONE and any other type add nothing, so
                    // such attributes are dropped.
                    switch (type)
                    {
                        case AttributeInputType.NONE:
                            break;
                        case AttributeInputType.TEXT_FILED:
                            attributes.Add(new ProductAttrNameForInput(attr.attribute_id, attr.display_attribute_name, attr.is_mandatory, attrType)
                            {
                                AttributeUnit = attributeUnit.ToArray()
                            });
                            break;
                        case AttributeInputType.DROP_DOWN:
                            attributes.Add(new ProductAttrNameForDropDown(attr.attribute_id, attr.display_attribute_name, attr.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(productAttrValues),
                                AttributeUnit = attributeUnit.ToArray()
                            });
                            break;
                        case AttributeInputType.LIST_BOX:
                            attributes.Add(new ProductAttrNameForListBox(attr.attribute_id, attr.display_attribute_name, attr.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(productAttrValues),
                                AttributeUnit = attributeUnit.ToArray()
                            });
                            break;
                        case AttributeInputType.MULTIPLE_SELECT:
                            attributes.Add(new ProductAttrNameForMultipleSelect(attr.attribute_id, attr.display_attribute_name, attr.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(productAttrValues),
                                AttributeUnit = attributeUnit.ToArray()
                            });
                            break;
                        case AttributeInputType.MULTIPLE_SELECT_COMBO_BOX:
                            attributes.Add(new ProductAttrNameForMultipleSelectComboBox(attr.attribute_id, attr.display_attribute_name, attr.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(productAttrValues),
                                AttributeUnit = attributeUnit.ToArray()
                            });
                            break;
                    }
                }
            }
            return attributes;
        }

        #endregion

        #region 同步商品

        /// <summary>
        /// 获取商家的本位币
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public string GetMerchantCurrency(OnlineShop shop)
        {
            // The merchant client is built from the shop's access token and ShopIdentity;
            // long.Parse throws FormatException when ShopIdentity is not numeric.
            ShopeeMerchant merchant = new ShopeeMerchant(0, shop.AccessToken, long.Parse(shop.ShopIdentity));
            // No HandAuth loop or logging here; result.response is read directly.
            BaseResponseModel<GetMerchantInfoRes> result = merchant.GetMerchantInfo();

            // The currency is set on the in-memory shop first, then persisted through the shop
            // client, and finally returned.
            shop.Currency = result.response.merchant_currency;
            ApiClient.GetShopClient().UpdateCurrency(shop.Currency, shop.ShopIdentity);
            return shop.Currency;
        }

        /// <summary>
        /// 获取商家所有店铺
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<int> GetShopListByMerchant(OnlineShop shop)
        {
            // offset here is a 1-based page number, raised by one per page, with 100 shops per
            // page.
            int offset = 1;
            List<int> shopIds = new List<int>();
            BaseResponseModel<GetShopListByMerchantRep> result;
            while (true)
            {
                result = ApiHelper.GetShopeeMerchantApi(shop).GetShopListByMerchant(offset, 100);

                //记录日志
                ApiHelper.LoggerInfo("GetShopListByMerchant", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0},100", offset)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));

                if (result.IsSuccess)
                {
                    // A page with a null shop_list adds nothing, but paging still follows the more
                    // flag.
                    if (result.response.shop_list != null)
                    {
                        shopIds.AddRange(result.response.shop_list.Select(s => s.shop_id));
                    }
                    if (result.response.more == false)
                    {
                        // Returns once Shopee reports no more pages, with the ids of all pages in
                        // page order.
                        return shopIds;
                    }
                    offset++;
                }
                else if (!ApiHelper.HandAuth(shop, result.error, result.message))
                {
                    // A failed page is retried at the same offset while HandAuth returns true;
                    // otherwise the loop breaks and the exception below carries the last error.
                    break;
                }
            }
            throw new AliApiException(ShopType.Shopee, "GetShopListByMerchant", result.error, result.message);
        }

        #endregion
    }
}
