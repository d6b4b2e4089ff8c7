/*
 * Packs a Lazada order and fetches its shipping document, turning each platform reply into the
 * SDK's result types. SubMit converts the order's product ids into distinct long item ids and
 * rewrites some legacy channel codes. It then calls OrderFulfillPack and, on success, stores those
 * ids as a JSON array in PrintNo. Print later reads such PrintNo strings back through
 * ToOrderItemIds in print mode to request the document, so both methods depend on that JSON
 * format.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Lazada.Request;
using Garnevex.Logistics.Sdk.Logistics.Lazada.Response;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Lazada
{
    class LazadaPackage : LogisticsProviderBase
    {
        /// <summary>
        /// 物流公司信息
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logisticsAuthInfo"></param>
        public LazadaPackage(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Looked up once per instance; its Code labels every ResponseSubResult that SubMit
            // returns.
            this._companyInfo = Garnevex.Logistics.Sdk.CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 申请物流订单（Lazada订单出库，对应打包功能）
        /// </summary>
        /// <param name="requestSubLogisticsData">请求报文的内容</param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request or a missing OrderInfo is rejected before any id conversion or API
            // call.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Each ProductId is used as a Lazada order item id; conversion throws if nothing is
            // left after blanks are dropped or if any id is not a long, so bad input stops here.
            var orderItemIds = ToOrderItemIds(requestSubLogisticsData.OrderInfo.OrderDetails.Select(p => p.ProductId), false);
            LazadaApi api = new LazadaApi(requestSubLogisticsData.OrderInfo.Token);
            ShipmentType deliveryType = ShipmentType.dropship;
            //历史数据处理
            HandlHistoryData(requestSubLogisticsData);
            // HandlHistoryData has already rewritten ChannelCode, so both ShipmentProviderCode and
            // the channel code in every result below use the mapped value.
            var res = api.OrderFulfillPack(new OrderFulfillPackReqApiModel
            {
                PackReq = new OrderFulfillPack
                {
                    DeliveryType = deliveryType,
                    ShipmentProviderCode = requestSubLogisticsData.ChannelCode,
                    ShippingAllocateType = ShippingAllocateType.NTFS,
                    PackOrderList = new PackOrderList[] {
                                new PackOrderList{
                                     // Convert.ToInt64 throws if OnlineOrderNo is not numeric; one
                                     // pack entry carries all the distinct item ids.
                                     OrderId=Convert.ToInt64(requestSubLogisticsData.OrderInfo.OnlineOrderNo),
                                     OrderItemList=orderItemIds
                                }
                        }
                },
                ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity
            });
            // Any failure at this level (null reply, false Status, no Data or Result) falls
            // through to the generic error at the end, which carries res?.ErrorMessage.
            if (res != null && res.Status && res.Data != null && res.Data.Result != null)
            {
                var resModel = res.Data;
                if (resModel.IsSuccess && resModel.Result.Data != null)
                {
                    // Null anywhere in this chain makes the comparison false, so a reply with no
                    // items for the first pack entry ends in the failure result below.
                    var isSysErrors = resModel.Result.Data.PackOrderList?.FirstOrDefault()?.OrderItemList?.Count() > 0;
                    if (isSysErrors)
                    {
                        // Success is the business-level flag inside Result, checked separately
                        // from the outer IsSuccess.
                        if (!resModel.Result.Success)
                        {
                            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = "调用平台SDK出错：" + resModel.Result?.ErrorMsg
                            };
                        }
                        else if (resModel.Result.Data.PackOrderList.Any(x => x.OrderItemList != null && x.OrderItemList.Any(c => c.ItemErrCode != "0")))
                        {
                            // Fails if any item in any pack entry has an ItemErrCode other than
                            // "0"; the message comes from the first failing item of the first
                            // entry.
                            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = "调用平台SDK出错：" + resModel.Result.Data.PackOrderList.FirstOrDefault().OrderItemList.Where(x => x.ItemErrCode != "0").FirstOrDefault()?.Msg
                            };
                        }
                        else
                        {
                            // Every item passed, so the tracking number and provider come from the
                            // first item of the first entry.
                            var packOrder = resModel.Result.Data.PackOrderList?.FirstOrDefault()?.OrderItemList?.FirstOrDefault();
                            // MoreReferenceNo joins all package ids, e.g. "P1" and "P2" give
                            // "P1,P2"; PrintNo holds the ids as JSON such as [111,222], the form
                            // Print parses back.
                            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = packOrder.TrackingNumber,
                                MoreReferenceNo = string.Join(",", resModel.Result.Data.PackOrderList?.FirstOrDefault()?.OrderItemList?.Select(x => x.PackageId)),
                                ChannleCode = packOrder.ShipmentProvider,
                                OnlineOrderNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                                PrintNo = JsonConvert.SerializeObject(orderItemIds)
                            };
                        }
                    }
                    // Reached when the reply counts as successful but returned no items for the
                    // first pack entry.
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = resModel.Code,
                        ErrorMessages = resModel.Message
                    };
                }
                // Reached when IsSuccess is false or Result.Data is null.
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = resModel.Code,
                    ErrorMessages = resModel.Message
                };
            }
            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = "调用平台SDK出错：" + res?.ErrorMessage
            };

        }
        /// <summary>
        /// 历史数据处理
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        private static void HandlHistoryData(IRequestSubData requestSubLogisticsData)
        {
            //菜鸟普货
            if (requestSubLogisticsData.ChannelCode == "LGS-FM40")
            {
                // Each legacy LGS-FM code maps to a store code. No mapped value matches a later
                // check, so at most one rewrite happens. This changes the caller's request object.
                requestSubLogisticsData.ChannelCode = "Tran_Store_13497362";
            }
            //菜鸟平邮
            if (requestSubLogisticsData.ChannelCode == "LGS-FM41")
            {
                requestSubLogisticsData.ChannelCode = "Tran_Store_13497367";
            }
            //菜鸟挂号
            if (requestSubLogisticsData.ChannelCode == "LGS-FM42")
            {
                requestSubLogisticsData.ChannelCode = "Tran_Store_13496483";
            }
            //菜鸟小包
            if (requestSubLogisticsData.ChannelCode == "LGS-FM43")
            {
                requestSubLogisticsData.ChannelCode = "TRAN_STORE_30250644";
            }
            //菜鸟专线小包
            if (requestSubLogisticsData.ChannelCode == "LGS-FM48")
            {
                requestSubLogisticsData.ChannelCode = "TRAN_STORE_30390550";
            }
            //E邮宝
            if (requestSubLogisticsData.ChannelCode == "LGS-FM45")
            {
                requestSubLogisticsData.ChannelCode = "TRAN_STORE_30478703";
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="requestPrintData">请求的参数</param>
        /// <returns>IResponsePrintResult</returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // An empty PrintDatas list or an empty ConfigInfos collection is rejected.
            if (requestPrintData.PrintDatas?.Count < 1 || !requestPrintData.ConfigInfos.Any())
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            var docTypeStr = CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "DocType");

            // If parsing fails, docType keeps the enum's default value; "lable10_10" is handled
            // separately below and becomes shippingLabel.
            Enum.TryParse(docTypeStr, out DocType docType);
            // Only the first print entry is used; its PrintNos are expected to be JSON arrays like
            // those SubMit writes.
            PrintModel requestSubLogisticsPrintData = requestPrintData.PrintDatas.FirstOrDefault();
            LazadaApi api = new LazadaApi(requestPrintData.Token);
            var resultApi = api.OrderDocument(new OrderDocumentRequestApiModel
            {
                DocType = (docTypeStr == "lable10_10") ? DocType.shippingLabel : docType,
                OrderItemIds = ToOrderItemIds(requestSubLogisticsPrintData.PrintNos, true),
                ShopAccount = requestSubLogisticsPrintData.ShopIdentity
            });
            if (resultApi != null && resultApi.Status && resultApi.Data != null)
            {
                var resModel = resultApi.Data;
                // Document.File is Base64 text and is decoded into the returned byte buffer.
                if (resModel.IsSuccess && resModel.Data.Document != null)
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        ByteBuffer = Convert.FromBase64String(resModel.Data.Document.File)
                    };
                }
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorCode = resModel.Code,
                    ErrorMessages = resModel.Message
                };
            }
            return new ResponsePrintResult
            {
                IsSuccess = false,
                ErrorMessages = "调用平台SDK出错：" + resultApi?.ErrorMessage
            };
        }

        /// <summary>
        /// In submit mode, rejects a null or empty list, drops blank strings, parses each string
        /// and keeps the first occurrence of each id in order: ["12"," ","12","7"] gives [12,7]. In
        /// print mode, each string is a JSON long array and all are joined without removing
        /// duplicates: ["[1,2]","[3]"] gives [1,2,3].
        /// </summary>
        private static long[] ToOrderItemIds(IEnumerable<string> ids, bool isPrint)
        {
            long[] orderItemIds;
            try
            {
                if (!isPrint)
                {
                    if (ids == null || !ids.Any())
                    {
                        throw new Exception("Id数组不能为空");
                    }
                    // Where is deferred, so the Any below and the loop each enumerate the filtered
                    // sequence again.
                    ids = ids.Where(p => !string.IsNullOrWhiteSpace(p));

                    if (ids == null || !ids.Any())
                    {
                        throw new Exception("Id数组过滤后不能为空");
                    }
                    List<long> vs = new List<long>();

                    foreach (var item in ids)
                    {
                        if (!long.TryParse(item, out var d))
                        {
                            throw new Exception("Id数组存在不可转换的值");
                        }
                        // List.Contains is a linear scan, so removing duplicates is quadratic in
                        // the number of ids, which is fine for one order's items.
                        if (!vs.Contains(d))
                        {
                            vs.Add(d);
                        }
                    }
                    orderItemIds = vs.ToArray();
                }
                else
                {
                    List<long> vs = new List<long>();
                    foreach (var item in ids)
                    {
                        vs.AddRange(JsonConvert.DeserializeObject<long[]>(item));
                    }
                    orderItemIds = vs.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Logs the ids and the full exception, then rethrows with the original stack trace
                // so the caller sees the parse or validation error.
                CompanyInfoHelper.LogAsyncObjData(ids, "", new { title = "LazadaPackage.Error", msg = ex.ToString() });
                throw;
            }
            return orderItemIds;
        }
    }
}
