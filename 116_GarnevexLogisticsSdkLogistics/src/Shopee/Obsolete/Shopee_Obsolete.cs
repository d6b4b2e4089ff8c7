/*
 * Books a Shopee shipment for an order and fetches its airway-bill label through ShopApi; the
 * class is marked [Obsolete] with a message that points to the Shopee class in the V2 folder.
 * SubMit and RefreshLogisticsNo follow the same two-call path. First, GetLogisticInfo reports
 * whether the order needs dropoff or pickup details. Next, the matching block on a
 * LogisticsInitRequest is filled with zero and empty values. Finally, LogisticsInit returns the
 * tracking number. Apart from a missing OrderInfo, which throws, both methods report failures as
 * result objects that carry the company code and channel code. Print requests airway bills,
 * retries a few times on a connection failure, and returns the first label URL.
 */
using System;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Shopee.Request;
using Garnevex.Logistics.Sdk.Logistics.Shopee.Response;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Obsolete
{
    [Obsolete("已弃，请转到V2文件夹下的Shopee")]
    internal class Shopee_Obsolete : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor from the auth info's LogisticsCompany; its Code is
        /// stamped on every submit and refresh result, but Print results do not use it.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        public Shopee_Obsolete(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// Books logistics for one order. A null request or null OrderInfo throws
        /// RequestParamException, while lookup and init failures return IsSuccess = false with a
        /// message.
        /// </summary>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("Shopee_SubData_NULL", "请求数据不能为空!");
            }
            LogisticsInitRequest req = new ();
            // The order's own Token authorizes both platform calls. req gets the order number and
            // shop account here and gets its shipping block only after the lookup decides which
            // one applies.
            var api = new ShopApi(requestSubLogisticsData.OrderInfo.Token);
            req.ordersn = requestSubLogisticsData.OrderInfo.OnlineOrderNo;
            req.ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity;
            var getResponse = api.GetLogisticInfo(new GetRequet()
            {
                ordersn = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity

            });
            // The request and the lookup response are logged before Status is checked, so failed
            // lookups are recorded too.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, $"Shopee.GetLogisticInfo", getResponse);
            if (getResponse.Status)
            {
                // Dropoff wins when both are present, and pickup is used only when dropoff is
                // null. A null info_needed fails the call before LogisticsInit is tried.
                if (getResponse?.Data?.info_needed != null)
                {
                    if (getResponse?.Data.info_needed.dropoff != null)
                    {
                        // Only zero and empty values are sent; no real branch, sender or tracking
                        // number is looked up here.
                        req.DropoffModle = new Dropoff
                        {
                            branch_id = 0,
                            sender_real_name = string.Empty,
                            tracking_no = ""
                        };
                    }
                    else if (getResponse?.Data.info_needed.pickup != null)
                    {
                        req.PickupModle = new Pickup
                        {
                            address_id = 0,
                            pickup_time_id = String.Empty,
                            tracking_no = ""
                        };
                    }
                    else
                    {

                        // Reached when info_needed exists but lists neither dropoff nor pickup,
                        // for example an order that offers only non_integrated.
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"NonIntegrated类型错误！", };
                    }
                }
                else
                {
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"获取Shoppee平台订单类型时发生错误！", };
                }

            }
            else
            {
                return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) {IsSuccess = false, ErrorMessages = "获取Shoppee平台订单类型时发生错误！",};
            }
            // Reached only after the lookup has set exactly one of DropoffModle or PickupModle.
            var res = api.LogisticsInit(req);
            CompanyInfoHelper.LogAsyncObjData(req, "Shopee.LogisticsInit", res);
            // Success needs all three of these: the transport Status, a non-null Data, and then
            // the platform's own IsSuccess flag.
            if (res.Status)
            {
                if (res?.Data != null)
                {
                    if (res.Data.IsSuccess)
                    {
                        // PrintNo and RefreshNo are both set to the online order number, which is
                        // the same value RefreshLogisticsNo falls back to when RefreshNo is blank.
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = res.Data?.tracking_number,
                            PrintNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                            RefreshNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                        };

                    }
                    else
                    {
                        // The platform's msg goes into ErrorCode and its error text goes into
                        // ErrorMessages.
                        return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorCode = res.Data.msg, ErrorMessages = res.Data.error };
                    }
                }



            }
            // Catch-all for a false Status or a null Data on the init call; no platform error text
            // is carried over.
            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"LogisticsInit错误" };

        }

        /// <summary>
        /// Runs the same lookup-then-init flow as SubMit but returns an IResponseRefreshResult.
        /// </summary>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestSubLogisticsData)
        {
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("Shopee_SubData_NULL", "请求数据不能为空!");
            }
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, "", "");
            // A non-blank RefreshNo names the order to init; a null, empty or whitespace-only
            // RefreshNo falls back to OnlineOrderNo.
            var Ordersn = requestSubLogisticsData.RefreshNo;
            if (string.IsNullOrWhiteSpace(Ordersn))
            {
                Ordersn = requestSubLogisticsData.OrderInfo?.OnlineOrderNo;
            }
            LogisticsInitRequest req = new ()
            {
                ordersn = Ordersn,
                ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity
            };
            var api = new ShopApi(requestSubLogisticsData.OrderInfo.Token);
            // The lookup keys on OnlineOrderNo even when req.ordersn came from RefreshNo, so the
            // two calls can name different orders.
            var getResponse = api.GetLogisticInfo(new GetRequet()
            {
                ordersn = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity

            });

            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, $"RefreshLogisticsNo.GetLogisticInfo", getResponse);
            if (getResponse.Status)
            {
                if (getResponse?.Data?.info_needed != null)
                {
                    if (getResponse?.Data.info_needed.dropoff != null)
                    {
                        req.DropoffModle = new Dropoff
                        {
                            branch_id = 0,
                            sender_real_name = string.Empty,
                            tracking_no = ""
                        };
                    }
                    else if (getResponse?.Data.info_needed.pickup != null)
                    {
                        req.PickupModle = new Pickup
                        {
                            address_id = 0,
                            pickup_time_id = String.Empty,
                            tracking_no = ""
                        };
                    }
                    else
                    {

                        return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"NonIntegrated类型错误！", };
                    }
                }
                else
                {
                    return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"获取Shoppee平台订单类型时发生错误！", };
                }

            }
            else
            {
                return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) {IsSuccess = false, ErrorMessages = "获取Shoppee平台订单类型时发生错误！",};
            }
            var res = api.LogisticsInit(req);
            CompanyInfoHelper.LogAsyncObjData(req, "RefreshLogisticsNo..LogisticsInit", res);
            if (res.Status)
            {
                if (res?.Data != null)
                {
                    if (res.Data.IsSuccess)
                    {
                        // As in SubMit, PrintNo and RefreshNo are the online order number, not the
                        // Ordersn chosen above.
                        return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = res.Data?.tracking_number,
                            PrintNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                            RefreshNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                        };

                    }
                    else
                    {
                        return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorCode = res.Data.msg, ErrorMessages = res.Data.error };
                    }
                }



            }
            // Same generic failure as in SubMit when Status is false or Data is null.
            return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = $"LogisticsInit错误" };
        }

        /// <summary>
        /// Fetches labels only for the order numbers in PrintDatas[0]; any further entries are
        /// ignored. An empty PrintDatas, or any other thrown error, lands in the catch and comes
        /// back as a failure.
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Counts GetAirwayBill attempts for the retry loop below.
            var trayTimes = 0;
            ResponseResult<GetAirwayBillResponse> res = new ResponseResult<GetAirwayBillResponse>();
            IResponsePrintResult result = new ResponsePrintResult();
            try
            {
                var api = new ShopApi(requestPrintData.Token);
                // Retries only while ErrorMessage equals the connection-failure text; any other
                // outcome, success or a different error, ends the loop after that call.
                do
                {
                    trayTimes++;
                    res = api.GetAirwayBill(new GetAirwayBillRequest
                    {
                        orderNoList = requestPrintData.PrintDatas[0].PrintNos,
                        isBatch = true,
                        ShopAccount = requestPrintData.PrintDatas[0].ShopIdentity
                    });
                    // The check comes after the call, so trayTimes runs from 1 to 4 and at most
                    // four requests are made: after the fourth failure trayTimes is 4, and 4 > 3
                    // breaks the loop.
                    if (trayTimes > 3) break;
                } while (res?.ErrorMessage is "无法连接到远程服务器");

                // A missing batch_result fails with the transport ErrorMessage, or a fixed
                // fallback text if that is null, whatever Status says.
                if (res?.Data?.batch_result is not null)
                {
                    if (res.Status)

                    {
                        // Only the first airway-bill URL is returned, even though the request sets
                        // isBatch and the response may hold several.
                        if (res.Data.batch_result?.airway_bills.Length > 0)
                        {
                            result.IsSuccess = true;
                            result.Url = res?.Data.batch_result?.airway_bills[0];
                        }
                        else
                        {
                            result.IsSuccess = false;
                            // With no URLs, the first entry in errors is turned into text with
                            // ToString(); a fixed fallback is used when errors is null or empty.
                            result.ErrorMessages = res.Data.batch_result?.errors?.FirstOrDefault()?.ToString() ?? "平台接口未知异常";
                        }
                    }
                    else
                    {
                        return new ResponsePrintResult { IsSuccess = false, ErrorMessages = res?.ErrorMessage ?? "平台未知异常！" };
                    }
                }
                else
                {
                    return new ResponsePrintResult { IsSuccess = false, ErrorMessages = res?.ErrorMessage ?? "平台未知异常！" };
                }

            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is returned as
                // ErrorMessages.
                return new ResponsePrintResult { IsSuccess = false, ErrorMessages = ex.ToString() };
            }
            return result;
        }
    }
}
