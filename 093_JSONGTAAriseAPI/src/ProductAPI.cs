/*
 * Wraps the Miravia SDK product calls for one online shop: reading single products and pages of
 * products, creating or updating a product, switching online status, and editing price and stock.
 * Instances are cached per ShopId through EnsureInstance, so callers share one object per shop.
 * Every public call first runs SdkAriseLogin.LoginVerify on the shop. It then builds a fresh SDK
 * client from the shop's AccessToken, fills channel_seller_id and channel from the shop, sends the
 * request, logs request and response, and lets ApiHelper.HandleError turn a failed response into
 * an exception. Listing reads one page of ids, then loads each product's details through
 * GetProductInfo.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Product;
using System.Linq;
using System;
using System.Collections.Generic;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System.Collections.ObjectModel;
using MS.Miravia.SDK.Model;
using MS.Miravia.SDK.Dtos;

namespace JSON.GTA.Arise.API
{
    /// <summary>
    /// Instances can only be created through EnsureInstance, because the constructor is private.
    /// </summary>
    public class ProductAPI
    {
        /// <summary>
        /// Cache of one ProductAPI per ShopId, shared by all threads and guarded by locking on the
        /// dictionary itself.
        /// </summary>
        private static readonly Dictionary<long, ProductAPI> Dict = new Dictionary<long, ProductAPI>();

        /// <summary>
        /// These client fields are reassigned before each call that uses them, so each request
        /// picks up the shop's AccessToken as it is at that moment.
        /// </summary>
        private IMiraviaProductQuery ariseProductQuery;
        private IMiraviaProductCreate ariseProductCreate;
        private IMiraviaProductUpdate ariseProductUpdate;

        public JSON.GTA.Entity.OnlineShop CurrentShop { get; }

        private ProductAPI(OnlineShop shop)
        {
            this.CurrentShop = shop;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static ProductAPI EnsureInstance(OnlineShop shop)
        {
            // The lock makes the lookup and insert one step, so two threads asking for the same
            // shop at once get the same instance.
            lock (Dict)
            {
                // Only ShopId is compared. A later call with a different shop object but the same
                // ShopId returns the first instance, whose CurrentShop is still the first object.
                if (!Dict.TryGetValue(shop.ShopId, out var api))
                {
                    api = new ProductAPI(shop);
                    Dict[shop.ShopId] = api;
                }

                return api;
            }
        }

        /// <summary>
        /// 根据产品ID获取产品详情信息
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public AriseProduct GetProductInfo(long productId)
        {
            SdkAriseLogin.LoginVerify(this.CurrentShop);
            // The client is built after LoginVerify, so it uses whatever token the shop holds once
            // verification has run.
            this.ariseProductQuery = new MiraviaProductQuery(new MiraviaAccountInfo { AccessToken = this.CurrentShop.AccessToken });
            // Counts failed attempts. After the first try fails, up to 3 more are made, so there
            // are 4 attempts in total before giving up.
            var retryAgains = 0;
            while (true)
            {
                MiraviaQueryRequest queryRequest = new MiraviaQueryRequest();
                queryRequest.product_id = productId;
                // The shop's ShopIdentity is converted to the numeric seller id that the SDK
                // requests expect.
                queryRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
                queryRequest.channel = ApiHelper.GetChannel(CurrentShop);
                MiraviaResponse<MiraviaProduct> queryResponse = this.ariseProductQuery.Query(queryRequest);
                ApiHelper.LoggerInfo("获取产品", queryRequest, queryResponse);//打印响应信息
                // Only errors raised by HandleError or by the mapping are retried. The query call
                // sits above this try, so its exceptions leave the method at once.
                try
                {
                    ApiHelper.HandleError(queryResponse);
                    return ProductMapping.Mapping(queryResponse);
                }
                catch (Exception ex)
                {
                    if (retryAgains < 3)
                    {
                        retryAgains++;
                        continue;
                    }

                    // After the last attempt, the final error's message is appended to the thrown
                    // message. The original exception itself is not attached.
                    throw new Exception("产品同步失败，请稍后重试！" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 获取产品列表
        /// </summary>
        /// <param name="currentPage">当前页索引 从0开始</param>
        /// <param name="total">产品总数量</param>
        /// <param name="pageSize">分页长度</param>
        /// <param name="detailsEntities"></param>
        /// <param name="onlineState">产品onLine状态</param>
        /// <returns></returns>
        public AriseProduct[] ProductList(int currentPage, out int total, int pageSize, ProductOnlineStatus? onlineState,
            long[] productIds = null, ObservableCollection<FailureDetailsEntity> detailsEntities = null)
        {
            SdkAriseLogin.LoginVerify(this.CurrentShop);

            // When explicit ids are given, paging, onlineState and the page query are all skipped.
            // Each id is loaded one after another through GetProductInfo, each with its own
            // retries.
            if (productIds != null && productIds.Any())
            {
                var aliProducts = new List<AriseProduct>();
                foreach (var id in productIds)
                {
                    aliProducts.Add(this.GetProductInfo(id));
                }

                total = 1;
                return aliProducts.Where(p => p != null).ToArray();
            }

            // Same retry rule as GetProductInfo: up to 4 attempts. A retry repeats the page query
            // and reloads every product detail on that page.
            var retryAgains = 0;
            while (true)
            {
                MiraviaQueryPageRequest queryPageRequest = new MiraviaQueryPageRequest();
                queryPageRequest.product_status = onlineState.ToString();
                queryPageRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
                queryPageRequest.channel = ApiHelper.GetChannel(CurrentShop);
                queryPageRequest.current_page = currentPage;
                queryPageRequest.page_size = pageSize;
                // The query client is rebuilt on every attempt, so a retry uses the shop's current
                // token.
                this.ariseProductQuery = new MiraviaProductQuery(new MiraviaAccountInfo { AccessToken = this.CurrentShop.AccessToken });
                MiraviaResponse<MiraviaProductPageInfo> queryPageResponse = this.ariseProductQuery.Query(queryPageRequest);
                ApiHelper.LoggerInfo("获取产品列表", queryPageRequest, queryPageResponse);//打印响应信息
                try
                {
                    ApiHelper.HandleError(queryPageResponse);
                    // A missing body or count gives a total of 0 rather than an error.
                    total = queryPageResponse?.Body?.total_count ?? 0;
                    // Only ids are taken from the page. Full details come from a separate
                    // GetProductInfo call per id.
                    var proIds = queryPageResponse?.Body?.product_list?.Select(s => s.product_id);
                    return this.syncSetProductDetail(proIds?.ToArray(), detailsEntities);
                }
                catch (Exception ex)
                {
                    if (retryAgains < 3)
                    {
                        retryAgains++;
                        continue;
                    }

                    // Unlike GetProductInfo, the last error is kept as the InnerException.
                    throw new Exception("同步产品失败，请稍后重试！", ex);
                }
            }
        }
        /// <summary>
        /// Loads details for the given ids through Multitask with a value of 5 and collects the
        /// finished results. Returns an empty array for a null or empty id list.
        /// </summary>
        AriseProduct[] syncSetProductDetail(long[] productIds, ObservableCollection<FailureDetailsEntity> detailsEntities)
        {
            var aliProducts = new List<AriseProduct>();
            if (productIds != null && productIds.Any())
            {
                // Each callback calls GetProductInfo, so every product gets its own retries inside
                // this batch.
                using (var tasker = new Multitask<long, AriseProduct>(5, productIds, proId =>
                {
                    try
                    {
                        return this.GetProductInfo(proId);
                    }
                    catch (Exception ex)
                    {
                        // Failures are recorded per product id with the error message and shop.
                        // The lock keeps callbacks running at the same time from adding to the
                        // collection together.
                        if (detailsEntities != null)
                            lock (detailsEntities)
                                detailsEntities.Add(new FailureDetailsEntity(proId, ex.Message, this.CurrentShop));
                        throw ex;
                    }
                }))
                {
                    tasker.WaitAll();
                    // Results are read only after WaitAll returns, so FinishDatas holds everything
                    // the tasks produced.
                    aliProducts.AddRange(tasker.FinishDatas);
                }
            }
            // Null entries are dropped, so the result can be shorter than the id list.
            return aliProducts.Where(p => p != null).ToArray();
        }

        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="ariseProduct"></param>
        /// <returns></returns>
        public bool Publish(AriseProduct ariseProduct, JSON.GTA.Entity.OnlineShop CurrentShop)
        {
            // This method uses the shop passed as a parameter, which hides the CurrentShop
            // property, for login, seller id, channel and token.
            SdkAriseLogin.LoginVerify(CurrentShop);
            // A null or zero ProductId means the product is new and gets created. Any other value
            // updates the existing product.
            if (ariseProduct.ProductId == null || ariseProduct.ProductId == 0)
            {
                #region 创建产品
                MiraviaProductPostInfo postRequest = new MiraviaProductPostInfo();
                postRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
                postRequest.channel = ApiHelper.GetChannel(CurrentShop);

                // Creation uses ProductMapping.Mapping, while the update branch uses Mapping1, so
                // the two branches build their product payloads separately.
                postRequest.product = ProductMapping.Mapping(ariseProduct, CurrentShop);
                this.ariseProductCreate = new MiraviaProductCreate(new MiraviaAccountInfo { AccessToken = CurrentShop.AccessToken });
                MiraviaResponse<MS.Miravia.SDK.Dtos.Response.MiraviaProductIdInfo> postResponse = this.ariseProductCreate.CreateOnlineProduct(postRequest);
                ApiHelper.LoggerInfo("发布产品", postRequest, postResponse);
                ApiHelper.HandleError(postResponse);
                // The id returned by the service is written back into the caller's object. A later
                // Publish call on the same object then takes the update branch.
                ariseProduct.ProductId = postResponse.Body.product_id;
                return true;
                #endregion
            }
            else
            {
                #region 更新产品
                MiraviaUpdateRequest sdkRequest = new MiraviaUpdateRequest();
                sdkRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
                sdkRequest.channel = ApiHelper.GetChannel(CurrentShop);
                sdkRequest.product = ProductMapping.Mapping1(ariseProduct, CurrentShop);
                this.ariseProductUpdate = new MiraviaProductUpdate(new MiraviaAccountInfo { AccessToken = CurrentShop.AccessToken });
                MiraviaResponse<MS.Miravia.SDK.Dtos.Response.MiraviaProductIdInfo> sdkResponse = this.ariseProductUpdate.Update(sdkRequest);
                ApiHelper.LoggerInfo("更新产品", sdkRequest, sdkResponse);
                ApiHelper.HandleError(sdkResponse);
                // The product id returned by the update is also written back into the caller's
                // object.
                ariseProduct.ProductId = sdkResponse.Body.product_id;
                return true;
                #endregion
            }
        }
        /// <summary>
        /// 设置产品状态 上下架
        /// </summary>
        /// <param name="isOnline">是否上架</param>
        /// <param name="productIds">产品ID</param>
        /// <returns></returns>
        public bool SetOnline(bool isOnline, params long[] productIds)
        {
            SdkAriseLogin.LoginVerify(this.CurrentShop);
            // isOnline true maps to Online and false to Offline. The same request shape is sent
            // either way.
            MiraviaSetStatusEnum miravia = MiraviaSetStatusEnum.Online;
            if (!isOnline)
                miravia = MiraviaSetStatusEnum.Offline;
            MiraviaSetStatusRequest setStatusRequest = new MiraviaSetStatusRequest();
            // The params array is sent as one request, so all listed products change status
            // together.
            setStatusRequest.product_ids = productIds;
            setStatusRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
            setStatusRequest.channel = ApiHelper.GetChannel(CurrentShop);
            this.ariseProductUpdate = new MiraviaProductUpdate(new MiraviaAccountInfo { AccessToken = this.CurrentShop.AccessToken });
            MiraviaResponse<MiraviaSetStatusResult> setStatusResponse = this.ariseProductUpdate.SetOnline(setStatusRequest, miravia);
            ApiHelper.LoggerInfo("上下架", setStatusRequest, setStatusResponse);
            ApiHelper.HandleError(setStatusResponse);
            return true;
        }
        /// <summary>
        /// 设置价格
        /// </summary>
        /// <returns></returns>
        public bool SetPrice()
        {
            SdkAriseLogin.LoginVerify(this.CurrentShop);
            MiraviaSetPriceRequest setPriceRequest = new MiraviaSetPriceRequest();
            this.ariseProductUpdate = new MiraviaProductUpdate(new MiraviaAccountInfo { AccessToken = this.CurrentShop.AccessToken });
            // The price request is sent as newly constructed, with no fields filled in here.
            MiraviaResponse<MiraviaProductIdInfo> productIdInfoResponse = this.ariseProductUpdate.SetPrice(setPriceRequest);
            ApiHelper.LoggerInfo("商品价格编辑", setPriceRequest, productIdInfoResponse);
            ApiHelper.HandleError(productIdInfoResponse);
            return true;
        }
        /// <summary>
        /// 设置库存
        /// </summary>
        /// <param name="productid">产品ID</param>
        /// <param name="skustockmodellist">skustockmodellist</param>
        /// <returns></returns>
        public bool SetStock(long productid, Dictionary<long, int> skustockmodellist)
        {
            SdkAriseLogin.LoginVerify(this.CurrentShop);
            MiraviaSetStockRequest setStockRequest = new MiraviaSetStockRequest();
            setStockRequest.channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L);
            // The channel here comes from SdkAriseLogin.GetChannel, whereas the other methods use
            // ApiHelper.GetChannel.
            setStockRequest.channel = SdkAriseLogin.GetChannel(CurrentShop);
            // Each dictionary entry becomes one SKU line, with the key as sku_id and the value as
            // sku_stock. For example, {1001: 5, 1002: 0} sends two SKU lines, one with stock 5 and
            // one with stock 0.
            setStockRequest.MiraviaSkuStockListModel = skustockmodellist.Select(o => new MiraviaSkuStockListModel { sku_id = o.Key, sku_stock = o.Value }).ToArray();
            setStockRequest.product_id = productid;
            this.ariseProductUpdate = new MiraviaProductUpdate(new MiraviaAccountInfo { AccessToken = CurrentShop.AccessToken });
            MiraviaResponse<MiraviaProductIdInfo> miraviaSetStockResult = this.ariseProductUpdate.SetStock(setStockRequest);
            ApiHelper.LoggerInfo("商品库存编辑", setStockRequest, miraviaSetStockResult);
            ApiHelper.HandleError(miraviaSetStockResult);
            return true;
        }
    }

}
