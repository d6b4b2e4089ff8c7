/*
 * Builds request texts and helper values for the EcExpress service. It assembles an XML order
 * document from a submit request with XmlWriter, builds the print request by hand, writes a
 * minimal channel-query document, computes a lowercase MD5 hex digest, and maps the service's
 * status codes to readable messages. The two XmlWriter builders share CreateXmlElement, which
 * drops blank values, and both cut everything before the first '<' from the decoded text.
 */
using System;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System.Text;
using System.Xml;
using System.IO;
using System.Linq;
using System.Web.Security;

namespace Garnevex.Logistics.Sdk.Logistics.EcExpress
{
    public static class EcExpressHelper
    {
        /// <summary>
        /// Computed once during static initialization; every later read returns the same string.
        /// </summary>
        public static readonly string ServerUrl = GetUrl();

        static string GetUrl()
        {

            return "http://59.57.249.2/index/";
           
        }
        /// <summary>
        /// 获取md5码
        /// </summary>
        public static string Getmd5(string param)
        {
            // FormsAuthentication returns the digest as uppercase hexadecimal, and ToLower turns
            // it into lowercase hex.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(param, "md5").ToLower();
        }

        public static string GetErrorStr(string stuts)
        {
            // A code that is not listed, including null, falls through to the default
            // unknown-error message.
            switch (stuts)
            {
                case "9092401":
                    return "没有传入data参数！";
                case "9092402":
                    return "请求的数据格式不正确";
                case "9092403":
                    return "没有传入token参数";
                case "9092404":
                    return "没有传入密文参数";
                case "9092405":
                    return "无效的 token！";
                case "9092406":
                    return "参数与密文信息不匹配！";
                case "9092407":
                    return "找不到相应的客户信息！";
                case "9092408":
                    return "服务器发生内部错误！";
                case "9092409":
                    return "数据格式错误！";
                case "9092410":
                    return "业务数据校验不通过！";
                case "9092411":
                    return "没有传入登录名参数！";
                case "9092412":
                    return "订单数量超过单次提交限制！";
                case "9092413":
                    return "登录人信息不匹配！";
                case "9092414":
                    return "创建预报订单错误！";
                case "9092415":
                    return "服务商单号已用完！";
                case "9092416":
                    return "订单状态不允许取消！";
                case "9092417":
                    return "问题件已处理！";

                default:
                    return "未知错误！请反馈给上海国际速递";
            }
        }

        /// <summary>
        /// 下单请求的XML文本
        /// </summary>
        public static string GetXmlDataStr(IRequestSubData requestSubLogisticsData)
        {
            // The writer targets an in-memory stream so the finished bytes can be decoded into a
            // string once the writer is disposed.
            var mStream = new MemoryStream();
            // UTF8Encoding(true) makes the output begin with a byte order mark, which the final
            // Substring removes.
            var setting = new XmlWriterSettings { Encoding = new UTF8Encoding(true), Indent = true };
            using (var writer = XmlWriter.Create(mStream, setting))
            {
                writer.WriteStartElement("requestData");

                writer.WriteStartElement("order");

                // Every field goes through CreateXmlElement, so a null or blank value produces no
                // element at all rather than an empty tag.
                CreateXmlElement(writer, "orderNo", requestSubLogisticsData.OrderInfo.PackageNumber);
                CreateXmlElement(writer, "pk_code", requestSubLogisticsData.ChannelCode);
                CreateXmlElement(writer, "ct_code_destination", requestSubLogisticsData.OrderInfo.CountryCode);
                // The value is empty, so CreateXmlElement skips it and a buyerId element is never
                // written.
                CreateXmlElement(writer, "buyerId", "");
                CreateXmlElement(writer, "consigneeCompanyName", requestSubLogisticsData.OrderInfo.CompanyName);
                CreateXmlElement(writer, "consigneeName", requestSubLogisticsData.OrderInfo.Contact);
                CreateXmlElement(writer, "consigneeTel", requestSubLogisticsData.OrderInfo.PhoneOrTel);
                CreateXmlElement(writer, "consigneePostCode", requestSubLogisticsData.OrderInfo.PostCode);
                CreateXmlElement(writer, "shipperCompanyName", requestSubLogisticsData.OrderInfo.SenderAddress.CompanyName);
                CreateXmlElement(writer, "shipperName", requestSubLogisticsData.OrderInfo.SenderAddress.Name);
                CreateXmlElement(writer, "shipperAddress", requestSubLogisticsData.OrderInfo.SenderAddress.FullAddress);
                CreateXmlElement(writer, "shipperTel", requestSubLogisticsData.OrderInfo.SenderAddress.Tel);
                CreateXmlElement(writer, "shipperProvince", requestSubLogisticsData.OrderInfo.SenderAddress.Province);
                CreateXmlElement(writer, "shipperCity", requestSubLogisticsData.OrderInfo.SenderAddress.City);
                CreateXmlElement(writer, "ctName", requestSubLogisticsData.OrderInfo.CountryEn);
                CreateXmlElement(writer, "consigneeAddress_state", requestSubLogisticsData.OrderInfo.Province);
                CreateXmlElement(writer, "consigneeAddress_city", requestSubLogisticsData.OrderInfo.City);
                CreateXmlElement(writer, "consigneeAddress_info", requestSubLogisticsData.OrderInfo.Address);
                // Both returnsign here and du_Code below are looked up by key in the request's
                // ConfigInfo through CompanyInfoConfig.TryGetValue.
                CreateXmlElement(writer, "returnsign", CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo,"IsRetrun"));
                // Weight is divided by 1000 and formatted with two decimals; for example, 3000
                // becomes "3.00".
                CreateXmlElement(writer, "customer_weight", (requestSubLogisticsData.OrderInfo.Weight / 1000).ToString("0.00"));
                CreateXmlElement(writer, "cm_id_platform", "0");
                // Joins the LinkUrl of every detail with semicolons, so links a and b give "a;b";
                // a blank result, such as when there are no details, omits the element.
                CreateXmlElement(writer, "url_platform", string.Join(";", requestSubLogisticsData.OrderInfo.OrderDetails.Select(t => t.LinkUrl).ToArray()));

                writer.WriteStartElement("lstDeclareInvoiceDto");
                // Writes one declareInvoice element per order detail, in the order the details are
                // listed.
                foreach (var order in requestSubLogisticsData.OrderInfo.OrderDetails)
                {
                    writer.WriteStartElement("declareInvoice");
                    CreateXmlElement(writer, "di_Name", order.TradeNameCn);
                    CreateXmlElement(writer, "di_EName", order.TradeNameEn);
                    CreateXmlElement(writer, "du_Code", CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "declareUnitCode"));
                    CreateXmlElement(writer, "di_pcs", order.Quantity.ToString());
                    CreateXmlElement(writer, "di_unitprice", order.DeclareValue.ToString());
                    // For channel ACN the note joins SKU and Chinese name with a double comma, so
                    // SKU1 and Cup give "SKU1,,Cup"; other channels repeat the order remark on
                    // every item.
                    if (requestSubLogisticsData.ChannelCode == "ACN")
                    {
                        CreateXmlElement(writer, "di_note", order.SkuCode + ",," + order.TradeNameCn);
                    }
                    else
                    {
                        CreateXmlElement(writer, "di_note", requestSubLogisticsData.OrderInfo.OrderRemark);
                    }
                    CreateXmlElement(writer, "di_hscode", order.HsCode);
                    writer.WriteEndElement();
                }
                // These three closes end lstDeclareInvoiceDto, order and requestData, in that
                // order, matching the starts above.
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            // The stream is read only after the using block, because disposing the writer flushes
            // its buffered output into mStream.
            var returnvalue = Encoding.UTF8.GetString(mStream.ToArray());
            // GetString keeps the byte order mark as a leading character, so cutting at the first
            // '<' makes the result start with the root tag.
            return returnvalue.Substring(returnvalue.IndexOf('<'));
        }

        static void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            // A whitespace-only value counts as blank, so optional fields are left out of the XML
            // instead of being sent empty.
            if (!string.IsNullOrWhiteSpace(value))
            {
                writer.WriteElementString(name, value);
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="PrintPaperType"></param>
        /// <param name="PrintType"></param>
        /// <param name="orderIds"></param>
        /// <param name="code"></param>
        public static string CreateJsonStr(string PrintPaperType,string PrintType, string[] orderIds,string code)
        {
            // Builds the print request by string concatenation rather than with XmlWriter, so
            // there is no byte order mark to trim; values are inserted exactly as given.
            var stringClass = new StringBuilder();
            stringClass.Append("<requestData>");
            stringClass.AppendFormat("<pk_code>{0}</pk_code>", code);
            stringClass.Append("<printOrder>");
            // Each number becomes its own serverNo element; an empty array leaves printOrder
            // empty, and a null array throws when enumerated.
            foreach (var o in orderIds)
            {
                stringClass.AppendFormat("<serverNo>{0}</serverNo>", o);
            }
            stringClass.Append("</printOrder>");
            // The paper type fills labelStyle and the print type fills a4, so swapping the two
            // arguments swaps these tags.
            stringClass.AppendFormat("<labelStyle>{0}</labelStyle>",PrintPaperType);
            stringClass.AppendFormat("<a4>{0}</a4>", PrintType);
            stringClass.Append("</requestData>");
            return stringClass.ToString();
        }
        /// <summary>
        /// GetChannelXmlDataStr
        /// </summary>
        public static string GetChannelXmlDataStr()
        {
            var mStream = new MemoryStream();
            var setting = new XmlWriterSettings { Encoding = new UTF8Encoding(true), Indent = true };
            using (var writer = XmlWriter.Create(mStream, setting))
            {
                // Writes a single requestData element containing 1; the element appears only
                // because the value is not blank.
                CreateXmlElement(writer, "requestData", "1");
            }
            var returnvalue= Encoding.UTF8.GetString(mStream.ToArray());
            // Uses the same trimming as the order builder and removes the byte order mark before
            // the first tag.
            return returnvalue.Substring(returnvalue.IndexOf('<'));
        }
    }
}
