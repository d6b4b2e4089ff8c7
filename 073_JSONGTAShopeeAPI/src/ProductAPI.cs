/*
 * Connects the program's own product, variation, attribute, brand and logistics entities to a
 * Shopee SDK client, one shop at a time. Each public method validates its input and then does one
 * of two things: it builds an SDK request model from an entity, or it maps an SDK response back
 * into entities. The SDK client comes from ApiHelper.GetShopeeProApi2. Most calls run in a
 * do/while loop that logs the request and response through ApiHelper.LoggerInfo, leaves on
 * success, and repeats only while ApiHelper.HandAuth returns true for the returned error and
 * message; after that the method throws AliApiException. Wherever an image goes out in a request,
 * it is referenced by the last path segment of its URL. Category attributes and brand lists are
 * cached as JSON files under the shop's data path and reread until they age out, so those files
 * are the only state the calls share.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.RequestModel.Product;
using Attribute = MS.Shopee.Sdk2.RequestModel.Attribute;
using Attribute_list = MS.Shopee.Sdk2.RequestModel.Attribute_list;
using Attribute_value_list = MS.Shopee.Sdk2.RequestModel.Attribute_value_list;
using Common = MS.Shopee.Sdk2.Common;
using Dimension = MS.Shopee.Sdk2.RequestModel.Dimension;
using Brand = MS.Shopee.Sdk2.RequestModel.Brand;
using Logistic_info = MS.Shopee.Sdk2.RequestModel.Logistic_info;
using Model = MS.Shopee.Sdk2.RequestModel.Model;
using WebUtility = JSON.GTA.Utilities.WebUtility;
using Newtonsoft.Json;

namespace JSON.GTA.Shopee.API
{
    public class ProductAPI
    {
        /// <summary>
        /// Created by the static initializer and returned by Current, so every caller works with
        /// this one instance; the class keeps no other fields.
        /// </summary>
        private static readonly ProductAPI _current = new ProductAPI();

        private ProductAPI()
        {
        }

        public static ProductAPI Current { get { return _current; } }

        /// <summary>
        /// 获得产品详情
        /// </summary>
        /// <param name="productId">item Id or variation Id</param>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        public ShopeeProduct GetProudctInfo(long productId, OnlineShop shopInfo)
        {
            // The try makes errors uniform for callers. A DataException from validation becomes a
            // plain Exception whose message is its Code and Messge joined by a colon. Every other
            // exception, AliApiException included, is rethrown as a plain Exception that carries
            // only its Message.
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                // Only zero is rejected here; any other value goes to the platform as given.
                if (productId == 0) throw new DataException(productId, "产品Id/变体Id错误");

                MS.Shopee.Sdk2.ResponseModel.BaseResponseModel<ItemBaseInfoResponseModel> res;
                // The detail request asks for exactly one id. The loop stops early only when the
                // call succeeds and at least one item comes back. Otherwise HandAuth decides from
                // error and message whether the same request is sent again.
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).GetProductDetail(new List<long>() { productId });
                    ApiHelper.LoggerInfo("GetProductDetailInfo", string.Format("productId:{0},shopId:{1}", productId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(res));

                    if (res.IsSuccess && res.response != null && res.response.item_list.Any())
                        break;
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                // Checked again after the loop because the loop also ends when HandAuth returns
                // false. In that case res still holds the last failed response, whose error and
                // message go into the exception.
                if (!res.IsSuccess || res.response == null || !res.response.item_list.Any())
                    throw new AliApiException(ShopType.Shopee, "GetProductDetailInfo", res?.error, res?.message);

                // Only the first returned item is mapped, matching the single id that was
                // requested.
                Product_Item_list product = res.response.item_list[0];
                if (product != null)
                {
                    List<ShopeeWholesale> wholesales = null;
                    List<ShopeeAttribute> attributes = null;
                    ShopeeProImage images;
                    List<ShopeeLogistics> logistics = null;

                    // Each wholesale tier is copied one to one, including the inflated unit price.
                    // When the product has none, wholesales stays null, so the entity's Wholesales
                    // is null rather than an empty array.
                    if (product.wholesales != null && product.wholesales.Any())
                    {
                        wholesales = new List<ShopeeWholesale>();
                        foreach (Wholesale dt in product.wholesales)
                        {
                            wholesales.Add(new ShopeeWholesale()
                            {
                                MinStock = dt.min_count,
                                MaxStock = dt.max_count,
                                Price = dt.unit_price
                                ,InflatedPriceOfUnitPrice = dt.inflated_price_of_unit_price
                            });
                        }
                    }
                    // Attributes are rebuilt with their value lists. Any attribute whose
                    // attribute_value_list is null is left out of the result, so the entity lists
                    // only attributes that carry a value list, possibly an empty one.
                    if (product.attribute_list != null && product.attribute_list.Any())
                    {
                        attributes = new List<ShopeeAttribute>();
                        foreach (var dt in product.attribute_list)
                        {

                            if (dt.attribute_value_list != null)
                            {
                                List<ShopeeAttributeValue> sss = new List<ShopeeAttributeValue>();
                                foreach (var ww in dt.attribute_value_list)
                                {
                                    // Each value keeps its platform id, original name and unit.
                                    // These are the same three fields ReleaseProduct and
                                    // EditProduct send back in attribute_value_list.
                                    sss.Add(new ShopeeAttributeValue() { AttrValueId = ww.value_id, AttrValue = ww.original_value_name,ValueUnit=ww.value_unit});
                                }

                                attributes.Add(new ShopeeAttribute()
                                {
                                    AttrId = dt.attribute_id,
                                    AttributeName = dt.original_attribute_name,
                                    IsRequired = dt.is_mandatory,
                                    SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(sss)
                                });
                            }

                        }
                    }
                    images = new ShopeeProImage();
                    if (product.image != null)
                    {
                        images.ImageIds = new List<string>();
                        images.ImageUris = new List<string>();
                        foreach (string id in product.image.image_id_list)
                            images.ImageIds.Add(id);
                        foreach (string url in product.image.image_url_list)
                            images.ImageUris.Add(url);
                    }
                    // Logistics channels are copied with their fees, flags and size id. When the
                    // product has none, Logistics on the entity stays null.
                    if (product.logistic_info != null && product.logistic_info.Any())
                    {
                        logistics = new List<ShopeeLogistics>();
                        foreach (var it in product.logistic_info)
                        {
                            logistics.Add(new ShopeeLogistics()
                            {
                                EstimatedShippingFee = it.estimated_shipping_fee,
                                IsEnabled = it.enabled,
                                IsFree = it.is_free,
                                LogisticsId = it.logistic_id,
                                LogisticsName = it.logistic_name,
                                ShippingFee = it.shipping_fee,
                                SizeId = it.size_id
                            });
                        }
                    }

                    // Currency, Price and OriginalPrice come from the first price_info entry, and
                    // Stock from the first seller_stock entry. If those lists are null, Currency
                    // is null and the numbers are 0. A missing pre_order block means not pre-order
                    // with ShipToDays 3, the same default ReleaseProduct and EditProduct apply. A
                    // missing dimension gives 0 for each package size. Create and update times go
                    // through Common.GetDateTimeStampUnix, and status, condition and description
                    // type are parsed by ApiHelper.ToEnum.
                    ShopeeProduct entity = new ShopeeProduct()
                    {
                        CategoryId = product.category_id,
                        ProductId = product.item_id,
                        OnlineStatus = ApiHelper.ToEnum<ProductOnlineStatus>(product.item_status),
                        Condition = ApiHelper.ToEnum<ProductConditionType>(product.condition),
                        Currency = product.price_info != null ? product.price_info[0].currency : null,
                        Detail = product.description,
                        IsVariation = product.has_model,
                        OnlineCreateTime = Common.GetDateTimeStampUnix(product.create_time),
                        OnlineUpdateTime = Common.GetDateTimeStampUnix(product.update_time),
                        Weight = product.weight,
                        Subject = product.item_name,
                        Stock = product?.stock_info_v2?.seller_stock != null ? product.stock_info_v2.seller_stock[0].stock : 0,
                        Sku = product.item_sku,
                        OriginalPrice = product.price_info != null ? product.price_info[0].original_price : 0d,
                        
                        SizeChart = product.size_chart,
                        IsPreorder = product.pre_order != null && product.pre_order.is_pre_order,
                        ShipToDays = product.pre_order == null?3: product.pre_order.days_to_ship,
                        PackageHeight=product.dimension==null?0:product.dimension.package_height,
                        PackageLength=product.dimension == null ? 0 : product.dimension.package_length,
                        PackageWidth=product.dimension == null ? 0 : product.dimension.package_width,
                        Price = product.price_info != null ? product.price_info[0].current_price : 0d,

                        Wholesales = wholesales?.ToArray(),
                        Attributes = attributes?.ToArray(),
                        Images = product.image.image_url_list.Select(s => new ShopeeProImage(s)).ToArray(),
                        Logistics = logistics?.ToArray(),
                        BrandId = product.brand?.brand_id??0,
                        BrandName = product.brand?.original_brand_name,
                        DescriptionType = ApiHelper.ToEnum<ProductDescriptionType>(product.description_type),
                    };

                    // For Extended descriptions, DescriptionInfo is filled from the platform's
                    // field list, each field keeping its parsed type, its text and the URL of its
                    // image if it has one. If the description_info, extended_description or field
                    // list check fails, DescriptionInfo is left unset.
                    if (entity.DescriptionType == ProductDescriptionType.Extended)
                    {
                        if (product.description_info != null && product.description_info.extended_description != null && product.description_info.extended_description.field_list.IsEmptyAndGreaterThanZero())
                        {
                            List<ExtendedDescriptionMode> infos = new List<ExtendedDescriptionMode>();
                            foreach (var item in product.description_info.extended_description.field_list)
                            {
                                infos.Add(new ExtendedDescriptionMode() { FieldType = ApiHelper.ToEnum<DescrFieldType>(item.field_type), ImageUrl = item.image_info == null ? null : item.image_info.image_url, Text = item.text });
                            }
                            entity.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(infos);
                        }
                        

                    }
                    else
                    {
                        // Any non-extended description is wrapped as one NormalText field holding
                        // the plain description. Callers therefore get DescriptionInfo in the same
                        // shape as extended products. ReleaseProduct and EditProduct turn a
                        // text-only list back into a Normal description.
                        ExtendedDescriptionMode[] desc = new ExtendedDescriptionMode[] { new ExtendedDescriptionMode() { FieldType = DescrFieldType.NormalText,Text=product.description } };
                        entity.DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(desc);
                    }

                    // Only the first video entry is read; Duration falls back to 0 when that entry
                    // has none.
                    if (product.video_info?.Any() == true)
                    {
                        entity.VideoUrl = product.video_info?.FirstOrDefault()?.video_url;
                        entity.ThumbnailUrl = product.video_info?.FirstOrDefault()?.thumbnail_url;
                        entity.Duration = product.video_info?.FirstOrDefault()?.duration ?? 0;
                        
                    }

                    // Variations need a second request, GetModeList, which is given the same id
                    // this method received. The lists are copied into read-only collections only
                    // when they have content.
                    if (product.has_model)
                    {
                        ProductVariationInfo modeInfo = GetModeList(shopInfo, productId);
                        if (modeInfo != null)
                        {
                            if (modeInfo.VariationAttrs.IsEmptyAndGreaterThanZero())
                                entity.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(modeInfo.VariationAttrs);
                            if (modeInfo.ShopeeVariations.IsEmptyAndGreaterThanZero())
                                entity.Variations = new ReadOnlyCollection<ShopeeVariation>(modeInfo.ShopeeVariations);
                        }

                        // VariationIds holds the positive VariationId values joined by commas. For
                        // example, models 101, 0 and 102 give 101,102. It is an empty string when
                        // no variations were copied.
                        entity.VariationIds = entity.Variations == null ? string.Empty : string.Join(",", entity.Variations.Select(t => t.VariationId).Where(n => n > 0));                        
                    }
                    
                    return entity;
                }
                // Reached only when the first item in the list is null; in that case the caller
                // gets null and no exception.
                return null;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 产品列表
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="onlineStatus">线上状态--传NORMAL 只查询线上的，传UNLIST只查询下线的，不穿该参数表查询所有</param>
        /// <returns></returns>
        public List<long> GetProductList(OnlineShop shopInfo, int page, int pageSize,DateTime? updateTimeStart,DateTime? updateTimeEnd,out bool isMore, params ProductOnlineStatus[] onlineStatus)
        {
            try
            {
                // The status filter is built from the enum names. With no onlineStatus arguments,
                // an empty item_status list is sent.
                var status = onlineStatus.Select(o => o.ToString()).ToList();
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");


                // The page argument goes out as offset unchanged and pageSize as page_size, so the
                // caller's page value is what the platform treats as the starting offset.
                ItemListRequestModel requestModel = new ItemListRequestModel()
                { page_size = pageSize, offset = page, item_status = status };
                // The update-time window is applied only when both bounds are given. A single
                // bound on its own is ignored and the list is not filtered by time.
                if (updateTimeStart.HasValue && updateTimeEnd.HasValue)
                {
                    requestModel.update_time_from = Common.GetDateTimeStampUnix(updateTimeStart);
                    requestModel.update_time_to = Common.GetDateTimeStampUnix(updateTimeEnd);
                }
                    
                BaseResponseModel<ItemListResponseModel> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).GetProductListInfo(requestModel);
                    ApiHelper.LoggerInfo("GetProductListInfo", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                    if (res.IsSuccess && res.response != null)
                        break;
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                if (!res.IsSuccess || res.response == null)
                    throw new AliApiException(ShopType.Shopee, "GetProductListInfo", res?.error, res?.message);

                // isMore reports has_next_page from the platform. A page with no items returns
                // null rather than an empty list, even when isMore is true, so paging callers must
                // handle null before they stop.
                isMore = res.response.has_next_page;
                if (res.response != null && res.response?.item?.Any() == true)
                {
                    return res.response.item.Select(t => t.item_id).ToList();
                }

                return null;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 上架商品 
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool ReleaseProduct(OnlineShop shopInfo, ShopeeProduct info)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                if (info == null) throw new DataException(null, "产品信息不能为空!");
                // A non-pre-order product with ShipToDays 0 is given 3. The value is written back
                // into info, so the caller's object stays changed even if the upload later fails.
                if (!info.IsPreorder && info.ShipToDays == 0) info.ShipToDays = 3;
                Dimension dimension = new Dimension()
                {
                    package_height = info.PackageHeight,
                    package_length = info.PackageLength,
                    package_width = info.PackageWidth,

                };

                // Each logistics channel is sent with its id, flags, size id and fee. A null
                // ShippingFee is sent as 0 through GetValueOrDefault.
                List<Logistic_info> log = new List<Logistic_info>();
                if (info.Logistics != null && info.Logistics.Any())
                {
                    foreach (var model in info.Logistics)
                    {

                        log.Add(new Logistic_info
                        {
                            logistic_id = model.LogisticsId,
                            enabled = model.IsEnabled,
                            is_free = model.IsFree,
                            shipping_fee = model.ShippingFee.GetValueOrDefault(),
                            size_id = model.SizeId
                        });
                    }
                }

                // Pre-order settings always go out, using ShipToDays after the default above has
                // been applied.
                Pre_order pre_order = new Pre_order() { is_pre_order = info.IsPreorder, days_to_ship = info.ShipToDays };
                List<Whole_sale> whole_sale = new List<Whole_sale>();

                if (info.Wholesales != null && info.Wholesales.Any())
                {
                    foreach (ShopeeWholesale itm in info.Wholesales)
                    {
                        whole_sale.Add(new Whole_sale()
                        {
                            max_count = itm.MaxStock,
                            min_count = itm.MinStock,
                            unit_price = itm.Price
                        });
                    }
                }

                // BrandId is narrowed to int for the request. A product with no brand set sends id
                // 0 with a null name.
                Brand brand = new Brand()
                {
                    brand_id = (int)info.BrandId,
                    original_brand_name = info.BrandName,
                };

                // Image ids are the last segment of each image URI; for example, a URI ending in
                // /file/abc123 yields abc123. Images must not be null, and each ImageUri must
                // parse as an absolute URI, or the Uri constructor throws and the upload fails
                // through the generic catch.
                List<string> images = new List<string>();
                foreach (var img in info.Images)
                {
                    Uri uri = new Uri(img.ImageUri);
                    var segmentCount = uri.Segments.Length;
                    images.Add(uri.Segments[segmentCount - 1]);
                }

                // Attribute and value ids are narrowed to int. An attribute whose SelectValues is
                // null is left out of the request.
                List<Attribute_list> attributeLists = new List<Attribute_list>();
                if (info.Attributes != null)
                {
                    foreach (var item in info.Attributes)
                    {
                        if (item.SelectValues != null)
                        {
                            Attribute_list attr = new Attribute_list()
                            {
                                attribute_id = (int)item.AttrId
                            };
                            attr.attribute_value_list = new List<Attribute_value_list>();
                            foreach (var subItem in item.SelectValues)
                            {
                                attr.attribute_value_list.Add(new Attribute_value_list { value_id = (int)subItem.AttrValueId, original_value_name = subItem.AttrValue,value_unit=subItem.ValueUnit });
                            }
                            attributeLists.Add(attr);
                        }
                        
                    }
                }

                // Price is sent as original_price, and Stock as a single seller_stock entry.
                // Condition and description_type are sent as enum names. The description settings
                // below may override description and description_type.
                AddItemRequestModel requestModel = new AddItemRequestModel()
                {
                    original_price = info.Price,
                    description = info.Detail,
                    weight = info.Weight,
                    item_name = info.Subject,
                    dimension = dimension,
                    seller_stock = new List<Stock>() { new Stock() { stock = info.Stock } },
                    logistic_info = log,
                    attribute_list = attributeLists,
                    category_id = (int)info.CategoryId,
                    image = new Image_list() { image_id_list = images },
                    pre_order = pre_order,
                    item_sku = info.Sku,
                    condition = info.Condition.ToString(),
                    wholesale = whole_sale,
                    brand = brand,
                    description_type = info.DescriptionType.ToString(),
                };

                // When DescriptionInfo has entries, it decides the description. With no Image
                // field, the texts are joined with Environment.NewLine and sent as a Normal
                // description, so two fields A and B arrive as A and B on separate lines. With at
                // least one Image field, every entry becomes an extended field. When
                // DescriptionInfo is empty, Detail and DescriptionType are sent unchanged.
                if (info.DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    if(!info.DescriptionInfo.Any(s => s.FieldType == DescrFieldType.Image))
                    {
                        requestModel.description_type = ProductDescriptionType.Normal.ToString();
                        requestModel.description = string.Join(Environment.NewLine, info.DescriptionInfo.Select(s => s.Text));
                    }
                    else
                    {
                        List<Field_List> fieldList = new List<Field_List>();
                        foreach (var item in info.DescriptionInfo)
                        {
                            // NormalText fields carry their text. Every other field type is
                            // treated as an image and sends the last URI segment of ImageUrl as
                            // image_id.
                            if (item.FieldType == DescrFieldType.NormalText)
                            {
                                fieldList.Add(new Field_List() { field_type = item.FieldType.ToString(), text = item.Text });
                            }
                            else
                            {
                                // Each non-text field needs an absolute ImageUrl; a null or
                                // relative value makes the Uri constructor throw and the whole
                                // upload fails.
                                Uri imgdesc = new Uri(item.ImageUrl);
                                var segmentCount = imgdesc.Segments.Length;
                                var descImage = imgdesc.Segments[segmentCount - 1];

                                fieldList.Add(new Field_List() { field_type = item.FieldType.ToString(), image_info = new Image_Info { image_id = descImage } });
                            }
                        }

                        requestModel.description_info = new Description_Info() { extended_description = new Extended_Description() { field_list = fieldList.ToArray() } };
                    }
                }

                // The video id list is always sent, and it is empty unless VideoUploadId holds a
                // non-blank value.
                requestModel.video_upload_id = new List<string>();
                if (!string.IsNullOrWhiteSpace(info.VideoUploadId))
                {
                    requestModel.video_upload_id.Add(info.VideoUploadId);
                }

                BaseResponseModel<AddItemResponseModel> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).ReleaseProduct(requestModel);
                    ApiHelper.LoggerInfo("ReleaseProduct", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                    // On success, the new item_id is written into info.ProductId before returning.
                    // InitTierVariation and EditProduct later read the id from there.
                    if (res.IsSuccess)
                    {
                        info.ProductId = res.response.item_id;
                        return true;
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                // Reached when HandAuth declines another attempt after a failed upload. The
                // generic catch turns this into a plain Exception with the same message.
                throw new AliApiException(ShopType.Shopee, "ReleaseProduct",res?.error,res?.message);
                
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 尺码表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="productId"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public bool UpdateSizeChart(OnlineShop shop, long productId, string imageUrl)
        {
            // There is no try/catch here, so AliApiException and URI parsing errors reach the
            // caller unchanged. The image id is worked out again on each attempt, and a blank
            // imageUrl sends a null image id.
            string imageId;
            BaseResponseModel<object> res;
            do
            {
                imageId = null;
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    Uri uri = new Uri(imageUrl);
                    var segmentCount = uri.Segments.Length;
                    imageId = uri.Segments[segmentCount - 1];
                }
                res = ApiHelper.GetShopeeProApi2(shop).UpdateSizeChart(productId, imageId);
                ApiHelper.LoggerInfo("UpdateSizeChart", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0}-{1}",productId,imageId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(res));

                if (res.IsSuccess)
                {
                    // A successful call that still returns a message counts as false, so false
                    // means accepted with a remark, while outright failure throws.
                    if (!string.IsNullOrWhiteSpace(res.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, res.error, res.message));
            throw new AliApiException(ShopType.Shopee, "UpdateSizeChart", res?.error, res?.message);
        }

        /// <summary>
        /// Builds the same request parts as ReleaseProduct, including the ShipToDays default and
        /// the description rules, but into an EditItemRequestModel keyed by item_id. The request
        /// sets no price or stock; UpdatePrice and UpdateStock send those. The result is true only
        /// when the call succeeds with no warning.
        /// </summary>
        public bool EditProduct(OnlineShop shopInfo, ShopeeProduct info)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                if (info == null) throw new DataException(null, "产品信息不能为空!");
                if (!info.IsPreorder && info.ShipToDays == 0) info.ShipToDays = 3;
                Dimension dimension = new Dimension()
                {
                    package_height = info.PackageHeight,
                    package_length = info.PackageLength,
                    package_width = info.PackageWidth,
                };

                List<Logistic_info> log = new List<Logistic_info>();
                if (info.Logistics != null && info.Logistics.Any())
                {
                    foreach (var model in info.Logistics)
                    {

                        log.Add(new Logistic_info
                        {
                            logistic_id = model.LogisticsId,
                            enabled = model.IsEnabled,
                            is_free = model.IsFree,
                            shipping_fee = model.ShippingFee.GetValueOrDefault(),
                            size_id = model.SizeId
                        });
                    }
                }

                Pre_order pre_order = new Pre_order() { is_pre_order = info.IsPreorder, days_to_ship = info.ShipToDays };
                List<Whole_sale> whole_sale = new List<Whole_sale>();

                if (info.Wholesales != null && info.Wholesales.Any())
                {
                    foreach (ShopeeWholesale itm in info.Wholesales)
                    {
                        whole_sale.Add(new Whole_sale()
                        {
                            max_count = itm.MaxStock,
                            min_count = itm.MinStock,
                            unit_price = itm.Price
                        });
                    }
                }
                Brand brand = new Brand()
                {
                    brand_id = (int)info.BrandId,
                    original_brand_name = info.BrandName,
                };
                List<string> images = new List<string>();
                foreach (var img in info.Images)
                {
                    Uri uri = new Uri(img.ImageUri);
                    var segmentCount = uri.Segments.Length;
                    images.Add(uri.Segments[segmentCount - 1]);
                }

                // The same rule as ReleaseProduct, but built from Attribute objects: an attribute
                // is added only when SelectValues is non-null.
                List<Attribute> attributes = new List<Attribute>();
                if (info.Attributes != null)
                {
                    foreach (var item in info.Attributes)
                    {
                        Attribute attr = new Attribute()
                        {
                            attribute_id = (int)item.AttrId
                        };
                        attr.attribute_value_list = new List<Attribute_value_list>();
                        if (item.SelectValues != null)
                        {
                            foreach (var subItem in item.SelectValues)
                            {
                                attr.attribute_value_list.Add(new Attribute_value_list { value_id = (int)subItem.AttrValueId, original_value_name = subItem.AttrValue, value_unit = subItem.ValueUnit });
                            }
                            attributes.Add(attr);
                        }
                    }
                }

                // item_id comes from info.ProductId, and a null id is sent as 0.
                EditItemRequestModel requestModel = new EditItemRequestModel()
                {
                    item_id = info.ProductId.GetValueOrDefault(),
                    description = info.Detail,
                    category_id = (int)info.CategoryId,
                    image = new Image_list() { image_id_list = images },
                    dimension = dimension,
                    condition = info.Condition.ToString(),
                    pre_order = pre_order,
                    item_sku = info.Sku,
                    item_name = info.Subject,
                    weight = info.Weight,
                    attribute_list = attributes,
                    logistic_info = log,
                    wholesale = whole_sale,
                    brand = brand,                    
                    description_type = info.DescriptionType.ToString(),
                };

                if (info.DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    if (!info.DescriptionInfo.Any(s => s.FieldType == DescrFieldType.Image))
                    {
                        requestModel.description_type = ProductDescriptionType.Normal.ToString();
                        requestModel.description = string.Join(Environment.NewLine, info.DescriptionInfo.Select(s => s.Text));
                    }
                    else
                    {
                        List<Field_List> fieldList = new List<Field_List>();
                        foreach (var item in info.DescriptionInfo)
                        {
                            if (item.FieldType == DescrFieldType.NormalText)
                            {
                                fieldList.Add(new Field_List() { field_type = item.FieldType.ToString(), text = item.Text });
                            }
                            else
                            {
                                Uri imgdesc = new Uri(item.ImageUrl);
                                var segmentCount = imgdesc.Segments.Length;
                                var descImage = imgdesc.Segments[segmentCount - 1];

                                fieldList.Add(new Field_List() { field_type = item.FieldType.ToString(), image_info = new Image_Info { image_id = descImage } });
                            }
                        }
                        requestModel.description_info = new Description_Info() { extended_description = new Extended_Description() { field_list = fieldList.ToArray() } };

                    }
                }

                requestModel.video_upload_id = new List<string>();
                if (!string.IsNullOrWhiteSpace(info.VideoUploadId))
                {
                    requestModel.video_upload_id.Add(info.VideoUploadId);
                }

                BaseResponseModel<EditItemResponseModel> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).EditProduct(requestModel);
                    ApiHelper.LoggerInfo("EditProduct", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                    if (res.IsSuccess)
                    {
                        // A successful edit that returns a warning yields false; failures throw
                        // after HandAuth stops the loop.
                        return res.IsSuccess && string.IsNullOrWhiteSpace(res.warning);
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "EditProduct", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

       

        /// <summary>
        /// 变体
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public ProductVariationInfo GetModeList(OnlineShop shop, long itemId)
        {
            // There is no try/catch, so errors reach the caller as thrown. A successful call whose
            // response is null, or whose model list fails IsEmptyAndGreaterThanZero, returns a
            // ProductVariationInfo with VariationAttrs and ShopeeVariations unset. GetProudctInfo
            // checks for that before copying.
            BaseResponseModel<GetModelListResponseModel> res;
            do
            {
                res = ApiHelper.GetShopeeProApi2(shop).GetModelList(itemId);
                ApiHelper.LoggerInfo("GetModelList", "dataInfo:" + JsonConvert.SerializeObject(itemId) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(res));

                if (res.IsSuccess)
                {
                    ProductVariationInfo variationInfo = new ProductVariationInfo();
                    if (res.response != null)
                    {
                        if (!res.response.model.IsEmptyAndGreaterThanZero())
                        {
                            return variationInfo;
                        }
                        List<ShopeeVariationAttr> attrs = new List<ShopeeVariationAttr>();
                        // Each tier becomes a ShopeeVariationAttr whose values keep the option
                        // text. An option image becomes a ShopeeProImage built from its image URL,
                        // and the value has no image when the option has none.
                        if (res.response.tier_variation?.Any() == true)
                        {
                            foreach (var item in res.response.tier_variation)
                            {
                                ShopeeVariationAttr attr = new ShopeeVariationAttr() { Name = item.name };
                                List<VariationValue> values = new List<VariationValue>();
                                foreach (var subItem in item.option_list)
                                {
                                    values.Add(new VariationValue() { Value = subItem.option, CustomImage = subItem.image != null ? new ShopeeProImage(subItem.image.image_url) : null });
                                }
                                attr.Values = new ReadOnlyCollection<VariationValue>(values);
                                attrs.Add(attr);
                            }
                        }
                        variationInfo.VariationAttrs = attrs;
                        List<ShopeeVariation> variations = new List<ShopeeVariation>();
                        foreach (var item in res.response.model)
                        {
                            // Price is the original_price of the first price_info entry, or 0 when
                            // the list is null. Stock is set only when a first seller_stock entry
                            // exists.
                            ShopeeVariation entity = new ShopeeVariation()
                            {
                                VariationId = item.model_id,
                                Sku = item.model_sku,
                                Price = item.price_info != null ? item.price_info[0].original_price : 0
                            };

                            var sellerStock = item.stock_info_v2?.seller_stock?.FirstOrDefault();
                            if (sellerStock != null)
                            {
                                entity.Stock = sellerStock.stock;
                            }

                            // tier_index gives a position in each tier's option list. For example,
                            // tiers Color [Red, Blue] and Size [S, M] with tier_index [1, 0] give
                            // VariationValue1 Blue and VariationValue2 S. Only one- and two-tier
                            // models get values filled in.
                            if (item.tier_index.Count == 1)
                            {
                                entity.VariationValue1 = res.response.tier_variation[0].option_list[item.tier_index[0]].option;
                            }
                            if (item.tier_index.Count == 2)
                            {
                                entity.VariationValue1 = res.response.tier_variation[0].option_list[item.tier_index[0]].option;
                                entity.VariationValue2 = res.response.tier_variation[1].option_list[item.tier_index[1]].option;
                            }

                            // The raw positions are kept in the same form AddModel sends as
                            // tier_index.
                            entity.TierIndex = item.tier_index;

                            variations.Add(entity);

                        }
                        variationInfo.ShopeeVariations = variations;
                    }
                    return variationInfo;
                }
            } while (ApiHelper.HandAuth(shop, res.error, res.message));
            throw new AliApiException(ShopType.Shopee, "GetModelList", res?.error, res?.message);
        }




        /// <summary>
        /// 删除变体
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        /// <param name="variationId"></param>
        /// <returns></returns>
        public bool DeleteVariations(OnlineShop shopInfo, long productId, long variationId)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                if (productId == 0) throw new DataException(productId, "产品Id/变体Id错误");
                // Both ids must be non-zero. The DataException carries the rejected id as its
                // code, which appears before the colon in the rethrown message.
                if (variationId == 0) throw new DataException(variationId, "产品Id/变体Id错误");

                BaseResponseModel<object> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).DeleteModel(productId, variationId);
                    ApiHelper.LoggerInfo("DeleteVariations", string.Format("productId:{0},variationId:{1},shopId:{2}",productId, variationId, shopInfo.ShopIdentity), JsonConvert.SerializeObject(res));

                    if (res.IsSuccess)
                    {
                        return true;
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "DeleteVariations", res?.error, res?.message);

            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 修改变体
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="itemId"></param>
        /// <param name="variations"></param>
        /// <returns></returns>
        public bool UpdateModel(OnlineShop shop, long itemId, List<ProductVariationUpdateInfo> variations)
        {
            UpdateModelRequestModel apiRequest;
            BaseResponseModel<object> res;
            do
            {
                // The request is rebuilt on every attempt and pairs each ModelId with its Sku
                // only. When IsEmptyAndGreaterThanZero is false for variations, an empty model
                // list is sent.
                apiRequest = new UpdateModelRequestModel() { item_id = itemId };
                apiRequest.model = new List<UpdateModel>();
                if (variations.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in variations)
                    {
                        apiRequest.model.Add(new UpdateModel()
                        {
                            model_sku = item.Sku,
                            model_id = item.ModelId
                        });
                    }
                }
                res = ApiHelper.GetShopeeProApi2(shop).UpdateModel(apiRequest);
                ApiHelper.LoggerInfo("UpdateModel", "dataInfo:" + JsonConvert.SerializeObject(apiRequest) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(res));

                if (res.IsSuccess)
                {
                    // As in UpdateSizeChart, success with a non-blank message yields false.
                    if (!string.IsNullOrWhiteSpace(res.message)) return false;
                    return true;
                }
            } while (ApiHelper.HandAuth(shop, res.error, res.message));
            throw new AliApiException(ShopType.Shopee, "UpdateModel", res?.error, res?.message);
        }


        /// <summary>
        /// 更新图片
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public bool UpdateProductImageItem(OnlineShop shopInfo, long productId, List<string> imageUrls)
        {
            // day counts retries. Attempts run with day at 0, 1, 2 and 3, so a persistent failure
            // makes four calls before the last exception's message is rethrown. This method does
            // not use HandAuth.
            int day = 0;
            while (true)
            {
                try
                {
                    if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                    // Validation failures are DataExceptions, which the first catch rethrows at
                    // once, so they are never retried.
                    if (imageUrls == null || !imageUrls.Any()) throw new DataException("图片地址/图片对应的项不能同时为空!");

                    var images = new List<string>();
                    foreach (var url in imageUrls)
                    {
                        Uri imgdesc = new Uri(url);
                        var segmentCount = imgdesc.Segments.Length;
                        images.Add(imgdesc.Segments[segmentCount - 1]);
                    }

                    // Only item_id and the image list are set, so this edit sends no other product
                    // fields.
                    EditItemRequestModel requestModel = new EditItemRequestModel()
                    {
                        item_id = productId,
                        image = new Image_list { image_id_list = images }
                    };

                    var res = ApiHelper.GetShopeeProApi2(shopInfo).EditProduct(requestModel);
                    ApiHelper.LoggerInfo("UpdateProductImageItem", string.Format("productId:{0},imageUrls:{1},shopId:{2}", productId, JsonConvert.SerializeObject(imageUrls), shopInfo.ShopIdentity), JsonConvert.SerializeObject(res));

                    if (res.IsSuccess)
                    {
                        return true;
                    }
                    // The exception message joins the response message and request id with --,
                    // leaving out whichever of them is blank.
                    throw new AliApiException(ShopType.Shopee, "UpdateProductImageItem",res?.error, string.Join("--",new List<string>(){res.message,res.request_id}.Where(t=>!string.IsNullOrWhiteSpace(t))));
                }
                catch (DataException ex)
                {
                    throw new Exception(ex.Code + ":" + ex.Messge);
                }
                catch (Exception ex)
                {
                    // A failure whose message contains No image updated is treated as success.
                    // This test runs on every caught exception, including URI parsing errors,
                    // before the retry count is checked.
                    if (ex.Message.Contains("No image updated"))
                    {
                        return true;
                    }
                    if (day < 3)
                    {
                        day++;
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 产品属性
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductAttr[] GetAttributes(OnlineShop shopInfo, long categoryId, string language = "zh-hans", bool isRefresh = false,bool isTranslation = true)
        {
            try
            {
                if (shopInfo == null || string.IsNullOrWhiteSpace(shopInfo.ShopIdentity)) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                // The cache file is keyed only by shop and category, not by language. A cached
                // read therefore returns whatever language was last written for that category.
                string path = GetDataPath(shopInfo, categoryId);
                FileInfo fileInfo = new FileInfo(path);
                // Refetches when the cache is more than 10 days old or isRefresh is set. FileInfo
                // reports a very old LastWriteTime for a missing file, so the first call for a
                // category always fetches.
                if ((DateTime.Now - fileInfo.LastWriteTime).TotalDays > 10 || isRefresh)
                {
                    // This request object is only serialized into the log; the SDK call takes
                    // language and categoryId directly.
                    GetAttributesRequest info = new GetAttributesRequest() { category_id = categoryId, language = language };

                    BaseResponseModel<GetAttributesResponseModel> result;
                    do
                    {
                        result = ApiHelper.GetShopeeProApi2(shopInfo).GetAttributesInfo(language, categoryId);
                        ApiHelper.LoggerInfo("GetAttributes", "infoData:" + JsonConvert.SerializeObject(info) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(result));

                        if(result.IsSuccess)
                        {

                            // The fresh response is cached only when the shop site is not
                            // Singapore and isTranslation is true. In every other case it is
                            // returned without writing, so later calls keep fetching unless a
                            // younger cache file already exists.
                            if (!(shopInfo.ShopSite == ShopSite.Singapore) & isTranslation)
                            {
                                File.WriteAllText(path, JsonConvert.SerializeObject(result));
                            }

                            return GetAttrMapping(shopInfo, result.response);
                        }
                    } while (ApiHelper.HandAuth(shopInfo, result.error, result.message));
                    throw new AliApiException(ShopType.Shopee, "GetAttributes", result?.error, result?.message);
                }

                // Cached path: the stored response is deserialized and mapped exactly as a fresh
                // one would be.
                try
                {
                    var result = JsonConvert.DeserializeObject<BaseResponseModel<GetAttributesResponseModel>>(File.ReadAllText(path));
                    return GetAttrMapping(shopInfo, result.response);
                }
                catch (Exception)
                {
                    // If the cache cannot be read, parsed or mapped, the method calls itself with
                    // language en and isRefresh true. That call goes straight to the fetch branch
                    // and never rereads the file, so the recursion is one level deep, but the
                    // caller's language is replaced.
                    return GetAttributes(shopInfo, categoryId, "en", true, true);
                }
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private string GetDataPath(OnlineShop shop, long categoryId)
        {
            // Creates the per-category folder as a side effect, so the returned path is always
            // writable even though the file itself may not exist yet.
            string categoryFolder = Path.Combine(shop.GetShopDBPath(false), "CategoryAttrInfo", categoryId.ToString());
            if (!Directory.Exists(categoryFolder))
            {
                Directory.CreateDirectory(categoryFolder);
            }
            return Path.Combine(categoryFolder, "CategoryAttrInfo.json");
        }

        /// <summary>
        /// Turns each platform attribute into the ProductAttr subclass that matches its input type.
        /// Input types other than the five cases handled add nothing, so those attributes are
        /// missing from the result. With no attribute list, an empty array is returned.
        /// </summary>
        private ProductAttr[] GetAttrMapping(OnlineShop shopInfo, GetAttributesResponseModel result)
        {
            List<ProductAttr> attrs = new List<ProductAttr>();
            if (result.attribute_list != null && result.attribute_list.Any())
            {
                foreach (AttributeList item in result.attribute_list)
                {
                    // input_type picks the subclass. input_validation_type is parsed here but
                    // passed on only for text attributes.
                    AttributeInputType type = ApiHelper.ToEnum<AttributeInputType>(item.input_type);
                    AttributeType valueType = ApiHelper.ToEnum<AttributeType>(item.input_validation_type);
                    List<ProductAttrValue> values = new List<ProductAttrValue>();

                    if (item.attribute_value_list != null)
                    {
                        foreach (AttributeValueList attr in item.attribute_value_list)
                        {
                            values.Add(new ProductAttrValue()
                            {
                                DisplayValueName = attr.display_value_name,
                                Id = attr.value_id,
                                ValueName = attr.original_value_name,
                                ValueUnit=attr.value_unit
                            });
                        }
                    }

                    // Units are copied for every kind of attribute and end up as an empty array
                    // when the platform gives none.
                    List<string> unit = new List<string>();
                    if(item.attribute_unit?.Any() == true)
                    {
                        foreach (string u in item.attribute_unit)
                        {
                            unit.Add(u);
                        }
                    }

                    switch (type)
                    {
                        // Free-text attributes carry their validation type and no value list. The
                        // four choice types below differ only in subclass, and each gets the
                        // values as Children.
                        case AttributeInputType.TEXT_FILED:
                            attrs.Add(new ProductAttrNameForInput(item.attribute_id, item.display_attribute_name, item.is_mandatory, valueType) { AttributeUnit = unit.ToArray() });
                            break;
                        case AttributeInputType.COMBO_BOX:
                            attrs.Add(new ProductAttrNameForDropDown(item.attribute_id, item.display_attribute_name, item.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(values), AttributeUnit = unit.ToArray()
                            });
                            break;
                        case AttributeInputType.LIST_BOX:
                            attrs.Add(new ProductAttrNameForListBox(item.attribute_id, item.display_attribute_name,
                                    item.is_mandatory) { Children = new ReadOnlyCollection<ProductAttrValue>(values), AttributeUnit = unit.ToArray() });
                            break;
                        case AttributeInputType.CHECK_BOX:
                            attrs.Add(new ProductAttrNameForMultipleSelect(item.attribute_id,
                                        item.display_attribute_name, item.is_mandatory) { Children = new ReadOnlyCollection<ProductAttrValue>(values), AttributeUnit = unit.ToArray() });
                            break;
                        case AttributeInputType.CHECK_BOX_WITH_COMBO_BOX:
                            attrs.Add(new ProductAttrNameForMultipleSelectComboBox(item.attribute_id, item.display_attribute_name, item.is_mandatory)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(values), AttributeUnit = unit.ToArray()
                            });
                            break;
                    }
                }

            }
            return attrs?.ToArray();
        }

        /// <summary>
        /// 价格
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        /// <param name="variations"></param>
        /// <returns></returns>
        public bool UpdatePrice(OnlineShop shopInfo, long productId,List<ProductVariationUpdateInfo> variations)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");

                // One price_list entry per variation, pairing ModelId with Price as
                // original_price. A null variations list throws inside the foreach and surfaces as
                // a plain Exception.
                UpdatePriceRequestModel requestModel = new UpdatePriceRequestModel() { item_id = productId };
                requestModel.price_list = new List<Price_list>();
                foreach (var item in variations)
                {
                    requestModel.price_list.Add(new Price_list()
                    {
                        model_id = item.ModelId,
                        original_price = item.Price
                    });
                }

                BaseResponseModel<UpdatePriceResponseModel> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).UpdatePrice(requestModel);
                    ApiHelper.LoggerInfo("UpdatePrice", JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                    // Success needs IsSuccess and an empty failure_list. A non-empty failure_list
                    // throws with the first failed_reason, and the AliApiException catch passes
                    // that through unchanged instead of rewrapping it. Any other outcome is left
                    // to HandAuth.
                    if (res.IsSuccess && !res.response.failure_list.Any())
                    {
                        return true;
                    }
                    else if(res.response != null && res.response.failure_list != null && res.response.failure_list.Any())
                    {
                        throw new AliApiException(ShopType.Shopee,"UpdatePrice",res.error,res.response.failure_list[0].failed_reason);
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error,res.message));
                throw new AliApiException(ShopType.Shopee, "UpdatePrice", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 库存
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        /// <param name="variations"></param>
        /// <returns></returns>
        public bool UpdateStock(OnlineShop shopInfo, long productId, List<ProductVariationUpdateInfo> variations)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");

                // Each variation gets one entry carrying its ModelId and a single seller_stock
                // value.
                UpdateStockeRequestModel requestModel = new UpdateStockeRequestModel() { item_id = productId };
                requestModel.stock_list = new List<Stock_list>();
                foreach (var item in variations)
                {
                    requestModel.stock_list.Add(new Stock_list()
                    {
                        model_id = item.ModelId,
                        seller_stock = new List<Stock>() { new Stock() { stock = item.Stock } }
                    });
                }

                BaseResponseModel<UpdateStockeResponseModel> res;
                do
                {
                    res = ApiHelper.GetShopeeProApi2(shopInfo).UpdateStock(requestModel);
                    ApiHelper.LoggerInfo("UpdateStock", JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                    // Success here depends on a non-empty success_list, not on an empty
                    // failure_list. A response with one success and some failures therefore
                    // returns true. Only when nothing succeeded does the first failed_reason get
                    // thrown.
                    if (res.IsSuccess && res.response.success_list.Any())
                    {
                        return true;
                    }
                    else if (res.response != null && res.response.failure_list != null && res.response.failure_list.Any())
                    {
                        throw new AliApiException(ShopType.Shopee, "UpdateStock", res.error, res.response.failure_list[0].failed_reason);
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "UpdateStock", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 获得物流信息
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <returns></returns>
        public List<ShopeeLogisticsInfo> GetLogisticsInfo(OnlineShop shopInfo)
        {
            try
            {
                if (shopInfo == null || string.IsNullOrWhiteSpace(shopInfo.ShopIdentity)) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");

                BaseResponseModel<LogisticResponse> res;
                do
                {
                    // Channels come from the logistics client returned by
                    // ApiHelper.GetShopeeLogistics2, not from the product client used elsewhere in
                    // this class.
                    res = ApiHelper.GetShopeeLogistics2(shopInfo).GetChannelList();
                    ApiHelper.LoggerInfo("GetLogistics", "shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));
                    if (res.IsSuccess)
                    {
                        var infos = new List<ShopeeLogisticsInfo>();
                        foreach (var model in res.response.logistics_channel_list)
                        {
                            // Sizes is always a list, empty when the channel has no size_list.
                            // Each size's default_price is converted to double.
                            var sizeList = new List<SizeInfo>();
                            if (model.size_list != null && model.size_list.Any())
                            {
                                foreach (var sizeInfo in model.size_list)
                                {
                                    sizeList.Add(new SizeInfo()
                                    {
                                        DefaultPrice = (double)sizeInfo.default_price,
                                        Name = sizeInfo.name,
                                        SizeId = sizeInfo.size_id
                                    });
                                }
                            }
                            // FeeType is parsed from the string form of fee_type. Max dimension
                            // and weight limits are null when the channel does not report them.
                            infos.Add(new ShopeeLogisticsInfo
                            {
                                IsCod = model.cod_enabled,
                                IsEnabled = model.enabled,
                                LogisticsId = model.logistics_channel_id,
                                LogisticName = model.logistics_channel_name,
                                FeeType= ApiHelper.ToEnum<FeeType>(model.fee_type.ToString()),
                                ItemMaxDimension = model.item_max_dimension != null ? new JSON.GTA.Shopee.Entity.Dimension()
                                {
                                    Height=model.item_max_dimension.height,
                                    Length=model.item_max_dimension.length,
                                    Width=model.item_max_dimension.width,
                                    Unit=model.item_max_dimension.unit
                                } : null,
                                WeightLimits = model.weight_limit != null ? new WeightInfo() {MaxWeight=model.weight_limit.item_max_weight,MinWeight=model.weight_limit.item_min_weight } : null,
                                Sizes = sizeList
                            });
                        }
                        return infos;
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "GetLogistics", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 添加变体配置
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool InitTierVariation(OnlineShop shopInfo, ShopeeProduct info)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                if (info == null) throw new DataException(null, "产品信息不能为空!");
                // item_id comes from info.ProductId, and a null id becomes 0. ReleaseProduct sets
                // that id when an upload succeeds.
                var requestModel = new InitVariationsRequestModel()
                {
                    item_id = info.ProductId.GetValueOrDefault(),

                };
                // Without VariationAttr nothing is sent and the method returns false. A false
                // result therefore means no tiers were defined, while a failed call throws.
                if (info.VariationAttr != null && info.VariationAttr.Any())
                {

                    requestModel.tier_variation = new List<Tier_variationReq>();
                    var i = 0;
                    foreach (var item in info.VariationAttr)
                    {
                        i++;
                        var tier_variation = new Tier_variationReq()
                        {
                            name = item.Name,
                        };

                        tier_variation.option_list = new List<Option_listReq>();

                        foreach (var value in item.Values)
                        {
                            var picname = "";
                            // An option image is referenced by the last segment of its URI. With
                            // no image, or a blank URI, the option is sent with a null image.
                            if (value.CustomImage != null && !string.IsNullOrWhiteSpace(value.CustomImage.ImageUri))
                            {
                                Uri imgdesc = new Uri(value.CustomImage?.ImageUri);
                                var segmentCount = imgdesc.Segments.Length;
                                picname = imgdesc.Segments[segmentCount - 1];
                            }

                            ImageInfo imgInfo = null;
                            if (!string.IsNullOrWhiteSpace(picname))
                            {
                                imgInfo = new ImageInfo() { image_id = picname };
                            }
                            tier_variation.option_list.Add(new Option_listReq() { option = value.Value, image = imgInfo });
                        }
                        requestModel.tier_variation.Add(tier_variation);
                    }


                    // One model per variation, with its Sku, a single seller_stock entry and Price
                    // as original_price. With no Variations, an empty model list is sent.
                    requestModel.model = new List<Model>();
                    if (info.Variations != null && info.Variations.Any())
                    {
                        foreach (ShopeeVariation item in info.Variations)
                        {
                            // A model's position comes from looking up its values in the tiers.
                            // For example, tiers Color [Red, Blue] and Size [S, M, L] with a
                            // variation of Blue and L give tier_index [1, 2]. Only the first two
                            // tiers are used.
                            int index = info.VariationAttr[0].Values.IndexOf(t => t.Value == item.VariationValue1);
                            var index2 = -1;
                            if (info.VariationAttr.Count > 1)
                            {
                                index2 = info.VariationAttr[1].Values.IndexOf(t => t.Value == item.VariationValue2);
                            }

                            requestModel.model.Add(new Model()
                            {
                                model_sku = item.Sku,
                                seller_stock = new List<Stock>() { new Stock() { stock = item.Stock } },
                                original_price = item.Price,
                                tier_index = index2 <= -1 ? new List<int>() { index } : new List<int>() { index, index2 }
                            });
                        }

                    }

                    BaseResponseModel<InitVariationsResponseModel> res;
                    do
                    {
                        res = ApiHelper.GetShopeeProApi2(shopInfo).InitVariations(requestModel);
                        ApiHelper.LoggerInfo("InitTierVariation", "data:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));
                        if (res.IsSuccess)
                        {
                            return true;
                        }
                    } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                    throw new AliApiException(ShopType.Shopee, "InitTierVariation",res?.error,res?.message);
                }

                return false;
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// 修改产品变体
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool UpdateTierVariationList(OnlineShop shopInfo, ShopeeProduct info)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                if (info == null) throw new DataException(null, "产品信息不能为空!");
                // Sends only the tier definitions with their options and images, never models.
                // Unlike InitTierVariation, an empty VariationAttr still sends a request with an
                // empty tier list.
                var requestModel = new UpdateVariationsRequestModel()
                {
                    item_id = info.ProductId.GetValueOrDefault(),
                    
                };
                requestModel.tier_variation = new List<Tier_variationReq>();
                if (info.VariationAttr != null && info.VariationAttr.Any())
                {
                    foreach (var item in info.VariationAttr)
                    {
                        var tier_variation = new Tier_variationReq()
                        {
                            name = item.Name,
                        };

                        tier_variation.option_list = new List<Option_listReq>();

                        foreach (var value in item.Values)
                        {
                            var picname = "";
                            if (value.CustomImage != null && !string.IsNullOrWhiteSpace(value.CustomImage.ImageUri))
                            {
                                Uri imgdesc = new Uri(value.CustomImage?.ImageUri);
                                var segmentCount = imgdesc.Segments.Length;
                                picname = imgdesc.Segments[segmentCount - 1];
                            }

                            ImageInfo imgInfo = null;
                            if (!string.IsNullOrWhiteSpace(picname))
                            {
                                imgInfo = new ImageInfo() { image_id = picname };
                            }
                            tier_variation.option_list.Add(new Option_listReq() { option = value.Value, image = imgInfo });
                        }
                        requestModel.tier_variation.Add(tier_variation);
                    }
                }

                
                BaseResponseModel<object> res;
                do
                {
                     res = ApiHelper.GetShopeeProApi2(shopInfo).UpdateVariations(requestModel);
                    ApiHelper.LoggerInfo("UpdateTierVariationList", "data:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));
                    if (res.IsSuccess) return true;
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "UpdateTierVariationList",res?.error,res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 添加变体
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="itemId"></param>
        /// <param name="infos"></param>
        /// <returns></returns>
        public bool AddModel(OnlineShop shopInfo, long itemId, List<ProductVariationUpdateInfo> infos)
        {
            
            AddModelRequestModel requestModel;
            BaseResponseModel<AddModelResponseModel> res;
            
            do
            {
                // The request is rebuilt on every attempt. Each new model is sent with its Sku, a
                // single seller_stock entry, Price as original_price, and TierIndex as given, in
                // the same form GetModeList stores in ShopeeVariation.TierIndex.
                requestModel = new AddModelRequestModel() { item_id = itemId};
                requestModel.model_list = new List<Model_list>();
                if (infos.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in infos)
                    {
                        requestModel.model_list.Add(new Model_list()
                        {
                            model_sku = item.Sku,
                            seller_stock = new List<Stock>() { new Stock() { stock = item.Stock } },
                            original_price = item.Price,
                            tier_index = item.TierIndex
                        });
                    }
                }
                
                res = ApiHelper.GetShopeeProApi2(shopInfo).AddModel(requestModel);
                ApiHelper.LoggerInfo("AddModel", "dataInfo:" + JsonConvert.SerializeObject(requestModel) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(res));

                if (res.IsSuccess)
                {
                    // Success with a non-blank message yields false, as in UpdateModel and
                    // UpdateSizeChart.
                    if (string.IsNullOrWhiteSpace(res.message)) return true;
                    return false;
                }
            } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
            throw new AliApiException(ShopType.Shopee, "AddModel", res?.error, res?.message);
        }

        /// <summary>
        /// 禁用商品
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="productId"></param>
        /// <param name="isOffline"></param>
        /// <returns></returns>
        public bool UnlistItem(OnlineShop shopInfo, long productId, bool isOffline = false)
        {
            try
            {
                if (shopInfo == null) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");

                // A single item is sent, with unlist set to isOffline: true takes the item offline
                // and the default false lists it again.
                var requestModel = new UnlistItemRequestModel
                {
                    item_list = new List<Item_list>() { new Item_list() { item_id = productId, unlist = isOffline } }
                };

                BaseResponseModel<UnlistItemResponseModel> res;
                do
                {

                    res = ApiHelper.GetShopeeProApi2(shopInfo).UnlistItem(requestModel);
                    ApiHelper.LoggerInfo("UpdateStock", string.Format("productId:{0},unlist:{1},shopId:{2}", productId, isOffline, shopInfo.ShopIdentity), JsonConvert.SerializeObject(res));

                    // The result comes from success_list without checking IsSuccess. It is true
                    // only when the first listed item id equals productId. Logs and exceptions
                    // from this method use the name UpdateStock.
                    if (res.response != null && res.response.success_list.Any())
                    {
                        if (res.response.success_list[0].item_id != productId) return false;
                        return true;
                    }
                    else if (res.response != null && res.response.failure_list != null && res.response.failure_list.Any())
                    {
                        throw new AliApiException(ShopType.Shopee, "UpdateStock", res.error, res.response.failure_list[0].failed_reason);
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "UpdateStock", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获得分类
        /// </summary>
        public List<ProductCategory> GetCategoriesCountry(OnlineShop shopInfo, string countryCode)
        {
            try
            {
                if (shopInfo == null || string.IsNullOrWhiteSpace(shopInfo.ShopIdentity)) throw new DataException("店铺数据信息有误,请检查店铺授权状态!");


                BaseResponseModel<GetCategoryResponseModel> res;
                do
                {
                    // Categories are always requested in zh-Hans. countryCode is not sent, only
                    // logged and copied onto each category.
                    res = ApiHelper.GetShopeeProApi2(shopInfo).GetCategoryInfo("zh-Hans");
                    ApiHelper.LoggerInfo("GetCategoriesByCountry", "shopId:" + shopInfo.ShopIdentity + ",CountryCode:" + countryCode, JsonConvert.SerializeObject(res));
                    if (res.IsSuccess)
                    {
                        List<ProductCategory> infos = new List<ProductCategory>();
                        if (res.response.category_list != null && res.response.category_list.Any())
                        {

                            try
                            {
                                // Normal path: every category is copied with IsSuppSizechart false
                                // and CountriesCode set to the countryCode argument.
                                foreach (var item in res.response.category_list)
                                {
                                    var IsSuppSizechart = false;

                                    infos.Add(new ProductCategory()
                                    {
                                        CatetoryName = item.original_category_name,
                                        CatetoryCnName = item.display_category_name,
                                        CategoryId = item.category_id,
                                        CountriesCode = countryCode,
                                        ParentId = item.parent_category_id,
                                        IsSuppSizechart = IsSuppSizechart,
                                        HasChildren = item.has_children
                                    });
                                }
                            }
                            catch(Exception)
                            {
                                // Used only if the first loop throws. Leaf categories ask
                                // SupportSizeChart up to 11 times each, until a response comes
                                // back; whileNum is then set to 11 to leave the loop.
                                // CountriesCode is set from the shop site name instead of
                                // countryCode. Exceptions thrown in this loop go to the outer
                                // catches.
                                foreach (var item in res.response.category_list)
                                {
                                    var IsSuppSizechart = false;
                                    if (!item.has_children)
                                    {
                                        int whileNum = 0;
                                        while (whileNum < 11)
                                        {
                                            whileNum++;
                                            var result = ApiHelper.GetShopeeProApi2(shopInfo).SupportSizeChart(item.category_id);
                                            if (result.response != null)
                                            {
                                                whileNum = 11;
                                                IsSuppSizechart = result.response.support_size_chart;
                                            }
                                        }
                                    }
                                    infos.Add(new ProductCategory()
                                    {
                                        CatetoryName = item.original_category_name,
                                        CatetoryCnName = item.display_category_name,
                                        CategoryId = item.category_id,
                                        CountriesCode = shopInfo.ShopSite.ToString(),
                                        ParentId = item.parent_category_id,
                                        IsSuppSizechart = IsSuppSizechart,
                                        HasChildren = item.has_children
                                    });
                                }
                            }
                        }
                        return infos;
                    }
                } while (ApiHelper.HandAuth(shopInfo, res.error, res.message));
                throw new AliApiException(ShopType.Shopee, "GetCategoriesByCountry", res?.error, res?.message);
            }
            catch (DataException ex)
            {
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (AliApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 询问商品是否支持尺码表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryID"></param>
        /// <returns></returns>
        public bool SupportSizeChart(OnlineShop shop, long categoryID)
        {
            // A single call with no HandAuth retry and no logging. It returns false when the
            // result or its response is missing, and categoryID is narrowed to int.
            BaseResponseModel<SupportSizeChartRes> result = ApiHelper.GetShopeeProApi2(shop).SupportSizeChart((int)categoryID);
            return result?.response?.support_size_chart ?? false;
        }

        /// <summary>
        /// 获得商品发货限制
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public DtsLimitResult GetDtsLimit(OnlineShop shop,long categoryId)
        {
            BaseResponseModel<GetDtsLimitRes> res;
            do
            {
                res = ApiHelper.GetShopeeProApi2(shop).GetDtsLimit(categoryId);
                ApiHelper.LoggerInfo("GetDtsLimit", string.Format("shopId:{0},categoryId:{1}",shop.ShopIdentity,categoryId), JsonConvert.SerializeObject(res));

                if (res.IsSuccess)
                {
                    // NonPreDay is the platform's days to ship for non-pre-order items. DtsLimit
                    // holds the minimum and maximum allowed days to ship for this category.
                    return new DtsLimitResult()
                    {
                        NonPreDay = res.response.non_pre_order_days_to_ship,
                        DtsLimit = new Interval()
                        {
                            Min = res.response.days_to_ship_limit.min_limit,
                            Max = res.response.days_to_ship_limit.max_limit
                        }
                    };
                }
            } while (ApiHelper.HandAuth(shop, res.error, res.message));
            throw new AliApiException(ShopType.Shopee, "GetDtsLimit", res?.error, res?.message);
        }

        private string GetDataPathBrand(OnlineShop shop, long categoryId)
        {
            // Creates the per-category brand folder as a side effect, so the returned file path
            // can be written at once.
            var categoryFolder = Path.Combine(shop.GetShopDBPath(false), "CategoryBrand", categoryId.ToString());
            if (!Directory.Exists(categoryFolder))
            {
                Directory.CreateDirectory(categoryFolder);
            }
            return Path.Combine(categoryFolder, "CategoryBrand.json");
        }

        /// <summary>
        /// 获得类目品牌
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public List<ProductBrandModel> GetBrandList(OnlineShop shop,long categoryId,bool isRefresh = false)
        {
            var rt = new List<ProductBrandModel>();
            var path = GetDataPathBrand(shop, categoryId);
            FileInfo fileInfo = new FileInfo(path);
            // Refetches when the cache is more than one day old, is missing, or isRefresh is set.
            // FileInfo reports a very old LastWriteTime for a missing file, so the first call
            // fetches.
            if ((DateTime.Now - fileInfo.LastWriteTime).TotalDays > 1 || isRefresh)
            {
                // A NoBrand entry with id 0 starts the list so the result always offers a no-brand
                // choice before the platform's brands are added.
                rt.Add(new ProductBrandModel() { BrandId = 0, DisplayName = "NoBrand", OriginalName = "NoBrand" });
                // Brands are fetched once with status 1 and once with status 2, and the results of
                // both passes go into the same list.
                for (int status = 1; status <= 2; status++)
                {
                    int offset = 0;
                    BaseResponseModel<GetBrandListResponseModel> result;
                    do
                    {
                        // Pages hold 50 brands, starting at offset 0 for each status. There is no
                        // HandAuth retry, so any failed page throws AliApiException straight to
                        // the caller and nothing is cached.
                        result = ApiHelper.GetShopeeProApi2(shop).GetBrandList(offset, 50, categoryId, status);
                        ApiHelper.LoggerInfo("GetBrandList", "dataInfo:" + JsonConvert.SerializeObject(string.Format("{0},50, {1}",offset,categoryId)) + ",shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));

                        if (!result.IsSuccess)
                        {
                            throw new AliApiException(ShopType.Shopee, "GetBrandList", result.error, result.message);
                        }

                        foreach (var item in result.response.brand_list)
                        {
                            bool isAdd = true;
                            // A platform brand with id 0 replaces the leading NoBrand entry when
                            // its name differs. If its name is NoBrand, it is skipped and the
                            // entry added above is kept.
                            if (item.brand_id == 0)
                            {
                                if (item.original_brand_name != "NoBrand")
                                {
                                    rt.RemoveAt(0);
                                }
                                else
                                {
                                    isAdd = false;
                                }
                            }
                            if (isAdd)
                            {
                                rt.Add(new ProductBrandModel()
                                {
                                    BrandId = item.brand_id,
                                    DisplayName = item.display_brand_name,
                                    OriginalName = item.original_brand_name
                                });
                            }
                        }
                        // Paging follows next_offset until has_next_page is false.
                        offset = result.response.next_offset;
                    } while (result.response.has_next_page);
                }
                // The combined list is written to the cache only after both status passes finish,
                // then returned below.
                File.WriteAllText(path, JsonConvert.SerializeObject(rt));
            }
            else
            {
                try
                {
                    // A cache that fails to read or parse triggers a forced refresh. That call
                    // always fetches, so the recursion goes one level deep.
                    return JsonConvert.DeserializeObject<List<ProductBrandModel>>(File.ReadAllText(path));
                }
                catch (Exception)
                {
                    return GetBrandList(shop, categoryId, true);
                }
            }
            return rt;
        }

        private Dictionary<string, string> CategoryTranslate(OnlineShop shop, string code)
        {
            // The file lives under the shop's PlatformPath and is named Shopee plus the code, plus
            // .txt. Once the file exists it is reused with no age check.
            var categoryFolder = Path.Combine(shop.PlatformPath, "CategoryTranslate");
            var fileName = "Shopee" + code + ".txt";

            if (!Directory.Exists(categoryFolder))
            {
                Directory.CreateDirectory(categoryFolder);
            }
            var path = Path.Combine(categoryFolder, fileName);
            FileInfo fileInfo = new FileInfo(path);
            if (!File.Exists(path))
            {
                using (var client = new WebClient())
                {
                    // On first use the file is downloaded from the address returned by
                    // WebUtility.GetOpenUri, with the Data/CategoryTranslate path appended. It is
                    // decoded as UTF-8 and saved locally before being parsed as a JSON
                    // string-to-string dictionary.
                    string value = Encoding.UTF8.GetString(client.DownloadData(WebUtility.GetOpenUri() + Path.Combine("Data", "CategoryTranslate", fileName)));
                    File.WriteAllText(path, value);
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                }
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        }
    }
}
