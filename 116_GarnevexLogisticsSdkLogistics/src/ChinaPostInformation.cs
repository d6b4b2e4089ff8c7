/*
 * Sends shipment orders to a logistics provider and fetches its shipping labels. SubMit runs in a
 * fixed order. It first asks the QueryUri endpoint for a tracking number using a small JSON
 * request, stores that number on the order, and builds an XML order body ("eub" layout or general
 * layout). It signs the body with an MD5/Base64 digest keyed by the AccountToken and posts it
 * form-encoded to SubmitUri, then reads the XML reply. Print signs and posts the first print
 * entry's barcodes to PrintUri and returns the raw reply bytes. All requests share _companyInfo
 * and the vipCode/AccountToken values in the inherited LogisticsAuthInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// Provider implementation that reads its credentials (vipCode, AccountToken) from the
    /// LogisticsAuthInfo kept by LogisticsProviderBase and its endpoints from _companyInfo.
    /// </summary>
    internal class ChinaPostInformation : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor from the auth info's LogisticsCompany; supplies Code
        /// for results and Service.SubmitUri, QueryUri and PrintUri for every request.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public ChinaPostInformation(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request or a null OrderInfo is rejected here with RequestParamException
            // before any network call; every later failure is reported through the result instead
            // of thrown.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw  new RequestParamException("Garnevex.Logistics.Sdk_SubData_NULL","请求数据不能为空!");
            }

            return GetSubmit(requestSubLogisticsData);
        }

        /// <summary>
        /// 中邮接口提交和刷新单号
        /// </summary>
        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            // Any exception in the whole submit path is caught below and turned into a failed
            // result carrying ex.Message. This includes a failed number request, a bad config
            // value, a network error or an unparsable reply.
            try
            {
                
                // Must run before the body is built, because both XML builders write
                // order.TrackingNo (waybill_no or mailNo). This overwrites the caller's OrderInfo.
                // If it throws, no submit request is sent.
                data.OrderInfo.TrackingNo = GetLogisticsNo(data, _companyInfo); 
                var socket = new RequestHeadData { ContentType = "application/x-www-form-urlencoded; charset=UTF-8" };

                string body;

                if (data.ChannelCode == "eub")
                {
                    // Every "+" is stripped before the body is both signed and sent, so the digest
                    // matches the stripped text; a receiver phone "+86 555" goes out as "86 555".
                    body = GetOrderData_EUB(data.ChannelCode,data.OrderInfo, data.ConfigInfo).Replace("+", string.Empty);
                }
                else
                {
                    body = GetOrderData(data.ChannelCode,data.OrderInfo, data.ConfigInfo).Replace("+", string.Empty);
                }

                var result = string.Empty;

                // These three channel codes are sent with msg_type B2C_TRADE plus busiType set to
                // the channel code. All other codes use B2B_TRADE without busiType. The digest is
                // URL-encoded because Base64 output can contain "+", "/" and "=".
                if(data.ChannelCode == "01_1" || data.ChannelCode == "01_US" || data.ChannelCode == "01")
                {
                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, socket, string.Format("logistics_interface={0}&data_digest={1}&msg_type={2}&ecCompanyId={3}&busiType={4}&version=2.0",HttpUtility.UrlEncode(body, Encoding.UTF8),HttpUtility.UrlEncode(Encryption(body, CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken")), Encoding.UTF8),"B2C_TRADE",CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"), data.ChannelCode)));
                }
                else
                {
                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, socket, string.Format("logistics_interface={0}&data_digest={1}&msg_type={2}&ecCompanyId={3}&version=2.0",HttpUtility.UrlEncode(body, Encoding.UTF8),HttpUtility.UrlEncode(Encryption(body, CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken")), Encoding.UTF8),"B2B_TRADE",CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"))));
                }


                // The raw reply is logged before parsing, so malformed or failing replies still
                // appear in the log.
                CompanyInfoHelper.LogAsyncObjData(data, body, result);

                XmlDocument doc = new XmlDocument();
                // The submit reply must be XML; anything else throws XmlException here and becomes
                // a failed result through the catch below.
                doc.LoadXml(result);
                // Ordinal comparison against exactly "true", so any other casing or a missing
                // success element counts as failure.
                if (string.CompareOrdinal(CompanyInfoConfig.GetElementInnerText(doc, "success"), "true") == 0)
                {
                    // Both TrackingNo and PrintNo take the number obtained earlier from
                    // GetLogisticsNo, not a value from this reply.
                    return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = true ,TrackingNo = data.OrderInfo.TrackingNo,PrintNo = data.OrderInfo.TrackingNo};
                }
                else
                {
                    string reason = CompanyInfoConfig.GetElementInnerText(doc, "reason");
                    string msg = CompanyInfoConfig.GetElementInnerText(doc, "msg");
                    // The code table is used only when the reply has no msg text. The blank msg is
                    // passed as the default, so an unknown reason code yields "错误代码{code}未知错误".
                    if (string.IsNullOrWhiteSpace(msg))
                    {
                        msg = GetErrorMessage(reason, msg);
                    }

                    // Blank parts are dropped before joining with "-". Example: reason "B06" with
                    // empty msg gives "B06-该订单号重复，请确认是否重复提交".
                    return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Join("-", new[] { reason, msg }.Where(t => !string.IsNullOrWhiteSpace(t))) };
                }

            }
            catch (Exception ex)
            {
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }


        /// <summary>
        /// 获取订单xml格式数据--eub
        /// </summary>
        private string GetOrderData_EUB(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Builds the YORDERCREATE event XML used only for the "eub" channel. The
            // UTF8Encoding(false) setting writes no byte-order mark, so the decoded string that
            // gets signed does not begin with a BOM character.
            var stream = new MemoryStream();
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Encoding = new UTF8Encoding(false);
            setting.Indent = true;
            // The stream is read only after this using block ends, so the writer has flushed all
            // buffered output into it by then.
            using (var xmlWriter = XmlWriter.Create(stream, setting))
            {
                xmlWriter.WriteStartElement("logisticsEventsRequest");
                xmlWriter.WriteStartElement("logisticsEvent");

                xmlWriter.WriteStartElement("eventHeader");
                CompanyInfoConfig.WriteElement(xmlWriter, "eventType","YORDERCREATE");
                // Local time without a zone offset, in the form yyyy-MM-dd HH:mm:ss.
                CompanyInfoConfig.WriteElement(xmlWriter, "eventTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                CompanyInfoConfig.WriteElement(xmlWriter, "eventSource", "JIAOYIZHUSHOU");
                CompanyInfoConfig.WriteElement(xmlWriter, "eventTarget", "CPG");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("eventBody");

                xmlWriter.WriteStartElement("order");         //订单

                CompanyInfoConfig.WriteElement(xmlWriter, "created_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Only the part of vipCode before the first "|" is sent. "A|B" becomes "A", and a
                // value without "|" is sent whole.
                CompanyInfoConfig.WriteElement(xmlWriter, "sender_no", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode").Split('|')[0]);
                CompanyInfoConfig.WriteElement(xmlWriter, "wh_code", string.Empty);
                CompanyInfoConfig.WriteElement(xmlWriter, "mailType", "JIAOYIZHUSHOU");
                CompanyInfoConfig.WriteElement(xmlWriter, "logistics_order_no", order.PackageNumber);
                CompanyInfoConfig.WriteElement(xmlWriter, "waybill_no", order.TrackingNo);
                CompanyInfoConfig.WriteElement(xmlWriter, "contents_attribute", CompanyInfoConfig.TryGetValue(configValues, "ContentsAttribute"));
                // Invariant culture keeps "." as the decimal separator whatever the machine
                // culture is.
                CompanyInfoConfig.WriteElement(xmlWriter, "weight", order.Weight.ToString(CultureInfo.InvariantCulture));
                CompanyInfoConfig.WriteElement(xmlWriter, "contents_total_weight", (order.Weight).ToString());
                // The declared total is multiplied by 100, so a total of 12.5 is sent as 1250.
                CompanyInfoConfig.WriteElement(xmlWriter, "contents_total_value", (order.TotalDeclarePrice * 100).ToString());
                CompanyInfoConfig.WriteElement(xmlWriter, "transfer_type", CompanyInfoConfig.TryGetValue(configValues, "channel"));
                // The hasBattery config text must parse as a boolean ("true"/"false", any case).
                // Other text makes bool.Parse throw, and GetSubmit reports it as a failed result.
                CompanyInfoConfig.WriteElement(xmlWriter, "battery_flag", bool.Parse(CompanyInfoConfig.TryGetValue(configValues, "hasBattery")) ? "1" : "0");
                CompanyInfoConfig.WriteElement(xmlWriter, "pickup_notes", order.OrderRemark);
                CompanyInfoConfig.WriteElement(xmlWriter, "pickup_notes", CompanyInfoConfig.TryGetValue(configValues, "ValuableFlag"));
                CompanyInfoConfig.WriteElement(xmlWriter, "barcode", order.PackageNumber);
                CompanyInfoConfig.WriteElement(xmlWriter, "forecastshut", CompanyInfoConfig.TryGetValue(configValues, "Forecastshut"));

                // The sender block comes from order.SenderAddress. Name fills both name and
                // linker, and Phone fills both phone and mobile.
                xmlWriter.WriteStartElement("sender");
                var senderInfo = order.SenderAddress;
                CompanyInfoConfig.WriteElement(xmlWriter, "name", senderInfo.Name);//寄件人姓名
                CompanyInfoConfig.WriteElement(xmlWriter, "linker", senderInfo.Name);//联系人姓名
                CompanyInfoConfig.WriteElement(xmlWriter, "province", senderInfo.Province);//省
                CompanyInfoConfig.WriteElement(xmlWriter, "city", senderInfo.City);//city
                CompanyInfoConfig.WriteElement(xmlWriter, "county", senderInfo.StreetAddress);//区
                CompanyInfoConfig.WriteElement(xmlWriter, "address", senderInfo.StreetAddress);//详细地址
                CompanyInfoConfig.WriteElement(xmlWriter, "nation", senderInfo.CountryCode);//国家
                CompanyInfoConfig.WriteElement(xmlWriter, "phone", senderInfo.Phone);//手机号
                CompanyInfoConfig.WriteElement(xmlWriter, "mobile", senderInfo.Phone);//座机
                CompanyInfoConfig.WriteElement(xmlWriter, "post_code", senderInfo.PostCode);//邮编
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("receiver");
                CompanyInfoConfig.WriteElement(xmlWriter, "name", order.Contact);
                CompanyInfoConfig.WriteElement(xmlWriter, "linker", order.Contact);
                CompanyInfoConfig.WriteElement(xmlWriter, "province", order.Province);
                CompanyInfoConfig.WriteElement(xmlWriter, "city", order.City);
                CompanyInfoConfig.WriteElement(xmlWriter, "county", order.County);//区
                CompanyInfoConfig.WriteElement(xmlWriter, "address", order.Address);
                // UpdateCountryCode throws on a blank country, which aborts the submission.
                CompanyInfoConfig.WriteElement(xmlWriter, "nation", UpdateCountryCode(order.CountryCode));
                CompanyInfoConfig.WriteElement(xmlWriter, "phone", order.Phone);
                CompanyInfoConfig.WriteElement(xmlWriter, "mobile",order.Tel);
                CompanyInfoConfig.WriteElement(xmlWriter, "post_code", order.PostCode);
                xmlWriter.WriteEndElement();

                // One item element is written per order detail, in list order. An empty
                // OrderDetails list leaves an empty items element.
                xmlWriter.WriteStartElement("items");
                foreach (var detail in order.OrderDetails) //订单详情
                {
                    xmlWriter.WriteStartElement("item");
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_no", detail.ProductId.ToString());
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_name", detail.TradeNameCn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_name_en", detail.TradeNameEn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_type_name", detail.TradeNameCn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_type_name_en", detail.TradeNameEn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_origin_name", "CN");
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_link", detail.LinkUrl);
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_quantity", detail.Quantity.ToString());
                    // cargo_value and cost carry the same declared value times 100, with the
                    // currency fixed to USD.
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_value", (detail.DeclareValue * 100).ToString(CultureInfo.InvariantCulture));
                    CompanyInfoConfig.WriteElement(xmlWriter, "cost", (detail.DeclareValue * 100).ToString(CultureInfo.InvariantCulture));
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_currency", "USD");
                    CompanyInfoConfig.WriteElement(xmlWriter, "carogo_weight", detail.DeclareWeight.ToString(CultureInfo.InvariantCulture));
                    CompanyInfoConfig.WriteElement(xmlWriter, "cargo_description", detail.Remark);
                    CompanyInfoConfig.WriteElement(xmlWriter, "unit", "个");
                    xmlWriter.WriteEndElement();
                };
                // Closes, in order, items, order, eventBody, logisticsEvent and
                // logisticsEventsRequest. This matches the five elements still open.
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

            }

            // These UTF-8 bytes, decoded back to a string, become the body that GetSubmit strips
            // of "+", signs and sends.
            return Encoding.UTF8.GetString(stream.ToArray());

        }

        /// <summary>
        /// 获取订单xml格式数据
        /// </summary>
        private string GetOrderData(string channelCode,OrderInfo order, List<ConfigInfo> configValues)
        {
            // Builds the LOGISTICS_BATCH_SEND event XML for every channel except "eub". The
            // product list sits inside orderInfos, and the order-level fields follow as siblings
            // inside eventBody.
            var stream = new MemoryStream();
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Encoding = new UTF8Encoding(false);
            setting.Indent = true;
            using (var xmlWriter = XmlWriter.Create(stream, setting))
            {
                xmlWriter.WriteStartElement("logisticsEventsRequest");
                xmlWriter.WriteStartElement("logisticsEvent");

                xmlWriter.WriteStartElement("eventHeader");

                CompanyInfoConfig.WriteElement(xmlWriter, "eventType", "LOGISTICS_BATCH_SEND");//操作类型
                CompanyInfoConfig.WriteElement(xmlWriter, "eventTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//事件发生时间
                CompanyInfoConfig.WriteElement(xmlWriter, "eventSource", "JIAOYIZHUSHOU");//事件来源业务模块
                CompanyInfoConfig.WriteElement(xmlWriter, "eventTarget", "CPG");//事件操作目标业务模块
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("eventBody");

                xmlWriter.WriteStartElement("orderInfos");

                // Zero-based product counter appended to PackageNumber to form each productId.
                // Package "PK10" with two products gives "PK100" and "PK101".
                int iNo = 0;

                foreach (var product in order.OrderDetails)
                {
                    xmlWriter.WriteStartElement("product");
                    CompanyInfoConfig.WriteElement(xmlWriter, "productNameCN", product.TradeNameCn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "productNameEN", product.TradeNameEn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "productQantity", product.Quantity.ToString());
                    CompanyInfoConfig.WriteElement(xmlWriter, "productCateCN", product.TradeNameCn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "productCateEN", product.TradeNameEn);
                    CompanyInfoConfig.WriteElement(xmlWriter, "productId", order.PackageNumber+iNo);
                    // An empty or null Origin falls back to "China".
                    CompanyInfoConfig.WriteElement(xmlWriter, "producingArea", string.IsNullOrEmpty(product.Origin) ? "China" : product.Origin);
                    CompanyInfoConfig.WriteElement(xmlWriter, "productWeight", product.DeclareWeight.ToString(CultureInfo.InvariantCulture));
                    CompanyInfoConfig.WriteElement(xmlWriter, "productPrice", (product.DeclareValue * 100).ToString(CultureInfo.InvariantCulture));
                    xmlWriter.WriteEndElement();

                    iNo++;
                }

                xmlWriter.WriteEndElement();//orderInfos

                // The full vipCode is sent here, while the eub layout sends only the part before
                // "|".
                CompanyInfoConfig.WriteElement(xmlWriter, "ecCompanyId", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"));
                CompanyInfoConfig.WriteElement(xmlWriter, "whCode", CompanyInfoConfig.TryGetValue(configValues, "warehouseCode"));
                CompanyInfoConfig.WriteElement(xmlWriter, "logisticsOrderId", order.PackageNumber);
                CompanyInfoConfig.WriteElement(xmlWriter, "tradeId", string.Empty);
                CompanyInfoConfig.WriteElement(xmlWriter, "mailNo",order.TrackingNo);
                CompanyInfoConfig.WriteElement(xmlWriter, "LogisticsCompany", "POST");
                CompanyInfoConfig.WriteElement(xmlWriter, "LogisticsBiz", channelCode);
                CompanyInfoConfig.WriteElement(xmlWriter, "ReceiveAgentCode", "POST");
                CompanyInfoConfig.WriteElement(xmlWriter, "Rcountry", UpdateCountryCode(order.CountryCode));
                CompanyInfoConfig.WriteElement(xmlWriter, "Rprovince", order.Province);
                CompanyInfoConfig.WriteElement(xmlWriter, "Rcity", order.City);
                CompanyInfoConfig.WriteElement(xmlWriter, "Raddress", order.Address);
                CompanyInfoConfig.WriteElement(xmlWriter, "Rpostcode", order.PostCode);
                CompanyInfoConfig.WriteElement(xmlWriter, "Rname", order.Contact);
                CompanyInfoConfig.WriteElement(xmlWriter, "Rphone", order.PhoneOrTel);
                var senderinfo = order.SenderAddress;
                CompanyInfoConfig.WriteElement(xmlWriter, "Sname", senderinfo.Name);
                CompanyInfoConfig.WriteElement(xmlWriter, "Sprovince", senderinfo.Province);
                CompanyInfoConfig.WriteElement(xmlWriter, "Scity", senderinfo.City);
                CompanyInfoConfig.WriteElement(xmlWriter, "Saddress", senderinfo.StreetAddress);
                CompanyInfoConfig.WriteElement(xmlWriter, "Sphone", senderinfo.Phone);
                CompanyInfoConfig.WriteElement(xmlWriter, "Spostcode", senderinfo.PostCode);
                // insureValue and insuranceValue both carry the same config number with up to
                // three decimals and no trailing zeros: 12.5 gives "12.5", 3 gives "3", 1.23456
                // gives "1.235".
                CompanyInfoConfig.WriteElement(xmlWriter, "insureValue", CompanyInfoConfig.TryGetValueNumber(configValues, "insuranceValue").ToString("0.###"));
                CompanyInfoConfig.WriteElement(xmlWriter, "insuranceValue", CompanyInfoConfig.TryGetValueNumber(configValues, "insuranceValue").ToString("0.###"));
                CompanyInfoConfig.WriteElement(xmlWriter, "remark",order.OrderRemark);
                CompanyInfoConfig.WriteElement(xmlWriter, "channel", CompanyInfoConfig.TryGetValue(configValues, "channel"));
                CompanyInfoConfig.WriteElement(xmlWriter, "Itotleweight", order.Weight.ToString(CultureInfo.InvariantCulture));
                CompanyInfoConfig.WriteElement(xmlWriter, "Itotlevalue", (order.TotalDeclarePrice * 100).ToString(CultureInfo.InvariantCulture));
                CompanyInfoConfig.WriteElement(xmlWriter, "totleweight", order.Weight.ToString(CultureInfo.InvariantCulture));
                // Sent as the raw config text, unlike the eub layout, which converts it to
                // "1"/"0".
                CompanyInfoConfig.WriteElement(xmlWriter, "hasBattery", CompanyInfoConfig.TryGetValue(configValues,"hasBattery"));
                CompanyInfoConfig.WriteElement(xmlWriter, "country", "CN");
                CompanyInfoConfig.WriteElement(xmlWriter, "mailKind", CompanyInfoConfig.TryGetValue(configValues, "PackageType"));
                CompanyInfoConfig.WriteElement(xmlWriter, "mailClass", "L");
                // A fresh 14-digit yyyyMMddHHmmss batch number from local time, so two submissions
                // in the same second share it.
                CompanyInfoConfig.WriteElement(xmlWriter, "batchNo", DateTime.Now.ToString("yyyyMMddHHmmss"));
                CompanyInfoConfig.WriteElement(xmlWriter, "mailType", "JIAOYIZHUSHOU");
                CompanyInfoConfig.WriteElement(xmlWriter, "faceType", CompanyInfoConfig.TryGetValue(configValues, "faceType"));
                CompanyInfoConfig.WriteElement(xmlWriter, "undeliveryOption", CompanyInfoConfig.TryGetValue(configValues, "ReturnWay"));
                // Closes eventBody, logisticsEvent and the logisticsEventsRequest root.
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

            }

            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Requests a tracking number before submission. It always sends msg_type B2B_TRADE and
        /// version=1.0 to QueryUri, whatever the channel, and either returns the number or throws.
        /// </summary>
        private string GetLogisticsNo(IRequestSubData infoData, ILogisticsCompanyInfo api)
        {
            try {
                var socket = new RequestHeadData { ContentType = "application/x-www-form-urlencoded; charset=UTF-8" };

                var body = GetOrderDataRefresh(infoData.ChannelCode,infoData.OrderInfo, infoData.ConfigInfo).Replace("+", string.Empty); ;

                // The JSON body is signed the same way as the submit body (digest of body plus
                // AccountToken) but is sent in the logisticsOrder parameter.
                var result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(api.Service.QueryUri, socket, string.Format("logisticsOrder={0}&data_digest={1}&msg_type={2}&ecCompanyId={3}&version=1.0", HttpUtility.UrlEncode(body, Encoding.UTF8), HttpUtility.UrlEncode(Encryption(body, CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken")), Encoding.UTF8), "B2B_TRADE", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"))));
                
                CompanyInfoHelper.LogAsyncObjData(infoData, body, result);

                // Parsing happens before the Contains check, so a non-JSON reply throws here. The
                // else branch that throws the raw reply is reached only by JSON replies lacking
                // the "return_success" text.
                JObject info = JObject.Parse(result);
                if (result.Contains("return_success"))
                {
                    if (info["return_success"].Value<string>() == "true")
                    {
                        // Only the first barCodeList entry is used; an empty list throws on the
                        // index and is rewrapped below.
                        string no = info["barCodeList"].Value<JArray>()[0]["bar_code"].Value<string>();
                        // B01 and B02 arrive in the bar_code field instead of a number and are
                        // turned into errors so they are never stored as a tracking number.
                        if (no == "B01")
                            throw new Exception("B01:暂无条码分配");
                        if(no == "B02")
                            throw new Exception("B02:业务类型错误");

                        return no;
                    }
                    else
                    {
                        // return_msg holds the error code. The reply's return_reason is preferred,
                        // and otherwise the code table supplies text: "S02" with no reason gives
                        // "S02:非法的授权验证".
                        string errorCode = info["return_msg"].Value<string>();
                        string erroMsg = info["return_reason"]?.Value<string>();
                        if (!string.IsNullOrWhiteSpace(erroMsg))
                            throw  new Exception($"{errorCode}:{erroMsg}");
                        else
                        {
                            throw new Exception($"{errorCode}:{GetErroMsgByErrorCode(errorCode)}");
                        }
                    }
                }
                else
                {
                    throw new Exception(result);
                }
              
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception with the same message; GetSubmit
                // then reports that message in its failed result.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取订单Json格式刷新单号
        /// </summary>
        /// <param name="channelCode">物流产品编码</param>
        private string GetOrderDataRefresh(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Hand-built JSON with one object in the "order" array. faceType is the number 1 and
            // every other value is a quoted string; eventTime uses the compact yyyyMMddHHmmss
            // form.
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"order\":[{");
            builder.Append("\"ecCompanyId\":\"" + CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode") + "\",");//发件人ID
            builder.Append("\"eventTime\":\"" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\",");//发件时间
            builder.Append("\"whCode\":\"" + CompanyInfoConfig.TryGetValue(configValues, "warehouseCode") + "\",");//仓库编码
            builder.Append("\"logisticsOrderId\":\"" + order.PackageNumber + "\",");//物流批次号
            builder.Append("\"tradeId\":\"" + string.Empty + "\",");//电商订单号
            builder.Append("\"LogisticsCompany\":\"POST\",");//物流商编码
            builder.Append("\"LogisticsBiz\":\"" + channelCode + "\",");//物流产品编码            
            builder.Append("\"mailType\":\"JIAOYIZHUSHOU\",");//物流订单类型
            builder.Append("\"faceType\":1,");
            // Calling UpdateCountryCode here means a blank country fails at the number request,
            // before any HTTP call is made.
            builder.Append("\"Rcountry\":\"" + UpdateCountryCode(order.CountryCode) + "\"");//收件人国家
            builder.Append("}]}");

            return builder.ToString();
         }

        #region 打印单号

        /// <summary>
        /// Invalid input throws RequestParamException here, unlike SubMit's failure results. Only
        /// the first PrintDatas entry is printed.
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {

            if (requestPrintData == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "请求数据不能为空!");
            }


            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "打印单号不能为空!");
            }


            try
            {
                // Takes the first ConfigInfos entry whose Identity is "PrintType". With none,
                // labelType is sent empty.
                string printType = string.Empty;

                if(requestPrintData?.ConfigInfos != null)
                {
                    foreach (var values in requestPrintData.ConfigInfos)
                    {
                        if(values.Identity == "PrintType")
                        {
                            printType = values.ConfigValue.ToString();
                            break;
                        }

                    }
                }

                // The digest covers the comma-joined barcodes, e.g. ["A1","B2"] becomes "A1,B2"
                // plus AccountToken. Those barcodes also go into barCode unencoded, and this
                // endpoint's parameter is named dataDigest rather than data_digest.
                string body = string.Format("ecCompanyId={0}&dataDigest={1}&version=1.0&barCode={2}&labelType={3}", CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "vipCode"), HttpUtility.UrlEncode(Encryption(string.Join(",", requestPrintData.PrintDatas[0].PrintNos), CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken")), Encoding.UTF8), string.Join(",", requestPrintData.PrintDatas[0].PrintNos),printType);
                var socket = new RequestHeadData { ContentType = "application/x-www-form-urlencoded; charset=UTF-8" };

                byte[] getResponse = RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.PrintUri, socket, body);
                
                // Logged with an empty result because the reply is binary label data.
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, body,"");

                // Any reply that arrives without a WebException counts as success, and its bytes
                // are passed back uninterpreted.
                return new ResponsePrintResult{IsSuccess =  true,ByteBuffer = getResponse};

            }
            catch (WebException wex)
            {
                if (wex.Response == null)
                {
                    throw new HttpRequestErrorException("HttpRequestError", wex.Message);
                }

                using (StreamReader reader = new StreamReader(wex.Response.GetResponseStream(), Encoding.UTF8))
                {
                    string responseString = reader.ReadToEnd();
                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        throw new HttpRequestErrorException("HttpRequestError", wex.Message);
                    }
                    // The error body is expected to be JSON; non-JSON text makes JObject.Parse
                    // throw out of Print.
                    JObject info = JObject.Parse(responseString);
                    string errorCode = info["return_code"]?.Value<string>();
                    string erroMsg = info["msg"]?.Value<string>();
                    // Missing fields are dropped before joining with "-", e.g. return_code "S03"
                    // and msg "x" give "S03-x".
                    return new ResponsePrintResult { IsSuccess = false, ErrorMessages = string.Join("-", new[] { errorCode, erroMsg }.Where(t => !string.IsNullOrWhiteSpace(t))) };
                }

            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Signature used by all three requests: MD5 over the UTF-8 bytes of the text followed
        /// directly by the key, Base64-encoded. The 16-byte hash always yields a 24-character
        /// string. The first parameter receives the XML body, the JSON body or the barcode list.
        /// </summary>
        private string Encryption(string xml, string input)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(xml + input)));
        }

        /// <summary>
        /// Maps error codes from the number request. Its codes differ from GetErrorMessage's (S02
        /// is 非法的授权验证 here but a signature error there), so each endpoint's errors must go through
        /// its own table. An unlisted code gives "未知错误".
        /// </summary>
        public static string GetErroMsgByErrorCode(string code)
        {
            switch (code)
            {
                case "S01":
                    return ("非法的JSON格式");
                case "S02":
                    return ("非法的授权验证");
                case "S03":
                    return ("非法的数字签名");
                case "S04":
                    return ("网络超时，请重试");
                case "S05":
                    return ("系统异常，请重试");
                case "S06":
                    return ("非法版本号");
                case "B12":
                    return ("US寄达国(地区)不支持该业务类型");
            }
            return "未知错误";
        }

        /// <summary>
        /// Maps reason codes from the submit reply. An unlisted code returns defaultMessage when it
        /// is non-empty, otherwise "错误代码{code}未知错误".
        /// </summary>
        private string GetErrorMessage(string code, string defaultMessage = null)
        {
            switch (code)
            {
                case "S01":
                    return ("非法的XML/JSON");
                case "S02":
                    return ("非法的数字签名,请检查大客户号与授权码是否有误");
                case "S03":
                    return ("非法的物流公司/仓储公司");
                case "S04":
                    return ("非法的通知类型");
                case "S05":
                    return ("非法的通知内空");
                case "S06":
                    return ("网络超时，请重试");
                case "S07":
                    return ("系统异常，请重试");
                case "S08":
                    return ("HTTP状态异常（非200）");
                case "S09":
                    return ("返回报文为空");
                case "S10":
                    return ("找不到对应的网关信息");
                case "S11":
                    return ("非法的网关信息");
                case "S12":
                    return ("大客户 或者子客 不符合输入规则 或没输入子客户");
                case "S13":
                    return ("业务服务异常");
                case "S15":
                    return ("寄达国的编码错误");
                case "B00":
                    return ("未知业务错误");
                case "B01":
                    return ("关键字段缺失");
                case "B02":
                    return ("时间格式错误 ");
                case "B04":
                    return ("当前数据状态不能进行该项操作");
                case "B05":
                    return ("业务类型不正确");
                case "B06":
                    return ("该订单号重复，请确认是否重复提交");
                case "B07":
                    return ("参数过长");
                case "B08":
                    return ("条码重复，请确认该条码是否已经提交");
                case "B09":
                    return ("条码验证中,请十分钟后再提交!");
                case "B10":
                    return ("非本账户所属条码");
                case "B11":
                    return ("非平台发货条码");
                case "B12":
                    return ("邮件重量不能超过2000g");
                case "B13":
                    return ("非法内件或内件类目英文名称");
                case "B14":
                    return ("账户当前余额必须大于设定的阀值");
                case "B98":
                    return ("数据保存失败");
                default:
                    if (!string.IsNullOrEmpty(defaultMessage))
                    {
                        return defaultMessage;
                    }
                    return $"错误代码{code}未知错误";
            }
        }

        /// <summary>
        /// Normalizes the receiver country for all three builders. A null or whitespace code
        /// throws, "SRB" in any case becomes "RS", and every other code is returned unchanged:
        /// "srb" gives "RS", "us" stays "us".
        /// </summary>
        private string UpdateCountryCode(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new Exception("国家编码不能为空!");
            }
            if (code.ToUpper() == "SRB")
            {
                return "RS";
            }
            return code;
        }


        #endregion
    }

}
