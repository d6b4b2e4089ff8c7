/*
 * Talks to the CydaTix overseas-warehouse HTTP API, sending form-encoded requests and reading JSON
 * replies. Submitting an order first derives an MD5 signature from the account id and password in
 * the auth info. It then builds a URL-encoded form from the order and the split channel code,
 * posts it to the submit URI held in the static CompanyInfo, and maps the reply's message and
 * waybill number to a result. Channel listing signs its requests the same way but calls fixed
 * depot and model endpoints, so it never reads CompanyInfo. CompanyInfo must be set, as the
 * provider constructor does, before any submit.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.CydaTixHWC
{
    /// <summary>
    /// 捷网E策通海外仓系统
    /// </summary>
    public static class CydaTixHWCSystem
    {
        /// <summary>
        ///     公司信息
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        #region Public Method

        /// <summary>
        ///     创建物流订单
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data">接口提交数据</param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Counts failed attempts. The loop ends only through a return, which allows one retry
            // when the error message mentions 404.
            int nError = 0;
            do
            {
                var clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
                // The signature is the MD5 of the account id followed directly by the password,
                // both read from the auth info. It is sent both in the headers and in the form
                // body.
                var md5 =
                    (clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"))
                            .StringToMD5(Encoding.UTF8);
                var requestData = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo, clientId, md5);

                var postHeaderCollection = new WebHeaderCollection
                {
                    {"Host", "api.j-net.cn"},
                    {"clientId", clientId},
                    {"md5", md5},
                    {"Accept-Language", "zh-CN,zh;q=0.9"},
                    {"Origin", "http://api.j-net.cn"},
                    {"Accept-Encoding", "gzip, deflate"},
                    {"User-Agent", "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/67.0.3396.62 Safari/537.36"},
                    {"Referer", "http://api.j-net.cn/swagger-ui.html"}
                };

                try
                {
                    // The same form string goes out twice: appended to the submit URI as a query
                    // string, and as the POST body.
                    var returnData = RequestLogisticsInfo.HttpPost(CompanyInfo.Service.SubmitUri + "?" + requestData, postHeaderCollection, requestData);
                    var result = Encoding.UTF8.GetString(returnData);
                    // The logged copy swaps the signature for asterisks. With an empty signature
                    // the request is logged unchanged.
                    CompanyInfoHelper.LogAsyncObjData(data, string.IsNullOrEmpty(md5) ? requestData : requestData.Replace("md5=" + md5, "md5=***"), result);

                    var model = JObject.Parse(result);

                    // An empty or whitespace message means success, and the tracking number is
                    // read from data.waybillNum. Any non-empty message is returned as the error
                    // text.
                    if (string.IsNullOrWhiteSpace(model["message"].Value<string>()))
                    {
                        string trackingno = model["data"]["waybillNum"].Value<string>();
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = trackingno
                        };
                    }
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = model["message"].Value<string>()
                    };
                }
                catch (Exception ex)
                {
                    // Any exception from the request, the decoding or the JSON parsing lands here.
                    // On a first failure with 404 in its message, nError becomes 1, which is below
                    // 2, so the loop rebuilds the form and posts again. A second failure makes
                    // nError 2 and returns the message as a failed result, as does any first
                    // failure without 404.
                    nError++;
                    if (ex.Message.Contains("404") && nError < 2)
                    {
                        continue;
                    }
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = ex.Message
                    };
                }
            } while (true);
        }

        #endregion Public Method

        #region System JOSN DATA 系统专有

        /// <summary>
        ///     捷网E策通海外仓系统专有数据
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="orderInfo"></param>
        /// <param name="configValues"></param>
        /// <param name="clientId"></param>
        /// <param name="pwdMd5"></param>
        /// <returns></returns>
        private static string GetSystemJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues, string clientId, string pwdMd5)
        {
            // Splits the channel code on '&' into channel and warehouse parts.
            // GetLogisticsChannels builds its codes as depot code, '&', then model name, which is
            // the shape this split takes apart.
            var channelModel = DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            var orderCode = orderInfo.PackageNumber;
            // Channels whose name contains this marker send the online order number as referNo
            // instead of the package number.
            if (channelModel.ChannelCode.Contains("菜鸟官方配"))
            {
                orderCode = orderInfo.OnlineOrderNo;
            }
            string request = string.Empty;
            request += "model=" + UrlEncode(channelModel.ChannelCode) + "&";
            request += "depot=" + UrlEncode(channelModel.WarehouseCode) + "&";
            request += "insuraned=" + UrlEncode(CompanyInfoConfig.TryGetValue(configValues, "IsInsure")) + "&";
            request += "referNo=" + orderCode + "&";
            request += "memo=" + UrlEncode(orderInfo.OrderRemark) + "&";
            request += "receiverName=" + UrlEncode(orderInfo.Contact) + "&";
            request += "receiverAddr=" + UrlEncode(orderInfo.Address) + "&";
            request += "receiverCity=" + UrlEncode(orderInfo.City) + "&";
            request += "receiverPostcode=" + UrlEncode(orderInfo.PostCode) + "&";
            request += "receiverProvince=" + UrlEncode(orderInfo.Province) + "&";
            request += "receiverPhone=" + UrlEncode(orderInfo.Tel) + "&";
            request += "receiverSms=" + UrlEncode(orderInfo.Phone) + "&";
            request += "receiverCountry=" + UrlEncode(orderInfo.CountryCode) + "&";
            request += "clientId=" + UrlEncode(clientId) + "&";
            request += "source=" + UrlEncode("全球海外仓") + "&";
            // The signature is the last fixed field, so each order line starts with its own '&'.
            // For two lines the tail reads
            // &sendoutItemList%5B0%5D.sku=…&sendoutItemList%5B0%5D.quantity=…&sendoutItemList%5B1%5D.sku=…,
            // because the index brackets are percent-encoded too.
            request += "md5=" + UrlEncode(pwdMd5);
            for (int i = 0; i < orderInfo.OrderDetails.Count; i++)
            {
                var detailTemp = orderInfo.OrderDetails[i];
                request += "&";
                request += "sendoutItemList" + UrlEncode("[" + i + "]") + ".sku=" + UrlEncode(detailTemp.SkuCode) + "&";
                request += "sendoutItemList" + UrlEncode("[" + i + "]") + ".quantity=" + UrlEncode(detailTemp.Quantity.ToString());
            }
            return request;
        }

        /// <summary>
        /// Percent-encodes text byte by byte over its UTF-8 form. It keeps only letters, digits and
        /// -_.~ and writes every other byte as %XX in uppercase hex, so "a b" becomes "a%20b" and
        /// "é" (bytes C3 A9) becomes "%C3%A9". Null, empty or whitespace-only input is returned
        /// unchanged, so a null field adds nothing after its '=' and blank spaces stay raw.
        /// </summary>
        private static string UrlEncode(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                StringBuilder builder = new StringBuilder();
                byte[] btts = Encoding.UTF8.GetBytes(data);
                foreach (byte b in btts)
                {
                    char c = (char)b;
                    if (("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~").IndexOf(c) != -1)
                    {
                        builder.Append(c);
                    }
                    else
                    {
                        builder.Append("%" + string.Format(CultureInfo.InvariantCulture, "{0:X2}", (int)c));
                    }
                }
                return builder.ToString();
            }
            return data;
        }

        #endregion System JOSN DATA 系统专有

        #region 物流渠道

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // Lists channels in two stages: first the depots, then for each depot the models
            // offered with type=1, giving one channel per depot-model pair. For example, a depot
            // with code D1 and name X offering model M gives Code "D1&M" and Title "X-M".
            var clientId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
            var md5 = (clientId + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd")).StringToMD5(Encoding.UTF8);
            var warehouse = new List<JsonChannel>();
            var atore = new Dictionary<string, string>();
            using (var client = new WebClient())
            {
                client.Headers["Host"] = "api.j-net.cn";
                client.Headers["clientId"] = clientId;
                client.Headers["md5"] = md5;
                client.Headers["Accept-Language"] = "zh-CN,zh;q=0.9";

                var byteArray = client.DownloadData("http://api.j-net.cn/take/depot");
                JObject portModel = JObject.Parse(Encoding.UTF8.GetString(byteArray));
                // Only the exact message "授权失败" aborts the listing, with an exception carrying
                // that message. Any other message still goes on to read the data array.
                if (portModel["message"].Value<string>() != "授权失败")
                {
                    foreach (var pmodel in portModel["data"].Value<JArray>())
                    {
                        var depot = pmodel.Value<string>("depot");
                        var depotCode = pmodel.Value<string>("depotCode");
                        // Dictionary.Add throws on a repeated depot code, which ends the whole
                        // listing.
                        atore.Add(depotCode, depot);
                    }
                }
                else
                    throw new Exception(portModel["message"].Value<string>());

            }

            foreach (var vmodel in atore)
            {
                using (var client = new WebClient())
                {
                    client.Headers["Host"] = "api.j-net.cn";
                    client.Headers["clientId"] = clientId;
                    client.Headers["md5"] = md5;
                    client.Headers["Accept-Language"] = "zh-CN,zh;q=0.9";
                    string url = "http://api.j-net.cn/take/model?depot=" + vmodel.Key + "&type=1";
                    var byteArray = client.DownloadData(url);
                    JObject modelModel = JObject.Parse(Encoding.UTF8.GetString(byteArray));
                    // A depot whose model reply has a non-empty message is skipped without error,
                    // so the result can be partial or empty.
                    if (string.IsNullOrWhiteSpace(modelModel["message"].Value<string>()))
                    {
                        foreach (var mmodel in modelModel["data"].Value<JArray>())
                        {
                            var model = mmodel.Value<string>("model");
                            warehouse.Add(new JsonChannel { Code = vmodel.Key + "&" + model, Title = vmodel.Value + "-" + model });
                        }
                    }
                }
            }
            return warehouse;
        }

        #endregion
    }
}
