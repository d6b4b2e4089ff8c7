/*
 * Submits an order to a remote service and later looks up its carrier tracking number. The YunTu
 * class validates requests and hands them to the static YunTuSystem, whose methods read the
 * company info that the YunTu constructor stores in a shared static field. A YunTu must therefore
 * be constructed before those methods are called, and the most recently built instance decides the
 * URIs for all callers. A successful submission returns the local submission time as RefreshNo,
 * and GetRefreshData parses that time to query a window from five minutes before it up to now,
 * matching returned records against the package number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;


namespace Garnevex.Logistics.Sdk.Logistics.YunTu
{
    class YunTu : LogisticsProviderBase
    {
        /// <summary>
        /// 物流接口对象
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        public YunTu(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            YunTuSystem.CompanyInfo = _companyInfo;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional rejects both a null request and a request without OrderInfo
            // with the same error.
            if (requestSubLogisticsData?.OrderInfo == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

            return YunTuSystem.GetSubmitData(base.LogisticsAuthInfo, requestSubLogisticsData);
        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            if (requestRefreshData == null)
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
                throw new RequestParamException("RefreshNo_NULL", "刷新单号不能为空!");

            return YunTuSystem.GetRefreshData(base.LogisticsAuthInfo, requestRefreshData);
        }
    }

    public static class YunTuSystem
    {
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// 获取提交才好的结果
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            RequestHeadData requestHeadData = new RequestHeadData()
            {
                ContentType = "application/json",
            };
            string systemJsonData = GetSystemJsonData(AuthInfo, data.OrderInfo, data.ConfigInfo);
            // Captured in local time before the request is sent and returned as RefreshNo, so
            // GetRefreshData can start its search window from it.
            var currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // No try block here: transport errors and an unparseable reply propagate to the
            // caller.
            var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, requestHeadData, systemJsonData));
            CompanyInfoHelper.LogAsyncObjData(data, systemJsonData, result);
            JObject jsonObject = JObject.Parse(result);

            // Success needs both success true and a non-empty data array, and only the first
            // element's expressCode is used; any other case, including success with empty data,
            // returns errmsg as the failure message.
            if (jsonObject["success"].Value<bool>())
            {
                JArray jArray = jsonObject["data"].Value<JArray>();
                if (jArray != null && jArray.Count > 0)
                {
                    var expressCode = jArray[0].Value<string>("expressCode");
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = expressCode,
                        RefreshNo = currentTime
                    };
                }
            }

            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = jsonObject["errmsg"].Value<string>()
            };
        }



        /// <summary>
        /// 响应的订单数据
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        private static string GetSystemJsonData(ILogisticsAuthInfo AuthInfo, OrderInfo order, List<ConfigInfo> configs)
        {
            // Produces {custid, orders:[order]} with one order whose orderid and shopname both
            // carry the PackageNumber, and whose shippingaddress_one joins address, city, province
            // and English country name with "、".
            var custid = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
            var shopName = CompanyInfoConfig.TryGetValue(configs, "order_shopname");
            var systemJsonObject = new
            {
                custid = custid,
                orders = new ArrayList()
            };

            var orderObject = new
            {
                orderid = order.PackageNumber,
                name = order.Contact,
                mobilephone = order.Phone,
                phone = order.Tel,
                email = order.Email,
                sendercode = order.PostCode,
                state = order.Province,
                city = order.City,
                shippingaddress_one_a = order.Address,
                shippingaddress_one = order.Address + "、" + order.City + "、" + order.Province + "、" + order.CountryEn,
                shopname = order.PackageNumber,
                shopcode = shopName,
                orderItem = new ArrayList(),
            };
            systemJsonObject.orders.Add(orderObject);

            // Each order detail adds one entry pairing SkuCode with Quantity; the ArrayList can be
            // filled even though the anonymous property holding it is read-only.
            foreach (OrderDetailInfo orderDetail in order.OrderDetails)
            {
                orderObject.orderItem.Add(new
                {
                    itemId = orderDetail.SkuCode,
                    sku = orderDetail.Quantity,
                });
            }

            return JsonConvert.SerializeObject(systemJsonObject);
        }

        /// <summary>
        /// 获取刷新面单号结果
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            // OrderInfo is required because its package number is one of the match keys below.
            if (data.OrderInfo == null)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "订单数据不能为空，需要包裹号"
                };
            }
            var custid = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
            // DateTime.Parse uses the current culture and throws FormatException if RefreshNo is
            // not a date, so RefreshNo must be the stamp from GetSubmitData; a stamp of 10:00:00
            // gives a startTime of 09:55:00 that day and an endTime of the current local time.
            DateTime time = DateTime.Parse(data.RefreshNo);
            time = time.AddMinutes(-5);
            var start = time.ToString("yyyy-MM-dd HH:mm:ss");
            time = DateTime.Now;
            var end = time.ToString("yyyy-MM-dd HH:mm:ss");
            var requestData = new
            {
                customerId = custid,
                endTime = end,
                startTime = start
            };

            RequestHeadData requestHeadData = new RequestHeadData()
            {
                ContentType = "application/json"
            };

            var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri, requestHeadData, JsonConvert.SerializeObject(requestData)));
            CompanyInfoHelper.LogAsyncObjData(data, requestData, result);
            JObject jsonObject = JObject.Parse(result);

            // A reply with success false becomes an exception carrying "errcode:errmsg" instead of
            // a failure result.
            if (jsonObject["success"].Value<bool>())
            {
                JArray jay = jsonObject["data"].Value<JArray>();
                if (data == null || jay.Count == 0)
                {
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = "单号不存在,稍后再试!"
                    };
                }
                else
                {
                    // A record matches if its Code or ReceiverDeliverCode equals RefreshNo or its
                    // SrcCode equals the package number sent as orderid; the first match wins and
                    // its ReceiverDeliverCode becomes the tracking number, even if blank.
                    foreach (var j in jay)
                    {
                        var code = j.Value<string>("Code");
                        var srcCode = j.Value<string>("SrcCode");
                        var ReceiverDeliverCode = j.Value<string>("ReceiverDeliverCode");
                        if (code == data.RefreshNo || srcCode == data.OrderInfo.PackageNumber || data.RefreshNo == ReceiverDeliverCode)
                        {
                            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = ReceiverDeliverCode,
                                RefreshNo = data.RefreshNo
                            };
                        }
                    }

                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = "无法正常获取请稍后再试"
                    };
                }
            }
            else
            {
                string errcode = jsonObject["errcode"].Value<string>();
                string errmsg = jsonObject["errmsg"].Value<string>();
                throw new Exception($"{errcode}:{errmsg}");
            }

        }
    }
}
