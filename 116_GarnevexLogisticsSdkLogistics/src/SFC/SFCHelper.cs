/*
 * Builds the SOAP addOrderRequest bodies that SFC posts, and holds the service and label URLs.
 * getPostData and GetForecastData write the same envelope by string concatenation. It starts with
 * a header holding the customer id, app key and token from the auth info. Then come shipper and
 * recipient fields and one goodsDetails block per order line, followed by totals and fields taken
 * from config. The forecast variant adds trackingNumber1, uses the street address, joins two phone
 * numbers, sums the declared total itself and parses the insurance amount leniently. Text values
 * pass through an escape helper before insertion, while numbers are formatted directly.
 */
using System;
using System.Security;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.SFC
{
    public static class SFCHelper
    {
        public static readonly string SFCUrl = "http://www.sendfromchina.com/ishipsvc/web-service";
        public static readonly string PrintLableUrl = "http://www.sendfromchina.com/api/label?orderCodeList={0}&printType={1}&print_type=pdf&printSize={2}";
        /// <summary>
        /// Requires non-null OrderInfo, SenderAddress and OrderDetails, with at least one detail
        /// line, because the goods description is built from the lines and trimmed at the end.
        /// </summary>
        public static string getPostData(IRequestSubData order, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" encoding=""utf-8""?><soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema""><soap:Body><addOrderRequest xmlns=""http://www.example.org/ShipRate/""><HeaderRequest xmlns="""">");
            // When EscapeXml returns null, the concatenation writes an empty element such as
            // <userId></userId>.
            sb.Append("<userId>" + EscapeXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId")) + "</userId>");
            sb.Append("<appKey>" + EscapeXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey")) + "</appKey>");
            sb.Append("<token>" + EscapeXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken")) + "</token>");
            sb.Append("</HeaderRequest><addOrderRequestInfo xmlns=\"\">");
            sb.Append("<customerOrderNo>" + EscapeXml(order.OrderInfo.PackageNumber) + "</customerOrderNo>");
            sb.Append("<shipperName>" + EscapeXml(order.OrderInfo.SenderAddress.Name) + "</shipperName>");
            sb.Append("<shipperAddress>" + EscapeXml(order.OrderInfo.SenderAddress.FullAddress) + "</shipperAddress>");
            sb.Append("<shipperZipCode>" + EscapeXml(order.OrderInfo.SenderAddress.PostCode) + "</shipperZipCode>");
            sb.Append("<shipperCompanyName>" + EscapeXml(order.OrderInfo.SenderAddress.CompanyName) + "</shipperCompanyName>");
            sb.Append("<shippingMethod>" + EscapeXml(order.ChannelCode) + "</shippingMethod>");
            sb.Append("<recipientCountry>" + EscapeXml(order.OrderInfo.CountryEn) + "</recipientCountry>");
            sb.Append("<recipientName>" + EscapeXml(order.OrderInfo.Contact) + "</recipientName>");
            sb.Append("<recipientState>" + EscapeXml(order.OrderInfo.Province) + "</recipientState>");
            sb.Append("<recipientCity>" + EscapeXml(order.OrderInfo.City) + "</recipientCity>");
            sb.Append("<recipientAddress>" + EscapeXml(order.OrderInfo.Address) + "</recipientAddress>");
            sb.Append("<recipientZipCode>" + EscapeXml(order.OrderInfo.PostCode) + "</recipientZipCode>");
            sb.Append("<recipientPhone>" + EscapeXml(order.OrderInfo.Phone) + "</recipientPhone>");
            sb.Append("<recipientEmail>" + EscapeXml(order.OrderInfo.Email) + "</recipientEmail>");
            string dz = null;
            int sl = 0;
            // For each line, dz collects the English name followed by "/", sl sums the quantities,
            // and one goodsDetails block is written. The unit worth uses the format "0.##", so
            // 3.456 gives "3.46" and 10.00 gives "10".
            foreach (var item in order.OrderInfo.OrderDetails)
            {
                dz += item.TradeNameEn + "/";
                sl += item.Quantity;
                sb.Append("<goodsDetails>");
                sb.Append("<detailDescription>" + EscapeXml(item.TradeNameEn) + "</detailDescription>");
                sb.Append("<detailQuantity>" + item.Quantity + "</detailQuantity>");
                sb.Append("<detailWorth>" + item.DeclareValue.ToString("0.##") + "</detailWorth>");
                sb.Append("<detailDescriptionCN>" + EscapeXml(item.TradeNameCn) + "</detailDescriptionCN>");
                sb.Append("<hsCode>" + EscapeXml(item.HsCode) + "</hsCode>");
                sb.Append("<enMaterial></enMaterial>");
                sb.Append("<cnMaterial></cnMaterial>");
                sb.Append("</goodsDetails>");
            }
            // Dropping the last character removes the trailing slash, so "Shirt/Cap/" becomes
            // "Shirt/Cap". With no detail lines dz stays null and this call throws
            // NullReferenceException.
            sb.Append("<goodsDescription>" + EscapeXml(dz.Substring(0, dz.Length - 1)) + "</goodsDescription>");
            sb.Append("<goodsQuantity>" + sl + "</goodsQuantity>");
            // The declared total is taken as given from TotalDeclarePrice and is not summed from
            // the lines as GetForecastData does.
            sb.Append("<goodsDeclareWorth>" + order.OrderInfo.TotalDeclarePrice.ToString("0.##") + "</goodsDeclareWorth>");
            sb.Append("<orderStatus>3</orderStatus>");
            // A non-blank InsurAmount goes through decimal.Parse, so a non-numeric value throws
            // FormatException. A blank or missing value sends 0.
            if (!string.IsNullOrWhiteSpace(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "InsurAmount")))
            {
                sb.Append("<evaluate>" + decimal.Parse(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "InsurAmount")).ToString("0.##") + "</evaluate>");
            }
            else
            {
                sb.Append("<evaluate>" + 0 + "</evaluate>");
            }
            sb.Append("<isRemoteConfirm>" + EscapeXml(CompanyInfoConfig.TryGetValue(order.ConfigInfo, "IsRemoteConfirm")) + "</isRemoteConfirm>");
            sb.Append("</addOrderRequestInfo></addOrderRequest></soap:Body></soap:Envelope>");
            return sb.ToString();
        }

        /// <summary>
        /// Has the same preconditions as getPostData: non-null OrderInfo, SenderAddress and
        /// OrderDetails, with at least one line, so the final Substring has a slash to drop.
        /// </summary>
        public static string GetForecastData(IRequestSubData data, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            var order = data.OrderInfo;
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" encoding=""utf-8""?><soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema""><soap:Body><addOrderRequest xmlns=""http://www.example.org/ShipRate/""><HeaderRequest xmlns="""">");
            sb.Append("<userId>" + EscapeForecastXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId")) + "</userId>");
            sb.Append("<appKey>" + EscapeForecastXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "appKey")) + "</appKey>");
            sb.Append("<token>" + EscapeForecastXml(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken")) + "</token>");
            sb.Append("</HeaderRequest><addOrderRequestInfo xmlns=\"\">");
            sb.Append("<customerOrderNo>" + EscapeForecastXml(order.PackageNumber) + "</customerOrderNo>");
            sb.Append("<trackingNumber1>" + EscapeForecastXml(order.TrackingNo) + "</trackingNumber1>");
            sb.Append("<shipperName>" + EscapeForecastXml(order.SenderAddress.Name) + "</shipperName>");
            sb.Append("<shipperAddress>" + EscapeForecastXml(order.SenderAddress.StreetAddress) + "</shipperAddress>");
            sb.Append("<shipperZipCode>" + EscapeForecastXml(order.SenderAddress.PostCode) + "</shipperZipCode>");
            sb.Append("<shipperCompanyName>" + EscapeForecastXml(order.SenderAddress.CompanyName) + "</shipperCompanyName>");
            sb.Append("<shippingMethod>" + EscapeForecastXml(data.ChannelCode) + "</shippingMethod>");
            // Falls back to CountryCode when CountryEn is null or empty.
            sb.Append("<recipientCountry>" + EscapeForecastXml(string.IsNullOrEmpty(order.CountryEn) ? order.CountryCode : order.CountryEn) + "</recipientCountry>");
            sb.Append("<recipientName>" + EscapeForecastXml(order.Contact) + "</recipientName>");
            sb.Append("<recipientState>" + EscapeForecastXml(order.Province) + "</recipientState>");
            sb.Append("<recipientCity>" + EscapeForecastXml(order.City) + "</recipientCity>");
            sb.Append("<recipientAddress>" + EscapeForecastXml(order.Address) + "</recipientAddress>");
            sb.Append("<recipientZipCode>" + EscapeForecastXml(order.PostCode) + "</recipientZipCode>");
            // string.Join treats null as empty, so Tel "123" and Phone "456" give "123/456", while
            // a null Tel gives "/456".
            sb.Append("<recipientPhone>" + EscapeForecastXml(string.Join("/", order.Tel, order.Phone)) + "</recipientPhone>");
            sb.Append("<recipientEmail>" + EscapeForecastXml(order.Email) + "</recipientEmail>");
            string dz = null;
            int sl = 0;
            decimal dczj = 0;
            foreach (var item in order.OrderDetails)
            {
                dz += item.TradeNameEn + "/";
                sl += item.Quantity;
                // dczj adds unit worth times quantity for each line. Lines of 2.5 × 3 and 4 × 1
                // give 11.5, which is sent as goodsDeclareWorth.
                dczj += item.DeclareValue * item.Quantity;
                sb.Append("<goodsDetails>");
                sb.Append("<detailDescription>" + EscapeForecastXml(item.TradeNameEn) + "</detailDescription>");
                sb.Append("<detailQuantity>" + item.Quantity + "</detailQuantity>");
                sb.Append("<detailWorth>" + item.DeclareValue.ToString("0.##") + "</detailWorth>");
                sb.Append("<detailDescriptionCN>" + EscapeForecastXml(item.TradeNameCn) + "</detailDescriptionCN>");
                sb.Append("<hsCode>" + EscapeForecastXml(item.HsCode) + "</hsCode>");
                sb.Append("<enMaterial></enMaterial>");
                sb.Append("<cnMaterial></cnMaterial>");
                sb.Append("</goodsDetails>");
            }
            // TryParse leaves price at 0 when InsurAmount is missing or not a number, so evaluate
            // is always written and a bad value does not throw.
            decimal.TryParse(CompanyInfoConfig.TryGetValue(data.ConfigInfo, "InsurAmount"), out decimal price);
            sb.Append("<goodsDescription>" + EscapeForecastXml(dz.Substring(0, dz.Length - 1)) + "</goodsDescription>");
            sb.Append("<goodsQuantity>" + sl + "</goodsQuantity>");
            sb.Append("<goodsDeclareWorth>" + dczj.ToString("0.##") + "</goodsDeclareWorth>");
            sb.Append("<orderStatus>3</orderStatus>");
            sb.Append("<evaluate>" + price.ToString("0.##") + "</evaluate>");
            sb.Append("<isRemoteConfirm>" + EscapeForecastXml(CompanyInfoConfig.TryGetValue(data.ConfigInfo, "IsRemoteConfirm")) + "</isRemoteConfirm>");
            sb.Append("</addOrderRequestInfo></addOrderRequest></soap:Body></soap:Envelope>");
            return sb.ToString();
        }

        private static string EscapeXml(object value)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into entities, so a value stays text
            // inside its element. Null stays null, and the callers' concatenation then writes an
            // empty element.
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        private static string EscapeForecastXml(object value)
        {
            // Ampersands are replaced by the word "And" before escaping, so "Salt & Pepper" is
            // sent as "Salt And Pepper" rather than with an &amp; entity.
            return value == null ? null : SecurityElement.Escape(value.ToString().Replace("&", "And"));
        }
    }
}
