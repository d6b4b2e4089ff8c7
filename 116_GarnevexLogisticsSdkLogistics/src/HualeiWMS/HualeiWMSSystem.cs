/*
 * Static client for a warehouse API in which every operation is one POST of a signed JSON envelope
 * to CompanyInfo.Service.ApiUri, with the operation named by a method string such as
 * createAuditOrder, searchOrder, getWarehouse or getShipway. Request reads partnercode and token
 * from the auth config, GenerateParameter wraps the body with a timestamp and an uppercase MD5
 * sign, and each caller parses the reply as a JObject, treating code 200 as success. A channel
 * code is a warehouse code and a ship-way code joined by '&': GetLogisticsChannels builds it and
 * GetSubmitData splits it again. CompanyInfo is static and must be set before any call, because
 * every call reads its ApiUri.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.HualeiWMS
{
    internal static class HualeiWMSSystem
    {
        // 公司信息
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// Serves two roles: it separates the parts of a channel code and joins the fields that are
        /// signed.
        /// </summary>
        private const char SPLIT = '&';

        /// <summary>
        /// 获取提交数据
        /// </summary>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // 物流渠道
            var arr = data.ChannelCode.Split(new[] { SPLIT }, StringSplitOptions.RemoveEmptyEntries);
            // Because of RemoveEmptyEntries, "W1&" or "&EXP" gives one part and is rejected here,
            // while "W1&EXP&X" is accepted as warehouse W1 with ship way EXP, and the extra part
            // is ignored.
            if (arr.Length < 2)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "(" + data.ChannelCode + ")渠道编码不正确"
                };
            }
            // 仓库
            var warehouseCode = arr[0];
            // 快递
            var shipWayCode = arr[1];

            // The order type is always "Other", and each item carries only its SKU and quantity.
            var requestBody = new
            {
                bizInParams = new
                {
                    partnerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "partnercode"),
                    warehouseCode,
                    referenceNo = data.OrderInfo.PackageNumber,
                    orderType = "Other",
                    shipWayCode
                },
                receiver = new
                {
                    name = data.OrderInfo.Contact,
                    address1 = data.OrderInfo.Address1,
                    address2 = data.OrderInfo.Address2,
                    city = data.OrderInfo.City,
                    provinceOrState = data.OrderInfo.Province,
                    countryCode = data.OrderInfo.CountryCode,
                    zipCode = data.OrderInfo.PostCode,
                    homephoneNo = data.OrderInfo.Tel,
                    phoneNo = data.OrderInfo.Phone,
                    taxno = data.OrderInfo.TaxId
                },
                items = data.OrderInfo.OrderDetails.Select(p => new
                {
                    skuCode = p.SkuCode,
                    quantity = p.Quantity,
                }).ToList()
            };

            // Goes through Request with logging on, so both the signed envelope and the raw reply
            // are logged.
            var retObj = JObject.Parse(Request(AuthInfo, CompanyInfo.Service.ApiUri, "createAuditOrder", requestBody));
            if (retObj.Value<string>("code").Equals("200"))
            {
                string code;

                // When the WaybillNumberAcquisition config is "TO", the service transfer number is
                // used as the tracking number; otherwise trackingNo is used. GetRefreshData
                // applies the same rule, so both paths report the same kind of number.
                if (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "WaybillNumberAcquisition") == "TO")
                {
                    code = retObj["data"].Value<string>("serviceTransferNo");
                }
                else
                {
                    code = retObj["data"].Value<string>("trackingNo");
                }

                // The warehouse order number serves as print number; the package number sent as
                // referenceNo serves as refresh number, since the refresh step queries by reference number.
                var no = retObj["data"].Value<string>("orderNo");
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = true,
                    TrackingNo = code,
                    RefreshNo = data.OrderInfo.PackageNumber,
                    PrintNo = no
                };
            }
            // On failure the top-level msg from the server is returned unchanged.
            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = retObj.Value<string>("msg")
            };
        }

        /// <summary>
        /// Searches by the package number that GetSubmitData stored as RefreshNo.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            var requestBody = new
            {
                referenceNos = new string[] { data.RefreshNo }
            };

            var retObj = JObject.Parse(Request(AuthInfo, CompanyInfo.Service.ApiUri, "searchOrder", requestBody));
            if (retObj.Value<string>("code").Equals("200"))
            {
                var arrData = retObj.Value<JArray>("data");
                if (arrData != null && arrData.Count > 0)
                {
                    // Only one reference number is sent, so only the first entry of the result
                    // array is read.
                    var refOrder = arrData[0];
                    // Each entry has its own success flag. A failed entry reports its
                    // errorMessage, not the top-level msg.
                    if (refOrder.Value<bool>("success"))
                    {
                        string code;

                        if (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "WaybillNumberAcquisition") == "TO")
                        {
                            code = refOrder.Value<string>("serviceTransferNo");
                        }
                        else
                        {
                            code = refOrder.Value<string>("trackingNo");
                        }

                        // Here the print number is the reference number, not the warehouse orderNo
                        // that GetSubmitData returns.
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = code,
                            RefreshNo = data.RefreshNo,
                            PrintNo = data.RefreshNo
                        };
                    }
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = refOrder.Value<string>("errorMessage")
                    };
                }
            }
            // Reached when the code is not 200, or when it is 200 but the data array is missing or
            // empty. In that second case the top-level msg is reported.
            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = retObj.Value<string>("msg")
            };
        }

        /// <summary>
        /// Calls getWarehouse without logging, only to test the credentials. Success returns null,
        /// and failure throws with the server message.
        /// </summary>
        public static IResponseAuthResult GetAuthResult(ILogisticsAuthInfo AuthInfo)
        {
            var token = JObject.Parse(Request(AuthInfo, CompanyInfo.Service.ApiUri, "getWarehouse", string.Empty, false));
            if (token.Value<int>("code").Equals(200))
            {
                return null;
            }
            throw new Exception(token.Value<string>("msg"));
        }

        /// <summary>
        /// For a warehouse "W1" named "North" and a ship way "EXP" named "Express", this yields
        /// Code "W1&amp;EXP" and Title "North-Express". If the warehouse name is blank, the title
        /// is just the ship-way name.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            var list = new List<JsonChannel>();
            var retObj = JObject.Parse(Request(AuthInfo, CompanyInfo.Service.ApiUri, "getShipway", string.Empty, false));
            if (retObj.Value<int>("code").Equals(200))
            {
                foreach (var item in retObj["data"].Value<JArray>())
                {
                    var warehouseCode = item.Value<string>("warehouseCode");
                    var warehouseName = item.Value<string>("warehouseName");
                    if (!string.IsNullOrWhiteSpace(warehouseName))
                    {
                        warehouseName += "-";
                    }

                    list.Add(new JsonChannel
                    {
                        Code = warehouseCode + SPLIT + item.Value<string>("code"),
                        Title = warehouseName + item.Value<string>("name")
                    });
                }
                return list;
            }
            throw new Exception(retObj.Value<string>("msg"));
        }

        /// <summary>
        /// Posts to the given URL, decodes the reply as UTF-8 and, unless isLog is false, logs the
        /// request body and the reply under "HualeiWMSSystem." plus the company code.
        /// </summary>
        private static string Request(ILogisticsAuthInfo AuthInfo, string url, string method, object obj, bool isLog = true)
        {
            var partnerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "partnercode");
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token");
            var body = GenerateParameter(method, partnerCode, token, obj);
            var retJson = RequestLogisticsInfo.HttpWebClient(url, new RequestHeadData
            {
                ContentType = "application/json"
            }, body);
            var str = System.Text.Encoding.UTF8.GetString(retJson);
            if (isLog)
            {
                CompanyInfoHelper.LogAsyncObjData(nameof(HualeiWMSSystem) + "." + CompanyInfo.Code.ToString(), body, str);
            }
            return str;
        }

        /// <summary>
        /// The sign is the MD5 of timestamp, method, partner code and token joined by '&amp;', then
        /// uppercased. The timestamp is local time in "yyyy-MM-dd HH:mm:ss" format and is sent
        /// alongside the sign so the server can rebuild it. For getWarehouse and getShipway,
        /// reqBody is an empty string.
        /// </summary>
        private static string GenerateParameter(string method, string partnerCode, string token, object reqBody)
        {
            var now = DateTime.Now;
            var timestamp = now.ToString("yyyy-MM-dd HH:mm:ss");
            var sign = (timestamp + SPLIT + method + SPLIT + partnerCode + SPLIT + token).StringToMD5(System.Text.Encoding.UTF8);
            return JsonConvert.SerializeObject(new
            {
                timestamp,
                partnerCode,
                method,
                sign = sign.ToUpper(),
                reqBody
            });
        }
    }
}
