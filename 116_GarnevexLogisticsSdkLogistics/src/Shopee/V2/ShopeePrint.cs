/*
 * Fetches Shopee shipping labels as a byte buffer for one or more orders. Print first tries a
 * plain download: it asks Shopee for the orders' document parameters, then downloads the suggested
 * document type. Only when Shopee answers with the code saying the document must be created first
 * does it take the longer path. That path looks up each order's tracking number, asks for
 * parameters again, creates the documents, polls their status with growing waits and then
 * downloads. Every step logs its request and reply, and LogOvertime records any step that takes
 * six seconds or more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response.Logistics;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2
{
    class ShopeePrint
    {
        /// <summary>
        /// 面单打印入口
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public static IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // A null or empty batch throws. Only the first PrintData entry is used, for both the
            // shop identity and the order numbers, and any later entries are ignored.
            if (requestPrintData?.PrintDatas == null || requestPrintData.PrintDatas.Count < 1)
            {
                throw new RequestParamException("Shopee_SubData_NULL", "请求数据不能为空!");
            }

            var logisticsApi = new LogisticsApi(requestPrintData.Token, requestPrintData.PrintDatas[0].ShopIdentity);

            //获取要打印的订单编号
            var orderSns = requestPrintData.PrintDatas[0].PrintNos.Distinct().ToArray();
            return Print(logisticsApi, orderSns);
        }

        /// <summary>
        /// 面单打印入口
        /// </summary>
        /// <param name="logisticsApi"></param>
        /// <param name="orderSns"></param>
        /// <returns></returns>
        public static IResponsePrintResult Print(LogisticsApi logisticsApi, string[] orderSns)
        {
            var ret = Download(logisticsApi, orderSns);

            // Any other failure is returned as it is; the create path is taken only for this exact
            // error code.
            if (!ret.IsSuccess && ret.ErrorCode == "logistics.shipping_document_should_print_first")
            {
                ret = CreateAndDownload(logisticsApi, orderSns);
            }

            return ret;
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="logisticsApi"></param>
        /// <param name="orderSns"></param>
        /// <returns></returns>
        public static IResponsePrintResult Download(LogisticsApi logisticsApi, string[] orderSns)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            // Orders are sent without a package number here. The create path passes the number it
            // read back instead, which GetTrackingNumbers always leaves null.
            var airwayBillSingleParamRequest = new GetShippingDocumentParameterRequest
            {
                order_list = orderSns.Select(p => new ShippingOrderInfo { order_sn = p }).ToArray()
            };

            var airwayBillSingleParam = logisticsApi.GetShippingDocumentParameter(airwayBillSingleParamRequest);
            CompanyInfoHelper.LogAsyncObjData(airwayBillSingleParamRequest, "ShopeePrint.GetShippingDocumentParameter", airwayBillSingleParam);
            LogOvertime(sw, airwayBillSingleParamRequest, "ShopeePrint.GetShippingDocumentParameter", airwayBillSingleParam);

            if (!airwayBillSingleParam.Status || !airwayBillSingleParam.Data.IsSuccess)
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorCode = airwayBillSingleParam.ErrorCode ?? airwayBillSingleParam.Data.error,
                    ErrorMessages = airwayBillSingleParam.ErrorMessage ?? airwayBillSingleParam.Data.message
                };
            }

            // The download is driven by the parameter reply's result_list, so only orders Shopee
            // returned there are downloaded.
            return Download(logisticsApi, airwayBillSingleParam.Data.response);
        }

        /// <summary>
        /// 创建面单与打印
        /// </summary>
        /// <param name="logisticsApi"></param>
        /// <param name="orderSns"></param>
        /// <returns></returns>
        private static IResponsePrintResult CreateAndDownload(LogisticsApi logisticsApi, string[] orderSns)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            //获取订单物流tracking_number
            var trackingNumberInfos = GetTrackingNumbers(logisticsApi, orderSns);

            //获取要求创建面单的参数
            var airwayBillSingleParam = logisticsApi.GetShippingDocumentParameter(new GetShippingDocumentParameterRequest
            {
                order_list = trackingNumberInfos.Select(p => new ShippingOrderInfo { order_sn = p.OrderSn, package_number = p.PackageNumber }).ToArray()
            });
            CompanyInfoHelper.LogAsyncObjData(trackingNumberInfos, "ShopeePrint.GetShippingDocumentParameter", airwayBillSingleParam);
            LogOvertime(sw, trackingNumberInfos, "ShopeePrint.GetShippingDocumentParameter", airwayBillSingleParam);

            if (!airwayBillSingleParam.Status || !airwayBillSingleParam.Data.IsSuccess)
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorCode = airwayBillSingleParam.ErrorCode ?? airwayBillSingleParam.Data.error,
                    ErrorMessages = airwayBillSingleParam.ErrorMessage ?? airwayBillSingleParam.Data.message
                };
            }

            //生成物流面单
            var list = (from p in airwayBillSingleParam.Data.response.result_list
                        join info in trackingNumberInfos
                          on p.order_sn + p.package_number equals info.OrderSn + info.PackageNumber
                        select new ShippingOrderList
                        {
                            order_sn = p.order_sn,
                            package_number = p.package_number,
                            shipping_document_type = p.suggest_shipping_document_type,
                            tracking_number = info.TrackingNumber
                        }).ToList();
            // The create reply is only logged; whether the documents were made is judged by the
            // status polling below.
            var createShippingDocument = logisticsApi.CreateShippingDocument(new CreateShippingDocumentRequest { order_list = list });
            CompanyInfoHelper.LogAsyncObjData(list, "ShopeePrint.CreateShippingDocument", createShippingDocument);
            LogOvertime(sw, list, "ShopeePrint.CreateShippingDocument", createShippingDocument);

            // The polling request uses every parameter item, including any the join dropped, each
            // with its suggested document type.
            var listRequest = airwayBillSingleParam.Data.response.result_list.Select(p => new GetShippingDocumentResultRequest.Order
            {
                order_sn = p.order_sn,
                package_number = p.package_number,
                shipping_document_type = p.suggest_shipping_document_type
            }).ToList();
            var getShippingDocumentResult = logisticsApi.GetShippingDocumentResult(new GetShippingDocumentResultRequest { order_list = listRequest });
            CompanyInfoHelper.LogAsyncObjData(listRequest, "ShopeePrint.GetShippingDocumentResult", getShippingDocumentResult);
            LogOvertime(sw, listRequest, "ShopeePrint.GetShippingDocumentResult", getShippingDocumentResult);

            //重试获取面单结果
            for (int i = 1; i <= 3; i++)
            {
                if (!getShippingDocumentResult.Status || !getShippingDocumentResult.Data.IsSuccess)
                {
                    break;
                }

                if (getShippingDocumentResult.Data.response.result_list.All(p => p.status == "READY"))
                {
                    break;
                }

                var failed = getShippingDocumentResult.Data.response.result_list.FirstOrDefault(p => !string.IsNullOrWhiteSpace(p.fail_error));
                if (failed != null)
                {
                    getShippingDocumentResult = new ResponseResult<GetShippingDocumentResultResponse> { ErrorCode = failed.fail_error, ErrorMessage = failed.fail_message };
                    break;
                }

                System.Threading.Thread.Sleep((1000 * i));
                getShippingDocumentResult = logisticsApi.GetShippingDocumentResult(new GetShippingDocumentResultRequest { order_list = listRequest });
            }
            // Logged without the request. The timing covers all waits and re-reads since the last
            // restart.
            LogOvertime(sw, "ShopeePrint.GetShippingDocumentResult.Loop", getShippingDocumentResult);

            if (!getShippingDocumentResult.Status || !getShippingDocumentResult.Data.IsSuccess)
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorCode = getShippingDocumentResult.ErrorCode ?? getShippingDocumentResult.Data.error,
                    ErrorMessages = getShippingDocumentResult.ErrorMessage ?? getShippingDocumentResult.Data.message
                };
            }

            // The final download reuses the parameter reply, not the polling result.
            return Download(logisticsApi, airwayBillSingleParam.Data.response);
        }

        /// <summary>
        /// Downloads every order in parameterInfo.result_list in one call, uses the first item's
        /// suggested type for the whole batch, and decodes the Base64 reply into ByteBuffer.
        /// </summary>
        private static IResponsePrintResult Download(LogisticsApi logisticsApi, GetShippingDocumentParameterInfo parameterInfo)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var airwayBillSingleDownloadRequest = new DownloadShippingDocumentRequest
            {
                shipping_document_type = parameterInfo.result_list.FirstOrDefault().suggest_shipping_document_type,
                order_list = parameterInfo.result_list.Select(p => new ShippingOrderInfo
                {
                    order_sn = p.order_sn,
                    package_number = p.package_number
                }).ToList()
            };
            var airwayBillSingleResponse = logisticsApi.DownloadShippingDocument(airwayBillSingleDownloadRequest);
            CompanyInfoHelper.LogAsyncObjData(airwayBillSingleDownloadRequest, "ShopeePrint.DownloadShippingDocument", airwayBillSingleResponse);
            LogOvertime(sw, airwayBillSingleDownloadRequest, "ShopeePrint.DownloadShippingDocument", airwayBillSingleResponse);

            if (!airwayBillSingleResponse.Status || !airwayBillSingleResponse.Data.IsSuccess)
            {
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorCode = airwayBillSingleResponse.ErrorCode ?? airwayBillSingleResponse.Data.error,
                    ErrorMessages = airwayBillSingleResponse.ErrorMessage ?? airwayBillSingleResponse.Data.message
                };
            }

            return new ResponsePrintResult
            {
                IsSuccess = true,
                ByteBuffer = Convert.FromBase64String(airwayBillSingleResponse.Data.response.BuuferBase64)
            };
        }

        private static TrackingNumberInfo[] GetTrackingNumbers(LogisticsApi logisticsApi, string[] orderSns)
        {
            var list = new List<TrackingNumberInfo>(orderSns.Length);
            foreach (var orderSn in orderSns)
            {
                // packageNumber stays null, so each order is looked up and recorded without a
                // package number. The lookups run one after another.
                string packageNumber = null;

                var result = logisticsApi.GetTrackingNumber(new GetTrackingNumberRequest { order_sn = orderSn, package_number = packageNumber });
                CompanyInfoHelper.LogAsyncObjData(orderSn, "ShopeePrint.GetTrackingNumber", result);

                if (!result.Status || !result.Data.IsSuccess)
                {
                    // Only the transport message is included; Shopee's own error text in Data is
                    // not.
                    throw new Exception("获取运单号失败 " + result.ErrorMessage);
                }

                list.Add(new TrackingNumberInfo
                {
                    OrderSn = orderSn,
                    PackageNumber = packageNumber,
                    TrackingNumber = result.Data.response.tracking_number
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Logs the elapsed milliseconds with the given objects when a step took 6000 ms or more,
        /// then restarts the stopwatch, so each call measures only the step since the previous
        /// call. For example, a download that took about 7 seconds logs a value such as "7012", and
        /// the next step starts again from zero.
        /// </summary>
        private static void LogOvertime(System.Diagnostics.Stopwatch sw, params object[] objs)
        {
            if (sw.ElapsedMilliseconds >= 6000)
            {
                CompanyInfoHelper.LogAsyncObjData("ShopeePrint.LogOvertime", sw.ElapsedMilliseconds.ToString(), objs);
            }

            sw.Restart();
        }
    }

    /// <summary>
    /// Pairs an order and package number with the tracking number Shopee gave for it.
    /// CreateAndDownload joins on the first two and sends the third when creating documents.
    /// </summary>
    class TrackingNumberInfo
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderSn { get; set; }
        /// <summary>
        /// 包裹号
        /// </summary>
        public string PackageNumber { get; set; }
        /// <summary>
        /// 运单号
        /// </summary>
        public string TrackingNumber { get; set; }
    }
}
