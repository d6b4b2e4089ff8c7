/*
 * Sends an order to an overseas-warehouse logistics service over SOAP and returns either the
 * tracking number or the service's error text. GetSubmitData drives three calls in a fixed order:
 * an "add" request built by CreateXmlData, then a "release" request and a "query" request built by
 * QueryXmlData. Each request is HTML-encoded and wrapped in an envelope by GetSystemBodyData. The
 * dohcode returned by the add call links the two later calls, so they can only run after the first
 * one succeeds. Each request's Head is signed with an MD5 of the exact Body text plus the account
 * token. GetErrorMessage turns failure responses into readable text by looking up their error
 * codes in the ErrorSource table.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Security;
using Garnevex.Logistics.Sdk.Properties;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using System.Web;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
namespace Garnevex.Logistics.Sdk.Logistics.SFHaiWai
{
    /// <summary>
    /// Stateless apart from the two static fields below, so every call to GetSubmitData shares the
    /// same configured endpoints and error table.
    /// </summary>
    public static class SFHaiWaiSystem
    {
        /// <summary>
        /// Must be assigned before GetSubmitData runs, because its Service.SubmitUri and
        /// Service.QueryUri are dereferenced for every request. Nothing in this class assigns it.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        /// <summary>
        /// 发送订单到物流公司
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(Properties.ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // The signed Request XML is HTML-encoded because GetSystemBodyData pastes it as plain
            // text inside the envelope's xml element. Without encoding, its tags would become part
            // of the SOAP markup.
            string xmlData = HttpUtility.HtmlEncode(CreateXmlData(AuthInfo, data.ChannelCode, data.OrderInfo));
            // The method name "add" becomes the operation element inside the SOAP Body, so it
            // selects the remote order-creation operation.
            string resultData = GetSystemBodyData("add", xmlData);
            // The same header object is reused for all three requests, so each one is posted as
            // UTF-8 text/xml.
            RequestHeadData headData = new RequestHeadData()
            {
                ContentType = "text/xml; charset=utf-8",
            };
            // Only the creation call goes to SubmitUri. The release and query calls further down
            // both go to QueryUri.
            XmlDocument document = RequestLogisticsInfo.HttpXml(CompanyInfo.Service.SubmitUri, headData, resultData);
            // Only this first exchange is handed to the logging helper: the original request data,
            // the envelope that was sent and the parsed response. The release and query exchanges
            // are not passed to it.
            CompanyInfoHelper.LogAsyncObjData(data, resultData, document);
            ///成功
            if (0 == String.Compare(CompanyInfoConfig.GetElementInnerText(document, "Head"), "OK"))
            {
                // Holds the dohcode of the created order. If the response is OK but has no Order
                // element, the code skips the block below and reaches the failure result built
                // from the same response.
                string ID = string.Empty;
                // Searches the parsed response directly for Order elements and uses only the first
                // one found, so only one order per call is expected.
                XmlNodeList orderList = document.GetElementsByTagName("Order");
                if (orderList.Count > 0)
                {
                    // The dohcode attribute identifies the order on the remote side. It is the id
                    // that both the release and the query requests filter on.
                    ID = CompanyInfoConfig.GetAttributeValue(orderList[0], "dohcode");
                    //寄件(确认订单)
                    string conrifmData = GetSystemBodyData("release", HttpUtility.HtmlEncode(QueryXmlData(AuthInfo, ID)));
                    // The release call has no orderid argument, so its Param block filters on
                    // dohCode alone. Skipping this step leaves the created order unreleased, and
                    // the query below would run against an order that was never confirmed.
                    XmlDocument conrifmDocument = RequestLogisticsInfo.HttpXml(CompanyInfo.Service.QueryUri, headData, conrifmData);
                    //成功
                    if (0 == String.Compare(CompanyInfoConfig.GetElementInnerText(conrifmDocument, "Head"), "OK"))
                    {
                        // The query adds a refCode LIKE filter on the package number, narrowing
                        // the match to the order sent in the add call.
                        string queryData = GetSystemBodyData("query", HttpUtility.HtmlEncode(QueryXmlData(AuthInfo, ID, data.OrderInfo.PackageNumber)));
                        // Posted with the same headers and to the same QueryUri as the release
                        // call. Only the request body differs.
                        XmlDocument queryDocument = RequestLogisticsInfo.HttpXml(CompanyInfo.Service.QueryUri, headData, queryData);
                        // A non-OK Head here means the order was created and released but the
                        // tracking number could not be read. The returned failure then carries the
                        // query response's error text.
                        if (0 == String.Compare(CompanyInfoConfig.GetElementInnerText(queryDocument, "Head"), "OK"))
                        {
                            // Success path. The tracking number is the shippingCode attribute on
                            // the first child of the first Body element in the query response. An
                            // empty Body would make the indexer throw rather than return a failure
                            // result.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = CompanyInfoConfig.GetAttributeValue(queryDocument.GetElementsByTagName("Body")[0].ChildNodes[0], "shippingCode")
                            };
                        }
                        else
                        {
                            // The query failed, so the errors come from the query document and not
                            // from the creation response.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = GetErrorMessage(queryDocument)
                            };
                        }
                    }
                    else
                    {
                        // The release failed after the order was already created, so the returned
                        // error text comes from the release document.
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = GetErrorMessage(conrifmDocument)
                        };
                    }
                }
            }
            //失败
            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
            {
                IsSuccess = false,
                ErrorMessages = GetErrorMessage(document)
            };
        }

        /// <summary>
        /// 顺丰海外仓订单创建
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="orderInfo"></param>
        /// <returns></returns>
        private static string CreateXmlData(Properties.ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo)
        {
            // The Body is built first because the Head token is an MD5 of this exact string. The
            // same string instance is appended later, so the text that was signed and the text
            // that is sent cannot drift apart.
            string bodyDataValue = CreateXmlBodyData(channelCode, orderInfo);
            // Built by plain concatenation: Request start tag, Head, then Body, then the Request
            // end tag. The order matters for the signature check only in that the Body is the
            // signed part.
            string xmlData = string.Empty;
            // Passing true with an attribute produces a start tag, here <Request lang="zh-CN">. It
            // is closed by the "/Request" tag at the end of the method.
            xmlData += CreateHeadString("Request", true, CreateContentString("lang", "zh-CN"));
            // A null value array makes CreateHeadString return a bare tag, so "Head" yields
            // <Head>, and the names with a leading slash further down yield end tags such as
            // </customer>.
            xmlData += CreateHeadString("Head", false, null);
            //报文头
            string customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode");
            // CustomerCode, CheckCode and Token are read from the account's auth settings. The
            // same three keys are read again in QueryXmlData, so all three requests are signed
            // with the same credentials.
            string customerAuthorCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode");
            // The token itself is never sent. It is only appended to the Body before hashing.
            string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
            // The customer code and the check code are written as raw element text, with no XML
            // escaping.
            xmlData += CreateHeadString("customer", false, null);
            xmlData += customerCode;
            xmlData += CreateHeadString("/customer", false, null);
            xmlData += CreateHeadString("auth", false, null);
            xmlData += customerAuthorCode;
            xmlData += CreateHeadString("/auth", false, null);
            xmlData += CreateHeadString("token", false, null);
            // Signature = MD5 over the UTF-8 bytes of (Body text + token). For example, if the
            // Body is "<Body>…</Body>" and the token is "T", the hash input is "<Body>…</Body>T".
            // Any change to the Body after this line would break the match.
            xmlData += DataConvert.StringToMD5(bodyDataValue + token, Encoding.UTF8);
            xmlData += CreateHeadString("/token", false, null);
            xmlData += CreateHeadString("/Head", false, null);
            // The already-signed Body goes after </Head>, so the Request contains Head and then
            // Body.
            xmlData += bodyDataValue;
            xmlData += CreateHeadString("/Request", false, null);
            // Returns unencoded XML. The caller is responsible for HTML-encoding it before
            // wrapping it in the envelope.
            return xmlData;
        }

        /// <summary>
        /// 构建XML的Body数据
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <returns></returns>
        private static string CreateXmlBodyData(string channelCode, OrderInfo orderInfo)
        {
            // Splits the channel code on '&' into a model. Its WarehouseCode fills whCodeDest and
            // its ChannelCode fills shipChnlSeller, so one incoming channel code carries both
            // values.
            DataConvert.OverseasModel overseas = DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            // The trailing comments on the attributes give the service's limits: Y means required,
            // C means conditional, followed by a maximum length. None of these limits are checked
            // here; values are sent as given.
            string bodyData = string.Empty;
            // A null value list gives a bare <Body> start tag.
            bodyData += CreateHeadString("Body", false, null);//<Body>
            // Passing true makes Order a start tag with attributes, because OrderConsignee and
            // OrderLines nest inside it. It is closed by "/Order" further down. Blank fields are
            // dropped entirely, so an empty remark sends no remark attribute at all.
            bodyData += CreateHeadString("Order", true,
                CreateContentString("refCode", orderInfo.PackageNumber),//Y 	length ≤ 30
                CreateContentString("countryCode", orderInfo.CountryCode),//Y 	字段长度为 2-3 位，需符合国际标准ISO 3611 - 1 2 Alpha 标准
                CreateContentString("whCodeDest", overseas.WarehouseCode),// Y 	length ≤ 30
                CreateContentString("shipChnlSeller", overseas.ChannelCode),// C 	length ≤ 30
                CreateContentString("remark", orderInfo.OrderRemark)//C 	length ≤ 255
                );
            // Passing false makes OrderConsignee a self-closing element whose attributes carry all
            // the consignee fields. Any CRLF in the street address is replaced by two spaces, so a
            // multi-line address is sent as a single-line attribute value.
            bodyData += CreateHeadString("OrderConsignee", false,
                CreateContentString("consigneeFullname", orderInfo.Contact),//Y 	length ≤ 128
                CreateContentString("companyName", orderInfo.CompanyName),//C
                CreateContentString("consigneeCity", orderInfo.City),//Y 	length ≤ 128
                CreateContentString("consigneeState", orderInfo.Province),//C 	length ≤ 128
                CreateContentString("consigneeStreet", orderInfo.Address.Replace("\r\n", "  ")),//Y
                CreateContentString("consigneePostcode", orderInfo.PostCode),//Y 	ength ≤ 20
                CreateContentString("consigneeContactno", orderInfo.Phone),//Y 	length ≤ 64
                CreateContentString("consigneeEmail", orderInfo.Email)//C 	length ≤ 100
                );
            // OrderLines is written as a bare start tag so that the OrderLine elements can sit
            // inside it.
            bodyData += CreateHeadString("OrderLines", false, null);
            // Each order detail becomes one self-closing OrderLine element. With no details, the
            // result is an empty <OrderLines></OrderLines> pair.
            foreach (OrderDetailInfo detail in orderInfo.OrderDetails)
            {
                // Quantity and DeclareValue are sent through ToString() with no format string. A
                // detail with all three values blank becomes <OrderLine/>.
                bodyData += CreateHeadString("OrderLine", false,
                CreateContentString("itemCode", detail.SkuCode),//Y  tring 	length ≤ 20
                CreateContentString("itemQuantity", detail.Quantity.ToString()),// Y 	在 1 - 9999 之间的任意整数
                CreateContentString("declareValue", detail.DeclareValue.ToString())//Y 	length ≤ 255
                );
            }
            // The end tags close in reverse order of opening: OrderLines, then Order, then Body.
            // Order is closed explicitly because it was opened with isnewline true.
            bodyData += CreateHeadString("/OrderLines", false, null);
            bodyData += CreateHeadString("/Order", false, null);
            bodyData += CreateHeadString("/Body", false, null);
            // The returned text is exactly what gets hashed for the token in CreateXmlData.
            return bodyData;
        }

        /// <summary>
        /// 创建接口调用的参数封装
        /// </summary>
        /// <param name="method"></param>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        private static string GetSystemBodyData(string method,string xmlData)
        {
            // Builds a SOAP 1.1 envelope whose Body holds an element named after the method
            // ("add", "release" or "query"). Inside it, an xml element with xmlns="" resets the
            // default namespace and carries the already-encoded request as text. The method name
            // is not escaped, so it must be a valid element name.
            return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<s:Body>" +
                "<" + method + " xmlns=\"http://soap.coms.service.main.sf.com/\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<xml xmlns=\"\">" + xmlData + "</xml></"+ method + ">" +
                "</s:Body>" +
                "</s:Envelope>";
        }

        #region 构建XML常用方法
        /// <summary>
        /// Tag builder with three shapes. A null value array gives &lt;name&gt;. With isnewline
        /// false it gives a self-closing tag with the joined attributes. With isnewline true it
        /// gives a start tag with the joined attributes. The isnewline flag therefore decides
        /// between an empty element and an open one, not whether a line break is added.
        /// </summary>
        private static string CreateHeadString(string name, bool isnewline, params string[] value)
        {
            // This branch is reached by passing a literal null for the params array, as every
            // plain-tag call above does. An empty array would instead fall through and produce a
            // self-closing or start tag with no attributes.
            if (value == null)
            {
                // Names with a leading slash, such as "/Order", go through this branch, which is
                // how end tags are produced.
                return string.Format("<{0}>", name);
            }
            // Self-closing form. It is used for elements whose only content is their attributes,
            // such as OrderConsignee and OrderLine.
            if (isnewline == false)
            {
                // Each attribute string from CreateContentString ends with a space, so joining
                // with "" leaves single spaces between attributes and one trailing space.
                string attribute = string.Join("", value);
                // The trailing space is removed by the Replace. For example, "countryCode=\"US\" "
                // becomes <X countryCode="US" />, which then becomes <X countryCode="US"/>. With
                // no attributes, "<X />" becomes "<X/>".
                return string.Format("<{0} {1}/>", name, attribute).Replace(" />", "/>");
            }
            else
            {
                // Start-tag form, used for Request and Order, whose children follow this tag.
                string valueString = string.Join("", value);
                // Works the same way as the self-closing case: "<Order refCode=\"A1\" >" becomes
                // "<Order refCode=\"A1\">". The Replace cannot hit attribute values, because
                // escaping has already turned any '>' inside them into &gt;.
                return string.Format("<{0} {1}>", name, valueString).Replace(" >", ">");
            }
        }
        /// <summary>
        /// Produces one attribute with a trailing space, or nothing at all. Required and optional
        /// fields are treated the same way.
        /// </summary>
        private static string CreateContentString(string name, string value)
        {
            // Null, empty and whitespace-only values are all skipped. A blank required field is
            // therefore left out rather than sent empty, and the service reports it through its
            // own error codes.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // SecurityElement.Escape replaces <, >, &, " and ' with entities, so the value
                // cannot end the quoted attribute early. For example, a value of A&B is sent as
                // refCode="A&amp;B" with a trailing space.
                return string.Format("{0}=\"{1}\" ", name, SecurityElement.Escape(value));
            }
            else
            {
                // Returning an empty string lets the joins in CreateHeadString drop the attribute
                // without leaving an extra gap.
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 订单查询/确认
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="id"></param>
        /// <param name="orderid"></param>
        /// <returns></returns>
        private static string QueryXmlData(Properties.ILogisticsAuthInfo AuthInfo, string id, string orderid = null)
        {
            // Reads the same three credentials as CreateXmlData, so the release and query requests
            // are signed the same way as the add request.
            string customerCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerCode");
            string customerAuthorCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CheckCode");
            string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");
            // As in CreateXmlData, the Body is built before the Head so that its final text can be
            // hashed into the token.
            StringBuilder body = new StringBuilder();
            body.Append("<Body>");
            body.Append("<Param>");//<Param>
            // The dohCode filter uses EQ and is always present. Its value is escaped because it
            // comes from the service's own response.
            body.AppendFormat("<dohCode type=\"string\" filter=\"EQ\">{0}</dohCode>", SecurityElement.Escape(id));
            // When orderid is null or empty, as in the release call, no refCode filter is added
            // and the Param block holds only dohCode.
            if (!string.IsNullOrEmpty(orderid))
            {
                // The package number is matched with a LIKE filter instead of an exact match.
                body.AppendFormat("<refCode type=\"string\" filter=\"LIKE\">{0}</refCode>", SecurityElement.Escape(orderid));
            }
            body.Append("</Param>");
            body.Append("</Body>");
            StringBuilder xmlData = new StringBuilder();
            // Uses the same Request, Head and Body layout as the add request, but written as
            // literal tags with StringBuilder instead of the CreateHeadString helpers.
            xmlData.Append("<Request lang=\"zh-CN\">");
            xmlData.Append("<Head>");
            xmlData.AppendFormat("<customer>{0}</customer>", customerCode);
            xmlData.AppendFormat("<auth>{0}</auth>", customerAuthorCode);
            // Token = MD5 of (Body text + token) in UTF-8, computed over the same body string that
            // is appended two lines below.
            xmlData.AppendFormat("<token>{0}</token>", DataConvert.StringToMD5(body?.ToString() + token, Encoding.UTF8));
            xmlData.Append("</Head>");
            // The Body text appended here is the same text that was hashed above, which keeps the
            // signature valid.
            xmlData.Append(body.ToString());
            xmlData.Append("</Request>");
            return xmlData.ToString();
        }

        #region 获取返回的错误信息
        /// <summary>
        /// Returns the service's error messages for a failed response, joined with newlines. It
        /// returns an empty string when no ERROR element is present.
        /// </summary>
        private static string GetErrorMessage(XmlDocument document)
        {
            // The error details are parsed into a separate document because they arrive as escaped
            // XML text inside the response.
            XmlDocument resultDocument = new XmlDocument();
            // With no resolver, no external resources such as DTDs or entities are fetched while
            // the response text is parsed.
            resultDocument.XmlResolver = null;
            // InnerText unescapes the text content of the SOAP response back into markup, which is
            // then loaded as a document. If that text is not well-formed XML, LoadXml throws, and
            // this method does not catch it.
            resultDocument.LoadXml(document.InnerText);
            // Only the first ERROR element is used, even if the response contains more than one.
            XmlNodeList errorList = resultDocument.GetElementsByTagName("ERROR");
            if (errorList.Count > 0)
            {
                XmlNode errorNode = errorList[0];
                // The code attribute may list several codes separated by commas. For example,
                // "2002,2008" becomes two lookups and produces two lines of text.
                string[] errorCode = CompanyInfoConfig.GetAttributeValue(errorNode, "code").Split(new char[] { ',' });
                // Collects one message per code, in the same order as the codes in the attribute.
                List<string> ErrorList = new List<string>();
                if (errorCode != null && errorCode.Length > 0)
                {
                    // One entry per code, so the count of messages always equals the count of
                    // codes.
                    for (int i = 0; i < errorCode.Length; i++)
                    {
                        // The try acts as the lookup fallback for codes that are not in the table.
                        try
                        {
                            // If a code is not in ErrorSource, FirstOrDefault returns null and
                            // reading ErrMessage throws. If the same code appears more than once
                            // in the table, the first entry wins.
                            ErrorList.Add(ErrorSource.FirstOrDefault(e => e.ErrCode == errorCode[i]).ErrMessage);
                        }
                        catch
                        {
                            // A code not in the table is replaced by the ERROR element's own text,
                            // so one unknown code among known ones still yields a message line.
                            ErrorList.Add(errorNode.InnerText);
                        }
                    }
                }
                // Each message goes on its own line, using the platform's newline.
                return string.Join(Environment.NewLine, ErrorList);
            }
            else
            {
                // Also reached when the response was not OK but carried no ERROR element, for
                // example an OK add response with no Order element. In that case the failure
                // result has an empty message.
                return string.Empty;
            }
        }

        /// <summary>
        /// 错误异常字典
        /// </summary>
        /// <returns></returns>
        public static SFError[] GetError()
        {
            // Builds a new array on every call. Each entry pairs a Chinese message with the code
            // string that GetErrorMessage compares against. Some messages contain trailing spaces,
            // which are returned unchanged.
            return new SFError[] {
                new SFError("客户授权码错误或不存在","1001"),
                new SFError("客户接入编码错误","1002"),
                new SFError("客户请求报文数字签名不一致","1003"),
                new SFError("日期格式不对","1101"),
                new SFError("XML 解析错误，如必要的参数缺失类型错误等 ","1102"),
                new SFError("整数格式不对","1103"),
                new SFError("当前记录必须为待审核状态","1201"),
                new SFError("不允许批量创建","1202"),
                new SFError("开始日期比结束日期大","1301"),
                new SFError("查询条件日期跨度超过 7 天","1302"),
                new SFError("查询开始日期与结束日期必须闭合","1303"),
                new SFError("查询条件日期超过当前日期","1304"),
                new SFError("查询条件不能全为空  ","1305"),
                new SFError("查询条件不存在，比如 SKU 写为 sku  ","1306"),
                new SFError("查询条件类型错误，比如 string 写为 int  ","1307"),
                new SFError("查询条件过滤规则错误，比如 EQ 写为 LIKE  ","1308"),
                new SFError("分页大小不能超过 100  ","1309"),
                new SFError("库存不足，订单审核失败 ","1401"),
                new SFError("参考号不能为空  ","2001"),
                new SFError("国家编码不能为空  ","2002"),
                new SFError("目的仓库编码不能为空  ","2003"),
                new SFError("派送方式编码不能为空  ","2004"),
                new SFError("收件人姓名不能为空  ","2005"),
                new SFError("收件人省市区代码不能为空  ","2006"),
                new SFError("街道不能为空  ","2007"),
                new SFError("邮编不能为空  ","2008"),
                new SFError("件数不能为空  ","2010"),
                new SFError("运单号不能为空  ","2011"),
                new SFError("申报价值不能为空  ","2014"),
                new SFError("发货人名称不能为空  ","2016"),
                new SFError("发货人所在国家（地区）代码不能为空  ","2017"),
                new SFError("发货人地址不能为空  ","2018"),
                new SFError("发货人电话 不能为空  ","2019"),
                new SFError("订单人证件类型不能为空  ","2020"),
                new SFError("订单人证件号码不能为空  ","2021"),
                new SFError("订单人电话不能为空  ","2022"),
                new SFError("订单人名称不能为空  ","2023"),
                new SFError("订单创建时间不能为空  ","2024"),
                new SFError("订单编号不能为空  ","2025"),
                new SFError("订单商品总额币制不能为空  ","2026"),
                new SFError("进出口标示不能为空  ","2027"),
                new SFError("收件人地址不能为空  ","2028"),
                new SFError("收件人电话不能为空  ","2029"),
                new SFError("发件人名称不能为空  ","2030"),
                new SFError("税款不能为空  ","2031"),
                new SFError("税款币值不能为空  ","2032"),
                new SFError("运费不能为空  ","2033"),
                new SFError("运费币值不能为空  ","2034"),
                new SFError("保价费不能为空  ","2035"),
                new SFError("保价费币值不能为空  ","2036"),
                new SFError("商品单价不能为空  ","2037"),
                new SFError("商品数量不能为空  ","2038"),
                new SFError("商总单价不能为空  ","2039"),
                new SFError("平台商品货号不能为空  ","2040"),
                new SFError("收件人手机号不能为空  ","2041"),
                new SFError("国家编码长度必须为 2 位或 3 位  ","2101"),
                new SFError("平台代码长度必须为 1 位  ","2102"),
                new SFError("派送方式编码长度不能超过为 20 位  ","2103"),
                new SFError("参考号长度不能超过 30 位  ","2104"),
                new SFError("目的仓库编码长度不能超过 30 位  ","2105"),
                new SFError("销售交易号长度不能超过 30 位  ","2106"),
                new SFError("备注长度不能超过 255 位  ","2107"),
                new SFError("收件人姓名长度不能超过 100 位  ","2108"),
                new SFError("公司名称不能超过 128 位  ","2109"),
                new SFError("城市名称长度不能超过 100 位  ","2110"),
                new SFError("省名称长度不能超过 100 位  ","2111"),
                new SFError("县名称不能超过 64 位  ","2112"),
                new SFError("街道名称不能超过 80 位  ","2113"),
                new SFError("门牌号不能超过 20 位  ","2114"),
                new SFError("邮编长度不能超过 20 位  ","2115"),
                new SFError("收件人电话长度不能超过 16 位  ","2116"),
                new SFError("邮箱名称不能超过 80 位  ","2117"),
                new SFError("证件号长度不能超过 30 位  ","2119"),
                new SFError("地区名称长度不能超过 30 位  ","2120"),
                new SFError("发件人名称长度不能超过 100 位  ","2121"),
                new SFError("发货人所在国家（地区）代码长度不能超过3位","2122"),
                new SFError("发货人地址长度不能超过 255 位  ","2123"),
                new SFError("发货人电话 长度不能超过 16 位  ","2124"),
                new SFError("发货人省市区代码长度不能超过 30 位  ","2125"),
                new SFError("消费者电商平台用户名长度不能超过 200 位  ","2126"),
                new SFError("订单人证件类型长度不能超过 2 位  ","2127"),
                new SFError("订单人证件号码长度不能超过 30 位  ","2128"),
                new SFError("订单人电话长度不能超过 16 位  ","2129"),
                new SFError("订单人名称长度不能超过 30 位  ","2130"),
                new SFError("订单人邮箱长度不能超过 50 位  ","2131"),
                new SFError("物流公司名称 长度不能超过 20 位  ","2132"),
                new SFError("主要商品信息，货物名称长度不能超过 1000位","2133"),
                new SFError("支付单号长度不能超过 30 位  ","2134"),
                new SFError("支付方式代码长度不能超过 3 位  ","2135"),
                new SFError("是否组装长度不能超过 2 位  ","2136"),
                new SFError("保险方式编码长度不能超过 1 位  ","2137"),
                new SFError("收件人省市区代码长度不能超过 30 位  ","2138"),
                new SFError("订单编号长度不能超过 30 位  ","2139"),
                new SFError("订单商品总额币制长度不能超过 3 位  ","2140"),
                new SFError("进出口标示长度不能超过 1 位  ","2141"),
                new SFError("运单号长度不能超过 30 位  ","2142"),
                new SFError("区长度不能超过 100 位  ","2143"),
                new SFError("收件人地址长度不能超过 255 位  ","2144"),
                new SFError("收件人证件号码长度不能超过 30 位  ","2145"),
                new SFError("发货人地址长度不能超过 255 位  ","2146"),
                new SFError("税款币值长度不能超过 3 位  ","2147"),
                new SFError("运费币值长度不能超过 3 位  ","2148"),
                new SFError("保价费币值长度不能超过 3 位  ","2149"),
                new SFError("购物网站平台代码长度不能超过 30 位  ","2150"),
                new SFError("平台商品货号长度不能超过 20 位  ","2151"),
                new SFError("参考号必须为数字、下划线和字母组成  ","2201"),
                new SFError("货品数量必须为正整数/货品数量不能超过9999999","2202"),
                new SFError("申报价值必须大于零/申报价值小数点前最多允许 8 位，小数点后面最多允 许 2 位","2203"),
                new SFError("优惠金额超出范围/优惠金额不能小于零/优惠金额不能为空","2204"),
                new SFError("优惠金额合计小数点前最多允许 8 位，小数点后面最多允许2位/优惠金额合计不能小","2205"),
                new SFError("买家实付金额必须大于零/买家实付金额小数点前最多允许 8 位，小数点后 面最多允许","2206"),
                new SFError("订单总金额必须大于零/订单总金额小数点前最多允许 8 位，小数点后面最 多允许 2 ","2207"),
                new SFError("税款不能小于零/税款超出范围  ","2208"),
                new SFError("运费超出范围/运费不能小于零  ","2209"),
                new SFError("保价费不能小于零/保价费超出范围  ","2210"),
                new SFError("件数必须为正整数  ","2211"),
                new SFError("件数最大为 999999999  ","2212"),
                new SFError("商品单价超出范围/商品单价必须大于零  ","2213"),
                new SFError("商品数量必须大于零/商品数量超出范围  ","2214"),
                new SFError("商品总价超出范围/商品总价必须大于零  ","2215"),
                new SFError("收件人电话必须由数字、空格或中横线组成  ","2216"),
                new SFError("仓库编码不存在","2302"),
                new SFError("SKU 编码不存在  ","2303"),
                new SFError("订单参考号重复  ","2304"),
                new SFError("派送方式不合法或不存在","2305"),
                new SFError("平台代码不存在  ","2306"),
                new SFError("国家编码不存在  ","2307"),
                new SFError("非待审核状态数据，不允许审核  ","2309"),
                new SFError("非待审核状态数据，不允许取消  ","2310"),
                new SFError("订单记录不存在  ","2311"),
                new SFError("SKU 非已审核状态  ","2312"),
                new SFError("派送方式最小货品重量要求不符  ","2313"),
                new SFError("派送方式最大货品重量要求不符  ","2314"),
                new SFError("派送方式仅支持一票一件文件类型的货品","2315"),
                new SFError("派送方式不支持当前地区  ","2316"),
                new SFError("未开通该仓库  ","2317"),
                new SFError("VATCODE 不正确  ","2318"),
                new SFError("省市区代码不合法  ","2319"),
                new SFError("支付时间不能早于创建时间  ","2320"),
                new SFError("保险方式编码不合法  ","2321"),
                new SFError("证件类型编码不合法  ","2322"),
                new SFError("支付方式不合法  ","2323"),
                new SFError("组合装选值不合法  ","2324"),
                new SFError("订单行数超过最大值  ","2325"),
                new SFError("DHL 订单参考号超出最大长度  ","2326"),
                new SFError("派送方式与渠道无对应关系  ","2327"),
                new SFError("DHL 订单参考号重复  ","2328"),
                new SFError("特定渠道客户必须配置 BSP 信息  ","2329"),
                new SFError("邮编是无效的美国邮编  ","2601"),
                new SFError("订单国家为美国,州不能为空  ","2602"),
                new SFError("订单国家为美国,城市不能为空 ","2603"),
                new SFError("E 代理-邮政经济渠道挂号方式，收件人电话不能为空","2604"),
                new SFError("E 代理-邮政经济渠道平邮，收件人电话不能为空  ","2605"),
                new SFError("皇家邮政 1 级平邮大信封服务派送方式,城市不能为空","2606"),
                new SFError("皇家邮政 1 级挂号大信封服务派送方式,城市不能为空","2607"),
                new SFError("皇家邮政 2 级平邮包裹服务派送方式,城市不能为空","2608"),
                new SFError("皇家邮政 Tracked 48 服务派送方式,城市不能为空","2609"),
                new SFError("皇家邮政 Tracked 48 签名服务派送方式,城市不能为空","2610"),
                new SFError("皇家邮政 Tracked Packet 服务派送方式,城市不能为空","2611"),
                new SFError("皇家邮政 Tracked Packet 签名服务派送方式,城市不能为空","2612"),
                new SFError("DPD 英国派送服务派送方式,城市不能为空 ","2613"),
                new SFError("皇家邮政欧盟平邮大信封服务派送方式,城市不能为空","2614"),
                new SFError("皇家邮政欧盟挂号大信封服务派送方式,城市不能为空","2615"),
                new SFError("皇家邮政世界平邮大信封服务派送方式,城市不能为空","2616"),
                new SFError("皇家邮政世界挂号大信封服务派送方式,城市不能为空","2617"),
                new SFError("皇家邮政欧盟平邮包裹服务派送方式,城市不能为空","2618"),
                new SFError("皇家邮政欧盟挂号包裹服务派送方式,城市不能为空","2619"),
                new SFError("皇家邮政世界平邮包裹服务派送方式,城市不能为空","2620"),
                new SFError("皇家邮政世界挂号包裹服务派送方式,城市不能为空","2621"),
                new SFError("DPD 欧盟小包服务派送方式,城市不能为空 ","2622"),
                new SFError("DPD 欧盟大包服务派送方式,城市不能为空  ","2623"),
                new SFError("[标准快递渠道]派送方式国家为俄罗斯最大货品重量要求不超过 20KG","2624"),
                new SFError("美国 UPS 服务，收件人电话必填且由数字或中横线组成","2625"),
                new SFError("俄罗斯邮编必须为 6 位数字 ","2650"),
                new SFError("货品编号不能为空  ","3001"),
                new SFError("货品名称不能为空  ","3002"),
                new SFError("货品类别 ID 不能为空","3003"),
                new SFError("海关申报品名（英文名）不能为空  ","3004"),
                new SFError("单位代码不能为空  ","3005"),
                new SFError("货品尺寸长不能为空  ","3006"),
                new SFError("货品尺寸宽不能为空  ","3007"),
                new SFError("货品尺寸高不能为空  ","3008"),
                new SFError("货品毛重不能为空  ","3009"),
                new SFError("保税货品为不能为空  ","3011"),
                new SFError("行邮税号不能为空  ","3012"),
                new SFError("行邮税名称不能为空  ","3013"),
                new SFError("海关申报价值不能为空  ","3014"),
                new SFError("海关品类编码不能为空  ","3015"),
                new SFError("货品净重不能为空  ","3016"),
                new SFError("货品规格不能为空  ","3017"),
                new SFError("货品描述不能为空  ","3018"),
                new SFError("货品编号  ","3101"),
                new SFError("货品名称长度不能超过 255 位  ","3102"),
                new SFError("货品名称（英文）长度不能超过 255 位  ","3103"),
                new SFError("单位代码长度不能超过 20 位  ","3104"),
                new SFError("货品长必须大于零/货品长超出范围  ","3105"),
                new SFError("货品宽超出范围/货品宽必须大于零  ","3106"),
                new SFError("货品高超出范围/货品高必须大于零  ","3107"),
                new SFError("货品毛重必须大于零/货品毛重超出范围  ","3108"),
                new SFError("货品的规格长度不能超过 100 位  ","3110"),
                new SFError("商品描述(URL)长度不能超过 255 位  ","3111"),
                new SFError("是否为保税货品只能为 0 或 1  ","3112"),
                new SFError("行邮税编码长度不能超过 20 位  ","3113"),
                new SFError("行邮税名称长度不能超过 255 位  ","3114"),
                new SFError("商品条形码长度不能超过 13 位  ","3115"),
                new SFError("品牌长度不能超过 200 位  ","3116"),
                new SFError("原产地长度不能超过 255 位  ","3117"),
                new SFError("备注长度不能超过 255 位  ","3118"),
                new SFError("商品综合分类表(COMPLEX) 的值HSCODE 长度不能超过 10 位","3120"),
                new SFError("外部条码长度不能超过 100 位  ","3121"),
                new SFError("SKU 必须由数字、下划线或字母组成  ","3201"),
                new SFError("海关申报品名（英文）必须由数字、空格或字母组成","3202"),
                new SFError("海关申报价值  ","3203"),
                new SFError("货品净重  ","3204"),
                new SFError("保税货品描述必须为商品展示页面 URL  ","3205"),
                new SFError("商品网址必须为 URL  ","3206"),
                new SFError("外部条码必须由数字、下划线、'#'号或字母组成","3207"),
                new SFError("SKU 重复校验","3301"),
                new SFError("必须选取没有下级节点的的货品类别记录  ","3302"),
                new SFError("货品类别记录不存在","3303"),
                new SFError("货品记录不存在  ","3304"),
                new SFError("货品属性记录不存在  ","3305"),
                new SFError("货品单位代码不存在  ","3306"),
                new SFError("外部条码已存在","3307"),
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
                new SFError("【收件人电话】格式不正确","9179"),
            };
        }
        #endregion

        /// <summary>
        /// Holds the single copy of the error table used by GetErrorMessage, filled by GetError
        /// when the class is first initialised. Code lookups are linear scans over this array.
        /// </summary>
        static SFError[] ErrorSource = GetError();
    }
}
