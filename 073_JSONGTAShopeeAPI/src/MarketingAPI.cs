/*
 * Wraps the marketplace marketing calls for discounts, boosted items and top-picks collections,
 * plus a set of calls to a separate offline service, behind one shared instance reached through
 * Current. Each marketplace method follows the same path. It rejects a null shop, builds a request
 * from the caller's model, calls ApiHelper.GetShopeeMarketing(shop) and logs the request and raw
 * result. It repeats the call until the response succeeds, or until ApiHelper.HandAuth returns
 * false, which ends in an AliApiException. Results are mapped back onto the app's entity types,
 * and any failure leaves the method as a plain Exception that carries only the message text. The
 * offline methods post JSON or bare id strings through OfflineApiHelper and return 0, false or an
 * empty list when the reply is not a success.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Exceptions;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using MS.Shopee.Sdk2;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Discount;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OnlineShop = JSON.GTA.Entity.OnlineShop;

namespace JSON.GTA.Shopee.API
{
    /// <summary>
    /// Holds no field besides the shared instance. Each method keeps its working state in locals or
    /// writes it onto the entity objects passed in.
    /// </summary>
    public class MarketingAPI
    {
        /// <summary>
        /// Built eagerly the first time the type is used; with the private constructor, this is the
        /// only instance there is.
        /// </summary>
        private static readonly MarketingAPI _current = new MarketingAPI();

        /// <summary>
        /// Private, so outside code has to go through Current instead of creating its own instance.
        /// </summary>
        private MarketingAPI()
        {

        }

        /// <summary>
        /// Returns the same object on every access.
        /// </summary>
        public static MarketingAPI Current
        {
            get { return _current; }
        }

        #region 折扣业务

        /// <summary>
        /// 创建折扣
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long AddDiscount(OnlineShop shop, DiscountInfo model)
        {
            // Returns the discount_id from the response. The caller's model is only read, so it
            // does not get the new id unless the caller stores the return value. Start and end
            // times are converted by Common.GetDateTimeStampUnix before sending.
            try
            {
                // The null check throws inside the try, so the DataException handler below turns
                // it into a plain Exception whose message is Code:Messge.
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                AddDiscountRequest req = new AddDiscountRequest()
                {
                    discount_name = model.DiscountName,
                    end_time = Common.GetDateTimeStampUnix(model.EndTime),
                    start_time = Common.GetDateTimeStampUnix(model.StartTime)
                };
                BaseResponseModel<AddDiscountResponse> result;
                // A response counts only when IsSuccess is set and response is non-null. Otherwise
                // HandAuth, given the error code and message, decides whether to send the same
                // request object again (true) or to give up by throwing (false).
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).AddDiscount(req);
                    // Logs the serialized request, the shop identity and the whole result on every
                    // attempt, so a retried call leaves one log entry per try.
                    ApiHelper.LoggerInfo("AddDiscount", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            // result has already been read above, so it is non-null here; error
                            // and message are passed on as received.
                            throw new AliApiException(ShopType.Shopee, "AddDiscount", result?.error, result?.message);
                        }
                    }
                }
                // Reached only after the loop breaks, and the loop breaks only when response is
                // non-null.
                return result.response.discount_id;
            }
            catch (DataException ex)
            {
                // Rethrows as a plain Exception built from Code and Messge; only this text is
                // carried over, not the original exception object.
                throw new Exception(ex.Code + ":" + ex.Messge);
            }
            catch (Exception ex)
            {
                // Catches everything else thrown in the try, including the AliApiException above
                // and errors from the SDK or the mapping, and rethrows only its Message as a plain
                // Exception. An exception raised by the DataException handler above is not caught
                // here.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 添加折扣商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <param name="itemList"></param>
        /// <returns></returns>
        public bool AddDiscountItem(OnlineShop shop, long id, List<DiscountItem> itemList)
        {
            // Builds one request entry per DiscountItem and sends them all in one call. It then
            // writes the outcome back onto the same DiscountItem and DiscountVariant objects: true
            // means nothing was rejected, and false means the rejected entries now carry
            // UploadFailMessage and IsNewAdd = true.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }


                List<AddDiscountItemRequest.Item_List> list = new List<AddDiscountItemRequest.Item_List>();

                foreach (var model in itemList)
                {
                    // Every item, and every variant below, is reset to IsNewAdd = false with an
                    // empty message before sending. After the call, only entries named in an
                    // error, or every item on a thrown failure, are flagged again.
                    model.IsNewAdd = false;
                    model.UploadFailMessage = string.Empty;
                    List<AddDiscountItemRequest.Model_List> models = null;
                    // When ModeList does not pass IsEmptyAndGreaterThanZero, model_list stays null
                    // in the request rather than becoming an empty list.
                    if (model.ModeList.IsEmptyAndGreaterThanZero())
                    {
                        models = new List<AddDiscountItemRequest.Model_List>();
                        foreach (var item in model.ModeList)
                        {
                            item.IsNewAdd = false;
                            item.UploadFailMessage = string.Empty;
                            // Only enabled variants go into model_list; disabled ones are reset
                            // above but never sent. For example, three variants with one disabled
                            // give a model_list of two entries.
                            if (item.IsEnable)
                            {
                                models.Add(new AddDiscountItemRequest.Model_List()
                                {
                                    model_id = item.ModelId,
                                    model_promotion_price = item.PromotionPrice,
                                    model_promotion_stock = item.PromotionStock
                                });
                            }

                        }
                    }
                    var itemInfo = new AddDiscountItemRequest.Item_List()
                    {
                        item_id = model.ItemId,
                        purchase_limit = model.PurchaseLimit,
                        model_list = models
                    };
                    // Item-level promotion price and stock are set only for items without
                    // variants. For items with HasMode, they keep their request defaults and
                    // pricing goes per variant in model_list.
                    if (!model.HasMode)
                    {
                        itemInfo.item_promotion_price = model.PromotionPrice;
                        itemInfo.item_promotion_stock = model.PromotionStock;

                    }
                    list.Add(itemInfo);
                }
                AddDiscountItemRequest req = new AddDiscountItemRequest()
                {
                    discount_id = id,
                    item_list = list
                };

                BaseResponseModel<AddDiscountItemResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).AddDiscountItem(req);
                    ApiHelper.LoggerInfo("AddDiscountItem", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            // When HandAuth will not retry, every top-level item is marked
                            // IsNewAdd = true before throwing, so the caller sees the whole batch
                            // as still pending. Variant flags keep the false set earlier.
                            foreach (var item in itemList)
                            {
                                item.IsNewAdd = true;
                            }
                            throw new AliApiException(ShopType.Shopee, "AddDiscountItem", result?.error, result?.message);
                        }
                    }
                }
                // A null or empty error_list both count as full success and lead to true.
                if (result.response.error_list?.Any() == true)
                {
                    foreach (var error in result.response.error_list)
                    {
                        // Errors are matched back by item_id, and then by model_id for items with
                        // variants. For example, an error with item_id 10 and model_id 3 marks
                        // variant 3 of item 10 when that item has HasMode; the same error on an
                        // item without variants marks the item itself.
                        var item = itemList.FirstOrDefault(s => s.ItemId == error.item_id);
                        if (item.HasMode)
                        {
                            var model = item.ModeList.FirstOrDefault(s => s.ModelId == error.model_id);
                            model.UploadFailMessage = error.fail_message;
                            model.IsNewAdd = true;
                        }
                        else
                        {
                            item.UploadFailMessage = error.fail_message;
                            item.IsNewAdd = true;
                        }

                    }
                    // Partial rejection is returned as false plus data on the entities instead of
                    // as an exception.
                    return false;
                }
                return true;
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
        /// 删除折扣
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="discountId"></param>
        /// <returns></returns>
        public bool DeleteDiscount(OnlineShop shop, long discountId)
        {
            // Same retry and wrapping pattern as AddDiscount, with a request that holds only the
            // discount id.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                DeleteDiscountRequest req = new DeleteDiscountRequest()
                {
                    discount_id = discountId
                };
                BaseResponseModel<DeleteDiscountResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).DeleteDiscount(req);
                    ApiHelper.LoggerInfo("DeleteDiscount", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "DeleteDiscount", result?.error, result?.message);
                        }
                    }
                }
                // Success is read from modify_time: a positive value gives true, while zero gives
                // false without any exception.
                return result.response.modify_time > 0;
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
        /// 删除折扣商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="discountId"></param>
        /// <param name="itemId"></param>
        /// <param name="modelId"></param>
        /// <returns></returns>
        public bool DeleteDiscountItem(OnlineShop shop, long discountId, long itemId, long modelId)
        {
            // Removes one item or variant, identified by discountId, itemId and modelId together,
            // in a single request.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                DeleteDiscountItemRequest req = new DeleteDiscountItemRequest()
                {
                    discount_id = discountId,
                    item_id = itemId,
                    model_id = modelId
                };
                BaseResponseModel<DeleteDiscountItemResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).DeleteDiscountItem(req);
                    ApiHelper.LoggerInfo("DeleteDiscountItem", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "DeleteDiscountItem", result?.error, result?.message);
                        }
                    }
                }
                // Unlike the add and update paths, per-entry failures here become an exception
                // rather than a false return. For example, fail messages x and y give the text
                // 删除失败原因：x,y. The general handler below then rethrows the same text as a plain
                // Exception.
                if (result.response.error_list.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception("删除失败原因：" + string.Join(",", result.response.error_list.Select(s => s.fail_message)));
                }

                // Reached only when error_list does not pass the check, so this method either
                // returns true or throws.
                return true;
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
        /// 获取折扣详情
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="discountId"></param>
        /// <returns></returns>
        public DiscountInfo GetDiscount(OnlineShop shop, long discountId)
        {
            // Reads the discount header and all of its items, page by page, into one new
            // DiscountInfo; the caller passes only the id.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                DiscountInfo info = new DiscountInfo();
                // The outer loop leaves through the break once paging ends, so its body runs once;
                // retries happen inside the paging loop.
                while (true)
                {
                    int pageNo = 1;
                    // Each page asks for up to 100 items, and pageNo moves forward only while the
                    // response sets more.
                    int pageSieze = 100;
                    bool hasNext = true;
                    while (hasNext)
                    {
                        GetDiscountRequest req = new GetDiscountRequest()
                        {
                            discount_id = discountId,
                            page_size = pageSieze,
                            page_no = pageNo
                        };

                        var result = ApiHelper.GetShopeeMarketing(shop).GetDiscount(req);
                        ApiHelper.LoggerInfo("GetDiscount", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                        if (result.IsSuccess && result.response != null)
                        {
                            // Header fields come only from page 1, and ItemList is assigned only
                            // there, when page 1 carries items. Later pages only append through
                            // setProduct.
                            if (pageNo == 1)
                            {
                                info.DiscountId = result.response.discount_id;
                                info.DiscountName = result.response.discount_name;
                                // The start and end stamps are cast to int before ToDateTime, so
                                // the conversion works on 32-bit values.
                                info.EndTime = ((int)result.response.end_time).ToDateTime();
                                info.StartTime = ((int)result.response.start_time).ToDateTime();
                                info.Status = result.response.status.ToEmun(DiscountStatus.ing);
                                if (result.response.item_list.IsEmptyAndGreaterThanZero())
                                {
                                    info.ItemList = new ObservableCollection<DiscountItem>();
                                    setProduct(info, result);
                                }
                            }
                            else
                            {
                                setProduct(info, result);
                            }
                            // For example, if page 1 reports more = true and page 2 reports more =
                            // false, pages 1 and 2 are requested, both item sets are appended, and
                            // the loop stops with pageNo at 2.
                            hasNext = result.response.more;
                            if (hasNext) { pageNo++; }
                        }
                        else
                        {
                            if (!ApiHelper.HandAuth(shop, result.error, result.message))
                            {
                                throw new AliApiException(ShopType.Shopee, "GetDiscount", result?.error, result?.message);
                            }
                            // After a failure that HandAuth allows to retry, paging restarts from
                            // page 1. Because the page-1 branch assigns a new ItemList when items
                            // are present, items gathered from earlier pages are replaced rather
                            // than added a second time.
                            pageNo = 1;
                        }

                    }
                    break;
                }
                return info;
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
        /// 获取商品列表和变体
        /// </summary>
        /// <param name="info"></param>
        /// <param name="result"></param>
        private static void setProduct(DiscountInfo info, BaseResponseModel<GetDiscountResponse> result)
        {
            // Turns every item in one response page into a DiscountItem and appends it to
            // info.ItemList through AddForThread. Each promotion price, promotion stock and
            // purchase limit is copied twice, into the editable property and into its matching
            // Original* property.
            foreach (var item in result.response.item_list)
            {
                var itemInfo = new DiscountItem()
                {
                    ItemId = item.item_id,
                    ItemName = item.item_name,
                    PromotionPrice = item.item_promotion_price,
                    NormalStock = item.normal_stock,
                    OriginalPrice = item.item_original_price,
                    PromotionStock = item.item_promotion_stock,
                    PurchaseLimit = item.purchase_limit,
                    OriginalPromotionStock = item.item_promotion_stock,
                    OriginalPromotionPrice = item.item_promotion_price,
                    OriginalLimitStock = item.purchase_limit,
                    SelectStockType = item.item_promotion_stock > 0 ? StockType.Limit : StockType.Unlimit
                };
                // Selection types come from the values. An item_promotion_stock of 0 gives
                // StockType.Unlimit and 5 gives StockType.Limit. SelectPurchaseType becomes Limit
                // only when purchase_limit is above zero; otherwise it is left as constructed.
                if (itemInfo.PurchaseLimit > 0)
                {
                    itemInfo.SelectPurchaseType = StockType.Limit;
                }
                // Items with variants get HasMode = true and one DiscountVariant per model, each
                // built with the parent itemInfo. A variant's DiscountPrice comes from
                // DiscountInfo.GetDiscount only when model_original_price is above zero; for
                // example, an original price of 0 gives DiscountPrice 0 without calling
                // GetDiscount.
                if (item.model_list.IsEmptyAndGreaterThanZero())
                {
                    itemInfo.HasMode = true;
                    itemInfo.ModeList = new ObservableCollection<DiscountVariant>(item.model_list.Select(s => new DiscountVariant(itemInfo)
                    {
                        ModelId = s.model_id,
                        ModelName = s.model_name,
                        NormalStock = s.model_normal_stock,
                        OriginalPrice = s.model_original_price,
                        PromotionPrice = s.model_promotion_price,
                        PromotionStock = s.model_promotion_stock,
                        OriginalPromotionStock = s.model_promotion_stock,
                        OriginalPromotionPrice = s.model_promotion_price,
                        SelectStockType = s.model_promotion_stock > 0 ? StockType.Limit : StockType.Unlimit,
                        DiscountPrice = s.model_original_price > 0 ? DiscountInfo.GetDiscount(s.model_promotion_price, s.model_original_price) : 0
                    }));

                }
                else
                {
                    // Items without variants get DiscountPrice the same way at item level. With a
                    // zero original price, it is left unassigned.
                    if (itemInfo.OriginalPrice > 0)
                    {
                        itemInfo.DiscountPrice = DiscountInfo.GetDiscount(itemInfo.PromotionPrice, itemInfo.OriginalPrice);
                    }

                }
                info.ItemList.AddForThread(itemInfo);
            }
        }

        /// <summary>
        /// 获取折扣列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public List<DiscountInfo> GetDiscountList(OnlineShop shop, DiscountStatus status)
        {
            // Returns only header data (id, name, times and status) for each discount in the given
            // status; no items are read here.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                var list = new List<DiscountInfo>();
                while (true)
                {
                    int pageNo = 1;
                    int pageSieze = 100;
                    bool hasNext = true;
                    while (hasNext)
                    {
                        // The status is sent as its enum member name; for example,
                        // DiscountStatus.ing is sent as the string ing.
                        GetDiscountListRequest req = new GetDiscountListRequest()
                        {
                            discount_status = status.ToString(),
                            page_no = pageNo,
                            page_size = pageSieze
                        };

                        var result = ApiHelper.GetShopeeMarketing(shop).GetDiscountList(req);
                        ApiHelper.LoggerInfo("GetDiscountList", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                        if (result.IsSuccess && result.response != null)
                        {
                            // hasNext and pageNo are updated before the page's entries are added,
                            // so the last page, the one with more = false, is still added in full
                            // before the loop ends.
                            hasNext = result.response.more;
                            if (hasNext) { pageNo++; }

                            foreach (var item in result.response.discount_list)
                            {
                                list.Add(new DiscountInfo()
                                {
                                    DiscountId = item.discount_id,
                                    DiscountName = item.discount_name,
                                    EndTime = ((int)item.end_time).ToDateTime(),
                                    StartTime = ((int)item.start_time).ToDateTime(),
                                    Status = item.status.ToEmun(DiscountStatus.ing),

                                });
                            }
                        }
                        else
                        {
                            if (!ApiHelper.HandAuth(shop, result.error, result.message))
                            {
                                throw new AliApiException(ShopType.Shopee, "GetDiscountList", result?.error, result?.message);
                            }
                            // A failure that HandAuth allows to retry restarts paging from page 1
                            // and requests the pages again.
                            pageNo = 1;
                        }

                    }
                    break;
                }
                return list;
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
        /// 修改折扣
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateDiscount(OnlineShop shop, DiscountInfo model)
        {
            // Sends id, name and both converted times from the model on every call. As in
            // DeleteDiscount, the result is true only when modify_time is positive.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                UpdateDiscountRequest req = new UpdateDiscountRequest()
                {
                    discount_id = model.DiscountId,
                    discount_name = model.DiscountName,
                    end_time = Common.GetDateTimeStampUnix(model.EndTime),
                    start_time = Common.GetDateTimeStampUnix(model.StartTime)
                };
                BaseResponseModel<UpdateDiscountResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).UpdateDiscount(req);
                    ApiHelper.LoggerInfo("UpdateDiscount", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "UpdateDiscount", result?.error, result?.message);
                        }
                    }
                }

                return result.response.modify_time > 0;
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
        /// Sends new promotion prices and purchase limits for the given items. It returns true when
        /// no entry is rejected, or false after writing each rejection's fail_message onto the
        /// matching item or variant. Unlike AddDiscountItem, it sends no stock values, includes
        /// every variant in ModeList whatever its IsEnable, and never touches IsNewAdd.
        /// </summary>
        public bool UpdateDiscountItem(OnlineShop shop, long id, List<DiscountItem> itemList)
        {
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                List<UpdateDiscountItemRequest.Item_List> list = new List<UpdateDiscountItemRequest.Item_List>();

                foreach (var model in itemList)
                {
                    // Messages on items and variants are cleared first, so after the call only
                    // rejected entries carry text.
                    model.UploadFailMessage = string.Empty;
                    List<UpdateDiscountItemRequest.Model_List> models = null;
                    if (model.ModeList.IsEmptyAndGreaterThanZero())
                    {
                        models = new List<UpdateDiscountItemRequest.Model_List>();
                        foreach (var item in model.ModeList)
                        {
                            item.UploadFailMessage = string.Empty;
                            models.Add(new UpdateDiscountItemRequest.Model_List()
                            {
                                model_id = item.ModelId,
                                model_promotion_price = item.PromotionPrice,
                            });
                        }
                    }
                    var itemInfo = new UpdateDiscountItemRequest.Item_List()
                    {
                        item_id = model.ItemId,
                        purchase_limit = model.PurchaseLimit,
                        model_list = models
                    };
                    // The item-level price is sent only for items without variants; items with
                    // variants are priced through model_list.
                    if (!model.HasMode)
                    {
                        itemInfo.item_promotion_price = model.PromotionPrice;
                    }
                    list.Add(itemInfo);
                }

                UpdateDiscountItemRequest req = new UpdateDiscountItemRequest()
                {
                    discount_id = id,
                    item_list = list
                };
                BaseResponseModel<UpdateDiscountItemResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).UpdateDiscountItem(req);
                    ApiHelper.LoggerInfo("UpdateDiscountItem", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "UpdateDiscountItem", result?.error, result?.message);
                        }
                    }
                }
                // Rejections are matched as in AddDiscountItem: by item_id, then by model_id when
                // the item has variants. Only UploadFailMessage is set.
                if (result.response.error_list?.Any() == true)
                {
                    foreach (var error in result.response.error_list)
                    {

                        var item = itemList.FirstOrDefault(s => s.ItemId == error.item_id);
                        if (item.HasMode)
                        {
                            item.ModeList.FirstOrDefault(s => s.ModelId == error.model_id).UploadFailMessage = error.fail_message;
                        }
                        else
                        {
                            item.UploadFailMessage = error.fail_message;
                        }
                    }
                    return false;
                }
                return true;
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
        /// 结束折扣
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="discountId"></param>
        /// <returns></returns>
        public bool EndDiscount(OnlineShop shop, long discountId)
        {
            // Same flow as DeleteDiscount with an end request. The result is true only when
            // modify_time is positive.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                EndDiscountRequest req = new EndDiscountRequest()
                {
                    discount_id = discountId
                };
                BaseResponseModel<EndDiscountResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).EndDiscount(req);
                    ApiHelper.LoggerInfo("EndDiscount", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "EndDiscount", result?.error, result?.message);
                        }
                    }
                }
                return result.response.modify_time > 0;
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


        #endregion

        #region 热门商品业务

        /// <summary>
        /// 添加热门商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="models"></param>
        /// <returns></returns>
        public bool BoostItem(OnlineShop shop, params BoostedInfo[] models)
        {
            // Sends only the ItemId of each BoostedInfo and ignores every other property. Called
            // with no arguments, models is an empty array and an empty item_id_list is sent.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                BoostItemRequest req = new BoostItemRequest()
                {
                    item_id_list = models.Select(s => s.ItemId).ToList()
                };
                BaseResponseModel<BoostItemResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).BoostItem(req);
                    ApiHelper.LoggerInfo("BoostItem", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "BoostItem", result?.error, result?.message);
                        }
                    }
                }
                // Any entry in failure_list makes the whole call return false. Nothing is written
                // back to the BoostedInfo objects, and the return value does not say which items
                // failed.
                if (result.response.failure_list.IsEmptyAndGreaterThanZero())
                {
                    return false;
                }
                return true;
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
        /// 获取已添加的热门商品
        /// </summary>
        /// <returns></returns>
        public List<BoostedInfo> GetBoostedList(OnlineShop shop)
        {
            // The call takes no request object, so the log entry carries only the shop identity.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                List<BoostedInfo> list = new List<BoostedInfo>();
                BaseResponseModel<GetBoostedListResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).GetBoostedList();
                    ApiHelper.LoggerInfo("GetBoostedList", "shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "GetBoostedList", result?.error, result?.message);
                        }
                    }
                }

                // Only ItemId and EndTime are filled. EndTime is the local clock at mapping time
                // plus cool_down_second; for example, 3600 read at 10:00 gives 11:00.
                foreach (var item in result.response.item_list)
                {
                    list.Add(new BoostedInfo()
                    {
                        ItemId = item.item_id,
                        EndTime = DateTime.Now.AddSeconds(item.cool_down_second)
                    });
                }

                return list;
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

        #endregion

        #region Top Picks

        /// <summary>
        /// 获取top picks列表
        /// </summary>
        /// <returns></returns>
        public List<TopPicksInfo> GetTopPicksList(OnlineShop shop)
        {
            // Each collection, with its items, becomes one TopPicksInfo. When collection_list does
            // not pass the check, an empty list is returned rather than null.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                BaseResponseModel<GetTopPicksListResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).GetTopPicksList();
                    ApiHelper.LoggerInfo("GetTopPicksList", "shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "GetTopPicksList", result?.error, result?.message);
                        }
                    }
                }
                List<TopPicksInfo> list = new List<TopPicksInfo>();
                if (result.response.collection_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in result.response.collection_list)
                    {
                        // The collection's item_list is projected into an ObservableCollection of
                        // TopPicksItem holding id, name, current price and sales.
                        list.Add(new TopPicksInfo()
                        {
                            IsActivated = item.is_activated,
                            TopName = item.name,
                            TopPickId = item.top_picks_id,
                            TopPicksItems = new ObservableCollection<TopPicksItem>(item.item_list.Select(s => new TopPicksItem()
                            {
                                ItemId = s.item_id,
                                ItemName = s.item_name,
                                Price = s.current_price,
                                Sales=s.sales
                            }))
                        });
                    }
                }
                return list;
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
        /// 添加top picks
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long AddTopPicks(OnlineShop shop, TopPicksInfo model)
        {
            // Item ids are taken in order from TopPicksItems. The method returns the top_picks_id
            // from the response, and the model's TopPickId is not set here.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                AddTopPicksRequest req = new AddTopPicksRequest()
                {
                    name = model.TopName,
                    is_activated = model.IsActivated,
                    item_id_list = model.TopPicksItems.Select(s => s.ItemId).ToList()
                };
                BaseResponseModel<AddTopPicksResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).AddTopPicks(req);
                    ApiHelper.LoggerInfo("AddTopPicks", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "AddTopPicks", result?.error, result?.message);
                        }


                    }
                }
                return result.response.top_picks_id;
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
        /// 修改top picks
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateTopPicks(OnlineShop shop, TopPicksInfo model)
        {
            // Sends name, activation flag, id and the full item id list as the model currently
            // holds them. The result is true when the response carries a positive top_picks_id.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }


                UpdateTopPicksRequest req = new UpdateTopPicksRequest()
                {
                    name = model.TopName,
                    is_activated = model.IsActivated,
                    top_picks_id = model.TopPickId,
                    item_id_list = model.TopPicksItems.Select(s => s.ItemId).ToList()
                };
                BaseResponseModel<UpdateTopPicksResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).UpdateTopPicks(req);
                    ApiHelper.LoggerInfo("UpdateTopPicks", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "UpdateTopPicks", result?.error, result?.message);
                        }

                    }
                }
                return result.response.top_picks_id > 0;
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
        /// 删除top picks
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteTopPicks(OnlineShop shop, long id)
        {
            // Sends only the id. As in UpdateTopPicks, a positive top_picks_id in the response
            // decides the result.
            try
            {
                if (shop == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }

                DeleteTopPicksRequest req = new DeleteTopPicksRequest()
                {
                    top_picks_id = id
                };
                BaseResponseModel<DeleteTopPicksResponse> result;
                while (true)
                {
                    result = ApiHelper.GetShopeeMarketing(shop).DeleteTopPicks(req);
                    ApiHelper.LoggerInfo("DeleteTopPicks", "dataInfo:" + JsonConvert.SerializeObject(req) + ";shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(result));
                    if (result.IsSuccess && result.response != null)
                    {
                        break;
                    }
                    else
                    {
                        if (!ApiHelper.HandAuth(shop, result.error, result.message))
                        {
                            throw new AliApiException(ShopType.Shopee, "DeleteTopPicks", result?.error, result?.message);
                        }
                    }
                }
                return result.response.top_picks_id > 0;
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


        #endregion

        #region 热卖商品
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="boosted"></param>
        /// <returns></returns>
        public int AddBoostedProduct(OnlineShop shop, BoostedInfo boosted)
        {
            // The offline methods have no null-shop check, retry loop or exception wrapping, so
            // errors from OfflineApiHelper or from reading the reply reach the caller unchanged.
            // shop.ShopId goes in as ShopId and ShopIdentity as ShopName.
            var para = new
            {
                ShopId = shop.ShopId,
                ShopName = shop.ShopIdentity,
                ItemId = boosted.ItemId,
                ImageUrl = boosted.ImageUrl,
                ItemName = boosted.ItemName,
                Sku = boosted.SKU,
                Price = boosted.Price

            };
            var result = OfflineApiHelper.Post(OfflineApiHelper.AddProduct, JsonConvert.SerializeObject(para));
            JObject reply;
            // When CheckIsSuccess reports success, reply holds the parsed response and its Data
            // field is returned as an int; any other outcome returns 0.
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                return reply["Data"].Value<int>();
            }
            return 0;
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<BoostedInfo> GetList(OnlineShop shop)
        {
            // The shop id is posted as a bare string, not as JSON.
            var result = OfflineApiHelper.Post(OfflineApiHelper.GetList, shop.ShopId.ToString());
            var list = new List<BoostedInfo>();
            JObject reply;
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                // Each Data element becomes a BoostedInfo that also carries the offline record's
                // Id and Sort, which the marketplace calls do not fill.
                var jarr = reply["Data"].Value<JArray>();
                if (jarr.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in jarr)
                    {
                        list.Add(new BoostedInfo()
                        {
                            ItemId = item.Value<long>("ItemId"),
                            ImageUrl = item.Value<string>("ImageUrl"),
                            Price = item.Value<double>("Price"),
                            SKU = item.Value<string>("Sku"),
                            ItemName = item.Value<string>("ItemName"),
                            Id = item.Value<int>("Id"),
                            Sort = item.Value<int>("Sort"),
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UpdateSort(OnlineShop shop, int id)
        {
            // Posts the shop id and record id as JSON with lower-case property names, unlike the
            // PascalCase names in AddBoostedProduct. It returns the Data flag, or false when the
            // reply is not a success.
            var para = new
            {
                shopid = shop.ShopId,
                id = id

            };
            var result = OfflineApiHelper.Post(OfflineApiHelper.UpdateSort, JsonConvert.SerializeObject(para));
            JObject reply;
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                return reply["Data"].Value<bool>();
            }
            return false;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteProduct(int id)
        {
            // Takes no shop; the record id alone is posted as a plain string.
            var result = OfflineApiHelper.Post(OfflineApiHelper.DeleteProduct, id.ToString());
            JObject reply;
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                return reply["Data"].Value<bool>();
            }
            return false;
        }

        /// <summary>
        /// 查询当前是否存在添加中的任务
        /// </summary>
        /// <param name="shopid"></param>
        /// <returns></returns>
        public bool QueryIsAdd(int shopid)
        {
            // Takes a raw int shop id instead of an OnlineShop. False comes back both when Data is
            // false and when the reply is not a success, so the caller cannot tell the two apart.
            var result = OfflineApiHelper.Post(OfflineApiHelper.QueryIsAdd, shopid.ToString());
            JObject reply;
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                return reply["Data"].Value<bool>();
            }
            return false;
        }

        /// <summary>
        /// 保存timer
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public bool SaveTask(OnlineShop shop, DateTime startTime)
        {
            // startTime is serialized by Json.NET with its default date handling, along with the
            // shop id and shop identity.
            var para = new
            {
                shopid = shop.ShopId,
                shopName = shop.ShopIdentity,
                startTime = startTime
            };
            var result = OfflineApiHelper.Post(OfflineApiHelper.SaveTask, JsonConvert.SerializeObject(para));
            JObject reply;
            if (OfflineApiHelper.CheckIsSuccess(result, out reply))
            {
                return reply["Data"].Value<bool>();
            }
            return false;
        }

        #endregion

    }
}
