/*
 * Wraps the platform's logistics calls behind ILogisticsApi and exposes one shared instance
 * through Current. Most public methods follow one path: build a typed request keyed by the shop's
 * ShopIdentity, get a client from ApiHelper.GetQmApi, send it, log the parameters and response
 * with ApiHelper.LoggerInfo, pass the response to ApiHelper.HandleError and turn it into domain
 * objects with LogisticsMapping.Mapping. Several methods wrap this in a small retry loop that
 * gives one or a few extra attempts for particular failures. Warehouse order creation builds its
 * request through three private helpers that validate postcodes, pick receiver fields depending on
 * whether an Oaid is present and assemble declared products. The only shared mutable state is the
 * static _locker, which guards the list that BatchQuerylogisticsorderdetail fills from its
 * Multitask delegate.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Exceptions;
using MS.Qm;
using Newtonsoft.Json;
using QimenCloud.Api;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.sceneqimen.Request;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// Holds no instance fields, so the single object behind Current can serve every caller.
    /// </summary>
    public class LogisticsQmApi : ILogisticsApi
    {
        /// <summary>
        /// Created once when the type is initialised; Current returns this same object typed as the
        /// interface.
        /// </summary>
        private static readonly LogisticsQmApi _current = new LogisticsQmApi();

        /// <summary>
        /// Static lock object shared by every call to BatchQuerylogisticsorderdetail, so appends to
        /// its result list from the delegate are serialised.
        /// </summary>
        private static object _locker = new object();

        public static ILogisticsApi Current => _current;

        #region 物流订阅接口

        /// <summary>
        /// 物流订阅接口(菜鸟)
        /// </summary>
        public List<OnlineLogisticsInfo> Getonlinelogisticsinfo(OnlineShop onlineShop, OnlineLogisticsInfoStatus[] statuses, int currentPage, out int totalPage)
        {
            // Statuses are joined by their ToString text with commas, so two statuses give "A,B";
            // PageSize is fixed at 20 and currentPage is passed through unchanged.
            var request = new AliLogisticsRedefiningGetonlinelogisticsinfoRequest
            {
                Id = onlineShop.ShopIdentity,
                CurrentPage = currentPage,
                PageSize = 20,
                LogisticsStatus = string.Join(",", statuses)
            };
            // The creation-time window is the last 30 days ending now, both ends in local time
            // formatted as yyyy-MM-dd HH:mm:ss.
            request.GmtCreateStartStr = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss");
            request.GmtCreateEndStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var api = ApiHelper.GetQmApi(onlineShop);
            var response = api.AliLogisticsRedefiningGetonlinelogisticsinfo(request);
            // The response is logged before it is checked, so a failed call is still recorded.
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, onlineShop);
            // Callers use totalPage to decide whether to request further pages; ToInt32 is given 0
            // as its default.
            totalPage = response.TotalPage.ToInt32(0);
            return LogisticsMapping.Mapping(response);
        }

        #endregion

        #region 新增快递公司接口

        /// <summary>
        /// 新增快递公司接口
        /// </summary>
        public List<LogisticsCarrierModel> GetLogisticsCarriers(OnlineShop onlineShop, string Locale)
        {
            // Carriers are requested per shop and locale, and the response goes to mapping after
            // logging.
            var request = new CainiaoGlobalLogisticsCarrierQuerylistRequest
            {
                Id = onlineShop.ShopIdentity,
                Locale = Locale
            };

            var api = ApiHelper.GetQmApi(onlineShop);
            var response = api.CainiaoGlobalLogisticsCarrierQuerylist(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            return LogisticsMapping.Mapping(response);
        }

        #endregion

        #region 查询包裹物流运费信息

        /// <summary>
        /// 查询包裹物流运费信息
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <returns></returns>
        public List<AliAutoLogisticsInfo> QueryLogisticsInfo(OnlineShop onlineShop)
        {
            var api = ApiHelper.GetQmApi(onlineShop);
            // The fee request carries only the shop identity.
            var request = new GetLogisticsFeeRequest { ShopIdentity = onlineShop.ShopIdentity };
            var response = api.GetLogisticsFee(request);
            return LogisticsMapping.Mapping(response);
        }

        #endregion

        /// <summary>
        /// 获取卖家地址信息
        /// </summary>
        public WarehouseAddressInfo GetLogisticsSellerAddresses(OnlineShop currentShop)
        {

            // Attempt counter: the first exception leads to one more try and a second one is
            // rethrown, so at most two calls are made.
            int i = 0;
            // The request is built once outside the loop and reused on the retry.
            var request = new AliexpressLogisticsGetlogisticsselleraddressesRequest();
            request.Id = currentShop.ShopIdentity;
            while (true)
            {
                try
                {
                    // A fresh client is fetched on every attempt.
                    var targetApi = ApiHelper.GetQmApi(currentShop);
                    var response = targetApi.LogisticsGetlogisticsselleraddresses(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, currentShop);
                    return LogisticsMapping.Mapping(response);
                }
                catch (Exception ex)
                {
                    i++;
                    if (i == 1) continue;
                    // Only the message of the second failure is carried into the new Exception.
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 获取平台通知
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public GtaNotice[] GetLogisticsGetannouncement(OnlineShop currentShop)
        {
            var request = new AliexpressLogisticsGetannouncementRequest();
            // Unlike most requests here, the shop identity goes into SellerId rather than Id.
            request.SellerId = currentShop.ShopIdentity;
            // The window runs from three months ago to now, both ends as Unix seconds.
            request.EndTime = DateTime.Now.ToUnixTimeSeconds();
            request.StartTime = DateTime.Now.AddMonths(-3).ToUnixTimeSeconds();
            var targetApi = ApiHelper.GetQmApi(currentShop);
            var response = targetApi.AliexpressLogisticsGetannouncement(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            return LogisticsMapping.Mapping(response);
        }
        /// <summary>
        /// 获取在线物流产品服务物流方案列表
        /// </summary>
        public List<OnlineLogisticsService> GetOnlineLogisticsServiceListByOrderId(OnlineShop currentShop, long orderId, double? goodsWeight, int? goodsLength, int? goodsWidth, int? goodsHeight, long?[] childIds)
        {
            // Missing measurements get defaults before the first call: weight 0.01 and length,
            // width and height 1.
            if (goodsWeight == null == true) goodsWeight = 0.01;
            goodsLength = goodsLength ?? 1;
            goodsWidth = goodsWidth ?? 1;
            goodsHeight = goodsHeight ?? 1;
            // Counts the fallback retry; it permits one extra attempt only.
            int i = 0;
            while (true)
            {
                try
                {
                    // The sub-order list is rebuilt on each attempt so it picks up the fallback
                    // measurements set in the catch block.
                    var _childIds = new List<AliexpressLogisticsServiceQueryRequest.SuborderlistDomain>();
                    // childIds must not be null; a null array throws inside the try and, since its
                    // message lacks "isp.logistics", is rethrown.
                    foreach (var item in childIds)
                    {
                        // Every sub-order carries the same measurements as the whole order. A
                        // child id that is 0, negative or null falls back to orderId, so childIds
                        // {0, 123} yields sub-orders for orderId and 123. Weight is formatted with
                        // up to three decimals, 1.23456 becoming "1.235".
                        _childIds.Add(new AliexpressLogisticsServiceQueryRequest.SuborderlistDomain
                        {
                            GoodsHeight = goodsHeight,
                            GoodsLength = goodsLength,
                            GoodsWeight = goodsWeight?.ToString("0.###"),
                            GoodsWidth = goodsWidth,
                            OrderId = item > 0 ? item : orderId,
                            Locale = "zh_CN"
                        });
                    }
                    ;
                    var request = new AliexpressLogisticsServiceQueryRequest { Id = currentShop.ShopIdentity };
                    // The top-level block repeats the measurements and the parent orderId and
                    // embeds the sub-order list; Locale is fixed to zh_CN as in each sub-order.
                    request.InterfaceRequest_ = new AliexpressLogisticsServiceQueryRequest.AeopOnlineLogisticsServiceRequestDomain
                    {
                        GoodsHeight = goodsHeight,
                        GoodsLength = goodsLength,
                        GoodsWeight = goodsWeight?.ToString("0.###"),
                        GoodsWidth = goodsWidth,
                        OrderId = orderId,
                        Locale = "zh_CN",
                        SubOrderList = _childIds
                    };
                    var targetApi = ApiHelper.GetQmApi(currentShop);
                    var response = targetApi.AliexpressLogisticsServiceQuery(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, currentShop);
                    return LogisticsMapping.Mapping(response);

                }
                catch (Exception ex)
                {
                    // Only an exception whose message contains "isp.logistics" on the first
                    // attempt is retried, with all dimensions reset to 1 and weight to 0.1
                    // whatever the caller passed; anything else, or a second failure, is rethrown
                    // as a new Exception with the same message.
                    if (ex.Message.Contains("isp.logistics") && i == 0)
                    {
                        i++;
                        goodsHeight = 1;
                        goodsLength = 1;
                        goodsWidth = 1;
                        goodsWeight = 0.1d;
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }
        #region 发货区－【标准获取打印信息接口】获取打印信息,返回物流面单的PDF文件，只能返回一个
        /// <summary>
        /// 获取打印信息,返回物流面单的PDF文件，只能返回一个
        /// </summary>
        /// <param name="trackingNumberList"></param>
        /// <returns></returns>
        public byte[] GetPrintInfos(OnlineShop shopInfo, params string[] trackingNumberList)
        {
            var request = new AliexpressLogisticsGetprintinfosRequest();
            request.Id = shopInfo.ShopIdentity;


            // One query entry per tracking number, in the order given.
            request.WarehouseOrderQueryDTOs_ = trackingNumberList.Select(s => new AliexpressLogisticsGetprintinfosRequest.StructDomain
            {
                InternationalLogisticsId = s
            }).ToList();
            var targetApi = ApiHelper.GetQmApi(shopInfo);
            var response = targetApi.LogisticsGetprintinfos(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, shopInfo);
            // Bytes are mapped only when ResultSuccess is true; otherwise null is returned.
            return response.ResultSuccess ? LogisticsMapping.Mapping(response) : null;
        }

        /// <summary>
        /// 获取打印信息byte流.AliexpressLogisticsGetprintinfos
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="trackingNumberList"></param>
        /// <returns></returns>
        public byte[] GetPrintByteInfos(OnlineShop shopInfo, params string[] trackingNumberList)
        {
            // Same two-attempt pattern as GetLogisticsSellerAddresses: the first failure retries
            // once and the second is rethrown.
            int i = 0;
            while (true)
            {
                try
                {
                    // Entries equal to the fixed placeholder text for a not-yet-assigned number
                    // are dropped before the request is built.
                    var warehouseOrderQueryDTOs = trackingNumberList
                        .Where(w => w != "等待分配国际运单号")
                        .Select(s => new AliexpressLogisticsGetprintinfosRequest.StructDomain
                        {
                            InternationalLogisticsId = s
                        }).ToList();
                    // When nothing remains after filtering, no call is made and null is returned.
                    if (warehouseOrderQueryDTOs == null || warehouseOrderQueryDTOs.Count() == 0) return null;
                    var request = new AliexpressLogisticsGetprintinfosRequest()
                    {
                        Id = shopInfo.ShopIdentity,
                        WarehouseOrderQueryDTOs_ = warehouseOrderQueryDTOs
                    };
                    var targetApi = ApiHelper.GetQmApi(shopInfo);
                    // Returns the raw bytes from LogisticsGetprintinfosByte, without the logging
                    // and HandleError step that GetPrintInfos uses.
                    return targetApi.LogisticsGetprintinfosByte(request);
                }
                catch (Exception ex)
                {
                    i++;
                    if (i == 1) continue;
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 获取打印信息OSSURL.
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="trackingNumberList"></param>
        /// <returns></returns>
        public AliOrderPrintData[] LogisticsGetprintinfosByteOss(OnlineShop shopInfo, params string[] trackingNumberList)
        {
            // Collects one AliOrderPrintData per entry of the response.
            List<AliOrderPrintData> orderPrintDatas = new List<AliOrderPrintData>();
            try
            {
                // Tracking numbers equal to the fixed not-yet-assigned message are removed; if
                // none remain the method returns null without calling out.
                var warehouseOrderQueryDTOs = trackingNumberList.Where(w => w != "速卖通还未分配单号，请稍后再获取！若急需，请联系速卖通客服.").ToList();
                if (warehouseOrderQueryDTOs == null || warehouseOrderQueryDTOs.Count() == 0) return null;
                var request = new LogisticsGetprintinfosByteOssRequest
                {
                    Id = shopInfo.ShopIdentity,
                    TrackingNos = warehouseOrderQueryDTOs
                };

                var targetApi = ApiHelper.GetQmApi(shopInfo);
                LogisticsGetprintinfosByteOssResponse rsp = targetApi.LogisticsGetprintinfosByteOss(request);
                // A null or empty printData leaves the list empty, so an empty array is returned
                // rather than null.
                if (rsp.printData!=null && rsp.printData.Any())
                {
                    foreach (var item in rsp.printData)
                    {
                        orderPrintDatas.Add(new AliOrderPrintData
                        {
                            ErrorMsg = item.ErrorMsg,
                            OssUrl = item.OssUrl,
                            TrackingNo = item.TrackingNo,
                            Url = item.Url,
                        });
                    }
                }
                return orderPrintDatas?.ToArray();
            }
            catch (Exception ex)
            {
                // Any failure, including one from the client, is rethrown as a plain Exception
                // with the same message.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 物流管理-物流详情
        /// <summary>
        /// 物流详情
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="tradeOrderId"></param>
        /// <returns></returns>
        public LogisticsInfo[] QueryLogisticsOrderDetail(OnlineShop currentShop, long tradeOrderId, bool isGetPrintFieldInfo = true)
        {
            // Accumulates every page of logistics records for the trade order.
            var logisticsList = new List<LogisticsInfo>();
            // max starts at 1 and is replaced by the reported page count after each call, so the
            // loop runs once per page: a TotalPage of 3 gives requests for pages 1, 2 and 3 with 5
            // records each.
            for (int i = 1, max = 1; i <= max; i++)
            {
                var request = new AliexpressLogisticsQuerylogisticsorderdetailRequest
                {
                    Id = currentShop.ShopIdentity,
                    CurrentPage = i,
                    PageSize = 5,
                    TradeOrderId = tradeOrderId
                };

                var targetApi = ApiHelper.GetQmApi(currentShop);
                var response = targetApi.LogisticsQuerylogisticsorderdetail(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                // A null Result or TotalPage keeps the count at 1, ending the loop after the first
                // page; ToInt32 is given 1 as its default.
                max = response?.Result?.TotalPage?.ToInt32(1) ?? 1;
                logisticsList.AddRange(LogisticsMapping.Mapping(response));
            }
            // Each record is enriched with print field data through a separate call per record; a
            // failure for one record is swallowed, so the other records and the fetched list are
            // still returned.
            if (isGetPrintFieldInfo)
            {
                foreach (var logistics in logisticsList)
                {
                    try
                    {
                        GetPrintFieldInfo(currentShop, logistics);
                    }
                    catch (Exception)
                    {

                    }
                }

            }
            return logisticsList.ToArray();
        }


        private void GetPrintFieldInfo(OnlineShop shop, LogisticsInfo info)
        {
            // Looks up print fields by the record's Id, sent as LogisticsNo.
            var request = new AliexpressLogisticsGetfieldinfoforprintRequest
            {
                Id = shop.ShopIdentity,
                LogisticsNo = info.Id
            };
            var api = ApiHelper.GetQmApi(shop);
            var response = api.LogisticsGetfieldinfoforprint(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, shop);
            // Mapping receives the existing info object, which is how the data reaches the caller,
            // since this method returns nothing.
            LogisticsMapping.Mapping(response, info);
        }

        #endregion

        #region 配置-订单物流管理-WLB国内承运商管理-查询WLB国内承运商
        /// <summary>
        /// 查询WLB国内承运商
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public List<WlbDomesticLogistics> QureyWlbDomesticLogisticsCompany(OnlineShop currentShop)
        {
            // The carrier query needs only the shop identity.
            var request = new AliexpressLogisticsQureywlbdomesticlogisticscompanyRequest();
            request.Id = currentShop.ShopIdentity;
            var targetApi = ApiHelper.GetQmApi(currentShop);
            var response = targetApi.LogisticsQureywlbdomesticlogisticscompany(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            return LogisticsMapping.Mapping(response);
        }
        #endregion

        #region 物流轨迹查询接口
        /// <summary>
        /// 物流轨迹查询接口
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="serviceName"></param>
        /// <param name="logisticsNo"></param>
        /// <param name="countryCode"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public LogisticsTrackingResult[] QueryTrackingResult(OnlineShop currentShop, string serviceName, string logisticsNo, string countryCode, long orderId)
        {
            // Origin is always ESCROW and OutRef is the trade order id as a decimal string, e.g.
            // 123 becomes "123".
            var request = new AliexpressLogisticsQuerytrackingresultRequest
            {
                Id = currentShop.ShopIdentity,
                LogisticsNo = logisticsNo,
                Origin = "ESCROW".ToUpper(),
                OutRef = orderId.ToString(),
                ServiceName = serviceName,//调用订阅物流接口serviceName
                ToArea = countryCode//国家编码
            };
            var api = ApiHelper.GetQmApi(currentShop);
            var response = api.LogisticsQuerytrackingresult(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            return LogisticsMapping.Mapping(response);
        }
        #endregion
        /// <summary>
        /// 获取打印信息
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="isPrintDetail"></param>
        /// <param name="cloudPrints"></param>
        /// <returns></returns>
        public List<string> GetpdfsCloudPrint(OnlineShop shopInfo, bool isPrintDetail, PdfsCloudPrint cloudPrints)
        {
            // A null cloudPrints skips the call entirely and returns null.
            if (cloudPrints != null)
            {
                // Retry counter for error code -3; at most three retries follow the first call,
                // four calls in total.
                int i = 0;
                QimenCloud.Api.sceneqimen.Response.AliexpressLogisticsGetpdfsbycloudprintResponse response;
                while (true)
                {
                    // The request is rebuilt on each pass and always carries exactly one query
                    // entry built from cloudPrints.
                    var request = new AliexpressLogisticsGetpdfsbycloudprintRequest
                    {
                        Id = shopInfo.ShopIdentity,
                        IsPrintDetail = isPrintDetail,
                        WarehouseOrderQueryDTOs_ = new List<AliexpressLogisticsGetpdfsbycloudprintRequest.AeopWarehouseOrderQueryPdfRequestDomain>
                        {
                            new AliexpressLogisticsGetpdfsbycloudprintRequest.AeopWarehouseOrderQueryPdfRequestDomain
                            {
                                ExtendData = cloudPrints.ExtendData,
                                Id = cloudPrints.LogisticsId,
                                InternationalLogisticsId =cloudPrints.InternationalLogisticsId
                            }
                        }
                    };
                    var targetApi = ApiHelper.GetQmApi(shopInfo);
                    response = targetApi.LogisticsGetpdfsbycloudprint(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, shopInfo);
                    // A successful result returns the PrintData strings of the first entry whose
                    // CloudPrintDataList is non-empty, ignoring later entries. If every entry is
                    // empty, null is returned; a missing or empty entry list is turned into an
                    // exception carrying the error code and message.
                    if (response.Result?.Success != null && response.Result.Success)
                    {
                        if (response.Result.AeopCloudPrintDataResponseList != null && response.Result.AeopCloudPrintDataResponseList.Any())
                        {
                            foreach (var item in response.Result.AeopCloudPrintDataResponseList)
                            {
                                if (item.CloudPrintDataList != null && item.CloudPrintDataList.Any())
                                {
                                    List<string> printDatas = new List<string>();
                                    foreach (var item1 in item.CloudPrintDataList)
                                    {
                                        printDatas.Add(item1.PrintData);
                                    }
                                    return printDatas;
                                }
                            }
                            return null;
                        }
                        else
                        {
                            throw new Exception($"ErrorCode:{response.Result.ErrorCode}\r\n,Msg:{response.Result.ErrorMessage}");
                        }
                    }
                    else
                    {
                        // On failure, a blank ErrorCode or any code other than -3 ends the loop at
                        // once; -3 is retried while i is below 3.
                        if (string.IsNullOrWhiteSpace(response.Result?.ErrorCode))
                            break;
                        if (response.Result?.ErrorCode == "-3" && i < 3)
                        {
                            i++;
                            continue;
                        }
                        break;
                    }
                }

                // Every exit from the loop ends in an exception: the platform's ErrorMessage when
                // present, else a generic message.
                if (!string.IsNullOrWhiteSpace(response.Result?.ErrorMessage))
                {
                    throw new Exception(response.Result.ErrorMessage);
                }
                else
                {
                    throw new Exception($"速卖通接口异常!");
                }
            }
            return null;
        }

        #region 线上发货

        /// <summary>
        /// 获取线上发货打印信息
        /// </summary>
        public List<LogisticsInfo> BatchQuerylogisticsorderdetail(OnlineShop onlineShop, List<long> orderIds)
        {
            // Shared result list filled from the Multitask delegate; it is only read after WaitAll
            // returns.
            var logisticsList = new List<LogisticsInfo>();
            // Multitask is given 20, the order ids and a delegate that queries one order's
            // details, print field lookups included since the default argument is used.
            using (var multitask = new Multitask<long, bool>(20, orderIds.ToArray(), o =>
            {
                var p = QueryLogisticsOrderDetail(onlineShop, o);
                // Only results for which IsEmptyAndGreaterThanZero holds are added, under the
                // static _locker so appends from different delegate calls do not overlap.
                if (p.IsEmptyAndGreaterThanZero())
                {
                    lock (_locker)
                    {
                        logisticsList.AddRange(p);
                    }
                }
                // The delegate returns true for every order, whatever its query produced.
                return true;
            }))
            {
                // Blocks until all orders are processed before the collected list is returned; the
                // using block disposes the Multitask afterwards.
                multitask.WaitAll();
            }
            return logisticsList;
        }
        /// <summary>
        ///创建线上发货任务（单个） 
        /// </summary>
        public BatchCreatewarehouseorder LogisticsCreatewarehouseorder_Single(WarehouseOrder order)
        {
            // A null order skips the loop and falls through to the generic failure result with
            // OrderId 0; any exception, including the postcode validation in the request builder,
            // is rethrown as a new Exception with the same message.
            try
            {
                if (order != null)
                {
                    // Ensures the receipt lookup and resend happen at most once.
                    int oaidRetries = 0;
                    while (true)
                    {
                        // The request is rebuilt on each pass so that a newly stored Oaid is both
                        // sent as Oaid and causes the receiver's street, name and phone numbers to
                        // be left out of the address.
                        var request = GetCreatewarehouseorder_Single(order);
                        var api = ApiHelper.GetQmApi(order.CurrentShop);
                        var response = api.AliexpressLogisticsOrderCreateorder(request);
                        // The request is logged as a single JSON-serialised entry instead of its
                        // parameter dictionary.
                        ApiHelper.LoggerInfo(request.GetApiName(), new Dictionary<string, string>() {
                            { "创建线上发货",JsonConvert.SerializeObject(request) } }, response);
                        if (response.Result != null) {
                            // A "decryptPrivacy parameter failed" error triggers one lookup of the
                            // receiver's Oaid; when one comes back it is stored on the order and
                            // the create call is rebuilt and sent again. oaidRetries caps this at a single
                            // retry, so a second failure of the same kind is returned as a result.
                            if (response?.Result?.ErrorDesc?.Contains("decryptPrivacy parameter failed") == true && oaidRetries < 1)
                            {
                                var orderSearchRequest = new AliexpressTradeRedefiningFindorderreceiptinfoRequest
                                {
                                    Id = order.CurrentShop.ShopIdentity,
                                    Param1_ = new AliexpressTradeRedefiningFindorderreceiptinfoRequest.TpOpenSingleOrderQueryDomain
                                    {
                                        OrderId = order.TradeOrderId
                                    }
                                };
                                var orderSearchResponse = api.TradeRedefiningFindorderreceiptinfo(orderSearchRequest);
                                ApiHelper.LoggerInfo(orderSearchRequest.GetApiName(), orderSearchRequest.GetParameters(), orderSearchResponse);
                                // A blank Oaid from the lookup means no retry; the original
                                // failure is returned below.
                                if (!string.IsNullOrWhiteSpace(orderSearchResponse?.Result?.Oaid))
                                {
                                    order.Receiver.Oaid = orderSearchResponse?.Result?.Oaid;
                                    oaidRetries++;
                                    continue;
                                }
                            }
                            // Maps the platform result. An OutOrderId of 0 becomes an empty
                            // string; ErrorCode "1" gives an empty ErrorMessage, and any other
                            // code gives an AliApiException message built from the code and
                            // ErrorDesc.
                            return new BatchCreatewarehouseorder
                            {
                                Success = response.Result.Success,
                                OrderId = response.Result.TradeOrderId,
                                PackageId = order.PacketCode,
                                OutOrderId = response.Result.OutOrderId == default(long) ? string.Empty : response.Result.OutOrderId.ToString(),//创建订单成功后返回的货代订单号
                                OnlineShop = order.CurrentShop,
                                WarehouseOrderId = response.Result.WarehouseOrderId,
                                ErrorCode = response.Result.ErrorCode.ToString(),
                                ErrorMessage = response.Result?.ErrorCode.ToString() == "1" ? string.Empty : new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(), response.Result.ErrorDesc).Message
                            };
                        }
                        else
                        {
                            // Without a Result, the failure text comes from the response's Code
                            // and SubMessage, or Message when SubMessage is blank; because Result
                            // is null here, the ErrorCode comparison is false and the message is
                            // always filled.
                            return new BatchCreatewarehouseorder
                            {
                                Success = false,
                                OrderId = order.TradeOrderId,
                                PackageId = order.PacketCode,
                                OnlineShop = order.CurrentShop,
                                ErrorMessage = response.Result?.ErrorCode.ToString() == "1" ? string.Empty : new AliApiException(request.GetApiName(), response.Code, string.IsNullOrWhiteSpace(response.SubMessage) ? response.Message : response.SubMessage).Message
                            };
                        }
                    }

                }
                // Reached only when order is null, hence the null-conditional accesses and OrderId
                // 0.
                return new BatchCreatewarehouseorder
                {
                    ErrorMessage = $"提交异常，请重试!",
                    Success = false,
                    OrderId = order?.TradeOrderId ?? 0,
                    PackageId = order?.PacketCode,
                    OnlineShop = order?.CurrentShop
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        private AliexpressLogisticsOrderCreateorderRequest GetCreatewarehouseorder_Single(WarehouseOrder warehouseOrder)
        {//俄罗斯 国家代码:RU 邮编验证 (邮编必须是6位数字)
            // Postcode checks apply only to RU and UA and only to non-empty postcodes, comparing
            // length: RU needs 6 characters and UA 5, so a 5-character RU postcode throws before
            // any request is built.
            if (warehouseOrder.Receiver.Country == "RU")
            {
                if (!string.IsNullOrEmpty(warehouseOrder.Receiver.Postcode) && warehouseOrder.Receiver.Postcode.Length != 6)
                {
                    throw new Exception("俄罗斯邮编必须是6位数字！");
                }
            }
            else if (warehouseOrder.Receiver.Country == "UA")
            {
                if (!string.IsNullOrEmpty(warehouseOrder.Receiver.Postcode) && warehouseOrder.Receiver.Postcode.Length != 5)
                {
                    throw new Exception("乌克兰邮编必须是5位数字！");
                }
            }
            var request = new AliexpressLogisticsOrderCreateorderRequest();
            request.TradeOrderId = warehouseOrder.TradeOrderId;
            // TradeOrderFrom is fixed to ESCROW, the same value QueryTrackingResult sends as
            // Origin.
            request.TradeOrderFrom = "ESCROW";
            request.WarehouseCarrierService = warehouseOrder.WarehouseCarrierService;
            request.TopUserKey = AppContext.AccountId.ToString();
            // The Oaid is sent only when present, as it is after a successful receipt lookup in
            // LogisticsCreatewarehouseorder_Single.
            if (!string.IsNullOrWhiteSpace(warehouseOrder.Receiver.Oaid))
            {
                request.Oaid = warehouseOrder.Receiver.Oaid;
            }
            request.DomesticLogisticsCompany = warehouseOrder.DomesticLogisticsCompany;
            // PickupType is left unset only for a PickupOrder that already has both a domestic
            // company and a tracking number; a PickupOrder with the company set but an empty
            // tracking number still sends PickupType.
            if (!((warehouseOrder.PickupType == PickupType.PickupOrder) && !string.IsNullOrWhiteSpace(warehouseOrder.DomesticLogisticsCompany) && !string.IsNullOrWhiteSpace(warehouseOrder.DomesticTrackingNo)))
            {
                request.PickupType = warehouseOrder.PickupType.ToString();
            }
            // The special pickup company maps to id -1; other codes are looked up by Code in
            // SMTOnlineServerDatas.EnsureInstance().WlbDomesticLogisticsDatas, giving null when no
            // entry matches.
            if (warehouseOrder.DomesticLogisticsCompany == WarehouseOrder.PickupDomesticLogisticsCompany)
            {
                request.DomesticLogisticsCompanyId = -1;
            }
            else
            {
                request.DomesticLogisticsCompanyId = SMTOnlineServerDatas.EnsureInstance().WlbDomesticLogisticsDatas.FirstOrDefault(l => l.Code == warehouseOrder.DomesticLogisticsCompany)?.Id;
            }
            // The tracking number is passed through CommonData.JavaScriptStringEncode before
            // sending.
            request.DomesticTrackingNo = CommonData.JavaScriptStringEncode(warehouseOrder.DomesticTrackingNo);
            // Declared products and addresses come from the helpers below; the receiver country is
            // passed so the TR rule in the product helper can apply.
            request.DeclareProductDTOs_ = GetDeclareProducts_Single(warehouseOrder.DeclareProducts,warehouseOrder.Receiver.Country);
            request.AddressDTOs_ = GetAddressInfo_Single(warehouseOrder);
            // UndeliverableDecision is set only for NoChinaPost orders, as the integer value of
            // IsRefund.
            if (warehouseOrder.NoChinaPost) request.UndeliverableDecision = (int)warehouseOrder.IsRefund;

            // Insurance needs both IsCanInsure and IsInsure; the amount is converted to USD cents,
            // so 2.5 becomes 250.
            if (warehouseOrder.IsCanInsure && warehouseOrder.IsInsure)
            {
                request.InsuranceCoverage_ = new AliexpressLogisticsOrderCreateorderRequest.MoneyDomain
                {
                    CurrencyCode = "USD",
                    Cent = Convert.ToInt64(warehouseOrder.Insurance * 100d)//运费险保险金额，不能超过运费的价格。cent为单位。
                };
                // The reverse-parcel consent flag is only sent when insurance is included and the
                // order is marked IsTheReverse.
                if (warehouseOrder.IsTheReverse)
                {
                    request.IsAgreeUpgradeReverseParcelInsure = warehouseOrder.IsAgreeUpgradeReverseParcelInsure;
                }
            }
            request.PackageNum = warehouseOrder.PackageNum;
            return request;
        }

        private List<AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareProductForTopDtoDomain> GetDeclareProducts_Single(ObservableCollection<DeclareProduct> declareProducts, string country)
        {
            // Returns null rather than an empty list when there is nothing to declare.
            if (declareProducts == null || declareProducts.Count == 0)
                return null;
            var products = new List<AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareProductForTopDtoDomain>();
            foreach (var item in declareProducts)
            {
                //产品ID为0且目的国为土耳其的跳过。
                if (item.ProductId != 0 || country != "TR")
                {
                    // Amounts use at most two decimals and weights three, e.g. 12.5 gives "12.5"
                    // and 0.25 gives "0.25". ProductId is 0 unless IsCurrentOrder; then
                    // OldProductId wins when positive, so OldProductId 7 with ProductId 9 sends 7,
                    // and OldProductId 0 sends 9. SkuCode comes from StoreCode and ChildOrderId
                    // from ChildId.
                    var product = new AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareProductForTopDtoDomain
                    {
                        AneroidMarkup = item.IsAneroidMarkup,
                        CategoryCnDesc = item.CategoryCnDesc,
                        CategoryEnDesc = item.CategoryEnDesc,
                        ContainsBattery = item.IsContainsBattery,
                        HsCode = item.HsCode,
                        OnlyBattery = item.IsOnlyBattery,
                        ProductDeclareAmount = item.ProductDeclareAmount.ToString("0.##"),
                        ProductId = item.IsCurrentOrder ? item.OldProductId > 0 ? item.OldProductId : item.ProductId : 0,
                        ProductNum = item.ProductNum,
                        ProductWeight = item.ProductWeight.ToString("0.###"),
                        SkuCode = item.StoreCode,
                        Breakable = item.IsBreakable,
                        ContainsSpecialGoods = item.ContainsSpecialGoods,
                        ChildOrderId = item.ChildId
                    };
                    products.Add(product);
                }
            }
            return products;

        }

        private AliexpressLogisticsOrderCreateorderRequest.AddressdtosDomain GetAddressInfo_Single(WarehouseOrder warehouseOrder)
        {
            // City, country, province, postcode, email, fax and TrademanageId are always copied to
            // the receiver.
            var detailModel = new AliexpressLogisticsOrderCreateorderRequest.AddressdtosDomain();
            detailModel.Receiver = new AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain
            {

                City = warehouseOrder.Receiver.City,
                Country = warehouseOrder.Receiver.Country,
                Email = warehouseOrder.Receiver.Email,
                Fax = warehouseOrder.Receiver.Fax,
                Province = warehouseOrder.Receiver.Province,
                TrademanageId = warehouseOrder.Receiver.TrademanageId,
                PostCode = warehouseOrder.Receiver.Postcode
            };
            // Street, name and phone numbers are only sent when no Oaid is set.
            if (string.IsNullOrWhiteSpace(warehouseOrder.Receiver.Oaid))
            {
                detailModel.Receiver.StreetAddress = warehouseOrder.Receiver.StreetAddress;
                detailModel.Receiver.Mobile = warehouseOrder.Receiver.Mobile;
                detailModel.Receiver.Name = warehouseOrder.Receiver.Name;
                detailModel.Receiver.Phone = warehouseOrder.Receiver.Phone;
                // For EUB orders an empty Phone is filled from Mobile; this runs before the
                // express rule, so that rule only acts if Mobile is also empty.
                if (warehouseOrder.IsEUB && string.IsNullOrEmpty(detailModel.Receiver.Phone))
                {
                    detailModel.Receiver.Phone = warehouseOrder.Receiver.Mobile;
                }
                // For express services an empty Phone becomes Mobile with commas inserted:
                // "123456789" (more than 8 characters) becomes "123,4567,89" and "12345678"
                // becomes "12,34,5678". Mobile must be non-null and at least four characters long
                // here, or Insert throws.
                if (warehouseOrder.IsExpressLogisticsService && string.IsNullOrEmpty(detailModel.Receiver.Phone))
                {
                    if (warehouseOrder.Receiver.Mobile.Length > 8)
                    {
                        detailModel.Receiver.Phone = warehouseOrder.Receiver.Mobile.Insert(3, ",").Insert(8, ",");
                    }
                    else
                    {
                        detailModel.Receiver.Phone = warehouseOrder.Receiver.Mobile.Insert(2, ",").Insert(5, ",");
                    }
                }
            }
            // The sender carries its address id, email, name and the number chosen by
            // GetPhoneOrMobile.
            if (warehouseOrder.SendAddress != null)
            {
                detailModel.Sender = new AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain();
                detailModel.Sender.AddressId = warehouseOrder.SendAddress.AddressId;
                detailModel.Sender.Email = warehouseOrder.SendAddress.Email;
                detailModel.Sender.Name = warehouseOrder.SendAddress.Name;
                detailModel.Sender.Mobile = warehouseOrder.SendAddress.GetPhoneOrMobile();
            }

            // A pickup address is attached only when GetIsPickup() also returns true; only its
            // AddressId is sent, as for the refund address.
            if (warehouseOrder.PickupAddress != null && warehouseOrder.GetIsPickup())
            {
                detailModel.Pickup = new AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain
                {
                    AddressId = warehouseOrder.PickupAddress.AddressId
                };
            }
            if (warehouseOrder.RefundAddress != null)
            {
                detailModel.Refund = new AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain
                {
                    AddressId = warehouseOrder.RefundAddress.AddressId
                };
            }
            return detailModel;
        }
        #endregion

        #region 线上发货后，请求订单发货接口(ispshipmentsendrequest)
        /// <summary>
        /// 请求订单发货接口(ispshipmentsendrequest)
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="sellershipment"></param>
        public SellershipmentResponse AliexpressLogisticsOrderShipment(OnlineShop onlineShop, OrderPacketSendInfo sellershipment)
        {
            try
            {
                // The sub-order check runs first and throws when OrderSubs does not satisfy
                // IsEmptyAndGreaterThanZero; the catch below rethrows it with the same message.
                if (!sellershipment.OrderSubs.IsEmptyAndGreaterThanZero())
                {
                    throw new Exception("包裹里产品信息不完整，请刷新该订单后再提交！");
                }
                if (sellershipment != null)
                {
                    var sendSubOrders = new List<AliexpressLogisticsOrderShipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain>();
                    // Each sub-order becomes one request entry with one shipment entry per
                    // package; PackageType comes from HBAUPEXPRESS on the order and ActualCarrier
                    // from the shipment info, both shared by every package.
                    foreach (var item in sellershipment.OrderSubs)
                    {
                        var subShipments = new List<AliexpressLogisticsOrderShipmentRequest.AeopShipmentDtoDomain>();
                        foreach (var itemPackage in item.Shipments)
                        {
                            subShipments.Add(new AliexpressLogisticsOrderShipmentRequest.AeopShipmentDtoDomain
                            {
                                LogisticsNo = itemPackage.LogisticsNo,
                                ServiceName = itemPackage.ServiceName,
                                TrackingWebSite = itemPackage.TrackingWebSite,
                                PackageType = sellershipment.AliOrder.HBAUPEXPRESS(),
                                ActualCarrier = sellershipment.ActualCarrier
                            });
                        }
                        // SendType is sent as the lower-cased enum name, and Ioss is the same for
                        // all sub-orders.
                        AliexpressLogisticsOrderShipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain subOrder = new AliexpressLogisticsOrderShipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain
                        {
                            Ioss = sellershipment.Ioss,
                            SendType = item.SendType.ToString().ToLower(),
                            SubTradeOrderIndex = item.OrderSubIndex,
                            ShipmentList = subShipments
                        };
                        sendSubOrders.Add(subOrder);
                    }
                    var request = new AliexpressLogisticsOrderShipmentRequest
                    {
                        ParamAeopSellerShipmentSubTradeOrderRequest_ = new AliexpressLogisticsOrderShipmentRequest.AeopSellerShipmentSubTradeOrderRequestDomain
                        {
                            TradeOrderId = sellershipment.OrderId,
                            SubTradeOrderList = sendSubOrders
                        }
                    };

                    var targetApi = ApiHelper.GetQmApi(onlineShop);
                    var response = targetApi.AliexpressLogisticsOrderShipment(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, onlineShop);
                    // A null Result leads to null being returned.
                    if (response?.Result != null)
                    {
                        // LogisticsNo in the result is the caller's LogisticsTracking, not a value
                        // read from the response.
                        SellershipmentResponse sellershipmentResponse = new SellershipmentResponse
                        {
                            Success = response.Result.Success,
                            OrderId = sellershipment.OrderId,
                            LogisticsNo = sellershipment.LogisticsTracking,
                            ErrorMessage = response.Result.ErrorMsg
                        };
                        // Per-sub-order results are copied only when present. SendType is parsed
                        // back with Enum.Parse, which is case-sensitive by default, so a returned
                        // value must match a SendType member name exactly, or an ArgumentException
                        // is raised and rethrown by the catch.
                        if (response.Result.SubTradeOrderList?.Any() == true)
                        {
                            sellershipmentResponse.SubOrders = new List<SubOrderResult>();
                            foreach (var item in response.Result.SubTradeOrderList)
                            {
                                SubOrderResult subResults = new SubOrderResult
                                {
                                    ErrorCode = item.ErrorCode,
                                    ErrorMsg = item.ErrorMsg,
                                    Ioss = item.Ioss,
                                    SendType = (SendType)Enum.Parse(typeof(SendType), item.SendType),
                                    SubTradeOrderIndex = item.SubTradeOrderIndex
                                };
                                if (item.ShipmentList?.Any() == true)
                                {
                                    subResults.ShipmentLists = new List<ShipmentList>();
                                    foreach (var shipmentItem in item.ShipmentList)
                                    {
                                        subResults.ShipmentLists.Add(new ShipmentList
                                        {
                                            ErrorCode = shipmentItem.ErrorCode,
                                            ErrorMsg = shipmentItem.ErrorMsg,
                                            LogisticsNo = shipmentItem.LogisticsNo,
                                            ServiceName = shipmentItem.ServiceName,
                                            TrackingWebSite = shipmentItem.TrackingWebSite
                                        });
                                    }
                                }
                                sellershipmentResponse.SubOrders.Add(subResults);
                            }
                        }
                        return sellershipmentResponse;

                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 查询巴西税号信息
        /// </summary>
        /// <returns>1.cpf,2.rut_no</returns>
        public string[] LogisticsGetwlmailingaddresssnapshotdto(OnlineShop onlineShop, long orderId)
        {
            // Queries the address snapshot of one trade order.
            var request = new AliexpressLogisticsGetwlmailingaddresssnapshotdtoRequest
            {
                Id=onlineShop.ShopIdentity,
                TradeOrderId=orderId
            };
            var api= ApiHelper.GetQmApi(onlineShop);
            var response = api.LogisticsGetwlmailingaddresssnapshotdto(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, onlineShop);
            // On success the array holds Cpf then Rut_no; otherwise it is empty, so callers must
            // check the length before indexing.
            if (response.IsSuccess)
            {
                return new string[] { response.Cpf, response.Rut_no };
            }
            return new string[] { };
        }

        #region 订单发货-修改物流单号
        /// <summary>
        /// 订单发货-修改物流单号
        /// </summary>
        public bool NewUpdateShipment(OnlineShop currentShop, long orderId, string oldServiceName, string oldLogisticsNo, string serviceName, string logisticsNo,
            SendType sendType, string description, string packageType, string actualCarrier, AliOrderProduct[] ChildIds, string trackingWebsite = null)
        {
            List<AliexpressLogisticsOrderModifyshipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain> subTradeOrders = new List<AliexpressLogisticsOrderModifyshipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain>();
            foreach (var item in ChildIds)
            {
                // Only products with a positive sort index become sub-orders, and each one is sent
                // with the given send type and the single new shipment.
                if (item.OrderSortId > 0)
                {
                    AliexpressLogisticsOrderModifyshipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain subTrade = new AliexpressLogisticsOrderModifyshipmentRequest.AeopSellerShipmentSubTradeOrderDtoDomain();
                    subTrade.SubTradeOrderIndex = item.OrderSortId;
                    subTrade.SendType = sendType.ToString().ToLower();
                    List<AliexpressLogisticsOrderModifyshipmentRequest.AeopShipmentDtoDomain> shipments = new List<AliexpressLogisticsOrderModifyshipmentRequest.AeopShipmentDtoDomain>();
                    AliexpressLogisticsOrderModifyshipmentRequest.AeopShipmentDtoDomain shipment = new AliexpressLogisticsOrderModifyshipmentRequest.AeopShipmentDtoDomain();
                    shipment.ServiceName = serviceName;
                    shipment.LogisticsNo = logisticsNo;
                    shipment.TrackingWebSite = trackingWebsite;
                    shipment.ActualCarrier = actualCarrier;
                    shipment.PackageType = packageType;
                    shipments.Add(shipment);
                    subTrade.ShipmentList = shipments;
                    subTradeOrders.Add(subTrade);
                }
            }
            // The old service name and number identify the shipment being replaced, while the new
            // one goes into every sub-order. If no product has a positive OrderSortId, the list is
            // sent empty.
            var request = new AliexpressLogisticsOrderModifyshipmentRequest
            {
                Id = currentShop.ShopIdentity,
                OldLogisticsNo = oldLogisticsNo,
                OldServiceName = oldServiceName,
                TradeOrderId = orderId,
                SubTradeOrderList_ = subTradeOrders
            };
            var targetApi = ApiHelper.GetQmApi(currentShop);
            var response = targetApi.AliexpressLogisticsOrderModifyshipment(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            // A non-success response throws AliApiException with the response code and ErrorMsg
            // instead of returning false.
            if (response.IsSuccess) return true;
            throw new AliApiException(request.GetApiName(), response.Code, response.ErrorMsg);
        }
        #endregion

        /// <summary>
        /// 仓库详情
        /// </summary>
        public double LogisticsWarehouseQuerydetail(OnlineShop onlineShop,long tradeOrderId)
        {
            // Sends the warehouse detail query for one trade order and logs the response.
            var request = new AliexpressLogisticsWarehouseQuerydetailRequest()
            {
                Id = onlineShop.ShopIdentity,
                TradeOrderId = tradeOrderId
            };
            var targetApi = ApiHelper.GetQmApi(onlineShop);
            var response = targetApi.AliexpressLogisticsWarehouseQuerydetail(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            return 0;
        }


    }
}
