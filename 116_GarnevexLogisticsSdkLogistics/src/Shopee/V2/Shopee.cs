/*
 * Shopee V2 logistics provider: it ships an order, re-reads its tracking number and hands printing
 * to ShopeePrint. Each call builds a LogisticsApi from the order's token and shop identity, so the
 * only state kept between calls is the company info read in the constructor. SubMit first asks for
 * an existing tracking number and ships the order only when none comes back. Shipping goes through
 * get-parameter, then ship-order, then a second tracking lookup.
 */
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2
{
    class Shopee : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        public Shopee(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            // Supplies the company code placed on each submit and refresh result.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 自动创建物流订单（获取运单号->创建物流订单）
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("Shopee_SubData_NULL", "请求数据不能为空!");
            }

            var orderSn = requestSubLogisticsData.OrderInfo.OnlineOrderNo;
            var logisticsApi = new LogisticsApi(requestSubLogisticsData.OrderInfo.Token, requestSubLogisticsData.OrderInfo.ShopIdentity);
            // If a tracking number is already present, the whole shipping branch is skipped and
            // that number is returned, so a repeated SubMit does not ship the same order twice.
            var trackingNumber = GetTrackingNumber(logisticsApi, orderSn);

            //创建配送订单
            if (string.IsNullOrWhiteSpace(trackingNumber))
            {
                //1.获取要求创建配送订单的参数
                var parameterResult = logisticsApi.GetShippingParameter(orderSn);
                CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, "Shopee.GetShippingParameter", parameterResult);
                // A failed call or a reply without info_needed ends here. The message prefers the
                // transport error over Shopee's message.
                if (!parameterResult.Status || parameterResult?.Data?.response?.info_needed == null)
                {
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = "获取提交物流参数异常 " + (parameterResult.ErrorMessage ?? parameterResult.Data?.message) };
                }

                var shipOrderRequest = new ShipOrderRequest { order_sn = orderSn };

                //情况1：dropoff字段在返回中出现，说明卖家需选择自送服务；
                if (parameterResult.Data.response.info_needed.dropoff != null)
                {
                    // Drop-off wins when both options are offered; it is sent with the first
                    // returned branch and the order's sender name (branch 0 and an empty name where
                    // the reply or the order has none).
                    shipOrderRequest.dropoff =
                        new Dropoff
                        {
                            branch_id = parameterResult.Data.response.dropoff?.branch_list?.FirstOrDefault()?.branch_id ?? 0,
                            sender_real_name = requestSubLogisticsData.OrderInfo.SenderAddress?.Name ?? string.Empty,
                            tracking_number = ""
                        };
                }
                //情况2：pickup字段在返回中出现，说明卖家需选择上门揽件服务。
                else if (parameterResult.Data.response.info_needed.pickup != null)
                {
                    // Pickup is sent with the returned pickup address (else the first returned
                    // address) and that address's first time slot.
                    var addresses = parameterResult.Data.response.pickup?.address_list;
                    // Contains on a null address_flag gives null, and == true turns that into
                    // false rather than a match.
                    var address = addresses?.FirstOrDefault(a => a.address_flag?.Contains("pickup_address") == true) ?? addresses?.FirstOrDefault();
                    shipOrderRequest.pickup =
                        new Pickup
                        {
                            address_id = address?.address_id ?? 0,
                            pickup_time_id = address?.time_slot_list?.FirstOrDefault()?.pickup_time_id ?? string.Empty,
                            tracking_number = ""
                        };
                }
                else
                {
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode) { IsSuccess = false, ErrorMessages = "暂不支持此方式提交物流" };
                }

                //2.创建配送订单
                var result = logisticsApi.ShipOrder(shipOrderRequest);
                CompanyInfoHelper.LogAsyncObjData(shipOrderRequest, "Shopee.ShipOrder", result);
                // Both the transport status and Shopee's IsSuccess flag must hold. The error code
                // and message fall back to Shopee's error fields when the transport gave none.
                if (!result.Status || !result.Data.IsSuccess)
                {
                    return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = result.ErrorCode ?? result.Data?.error,
                        ErrorMessages = result.ErrorMessage ?? result.Data?.message,
                    };
                }

                // The order is read again after a two-second wait. If that lookup still returns no
                // number, the result is still a success with no TrackingNo, which
                // RefreshLogisticsNo can fetch later.
                System.Threading.Thread.Sleep(2000);
                trackingNumber = GetTrackingNumber(logisticsApi, orderSn);
            }

            // ShopeePrint sends PrintNos to Shopee as order numbers, so PrintNo holds the order
            // number, not the tracking number.
            return new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
            {
                IsSuccess = true,
                TrackingNo = trackingNumber,
                PrintNo = orderSn,
                RefreshNo = orderSn
            };
        }

        /// <summary>
        /// 获取单号
        /// </summary>
        /// <param name="logisticsApi"></param>
        /// <param name="orderSn"></param>
        /// <returns></returns>
        private static string GetTrackingNumber(LogisticsApi logisticsApi, string orderSn)
        {
            // Any exception, or a missing link in the reply chain, yields null, which SubMit
            // treats as "not shipped yet". A failed call therefore looks the same as an order that
            // has no number yet.
            try
            {
                return logisticsApi.GetTrackingNumber(new GetTrackingNumberRequest { order_sn = orderSn })?.Data?.response?.tracking_number;
            }
            catch { return null; }
        }

        /// <summary>
        /// 获取运单号
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestSubLogisticsData)
        {
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("Shopee_SubData_NULL", "请求数据不能为空!");
            }
            var orderSn = requestSubLogisticsData.OrderInfo.OnlineOrderNo;
            var logisticsApi = new LogisticsApi(requestSubLogisticsData.OrderInfo.Token, requestSubLogisticsData.OrderInfo.ShopIdentity);
            // Unlike in SubMit, this lookup is not wrapped in a try, so any exception the call
            // throws reaches the caller.
            var result = logisticsApi.GetTrackingNumber(new GetTrackingNumberRequest { order_sn = orderSn });
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, "Shopee.GetTrackingNumber.RefreshLogisticsNo", result);

            // A missing payload counts as failure here, so success needs the response object to be
            // present, though its tracking_number may still be null.
            if (!result.Status || result?.Data?.response == null || !result.Data.IsSuccess)
            {
                return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = result.ErrorCode ?? result.Data?.error,
                    ErrorMessages = result.ErrorMessage ?? result.Data?.message
                };
            }

            return new ResponseRefreshResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
            {
                IsSuccess = true,
                TrackingNo = result.Data.response.tracking_number,
                PrintNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                RefreshNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo
            };
        }

        /// <summary>
        /// 获取物流面单(面单打印文件二进制内容，需要自行生成文件)
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Printing is handed over entirely; the company info is not used.
            return ShopeePrint.Print(requestPrintData);
        }
    }
}
