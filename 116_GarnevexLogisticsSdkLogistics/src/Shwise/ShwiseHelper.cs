/*
 * Builds the XML bodies sent to a carrier for order submission and label printing, and turns the
 * carrier's error codes into readable text. Both builders write with an indenting XmlWriter into a
 * MemoryStream, decode the bytes after the writer is disposed, and cut the result at the first
 * '<'. The order body takes the account token, the channel code and the order fields, with some
 * values falling back to request settings; the print body lists barcodes. GetErrorMsg is
 * independent of the builders and works on any code string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Shwise
{
    public static class ShwiseHelper
    {
        /// <summary>
        /// Thin wrapper over WriteElementString; some elements below call the writer directly with
        /// the same effect.
        /// </summary>
        private static void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }

        #region 错误信息
        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="errorCode">错误码</param>
        /// <returns>错误信息</returns>
        public static string GetErrorMsg(string errorCode)
        {
            // Known S and B codes map to fixed messages; any other code, including null, is
            // returned as given, so "B04" comes back as "B04".
            switch (errorCode)
            {
                case "S01":
                    return "非法的 XML/JSON";
                case "S02":
                    return "非法的数字签名";
                case "S03":
                    return "非法的物流公司/仓储公司";
                case "S04":
                    return "非法的通知类型(version 版本信息不正确)";
                case "S05":
                    return "非法的消息类型";
                case "S06":
                    return "系统异常，请重试";
                case "S12":
                    return "非法的电商标识";
                case "S14":
                    return "非法特殊字符，如+,&,||号等";
                case "S15":
                    return "非法寄达国代码";
                case "B00":
                    return "未知错误";
                case "B01":
                    return "订单 XML 数据不完整(缺失 XML 节点)";
                case "B02":
                    return "时间格式错误";
                case "B03":
                    return "必填数据为空";
                case "B05":
                    return "业务类型不正确";
                case "B06":
                    return "订单号重复";
                case "B07":
                    return "参数过长";
                case "B08":
                    return "条码重复";
                case "B09":
                    return "条码验证中,请十分钟后再提交!";
                case "B10":
                    return "非本订单所属条码";
                case "B11":
                    return "非平台发货条码";
                case "B12":
                    return "邮件重量错误,不能超过 2000g";
                case "B13":
                    return "非法内件或内件类目名称非英文";
                case "B14":
                    return "账户当前余额必须大于设定的阀值";
                case "B15":
                    return "资金账户为禁用或退款中状态";
                case "B16":
                    return "简易小包寄达国错误";
                case "B17":
                    return "运输方式填写错误";
                case "B18":
                    return "寄达国与该业务类型不匹配";
                case "B98":
                    return "数据保存失败";
                default:
                    return errorCode;
            }
        }
        #endregion

        #region GetXmlDatas
        /// <summary>
        /// IRequestData 转 Xml
        /// </summary>
        /// <param name="requestSubLogisticsData">参数</param>
        /// <returns>Xml</returns>
        internal static string GetXmlDatas(IRequestSubData requestSubLogisticsData, ILogisticsCompanyInfo _companyInfo, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            var memStream = new MemoryStream();

            var settings = new XmlWriterSettings();
            // UTF8Encoding(true) makes the writer emit a byte order mark, which the Substring at
            // the end removes after decoding.
            settings.Encoding = new UTF8Encoding(true);
            settings.Indent = true;

            // The writer must be disposed before memStream.ToArray reads the bytes; otherwise
            // buffered output would be missing.
            using (XmlWriter writer = XmlWriter.Create(memStream, settings))
            {
                var token = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
                // The orders element holds api_key, zx_type and bid, followed by one order element
                // with the package fields.
                writer.WriteStartElement("orders");
                CreateXmlElement(writer, "api_key", token);
                CreateXmlElement(writer, "zx_type", requestSubLogisticsData.ChannelCode);
                // bid is a fresh random number from 1 to 999999999 for each request, because Next
                // excludes its upper bound.
                CreateXmlElement(writer, "bid", new Random().Next(1, 1000000000).ToString());

                writer.WriteStartElement("order");

                CreateXmlElement(writer, "guid", requestSubLogisticsData.OrderInfo.PackageNumber);
                // otype falls back to "0" when the OType setting is absent.
                CreateXmlElement(writer, "otype", requestSubLogisticsData.GetConfig("OType", "0"));

                var senderAddress = requestSubLogisticsData.OrderInfo.SenderAddress;
                // Sender values become empty elements when no sender address is set; this builder
                // does not require a sender.
                CreateXmlElement(writer, "from", senderAddress?.Name ?? "");
                CreateXmlElement(writer, "sender_addres", senderAddress?.FullAddress ?? "");
                CreateXmlElement(writer, "sender_province", senderAddress?.Province ?? "");
                CreateXmlElement(writer, "sender_city", senderAddress?.City ?? "");
                CreateXmlElement(writer, "sender_phone", senderAddress?.PhoneOrTel ?? "");
                CreateXmlElement(writer, "sender_postcode", senderAddress?.PostCode ?? "");

                CreateXmlElement(writer, "to", requestSubLogisticsData.OrderInfo.Contact);
                writer.WriteElementString("to_local", "");
                CreateXmlElement(writer, "recipient_addres", requestSubLogisticsData.OrderInfo.Address);
                // The local address, province and city elements repeat the same values as the
                // plain ones.
                CreateXmlElement(writer, "recipient_addres_local", requestSubLogisticsData.OrderInfo.Address);
                CreateXmlElement(writer, "recipient_country_short", requestSubLogisticsData.OrderInfo.CountryCode);
                CreateXmlElement(writer, "recipient_country_local", requestSubLogisticsData.OrderInfo.CountryEn);
                CreateXmlElement(writer, "recipient_province", requestSubLogisticsData.OrderInfo.Province);
                CreateXmlElement(writer, "recipient_province_local", requestSubLogisticsData.OrderInfo.Province);
                CreateXmlElement(writer, "recipient_city", requestSubLogisticsData.OrderInfo.City);
                CreateXmlElement(writer, "recipient_city_local", requestSubLogisticsData.OrderInfo.City);
                CreateXmlElement(writer, "recipient_postcode", requestSubLogisticsData.OrderInfo.PostCode);
                CreateXmlElement(writer, "recipient_phone", requestSubLogisticsData.OrderInfo.PhoneOrTel);

                var goodsCn = new List<string>();
                var goodsEn = new List<string>();
                // Trade names are collected without blanks or repeats, in first-seen order:
                // details named Cup, Cup, Lid give "Cup Lid".
                foreach (var item in requestSubLogisticsData.OrderInfo.OrderDetails)
                {
                    if (!string.IsNullOrWhiteSpace(item.TradeNameCn) && !goodsCn.Contains(item.TradeNameCn))
                        goodsCn.Add(item.TradeNameCn);
                    if (!string.IsNullOrWhiteSpace(item.TradeNameEn) && !goodsEn.Contains(item.TradeNameEn))
                        goodsEn.Add(item.TradeNameEn);
                }

                CreateXmlElement(writer, "content", string.Join(" ", goodsEn));
                CreateXmlElement(writer, "content_cn", string.Join(" ", goodsCn));
                // Weight is the declared total divided by 1000, written with ToString.
                CreateXmlElement(writer, "weight", (requestSubLogisticsData.OrderInfo.TotalDeclareWeight / 1000).ToString());
                CreateXmlElement(writer, "num", requestSubLogisticsData.OrderInfo.TotalQuantity.ToString());
                CreateXmlElement(writer, "price", requestSubLogisticsData.OrderInfo.TotalDeclarePrice.ToString());

                // type_no defaults to "4" when GoodsCategorys is unset.
                var category = requestSubLogisticsData.GetConfig("GoodsCategorys", "4");
                CreateXmlElement(writer, "type_no", category);
                CreateXmlElement(writer, "from_country", "China");
                writer.WriteElementString("user_desc", "");
                // trande_no repeats the package number that is also sent as guid.
                writer.WriteElementString("trande_no", requestSubLogisticsData.OrderInfo.PackageNumber);
                writer.WriteElementString("trade_amount", requestSubLogisticsData.OrderInfo.Price.ToString());

                // Closes order, then orders; the writer's disposal then flushes everything into
                // memStream.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Decoding keeps the byte order mark as a leading U+FEFF character; cutting at the
            // first '<' removes it and leaves the XML declaration first.
            string datas = Encoding.UTF8.GetString(memStream.ToArray());
            return datas.Substring(datas.IndexOf('<'));
        }
        #endregion

        #region GetPrintXmlDatas
        /// <summary>
        /// IRequestPrintData 转 Xml
        /// </summary>
        /// <param name="requestPrintData">打印参数</param>
        /// <returns>Xml</returns>
        internal static string GetPrintXmlDatas(IRequestPrintData requestPrintData, ILogisticsAuthInfo _logisticsAuthInfo, ILogisticsCompanyInfo _companyInfo)
        {
            var memStream = new MemoryStream();

            var settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(true);
            settings.Indent = true;

            using (XmlWriter writer = XmlWriter.Create(memStream, settings))
            {
                var token = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
                writer.WriteStartElement("root");
                writer.WriteElementString("api_key", token);
                // printlang and printcode both default to "2" when their settings are absent.
                writer.WriteElementString("printlang", requestPrintData.GetConfig("PrintLanguage", "2"));
                writer.WriteElementString("printcode", requestPrintData.GetConfig("PrintType", "2"));
                writer.WriteStartElement("barcodes");
                // Every print number of every print item is sent as its own barcode element.
                foreach (var printData in requestPrintData.PrintDatas)
                    foreach (var printNo in printData.PrintNos)
                        writer.WriteElementString("barcode", printNo);
                // Closes barcodes, then root; with no print numbers, barcodes has no children.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // The byte order mark is stripped the same way as in the order body.
            string datas = Encoding.UTF8.GetString(memStream.ToArray());
            return datas.Substring(datas.IndexOf('<'));
        }
        #endregion
    }
}
