/*
 * Wraps the Lazada marketing API's FlexiCombo calls for a shop: listing, reading, creating,
 * updating, activating and deactivating campaigns, and adding or removing their SKUs. Each public
 * method gets a client from APIHelper.GetLazadaMarketingApi and logs the serialized request and
 * response through APIHelper.LoggerInfo. On a failed response it asks APIHelper.HandAuth whether
 * to resend the same request, and throws AliApiException when it declines. setInfo maps API
 * records into FlexiComboInfo, paging through GetMarketProducts for Individual campaigns.
 * setMarkinfo does the reverse mapping and builds the request body that both create and update
 * send.
 */
using Ms.Lazada.Sdk;
using Ms.Lazada.Sdk.Model.FlexicomboRequest;
using Ms.Lazada.Sdk.Model.FlexicomboResponse;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Lazada.Entity.Marketing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Lazada.API
{
    public class MarketingAPI
    {
        #region 属性和构造

        /// <summary>
        /// A single shared instance, created when the class is first used and exposed through
        /// Current; the class keeps no per-shop state, so one instance serves every shop.
        /// </summary>
        static readonly MarketingAPI _current = new MarketingAPI();
        public static MarketingAPI Current
        {
            get
            {
                return _current;
            }
        }
        #endregion

        #region 获取信息

        /// <summary>
        /// 获取flexicombo列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="index"></param>
        /// <param name="pageSize"></param>
        /// <param name="status"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public List<FlexiComboInfo> GetInfos(OnlineShop shop, int index, int pageSize, DiscountStatus status, out int total)
        {
            List<FlexiComboInfo> Infos = new List<FlexiComboInfo>();
            // Only the one page named by index and pageSize is fetched; callers page by calling
            // again with the next index. The status enum name is sent as the API's status text.
            ListFlexiComboRequest request = new ListFlexiComboRequest
            {
                cur_page = index,
                page_size = pageSize,
                status = status.ToString()
            };
            // The loop exists only to resend after HandAuth asks for a retry; a successful
            // response reaches the break after the try block and ends it.
            while (true)
            {
                ListFlexiComboResponse response = APIHelper.GetLazadaMarketingApi(shop).ListFlexiCombo(request);
                APIHelper.LoggerInfo("ListFlexiCombo", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));

                try
                {
                    if (response.success && response.data != null)
                    {
                        // total is assigned only on this success path; each other path either
                        // loops again or throws.
                        total = response.data.total;
                        if (response.data.data_list.IsEmptyAndGreaterThanZero())
                        {
                            foreach (ComboDetail item in response.data.data_list)
                            {
                                // Each record goes through setInfo, which for Individual campaigns
                                // makes further product-list calls, so one page here can cost
                                // several requests.
                                FlexiComboInfo info = setInfo(shop, item);
                                Infos.Add(info);
                            }

                        }
                    }
                    else
                    {
                        // When HandAuth returns true, the unchanged request is sent again;
                        // otherwise the response code and message are raised as an
                        // AliApiException.
                        if (APIHelper.HandAuth(shop, response.code, response.message))
                        {
                            continue;
                        }
                        else
                        {
                            throw new AliApiException(ShopType.LazadaUS, "ListFlexiCombo", response.code, response.message);
                        }
                    }
                }
                catch (Exception)
                {

                    throw;
                }
                break;
            }
            return Infos;
        }

        /// <summary>
        /// 获取flexicombo列表详细信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private FlexiComboInfo setInfo(OnlineShop shop, ComboDetail item)
        {
            // Text fields from the API are converted with ToEmun, and each call names its own enum
            // default (for example ApplyType.All for apply). Times go through ToDateTime.
            FlexiComboInfo info = new FlexiComboInfo
            {
                Apply = item.apply.ToEmun(ApplyType.All),
                CriteriaType = item.criteria_type.ToEmun(CriteriaType.Amount),
                DiscountType = item.discount_type.ToEmun(FlexiComboType.Fixed_Price),
                EndTime = item.end_time.ToDateTime(),
                Id = item.id,
                Name = item.name,
                OrderNumbers = item.order_numbers,
                OrderUsedNumbers = item.order_used_numbers,
                PlatformChannel = item.platform_channel,
                Stackable = item.stackable,
                StartTime = item.start_time.ToDateTime(),
                Status = item.status.ToEmun(DiscountStatus.All)
            };

            // Criteria and discount values arrive as two parallel lists and are paired by index.
            // The loop length comes from criteria_value, so discount_value must have at least as
            // many entries when it is present.
            if (item.criteria_value.IsEmptyAndGreaterThanZero() || item.discount_value.IsEmptyAndGreaterThanZero())
            {
                info.Criterias = new ObservableCollection<CriteriaInfo>();
                for (int i = 0; i < item.criteria_value.Count; i++)
                {
                    CriteriaInfo criteria = new CriteriaInfo
                    {
                        CriteriaValue = item.criteria_value[i]
                    };
                    if (item.discount_value.IsEmptyAndGreaterThanZero())
                    {
                        // Example: criteria_value [100, 200] and discount_value [10, 25] give two
                        // CriteriaInfo entries, (100, 10) and (200, 25).
                        criteria.DiscountValue = item.discount_value[i];
                    }
                    info.Criterias.AddForThread(criteria);
                }
            }

            // API gift and sample SKUs are both mapped into the same GiftSkus collection, each
            // holding only product id and SKU id. When both lists are present, the sample block
            // runs second and its list is the one kept.
            if (item.gift_skus.IsEmptyAndGreaterThanZero())
            {
                info.GiftSkus = new ObservableCollection<FlexiComboProductSku>(item.gift_skus?.Select(s => new FlexiComboProductSku
                {
                    ProductId = s.product_id,
                    SkuId = s.sku_id
                }));
            }
            if (item.sample_skus.IsEmptyAndGreaterThanZero())
            {
                info.GiftSkus = new ObservableCollection<FlexiComboProductSku>(item.sample_skus?.Select(s => new FlexiComboProductSku
                {
                    ProductId = s.product_id,
                    SkuId = s.sku_id
                }));
            }

            // Only Individual campaigns carry their own SKU list, fetched page by page in groups
            // of 10.
            if (info.Apply == ApplyType.Individual)
            {
                info.ProductSkuIds = new List<long>();
                int total = 1;
                // total starts at 1 so the first page is always requested. GetMarketProducts then
                // overwrites it through its out parameter with the real page count, which sets the
                // loop bound. Example: 23 products give total 3, so pages 1, 2 and 3 are read.
                for (int i = 1; i <= total; i++)
                {
                    info.ProductSkuIds.AddRange(GetMarketProducts(shop, info.Id, i, 10, out total));
                }
            }
            return info;
        }

        /// <summary>
        /// 获取Flexicombo活动参与商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <param name="index"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public List<long> GetMarketProducts(OnlineShop shop, long id, int index, int pageSize, out int total)
        {
            List<long> skus = new List<long>();
            ListFlexiComboProductsRequest request = new ListFlexiComboProductsRequest
            {
                id = id,
                cur_page = index,
                page_size = pageSize
            };
            ListFlexiComboProductsResponse response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).ListFlexiComboProducts(request);
                APIHelper.LoggerInfo("ListFlexiComboProducts", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success && response.data != null)
                {
                    // total is returned as a page count, rounded up, not as an item count.
                    // Example: 23 items at pageSize 10 gives 23 / 10 = 2, and the remainder 3 adds
                    // one page, so 3.
                    total = response.data.total / pageSize;
                    if (response.data.total % pageSize > 0)
                    {
                        total += 1;
                    }
                    skus.AddRange(response.data.data_list);
                    // Returns as soon as a successful page arrives; the do-while only repeats
                    // while HandAuth approves a retry after a failure.
                    return skus;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            // Reached only when a response failed and HandAuth declined to retry, so the last
            // response's code and message describe the failure.
            throw new AliApiException(ShopType.LazadaUS, "ListFlexiComboProducts", response.code, response.message);
        }

        /// <summary>
        /// 获取Flexicombo活动详情
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public FlexiComboInfo GetFlexiCombo(OnlineShop shop, long id)
        {
            GetFlexiComboDetailsRequest request = new GetFlexiComboDetailsRequest { id = id };
            GetFlexiComboDetailsResponse response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).GetFlexiComboDetails(request);
                APIHelper.LoggerInfo("GetFlexiComboDetails", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success && response.data != null)
                {
                    // The single detail record goes through the same setInfo mapping as list
                    // items, including the product-page calls for Individual campaigns.
                    return setInfo(shop, response.data);
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "GetFlexiComboDetails", response.code, response.message);
        }

        #endregion

        #region 操作活动
        /// <summary>
        /// 激活Flexicombo活动
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ActivateFlexiCombo(OnlineShop shop, long id)
        {
            ActivateFlexiComboRequest request = new ActivateFlexiComboRequest { id = id };
            ResponseBase response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).ActivateFlexiCombo(request);
                APIHelper.LoggerInfo("ActivateFlexiCombo", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                // For activation, deactivation, product deletion and update, success is taken from
                // the response flag alone; no data is read back.
                if (response.success)
                {
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "ActivateFlexiCombo", response.code, response.message);
        }

        /// <summary>
        /// 禁用Flexicombo活动
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeactivateFlexiCombo(OnlineShop shop, long id)
        {
            DeactivateFlexiComboRequest request = new DeactivateFlexiComboRequest { id = id };
            ResponseBase response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).DeactivateFlexiCombo(request);
                APIHelper.LoggerInfo("DeactivateFlexiCombo", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success)
                {
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "DeactivateFlexiCombo", response.code, response.message);
        }

        /// <summary>
        /// 删除Flexicombo活动参与商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <param name="skuIds"></param>
        /// <returns></returns>
        public bool DeleteFlexiComboProducts(OnlineShop shop, long id, List<long> skuIds)
        {
            DeleteFlexiComboProductsRequest request = new DeleteFlexiComboProductsRequest
            {
                id = id,
                sku_ids = skuIds
            };
            ResponseBase response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).DeleteFlexiComboProducts(request);
                APIHelper.LoggerInfo("DeleteFlexiComboProducts", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success)
                {
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "DeleteFlexiComboProducts", response.code, response.message);
        }

        /// <summary>
        /// 添加Flexicombo活动参与商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <param name="skuIds"></param>
        /// <returns></returns>
        public bool AddFlexiComboProducts(OnlineShop shop, long id, List<long> skuIds, out Dictionary<string, string> errorPro)
        {
            AddFlexiComboProductsRequest request = new AddFlexiComboProductsRequest
            {
                id = id,
                sku_ids = skuIds
            };
            AddFlexiComboProductsResponse response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).AddFlexiComboProducts(request);
                APIHelper.LoggerInfo("AddFlexiComboProducts", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success)
                {
                    // On success, the dictionary the response carries is handed back when the
                    // IsEmptyAndGreaterThanZero check passes. Otherwise an empty dictionary is
                    // handed back, so a caller never receives null after a true result.
                    if (response.data.IsEmptyAndGreaterThanZero())
                    {
                        errorPro = response.data;
                    }
                    else
                    {
                        errorPro = new Dictionary<string, string>();
                    }
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "AddFlexiComboProducts", response.code, response.message);
        }

        /// <summary>
        /// 创建Flexicombo活动
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool CreateFlexiCombo(OnlineShop shop, FlexiComboInfo info)
        {
            // The body is built by setMarkinfo, the same builder UpdateFlexiCombo uses, so both
            // send identical fields apart from the id.
            CreateFlexiComboRequest request = setMarkinfo(info);
            CreateFlexiComboResponse response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).CreateFlexiCombo(request);
                APIHelper.LoggerInfo("CreateFlexiCombo", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success)
                {
                    // The id assigned by the API is written back into the caller's FlexiComboInfo,
                    // so the same object can be used afterwards for update, activation or SKU
                    // calls.
                    info.Id = response.data;
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "CreateFlexiCombo", response.code, response.message);
        }

        /// <summary>
        /// 设置活动对象到请求对象
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private UpdateFlexiComboRequest setMarkinfo(FlexiComboInfo info)
        {
            // Requires StartTime and EndTime to hold values, because .Value on an empty Nullable
            // throws. Criterias must also be non-null. Enum values are sent by their names, and
            // platform_channel is always "1".
            UpdateFlexiComboRequest request = new UpdateFlexiComboRequest
            {
                apply = info.Apply.ToString(),
                criteria_type = info.CriteriaType.ToString(),
                criteria_value = info.Criterias.Select(s => s.CriteriaValue).ToList(),
                discount_type = info.DiscountType.ToString(),
                end_time = getTime(info.EndTime.Value),
                name = info.Name,
                order_numbers = info.OrderNumbers,
                start_time = getTime(info.StartTime.Value),
                platform_channel = "1"
            };
            // Free_Gift and Free_Sample campaigns send no discount_value list; every other type
            // sends one value per criterion, in the same order as criteria_value.
            if (info.DiscountType != FlexiComboType.Free_Gift && info.DiscountType != FlexiComboType.Free_Sample)
            {
                request.discount_value = info.Criterias.Select(s => s.DiscountValue).ToList();
            }
            // stackable is sent for every type except Fixed_Price.
            if (info.DiscountType != FlexiComboType.Fixed_Price)
            {
                request.stackable = info.Stackable;
            }
            //free gift
            if (info.GiftSkus.IsEmptyAndGreaterThanZero())
            {
                // GiftSkus is sent as gift_skus only for the gift-style types Discount_Off,
                // Free_Gift and Free_Shipping.
                if (info.DiscountType == FlexiComboType.Discount_Off || info.DiscountType == FlexiComboType.Free_Gift || info.DiscountType == FlexiComboType.Free_Shipping)
                {
                    request.gift_skus = info.GiftSkus.Select(s => new addskus { productId = s.ProductId, skuId = s.SkuId }).ToList();
                }
            }
            //free sample
            if (info.GiftSkus.IsEmptyAndGreaterThanZero())
            {
                // The same GiftSkus collection is sent as sample_skus only for the sample-style
                // types Discount_Off_Sample, Free_Sample and Free_Shipping_Sample, mirroring how
                // setInfo reads sample SKUs into GiftSkus.
                if (info.DiscountType == FlexiComboType.Discount_Off_Sample || info.DiscountType == FlexiComboType.Free_Sample || info.DiscountType == FlexiComboType.Free_Shipping_Sample)
                {
                    request.sample_skus = info.GiftSkus.Select(s => new addskus { productId = s.ProductId, skuId = s.SkuId }).ToList();
                }
            }
            return request;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private long getTime(DateTime time)
        {
            // Converts to UTC and subtracts the tick count of the Unix epoch (1970-01-01 UTC). It
            // then divides by 10000 to turn 100-nanosecond ticks into milliseconds. Example: one
            // second after the epoch is 10,000,000 ticks, giving 1000.
            return (time.ToUniversalTime().Ticks - 621355968000000000L) / 10000;
        }

        /// <summary>
        /// 更新Flexicombo活动信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool UpdateFlexiCombo(OnlineShop shop, FlexiComboInfo info)
        {
            UpdateFlexiComboRequest request = setMarkinfo(info);
            // The id is set after the shared body is built, because setMarkinfo never fills it in;
            // without it the API cannot tell which campaign to change.
            request.id = info.Id;
            ResponseBase response;
            do
            {
                response = APIHelper.GetLazadaMarketingApi(shop).UpdateFlexiCombo(request);
                APIHelper.LoggerInfo("UpdateFlexiCombo", string.Format("shop:{0},request:{1}", shop, JsonConvert.SerializeObject(request)), JsonConvert.SerializeObject(response));
                if (response.success)
                {
                    return true;
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            throw new AliApiException(ShopType.LazadaUS, "UpdateFlexiCombo", response.code, response.message);
        }
        #endregion
    }

}
