/*
 * Wraps a logistics warehouse web API behind static methods that submit an order, poll it for a
 * tracking number, and list transport channels and warehouses. Every call reads CustomerId and
 * Token from the caller's auth settings, sends them in the query string or body of a request to a
 * URI taken from the shared CompanyInfo field, and parses the JSON reply with Json.NET.
 * GetSubmitData builds its payload with GetSystemJsonData and returns the package number as the
 * refresh number. GetRefreshData later queries by that same number. GetLogisticsChannels calls
 * GetWarehouseList so it can add warehouse names to channel titles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common.Common;
using HTTP = Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
namespace Garnevex.Logistics.Sdk.Logistics.RENLALOR
{
    /// <summary>
    /// 仓储接口
    /// </summary>
    public static class RENLALORSystem
    {
        /// <summary>
        /// Shared by every method and all callers, it must be assigned before any call because each
        /// request URI, and the company code in refresh results, are read from it.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// 10.1      物流下单接口
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(Properties.ILogisticsAuthInfo AuthInfo,IRequestSubData data)
        {
            try
            {
                // Credentials are looked up by key from the caller's auth settings and then placed
                // as plain query parameters on the submit URI.
                string customerId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
                string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
                var jsondata = GetSystemJsonData(data.ChannelCode,data.OrderInfo,data.ConfigInfo);
                var httprequest = new RequestHeadData()
                {
                    ContentType = "application/json",
                };
                // The response bytes are decoded as UTF-8 before parsing, and the JSON body is
                // posted with the JSON content type set just above.
                var httpresult = System.Text.Encoding.UTF8.GetString(HTTP.RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri + "?customerId=" + customerId + "&token=" + token, httprequest, jsondata));
                // Logging happens before parsing, so a reply that is not valid JSON is still
                // recorded along with the request and payload.
                CompanyInfoHelper.LogAsyncObjData(data, jsondata, httpresult);
                JObject JsonObj = JObject.Parse(httpresult);
                // The reply's errorCode field is read as a boolean, and true is treated as
                // success.
                if (JsonObj.Value<bool>("errorCode"))
                {
                    #region 返回成功
                    // Only the first entry of the data array is used, which matches the single
                    // order that GetSystemJsonData puts in its OrderList.
                    var orderinfo = JsonObj.Value<JArray>("data").FirstOrDefault();
                    var waybillNo = orderinfo.Value<string>("TrackingNumber");
                    // The package number was sent as custVoucherId, so returning it as RefreshNo
                    // lets GetRefreshData query the same order later.
                    var externOrderNo = data.OrderInfo.PackageNumber;
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = waybillNo,
                        RefreshNo = externOrderNo
                    };
                    #endregion
                }
                else
                {
                    #region 获取返回错误
                    // The first data entry's ErrorMessage is preferred. The null-conditional chain
                    // lets a missing data array fall through to the top-level errorMsg on the next
                    // line instead of throwing.
                    var ErrorMessage = JsonObj.Value<JArray>("data")?.FirstOrDefault()?.Value<string>("ErrorMessage");
                    if(string.IsNullOrWhiteSpace(ErrorMessage)) ErrorMessage= JsonObj.Value<string>("errorMsg");
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = "ServiceError:" + ErrorMessage,
                    };
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a network failure or a parse error, becomes a failed
                // result carrying only the exception message.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message,
                };
            }
        }

        /// <summary>
        /// 获取物流下单订单
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(Properties.ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                // The body asks about one order, identified by the custVoucherId that submission
                // set from the package number.
                string body = "{\"orderList\":[{ \"custVoucherId\":\"" + data.RefreshNo + "\"}]}";
                string customerId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
                string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
                var httpresult = System.Text.Encoding.UTF8.GetString(HTTP.RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri + "?customerId=" + customerId + "&token=" + token, new RequestHeadData(), body));
                JObject JsonObj = JObject.Parse(httpresult);
                // Here errorCode is indexed directly rather than through Value with a key, so a
                // reply without that field throws and ends in the catch.
                if (JsonObj["errorCode"].Value<bool>())
                {
                    // An empty data array makes this index throw, so that case also ends as a
                    // failed result from the catch.
                    var entry = JsonObj["data"].Value<JArray>()[0];
                    var transportNo = entry.Value<string>("transportNo");
                    // A blank transportNo means the warehouse has not yet assigned tracking, so
                    // the order's status code is turned into a label and reported as a failure, to
                    // be retried later.
                    if (string.IsNullOrWhiteSpace(transportNo))
                    {
                        var status = entry.Value<string>("orderStatus");
                        // Codes not listed keep their raw value, so an unknown status such as "02"
                        // appears unchanged in the message.
                        switch (status)
                        {
                            case "01":
                                {
                                    status = "制单";
                                    break;
                                }
                            case "91":
                                {
                                    status = "已分仓";
                                    break;
                                }
                            case "03":
                                {
                                    status = "审核";
                                    break;
                                }
                            case "94":
                                {
                                    status = "发货中";
                                    break;
                                }
                            case "95":
                                {
                                    status = "已发货";
                                    break;
                                }
                            case "98":
                                {
                                    status = "关闭";
                                    break;
                                }
                            case "07":
                                {
                                    status = "作废";
                                    break;
                                }

                        }
                        // IsSuccess stays false even for a known status, so callers treat every
                        // order without a transport number as not ready.
                        return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = "ServiceError:获取失败请稍后获取,该订单的状态为:" + status
                        };
                    }
                    // On success the caller's own refresh number is echoed back with the transport
                    // number as the tracking number.
                    return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        RefreshNo =data.RefreshNo,
                        TrackingNo =transportNo,
                        IsSuccess=true,
                    };
                }
                else
                    return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = JsonObj["errorCode"].Value<string>(),
                        ErrorMessages = "ServiceError:" + JsonObj["errorMsg"].Value<string>()
                    };
            }
            catch (Exception ex)
            {
                // The company code comes from CompanyInfo here too, so the result is built the
                // same way as the other branches.
                return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = "ServiceError",
                    ErrorMessages = ex.Message
                };
            }
        }

        #region 组装数据
        /// <summary>
        /// Builds the submit payload as JSON holding exactly one order inside an OrderList array,
        /// with one detail object per order line.
        /// </summary>
        static string GetSystemJsonData(string channelCode, OrderInfo orderInfo,List<ConfigInfo> configValues)
        {
            // PackRemark comes from the channel's config values rather than from the order, so
            // every order on that channel gets the same packing note.
            string remark =CompanyInfoConfig.TryGetValue(configValues, "PackRemark");
            var rarys = new System.Collections.ArrayList();
            var artlist = new ArrayList();
            // Each order line maps to one detail entry, with the item names in both languages, the
            // SKU and the quantity.
            foreach (var item in orderInfo.OrderDetails)
            {
                var detail = new
                {
                    productEName = item.TradeNameEn, //商品英文
                    productSku = item.SkuCode, //商品SKU
                    productCName = item.TradeNameCn, //商品中文
                    proutcQty = item.Quantity //商品数量

                };
                artlist.Add(detail);
            }
            // The estimated send time is the local time at the moment the payload is built, and
            // the declared total weight is divided by 1000 to fill a field labelled as kilograms.
            // The contact name fills both receiver name fields.
            var articles = new
            {
                custVoucherId = orderInfo.PackageNumber, //客户参考号
                packingRequire = remark, //包装备注
                estimateSendTime = DateTime.Now, //订单上架日期    
                transport = channelCode, //运输类型
                remark = orderInfo.OrderRemark,
                totalQty = orderInfo.TotalQuantity, //商品总数量 
                totalWeight = orderInfo.TotalDeclareWeight / 1000, //重量KG
                receiver = new  //收货人信息 
                {
                    receivecountryEname = orderInfo.CountryEn,
                    receivecountryCode = orderInfo.CountryCode,
                    receiveProvince = orderInfo.Province,
                    receiveCity = orderInfo.City,
                    receiveAddress = orderInfo.Address,
                    receiveName = orderInfo.Contact,
                    receiveShortName = orderInfo.Contact,
                    receiveMobile = orderInfo.Tel,
                    receivePostcode = orderInfo.PostCode,
                    receiveTel = orderInfo.Phone,

                },
                orderDetail = artlist,
            };
            rarys.Add(articles);
            var ary = new
            {
                OrderList = rarys
            };
            // Json.NET writes the anonymous members under the names given here and, by default,
            // writes the DateTime in ISO 8601 form.
            return JsonConvert.SerializeObject(ary);
        }
        #endregion

        #region 运输方式/渠道查询
        /// <summary>
        /// 运输方式
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(Properties.ILogisticsAuthInfo AuthInfo)
        {
            string customerId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
            string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
            // Unlike the other calls, the credentials go in a form-style body, and no content type
            // is set on the request.
            string body = $"customerId={customerId}&token={token}";
            // This method has no try/catch, so request and parse failures, including those inside
            // GetWarehouseList, reach the caller.
            string httpresult = System.Text.Encoding.UTF8.GetString(HTTP.RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri, new RequestHeadData(), body));
            //仓库渠道
            var wareHouseChannelsList = GetWarehouseList(AuthInfo);

            var returnList = new List<JsonChannel>();
            // The reply is parsed as a bare JSON array of channels, not as an object with
            // errorCode and data.
            foreach (var channel in JArray.Parse(httpresult))
            {                
                var channelName = channel.Value<string>("Name");
                //将仓库对应渠道查询，关联查询出渠道，并以此作为仓库渠道名，匹配不到的通过编码匹配出来的显示
                var wareHouse = wareHouseChannelsList.FirstOrDefault(p => p.Code == channel.Value<string>("warehouseId"));
                // The warehouse title is added only when a match exists and is not blank. A
                // channel named "Express" in a warehouse titled "East" becomes "Express(East)".
                if (!string.IsNullOrWhiteSpace(wareHouse?.Title))
                    channelName = channelName + "(" + wareHouse.Title + ")";
                // The channel Code is kept unchanged, because that is the value later sent as the
                // transport field when an order is submitted.
                returnList.Add(new JsonChannel()
                {
                    Code = channel.Value<string>("Code"),
                    Title = channelName
                });
            }
            return returnList;
        }

        /// <summary>
        /// 仓库列表
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetWarehouseList(Properties.ILogisticsAuthInfo AuthInfo)
        {
            string customerId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId");
            string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
            // The warehouse request sends an empty body, with the credentials carried only in the
            // query string.
            string httpresult = System.Text.Encoding.UTF8.GetString(HTTP.RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.RegisterUri + "?customerId=" + customerId + "&token=" + token, new RequestHeadData(), string.Empty));
            var returnList = new List<JsonChannel>();
            var result = JObject.Parse(httpresult);
            // A non-blank errorMsg yields an empty list rather than an exception, so channel
            // titles then simply lack warehouse names.
            if (string.IsNullOrWhiteSpace(result["errorMsg"].Value<string>()))
            {
                foreach (var warehourse in result["data"].Value<JArray>())
                {                    
                    // Each warehouse's id becomes Code so that GetLogisticsChannels can match it
                    // against a channel's warehouseId.
                    returnList.Add(new JsonChannel()
                    {
                        Code = warehourse.Value<string>("warehouseId"),
                        Title = warehourse.Value<string>("warehouseName")
                    });
                }
            }
            return returnList;
        }
        #endregion
    }
}
