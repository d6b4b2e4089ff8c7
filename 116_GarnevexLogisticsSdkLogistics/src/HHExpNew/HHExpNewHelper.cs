/*
 * Wraps the JSON API calls for HHExpNew in a SOAP envelope and unwraps the replies. GetPostData
 * builds the envelope through CreatePostData, posts it as UTF-8 and returns the reply's text
 * content, which callers then parse as JSON. The other members build the JSON request strings,
 * test the ask flag, format errors and map shipping methods to channels. Each request carries the
 * AccountToken and appKey credentials from the auth info together with the service name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Model;
using System.Collections;
using System.Text;
using Garnevex.Logistics.Sdk.Common;

// ReSharper disable once CheckNamespace
namespace Garnevex.Logistics.Sdk.Logistics.HHExpNew
{
    public static class HHExpNewHelper
    {
        #region private methods  

        /// <summary>
        /// Posts with WebClient's default POST method. A blank reply throws; otherwise the reply is
        /// parsed as XML and its InnerText, the joined text of every text node, is returned, so the
        /// JSON payload must be the only text in the envelope.
        /// </summary>
        internal static string GetPostData(string method, string url, Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo _logisticsAuthInfo, string content = null)
        {
            using (WebClient wc = new WebClient())
            {
                var postData = CreatePostData(method, _logisticsAuthInfo, content);
                wc.Headers["Content-Type"] = "text/xml; charset=utf-8";
                string responseData = Encoding.UTF8.GetString(wc.UploadData(url, Encoding.UTF8.GetBytes(postData)));
                if (string.IsNullOrWhiteSpace(responseData)) throw new Exception("返回为空,请联系华翰物流");
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(responseData);
                return xmlDoc.InnerText;
            }
        }

        /// <summary>
        /// Anonymous-object property names become the JSON keys exactly as written, so renaming one
        /// changes what the service receives.
        /// </summary>
        internal static string CreateSubmitJsonString(IRequestSubData requestSubLogisticsData, ILogisticsCompanyInfo _companyInfo, Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo _logisticsAuthInfo)
        {
           
            ///购物车
            var cardArrayList = new ArrayList();
            foreach (OrderDetailInfo orderDetail in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                // weight divides DeclareWeight by 1000 and formats it with three decimals, so a
                // decimal 1500 gives "1.500"; customer_order_id carries the detail's Remark.
                cardArrayList.Add(new
                {
                    e_name = orderDetail.TradeNameEn,
                    c_name = orderDetail.TradeNameCn,
                    qty = orderDetail.Quantity.ToString(),
                    unit_price = orderDetail.DeclareValue.ToString(),
                    weight = (orderDetail.DeclareWeight / 1000).ToString("0.000"),
                    unit = "PCE",
                    sku_code = string.Empty,
                    customer_order_id = orderDetail.Remark,
                    barcode = string.Empty
                });
            }

            OrderInfo order = requestSubLogisticsData.OrderInfo;
            var address = order.SenderAddress;
            // client_order_id is the PackageNumber and reference_no is the order's existing
            // TrackingNo. peak_volume_weight and package_count are fixed values, insurance_value
            // defaults to zero and logistics_service_code to 4 when not configured, and the
            // sender's country is always CN.
            var getLogisticsJsonStr = new
            {
                client_order_id = order.PackageNumber,
                shipping_method = requestSubLogisticsData.ChannelCode,
                reference_no = order.TrackingNo,
                country_code = order.CountryCode,
                peak_volume_weight = 0.2,
                package_count = 1, //必须为1
                insurance_value = CompanyInfoConfig.GetDecimalConfig(requestSubLogisticsData, "InsurAmount", decimal.Zero),
                logistics_service_code = CompanyInfoConfig.GetConfig(requestSubLogisticsData, "LogisticsTypeValue", "4"),
                recipient = new
                {
                    name = order.Contact,
                    country_code = order.CountryCode,
                    street = order.Address,
                    city = order.City,
                    state = order.Province,
                    postcode = order.PostCode,
                    telephone = order.Phone,
                    phone = order.Tel,
                    email = order.Email,
                    shipping_tax_number = order.TaxId,
                    ioss_number = order.IossNumber
                },
                sender = new
                {
                    name = address.Name,
                    company = address.CompanyName,
                    country_code = "CN",
                    street = address.FullAddress,
                    city = address.City,
                    state = address.Province,
                    postcode = address.PostCode,
                    telephone = address.Tel,
                    phone = address.Phone,
                    email = address.Email,
                    fax = address.Fax,
                },
                items = cardArrayList
            };

            var getLogisticsJsonInfo = JsonConvert.SerializeObject(getLogisticsJsonStr);
            return getLogisticsJsonInfo;
        }

        /// <summary>
        /// Produces {"order_code":"&lt;packageCode&gt;"} for getOrder.
        /// </summary>
        internal static string GetTrackJsonStr(string packageCode)
        {
            var getTrackJsonStr = new
            {
                order_code = packageCode
            };

            return JsonConvert.SerializeObject(getTrackJsonStr);
        }

        /// <summary>
        /// Case-sensitive match of the ask field against Success; any other value reads as failure.
        /// </summary>
        internal static bool IsAskSuccess(JObject jo)
        {
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }
        #endregion


        /// <summary>
        /// Under callService the elements come in this order: paramsJson, only when content is not
        /// blank (so getShippingMethod sends none), then appToken, appKey, and service holding the
        /// method name. The SOAP-ENV prefix is bound to the SOAP 1.1 envelope namespace and ns1 is
        /// declared on the envelope, so Body and callService, written with a null namespace,
        /// resolve through those prefixes.
        /// </summary>
        private static string CreatePostData(string method, Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo _logisticsAuthInfo, string content = null)
        {
            using (StringWriter sw = new StringWriter())
            {
                XmlWriter xmlWriter = XmlWriter.Create(sw);
                // The declaration is written by hand so that it names utf-8, matching the bytes
                // GetPostData sends, even though a StringWriter itself reports UTF-16.
                xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                xmlWriter.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");//命名空间
                xmlWriter.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                xmlWriter.WriteStartElement("SOAP-ENV", "Body", null);
                xmlWriter.WriteStartElement("ns1", "callService", null);
                if (!string.IsNullOrWhiteSpace(content))
                {
                    CreateXmlElement(xmlWriter, "paramsJson", content);
                }
                CreateXmlElement(xmlWriter, "appToken", CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"));
                CreateXmlElement(xmlWriter, "appKey", CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey"));
                CreateXmlElement(xmlWriter, "service", method);

                // These calls close callService, Body and Envelope in turn, and Close flushes the
                // writer before the StringWriter is read.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                xmlWriter.Close();

                return sw.ToString();
            }
        }
        private static void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }

        /// <summary>
        /// Prefers the nested Error object's errCode and errMessage, so
        /// {"Error":{"errCode":"E1","errMessage":"bad"}} gives code:E1,message:bad. When both are
        /// blank, or reading Error throws because it is missing or not an object, it falls back to
        /// the top-level err_code and message.
        /// </summary>
        public static string GetErrorMessage(JObject jo)
        {
            try
            {
                var error = jo.Value<JObject>("Error");
                var errMessage = error.Value<string>("errMessage");
                var errCode = error.Value<string>("errCode");
                if (string.IsNullOrWhiteSpace(errMessage) && string.IsNullOrWhiteSpace(errCode))
                {
                    return $"code:{jo.Value<string>("err_code")},message:{jo.Value<string>("message")}";
                }
                return $"code:{errCode},message:{errMessage}";
            }
            catch (Exception)
            {
                return $"code:{jo.Value<string>("err_code")},message:{jo.Value<string>("message")}";
            }
        }

        /// <summary>
        /// 获取物流网点
        /// </summary>
        /// <param name="info"></param>
        /// <param name="logisticsAuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsCompanyInfo info, Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo logisticsAuthInfo)
        {
            //请求调用
            JObject jo = JObject.Parse(GetPostData("getShippingMethod", info.Service.QueryChannelUri, logisticsAuthInfo));
            if (HHExpNewHelper.IsAskSuccess(jo))
            {
                //jObjectData返回值处理
                List<JsonChannel> channelList = new List<JsonChannel>();
                // A missing or empty data array yields an empty list rather than an error; each
                // entry maps code to Code and cn_name to Title.
                var jaAttributes = jo.Value<JArray>("data");
                if (jaAttributes != null && jaAttributes.Count > 0)
                {
                    foreach (JToken jtAttributes in jaAttributes)
                    {
                        channelList.Add(new JsonChannel()
                        {
                            Code = jtAttributes.Value<string>("code"),
                            Title = jtAttributes.Value<string>("cn_name")
                        });
                    }
                }
                return channelList;
            }
            else
                throw new Exception(HHExpNewHelper.GetErrorMessage(jo));
        }
    }
}
