/*
 * Places parcel orders with a remote SOAP service and fetches label PDFs from it. SubMit checks
 * the input, then GetSubmit builds an OrderService request with CreateXmlData and sends it through
 * a client from Create. When the head reads OK, it sends a follow-up OrderConfirmService request
 * built by CreateXmlConfirmData, using the mail number just returned, and only then builds the
 * result. Rejected orders are turned into readable messages through the GetError code table. Print
 * sends an OrderLabelPrintService request and returns the pdfUrl it gets back; every request
 * carries the appKey in its Head and is signed with the CheckCode auth value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.ServiceModel;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Common;
using System.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// 顺丰直接接口
    /// </summary>
    internal class SFHLExpress : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor from the auth info's LogisticsCompany; its Code is
        /// stamped on every submit result this instance returns.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public SFHLExpress(ILogisticsAuthInfo logisticsAuthInfo)
          : base(logisticsAuthInfo)
        {
            // Reads LogisticsCompany directly, so the auth info passed in must not be null.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // An order with no OrderInfo, or with an empty ConfigInfo list, is refused with a
            // RequestParamException before any network call is made.
            if (requestSubLogisticsData?.OrderInfo == null || !requestSubLogisticsData.ConfigInfo.Any())
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            // All the remote work happens in GetSubmit; SubMit adds only this input check.
            return GetSubmit(requestSubLogisticsData);
        }

        /// <summary>
        /// Runs the two-step order flow. The order request comes first and then the confirmation
        /// request, and tracking numbers are read from both responses. A rejected order returns a
        /// failure result, while a rejected confirmation throws.
        /// </summary>
        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            // Each call builds a fresh client, so no connection state is shared between
            // submissions.
            var client = Create();
            var xData = CreateXmlData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);


            // The request XML is sent together with SfHelper.Encryption's result over that same
            // XML and the "CheckCode" auth value. Any change to the XML after this point would no
            // longer match that second argument.
            string strReturnXml = client.sfexpressService(xData, SfHelper.Encryption(xData, LogisticsAuthInfo.AuthInfo.TryGetValue("CheckCode")));

            // Logs the request object, the sent XML and the raw reply before any parsing, so a
            // reply that fails to parse is still recorded.
            CompanyInfoHelper.LogAsyncObjData(data, xData, strReturnXml);

            XmlDocument doc = new XmlDocument();
            // The reply passes through the FormatString extension before LoadXml, and a malformed
            // reply throws here, out of SubMit.
            doc.LoadXml(strReturnXml.FormatString());

            // Only a Head whose text compares equal to "OK" counts as success; any other head text
            // falls through to the error handling below.
            if (string.Compare(doc.GetElementInnerText("Head"), "OK") == 0)
            {
                // Both numbers stay empty if the reply has no OrderResponse element; in that case
                // the confirmation is sent without a mailno.
                string trackingNo = string.Empty;
                string accountId = string.Empty;
                var xmlNode = doc.GetElementsByTagName("OrderResponse");
                if (xmlNode.Count > 0)
                {
                    var node = xmlNode[0];
                    trackingNo = node.GetAttributeValue("mailno");
                    accountId = node.GetAttributeValue("agent_mailno");
                }

                // The confirmation reuses the package number as orderid and passes the raw order
                // weight; CreateXmlConfirmData divides it by 1000 itself.
                var xConrirmData = CreateXmlConfirmData(data.OrderInfo.PackageNumber, trackingNo, data.OrderInfo.Weight, data.ConfigInfo);
                // Signed the same way as the order request, on the same client instance.
                var strReturnCorfirmXml = client.sfexpressService(xConrirmData, SfHelper.Encryption(xConrirmData, LogisticsAuthInfo.AuthInfo.TryGetValue("CheckCode")));
                var docConfirm = new XmlDocument();
                docConfirm.LoadXml(strReturnCorfirmXml);
                // Same exact "OK" test as for the order reply.
                if (string.Compare(docConfirm.GetElementInnerText("Head"), "OK") == 0)
                {
                    // When the confirmation reply has an OrderConfirmResponse, its mailno and
                    // agent_mailno replace the values from the order reply; otherwise the
                    // order-reply values are kept.
                    var confirmOrderNode = docConfirm.GetElementsByTagName("OrderConfirmResponse");
                    if (confirmOrderNode.Count > 0)
                    {
                        var node = confirmOrderNode[0];
                        trackingNo = node.GetAttributeValue("mailno");
                        accountId = node.GetAttributeValue("agent_mailno");
                    }
                }
                else
                {
                    // A failed confirmation throws a plain Exception carrying the ERROR text. It
                    // propagates out of SubMit instead of becoming an IsSuccess = false result.
                    throw new Exception(docConfirm.GetElementInnerText("ERROR"));
                }

                // With trackNumType "2" the two numbers trade places. For example, mailno "A" and
                // agent_mailno "B" give TrackingNo "B" and PostAccountId "A".
                if (data.ConfigInfo.TryGetValue("trackNumType") == "2")
                {
                    string tempNum = trackingNo;
                    trackingNo = accountId;
                    accountId = tempNum;
                }
                // PrintNo carries the package number, the same value that was sent as orderid in
                // both requests.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = true,
                    TrackingNo = trackingNo,
                    PostAccountId = accountId,
                    PrintNo = data.OrderInfo.PackageNumber,
                };
            }
            // Reached only when the order reply's Head is not OK. The first ERROR element's code
            // attribute may hold several comma-separated codes.
            var errorNode = doc.GetElementsByTagName("ERROR");
            if (errorNode.Count > 0)
            {
                // For example, a code attribute of "6101,9999" becomes two entries: 6101 maps to
                // its table message, and 9999, which is not in the table, becomes "错误代码：9999,"
                // followed by the ERROR element's text.
                var codes = errorNode[0].GetAttributeValue("code").Split(',');
                List<string> errorMessages = new List<string>();
                if (codes.Length > 0)
                {
                    foreach (var code in codes)
                    {
                        // A code is looked up by exact string equality against ErrCode, and only a
                        // match with a non-blank message is used. Each lookup builds a new table,
                        // because GetError allocates its array on every call.
                        if (!string.IsNullOrWhiteSpace(GetError().FirstOrDefault(e => e.ErrCode == code)?.ErrMessage))
                        {
                            var item = GetError().FirstOrDefault(e => e.ErrCode == code);
                            if (item!= null)
                            {
                                errorMessages.Add(item.ErrMessage);
                            }
                        }
                        else
                        {
                            // Unknown codes keep the raw code plus the full ERROR text, so no
                            // information from the reply is lost.
                            errorMessages.Add("错误代码：" + code + "," + doc.GetElementInnerText("ERROR"));
                        }
                    }
                }
                // Messages are joined with Environment.NewLine, one per code, in the order the
                // codes appeared.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = string.Join(Environment.NewLine, errorMessages)
                };
            }
            // A non-OK reply without any ERROR element reports the whole document's text as the
            // message.
            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = doc.InnerText
            };
        }

        /// <summary>
        /// 创建Xml
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="order"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private string CreateXmlData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // The stream is written by the XmlWriter and read back only after the using block
            // below has closed the writer.
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings xmlSetting = new XmlWriterSettings();
            // UTF8Encoding(false) writes no byte-order mark, so the decoded string starts directly
            // with the XML declaration instead of a BOM character.
            xmlSetting.Encoding = new UTF8Encoding(false);
            xmlSetting.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(ms, xmlSetting))
            {
                // The channel code is both the express_type sent and the switch that decides how
                // the province is written.
                string productCode = channelCode;
                writer.WriteStartElement("Request");

                // Attributes of Request must be written right after WriteStartElement. XmlWriter
                // rejects attributes once child content such as Head has been written, so these
                // calls must stay before WriteElementString.
                CreateArrtibuteString(writer, "service", "OrderService");
                CreateArrtibuteString(writer, "lang", "zh-CN");
                // Head holds the appKey auth value; the same pattern is repeated in the
                // confirmation and print requests.
                writer.WriteElementString("Head", LogisticsAuthInfo.AuthInfo.TryGetValue("appKey"));
                writer.WriteStartElement("Body");
                writer.WriteStartElement("Order");

                // The config key is read exactly as "IsRetrun". If the lookup yields null or
                // blank, returnsign is left out.
                CreateArrtibuteString(writer, "returnsign", configValues.TryGetValue("IsRetrun"));

                // The package number is the orderid that the confirmation step sends again and
                // that Print later refers to.
                CreateArrtibuteString(writer, "orderid", order.PackageNumber);
                CreateArrtibuteString(writer, "express_type", productCode);
                CreateArrtibuteString(writer, "d_address", order.Address);
                // Every order is declared as a single parcel, whatever the number of Cargo lines.
                CreateArrtibuteString(writer, "parcel_quantity", "1");
                CreateArrtibuteString(writer, "d_city", order.City);
                // The fixed fallback applies only when CompanyName is null. An empty or blank name
                // reaches the helper and the attribute is left out.
                CreateArrtibuteString(writer, "d_company", order.CompanyName ?? "QQJYZS");
                CreateArrtibuteString(writer, "d_contact", order.Contact);
                CreateArrtibuteString(writer, "d_country", order.CountryCode);
                CreateArrtibuteString(writer, "d_mobile", order.Phone);
                // For product code "B3" the province is replaced by its value in
                // SfHelper.ProvinceCodes. If that lookup yields null or blank, the helper omits
                // d_province altogether.
                if (productCode == "B3")
                {
                    CreateArrtibuteString(writer, "d_province", SfHelper.ProvinceCodes.TryGetValue(order.Province));
                }
                else
                {
                    CreateArrtibuteString(writer, "d_province", order.Province);
                }
                CreateArrtibuteString(writer, "d_post_code", order.PostCode);
                CreateArrtibuteString(writer, "remark", order.OrderRemark);
                CreateArrtibuteString(writer, "d_tel", order.Tel);
                // The weight is divided by 1000 and formatted with two decimals; for example, a
                // Weight of 1250 is sent as "1.25".
                CreateArrtibuteString(writer, "cargo_total_weight", (order.Weight / 1000).ToString("0.00"));
                CreateArrtibuteString(writer, "pit_code", "QQJYZS");
                // A missing DefaultHasBattery setting falls back to "N"; a configured value is
                // passed through as it stands.
                CreateArrtibuteString(writer, "is_battery", configValues.TryGetValue("DefaultHasBattery") ?? "N");

                // 顺丰跨境会根据该字段来区分清关包裹还是VAT包裹，因此需要根据实际情况来区分
                if (order.IsEU)
                {
                    CreateArrtibuteString(writer, "vat_code", order.IossNumber); // iossCode
                }
                else
                {
                    CreateArrtibuteString(writer, "vat_code", order.TaxId);
                }

                // SenderAddress is dereferenced without a null check, so an order without a sender
                // address throws here.
                var add = order.SenderAddress;
                CreateArrtibuteString(writer, "j_address", add.StreetAddress);
                CreateArrtibuteString(writer, "j_city", add.City);
                // The sender company comes from PickupAddress rather than SenderAddress, with the
                // fixed fallback when either the address or its CompanyName is null.
                CreateArrtibuteString(writer, "j_company", order.PickupAddress?.CompanyName ?? "QQJYZS");
                CreateArrtibuteString(writer, "j_contact", add.Name);
                // The sender country is always written as CN, whatever the sender address holds.
                CreateArrtibuteString(writer, "j_country", "CN");
                CreateArrtibuteString(writer, "j_county", add.County);
                CreateArrtibuteString(writer, "j_mobile", add.Phone);
                CreateArrtibuteString(writer, "j_post_code", add.PostCode);
                CreateArrtibuteString(writer, "j_province", add.Province);
                // j_tel repeats the sender Phone already used for j_mobile.
                CreateArrtibuteString(writer, "j_tel", add.Phone);

                // Each order detail becomes one Cargo child inside Order, and its attributes are
                // written straight after the element opens. An order with no details produces an
                // Order element without Cargo children.
                foreach (var detail in order.OrderDetails)
                {
                    writer.WriteStartElement("Cargo");

                    CreateArrtibuteString(writer, "name", detail.TradeNameCn);
                    CreateArrtibuteString(writer, "ename", detail.TradeNameEn);
                    // Quantity is written with the current culture's default ToString.
                    CreateArrtibuteString(writer, "count", detail.Quantity.ToString());
                    CreateArrtibuteString(writer, "hscode", detail.HsCode);
                    CreateArrtibuteString(writer, "unit", "PCE");
                    // Uses the same conversion as the total weight; a DeclareWeight of 300 becomes
                    // "0.30".
                    CreateArrtibuteString(writer, "weight", (detail.DeclareWeight / 1000).ToString("0.00"));
                    // The "0" format keeps no decimals and rounds the value; for example, 12.6 is
                    // sent as "13".
                    CreateArrtibuteString(writer, "amount", detail.DeclareValue.ToString("0"));
                    CreateArrtibuteString(writer, "diNote", detail.Remark);
                    CreateArrtibuteString(writer, "diPickName", detail.SkuCode);

                    writer.WriteEndElement();
                }

                // The elements close in reverse order of opening: Order, Body, Request.
                writer.WriteEndElement();//order
                writer.WriteEndElement();//Body 
                writer.WriteEndElement();//Request
            }

            // The writer has been disposed, and therefore flushed, by this point, so the stream
            // holds the complete document.
            return Encoding.UTF8.GetString(ms.ToArray());

        }
        //创建属性字符串
        private void CreateArrtibuteString(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                writer.WriteAttributeString(name, value);
            }
        }

        /// <summary>
        /// 创建订单确认Xml
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="tracking"></param>
        /// <param name="weight"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private string CreateXmlConfirmData(string orderId, string tracking, decimal weight, List<ConfigInfo> configValues)
        {
            // Uses the same stream and writer set-up as CreateXmlData, so the output is likewise
            // UTF-8 without a BOM and indented.
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings xmlSetting = new XmlWriterSettings();
            xmlSetting.Encoding = new UTF8Encoding(false);
            xmlSetting.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(ms, xmlSetting))
            {
                writer.WriteStartElement("Request");
                // The attributes in this method go through CompanyInfoConfig's helper rather than
                // the local CreateArrtibuteString.
                CompanyInfoConfig.CreateArrtibuteString(writer, "service", "OrderConfirmService");
                CompanyInfoConfig.CreateArrtibuteString(writer, "lang", "zh-CN");
                writer.WriteElementString("Head", LogisticsAuthInfo.AuthInfo.TryGetValue("appKey"));
                writer.WriteStartElement("Body");
                writer.WriteStartElement("OrderConfirm");

                // orderid and mailno must match the pair the order reply returned, since the
                // confirmation refers back to that order.
                CompanyInfoConfig.CreateArrtibuteString(writer, "orderid", orderId);
                CompanyInfoConfig.CreateArrtibuteString(writer, "mailno", tracking);
                CompanyInfoConfig.CreateArrtibuteString(writer, "dealtype", "1");//确认下单

                // The weight sits on a nested OrderConfirmOption element rather than on
                // OrderConfirm itself.
                writer.WriteStartElement("OrderConfirmOption");
                // Same conversion as the order request; a weight of 1250 becomes "1.25".
                CompanyInfoConfig.CreateArrtibuteString(writer, "weight", (weight / 1000).ToString("0.00"));
                writer.WriteEndElement();//OrderConfirmOption

                writer.WriteEndElement();//OrderConfirm
                writer.WriteEndElement();//Body 
                writer.WriteEndElement();//Request
            }
            // Read back only after the writer is closed, as in the other request builders.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// pdf打印
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // A null request or a missing or empty PrintDatas list throws before the try block, so
            // these cases escape as RequestParamException and are not turned into a failure
            // result.
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // From here on, any exception, including transport faults and XML parse errors, is
            // caught and returned as a failure result carrying the exception message.
            try
            {
                string printType = string.Empty;
                string printPaperType = string.Empty;
                // When ConfigInfos is null, or holds no matching entries, printType and
                // printPaperType end up empty or null. The helper then leaves dealtype and
                // pageversion out of the request.
                if (requestPrintData?.ConfigInfos != null)
                {
                    printType = requestPrintData.ConfigInfos.FirstOrDefault(t => t.Identity == "PrintType")?.ConfigValue.ToString();
                    printPaperType = requestPrintData.ConfigInfos.FirstOrDefault(t => t.Identity == "PrintPaperType")?.ConfigValue.ToString();
                }

                var client = Create();
                // Only the first PrintDatas entry is used; its PrintNos all go into a single
                // request.
                string xnData = CreatePrintXmlData(requestPrintData.PrintDatas[0].PrintNos, requestPrintData.ConfigInfos, printType, printPaperType);
                // Signed with the CheckCode value exactly like the order requests.
                var strReturnXml = client.sfexpressService(xnData, SfHelper.Encryption(xnData, LogisticsAuthInfo.AuthInfo.TryGetValue("CheckCode")));
                
                // Logs the request and the raw reply before parsing, the same as in GetSubmit.
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, xnData, strReturnXml);
                
                var doc = new XmlDocument();
                doc.LoadXml(strReturnXml.FormatString());
                // Same exact "OK" head test as the order flow.
                if (string.Compare(doc.GetElementInnerText("Head"), "OK") == 0)
                {
                    // A successful reply is expected to have a Body element.
                    var xmlNode = doc.GetElementsByTagName("Body");
                    if (xmlNode.Count > 0)
                    {
                        // Takes the first child of the first Body and reads its pdfUrl attribute;
                        // that URL is returned as it stands.
                        var node = xmlNode[0].ChildNodes[0];
                        var url = node.GetAttributeValue("pdfUrl");
                        return new ResponsePrintResult()
                        {
                            IsSuccess = true,
                            Url = url
                        };
                    }

                    // An OK head without any Body element is still reported as a failure, with the
                    // document text as the message.
                    return new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = doc.InnerText
                    };
                }
                else
                {
                    // A non-OK head reports the document's full text rather than looking codes up
                    // in GetError.
                    return new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = doc.InnerText
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// The configValues parameter is not read here; only the numbers and the two print settings
        /// shape the request.
        /// </summary>
        private string CreatePrintXmlData(List<string> logisticsNos, List<ConfigInfo> configValues, string printType, string printPaperType)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings xmlSetting = new XmlWriterSettings();
            xmlSetting.Encoding = new UTF8Encoding(false);
            xmlSetting.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(ms, xmlSetting))
            {
                writer.WriteStartElement("Request");
                CreateArrtibuteString(writer, "service", "OrderLabelPrintService");
                CreateArrtibuteString(writer, "lang", "zh-CN");
                writer.WriteElementString("Head", LogisticsAuthInfo.AuthInfo.TryGetValue("appKey"));
                writer.WriteStartElement("Body");
                writer.WriteStartElement("OrderLabelPrint");

                // Several numbers are joined with commas into one orderid. For example,
                // ["P1","P2"] gives "P1,P2", while an empty list gives "" and the attribute is
                // omitted.
                CreateArrtibuteString(writer, "orderid", string.Join(",", logisticsNos));
                CreateArrtibuteString(writer, "mailno", string.Empty);

                // dealtype and pageversion come from the PrintType and PrintPaperType settings
                // that Print extracted.
                CreateArrtibuteString(writer, "dealtype", printType);
                CreateArrtibuteString(writer, "pageversion", printPaperType);

                writer.WriteEndElement();//OrderLabelPrint
                writer.WriteEndElement();//Body 
                writer.WriteEndElement();//Request
            }
            // Returned only after the writer has been closed and flushed.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// 获取错误提示
        /// </summary>
        /// <returns></returns>
        public static SFError[] GetError()
        {
            // Builds a new array on every call. Each entry pairs a Chinese message with a numeric
            // code string, and GetSubmit matches codes from the ERROR element against these
            // entries.
            return new SFError[] {
                new SFError("请求数据缺少必选项缺少必要参数","6101"),
                new SFError("寄件方公司名称为空关键字段校验不合法","6102"),
                new SFError("寄方联系人为空","6103"),
                new SFError("寄件方详细地址为空","6106"),
                new SFError("到件方公司名称为空","6107"),
                new SFError("到件方联系人为空","6108"),
                new SFError("到件方地址为空","6111"),
                new SFError("到件方国家不能为空","6112"),
                new SFError("必须提供客户订单号","6114"),
                new SFError("到件方所属城市名称不能为空","6115"),
                new SFError("到件方所在县/区不能为空","6116"),
                new SFError("到件方详细地址不能为空","6117"),
                new SFError("订单号不能为空","6118"),
                new SFError("到件方联系电话不能为空","6119"),
                new SFError("快递类型不能为空","6120"),
                new SFError("寄件方联系电话不能为空","6121"),
                new SFError("筛单类别不合法","6122"),
                new SFError("运单号不能为空","6123"),
                new SFError("付款方式不能为空","6124"),
                new SFError("需生成电子运单,货物名称等不能为空","6125"),
                new SFError("月结卡号不合法","6126"),
                new SFError("增值服务名不能为空","6127"),
                new SFError("增值服务名不合法","6128"),
                new SFError("付款方式不正确","6129"),
                new SFError("体积参数不合法","6130"),
                new SFError("订单操作标识不合法","6131"),
                new SFError("路由查询方式不合法","6132"),
                new SFError("路由查询类别不合法","6133"),
                new SFError("未传入筛单数据","6134"),
                new SFError("未传入订单信息","6135"),
                new SFError("未传入订单确认信息","6136"),
                new SFError("未传入请求路由信息","6137"),
                new SFError("代收货款金额传入错误","6138"),
                new SFError("代收货款金额小于0错误","6139"),
                new SFError("代收月结卡号不能为空","6140"),
                new SFError("无效月结卡号,未配置代收货款上限","6141"),
                new SFError("超过代收货款费用限制","6142"),
                new SFError("是否自取件只能为1或2","6143"),
                new SFError("是否转寄件只能为1或2","6144"),
                new SFError("是否上门收款只能为1或2","6145"),
                new SFError("回单类型错误","6146"),
                new SFError("订单不存在","6150"),
                new SFError("报文 参数不合法参数无效","8000"),
                new SFError("IP 未授权参数无效","8001"),
                new SFError("服务（功能）未授权","8002"),
                new SFError("查询单号超过最大限制","8003"),
                new SFError("路由查询条数超限制","8004"),
                new SFError("查询次数超限制","8005"),
                new SFError("已下单，无法接收订单确认请求","8006"),
                new SFError("此订单已经确认，无法接收订单确认请求","8007"),
                new SFError("此订单人工筛单还未确认，无法接收订单确认请求","8008"),
                new SFError("此订单不可收派,无法接收订单确认请求。","8009"),
                new SFError("此订单未筛单,无法接收订单确认请求。","8010"),
                new SFError("不存在该接入编码与运单号绑定关系","8011"),
                new SFError("不存在该接入编码与订单号绑定关系","8012"),
                new SFError("未传入查询单号","8013"),
                new SFError("校验码错误","8014"),
                new SFError("未传入运单号信息","8015"),
                new SFError("重复下单","8016"),
                new SFError("订单号与运单号不匹配","8017"),
                new SFError("未获取到订单信息","8018"),
                new SFError("订单已确认","8019"),
                new SFError("不存在该订单跟运单绑定关系","8020"),
                new SFError("接入编码为空","8021"),
                new SFError("校验码为空","8022"),
                new SFError("服务名为空","8023"),
                new SFError("未下单","8024"),
                new SFError("未传入服务或不提供该服务","8025"),
                new SFError("不存在的客户","8026"),
                new SFError("不存在的业务模板","8027"),
                new SFError("客户未配置此业务","8028"),
                new SFError("客户未配置默认模板","8029"),
                new SFError("未找到这个时间的合法模板","8030"),
                new SFError("数据错误，未找到模板","8031"),
                new SFError("数据错误，未找到业务配置","8032"),
                new SFError("数据错误，未找到业务属性","8033"),
                new SFError("重复注册人工筛单结果推送","8034"),
                new SFError("生成电子运单，必须存在运单号","8035"),
                new SFError("注册路由推送必须存在运单号","8036"),
                new SFError("已消单","8037"),
                new SFError("业务类型错误","8038"),
                new SFError("寄方地址错误","8039"),
                new SFError("到方地址错误","8040"),
                new SFError("寄件时间格式错误","8041"),
                new SFError("客户账号异常，请联系客服人员！","8042"),
                new SFError("该账号已被锁定，请联系客服人员！","8043"),
                new SFError("此订单已经处理中，无法接收订单修改请求","8044"),
                new SFError("系统发生数据错误或运行时异常","4001"),
                new SFError("报文解析错误","4002"),
                new SFError("身份验证失败","9000"),
                new SFError("客户订单号超过长度限制","9001"),
                new SFError("客户订单号存在重复","9002"),
                new SFError("客户订单号格式错误，只能包含数字和字母","9003"),
                new SFError("运输方式不能为空","9004"),
                new SFError("运输方式错误","9005"),
                new SFError("目的国家不能为空","9006"),
                new SFError("目的国家错误，请填写国家二字码","9007"),
                new SFError("收件人公司名超过长度限制","9008"),
                new SFError("收件人姓名不能为空","9009"),
                new SFError("收件人姓名超过长度限制","9010"),
                new SFError("收件人州或省超过长度限制","9011"),
                new SFError("收件人城市超过长度限制","9012"),
                new SFError("联系地址不能为空","9013"),
                new SFError("联系地址超过长度限制","9014"),
                new SFError("收件人手机号码超过长度限制","9015"),
                new SFError("收件人邮编超过长度限制","9016"),
                new SFError("收件人邮编只能是英文和数字","9017"),
                new SFError("重量数字格式不准确","9018"),
                new SFError("重量必须大于0","9019"),
                new SFError("重量超过长度限制","9020"),
                new SFError("是否退件填写错误，只能填写Y或N","9021"),
                new SFError("海关申报信息不能为空","9022"),
                new SFError("英文申报品名不能为空","9023"),
                new SFError("英文申报品名超过长度限制","9024"),
                new SFError("英文申报品名只能为英文、数字、空格、（）、()、，、,%","9025"),
                new SFError("申报价值必须大于0","9026"),
                new SFError("申报价值必须为正数","9027"),
                new SFError("申报价值超过长度限制","9028"),
                new SFError("申报品数量必须为正整数","9029"),
                new SFError("申报品数量超过长度限制","9030"),
                new SFError("中文申报品名超过长度限制","9031"),
                new SFError("中文申报品名必须为中文","9032"),
                new SFError("海关货物编号超过长度限制","9033"),
                new SFError("海关货物编号只能为数字","9034"),
                new SFError("收件人手机号码格式不正确","9035"),
                new SFError("服务商单号或顺丰单号已用完，请联系客服人员","9036"),
                new SFError("寄件人姓名超过长度限制","9037"),
                new SFError("寄件人公司名超过长度限制","9038"),
                new SFError("寄件人省超过长度限制","9039"),
                new SFError("寄件人城市超过长度限制","9040"),
                new SFError("寄件人地址超过长度限制","9041"),
                new SFError("寄件人手机号码超过长度限制","9042"),
                new SFError("寄件人手机号码格式不准确","9043"),
                new SFError("寄件人邮编超过长度限制","9044"),
                new SFError("寄件人邮编只能是英文和数字","9045"),
                new SFError("不支持批量操作","9046"),
                new SFError("批量交易记录数超过限制","9047"),
                new SFError("此订单已确认，不能再操作","9048"),
                new SFError("此订单已收货，不能再操作","9049"),
                new SFError("此订单已出货，不能再操作","9050"),
                new SFError("此订单已取消，不能再操作","9051"),
                new SFError("收件人电话超过长度限制","9052"),
                new SFError("收件人电话格式不正确","9053"),
                new SFError("寄件人电话超过长度限制","9054"),
                new SFError("寄件人电话格式不正确","9055"),
                new SFError("货物件数必须为正整数","9056"),
                new SFError("货物件数超过长度限制","9057"),
                new SFError("寄件人国家错误，请填写国家二字码，默认为CN","9058"),
                new SFError("货物单位超过长度限制，默认为PCE","9059"),
                new SFError("货物单位重量格式不正确","9060"),
                new SFError("货物单位重量超过长度限制","9061"),
                new SFError("该运输方式暂时不支持此国家的派送，请选择其他派送方式","9062"),
                new SFError("当前运输方式暂时不支持该国家此邮编的派送，请选择其他派送方式！","9063"),
                new SFError("该运输方式必须输入邮编","9064"),
                new SFError("寄件人国家国家不能为空","9065"),
                new SFError("寄件人公司名不能为空","9066"),
                new SFError("寄件人公司名不能包含中文","9067"),
                new SFError("寄件人姓名不能为空","9068"),
                new SFError("寄件人姓名不能包含中文","9069"),
                new SFError("寄件人城市不能为空","9070"),
                new SFError("寄件人城市不能包含中文","9071"),
                new SFError("寄件人地址不能为空","9072"),
                new SFError("寄件人地址不能包含中文","9073"),
                new SFError("寄件人邮编不能为空","9074"),
                new SFError("寄件人邮编不能包含中文","9075"),
                new SFError("收件人公司名不能为空","9076"),
                new SFError("收件人公司名不能包含中文","9077"),
                new SFError("收件人城市不能为空","9078"),
                new SFError("收件人城市不能包含中文","9079"),
                new SFError("查询类别不正确，合法值为：1（运单号），2（订单号）","9080"),
                new SFError("查询号不能不能为空。","9081"),
                new SFError("查询方法错误，合法值为：1（标准查询）","9082"),
                new SFError("查询号不能超过10个。注：多个单号，以逗号分隔。","9083"),
                new SFError("收件人手机不能为空","9084"),
                new SFError("收件人姓名不能包含中文","9085"),
                new SFError("英文申报品名必须为英文","9086"),
                new SFError("收件人手机不能包含中文","9087"),
                new SFError("收件人电话不能包含中文","9088"),
                new SFError("寄件人电话不能包含中文","9089"),
                new SFError("寄件人手机不能包含中文","9090"),
                new SFError("海关货物编号不能为空","9091"),
                new SFError("联系地址不能包含中文","9092"),
                new SFError("当总申报价值超过50欧元时【收件人邮箱】不能为空","9093"),
                new SFError("收件人邮箱超过长度限制","9094"),
                new SFError("收件人邮箱格式不正确","9095"),
                new SFError("寄件人省不能包含中文","9096"),
                new SFError("收件人州或省超不能包含中文","9097"),
                new SFError("收件人邮编不能包含中文","9098"),
                new SFError("英文申报品名根据服务商要求，申报品名包含disc、speaker、powerbank、battery、magne禁止运输，请选择其他运输方 式！","9099"),
                new SFError("寄件人省不能为空","9100"),
                new SFError("收件人州或省不能为空","9101"),
                new SFError("收件人邮编只能为数字","9102"),
                new SFError("收件人邮编只能为4个字节","9103"),
                new SFError("【收件人邮编】,【收件人城市】,【州╲省】不匹配","9104"),
                new SFError("申报价值大于200美元时，【海关货物编号】不能为空！","9105"),
                new SFError("收件人州或省不正确","9106"),
                new SFError("寄件人邮编只能包含数字","9107"),
                new SFError("收件人邮编格式不正确","9108"),
                new SFError("【州╲省】美国境外岛屿、区域不支持派送！","9109"),
                new SFError("【州╲省】APO/FPO军事区域不支持派送！","9110"),
                new SFError("客户 EPR不存在！","9111"),
                new SFError("【配货备注】长度超过限制！","9112"),
                new SFError("【配货名称】不能包含中文！","9113"),
                new SFError("【配货名称】长度超过限制！","9114"),
                new SFError("【包裹长（CM）】数字格式不正确！","9115"),
                new SFError("【包裹长（CM）】不能超过4位！","9116"),
                new SFError("【包裹长（CM）】必须大于0！","9117"),
                new SFError("【包裹宽（CM）】数字格式不正确！","9118"),
                new SFError("【包裹宽（CM）】不能超过4位！","9119"),
                new SFError("【包裹宽（CM）】必须大于0！","9120"),
                new SFError("【包裹高（CM）】数字格式不正确！","9121"),
                new SFError("【包裹高（CM）】不能超过4位！","9122"),
                new SFError("【包裹高（CM）】必须大于0！","9123"),
                new SFError("【收件人身份证号/护照号】只能为数字和字母！","9124"),
                new SFError("【收件人身份证号/护照号】长度不能超过18个字符！","9125"),
                new SFError("【VAT 税号】只能为数字和字母！","9126"),
                new SFError("【VAT 税号】长度不能超过20个字符！","9127"),
                new SFError("【是否电池】填写错误，只能填写Y或N！","9128"),
                new SFError("【报价服务】填写错误，只能填写Y或N！","9129"),
                new SFError("目的地属于APO/FPO地区，不提供派送服务！","9130"),
                new SFError("【报价服务】该产品不支持保价服务！","9131"),
                new SFError("该服务渠道不支持到付！","9132"),
                new SFError("寄件人公司名不能为纯数字/纯符号","9135"),
                new SFError("寄件人姓名不能为纯数字/纯符号","9136"),
                new SFError("寄件人省不能为纯数字/纯符号","9137"),
                new SFError("寄件人城市不能为纯数字/纯符号","9138"),
                new SFError("寄件人地址不能为纯数字/纯符号","9139"),
                new SFError("收件人姓名只能为字母,不能有其他符号","9140"),
                new SFError("收件人州或省只能为州代码，只能为字母废弃","9141"),
                new SFError("收件人城市能为字母，不能有其他符号废弃","9142"),
                new SFError("英文申报品名必须是英文或英文+数字组合，不能为纯数字/符号","9143"),
                new SFError("收件人州或省只能是英文字符","9144"),
                new SFError("寄件人电话不能为空","9145"),
                new SFError("重量不能为空","9146"),
                new SFError("收件人电话不能为空","9147"),
                new SFError("【商品网址链接】长度超过限制！","9150"),
                new SFError("【平台网址】长度超过限制！","9151"),
                new SFError("【店铺名称】长度超过限制！","9152"),
                new SFError("【商品网址链接】不能为空！","9153"),
                new SFError("【平台网址】不能为空！","9154"),
                new SFError("【店铺名称】不能为空！","9155"),
                new SFError("【收件人城市】,【国家】不匹配！","9156"),
                new SFError("【目的地区域】不提供派送服务！","9157"),
                new SFError("【寄件人公司名】不能为纯数字/纯符号！","9158"),
                new SFError("【寄件人姓名】只能为字母,不能有其他符号！","9159"),
                new SFError("【寄件人省】只能为字母,不能有其他符号！","9160"),
                new SFError("【寄件人城市】只能为字母,不能有其他符号！","9161"),
                new SFError("【寄件人地址】不能为纯数字/纯符号！","9162"),
                new SFError("【收件人州或省】只能为州代码，只能为字母！","9163"),
                new SFError("【英文申报品名】必须是英文或英文+数字组合，不能为纯数字/符号！","9164"),
                new SFError("很抱歉,您的账号缺少【月结卡号】,不能执行下单操作,请联系客服人员！","9165"),
                new SFError("请使用老产品代码下单！","9166"),
                new SFError("请使用新产品代码下单！","9167"),
                new SFError("很抱歉,您的账号缺少【接入编码】,不能执行下单操作,请联系客服人员！","9168"),
                new SFError("温馨提示：根据服务商要求，【寄件人姓名】不能使用数字、代号作为寄件人姓名，请规范填报的寄件人姓名","9169"),
                new SFError("请先登陆顺丰国际网站进行电子签约，谢谢！","9170"),
                new SFError("收件人邮编不能为空！","9171"),
                new SFError("收件人邮编只能是英文字母和数字","9172"),
                new SFError("【寄件人手机】格式不正确","9173"),
                new SFError("【寄件人电话】格式不正确","9174"),
                new SFError("【英文申报品名】只能包含阿拉伯数字、英文字 母、（、）、(、)、，、,、-、_、%","9175"),
                new SFError("【收件人手机】长度不能小于 6 位","9176"),
                new SFError("【收件人手机】格式不正确","9177"),
                new SFError("【收件人电话】长度不能小于 6 位","9178"),
                new SFError("【收件人电话】格式不正确","9179")
            };
        }

        /// <summary>
        /// Builds a new client on every call; GetSubmit uses one client for both of its requests,
        /// and Print uses one client per print.
        /// </summary>
        public static SfexpressServiceClient Create()
        {
            // In buffered transfer mode, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize; both are int.MaxValue here, so large replies such as label
            // data are not rejected for size. Security Mode is None, so the message runs over
            // plain HTTP and the Transport and Message settings below take no effect.
            var binding = new BasicHttpBinding
            {
                AllowCookies = false,
                BypassProxyOnLocal = false,
                HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard,
                MaxBufferPoolSize = 2147483647,
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = 2147483647,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                TransferMode = TransferMode.Buffered,
                UseDefaultWebProxy = true,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxDepth = 32,
                    MaxArrayLength = 16384,
                    MaxBytesPerRead = 4096,
                    MaxNameTableCharCount = 16384
                },
                Security = new BasicHttpSecurity
                {
                    Mode = BasicHttpSecurityMode.None,
                    Transport = new HttpTransportSecurity()
                    {
                        ClientCredentialType = HttpClientCredentialType.None,
                        ProxyCredentialType = HttpProxyCredentialType.None,
                        Realm = ""
                    },
                    Message = new BasicHttpMessageSecurity()
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.UserName,
                        AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default
                    }
                }
            };
            // The endpoint comes from the "SFHLExpressUrl" app setting, and the built-in address
            // is used only when that setting is null.
            var endpointAddress = new EndpointAddress(AppSettingsCache.Get("SFHLExpressUrl") ?? "http://ibse.sf-express.com/CBTA/ws/sfexpressService?wsdl");
            return new SfexpressServiceClient(binding, endpointAddress);
        }
    }
}
