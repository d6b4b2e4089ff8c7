/*
 * Lists, reads, creates, edits and changes the products of one shop through the SDK product
 * client. GetProductList fetches one page, then SyncProductDetail fetches each listed product's
 * full detail through Multitask. It sets each detail's status from the list and records failed
 * products in the caller's collection. Reads go through ExcuteHelper.RetryExcute and writes
 * through ExcuteHelper.Excute. Every method first rebuilds the client from the shop, and extension
 * methods such as ToModel and ToRequest convert to and from SDK types.
 */
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API.Common;
using JSON.GTA.TikTok.API.Mapper;
using JSON.GTA.TikTok.Entity;
using Ms.TikTok.Sdk.Standard;
using Ms.TikTok.Sdk.Standard.Model.Request.Product;
using Ms.TikTok.Sdk.Standard.Model.Response.Product;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.TikTok.API
{
    public class ProductApi 
    {
        /// <summary>
        /// Shared by all methods and overwritten at the start of each one, including
        /// SyncProductDetail and every GetProductDetail call it makes.
        /// </summary>
        ProductAPI _productApi;
        public OnlineShop CurrentShop { get; }
        public ProductApi(OnlineShop shop) 
        {
            CurrentShop = shop;
        }


        /// <summary>
        /// Filters left null are copied into the request unchanged. total is set from the
        /// response's Total, or to 0 when no Data came back. detailsEntities may be null; it
        /// collects the products whose detail fetch failed.
        /// </summary>
        public List<TikTokProductInfo> GetProductList(int pageNumber, int pageSize, TikTokOnlineStatus? status, string[] skus,
                long? createTimeFrom, long? createTimeTo, long? updateTimeFrom, long? updateTimeTo, out long total, ObservableCollection<FailureDetailsEntity> detailsEntities) 
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var request = new GetProductListRequest()
            {
                CreateTimeFrom = createTimeFrom,
                CreateTimeTo = createTimeTo,
                PageNumber = pageNumber,
                PageSize = pageSize,
                SearchStatus = EnumMapper.ToRequest(status),
                SellerSkuList = skus,
                UpdateTimeFrom = updateTimeFrom,
                UpdateTimeTo = updateTimeTo
            };
            var response = ExcuteHelper.RetryExcute(x =>
               {
                   return _productApi.GetProductList(x);
               }, request, "获取产品列表", CurrentShop);
            if (response.Data != null)
            {
                total = response.Data.Total;
            }
            else
            {
                total = 0;
            }
            return SyncProductDetail(response.Data?.Products, detailsEntities);
        }

        /// <summary>
        /// Turns list entries into full product models with one GetProductDetail call per entry.
        /// Only successful, non-null details end up in the result, so it can be shorter than the
        /// input.
        /// </summary>
        private List<TikTokProductInfo> SyncProductDetail(GetProductListInfo[] products, ObservableCollection<FailureDetailsEntity> detailsEntities)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            List<TikTokProductInfo> productInfos = new List<TikTokProductInfo>();
            // Details are fetched only when this guard on products passes; otherwise the empty
            // list is returned.
            if (products.IsEmptyAndGreaterThanZero()) 
            {
                // Multitask receives 5, the products and a per-product delegate; the using block
                // disposes it after WaitAll returns.
                using (var multitask = new Multitask<GetProductListInfo, TikTokProductInfo>(5, products, product =>
                {
                    try
                    {
                        // Passes needAuditVersion as false, where the default would leave it null
                        // in the request.
                        TikTokProductInfo productInfo = GetProductDetail(product.Id, false);
                        if (productInfo != null)
                        {
                            // Replaces the detail's status with the list entry's status, converted
                            // by ToModel.
                            productInfo.OnlineStatus = product.Status.ToModel();
                            // The shared list is locked around each Add because the delegate may
                            // run for several products at once.
                            lock (productInfos)
                            {
                                productInfos.Add(productInfo);
                            }
                        }                     
                        return productInfo;
                    }
                    catch (Exception ex)
                    {
                        // The same lock object guards the failure collection, which is skipped
                        // when the caller passed null. Each record holds the product id, the
                        // exception message and the shop.
                        lock (productInfos)
                        {
                            detailsEntities?.Add(new FailureDetailsEntity(product.Id, ex.Message,CurrentShop));
                        }
                        // Rethrowing passes the failure on to Multitask after it has been
                        // recorded.
                        throw ex;
                    }
                }))
                {
                    multitask.WaitAll();
                }
                
            }


            return productInfos;
        }

        /// <summary>
        /// needAuditVersion is copied into the request as given, so null leaves it unset.
        /// </summary>
        public TikTokProductInfo GetProductDetail(string productId,bool? needAuditVersion = null)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var request = new GetProductDetailRequest()
            {
                NeedAuditVersion = needAuditVersion,
                ProductId = productId
            };
            var response = ExcuteHelper.RetryExcute(x =>
           {
               return _productApi.GetProductDetail(x);
           }, request, "获取产品详情", CurrentShop);
            return response.Data.ToModel();
        }

        /// <summary>
        /// Converts the model with ToRequest and returns the id the service gives the new product.
        /// </summary>
        public string CreateProduct(TikTokProductInfo productInfo)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var requets = productInfo.ToRequest();
            var response = ExcuteHelper.Excute(x =>
            {
                return _productApi.CreateProduct(x);
            }, requets, "创建产品", CurrentShop);
            return response.Data.ProductId;
        }

        /// <summary>
        /// Uses ToEditRequest rather than ToRequest and reports only the response's success flag.
        /// </summary>
        public bool EditProduct(TikTokProductInfo productInfo)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var requets = productInfo.ToEditRequest();
            var response = ExcuteHelper.Excute(x =>
            {
                return _productApi.EditProduct(x);
            }, requets, "编辑产品", CurrentShop);
            return response.IsSuccess;
        }

        public bool UpdateStock(TikTokProductInfo productInfo)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            // Builds one entry per SKU with its available stock per warehouse. SkuInfo and every
            // StockInfo must be non-null, because LINQ Select throws on a null source.
            var request = new UpdateStockRequest()
            {
                ProductId = productInfo.OnlineId,
                Skus = productInfo.SkuInfo.Select(x => new UpdateStockBySku()
                {
                    Id = x.Id,
                    StockInfos = x.StockInfo.Select(y => new Ms.TikTok.Sdk.Standard.Model.Request.Product.StockInfo()
                    {
                        AvailableStock = y.AvailableStock,
                        WarehouseId = y.WarehouseId
                    }).ToArray()
                }).ToArray()
            };


            var response = ExcuteHelper.Excute(x =>
              {
                  return _productApi.UpdateStock(x);
              }, request, "更新库存", CurrentShop);
            return response.IsSuccess;
        }

        public string[] UpdatePrice(TikTokProductInfo productInfo)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            // Sends only each SKU's OriginalPrice; the returned array lists the SKU ids the
            // service could not update.
            var request = new UpdatePriceRequest()
            {
                ProductId = productInfo.OnlineId,
                Skus = productInfo.SkuInfo.Select(x => new UpdatePriceBySku()
                {
                    Id = x.Id,
                    OriginalPrice = x.OriginalPrice
                }).ToArray()
            };


            var response = ExcuteHelper.Excute(x =>
           {
               return _productApi.UpdatePrice(x);
           }, request, "更新价格", CurrentShop);
            return response.Data.FailedSkuIds;
        }

        /// <summary>
        /// The ids are sent as the request itself, and the result lists the product ids that
        /// failed. RecoverDeleteProduct, ActivateProduct and DeactivateProduct follow the same
        /// shape.
        /// </summary>
        public string[] DeleteProduct(string[] productIds)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var response = ExcuteHelper.Excute(x =>
               {
                   return _productApi.DeleteProduct(x);
               }, productIds, "删除产品", CurrentShop);
            return response.Data.FailedProductIds;
        }
        /// <summary>
        /// 恢复删除
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public string[] RecoverDeleteProduct(string[] productIds)
        {
            _productApi = SdkTikTokLogin.CreateTikTokProduct<ProductAPI>(CurrentShop);
            var response = ExcuteHelper.Excute(x =>
            {
                return _productApi.RecoverDeleteProduct(x);
            }, productIds, "恢复删除产品信息", CurrentShop);
            return response.Data.FailedProductIds;
        }

        public string[] ActivateProduct(string[] productIds)
        {
            _productApi=SdkTikTokLogin.CreateTikTokProduct<ProductAPI> (CurrentShop);
            var response = ExcuteHelper.Excute(x =>
           {
               return _productApi.ActivateProduct(x);
           }, productIds, "启用产品", CurrentShop);
            return response.Data.FailedProductIds;
        }

        public string[] DeactivateProduct(string[] productIds)
        {
            _productApi= SdkTikTokLogin.CreateTikTokProduct<ProductAPI> (CurrentShop);
            var response = ExcuteHelper.Excute(x =>
            {
                return _productApi.DeactivateProduct(x);
            }, productIds, "停用产品", CurrentShop);
            return response.Data.FailedProductIds;
        }
    }
}
