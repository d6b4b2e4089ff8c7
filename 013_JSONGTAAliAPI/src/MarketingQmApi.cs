/*
 * Wraps the Aliexpress store-marketing calls made through the Qimen cloud client for a single
 * shop. Every method follows the same path: build a request keyed by the shop's ShopIdentity, send
 * it through the client from ApiHelper.GetQmApi(shop), log the API name, the parameters and the
 * response with ApiHelper.LoggerInfo, then pass the response to ApiHelper.HandleError before
 * reading any result. The methods list promotions, create and edit limited-discount promotions,
 * add, edit or remove the products in them, push stock for a promoted product, and find the
 * promotions a product takes part in. The class keeps no state between calls. Callers drive paging
 * themselves by passing currentPage and reading totalPage back from an out parameter.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 店铺促销
    /// </summary>
    public class MarketingQmApi
    {
        /// <summary>
        /// This is the only instance, because the constructor is private. The class has no fields,
        /// so sharing the instance across threads or shops carries no per-call state.
        /// </summary>
        public static MarketingQmApi Current { get; } = new MarketingQmApi();
        private MarketingQmApi() { }

        /// <summary>
        /// 查询活动列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="promType"></param>
        /// <param name="status"></param>
        /// <param name="currentPage"></param>
        /// <returns></returns>
        public MarketingPromotion[] QueryMarketingList(OnlineShop shop, PromotionType promType, PromotionStatus status, int currentPage, out int totalPage)
        {
            // The page size is fixed at 20 here, while the store-promotion queries below use 50,
            // so totalPage from this method only matches pages of 20. Both enums are sent by their
            // member names through ToString().
            var req = new AliexpressMarketingPromotionlistRequest()
            {
                Id = shop.ShopIdentity,
                MarketingPromotionQuery_ = new AliexpressMarketingPromotionlistRequest.AeopMarketingPromotionQueryDomain
                {
                    CurrentPage = currentPage,
                    PageSize = 20,
                    PromType = promType.ToString(),
                    Status = status.ToString()
                }
            };

            var response = ApiHelper.GetQmApi(shop).MarketingPromotionList(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);

            // A null response gives totalPage 1, so a caller looping from page 1 to totalPage
            // stops after one pass. The cast narrows the returned page count to int.
            totalPage = (int)(response?.TotalPage ?? 1);
            // Turning the response into MarketingPromotion objects is handed to MarketingMapping,
            // which also receives the shop so that each result can be tied to it.
            return MarketingMapping.Mapping(response, shop);
        }

        /// <summary>
        /// 创建折扣促销活动
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="promotionName"></param>
        /// <param name="hasPromo"></param>
        /// <param name="promotionStartTime"></param>
        /// <param name="promotionEndTime"></param>
        /// <returns></returns>
        public long? AddDiscountPromotion(OnlineShop shop, string promotionName, bool hasPromo, DateTime promotionStartTime, DateTime promotionEndTime)
        {
            // Start and end times are formatted as "yyyy-MM-dd HH:mm:ss" from the DateTime values
            // exactly as given, with no time-zone conversion. A value of 14:05:09 is therefore
            // sent as 14:05:09 in whatever zone the caller used.
            var req = new AliexpressMarketingLimitdiscountpromotionCreateRequest()
            {
                Id = shop.ShopIdentity,
                ParamLimitedDiscInputDto_ = new AliexpressMarketingLimitdiscountpromotionCreateRequest.AeopLimitedDiscInputDtoDomain
                {
                    HasPromo = hasPromo,
                    PromotionEndTime = promotionEndTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    PromotionName = promotionName,
                    PromotionStartTime = promotionStartTime.ToString("yyyy-MM-dd HH:mm:ss")
                }
            };
            var response = ApiHelper.GetQmApi(shop).MarketingLimitdiscountpromotionCreate(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);

            // Target holds the id the service assigned to the new promotion. It is null when the
            // response is null. That id is what the product methods below take as promotionId.
            return response?.Target;
        }

        /// <summary>
        /// 更新折扣促销活动信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="promotionId"></param>
        /// <param name="promotionName"></param>
        /// <param name="promotionStartTime"></param>
        /// <param name="promotionEndTime"></param>
        public void UpdateDiscountPromotion(OnlineShop shop, long promotionId, string promotionName, DateTime promotionStartTime, DateTime promotionEndTime)
        {
            // Editing sends the same name and time fields as creation, plus the promotion id.
            // There is no HasPromo field, so that flag cannot be changed through this method.
            var req = new AliexpressMarketingDiscountpromotioneditRequest()
            {
                Id = shop.ShopIdentity,
                ParamLimitedDiscInputDto_ = new AliexpressMarketingDiscountpromotioneditRequest.AeopLimitedDiscInputDtoDomain
                {
                    PromotionEndTime = promotionEndTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    PromotionId = promotionId,
                    PromotionName = promotionName,
                    PromotionStartTime = promotionStartTime.ToString("yyyy-MM-dd HH:mm:ss")
                }
            };
            var response = ApiHelper.GetQmApi(shop).MarketingDiscountpromotionedit(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            // Nothing is returned. An edit the service rejects is only signalled if HandleError
            // throws.
            ApiHelper.HandleError(response, shop);
        }

        #region ---产品促销---
        /// <summary>
        /// 添加商品促销
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool AddPromotionProduct(OnlineShop shop, PromotionProduct product, long promotionId)
        {
            // The try block covers building the request as well as the call. A null
            // ProductObjects, ProductDiscountList or SkuInventoryList makes Select throw, and that
            // failure is rethrown like any API error. The catch keeps only the message, so a
            // caller sees a plain Exception carrying the promotion id and never the original
            // exception type, such as AliApiException.
            try
            {
                // Each product becomes one AeopStorePromProductDomain holding two nested lists:
                // one discount entry per terminal, with Terminal sent as the enum's name, and one
                // inventory entry per SKU attribute string. The ToList calls build the lists now,
                // so any failure happens inside the try block.
                var productInput = new AliexpressMarketingLimiteddiscountpromotionRequest.AeopLimitedDiscProductInputDtoDomain
                {
                    ExistStoreFansDiscount = product.ExistStoreFansDiscount.ToString(),
                    PromotionId = promotionId,
                    StoreClubDiscountRate = product.StoreClubDiscountRate.ToString(),
                    ProductObjects = product.ProductObjects.Select(p => new AliexpressMarketingLimiteddiscountpromotionRequest.AeopStorePromProductDomain
                    {
                        BuyMaxNum = p.BuyMaxNum,
                        ProductId = p.ProductId,
                        UsedWarehouse = p.UsedWarehouse,
                        ProductDiscountList = p.ProductDiscountList.Select(d => new AliexpressMarketingLimiteddiscountpromotionRequest.AeopProductDiscountInfoDomain
                        {
                            Discount = d.Discount,
                            Terminal = d.Terminal.ToString()
                        }).ToList(),
                        SkuInventoryList = p.SkuInventoryList.Select(s => new AliexpressMarketingLimiteddiscountpromotionRequest.AeopSkuInventoryInfoDomain
                        {
                            Quantity = s.Quantity,
                            SkuAttr = s.SkuAttr
                        }).ToList()
                    }).ToList(),
                };
                var request = new AliexpressMarketingLimiteddiscountpromotionRequest
                {
                    Id = shop.ShopIdentity,
                    LimitedDiscProductInputDto_ = productInput
                };

                var response = ApiHelper.GetQmApi(shop).MarketingLimiteddiscountpromotion(request);

                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, shop);

                // The response is read without a null check here, unlike in QueryMarketingList.
                return response.IsSuccess;
            }
            catch (Exception e)
            {
                throw new Exception($"活动id:{promotionId},添加产品失败：{e.Message}");
            }
        }

        /// <summary>
        /// 更新商品促销
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool UpdatePromotionProduct(OnlineShop shop, PromotionProduct product, long promotionId)
        {
            // This mapping matches AddPromotionProduct field for field but uses the edit request's
            // own nested types. It has no try/catch, so exceptions, including null nested lists,
            // reach the caller unwrapped.
            var productInput = new AliexpressMarketingLimitdiscountpromotioneditRequest.AeopLimitedDiscProductInputDtoDomain
            {
                ExistStoreFansDiscount = product.ExistStoreFansDiscount.ToString(),
                PromotionId = promotionId,
                StoreClubDiscountRate = product.StoreClubDiscountRate.ToString(),
                ProductObjects = product.ProductObjects.Select(p => new AliexpressMarketingLimitdiscountpromotioneditRequest.AeopStorePromProductDomain
                {
                    BuyMaxNum = p.BuyMaxNum,
                    ProductId = p.ProductId,
                    UsedWarehouse = p.UsedWarehouse,
                    ProductDiscountList = p.ProductDiscountList.Select(d => new AliexpressMarketingLimitdiscountpromotioneditRequest.AeopProductDiscountInfoDomain
                    {
                        Discount = d.Discount,
                        Terminal = d.Terminal.ToString()
                    }).ToList(),
                    SkuInventoryList = p.SkuInventoryList.Select(s => new AliexpressMarketingLimitdiscountpromotioneditRequest.AeopSkuInventoryInfoDomain
                    {
                        Quantity = s.Quantity,
                        SkuAttr = s.SkuAttr
                    }).ToList()
                }).ToList()
            };
            // The edit request takes the input through ParamLimitedDiscProductInputDto_, while the
            // add request uses LimitedDiscProductInputDto_. The two request types are not
            // interchangeable.
            var request = new AliexpressMarketingLimitdiscountpromotioneditRequest
            {
                Id = shop.ShopIdentity,
                ParamLimitedDiscProductInputDto_ = productInput
            };

            var response = ApiHelper.GetQmApi(shop).MarketingLimitdiscountpromotionedit(request);

            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, shop);

            return response.IsSuccess;
        }

        /// <summary>
        /// 删除商品促销
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public bool DeletePromotionProduct(OnlineShop shop, List<long> productIds, long promotionId)
        {
            // Product ids are sent as decimal strings. An empty list is sent as it is, with no
            // local check.
            var req = new AliexpressMarketingLimitdiscountpromotiondelRequest
            {
                Id = shop.ShopIdentity,
                ParamAeopLimitedDiscProductIdDTO_ = new AliexpressMarketingLimitdiscountpromotiondelRequest.AeopLimitedDiscProductIdDtoDomain
                {
                    ProductIdList = productIds.Select(p => p.ToString()).ToList(),
                    PromotionId = promotionId
                }
            };
            var response = ApiHelper.GetQmApi(shop).MarketingLimitdiscountpromotiondel(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);

            // The method returns true only when the nested Result.Target is true. A null response,
            // a null Result or a null Target all give false instead of throwing.
            return response?.Result?.Target == true;
        }

        /// <summary>
        /// （废弃）获取限时折扣产品列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="promotionId"></param>
        /// <returns></returns>
        [Obsolete("已废弃")]
        public long[] QueryPromotionProductIds(OnlineShop shop, long promotionId)
        {
            // The request needs only the shop and the promotion id, with no paging.
            var req = new AliexpressMarketingQueryproductlistreRequest
            {
                Id = shop.ShopIdentity,
                PromotionId = promotionId
            };
            var response = ApiHelper.GetQmApi(shop).MarketingQueryproductlistre(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);

            // If any level of the response is null, the method returns null rather than an empty
            // array, so callers must check for null.
            return response?.Result?.ProductList?.ToArray();
        }

        /// <summary>
        /// 限时折扣产品信息同步接口
        /// </summary>
        /// <returns></returns>
        public bool RestockLimitedDiscountPromProduct(OnlineShop shop, long promotionId, AliProduct product, int stock)
        {
            // The request is assembled in two steps. The SKU list is chosen below and the DTO is
            // only attached at LdDTO_ afterwards.
            var req = new AliexpressMarketingRestocklimiteddiscountproductRequest()
            {
                Id = shop.ShopIdentity
            };
            var ldDTO = new AliexpressMarketingRestocklimiteddiscountproductRequest.LimitedDiscountPromProductDtoDomain
            {
                ProductId = product.ProductId,
                PromotionId = promotionId,
            };
            // With SKU prices, one entry is made per SKU price entry and each gets the full stock
            // value, so stock is not divided. For example, three SKUs with stock 10 produce three
            // entries of IpmSkuStock 10. Each SKU's attributes are copied as property id, value id
            // and custom value name.
            if (product.HasSkuPriceList)
            {
                ldDTO.PromProductSkuDTOList = product.SkuPriceList.Select(s => new AliexpressMarketingRestocklimiteddiscountproductRequest.PromProductSkuDtoDomain
                {
                    IpmSkuStock = stock,
                    ProductId = product.ProductId,
                    PromProductSkuPropertys = s.SkuPropertyList.Select(p => new AliexpressMarketingRestocklimiteddiscountproductRequest.PromProductSkuPropertyDomain
                    {
                        PropertyValueId = p.AttrValueId,
                        SkuPropertyId = p.AttrId,
                        PropertyValueDefinitionName = p.CustomAttrValue
                    }).ToList()
                }).ToList();
            }
            else
            {
                // A product without SKU prices is sent as one entry with an empty property list,
                // and that entry carries the whole stock.
                ldDTO.PromProductSkuDTOList = new List<AliexpressMarketingRestocklimiteddiscountproductRequest.PromProductSkuDtoDomain>
                {
                    new AliexpressMarketingRestocklimiteddiscountproductRequest.PromProductSkuDtoDomain
                    {
                        IpmSkuStock = stock,
                        ProductId = product.ProductId,
                        PromProductSkuPropertys = new List<AliexpressMarketingRestocklimiteddiscountproductRequest.PromProductSkuPropertyDomain>()
                    }
                };
            }

            req.LdDTO_ = ldDTO;

            var response = ApiHelper.GetQmApi(shop).MarketingRestocklimiteddiscountproduct(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);
            // An error message inside PromotionResult is checked only after HandleError returns.
            // It raises AliApiException with the numeric error code turned into text. Unlike the
            // final return, this line reads the response without a null check.
            if (!string.IsNullOrWhiteSpace(response.PromotionResult?.ErrorMsg))
            {
                throw new AliApiException(req.GetApiName(), response.PromotionResult.ErrorCode.ToString(), response.PromotionResult.ErrorMsg);
            }
            // The method returns true only when PromotionResult.Result is true. A missing
            // PromotionResult gives false.
            return response?.PromotionResult?.Result == true;
        }

        /// <summary>
        /// 查询该活动下的商详页商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="promotionId"></param>
        /// <param name="currentPage"></param>
        /// <param name="totalPage"></param>
        /// <returns></returns>
        public List<long> MarketingStorepromotionProductsQuery(OnlineShop shop, long promotionId, int currentPage, out int totalPage, out int productCount)
        {
            // This query pages by PageNo with 50 items per page, unlike the CurrentPage field used
            // by the list queries.
            var req = new AliexpressMarketingStorepromotionProductsQueryRequest
            {
                Id = shop.ShopIdentity,
                PromotionProductQueryDto_ = new AliexpressMarketingStorepromotionProductsQueryRequest.PromotionProductQueryDtoDomain
                {
                    PageNo = currentPage,
                    PageSize = 50,
                    PromotionId = promotionId
                }
            };
            var response = ApiHelper.GetQmApi(shop).MarketingStorepromotionProductsQuery(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);
            // A non-blank SubMessage left after HandleError is turned into an AliApiException, so
            // a partial failure never yields an empty list that looks like success.
            if (!string.IsNullOrWhiteSpace(response.SubMessage))
            {
                throw new AliApiException(req.GetApiName(), response.SubCode.ToString(), response.SubMessage);
            }
            // The page count is the whole-number quotient plus one. For example, TotalCount 120
            // with PageSize 50 gives 2 + 1 = 3 pages, and a count that is an exact multiple, such
            // as 100, also gives 3. A zero count gives 1. The int.Parse round trip narrows the
            // value to int and throws if it is out of range.
            totalPage = response.TotalCount == 0 ? 1 : int.Parse((response.TotalCount / response.PageSize).ToString()) + 1;
            // productCount is the total reported by the service across all pages, not the number
            // of ids returned from this page.
            productCount = int.Parse(response.TotalCount.ToString());

            List<long> productIds = new List<long>();
            if (response.ProductList != null && response.ProductList.Any())
            {
                foreach (var item in response.ProductList)
                {
                    // Ids that do not parse as long are skipped without notice, so the returned
                    // list can be shorter than ProductList.
                    long id = 0;
                    if (long.TryParse(item, out id))
                    {
                        productIds.Add(id);
                    }
                }
            }
            return productIds;
        }

        /// <summary>
        /// 查询店铺促销列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="currentPage"></param>
        /// <param name="totalPage"></param>
        /// <returns></returns>
        public MarketingPromotion[] MarketingStorepromotionsList(OnlineShop shop, PromotionType promType, int currentPage, out int totalPage)
        {
            // Promotions are filtered only by type and paged 50 at a time. No status filter is
            // sent, unlike in QueryMarketingList.
            var req = new AliexpressMarketingStorepromotionsListRequest()
            {
                Id = shop.ShopIdentity,
                PromotionQueryDto_ = new AliexpressMarketingStorepromotionsListRequest.PromotionQueryDtoDomain()
                {
                    CurrentPage = currentPage,
                    PageSize = 50,
                    PromotionType = promType.ToString()
                }
            };
            var response = ApiHelper.GetQmApi(shop).MarketingStorepromotionsList(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);
            if (!string.IsNullOrWhiteSpace(response.SubMessage))
            {
                throw new AliApiException(req.GetApiName(), response.SubCode.ToString(), response.SubMessage);
            }
            // The page count follows the same quotient-plus-one rule as the product query above.
            // The response's PageSize is used as the divisor, not the 50 that was requested.
            totalPage = response.TotalCount == 0 ? 1 : int.Parse((response.TotalCount / response.PageSize).ToString()) + 1;

            var list = new List<MarketingPromotion>();
            if (response.DataList != null && response.DataList.Any())
            {
                foreach (var item in response.DataList)
                {
                    // DateTime.Parse reads the service's time strings in the current culture and
                    // throws on text it cannot read, which aborts the whole page. An unrecognised
                    // status becomes PromotionStatus.Unknown. MarketingType is set from the
                    // requested type because the items do not carry it.
                    list.Add(new MarketingPromotion(shop)
                    {
                        PromotionId = item.PromotionId,
                        DisplayName = item.PromotionName,
                        ReleaseStartDate = DateTime.Parse(item.StartTime),
                        ReleaseEndDate = DateTime.Parse(item.EndTime),
                        Status = item.Status.ToEmun(PromotionStatus.Unknown),
                        MarketingType=promType
                    });
                }
            }
            // The list is never null, so the result is an empty array when DataList is null or
            // empty.
            return list?.ToArray();
        }

        /// <summary>
        /// 查询商品参与的店铺活动
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public MarketingPromotion[] MarketingStorepromotionsQuerybyproduc(OnlineShop shop, long productId)
        {
            // There is no paging: one call returns every store promotion the response lists for
            // this product.
            var req = new AliexpressMarketingStorepromotionsQuerybyproducRequest()
            {
                Id = shop.ShopIdentity,
                ProductId = productId
            };
            var response = ApiHelper.GetQmApi(shop).MarketingStorepromotionsQuerybyproduc(req);

            ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), response);
            ApiHelper.HandleError(response, shop);
            if (!string.IsNullOrWhiteSpace(response.SubMessage))
            {
                throw new AliApiException(req.GetApiName(), response.SubCode.ToString(), response.SubMessage);
            }

            var list = new List<MarketingPromotion>();
            if (response.PromotionList != null && response.PromotionList.Any())
            {
                foreach (var item in response.PromotionList)
                {
                    // The request names no promotion type, so MarketingType is left at its default
                    // here. The dates and status are converted the same way as in
                    // MarketingStorepromotionsList.
                    list.Add(new MarketingPromotion(shop)
                    {
                        PromotionId = item.PromotionId,
                        DisplayName = item.PromotionName,
                        ReleaseStartDate = DateTime.Parse(item.StartTime),
                        ReleaseEndDate = DateTime.Parse(item.EndTime),
                        Status = item.Status.ToEmun(PromotionStatus.Unknown)
                    });
                }
            }
            // As above, a missing or empty PromotionList gives an empty array, never null.
            return list?.ToArray();
        }
        #endregion
    }
}
