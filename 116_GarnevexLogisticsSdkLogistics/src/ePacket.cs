/*
 * Submits ePacket orders to the carrier and fetches shipping labels for them, both as XML sent
 * over HTTP. SubMit checks its input and passes it to GetSubmit, which builds a header with the
 * account token, serialises the order with OrderData, posts it to the submit endpoint, logs the
 * exchange and reads the status, error and mail-number elements from the reply. OrderData turns
 * the sender and pickup addresses into region codes through GetAddressRegionCode, which searches
 * an embedded region table. Print follows the same head, body, post, log and parse steps with
 * OrderPrint and the print endpoint, but returns any exception as a failed result instead of
 * throwing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics
{
    using Request = RequestLogisticsInfo;

    /// <summary>
    /// Carrier adapter built on LogisticsProviderBase; each instance keeps the company settings for
    /// the auth info it was built with.
    /// </summary>
    class ePacket : LogisticsProviderBase
    {
        /// <summary>
        /// Holds the submit and print endpoints and the company code that is stamped on each submit
        /// result.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        public ePacket(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Looks up the company once from the auth info's company, so every call on this
            // instance uses the same endpoints.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 向物流公司提交物流订单数据（开始）
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request and a request with no OrderInfo are both rejected here, before any
            // XML is built or any network call is made.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // Exceptions from address matching, missing addresses, HTTP or XML parsing are not
            // caught on this path and reach the caller.
            var result = GetSubmit(requestSubLogisticsData);

            return result;
        }

        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            // The version string and token header are the same as the ones Print sends.
            var head = new RequestHeadData()
            {
                Version = "international_eub_us_1.1",
                AuthenTicate = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken")
            };
            var body = OrderData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
            // The response bytes are decoded as UTF-8 before parsing, and the reply is expected to
            // be XML.
            var responseData = UTF8Encoding.UTF8.GetString(Request.HttpWebClient(_companyInfo.Service.SubmitUri, head, body));


            // Logs the original request, the XML body and the raw reply before parsing, so a reply
            // that fails to parse is still recorded.
            CompanyInfoHelper.LogAsyncObjData(data, body, responseData);


            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch DTDs or external entities that the reply
            // refers to.
            doc.XmlResolver = null;
            doc.LoadXml(responseData);

            var status = CompanyInfoConfig.GetElementInnerText(doc, "status");
            // Only a status equal to "error", ignoring case, counts as failure; any other value,
            // including an empty one, falls through to the success branch.
            if (string.Compare(status, "error", true) == 0)
            {
                var errorCode = CompanyInfoConfig.GetElementInnerText(doc, "code");
                var errorMessage = CompanyInfoConfig.GetElementInnerText(doc, "description");
                // Blank parts are dropped before joining, so code "E1" with description "bad"
                // gives "E1-bad", and a blank code gives just "bad".
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = string.Join("-", new[] { errorCode, errorMessage }.Where(t => !string.IsNullOrWhiteSpace(t)))
                };
            }
            else
            {
                // The same mailnum value is used for both the tracking number and the print
                // number.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = true,
                    TrackingNo = CompanyInfoConfig.GetElementInnerText(doc, "mailnum"),
                    PrintNo = CompanyInfoConfig.GetElementInnerText(doc, "mailnum"),

                };
            }


        }

        /// <summary>
        /// Resolves province, then city, then county, and throws on the first of them that matches
        /// nothing, so an address needs all three to be present and known to the table.
        /// </summary>
        public static Tuple<string,string,string> GetAddressRegionCode(AddressInfo address)
        {
            // The table is parsed again on every call, which means twice per submit (sender and
            // pickup).
            var datas = GetAddressXML();

            var province = GetRegionCode(datas, address.Province);
            var city = GetRegionCode(datas, address.City, province);
            var county = GetRegionCode(datas, address.County, city);

            return new Tuple<string, string, string>(province, city, county);

        }

        /// <summary>
        /// Builds the region list from the embedded ePacketRegion XML, one entry per row element,
        /// using its CnName, AreaID and EnName children.
        /// </summary>
        private static JsonRegion[] GetAddressXML()
        {
            var datalist = new List<JsonRegion>();
            XmlDocument doc = new XmlDocument();
            string xmlstr = Resource1.ePacketRegion;

            doc.LoadXml(xmlstr);
            XmlNodeList elits = doc.GetElementsByTagName("row");
            foreach (XmlNode node in elits)
            {
                string RegionName = node.SelectSingleNode("CnName").InnerText;
                string RegionCode = node.SelectSingleNode("AreaID").InnerText;
                string RegionNameEn = node.SelectSingleNode("EnName").InnerText;
                JsonRegion temp = new JsonRegion()
                {
                    RegionNameEn = RegionNameEn,
                    RegionCode = RegionCode,
                    RegionName = RegionName
                };
                datalist.Add(temp);
            }
            return datalist.ToArray();


        }
        /// <summary>
        /// Searches the whole table by name; it does not filter by the parent code passed in as id.
        /// </summary>
        private static string GetRegionCode(JsonRegion[] datas, string regionName, string id = null)
        {

            // Chinese names are tried first, and the first matching row wins when names repeat.
            var code = datas?.FirstOrDefault(m => m.RegionName == regionName)?.RegionCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                // The English name is tried only when the Chinese lookup found no code or a blank
                // one.
                code = datas?.FirstOrDefault(m => m.RegionNameEn == regionName)?.RegionCode;
            }
            if (code == null)
            {
                // The region name that failed is passed as the exception's first argument, so the
                // caller can see which level did not match.
                throw new RequestParamException(regionName, "匹配错误");
            }
            return code;
        }

        /// <summary>
        /// Writes one orders/order document in which the header fields come first, followed by the
        /// sender, collect, receiver and items blocks, in that order.
        /// </summary>
        private string OrderData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            MemoryStream mr = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = false;
            // The true flag writes a UTF-8 byte order mark at the start of the stream, and the
            // final Substring removes it again.
            settings.Encoding = new UTF8Encoding(true);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(mr, settings))
            {

                writer.WriteStartElement("orders");
                writer.WriteStartElement("order");

                CreateXmlElement(writer, "customercode", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "CustomerId"));
                CreateXmlElement(writer, "vipcode", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"));
                CreateXmlElement(writer, "clcttype", CompanyInfoConfig.TryGetValue(configValues, "PickWay"));
                //截止提货日期 当前日期
                CreateXmlElement(writer, "enddate", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));  
                CreateXmlElement(writer, "operationtype", channelCode);
                CreateXmlElement(writer, "orderid", order.PackageNumber);
                CreateXmlElement(writer, "pod", CompanyInfoConfig.TryGetValue(configValues, "pod"));
                CreateXmlElement(writer, "printcode", CompanyInfoConfig.TryGetValue(configValues, "printcode"));
                CreateXmlElement(writer, "producttype", CompanyInfoConfig.TryGetValue(configValues, "PackageType"));
                //开始提货日期 当前日期
                CreateXmlElement(writer, "startdate", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));  
                CreateXmlElement(writer, "untread", CompanyInfoConfig.TryGetValue(configValues, "ReturnWay"));
                // Divides the weight by 1000 and truncates it to an int, sending "2" when the
                // result is zero: 2500 gives "2", 3999 gives "3", and 800 gives "2".
                CreateXmlElement(writer, "volweight", ((int)(order.Weight / 1000)).ToString()=="0" ?"2":((int)(order.Weight / 1000)).ToString());

                // The sender address is checked only after the header fields have been written, so
                // a missing address stops the method partway through the document.
                if(order.SenderAddress == null)
                {
                    throw new Exception("寄件地址不能为空");
                }
                var senderAddress = order.SenderAddress;
                // Region matching runs before the sender element is opened and throws
                // RequestParamException when a name is unknown.
                var senderRegionCodes = GetAddressRegionCode(senderAddress);
                writer.WriteStartElement("sender");
                CreateXmlElement(writer, "name", senderAddress.Name);
                CreateXmlElement(writer, "postcode", senderAddress.PostCode);
                CreateXmlElement(writer, "phone", senderAddress.Phone);
                CreateXmlElement(writer, "mobile", senderAddress.Tel);
                CreateXmlElement(writer, "country", "CN");
                CreateXmlElement(writer, "province", senderRegionCodes.Item1);
                CreateXmlElement(writer, "city", senderRegionCodes.Item2);
                CreateXmlElement(writer, "county", senderRegionCodes.Item3);
                // An empty company value is skipped by CreateXmlElement, so no company element is
                // written.
                CreateXmlElement(writer, "company", "");
                CreateXmlElement(writer, "street", senderAddress.StreetAddress);
                CreateXmlElement(writer, "email", senderAddress.Email);
                writer.WriteEndElement();



                if (order.PickupAddress == null)
                {
                    throw new Exception("揽收地址不能为空");
                }
                var pickupAddress = order.PickupAddress;
                // Pickup regions are matched against the same table, and the same rules apply as
                // for the sender.
                var pickupRegionCode = GetAddressRegionCode(pickupAddress);
                writer.WriteStartElement("collect");
                CreateXmlElement(writer, "name", pickupAddress.Name);
                CreateXmlElement(writer, "postcode", pickupAddress.PostCode);
                CreateXmlElement(writer, "phone", pickupAddress.Phone);
                CreateXmlElement(writer, "mobile", pickupAddress.Tel);
                CreateXmlElement(writer, "country", "CN");
                CreateXmlElement(writer, "province", pickupRegionCode.Item1); 
                CreateXmlElement(writer, "city", pickupRegionCode.Item2); 
                CreateXmlElement(writer, "county", pickupRegionCode.Item3); 
                CreateXmlElement(writer, "street", pickupAddress.StreetAddress);
                CreateXmlElement(writer, "email", pickupAddress.Email);
                writer.WriteEndElement();

                writer.WriteStartElement("receiver");
                CreateXmlElement(writer, "name", order.Contact);
                CreateXmlElement(writer, "postcode", order.PostCode);
                CreateXmlElement(writer, "phone", order.Phone);
                CreateXmlElement(writer, "mobile", order.Tel);
                // Replace swaps every "UK" substring for "GB", so "UK" is sent as "GB"; a null
                // country code leaves the element out.
                CreateXmlElement(writer, "country", order.CountryCode?.Replace("UK","GB"));
                CreateXmlElement(writer, "province", order.Province);
                CreateXmlElement(writer, "city", order.City);
                CreateXmlElement(writer, "county", order.County);
                // The two address lines are always joined with a space, so a missing Address2
                // leaves a trailing space that CreateXmlElement trims off.
                CreateXmlElement(writer, "street", order.Address1 + " " + order.Address2);
                writer.WriteEndElement();

                writer.WriteStartElement("items");
                // Read once for all items; when the unit is blank, each item falls back to "个".
                var unit = CompanyInfoConfig.TryGetValue(configValues, "unit");
              
                // An order with no details still produces an empty items element.
                foreach (var item in order.OrderDetails)
                {
                    writer.WriteStartElement("item");

                    CreateXmlElement(writer, "cnname", item.TradeNameCn);
                    CreateXmlElement(writer, "enname", item.TradeNameEn);
                    CreateXmlElement(writer, "unit", string.IsNullOrWhiteSpace(unit) ? "个" : unit);
                    CreateXmlElement(writer, "count", item.Quantity.ToString());
                    // Weight and declared value are line totals (per-unit value times quantity),
                    // and the weight is also divided by 1000 like volweight.
                    CreateXmlElement(writer, "weight", (item.DeclareWeight * item.Quantity / 1000).ToString());
                    CreateXmlElement(writer, "delcarevalue", (item.DeclareValue * item.Quantity).ToString());
                    CreateXmlElement(writer, "origin", "CN");  //补充默认值
                    CreateXmlElement(writer, "taxationid", item.TaxNumber);
                    writer.WriteEndElement();
                }
                // Closes items, order and orders, in that order, matching the three elements that
                // are still open.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            var result = UTF8Encoding.UTF8.GetString(mr.ToArray());
            // Drops everything before the first '<', which removes the byte order mark and leaves
            // the XML declaration as the start of the body.
            return result.Substring(result.IndexOf('<'));
        }

        /// <summary>
        /// Leaves out elements whose value is null or whitespace, except postcode, which is always
        /// written, as an empty element when it has no value; values that are written are trimmed.
        /// </summary>
        private void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(value) || name == "postcode")
            {
                writer.WriteElementString(name, value?.Trim());
            }
        }

        /// <summary>
        /// 获取物流面单
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // These argument checks run outside the try block, so unlike later failures they are
            // thrown to the caller.
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }
            try
            {
                // Stays empty when no PrintType entry exists, and an empty printcode is then left
                // out of the request.
                var printType = string.Empty;
                //获取打印类型
                if (requestPrintData?.ConfigInfos != null)
                {
                    foreach (var ExtendValue in requestPrintData.ConfigInfos)
                    {
                        // Only the first PrintType entry is used, because the loop stops as soon
                        // as it finds one.
                        if (ExtendValue.Identity== "PrintType")
                        {
                            printType = ExtendValue.ConfigValue.ToString();
                            break;
                        }
                    }
                }

                var head = new RequestHeadData()
                {
                    Version = "international_eub_us_1.1",
                    AuthenTicate = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo,"AccountToken")
                };
                // Only the print numbers of the first PrintDatas entry are sent; any later entries
                // are ignored.
                var body = OrderPrint(printType, requestPrintData.PrintDatas[0].PrintNos);
                var responseData = UTF8Encoding.UTF8.GetString(Request.HttpWebClient(_companyInfo.Service.PrintUri, head, body));


                CompanyInfoHelper.LogAsyncObjData(requestPrintData, body, responseData);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(responseData);

                var status = CompanyInfoConfig.GetElementInnerText(doc, "status");
                // Unlike the submit path, only a status equal to "success", ignoring case, counts
                // as success, and any other value or a missing one becomes a failure.
                if (string.Compare(status, "success", true) == 0)
                {
                    return new ResponsePrintResult()
                    {
                        IsSuccess = true,
                        Url = CompanyInfoConfig.GetElementInnerText(doc, "url")
                    };
                }
                else
                {
                    var errorMessage = CompanyInfoConfig.GetElementInnerText(doc, "description");
                    return new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = string.Join("-", new[] { errorMessage }.Where(t => !string.IsNullOrWhiteSpace(t)))
                    };
                }

              

            }
            catch (Exception ex)
            {
                // Network, parsing and other runtime errors become a failed result that carries
                // only the exception message.
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }



        /// <summary>
        /// Builds an orders element with one optional printcode followed by one order/mailnum pair
        /// per number; an empty list gives orders with no order children.
        /// </summary>
        private string OrderPrint(string printType,List<string> logisticsNos )
        {
            MemoryStream mr = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = false;
            settings.Encoding = new UTF8Encoding(true);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(mr, settings))
            {

                writer.WriteStartElement("orders");
                
                CreateXmlElement(writer, "printcode", printType);
                foreach (var item in logisticsNos)
                {
                    writer.WriteStartElement("order");

                    CreateXmlElement(writer, "mailnum", item);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            var result = UTF8Encoding.UTF8.GetString(mr.ToArray());
            // Drops the byte order mark written by the UTF-8 encoder, just as OrderData does.
            return result.Substring(result.IndexOf('<'));
        }




    }
}
