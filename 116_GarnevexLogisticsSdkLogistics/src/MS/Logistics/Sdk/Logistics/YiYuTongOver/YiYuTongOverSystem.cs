/*
 * Talks to the carrier's JSON web service for order submission, tracking-number refresh, label
 * printing and channel listing, and turns each reply into the SDK's result types. Every call
 * builds its endpoint from the static CompanyInfo, so a caller must set it first; YiYuTongOver
 * does this under CompanyInfoLock. Each request carries a verify block of CustomerCode and
 * CheckCode taken from the auth info, plus options such as OrderType from the config values. The
 * submit, refresh and print payloads go to CompanyInfoHelper.LogAsyncObjData after the HTTP call.
 * Replies are read through their statusCode, message and returnDatas fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace MS.Logistics.Sdk.Logistics.YiYuTongOver
{
    public static class YiYuTongOverSystem
    {
        /// <summary>
        /// Shared by all callers and set before each call. Its Service URIs form every endpoint,
        /// and its Code decides whether channels are listed.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// Held by the providers while they set CompanyInfo and run a call, so one provider's
        /// company info is not swapped for another's in between.
        /// </summary>
        public static readonly object CompanyInfoLock = new object();
        /// <summary>
        /// Returns a success result built from the first returnDatas entry whose statusCode is
        /// success. Otherwise it returns a failure whose ErrorMessages joins the messages gathered
        /// from the reply. Any exception, including HTTP or JSON parse errors, becomes a failure
        /// result carrying the exception's message instead of being thrown.
        /// </summary>
        public static IResponseSubResult GetSubmitData(
            ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            string Message = string.Empty;
            try
            {
                RequestHeadData headData = new RequestHeadData()
                {
                    ContentType = "application/xml",
                };
                var submitData = CreateData(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                // Posts the JSON built by CreateData to SubmitUri plus createOrder, and decodes
                // the reply bytes as UTF-8.
                var resultData = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri + "createOrder", headData, submitData));
                
                // Logging happens before parsing, so a reply that fails to parse is still logged.
                CompanyInfoHelper.LogAsyncObjData(data, submitData, resultData);
                
                var resultObject = JObject.Parse(resultData);
                // Null when the reply has no returnDatas; the failure branch checks for this
                // before looping.
                var returnDataStr = resultObject["returnDatas"]?.Value<JArray>();
                if (resultObject.Value<string>("statusCode") == "success")
                {
                    // Each failed entry adds its message and a line break. The loop stops at the
                    // first entry that succeeded.
                    foreach (var resultInfo in returnDataStr)
                    {
                        if (resultInfo.Value<string>("statusCode") == "success")
                        {
                            var corpBillid = resultInfo.Value<string>("corpBillid");
                            var customerNo = resultInfo.Value<string>("customerNumber");
                            var trackNumber = resultInfo.Value<string>("trackNumber");
                            // The carrier's corpBillid becomes both RefreshNo and PrintNo, which
                            // GetRefreshData and GetPrintResult later send back as corpBillid.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackNumber,
                                RefreshNo = corpBillid,
                                PrintNo = corpBillid
                            };
                        }
                        Message += resultInfo.Value<string>("message") + "\r\n";                      
                    }
                }
                else
                {                    
                    // The error text is the top-level message followed by each entry's message,
                    // each ending in a semicolon. For example, message "bad" with entries "x" and
                    // "y" gives "bad;x;y;".
                    Message = resultObject.Value<string>("message");
                    if (string.IsNullOrWhiteSpace(Message) == false)
                    {
                        Message = Message + ";";
                    }

                    if (returnDataStr != null)
                    {
                        foreach (var resultInfo in returnDataStr)
                        {
                            Message += resultInfo.Value<string>("message") + ";";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
            
            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = Message
            }; 
        }

        /// <summary>
        /// 物流轨迹预报：下单报文已带上订单的运单号(trackNumber)，预报即以此单号再走下单接口
        /// </summary>
        public static IResponseSubResult LogisticsForecast(ILogisticsAuthInfo AuthInfo, IRequestSubData data) => GetSubmitData(AuthInfo, data);
        
        /// <summary>
        /// Serializes one order into the createOrder request: a verify block, the configured
        /// orderType, and a single OrderDatas entry. That entry holds the package and shipper
        /// fields, one item per order detail, and one volume record.
        /// </summary>
        private static string CreateData(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // Package type is 1300 for EU orders with an IOSS number, 1301 for EU orders without
            // one, and 1302 for all non-EU orders.
            string packageType="1302";//默认说明商业快件
            if (orderInfo.IsEU)
            {
                if (!string.IsNullOrWhiteSpace(orderInfo.IossNumber))//有ioss税号则是B2C
                {
                    packageType = "1300";
                }
                else
                {
                    packageType = "1301";//B2B  旧件
                }
            }
            // The anonymous types' property names become the JSON field names, so renaming a
            // property changes what the carrier receives.
            var reqArray = new
            {
                verify = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode"),
                    checkCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode")
                },
                orderType = CompanyInfoConfig.TryGetValue(configValues, "OrderType"),
                OrderDatas = new ArrayList()
            };
            // Blank tracking number, company name, address lines and HS code are sent as empty
            // strings. warehouseCode is filled only when OrderType is 3. Package weight is the
            // declared total divided by 1000.
            var orderData = new
            {
                customerNumber = orderInfo.PackageNumber,
                trackNumber = string.IsNullOrWhiteSpace(orderInfo.TrackingNo)?"":orderInfo.TrackingNo,
                channelCode = channelCode,
                destCountryCode = orderInfo.CountryCode,
                warehouseCode = CompanyInfoConfig.TryGetValue(configValues, "OrderType") == "3"
                    ? CompanyInfoConfig.TryGetValue(configValues, "warehouseCode")
                    : string.Empty, //fba对应的仓库
                packageWeight = orderInfo.TotalDeclareWeight/1000,
                packageAmount = orderInfo.TotalDeclarePrice,
                packageNum = orderInfo.TotalQuantity,
                packageVolumn = 0, //物品总体积，不保留小数
                waybillNumber = string.Empty,
                importerCode=orderInfo.IossNumber,
                packageType=packageType,//物品在国外使用的运输类型
                shipperObj = new
                {
                    shipperContact = orderInfo.Contact,
                    shipperCompanyName = string.IsNullOrWhiteSpace(orderInfo.CompanyName)?string.Empty:orderInfo.CompanyName,
                    shipperAddress1 = string.IsNullOrWhiteSpace(orderInfo.Address1)?string.Empty:orderInfo.Address1,
                    shipperAddress2 = string.IsNullOrWhiteSpace(orderInfo.Address2)?string.Empty:orderInfo.Address2,
                    shipperTel = orderInfo.Tel,
                    shipperMobile = orderInfo.Phone,
                    shipperProv = orderInfo.Province,
                    shipperCity = orderInfo.City,
                    shipperPostCode = orderInfo.PostCode,
                    shipperEmail = orderInfo.Email,
                    shipperHouse = string.Empty
                },
                OrderItems = new ArrayList(),
                Volumes = new ArrayList(),
            };
            // ArrayList keeps the JSON arrays untyped so that anonymous objects can be added. Each
            // request carries only this one order.
            reqArray.OrderDatas.Add(orderData);
            //货品类表
            foreach (var orderDetails in orderInfo.OrderDetails)
            {
                // One item per order detail, with the detail weight also divided by 1000. Currency
                // and Material come from the config values and are the same for every item. A null
                // OrderDetails throws here, which GetSubmitData turns into a failure result.
                var skusObj = new
                {
                    sku = orderDetails.SkuCode,
                    skuNameCn = orderDetails.TradeNameCn,
                    skuNameEn = orderDetails.TradeNameEn,
                    declaredValue = orderDetails.DeclareValue,
                    weight = orderDetails.DeclareWeight / 1000,
                    quantity = orderDetails.Quantity,
                    currencyType = CompanyInfoConfig.TryGetValue(configValues, "Currency"),
                    sourceCountryCode = string.Empty, //物品原产国
                    originLinkCode = string.Empty,
                    purpose = string.Empty,
                    material = CompanyInfoConfig.TryGetValue(configValues, "Material"),
                    brandCode = string.Empty, //品牌代码
                    hsCode = string.IsNullOrWhiteSpace(orderDetails.HsCode)?string.Empty: orderDetails.HsCode,
                    comment = orderDetails.Remark,
                }; 
                orderData.OrderItems.Add(skusObj);
            }

            // OrderType 2 adds three extra fields, each fixed at 1, to the volume record. Any
            // other order type sends only weight and count.
            if(CompanyInfoConfig.TryGetValue(configValues, "OrderType") == "2")
            {
                var volumeData = new
                {
                    packageWeight = orderInfo.TotalDeclareWeight / 1000,
                    packageNum = orderInfo.TotalQuantity,
                    packageCup= 1,
                    packageDragHook= 1,
                    packageChair= 1,
                };
                orderData.Volumes.Add(volumeData);
            }
            else
            {
                var volumeData = new
                {
                    packageWeight = orderInfo.TotalDeclareWeight / 1000,                
                    packageNum = orderInfo.TotalQuantity
                };
                orderData.Volumes.Add(volumeData);
            }
            
            // Json.NET's default settings keep null properties, so a missing IOSS number is sent
            // as importerCode: null.
            var requestData = JsonConvert.SerializeObject(reqArray);
            return requestData;
        }


        /// <summary>
        /// Looks up the tracking number for a carrier order id (RefreshNo, sent as corpBillid)
        /// through QueryUri plus searchOrderTracknumber. Only WebException is caught and turned
        /// into a failure result. JSON errors, and the exception thrown when no entry succeeds,
        /// reach the caller.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(
            ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            string Message = string.Empty;
            try
            {
                RequestHeadData headData = new RequestHeadData()
                {
                    ContentType = "application/xml",
                };

                var reqArray = new
                {
                    verify = new
                    {
                        customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode"),
                        checkCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode")
                    },
                    CorpBillidDatas = new ArrayList(),
                    orderType = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "OrderType"),
                };
                var corpBillidData = new
                {
                    corpBillid = data.RefreshNo
                };
                reqArray.CorpBillidDatas.Add(corpBillidData);
                var requestData = JsonConvert.SerializeObject(reqArray);
                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri + "searchOrderTracknumber", headData, requestData));
                
                // Logged before parsing, as in GetSubmitData.
                CompanyInfoHelper.LogAsyncObjData(data, requestData, result);
                if (result != null)
                {
                    var resultObject = JObject.Parse(result);
                    if (resultObject.Value<string>("statusCode") == "success")
                    {
                        var returnDatas = resultObject["returnDatas"].Value<JArray>();
                        foreach (var resultInfo in returnDatas)
                        {
                            // The first entry that succeeded is returned, with the same field
                            // mapping as in GetSubmitData.
                            if (resultInfo.Value<string>("statusCode") == "success")
                            {
                                var corpBillid = resultInfo.Value<string>("corpBillid");
                                var customerNo = resultInfo.Value<string>("customerNumber");
                                var trackNumber = resultInfo.Value<string>("trackNumber");
                                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                                {
                                    IsSuccess = true,
                                    TrackingNo = trackNumber,
                                    RefreshNo = corpBillid,
                                    PrintNo = corpBillid
                                };
                            }
                            else
                            {
                                Message += resultInfo.Value<string>("message") + "\r\n";
                            }                        
                        }
                        // Reached only when no entry succeeded. The WebException handler does not
                        // catch this, so the gathered messages reach the caller as an exception.
                        throw new Exception(Message);
                    }
                    else
                    {
                        // A non-success reply gives a failure result. Its message is the service's
                        // text followed by a fixed note that limits this lookup to one order type.
                        Message = Message + resultObject.Value<string>("message")+ "此接口只适用于订单类型为【快递制单】的订单";
                    }
                }
            }
            catch (WebException webEx)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    ErrorMessages = webEx.Message,
                    IsSuccess = false
                };
            }
            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
            {

                ErrorMessages = Message,
                IsSuccess = false
            };
        }

        /// <summary>
        /// Requests a label for the first PrintDatas entry's print numbers through SubmitUri plus
        /// printOrderLabel. A success reply returns its url; a non-success reply returns a failure
        /// with its message. The validation repeats the provider's checks for direct callers, and
        /// exceptions propagate.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            if (data == null)
            {
                throw new Garnevex.Logistics.Sdk.Exceptions.RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "请求数据不能为空!");
            }
            if (data.PrintDatas == null || data.PrintDatas.Any() == false)
            {
                throw new Garnevex.Logistics.Sdk.Exceptions.RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "打印单号不能为空!");
            }
            // Only PrintDatas[0] is sent, so any further entries have no effect.
            var xmlStr = GetXmlStr(AuthInfo, data.PrintDatas[0].PrintNos.ToArray(), data.ConfigInfos);
            try
            {                
                RequestHeadData headData = new RequestHeadData()
                {
                    ContentType = "application/xml",
                };
                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri + "printOrderLabel", headData, xmlStr));

                // Logged before parsing, so an unparsable reply is still recorded.
                CompanyInfoHelper.LogAsyncObjData(data, xmlStr, result);

                if (result != null)
                {
                    var resultObject = JObject.Parse(result);
                    if (resultObject.Value<string>("statusCode") == "success")
                    {
                        return new ResponsePrintResult()
                        {
                            IsSuccess = true,
                            Url = resultObject.Value<string>("url")
                        };
                    }
                    else
                    {
                        return new ResponsePrintResult()
                        {
                            IsSuccess = false,
                            ErrorMessages = resultObject.Value<string>("message")
                        };
                    }
                }
                else
                {
                    throw new Exception("请求失败,稍后重试!");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the print request JSON. Each of AddressLabels, Manifest and PrintCargo set to "0"
        /// adds 1, 2 or 3 to the filter list, which is joined with commas. For example,
        /// AddressLabels "0" and PrintCargo "0" give filters "1,3"; if none is "0", the result is
        /// an empty string.
        /// </summary>
        static string GetXmlStr(ILogisticsAuthInfo AuthInfo, string[] str, List<ConfigInfo> configValues)
        {
            var filters = new List<string>();
            if (CompanyInfoConfig.TryGetValue(configValues, "AddressLabels") == "0")
            {
                filters.Add("1");
            }

            if (CompanyInfoConfig.TryGetValue(configValues, "Manifest") == "0")
            {
                filters.Add("2");
            }

            if (CompanyInfoConfig.TryGetValue(configValues, "PrintCargo") == "0")
            {
                filters.Add("3");
            }

            var reqArray = new
            {
                verify = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode"),//公司系统登录账号必填
                    checkCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode")//验证码必填
                },
                CorpBillidDatas = new ArrayList(),//单号列表
                orderType = CompanyInfoConfig.TryGetValue(configValues, "OrderType"),//BC类型 订单 非必填字段 1:订转运   2：快递制单 3:FBA转仓单 其他为转仓全球直邮
                labelType = CompanyInfoConfig.TryGetValue(configValues, "PrintPaperType"),//页面纸张类型0地址标签打印 1标准格式标签 默认为2,,纸张规格:60MM*60MM,打印时请使用60MM*60MM的纸张
                filters = string.Join(",", filters),//过滤地址标签,舍弃地址单.装箱清单.物品申报单(123:只地址单 12:地址单装箱清单 13:地址单物品申报单 23:装箱清单物品申报单 不填或者1231为打印全部[若订单类型为快递制单或全球直邮,此字段只能为1])
            };

            // Each print number contributes only the text before its first comma as corpBillid,
            // e.g. "A1,B2" sends "A1". A number without a comma is sent whole.
            foreach (var s in str)
            {
                var corpBillidData = new
                {
                    corpBillid = s.Split(',')[0]
                };
                reqArray.CorpBillidDatas.Add(corpBillidData);
            }
            
            var requestData = JsonConvert.SerializeObject(reqArray);
            return requestData;
        }
        
        /// <summary>
        /// Returns an empty list unless CompanyInfo.Code is one of the six listed companies. For
        /// those companies, warehouse channels come first. A failure while fetching them is
        /// swallowed so that the plain channels are still returned, but a failure in GetChannels
        /// propagates.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            var channels = new List<JsonChannel>();

            var yz = new List<LogisticsCompanyEnum>
            {
                LogisticsCompanyEnum.YiXiaoYuNiao,
                LogisticsCompanyEnum.YiXiaoYuNiao_SZ,
                LogisticsCompanyEnum.YiXiao_CZ,
                LogisticsCompanyEnum.YiYiSheng,
                LogisticsCompanyEnum.YiYiSheng_CSW,
                LogisticsCompanyEnum.YiYiSheng_SZ
            };
            if (yz.Contains(CompanyInfo.Code))
            {
                try
                {
                    channels.AddRange(GetHouseChannels(AuthInfo));
                }
                catch (Exception)
                {
                }

                channels.AddRange(GetChannels(AuthInfo));
            }
            return channels;
        }

        /// <summary>
        /// 获取分仓出货渠道
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        static List<JsonChannel> GetHouseChannels(ILogisticsAuthInfo AuthInfo)
        {
            // Each warehouse's channels are titled with the warehouse name in brackets before the
            // channel name, e.g. warehouse "W" and channel "C" give "[W]C". A non-success reply
            // throws with the service's message.
            List<JsonChannel> res = new List<JsonChannel>();
            string requestData = JsonConvert.SerializeObject(new
            {
                verify = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode"),
                    checkCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode")
                }
            });
            RequestHeadData httpHead = new RequestHeadData()
            {
                ContentType = "application/xml",
            };
            // Sends only the verify block, to QueryChannelUri plus searchStartHouse.
            byte[] FHResult = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri + "searchStartHouse", httpHead, requestData);
            var jsonObj = JObject.Parse(Encoding.UTF8.GetString(FHResult));
            if (jsonObj.Value<string>("statusCode") == "success")
            {
                foreach (var item in jsonObj.Value<JArray>("returnDatas"))
                {
                    string houseName = item.Value<string>("name");
                    string houseCode = item.Value<string>("code");
                    foreach (var channelItem in item["channelDatas"].Value<JArray>())
                    {
                        string ctitle = channelItem.Value<string>("channelName");
                        ctitle = $"[{houseName}]" + ctitle;
                        JsonChannel channel = new JsonChannel() { Title = ctitle, Code = channelItem.Value<string>("channelCode") };
                        res.Add(channel);
                    }
                }
                return res;
            }
            throw new Exception(jsonObj.Value<string>("message"));
        }

        /// <summary>
        /// Lists start channels from QueryChannelUri plus searchStartChannel. Each channel is
        /// titled with a fixed bracketed prefix before its cnname and uses code as Code. A
        /// non-success reply throws with the service's message.
        /// </summary>
        static List<JsonChannel> GetChannels(ILogisticsAuthInfo AuthInfo)
        {
            List<JsonChannel> res = new List<JsonChannel>();
            string requestData = JsonConvert.SerializeObject(new
            {
                verify = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode"),
                    checkCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode")
                }
            });
            RequestHeadData httpHead = new RequestHeadData()
            {
                ContentType = "application/xml",
            };
            byte[] result = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri + "searchStartChannel", httpHead, requestData);
            var jsonObj = JObject.Parse(Encoding.UTF8.GetString(result));
            if (jsonObj.Value<string>("statusCode") == "success")
            {
                foreach (var item in jsonObj.Value<JArray>("returnDatas"))
                {
                    string houseName = item.Value<string>("cnname");
                    houseName = $"[快件订单]" + houseName;
                    string houseCode = item.Value<string>("code");
                    JsonChannel channel = new JsonChannel()
                    {
                        Title = houseName,
                        Code = houseCode
                    };
                    res.Add(channel);
                }
                return res;
            }
            throw new Exception(jsonObj.Value<string>("message"));
        }
    }
}
