/*
 * Calls AliExpress logistics and trade services through the per-shop Qimen clients from ApiHelper
 * and maps the responses into local entities. GetOaid reads the response without passing it to
 * HandleError. The other methods log the response, pass it to HandleError, then map it. The
 * service-list query retries once with fixed default parcel dimensions after an "isp.logistics"
 * error. The order-detail query walks every page the service reports. The carrier list is cached
 * in an instance field, so it is shared only among callers that use Current.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Caching;
using JSON.GTA.Entity;
using JSON.GTA.Entity.AliWarehouse;
using JSON.GTA.Entity.Warehouse;
using MS.Qm.Sdk;
using MS.Qm.SDK.Common;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using QimenCloud.Api.sceneqimen.Response;
using QimenCloud.Api.sceneqimen.Request;
using QimenCloud.Api;

namespace JSON.GTA.LogisticsNew.LogisticsAPI
{
    public class SmtLogisticsAPI
    {
        private static readonly SmtLogisticsAPI _current = new SmtLogisticsAPI();
        /// <summary>
        /// Carrier cache, filled by the first successful GetLogisticsCarriers call on this
        /// instance.
        /// </summary>
        private List<JSON.GTA.Entity.AliWarehouse.LogisticsCarrierModel> CarrierModels = new List<JSON.GTA.Entity.AliWarehouse.LogisticsCarrierModel>();

        /// <summary>
        /// _current is assigned during type initialization, so the getter returns the shared
        /// instance.
        /// </summary>
        public static SmtLogisticsAPI Current
        {
            get
            {
                if (_current != null)
                {
                    return _current;
                }
                return new SmtLogisticsAPI();
            }
        }

        public SmtLogisticsAPI()
        {

        }

        /// <summary>
        /// Returns null when the response or its Result is null. Service errors are not turned into
        /// exceptions here.
        /// </summary>
        public string GetOaid(JSON.GTA.Entity.OnlineShop currentShop, long orderId)
        {
            AliexpressTradeRedefiningFindorderreceiptinfoRequest request = new AliexpressTradeRedefiningFindorderreceiptinfoRequest();
            request.Id = currentShop.ShopIdentity;
            request.Param1_ = new AliexpressTradeRedefiningFindorderreceiptinfoRequest.TpOpenSingleOrderQueryDomain
            {
                OrderId = orderId
            };
            var response = ApiHelper.GetQmApi(currentShop).TradeRedefiningFindorderreceiptinfo(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            return response?.Result?.Oaid;
        }

        /// <summary>
        /// 获取线上发货类型
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId">订单编号</param>
        /// <returns>线上发货类型</returns>
        public List<JSON.GTA.Entity.Warehouse.OnlineLogisticsService> GetOnlineLogisticsServiceListByOrderId(JSON.GTA.Entity.OnlineShop currentShop, long orderId, double? goodsWeight, int? goodsLength, int? goodsWidth, int? goodsHeight, long?[] childIds)
        {
            // Missing dimensions default to 1 and missing weight to 1.0. The zero check comes
            // after defaulting, so a weight of 0 is sent as 0.01.
            goodsWeight = goodsWeight ?? 1.0;//重量须为小数类型 example：1.5
            goodsLength = goodsLength ?? 1;
            goodsWidth = goodsWidth ?? 1;
            if (goodsWeight == 0.0)
            {
                goodsWeight = 0.01;
            }
            goodsHeight = goodsHeight ?? 1;
            // Counts retries so the fallback with default dimensions is attempted at most once.
            int requestCounts = 0;
            while (true)
            {
                try
                {
                    List <AliexpressLogisticsServiceQueryRequest.SuborderlistDomain > suborderlist = new List<AliexpressLogisticsServiceQueryRequest.SuborderlistDomain>();// 子订单列表
                    // Each child id becomes one sub-order with the same dimensions. A null or
                    // non-positive child id is replaced by the parent orderId, because `null > 0L`
                    // is false.
                    foreach (var childId in childIds)
                    {
                        suborderlist.Add(new AliexpressLogisticsServiceQueryRequest.SuborderlistDomain
                        {
                            GoodsHeight = goodsHeight,
                            GoodsLength = goodsLength,
                            GoodsWeight = goodsWeight?.ToString("0.###"),//重量须为小数类型 example：1.5
                            GoodsWidth = goodsWidth,
                            OrderId = (childId > 0L) ? (childId) : orderId,
                            Locale = "zh_CN"
                        });
                    }

                    AliexpressLogisticsServiceQueryRequest request = new AliexpressLogisticsServiceQueryRequest();
                    request.Id = currentShop.ShopIdentity;
                    request.InterfaceRequest_ = new AliexpressLogisticsServiceQueryRequest.AeopOnlineLogisticsServiceRequestDomain
                    {
                        GoodsHeight = goodsHeight,
                        GoodsLength = goodsLength,
                        GoodsWeight = goodsWeight?.ToString("0.###"),
                        GoodsWidth = goodsWidth,
                        OrderId =orderId,
                        Locale = "zh_CN",
                        SubOrderList = suborderlist
                    };
                    var response = ApiHelper.GetQmApi(currentShop).AliexpressLogisticsServiceQuery(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, currentShop);
                    return LogisticsMapping.Mapping(response);
                }
                catch (Exception ex)
                {
                    // The first failure whose message contains "isp.logistics" resets the parcel
                    // to 1×1×1 with weight 0.1 and loops once. Any other failure, or a second one,
                    // is rethrown as a plain Exception carrying only the message, so callers
                    // cannot tell UnauthorizedException or AliApiException apart.
                    if (ex.Message.Contains("isp.logistics") && requestCounts == 0)
                    {
                        requestCounts++;
                        goodsHeight = 1;
                        goodsLength = 1;
                        goodsWidth = 1;
                        goodsWeight = 0.1;
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        public AliexpressLogisticsQuerylogisticsorderdetailResponse.AeopLogisticsOrderDetailDTODomain[] QueryLogisticsOrderDetail(JSON.GTA.Entity.OnlineShop currentShop, long tradeOrderId)
        {
            var reuslt = new List<AliexpressLogisticsQuerylogisticsorderdetailResponse.AeopLogisticsOrderDetailDTODomain>();
            // Starts at 1 so the first page is always requested, then is updated from each
            // response. Example: 12 records at page size 5 gives TotalPage 3, so three requests
            // are made.
            int totalPage = 1;
            for (int pageNo = 1; pageNo <= totalPage; pageNo++)
            {
                var request = new AliexpressLogisticsQuerylogisticsorderdetailRequest();
                request.Id = currentShop.ShopIdentity;
                request.TradeOrderId = tradeOrderId;
                request.CurrentPage = pageNo;
                request.PageSize = 5;
                var response = ApiHelper.GetQmApi(currentShop).LogisticsQuerylogisticsorderdetail(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                // If TotalPage is missing, it is converted with 1 as the fallback, which stops the
                // loop after the current page.
                totalPage = ConvertExt.ToInt32(response?.Result?.TotalPage, 1);
                // Pages with no results add nothing, and the loop continues to the next page.
                if (response?.Result?.ResultList != null && response.Result.ResultList.Any())
                {
                    reuslt.AddRange(response.Result.ResultList);
                }
            }
            return reuslt.ToArray();
        }

        /// <summary>
        /// 获取支持的物流商列表
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public List<JSON.GTA.Entity.AliWarehouse.LogisticsCarrierModel> GetLogisticsCarriers(JSON.GTA.Entity.OnlineShop currentShop)
        {
            try
            {
                // The service is asked only while the cache is empty and a shop is given. A null
                // shop just returns whatever is cached, possibly an empty list.
                if (!CarrierModels.Any() && currentShop != null)
                {
                    var request = new CainiaoGlobalLogisticsCarrierQuerylistRequest();
                    request.Id = currentShop.ShopIdentity;
                    request.Locale = string.Empty;
                    var response = ApiHelper.GetQmApi(currentShop).CainiaoGlobalLogisticsCarrierQuerylist(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, currentShop);
                    // If mapping returns null, the cache is left empty so the next call asks the
                    // service again.
                    CarrierModels = LogisticsMapping.Mapping(response)?.OrderBy(s => s.CourierName)?.ToList() ?? new List<JSON.GTA.Entity.AliWarehouse.LogisticsCarrierModel>();
                }
            }
            catch (Exception)
            {
            }
            // Any exception from the call, HandleError or mapping is swallowed, so callers get the
            // existing cache, possibly empty, instead of an error.
            return CarrierModels;
        }

        /// <summary>
        /// 获取国际仓库地址
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public WarehouseAddressInfo GetLogisticsSellerAddresses(JSON.GTA.Entity.OnlineShop currentShop)
        {
            var request = new AliexpressLogisticsGetlogisticsselleraddressesRequest();
            request.Id = currentShop.ShopIdentity;
            var response = ApiHelper.GetQmApi(currentShop).LogisticsGetlogisticsselleraddresses(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            // Unlike the carrier list, addresses are not cached, so every call queries the
            // service.
            return LogisticsMapping.Mapping(response);
        }
    }
}
