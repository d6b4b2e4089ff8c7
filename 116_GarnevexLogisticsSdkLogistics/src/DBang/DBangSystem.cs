/*
 * Submits an order to the carrier and fetches its label URL through one SOAP endpoint. Both public
 * methods build a JSON payload, wrap it in a SOAP envelope with account credentials through
 * GetOrderData, and post it to CompanyInfo.Service.SubmitUri. The static CompanyInfo field is read
 * on every call, so it must be set before either method runs. The reply is XML whose "response"
 * element holds JSON, and both methods decode success and error details from it in the same way.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;


namespace Garnevex.Logistics.Sdk.Logistics.DBang
{
    /// <summary>
    /// 动邦客户资讯
    /// </summary>
    public static class DBangSystem
    {
        /// <summary>
        /// 客户资讯
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;


        /// <summary>
        /// 预报邮件
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Counts failed attempts. Together with the check in the catch block, this lets a 404
            // failure be retried exactly once.
            var requestCount = 0;
            string label;
            string printParam;
            while (true)
            {
                try
                {
                    // The order JSON is built first and then wrapped in a SOAP envelope under the
                    // "createOrder" service name.
                    label = GetSystemJsonData(data);
                    printParam = GetOrderData(AuthInfo, "createOrder", label);

                    WebHeaderCollection headerCollection = new WebHeaderCollection();
                    headerCollection.Add(HttpRequestHeader.ContentType, "text/xml; charset=utf-8");
                    byte[] resposeData = Common.Common.HTTP.RequestLogisticsInfo.HttpPost(CompanyInfo.Service.SubmitUri, headerCollection, printParam);
                    var result = Encoding.UTF8.GetString(resposeData);
                    // The request and raw reply are logged before any parsing, so a reply that
                    // fails to parse is still recorded.
                    CompanyInfoHelper.LogAsyncObjData(data, printParam, result);
                    var xmlDoc = new XmlDocument();
                    // LoadXml throws on a body that is not XML. The catch below turns that into a
                    // failed result carrying the exception message.
                    xmlDoc.LoadXml(result);
                    // Only the first "response" element is read, and its inner text is parsed as
                    // JSON.
                    var response = xmlDoc.GetElementsByTagName("response");
                    if (response.Count <= 0 || response == null)
                    {
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = "请求错误" };
                    }
                    var jobj = JObject.Parse(response[0].InnerText);
                    // Success is recognised only when "ask" is exactly "Success". Any other value
                    // falls through to the error path.
                    if (jobj["ask"].Value<string>() == "Success")
                    {
                        // "shipping_method_no" becomes the tracking number. "reference_no", which
                        // the request filled from PackageNumber, is returned as both RefreshNo and
                        // PrintNo.
                        var trackingNo = jobj["shipping_method_no"].Value<string>();
                        var orderIdResult = jobj["reference_no"].Value<string>();
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingNo, RefreshNo = orderIdResult, PrintNo = orderIdResult };
                    }
                    // "message" is the base error text. Details are appended after a full-width
                    // comma, so message "x" with an Error of errCode "E1" and errMessage "y"
                    // yields ErrorMessages "x，y" and ErrorCode "E1".
                    var err = jobj["message"].Value<string>();
                    string errcode = string.Empty;
                    // An "Error" object takes precedence. The first printInfo entry of the first
                    // result is consulted only when "Error" is absent.
                    if (jobj["Error"] != null)
                    {
                        var errObj = JObject.Parse(jobj["Error"].ToString());
                        errcode = errObj.Value<string>("errCode");
                        err += "，" + errObj.Value<string>("errMessage");
                    }
                    else if (jobj["result"] != null && jobj["result"].Count() > 0 && jobj["result"][0]["printInfo"] != null && jobj["result"][0]["printInfo"].Count() > 0)
                    {
                        var printObj = JObject.Parse(jobj["result"][0]["printInfo"][0].ToString());
                        errcode = printObj.Value<string>("errCode");
                        err += "，" + printObj.Value<string>("msg");
                    }
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = err, ErrorCode = errcode };
                }
                catch (Exception exception)
                {
                    // Example: a first exception whose message contains "404" sets the count to 1,
                    // which is below 2, so the loop retries. A second one sets it to 2 and the
                    // failure is returned.
                    requestCount = requestCount + 1;
                    if (exception.Message.Contains("404") && requestCount < 2)
                    {
                        // Continuing rebuilds the payload and sends the request again from the
                        // start.
                        continue;
                    }
                    // Any other exception, or a repeated 404, is returned as a failed result
                    // rather than rethrown.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = exception.Message };
                }
            }
        }

        /// <summary>
        /// 获取请求数据
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="method"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private static string GetOrderData(ILogisticsAuthInfo AuthInfo, string method, string param)
        {
            // Builds the SOAP envelope by plain string concatenation. The JSON payload and the
            // credentials travel as sibling elements inside callService.
            var requestPara = new StringBuilder();
            requestPara.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            requestPara.Append("<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns1=\"http://www.example.org/Ec/\">");
            requestPara.Append("<SOAP-ENV:Body>");
            requestPara.Append("<ns1:callService>");
            // The JSON is escaped with SecurityElement.Escape so its quotes, ampersands and angle
            // brackets cannot break the XML. The receiver recovers the original JSON after normal
            // XML decoding.
            requestPara.AppendFormat("<paramsJson>{0}</paramsJson>", SecurityElement.Escape(param));
            // The "AccountToken" auth entry is sent as appToken and the "appKey" entry as appKey.
            // These values are inserted without escaping.
            requestPara.AppendFormat("<appToken>{0}</appToken>", CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken"));
            requestPara.AppendFormat("<appKey>{0}</appKey>", CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey"));
            // The method name selects the remote operation: "createOrder" for submission and
            // "batchGetlabel" for label retrieval.
            requestPara.AppendFormat("<service>{0}</service>", method);
            requestPara.Append("</ns1:callService>");
            requestPara.Append("</SOAP-ENV:Body>");
            requestPara.Append("</SOAP-ENV:Envelope>");
            return requestPara.ToString();
        }
        /// <summary>
        /// Builds the createOrder JSON for one package, using the package number as both pickup_no
        /// and reference_no.
        /// </summary>
        private static string GetSystemJsonData(IRequestSubData data)
        {
            var orderInfo = data.OrderInfo;
            var addInfo = data.OrderInfo.SenderAddress;
            // Property names of this anonymous object become the JSON keys, so renaming one
            // changes the request format. Sender fields come from the order's own address with
            // "\r\n" removed from Address1. Recipient fields come from SenderAddress, with the
            // country fixed to "CN". The body's appKey stays empty because the real key travels in
            // the envelope. Pieces is always 1.
            var datas = new
            {
                appKey = string.Empty,
                pickup_no = orderInfo.PackageNumber,
                method_code = data.ChannelCode,
                country_code = orderInfo.CountryCode,
                station_code = "",
                weight = DataConvert.ConvertToKG(orderInfo.TotalDeclareWeight, 3),//总重量kg
                declaration_desc = "",
                pieces = 1,
                reprint = 0,
                package_type = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "PackageType"),
                reference_no = orderInfo.PackageNumber,
                sender =
                new
                {
                    company = orderInfo.CompanyName ?? "",
                    state = orderInfo.Province,
                    city = orderInfo.City,
                    street = orderInfo.Address1.Replace("\r\n", ""),
                    street2 = orderInfo.Address2,
                    street3 = "",
                    cou_postcode = orderInfo.PostCode,
                    name = orderInfo.Contact,
                    phone = orderInfo.Tel,
                    mobile = orderInfo.Phone,
                    email = orderInfo.Email,
                    tax_id = "",
                    fax = "",
                    street_no = "",
                    ext1 = "",
                    ext2 = "",
                    ext3 = "",
                },
                recipient =
                new
                {
                    company = addInfo.CompanyName,
                    country = "CN",
                    state = addInfo.Province,
                    city = addInfo.City,
                    street = addInfo.StreetAddress,
                    postcode = addInfo.PostCode,
                    stock_postcode = "",
                    name = addInfo.Name,
                    phone = addInfo.Tel,
                    mobile = addInfo.Phone,
                    email = addInfo.Email,
                    fax = addInfo.Fax,
                    street_no = ""
                },
                ItemArr = new System.Collections.ArrayList(),
            };
            // Adds one ItemArr entry per order detail, so an order without details sends an empty
            // array. Every item carries cur_sign "USD" and an sku taken from the "declareUnitCode"
            // config. The product's own SKU goes under cusSKU.
            foreach (var item in orderInfo.OrderDetails)
            {
                var itemInfo = new
                {
                    title = item.TradeNameEn,
                    ctitle = item.TradeNameCn,
                    weight = DataConvert.ConvertToKG(item.DeclareWeight, 3),//kg
                    quantity = item.Quantity,
                    sku = CompanyInfoConfig.TryGetValue(data.ConfigInfo, "declareUnitCode"),
                    unit_charge = item.DeclareValue,
                    cur_sign = "USD",
                    hs_code = "",
                    declaration_cname = item.Remark,
                    origin_country = "",
                    cusSKU = item.SkuCode
                };
                // ItemArr is an ArrayList, which lets items of another anonymous type be added
                // after the outer object is created.
                datas.ItemArr.Add(itemInfo);
            }
            // Serialized here as raw JSON. XML escaping happens later in GetOrderData.
            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// 获取打印地址
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // Print numbers from all PrintDatas are flattened into one list, so one call covers
            // several packages. For example, entries ["A"] and ["B","C"] become ["A","B","C"].
            var requestPara = JsonConvert.SerializeObject(new
            {
                sorder_nos = data.PrintDatas.SelectMany(p => p.PrintNos).ToList(),
                label_type = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType"),
                remark = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintCargo")
            });
            // The same envelope is used with the "batchGetlabel" operation.
            string requestData = GetOrderData(AuthInfo, "batchGetlabel", requestPara);
            WebHeaderCollection headerCollection = new WebHeaderCollection();
            headerCollection.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded; charset=UTF-8");
            byte[] resposeData = Common.Common.HTTP.RequestLogisticsInfo.HttpPost(CompanyInfo.Service.SubmitUri, headerCollection, requestData);
            var result = Encoding.UTF8.GetString(resposeData);
            CompanyInfoHelper.LogAsyncObjData(data, requestData, result);
            var xmlDoc = new XmlDocument();
            // There is no try/catch here, unlike submission, so HTTP, XML and JSON exceptions
            // reach the caller.
            xmlDoc.LoadXml(result);
            var response = xmlDoc.GetElementsByTagName("response");
            if (response.Count <= 0 || response == null)
            {
                return new ResponsePrintResult { IsSuccess = false, ErrorMessages = "请求错误" };
            }
            var jobj = JObject.Parse(response[0].InnerText);
            // On success only the first result's "url" is returned, even when several numbers were
            // requested.
            if (jobj["ask"].Value<string>() == "Success")
            {
                var jResult = jobj["result"].Value<JArray>();
                return new ResponsePrintResult { IsSuccess = true, Url = jResult[0].Value<string>("url") };
            }
            // Errors are merged exactly as in GetSubmitData: "Error" first, otherwise the first
            // printInfo entry of the first result.
            var err = jobj["message"].Value<string>();
            string errcode = string.Empty;
            if (jobj["Error"] != null)
            {
                var errObj = JObject.Parse(jobj["Error"].ToString());
                errcode = errObj.Value<string>("errCode");
                err += "，" + errObj.Value<string>("errMessage");
            }
            else if (jobj["result"] != null && jobj["result"].Count() > 0 && jobj["result"][0]["printInfo"] != null && jobj["result"][0]["printInfo"].Count() > 0)
            {
                var printObj = JObject.Parse(jobj["result"][0]["printInfo"][0].ToString());
                errcode = printObj.Value<string>("errCode");
                err += "，" + printObj.Value<string>("msg");
            }
            return new ResponsePrintResult { IsSuccess = false, ErrorMessages = err, ErrorCode = errcode };
        }
    }
}
