/*
 * Builds the XML request bodies that Ecshipper posts, and holds the endpoints it posts them to.
 * Each builder writes with an indenting XmlWriter into a memory stream using UTF-8 without a
 * byte-order mark, then decodes the bytes back into a string once the writer's using block has
 * flushed. The order overload of GetPostData nests the address fields, then one OrderItem and one
 * OrderCustom per order detail. GetPostTrackingData serves both the tracking and the delete
 * request, and the print overload lists order ids together with label settings taken from
 * configuration.
 */
using Garnevex.Logistics.Sdk.Common.Common;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

// ReSharper disable once CheckNamespace
namespace Garnevex.Logistics.Sdk.Logistics.Ecshipper
{
    public static class EcshipperHelper
    {
        /// <summary>
        /// Service endpoints that take an XML body by POST; Ecshipper uses the submit, tracking,
        /// delete and print endpoints below.
        /// </summary>
        public static readonly string getallshipway = "http://61.145.202.114/webservices/userapi/getallshipway";
        public static readonly string addorupdateorder = "http://61.145.202.114/webservices/userapi/addorupdateorder";
        public static readonly string applytracking = "http://61.145.202.114/webservices/userapi/applytracking";
        public static readonly string deleteorder = "http://61.145.202.114/webservices/userapi/deleteorder";
        public static readonly string printorder = "http://61.145.202.114/webservices/userapi/printorder";

        /// <summary>
        /// sellerAccountName is the CustomerId from the auth info; the order fields are written in
        /// a fixed order under Orders/Order.
        /// </summary>
        public static string GetPostData(IRequestSubData requestSubLogisticsData, string sellerAccountName)
        {
            MemoryStream xmlmemoryStream = new MemoryStream();
            XmlWriterSettings xset = new XmlWriterSettings();
            // UTF8Encoding(false) suppresses the byte-order mark, so the decoded string begins
            // with the XML declaration and not with an invisible BOM character.
            xset.Encoding = new UTF8Encoding(false);
            xset.Indent = true;
            using (XmlWriter xmlWriter = XmlWriter.Create(xmlmemoryStream, xset))
            {
                xmlWriter.WriteStartElement("Orders");
                xmlWriter.WriteStartElement("Order");

                // The account's customer id, as configured.
                xmlWriter.WriteElementString("SellerAccountName", sellerAccountName);
                // The service knows the order by PackageNumber; Ecshipper later requests tracking
                // and deletion with this same value.
                xmlWriter.WriteElementString("OrderId", requestSubLogisticsData.OrderInfo.PackageNumber);
                xmlWriter.WriteElementString("ReceiverName", requestSubLogisticsData.OrderInfo.Contact);
                xmlWriter.WriteElementString("AddressLine1", requestSubLogisticsData.OrderInfo.Address1);
                xmlWriter.WriteElementString("AddressLine2", requestSubLogisticsData.OrderInfo.Address2);
                xmlWriter.WriteElementString("Country", requestSubLogisticsData.OrderInfo.CountryCode);
                xmlWriter.WriteElementString("State", requestSubLogisticsData.OrderInfo.Province);
                xmlWriter.WriteElementString("City", requestSubLogisticsData.OrderInfo.City);
                xmlWriter.WriteElementString("PostCode", requestSubLogisticsData.OrderInfo.PostCode);
                xmlWriter.WriteElementString("PhoneNumber", requestSubLogisticsData.OrderInfo.Phone);
                xmlWriter.WriteElementString("Email", requestSubLogisticsData.OrderInfo.Email);
                xmlWriter.WriteElementString("ShipWayCode", requestSubLogisticsData.ChannelCode);
                xmlWriter.WriteElementString("TaxId", requestSubLogisticsData.OrderInfo.TaxId);
                xmlWriter.WriteElementString("TrackingNo", requestSubLogisticsData.OrderInfo.TrackingNo);
                
                xmlWriter.WriteStartElement("OrderItems");
                // Each order detail yields one OrderItem here and one OrderCustom below, and both
                // loops walk the same collection in the same order.
                foreach (OrderDetailInfo d in requestSubLogisticsData.OrderInfo.OrderDetails)
                {
                    xmlWriter.WriteStartElement("OrderItem");

                    xmlWriter.WriteElementString("Quantity", d.Quantity.ToString());
                    xmlWriter.WriteElementString("Sku", d.SkuCode);
                    xmlWriter.WriteElementString("Title", d.Title);
                    
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("OrderCustoms");
                // Currency and the customs type come from the request's ConfigInfo, and the
                // customs type is read from the PackageType key.
                xmlWriter.WriteElementString("Currency", CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "Currency"));
                xmlWriter.WriteElementString("CustomsType", CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "PackageType"));
                foreach (OrderDetailInfo d in requestSubLogisticsData.OrderInfo.OrderDetails)
                {
                    xmlWriter.WriteStartElement("OrderCustom");
                    xmlWriter.WriteElementString("Quantity", d.Quantity.ToString());
                    xmlWriter.WriteElementString("DescriptionEn", d.TradeNameEn);
                    xmlWriter.WriteElementString("DescriptionCn", d.TradeNameCn);
                    // The declared weight is divided by 1000 before it is formatted; for a decimal
                    // 1500 this sends 1.5.
                    xmlWriter.WriteElementString("Weight", (d.DeclareWeight / 1000).ToString());
                    xmlWriter.WriteElementString("Value", d.DeclareValue.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                // These two calls close Order and Orders, the elements opened at the top.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

            }
            // The stream is read after the using block, so the writer has already flushed all
            // buffered output into it.
            return Encoding.UTF8.GetString(xmlmemoryStream.ToArray());
        }

        /// <summary>
        /// Builds a single-order Orders body. Ecshipper passes true for the tracking request, which
        /// adds an empty EubPrintProductFormat element, and false for the delete request, which
        /// sends the OrderId alone.
        /// </summary>
        public static string GetPostTrackingData(string orderId,bool isTrackingData)
        {
            MemoryStream xmlmemoryStream = new MemoryStream();
            XmlWriterSettings xset = new XmlWriterSettings();
            xset.Encoding = new UTF8Encoding(false);
            xset.Indent = true;
            using (XmlWriter xmlWriter = XmlWriter.Create(xmlmemoryStream, xset))
            {
                xmlWriter.WriteStartElement("Orders");

                xmlWriter.WriteStartElement("Order");
                xmlWriter.WriteElementString("OrderId", orderId);
                if (isTrackingData)
                {
                    xmlWriter.WriteElementString("EubPrintProductFormat", "");
                }
                
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }
            return Encoding.UTF8.GetString(xmlmemoryStream.ToArray());
        }
        /// <summary>
        /// In the print overload the root element is Request, not Orders. The label options come
        /// from ConfigInfos keys whose names differ from the element names, for example PrintType
        /// fills LableFormat and CententType fills PrintProductFormat, while OutPutFormat is fixed
        /// to pdf.
        /// </summary>
        public static string GetPostData(IRequestPrintData requestPrintData)
        {
            MemoryStream xmlmemoryStream = new MemoryStream();
            XmlWriterSettings xset = new XmlWriterSettings();
            xset.Encoding = new UTF8Encoding(false);
            xset.Indent = true;
            using (XmlWriter xmlWriter = XmlWriter.Create(xmlmemoryStream, xset))
            {
                xmlWriter.WriteStartElement("Request");
                xmlWriter.WriteElementString("LableFormat", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintType"));
                xmlWriter.WriteElementString("StartPlace", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "InitialPosition"));
                xmlWriter.WriteElementString("OutPutFormat", "pdf");
                xmlWriter.WriteElementString("PrintBuyer", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintBuyerId"));
                xmlWriter.WriteElementString("PrintOrderId", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintOrderNo"));
                xmlWriter.WriteElementString("PrintSellerAccount", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintSellerId"));
                xmlWriter.WriteElementString("PrintRemark", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintRemarks"));
                xmlWriter.WriteElementString("PrintCustoms", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintDeclarationForm"));
                xmlWriter.WriteElementString("PrintProductImg", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintImage"));
                xmlWriter.WriteElementString("PrintProductFormat", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "CententType"));
                xmlWriter.WriteElementString("PrintProductPosition", CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintCargo"));
                xmlWriter.WriteStartElement("Orders");
                // Only PrintDatas[0] is read, and each of its PrintNos becomes one Order/OrderId;
                // an empty PrintDatas throws here.
                foreach (string d in requestPrintData.PrintDatas[0].PrintNos)
                {
                    xmlWriter.WriteStartElement("Order");
                    xmlWriter.WriteElementString("OrderId", d);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

            }
            return Encoding.UTF8.GetString(xmlmemoryStream.ToArray());
        }
    }
}
