/*
 * Wraps the Miravia SDK's Choice product client for one online shop: fetching single products and
 * pages of products, reading and writing per-SKU warehouse stock, editing supply prices, and
 * creating or editing products. EnsureInstance hands out one cached ProductApi per shop id. Each
 * public call first builds a fresh client from the shop into the shared AliChoice property, then
 * builds a request carrying the shop's channel seller id and channel, logs request and response,
 * and passes the response through SdkAriseLogin.HandleError before mapping it. GetProductInfo and
 * ProductList retry failed responses, while the stock, price and publish calls make a single
 * attempt. Paged listing fans out to GetProductInfo for each listed product and merges the list's
 * audit and warehouse stock data into the results.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using MS.Miravia.SDK;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.API
{
    public class ProductApi
    {
        /// <summary>
        /// Cache of instances keyed by ShopId, shared by all threads and guarded by locking on the
        /// dictionary itself in EnsureInstance.
        /// </summary>
        private static readonly Dictionary<long, ProductApi> Dict = new Dictionary<long, ProductApi>();

        /// <summary>
        /// Private, so instances come only from EnsureInstance; the warehouse product API for the
        /// same shop is obtained once here when the instance is built.
        /// </summary>
        private ProductApi(OnlineShop shop)
        {
            CurrentShop = shop;
            warehouseProductApi = WarehouseProductApi.EnsureInstance(shop);
        }

        public OnlineShop CurrentShop { get; }
        /// <summary>
        /// Reassigned with a fresh client at the start of each operation, so its value is whatever
        /// the most recent call on this instance created.
        /// </summary>
        public IAliChoiceProduct AliChoice { get; set; }
        public WarehouseProductApi warehouseProductApi { get; set; }

        /// <summary>
        /// Returns the cached instance for shop.ShopId, creating it on first use. A later call with
        /// a different OnlineShop object that has the same ShopId gets the first instance, whose
        /// CurrentShop stays the shop it was created with.
        /// </summary>
        public static ProductApi EnsureInstance(OnlineShop shop)
        {
            // The lookup and the insert happen under one lock, so two threads asking for the same
            // new shop cannot both construct and store an instance.
            lock (Dict)
            {
                ProductApi productApi;
                if (!Dict.TryGetValue(shop.ShopId, out productApi))
                {
                    productApi = new ProductApi(shop);
                    Dict[shop.ShopId] = productApi;
                }
                return productApi;
            }
        }

        /// <summary>
        ///     获取产品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ChoiceProductInfo GetProductInfo(long productId)
        {
            AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);
            var iCount = 0;
            // A failed attempt increments iCount and loops while it is below 3, so there are at
            // most four attempts; after the fourth failure (iCount already 3) the error is wrapped
            // with the original kept as the inner exception.
            while (true)
            {
                var queryRequest = new ChoiceProductQueryRequest { product_id = productId, channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop), channel = SdkAriseLogin.GetChannel(CurrentShop) };
                // The query call sits outside the try, so an exception it throws itself propagates
                // at once without a retry; only failures raised by HandleError or by the mapping
                // are retried.
                var MiraviaResponse = AliChoice.QueryProduct(queryRequest);
                SdkAriseLogin.LoggerInfo("获取产品", queryRequest, MiraviaResponse);
                try
                {
                    SdkAriseLogin.HandleError(MiraviaResponse);
                    return ProductMapping.Mapping(MiraviaResponse);
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (iCount < 3)
                    {
                        iCount++;
                        continue;
                    }
                    throw new Exception("产品同步失败，请稍后重试！", ex);
                }
            }
        }

        /// <summary>
        ///     获取产品列表
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="total"></param>
        /// <param name="pageSize"></param>
        /// <param name="onlineState"></param>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public ChoiceProductInfo[] ProductList(int currentPage, out int total, int pageSize, ChoiceOnlineState? onlineState, long[] productIds = null,ObservableCollection<FailureDetailsEntity> detailsEntities =null)
        {
            // When specific ids are given, paging and the state filter are not used: each id is
            // fetched on its own through GetProductInfo with its own retries, so three ids mean
            // three sequential queries, and total is set to 1 however many come back.
            if (productIds != null && productIds.Any())
            {
                var products = new List<ChoiceProductInfo>();
                foreach (var productId in productIds)
                {
                    products.Add(GetProductInfo(productId));
                }
                total = 1;
                return products.Where(p => p != null).ToArray();
            }
            // Same retry scheme as GetProductInfo: up to four attempts, with the request and the
            // client rebuilt on each pass.
            var iCount = 0;
            while (true)
            {
                var queryRequest = new ChoiceProductsListRequest
                {
                    search_condition_do =
                        new search_condition_do
                        {
                            product_status = onlineState.ToString()
                        },
                    channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                    channel = SdkAriseLogin.GetChannel(CurrentShop),
                    current_page = currentPage,
                    page_size = pageSize
                };
                AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);

                var MiraviaResponse = AliChoice.QueryProductList(queryRequest);
                SdkAriseLogin.LoggerInfo("获取产品列表", queryRequest, MiraviaResponse);
                try
                {
                    SdkAriseLogin.HandleError(MiraviaResponse);
                    // total comes from the response's total_count, the count reported by the
                    // service for the whole query rather than the length of this page.
                    total = MiraviaResponse.Body.result.total_count;
                    var plist = MiraviaResponse?.Body?.result.product_list;
                    if (plist.IsEmptyAndGreaterThanZero())
                    {
                        // Any exception that escapes the detail loading is caught below like a
                        // failed response, so it causes the whole page request to be retried.
                        return syncSetProductDetail(plist, detailsEntities);
                    }
                    else
                    {
                        return new ChoiceProductInfo[] { };
                    }
                }
                catch (UnauthorizedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (iCount < 3)
                    {
                        iCount++;
                        continue;
                    }
                    throw new Exception("同步产品失败，请稍后重试！", ex);
                }
            }
        }

        /// <summary>
        ///     设置产品详情
        /// </summary>
        /// <param name="products"></param>
        /// <returns></returns>
        ChoiceProductInfo[] syncSetProductDetail(ChoiceProductsListResult.ProductResult.Product_List[] products, ObservableCollection<FailureDetailsEntity> detailsEntities)
        {
            var choiceProducts = new List<ChoiceProductInfo>();
            if (products!= null && products.Any())
            {
                // Up to five products are loaded in parallel, and each runs its own GetProductInfo
                // retry loop. Multitask keeps each worker's result, read once all have finished.
                using (var multask = new Multitask<ChoiceProductsListResult.ProductResult.Product_List, ChoiceProductInfo>(5, products,
                    product => {
                        // Runs on a worker for one list entry; any failure is recorded for the
                        // caller and then rethrown.
                        try
                        {
                            var productInfo = GetProductInfo(product.product_id);
                            if (productInfo != null)
                            {
                                // The audit failure type is set only when the list entry carries a
                                // non-blank value, which is parsed with
                                // ChoiceAuditFailureType.Unknown supplied as the fallback.
                                if (!string.IsNullOrWhiteSpace(product.audit_failure_type))
                                {
                                    productInfo.AuditFailure = product.audit_failure_type.ToEmun(ChoiceAuditFailureType.Unknown);
                                }
                                // AuditStatus is true only when the list reports
                                // product_audit_status 1; any other value gives false.
                                productInfo.AuditStatus = product.product_audit_status == 1;
                                // Per-warehouse stock is taken from the list entry, not from the
                                // product query, and is copied only for warehouse-type products
                                // whose list entry has SKU data.
                                if (productInfo.ProductType == ProductStockType.warehouse
                                && product.search_sku_info_list.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var item in productInfo.SkuPriceList)
                                    {
                                        // SKUs are matched by id; an SKU with no match or with no
                                        // warehouse stock rows keeps the SkuWarehouseStocks that
                                        // GetProductInfo gave it.
                                        var search_Sku_Info_List = product.search_sku_info_list.FirstOrDefault(o => o.sku_id == item.SkuId);
                                        if (search_Sku_Info_List != null && search_Sku_Info_List.sku_warehouse_stock_list.IsEmptyAndGreaterThanZero())
                                        {
                                            var stocks = new List<ProductSkuWarehouseStocks>();
                                            foreach (var sku_Warehouse_Stock_List in search_Sku_Info_List.sku_warehouse_stock_list)
                                            {
                                                stocks.Add(new ProductSkuWarehouseStocks
                                                {
                                                    SellableQuantity = sku_Warehouse_Stock_List.sellable_quantity,
                                                    WarehouseCode = sku_Warehouse_Stock_List.warehouse_code,
                                                    WarehouseName = sku_Warehouse_Stock_List.warehouse_name,
                                                    WarehouseType = sku_Warehouse_Stock_List.warehouse_type
                                                });
                                            }
                                            item.SkuWarehouseStocks = stocks.ToArray();
                                        }
                                    }
                                }
                            }
                            return productInfo;
                        }
                        catch (Exception ex)
                        {
                            // Workers run concurrently, so additions to the shared failure
                            // collection are serialized by locking on the collection; when it is
                            // null, failures are not recorded.
                            if (detailsEntities != null)
                            {
                                lock (detailsEntities)
                                {
                                    detailsEntities.Add(new FailureDetailsEntity(product.product_id, ex.Message, this.CurrentShop));
                                }
                            }
                            throw ex;
                        }
                    }))
                {
                    multask.WaitAll();
                    choiceProducts.AddRange(multask.FinishDatas);
                }

            }
            // Products whose lookup returned null are left out, so the result may be shorter than
            // the input page.
            return choiceProducts.Where(p => p != null).ToArray();
           
        }

        /// <summary>
        /// 获取库存
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ChoiceProductStocks[] QueryStocks(long productId)
        {
            // Unlike the product reads, this makes a single attempt; HandleError decides whether
            // the response is a failure before it is mapped.
            AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);
            var request = new ChoiceProductStocksQueryRequest { product_id = productId, channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop), channel = SdkAriseLogin.GetChannel(CurrentShop) };

            var MiraviaResponse = AliChoice.QueryStocks(request);
            SdkAriseLogin.LoggerInfo("发布产品", request, MiraviaResponse);

            SdkAriseLogin.HandleError(MiraviaResponse);
            return ProductMapping.Mapping(MiraviaResponse.Body);
        }

        /// <summary>
        /// 编辑库存
        /// </summary>
        /// <param name="productStocks"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool UpdateStocks(ChoiceProductStocks[] productStocks, long productId)
        {
            AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);

            List<ProductSkuStock> postList = new List<ProductSkuStock>();
            // Every input SKU is posted, even one with no warehouse rows, which goes out with an
            // empty stock array; an empty input still sends a request with an empty SKU list.
            if (productStocks.IsEmptyAndGreaterThanZero())
            {
                foreach (var post in productStocks)
                {
                    List<SkuWarehouseStock> warehouseStocks = new List<SkuWarehouseStock>();
                    if (post.SkuWarehouseStocks.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var skuWarehouseStock in post.SkuWarehouseStocks)
                        {
                            warehouseStocks.Add(new SkuWarehouseStock
                            {
                                sellable_quantity = skuWarehouseStock.SellableQuantity,
                                warehouse_code = skuWarehouseStock.WarehouseCode,
                                warehouse_name = skuWarehouseStock.WarehouseName,
                                warehouse_type = skuWarehouseStock.WarehouseType
                            });
                        }
                    }
                    postList.Add(new ProductSkuStock { sku_id = post.SkuId, sku_warehouse_stock_list = warehouseStocks.ToArray() });
                }
            }
            var request = new ChoiceProductStocksUpdateRequest
            {
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                product_sku_stock_list = postList.ToArray(),
                product_id = productId
            };
            var MiraviaResponse = AliChoice.UpdateStocks(request);
            SdkAriseLogin.LoggerInfo("发布产品", request, MiraviaResponse);
            SdkAriseLogin.HandleError(MiraviaResponse);

            // Success is read from the response carrying a positive product id; failures that
            // HandleError detects are raised before this point.
            return MiraviaResponse.Body.product_id > 0;
        }

        /// <summary>
        /// 编辑价格
        /// </summary>
        /// <param name="choiceProductPrices"></param>
        /// <returns></returns>
        public bool UpdatePrices(ChoiceProductPrices[] choiceProductPrices)
        {
            AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);
            List<sku_price_model_list> postList = new List<sku_price_model_list>();
            if (choiceProductPrices.IsEmptyAndGreaterThanZero())
            {
                foreach (var post in choiceProductPrices)
                {
                    // Prices are keyed by each entry's Id, and the request carries no product id;
                    // the supply price is sent as the text produced by ToString.
                    postList.Add(new sku_price_model_list { id = post.Id, supply_price = post.SupplyPrice.ToString() });
                }
            }
            var request = new ChoiceProductPricesEditRequest
            {
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                channel = SdkAriseLogin.GetChannel(CurrentShop),
                sku_price_model_list = postList.ToArray()
            };

            var MiraviaResponse = AliChoice.UpdatePrices(request);
            SdkAriseLogin.LoggerInfo("发布产品", request, MiraviaResponse);
            SdkAriseLogin.HandleError(MiraviaResponse);
            return MiraviaResponse.Body.product_id > 0;
        }

        /// <summary>
        /// The CurrentShop parameter, not the instance's CurrentShop property, supplies the seller
        /// id, the channel and the client for this call.
        /// </summary>
        public bool Publish(ChoiceProductInfo choiceProduct, OnlineShop CurrentShop)
        {
            // A null or zero ProductId means the product is not yet online, so it is created;
            // otherwise it is edited. The second Mapping argument is false for creation and true
            // for editing.
            if (choiceProduct.ProductId is null || choiceProduct.ProductId == 0)
            {

                var postRequest = new ChoiceProductPostRequest { channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop), channel = SdkAriseLogin.GetChannel(CurrentShop), one_stop_service_product_dto = ProductMapping.Mapping(choiceProduct, false) };
                AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);
                var postResponse = AliChoice.CreateOnlineProduct(postRequest);
                SdkAriseLogin.LoggerInfo("发布产品", postRequest, postResponse);

                SdkAriseLogin.HandleError(postResponse);
                // Writing back the new id makes a later Publish of the same object take the edit
                // branch.
                choiceProduct.ProductId = postResponse.Body.product_id;
            }
            else
            {
                var updateRequest = new ChoiceProductEditRequest { channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop), channel = SdkAriseLogin.GetChannel(CurrentShop), one_stop_service_product_dto = ProductMapping.Mapping(choiceProduct, true) };
                AliChoice = SdkAriseLogin.CreateAliChoiceProduct(CurrentShop);
                var updateResponse = AliChoice.UpdateOnlineProduct(updateRequest);
                SdkAriseLogin.LoggerInfo("更新产品", updateRequest, updateResponse);

                SdkAriseLogin.HandleError(updateResponse);
                choiceProduct.ProductId = updateResponse.Body.product_id;
            }
            // Returns true whenever it returns at all; failures reach the caller as exceptions
            // instead of a false result.
            return true;
        }
    }
}
