/*
 * Sends order creation and tracking-number lookups to a SOAP-wrapped carrier service, and turns
 * the replies into submit and refresh results. Both public methods build a JSON parameter string.
 * CreatePostData wraps that string in an envelope with the appKey and AccountToken from the auth
 * info. The envelope is posted as text/xml to CompanyInfo.Service.SubmitUri, and the request and
 * reply are logged. The reply's XML text is parsed as JSON, and its ask field decides success.
 * CompanyInfo is shared static state and must be set before either public method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.EKT
{
    public static class EKTSystem
    {
        /// <summary>
        /// Read on every call for the submit address; if it or its Service is null, the request
        /// line throws, and each public method's catch turns that into a failed result.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// Creates an order through the createOrder service. On success the carrier's order_code
        /// becomes the tracking number, and RefreshNo is set to the package number, the same value
        /// sent as order_num.
        /// </summary>
        public static Common.Common.IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, Common.Common.IRequestSubData data)
        {
            // Counts exceptions. With the 404 test in the catch it allows one retry, so the
            // request goes out at most twice: the first failure makes it 1 and loops, the second
            // makes it 2 and returns.
            int _count = 0;

            // The loop exists only for that retry; every path that does not throw returns from
            // inside it.
            while (true)
            {
                try
                {
                    RequestHeadData requestHeader = new RequestHeadData()
                    {
                        ContentType = "text/xml; charset=utf-8"
                    };
                    var logisticsData = data.OrderInfo;
                    var content = GetSystemJsonData(data.ChannelCode, logisticsData, data.ConfigInfo);

                    var postData = CreatePostData(AuthInfo, "createOrder", content);

                    // The response bytes are always decoded as UTF-8, matching the charset
                    // declared in the request header.
                    var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(
                        CompanyInfo.Service.SubmitUri,
                        requestHeader, postData));

                    CompanyInfoHelper.LogAsyncObjData(data, content, result);

                    if (!string.IsNullOrWhiteSpace(result))
                    {

                        XmlDocument document = new XmlDocument();
                        // InnerText joins the text of every node in the envelope, and that joined
                        // text must be exactly the carrier's JSON object; a failure in LoadXml or
                        // JObject.Parse lands in the catch.
                        document.LoadXml(result);
                        JObject datas = JObject.Parse(document.InnerText);


                        // A missing ask field gives null and throws here, which becomes a failed
                        // result; only the value Success counts as success.
                        if (datas.Value<string>("ask").CompareTo("Success") == 0)
                        {
                            string code = datas.Value<string>("order_code");

                            var responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                            responseSubResult.IsSuccess = true;
                            responseSubResult.TrackingNo = code;
                            responseSubResult.RefreshNo = data.OrderInfo.PackageNumber;

                            return responseSubResult;
                        }
                        else
                        {
                            string Err = "";
                            // A text search for "Error" anywhere in the reply picks the Error
                            // object branch; if "Error" turns up only inside another value, error
                            // is null and the resulting exception is caught.
                            if (datas.ToString().Contains("Error"))
                            {
                                //错误信息
                                var error = datas.Value<JObject>("Error");
                                // Combines the code and message of the Error object, for example
                                // errorCode:10001；errMessage:bad address.
                                Err = $"errorCode:{error.Value<string>("errCode")}；errMessage:{error.Value<string>("errMessage")}";
                            }
                            else
                            {
                                Err = datas.Value<string>("message");
                            }


                            var responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                            responseSubResult.IsSuccess = false;
                            // Carrier text is URL-decoded so percent-escaped messages read as
                            // plain text; a null Err from a missing message field stays null.
                            responseSubResult.ErrorMessages = HttpUtility.UrlDecode(Err);
                            return responseSubResult;
                        }
                    }
                    else
                    {
                        var responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                        responseSubResult.IsSuccess = false;
                        // An empty or blank reply is reported as a failure with this fixed
                        // message, without retrying.
                        responseSubResult.ErrorMessages = "订单预报异常异常";
                        return responseSubResult;
                    }

                }
                catch (Exception ex)
                {
                    _count++;
                    // Only exceptions whose message contains 404 are retried, and only once. Parse
                    // errors and every other failure are returned at once with the exception
                    // message.
                    if (ex.Message.Contains("404") && _count < 2)
                        continue;
                    var responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    responseSubResult.IsSuccess = false;
                    responseSubResult.ErrorMessages = ex.Message;
                    return responseSubResult;
                }
            }
        }

        /// <summary>
        /// Looks up an order by its reference number through getOrderByRefCode and returns its
        /// tracking number. Unlike submit, it has no retry, and every exception becomes a failed
        /// result.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, Common.Common.IRequestRefreshData data)
        {
            IResponseRefreshResult responseRefreshResult;
            try
            {
                RequestHeadData requestHeader = new RequestHeadData()
                {
                    ContentType = "text/xml; charset=utf-8"
                };
                var logisticsData = data.OrderInfo;
                // For a RefreshNo of ABC123 the parameters are {"reference_no":"ABC123"}.
                var content = "{" + $"\"reference_no\":\"{data.RefreshNo}\"" + "}";

                var postData = CreatePostData(AuthInfo, "getOrderByRefCode", content);

                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(
                    CompanyInfo.Service.SubmitUri,
                    requestHeader, postData));

                CompanyInfoHelper.LogAsyncObjData(data, content, result);

                if (!string.IsNullOrWhiteSpace(result))
                {

                    XmlDocument document = new XmlDocument();
                    document.LoadXml(result);
                    JObject datas = JObject.Parse(document.InnerText);


                    if (datas.Value<string>("ask").CompareTo("Success") == 0)
                    {
                        // order_code is only a starting value: the next line always overwrites it,
                        // so it is never what gets returned.
                        var code = datas.Value<string>("order_code");
                        try
                        {
                            code = datas.Value<string>("tracking_no");
                            if(string.IsNullOrEmpty(code))
                            code = datas.Value<JObject>("data").Value<string>("tracking_no");

                        }
                        catch (Exception)
                        {

                            var arry = datas.Value<JArray>("data");
                            if (arry == null || arry.Count == 0)
                            {
                                // Thrown when data holds no usable entry; the outer catch reports
                                // this message as the failure.
                                throw new Exception("获取失败,稍后再试!");

                            }
                            code = arry[0].Value<string>("tracking_no");

                        }
                        var responseSubResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                        responseSubResult.IsSuccess = true;
                        responseSubResult.TrackingNo = code;
                        // RefreshNo comes from the order's package number, not from the requested
                        // RefreshNo.
                        responseSubResult.RefreshNo = data.OrderInfo.PackageNumber;

                        return responseSubResult;
                    }
                    else
                    {
                        string Err = "";
                        if (datas.ToString().Contains("Error"))
                        {
                            //错误信息
                            var error = datas.Value<JObject>("Error");
                            Err = $"errorCode:{error.Value<string>("errCode")}；errMessage:{error.Value<string>("errMessage")}";
                        }
                        else
                        {
                            Err = datas.Value<string>("message");
                        }


                        var responseSubResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                        responseSubResult.IsSuccess = false;
                        responseSubResult.ErrorMessages = HttpUtility.UrlDecode(Err);
                        return responseSubResult;
                    }
                }
                else
                {
                    var responseSubResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                    responseSubResult.IsSuccess = false;
                    responseSubResult.ErrorMessages = "订单预报异常异常";
                    return responseSubResult;
                }


            }
            catch (Exception ex)
            {

                // Every exception, including the "no data" case above, ends here and is returned
                // after the try block.
                responseRefreshResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                responseRefreshResult.ErrorMessages = ex.Message;
                responseRefreshResult.IsSuccess = false;
            }

            return responseRefreshResult;
        }

        /// <summary>
        /// Builds the createOrder parameter JSON from the order. The warehouse code and the verify
        /// and forceVerify flags come from the channel config, and each order line is listed by SKU
        /// and quantity.
        /// </summary>
        private static string GetSystemJsonData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // items is an ArrayList so the anonymous object can hold a growing list of anonymous
            // SKU entries; identity_no is always sent empty.
            var jsons = new
            {
                order_num = order.PackageNumber,
                service_code = channelCode,
                warehouse_code = CompanyInfoConfig.TryGetValue(configValues, "warehouseCode"),
                country_code = order.CountryCode,
                admin_area = order.Province,
                locality = order.City,
                address = order.Address1,
                address_2 = order.Address2,
                zip_code = order.PostCode,
                identity_no = "",
                consignee = order.Contact,
                telphone = order.PhoneAndTel,
                email = order.Email,
                verify = CompanyInfoConfig.TryGetValue(configValues, "verify"),
                forceVerify = CompanyInfoConfig.TryGetValue(configValues, "forceVerify"),
                items = new ArrayList()
            };

            //遍例商品加入
            foreach (var detail in order.OrderDetails)
            {
                var sku = new
                {
                    seller_identify = detail.SkuCode,
                    purchase_qty = detail.Quantity
                };

                // Lines with SKU A, quantity 2, and SKU B, quantity 1, give items
                // [{"seller_identify":"A","purchase_qty":2},{"seller_identify":"B","purchase_qty":1}].
                // A null OrderDetails throws in the loop, and the submit call reports it as a
                // failure.
                jsons.items.Add(sku);
            }

            var jsonData = JsonConvert.SerializeObject(jsons);

            return jsonData;
        }

        /// <summary>
        /// Wraps the JSON in a SOAP callService envelope, with child elements in the order
        /// paramsJson, appToken, appKey, service. paramsJson is left out when content is null or
        /// blank, and the writer escapes any markup characters in the JSON text.
        /// </summary>
        private static string CreatePostData(ILogisticsAuthInfo AuthInfo, string method, string content = null)
        {
            var appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");

            var appToken = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");

            using (StringWriter sWriter = new StringWriter())
            {
                var writer = XmlWriter.Create(sWriter);
                // The declaration is written as given, so it states utf-8, which agrees with the
                // request's content-type header.
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                if (!string.IsNullOrWhiteSpace(content))
                {
                    writer.WriteElementString("paramsJson", content);
                }
                writer.WriteElementString("appToken", appToken);
                writer.WriteElementString("appKey", appKey);
                writer.WriteElementString("service", method);
                // Closes callService, Body and Envelope, innermost first.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                // Flushing before reading sWriter ensures the buffered closing tags are in the
                // returned string.
                writer.Flush();
                writer.Close();
                return sWriter.ToString();

            }

        }
    }
}
