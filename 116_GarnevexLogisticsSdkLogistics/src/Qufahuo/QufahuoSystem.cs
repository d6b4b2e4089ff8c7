/*
 * Sends orders to a carrier's HTTP JSON API, refreshes their tracking numbers, fetches shipping
 * labels and lists the carrier's channels. Each operation builds a JSON body and a plain-text sign
 * string, then passes both to Request, which adds the UserToken header and an uppercased MD5 of
 * the sign and POSTs the body. Submit and refresh return a print number of the form
 * package:tracking:country, and the label path splits that same string back into its three parts.
 * Every operation reads endpoint URIs from the static CompanyInfo, so it must be assigned before
 * any call. Submit, refresh and label calls return carrier errors as failed results, while channel
 * listing throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Qufahuo
{
    /// <summary>
    /// 揽件侠系统
    /// </summary>
    public static class QufahuoSystem
    {
        /// <summary>
        /// Shared by every call: the Service URIs pick each endpoint and Code tags results. It is
        /// read even inside the catch blocks, so a null value there throws out of the method
        /// instead of producing a failed result.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        #region 提交数据unicode

        /// <summary>
        /// 提交订单，返回物流信息
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Any exception in this block becomes an SDK.Error result carrying ex.Message. That
            // covers a non-numeric config value in GetSystemJsonData, a failed HTTP call and
            // unparsable JSON.
            try
            {
                var requestJson = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                // The sign is built from the same order fields that go into the body; Request
                // hashes it, so it is passed here unhashed.
                var sign = GetSign(AuthInfo,data.ChannelCode, data.OrderInfo);
                var responseJson = Request(AuthInfo,CompanyInfo.Service.SubmitUri, requestJson, sign);
                CompanyInfoHelper.LogAsyncObjData(
                    data,
                    requestJson,
                    responseJson);
                var jo = JObject.Parse(responseJson);
                if (jo["success"].Value<bool>())
                {
                    var trackingNo = jo["logistics_no"].Value<string>();
                    // The parts are joined with ':' so that GetPrintResult(AuthInfo, data,
                    // printNo) can split them back. For example, package P100, tracking TN9 and
                    // country US give "P100:TN9:US".
                    var printNo = data.OrderInfo.PackageNumber + ":" + trackingNo + ":" + data.OrderInfo.CountryCode;
                    return new ResponseSubResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        RefreshNo = data.OrderInfo.PackageNumber,
                        PrintNo = printNo,
                        TrackingNo = trackingNo,
                        IsSuccess = true,
                    };
                }
                else
                {
                    // A carrier-side failure keeps the carrier's own code and msg, unlike the
                    // SDK.Error code used for exceptions.
                    return new ResponseSubResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = jo["code"].Value<string>(),
                        ErrorMessages = jo["msg"].Value<string>()
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(CompanyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = "SDK.Error",
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// 刷新面单号
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "UserToken");
                // The refresh sign is the token, channel code and RefreshNo joined with no
                // separators, for example tokenABC + CH1 + P100 gives "tokenABCCH1P100".
                var sign = token + data.ChannelCode + data.RefreshNo;

                var requestJson = JsonConvert.SerializeObject(new
                {
                    channelCode = data.ChannelCode,
                    packageNumber = data.RefreshNo
                });
                var responseJson = Request(AuthInfo,CompanyInfo.Service.QueryUri, requestJson, sign);
                CompanyInfoHelper.LogAsyncObjData(
                    data,
                    requestJson,
                    responseJson);
                var jo = JObject.Parse(responseJson);
                if (jo["success"].Value<bool>())
                {
                    var trackingNo = jo["logistics_no"].Value<string>();
                    // The result is built from data.OrderInfo rather than from RefreshNo, so a
                    // null OrderInfo throws here and falls into the SDK.Error catch.
                    var printNo = data.OrderInfo.PackageNumber + ":" + trackingNo + ":" + data.OrderInfo.CountryCode;
                    return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        RefreshNo = data.OrderInfo.PackageNumber,
                        PrintNo = printNo,
                        TrackingNo = trackingNo,
                        IsSuccess = true,
                    };
                }
                else
                {
                    return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = jo["code"].Value<string>(),
                        ErrorMessages = jo["msg"].Value<string>()
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = "SDK.Error",
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// 获取打印结果[面单]
        /// </summary>
        /// <returns></returns>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // Flattens the print numbers of every PrintDatas entry into one array in order. A null
            // PrintDatas yields null, which is rejected just below.
            var printNos = data.PrintDatas?.SelectMany(p => p.PrintNos).ToArray();
            if (printNos == null || printNos.Length < 1)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "打印单号不能为空"
                };
            }
            // With a single number, the carrier result is returned as is, so a URL-type label
            // reaches the caller as a Url and is not downloaded.
            if (printNos.Length == 1)
            {
                return GetPrintResult(AuthInfo, data, printNos[0]);
            }

            //获取多个
            var byteBuffers = new List<byte[]>();
            foreach (var printNo in printNos)
            {
                // The first failing number aborts the whole batch and returns that failure,
                // discarding any labels already collected.
                var tempResult = GetPrintResult(AuthInfo, data, printNo);
                if (!tempResult.IsSuccess)
                {
                    return tempResult;
                }
                if (!string.IsNullOrWhiteSpace(tempResult.Url))
                {
                    // Waits one second before each URL download, so a batch of n URL labels takes
                    // at least n seconds.
                    Thread.Sleep(1000);
                    using (var wc = new WebClient())
                    {
                        try
                        {
                            byteBuffers.Add(wc.DownloadData(tempResult.Url));
                            // The continue skips the ByteBuffer check below, because a URL result
                            // has already contributed its downloaded bytes.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            return new ResponsePrintResult()
                            {
                                IsSuccess = false,
                                ErrorCode = "Download.Url.Error",
                                ErrorMessages = $"SDK.{ex.Message}"
                            };
                        }
                    }
                }
                if (tempResult.ByteBuffer != null)
                {
                    byteBuffers.Add(tempResult.ByteBuffer);
                }
            }
            // The label bytes are joined end to end in request order, for example buffers of 10
            // and 20 bytes give one 30-byte buffer; a result with neither Url nor bytes adds
            // nothing.
            return new ResponsePrintResult()
            {
                IsSuccess = true,
                ByteBuffer = byteBuffers.SelectMany(p => p).ToArray()
            };

        }

        /// <summary>
        /// 获取打印结果[面单]
        /// </summary>
        /// <returns></returns>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data,
            string printNo)
        {
            // Index 0 is the package number, 1 the tracking number and 2 the country code, as
            // written by submit and refresh. Fewer than three parts is rejected without any HTTP
            // call.
            var strs = printNo.Split(':');
            if (strs == null || strs.Length < 3)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorCode = "SDK.Error",
                    ErrorMessages = "SDK.打印单号格式有问题[" + printNo + "]"
                };
            }
            var isPaoc = CompanyInfoConfig.TryGetValue(data.ConfigInfos,"IsPaoc");
            var isPcd = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "IsPcd");
            var printType = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType");
            // The body is serialized before the try, so only failures from the token lookup onward
            // become SDK.Error results.
            var requestJson = JsonConvert.SerializeObject(new
            {
                packageNumber = strs[0],
                channelCode = data.ChannelCode,
                logisticsNo = strs[1],
                countryCode = strs[2],
                isPaoc = isPaoc,
                isPcd = isPcd,
                printType = printType
            });

            try
            {
                var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "UserToken");
                // The label sign is the token, channel code, package number and tracking number
                // joined with no separators.
                var sign = token + data.ChannelCode + strs[0] + strs[1];

                var responseJson = Request(AuthInfo,CompanyInfo.Service.PrintUri, requestJson, sign);
                CompanyInfoHelper.LogAsyncObjData(
                    data,
                    requestJson,
                    responseJson);
                var jo = JObject.Parse(responseJson);
                if (jo["success"].Value<bool>())
                {
                    // Type "1" means the carrier returned a URL; any other type is read as a
                    // base64 label. A missing type or invalid base64 throws and is reported as
                    // SDK.Error.
                    if (jo["type"].Value<string>().Equals("1"))  //如果返回的url 打印
                    {
                        var url = jo["url"].Value<string>();
                        return new ResponsePrintResult()
                        {
                            IsSuccess = true,
                            Url = url
                        };
                    }
                    else
                    {
                        var base64 = jo["base64"].Value<string>();
                        return new ResponsePrintResult()
                        {
                            IsSuccess = true,
                            ByteBuffer = Convert.FromBase64String(base64)
                        };
                    }
                }
                else
                {
                    return new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorCode = jo["code"].Value<string>(),
                        ErrorMessages = jo["msg"].Value<string>()
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorCode = "SDK.Error",
                    ErrorMessages = $"SDK.{ex.Message}"
                };
            }
        }

        /// <summary>
        /// 获取可用渠道
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // No body or sign is passed, so Request sends an empty POST without a sign header.
            // There is no try here, so HTTP and parse errors reach the caller.
            var responseJson = Request(AuthInfo,CompanyInfo.Service.QueryChannelUri);
            var jo = JObject.Parse(responseJson);
            if (jo["success"].Value<bool>())
            {
                var result = new List<JsonChannel>();
                foreach (var t in jo["channelInfos"].Value<JArray>())
                {
                    var channel = new JsonChannel()
                    {
                        Code = t.Value<string>("code"),
                        Title = t.Value<string>("cnName")
                    };
                    result.Add(channel);
                }
                return result;
            }
            else
            {
                // A carrier failure is raised as an Exception whose message is the code and msg
                // joined by a full-width colon.
                throw new Exception(
                    jo["code"].Value<string>()
                    + "：" +
                    jo["msg"].Value<string>());
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Concatenates the token and the recipient fields in a fixed order with no separators,
        /// turning a null Address2 into an empty string. Request hashes the result, so changing the
        /// order or the fields changes the sign header.
        /// </summary>
        private static string GetSign(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo)
        {
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "UserToken");
            var sign = token + channelCode
                       + orderInfo.PackageNumber
                       + orderInfo.Contact
                       + orderInfo.CountryCode
                       + orderInfo.Province
                       + orderInfo.City
                       + orderInfo.Address1
                       + (orderInfo.Address2 ?? string.Empty)
                       + "null"
                       + orderInfo.GetTel(4)
                       + orderInfo.Phone
                       + orderInfo.PostCode;
            return sign;
        }

        private static string GetSystemJsonData(string channelCode, OrderInfo orderInfo,
            List<ConfigInfo> configValues)
        {
            var senderInfo = orderInfo.SenderAddress;
            // int.Parse throws FormatException when the value is not numeric; GetSubmitData
            // catches it and returns an SDK.Error result.
            var iCharged = int.Parse(CompanyInfoConfig.TryGetValue(configValues, "Charged"));
            var iItemType = int.Parse(CompanyInfoConfig.TryGetValue(configValues, "ItemType"));
            var iParcelType = int.Parse(CompanyInfoConfig.TryGetValue(configValues, "PracelType"));
            var currency = CompanyInfoConfig.TryGetValue(configValues, "Currency");
            // declareInfos is an ArrayList because anonymous-type properties are read-only; the
            // list itself can still be filled after the object is built.
            var Data = new
            {
                charged = iCharged,  //我司承担运费
                declareType = iItemType, //快件类型
                channelCode = channelCode,
                packageNumber = orderInfo.PackageNumber,
                remark = orderInfo.OrderRemark,
                parcelType = iParcelType,
                taxId = orderInfo.TaxId,
                userToken = "YOUR_USER_TOKEN",
                ioss = orderInfo.IossNumber,
                isTaxed = CompanyInfoConfig.TryGetValue(configValues, "IsTaxed"),
                trackingNumber = orderInfo.TrackingNo,
                totalWeight = orderInfo.TotalDeclareWeight / 1000,
                declareInfos = new ArrayList(),
                receiverInfo = new
                {
                    street = orderInfo.Address1,
                    Street2 = orderInfo.Address2 ?? string.Empty,
                    city = orderInfo.City,
                    name = orderInfo.Contact,
                    countryCode = orderInfo.CountryCode,
                    phone = orderInfo.Phone,
                    tel = orderInfo.GetTel(4),
                    zipCode = orderInfo.PostCode,
                    province = orderInfo.Province,
                    email = orderInfo.Email,
                },
                senderInfo = new
                {
                    street = senderInfo.StreetAddress,
                    city = senderInfo.City,
                    countryCode = senderInfo.CountryCode,
                    phone = senderInfo.Phone,
                    name = senderInfo.Name,
                    zipCode = senderInfo.PostCode,
                    province = senderInfo.Province,
                    tel = senderInfo.Tel,
                }
            };

            // Each order line becomes one declareInfos entry, all sharing the configured currency.
            // An empty OrderDetails sends an empty array.
            foreach (var detail in orderInfo.OrderDetails)
            {
                var tempDetail = new
                {
                    currency = currency,
                    hsCode = detail.HsCode,
                    name = detail.TradeNameCn,
                    nameEn = detail.TradeNameEn,
                    unitPrice = detail.DeclareValue,
                    unitNum = detail.Quantity,
                    sku = detail.SkuCode,
                    weight = detail.DeclareWeight / 1000
                };
                Data.declareInfos.Add(tempDetail);
            }

            var tempStr = JsonConvert.SerializeObject(Data);
            return tempStr;
        }

        private static string Request(ILogisticsAuthInfo AuthInfo, string url, string json = null, string sign = null)
        {
            // The same UserToken value goes into the userToken header and is also the first part
            // of every sign string.
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "UserToken");
            using (var wc = new WebClient())
            {
                wc.Headers["userToken"] = token;
                wc.Headers["Content-Type"] = "application/json;charset=utf-8";
                // A null or blank sign adds no sign header. Otherwise the header holds the UTF-8
                // MD5 from DataConvert.StringToMD5, uppercased.
                if (!string.IsNullOrWhiteSpace(sign?.Trim()))
                {
                    var enSign = DataConvert.StringToMD5(sign, Encoding.UTF8);
                    wc.Headers["sign"] = enSign.ToUpper();
                }
                // A null or blank json sends a zero-length body instead of failing.
                var jsonData = new byte[0];
                if (!string.IsNullOrWhiteSpace(json))
                {
                    jsonData = Encoding.UTF8.GetBytes(json);
                }
                // POSTs the bytes to the URL and decodes the response body as UTF-8; HTTP errors
                // surface as exceptions to the caller.
                return Encoding.UTF8.GetString(wc.UploadData(url, "post", jsonData));
            }
        }

        #endregion
    }
}
