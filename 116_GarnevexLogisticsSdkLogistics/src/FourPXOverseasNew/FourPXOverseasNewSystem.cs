/*
 * Wraps a remote open API for overseas warehouse work: OAuth 2.0 style token exchange and refresh,
 * creating outbound orders, looking up tracking numbers, and listing warehouses with their
 * logistics products. Each method reads its endpoint URI from the static CompanyInfo, so a caller
 * must set that field before calling. DeveloperConfig picks the sandbox or the production app
 * credentials from the request URL. Business calls go through Request, which signs a fixed query
 * string with MD5 and appends the stored access token. A response counts as successful only when
 * its "result" field is 1; otherwise FourPXOverseasNewErrorResolver turns it into an error code
 * and message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using HTTP = Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Common.Model.ResponseData;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using Formatting = Newtonsoft.Json.Formatting;

namespace Garnevex.Logistics.Sdk.Logistics.FourPXOverseasNew
{
    public static class FourPXOverseasNewSystem
    {
        /// <summary>
        /// 公司信息
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// These method names go into the signed query string's method parameter and select the
        /// operation on the remote API.
        /// </summary>
        static string Submit_Method = "fu.wms.outbound.create"; //下单接口
        static string Refresh_Method = "fu.wms.outbound.getlist"; //物流跟踪号单列表查询
        static string LogisticsChannel_Method = "com.basis.logistics_product.getlist"; //物流产品查询
        static string WareHouse_Method = "com.basis.warehouse.getlist"; //收货仓库列表

        /// <summary>
        /// Holds one app key and secret pair. The private constructor limits it to the two lazily
        /// built instances, Sandbox and Produce, and Create picks one of them from the request URL.
        /// </summary>
        private class DeveloperConfig
        {
            private static DeveloperConfig _sandbox;
            /// <summary>
            /// 沙箱
            /// </summary>
            public static DeveloperConfig Sandbox
            {
                get
                {
                    if (_sandbox == null)
                    {
                        _sandbox = new DeveloperConfig()
                        {
                            AppKey = "YOUR_SANDBOX_APP_KEY",
                            AppSecret = "YOUR_SANDBOX_APP_SECRET"
                        };
                    }
                    return _sandbox;
                }
            }

            private static DeveloperConfig _produce;

            /// <summary>
            /// 生产
            /// </summary>
            public static DeveloperConfig Produce
            {
                get
                {
                    if (_produce == null)
                    {
                        _produce = new DeveloperConfig()
                        {
                            AppKey = "YOUR_PRODUCTION_APP_KEY",
                            AppSecret = "YOUR_PRODUCTION_APP_SECRET"
                        };
                    }
                    return _produce;
                }
            }

            /// <summary>
            /// Cached in a static field that both configs share. It is read from the FourPXCallback
            /// app setting, and a built-in default is used when that setting is missing or blank.
            /// </summary>
            private static string _callbackUrl;

            /// <summary>
            /// 授权回调地址
            /// </summary>
            public string CallbackUrl
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(_callbackUrl))
                    {
                        _callbackUrl = ConfigurationManager.AppSettings["FourPXCallback"];
                        if (string.IsNullOrWhiteSpace(_callbackUrl))
                        {
                            _callbackUrl = "https://portal.example/Login/apilogin.aspx";
                        }
                    }
                    return _callbackUrl;
                }
            }

            /// <summary>
            /// Appkey
            /// </summary>
            public string AppKey { get; private set; }

            /// <summary>
            /// AppSecret
            /// </summary>
            public string AppSecret { get; private set; }

            private DeveloperConfig()
            {
            }

            /// <summary>
            /// The match is case-sensitive: a URL containing "sandbox" anywhere gets the Sandbox
            /// credentials and any other non-blank URL gets Produce. A blank URL yields null.
            /// </summary>
            public static DeveloperConfig Create(string url)
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    return null;
                }

                return url.IndexOf("sandbox") > -1 ? Sandbox : Produce;
            }
        }

        #region Open

        /// <summary>
        /// 创建授权结果
        /// </summary>
        /// <returns></returns>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo AuthInfo)
        {
            #region 获取授权Code
            // Reads the authorization code from the stored auth entries. If it is blank, a failure
            // is returned without any network call.
            string code = (CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Code"));
            if (string.IsNullOrWhiteSpace(code))
            {
                return new ResponseAuthResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "Code不存在"
                };
            }
            #endregion
            #region 创建请求
            var requestHead = new RequestHeadData()
            {
                ContentType = "application/x-www-form-urlencoded"
            };
            // The token endpoint is VerifyUri, and the same URL decides whether sandbox or
            // production credentials sign the exchange.
            var requestUrl = CompanyInfo.Service.VerifyUri;
            var config = DeveloperConfig.Create(requestUrl);
            // A form body for the authorization_code grant, sent as
            // application/x-www-form-urlencoded with the configured callback URL as redirect_uri.
            var requestData = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}",
                config.AppKey, config.AppSecret, code, config.CallbackUrl);
            #endregion
            #region 获取Response
            try
            {
                var response = HTTP.RequestLogisticsInfo.HttpWebClient(requestUrl, requestHead, requestData);
                // The body is decoded as UTF-8 JSON. access_token and refresh_token become the
                // AccessToken and RefreshToken config entries, which Request and
                // GetRefreshAuthResult read back later.
                var jsonObject = JObject.Parse(Encoding.UTF8.GetString(response));
                return new ResponseAuthResult()
                {
                    IsSuccess = true,
                    ResultData = new List<ConfigInfo>()
                    {
                        new ConfigInfo(){Identity = "AccessToken", ConfigValue = jsonObject["access_token"].Value<string>()},
                        new ConfigInfo(){Identity = "RefreshToken", ConfigValue = jsonObject["refresh_token"].Value<string>()}
                    }
                };
            }
            catch (WebException webE)
            {
                // Only WebException is caught here. JSON parse errors or a missing token field
                // propagate to the caller.
                ResponseErrorInfo error = FourPXOverseasNewErrorResolver.WebExceptionResolver(webE);
                return new ResponseAuthResult()
                {
                    IsSuccess = false,
                    ErrorCode = error?.ErrorCode,
                    ErrorMessages = error?.ErrorMessages
                };
            }
            #endregion
        }

        /// <summary>
        /// 创建刷新授权结果
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static IResponseRefreshAuthResult GetRefreshAuthResult(ILogisticsAuthInfo AuthInfo)
        {
            #region 创建请求
            // Mirrors GetAuthResult but uses the refresh_token grant with the stored RefreshToken.
            // A blank token fails before any request is made.
            string refreshToken = (CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "RefreshToken"));
            if (string.IsNullOrWhiteSpace(refreshToken))
            {
                return new ResponseRefreshAuthResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "RefreshToken不存在"
                };
            }
            var requestHead = new RequestHeadData()
            {
                ContentType = "application/x-www-form-urlencoded"
            };
            var requestUrl = CompanyInfo.Service.VerifyUri;
            var config = DeveloperConfig.Create(requestUrl);
            var requestData = string.Format("client_id={0}&client_secret={1}&grant_type=refresh_token&refresh_token={2}&redirect_uri={3}",
                config.AppKey, config.AppSecret, refreshToken, config.CallbackUrl);
            #endregion
            #region 获取Response
            try
            {
                var response = HTTP.RequestLogisticsInfo.HttpWebClient(requestUrl, requestHead, requestData);
                var jsonObject = JObject.Parse(Encoding.UTF8.GetString(response));
                return new ResponseRefreshAuthResult()
                {
                    IsSuccess = true,
                    ResultData = new List<ConfigInfo>()
                    {
                        new ConfigInfo(){Identity = "AccessToken", ConfigValue = jsonObject["access_token"].Value<string>()},
                        new ConfigInfo(){Identity = "RefreshToken", ConfigValue = jsonObject["refresh_token"].Value<string>()}
                    }
                };
            }
            catch (WebException webE)
            {
                // Unlike GetAuthResult, only the message is copied here and the error code is
                // dropped.
                ResponseErrorInfo error = FourPXOverseasNewErrorResolver.WebExceptionResolver(webE);
                return new ResponseRefreshAuthResult()
                {
                    IsSuccess = false,
                    ErrorMessages = error?.ErrorMessages
                };
            }
            #endregion
        }

        /// <summary>
        /// 创建订单提交结果
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            try
            {
                #region 获取Json数据
                // GetJsonData throws for a disallowed consignment and stock-quality pair; the
                // catch below turns that into a failed result carrying its message.
                string jsonData = GetJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                #endregion
                #region 获取Response
                // The request body and raw response are logged before parsing, so a response that
                // fails to parse is still recorded.
                string result = Request(AuthInfo, CompanyInfo.Service.SubmitUri, Submit_Method, jsonData);
                CompanyInfoHelper.LogAsyncObjData(data, jsonData, result);

                var jJson = JObject.Parse(result);
                // On result 1, the tracking number comes from data.4px_tracking_no. PackageNumber
                // is returned as both refresh and print number because the order was sent under
                // that value as from_order_id.
                int resultCode = jJson.Value<int>("result");
                if (resultCode.Equals(1))
                {
                    string trackingNo = jJson["data"]["4px_tracking_no"].Value<string>();
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = trackingNo,
                        RefreshNo = data.OrderInfo.PackageNumber,
                        PrintNo = data.OrderInfo.PackageNumber
                    };
                }
                else
                {
                    ResponseErrorInfo error = FourPXOverseasNewErrorResolver.ErrorResolver(jJson);
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = error?.ErrorMessages,
                        IsNeedRefreshAuth = error?.ErrorCode == "invalid_token"
                    };
                }
                #endregion
            }
            catch (Exception e)
            {
                string errMsg = e.Message;
                #region WebException解析
                // For exceptions that are not WebException the cast gives null. Whenever the
                // resolver yields no error, the exception's own message is kept.
                ResponseErrorInfo error = FourPXOverseasNewErrorResolver.WebExceptionResolver(e as WebException);
                if (error != null)
                {
                    errMsg = error.ErrorMessages;
                }
                #endregion
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = errMsg
                };
            }
        }

        /// <summary>
        /// 获取订单提交Json
        /// </summary>
        /// <param name="channelCode"></param> 
        /// <param name="order"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        static string GetJsonData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Both values come from the per-request config entries. Consignment type "S" requires
            // stock quality "G"; for example, "S" with any other stock quality throws before any
            // JSON is built.
            var consignmentType = CompanyInfoConfig.TryGetValue(configValues, "ConsignmentType");
            var stockType = CompanyInfoConfig.TryGetValue(configValues, "StockQuality");
            if (consignmentType == "S" && stockType != "G")
            {
                throw new Exception("如果选择是标准出库，SKU的库存质量只能选择良好");
            }

            // The channel code has the form built in GetLogisticsChannels, warehouse code then '&'
            // then product code. For example, "WH1&P2" splits into WarehouseCode "WH1" and
            // ChannelCode "P2".
            var numbers = DataConvert.OverseasChannelCodeSplit(channelCode, '&');

            ArrayList goods = new ArrayList();
            // One goods line per order detail, keyed by SKU code, and every line carries the same
            // stock quality.
            foreach (var o in order.OrderDetails)
            {
                goods.Add(new
                {
                    uniquecode = o.SkuCode,
                    quantity = o.Quantity,
                    stock_quality = stockType
                });
            }

            // The product code is sent as an object that wraps a field of the same name, not as a
            // plain string. The address is Address1 and Address2 joined by a single space.
            string json = JsonConvert.SerializeObject(new
            {
                from_order_id = order.PackageNumber, //订单主键
                warehouse_code = numbers.WarehouseCode, //仓库代码
                manifest_scenario = consignmentType, //出库类型标识
                logistics_product_code = new
                {
                    logistics_product_code = numbers.ChannelCode
                },
                recipients = new
                {
                    country_code = order.CountryCode, //国家编码
                    state = order.Province,//州/省
                    city = order.City,//城市
                    zip_code = order.PostCode,//邮编
                    address = order.Address1 + " " + order.Address2,//地址
                    first_name = order.Contact,//联系人
                    phone = order.PhoneOrTel,//（phone，telephone至少包含一个字段）
                    email = order.Email,//邮箱
                },
                goods
            });
            return json;
        }


        #endregion
        /// <summary>
        /// 获取物流跟踪号
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            #region 获取json数据
            // The lookup key is from_order_id, which is the PackageNumber that GetSubmitData
            // returned as RefreshNo.
            string json = JsonConvert.SerializeObject(new
            {
                from_order_id = data.RefreshNo
            });
            #endregion
            #region 获取Response

            string result = Request(AuthInfo, CompanyInfo.Service.QueryUri, Refresh_Method, json);
            var resultJson = JObject.Parse(result);
            int resultCode = resultJson.Value<int>("result");
            if (resultCode.Equals(1))
            {
                // The orders sit under data.data, and only the first entry's shipping_no is taken
                // as the tracking number.
                var list = resultJson["data"]["data"].Value<JArray>();
                if (list != null && list.Count > 0)
                {
                    string trackingNo = list[0]["shipping_no"].Value<string>();
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        RefreshNo = data.RefreshNo,
                        TrackingNo = trackingNo,
                        IsSuccess = true
                    };
                }
            }
            // Reached both when result is not 1 and when the list is empty, so an order that has
            // no shipping number yet also comes back as a failure.
            ResponseErrorInfo error = FourPXOverseasNewErrorResolver.ErrorResolver(resultJson);
            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
            {
                IsNeedRefreshAuth = error?.ErrorCode == "invalid_token",
                ErrorCode = error?.ErrorCode,
                ErrorMessages = error?.ErrorMessages,
                IsSuccess = false
            };
            #endregion
        }

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // One product query is sent per warehouse after the warehouse query, so three
            // warehouses cost four requests in all.
            var channels = GetWareHouses(AuthInfo);
            List<JsonChannel> list = new List<JsonChannel>();
            foreach (var wareHouse in channels)
            {
                var code = wareHouse.Code;
                var title = wareHouse.Title;
                // The dash is added only when the warehouse has a name. Warehouse "A" with product
                // "B" gives title "A-B", while a blank name gives just "B".
                if (!string.IsNullOrWhiteSpace(title))
                {
                    title += "-";
                }
                // Every warehouse is queried with the same fixed filter, and only warehouse_code
                // changes.
                var json = JsonConvert.SerializeObject(new { warehouse_code = code, region_code = "end", upstream_service = "F" });
                string result = Request(AuthInfo, CompanyInfo.Service.QueryChannelUri, LogisticsChannel_Method, json);
                var resultJson = JObject.Parse(result);

                var resultCode = resultJson.Value<int>("result");
                if (resultCode.Equals(1))
                {
                    var ja = resultJson["data"].Value<JArray>();
                    foreach (var jt in ja)
                    {
                        var model = new JsonChannel()
                        {
                            Code = code + "&" + jt.Value<string>("logistics_product_code"),
                            Title = title + jt.Value<string>("logistics_product_name_cn")
                        };
                        list.Add(model);
                    }
                }
                else
                {
                    // A failure for any single warehouse aborts the whole listing, and the
                    // channels already collected are discarded.
                    throw new Exception(FourPXOverseasNewErrorResolver.ErrorResolver(resultJson)?.ErrorMessages);
                }
            }

            return list;
        }

        /// <summary>
        /// 获取仓库
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        private static List<JsonChannel> GetWareHouses(ILogisticsAuthInfo AuthInfo)
        {
            // The body is empty, so the signature covers only the query parameters and the app
            // secret.
            var json = string.Empty;
            string result = Request(AuthInfo, CompanyInfo.Service.QueryChannelUri, WareHouse_Method, json);
            var resultJson = JObject.Parse(result);

            var resultCode = resultJson.Value<int>("result");
            if (resultCode.Equals(1))
            {
                var warehouseList = new List<JsonChannel>();
                var list = resultJson["data"].Value<JArray>();
                foreach (var jt in list)
                {
                    var code = jt.Value<string>("warehouse_code");
                    var model = new JsonChannel()
                    {
                        Code = code,
                        Title = jt.Value<string>("warehouse_name_cn")
                    };
                    // Duplicate warehouse codes are dropped and the first entry's name is kept.
                    // The Exists check is linear, so the whole loop is quadratic in the list size.
                    if (!warehouseList.Exists(x => x.Code == code))
                    {
                        warehouseList.Add(model);
                    }
                }
                return warehouseList;
            }
            else
            {
                throw new Exception(FourPXOverseasNewErrorResolver.ErrorResolver(resultJson)?.ErrorMessages);
            }
        }

        /// <summary>
        /// Sends one signed API call: it builds the public parameters, signs them together with the
        /// body, and posts the body as JSON. It returns the response decoded as UTF-8 and does not
        /// catch WebException.
        /// </summary>
        static string Request(ILogisticsAuthInfo AuthInfo, string requestUrl, string method, string data)
        {
            #region 创建请求
            var requestHead = new RequestHeadData()
            {
                ContentType = "application/json"
            };
            // The access token is appended to the URL after the signature is computed, so it is
            // not part of the signed text.
            string sissionKey = (CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccessToken"));
            var config = DeveloperConfig.Create(requestUrl);
            // Seconds since the Unix epoch in UTC, truncated to a whole number; for example, ten
            // seconds after the epoch gives "10".
            var timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
            var requestData =
                $"app_key={config.AppKey}&format=json&method={method}&timestamp={timestamp}&v=1.0";

            // Every '&' and '=' is removed from the parameter string, and the body and app secret
            // are appended before MD5 over UTF-8. For example,
            // "app_key=K&format=json&method=M&timestamp=T&v=1.0" becomes
            // "app_keyKformatjsonmethodMtimestampTv1.0" followed by the body and the secret, so
            // the parameter order and the exact body bytes must match what is sent.
            string signText = DataConvert.StringToMD5(
                requestData.Replace("&", "").Replace("=", "") + data + config.AppSecret, Encoding.UTF8);
            string path = requestUrl + "?" + requestData + "&sign=" + signText + "&access_token=" + sissionKey;

            #endregion
            var result = HTTP.RequestLogisticsInfo.HttpWebClient(path, requestHead, data);
            return Encoding.UTF8.GetString(result);
        }
    }
}
