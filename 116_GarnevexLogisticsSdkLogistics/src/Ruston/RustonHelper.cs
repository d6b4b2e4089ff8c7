/*
 * Builds the SOAP request body for the carrier's create-and-pre-alert order call as a plain
 * string, appending each element in a fixed order and passing every text value through XmlText
 * before it is inserted. Numbers are written with ToString, so they follow the current culture.
 * Ruston.SubMit posts the result and parses the reply.
 */
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using System.Linq;
using System.Security;
using System.Text;

namespace Garnevex.Logistics.Sdk.Logistics.Ruston
{
    public static class RustonHelper
    {
        /// <summary>
        /// Ampersands are first turned into spaces and the rest is escaped, so "A&amp;B &lt;x&gt;"
        /// becomes "A B &amp;lt;x&amp;gt;"; null stays null, which the concatenations below turn
        /// into an empty element.
        /// </summary>
        private static string XmlText(string value)
        {
            return value == null ? null : SecurityElement.Escape(value.Replace("&", " "));
        }

        /// <summary>
        /// 组合下单请求的SOAP报文
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <param name="accountToken"></param>
        /// <returns></returns>
        internal static string GetPostXmlData(IRequestSubData requestSubLogisticsData, string accountToken)
        {
            var strSbXml = new StringBuilder();
            strSbXml.Append("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">");
            strSbXml.Append("<s:Body xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
            strSbXml.Append("<createAndPreAlertOrderService xmlns=\"entity.orderonline.api.fpx\">");

            // arg0 and arg1 reset the default namespace to empty so they are not placed in the
            // namespace declared on the operation element.
            strSbXml.Append("<arg0 xmlns=\"\">" + XmlText(accountToken) + "</arg0>"); //<!--account token value-->
            strSbXml.Append("<arg1 xmlns=\"\">");
            strSbXml.Append("<cargoCode>P</cargoCode>");
            strSbXml.Append("<city>" + XmlText(requestSubLogisticsData.OrderInfo.City) + "</city>");
            strSbXml.Append("<consigneeName>" + XmlText(requestSubLogisticsData.OrderInfo.Contact) + "</consigneeName>");
            strSbXml.Append("<consigneePostCode>" + XmlText(requestSubLogisticsData.OrderInfo.PostCode) + "</consigneePostCode>");
            strSbXml.Append("<consigneeTelephone>" + XmlText(requestSubLogisticsData.OrderInfo.Phone) + "</consigneeTelephone>");
            // Weight is divided by 1000 before sending: 1500 becomes 1.5 if the weight type is
            // fractional, but 1 if it is an integer type.
            strSbXml.Append("<customerWeight>" + (requestSubLogisticsData.OrderInfo.TotalDeclareWeight / 1000).ToString() + "</customerWeight>");
            //货物详情
            foreach (var orderDetail in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                // One declareInvoice per order detail; an empty detail list sends none, and name
                // carries the SKU code while eName carries the English trade name.
                strSbXml.Append("<declareInvoice>");
                strSbXml.Append("<declareNote>" + XmlText(orderDetail.Remark) + "</declareNote>");
                strSbXml.Append("<declarePieces>" + orderDetail.Quantity.ToString() + "</declarePieces>");
                strSbXml.Append("<name>" + XmlText(orderDetail.SkuCode) + "</name>");
                strSbXml.Append("<unitPrice>" + orderDetail.DeclareValue.ToString() + "</unitPrice>");
                strSbXml.Append("<eName>" + XmlText(orderDetail.TradeNameEn) + "</eName>");
                strSbXml.Append("</declareInvoice>");
            }
            strSbXml.Append("<destinationCountryCode>" + XmlText(requestSubLogisticsData.OrderInfo.CountryCode) + "</destinationCountryCode>");

            // mctCode comes from the LogisticsTypeValue config entry, while productCode below
            // comes from the request's ChannelCode.
            var mct = requestSubLogisticsData.ConfigInfo.TryGetValue("LogisticsTypeValue");
            strSbXml.Append("<mctCode>" + XmlText(mct) + "</mctCode>");
            strSbXml.Append("<orderNo>" + XmlText(requestSubLogisticsData.OrderInfo.PackageNumber) + "</orderNo>");
            var insurType = requestSubLogisticsData.ConfigInfo.TryGetValue("InsurType");
            // Insurance is added unless the InsurType entry is exactly NO, so any other value adds
            // both elements; the 0.## format writes 12.345 as 12.35 and 10 as 10.
            if (insurType != "NO")
            {
                var insurAmount = requestSubLogisticsData.ConfigInfo.TryGetValueNumber("InsurAmount");
                strSbXml.Append("<insurType>" + XmlText(insurType) + "</insurType>");
                strSbXml.Append("<insurValue>" + insurAmount.ToString("0.##") + "</insurValue>");
            }
            strSbXml.Append("<prealertintegrationtype>YOUR_PREALERT_INTEGRATION_TYPE</prealertintegrationtype>");
            strSbXml.Append("<productCode>" + XmlText(requestSubLogisticsData.ChannelCode) + "</productCode>");
            strSbXml.Append("<shipperAddress>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.StreetAddress) + "</shipperAddress>");
            strSbXml.Append("<shipperCity>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.City) + "</shipperCity>");
            strSbXml.Append("<shipperName>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.Name) + "</shipperName>");
            strSbXml.Append("<shipperStateOrProvince>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.Province) + "</shipperStateOrProvince>");
            strSbXml.Append("<shipperPostCode>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.PostCode) + "</shipperPostCode>");
            // The sender's Phone is used unless it is null or whitespace, in which case Tel is
            // sent in its place, even if Tel is empty too.
            if (!string.IsNullOrWhiteSpace(requestSubLogisticsData.OrderInfo.SenderAddress.Phone))
            {
                strSbXml.Append("<shipperTelephone>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.Phone) + "</shipperTelephone>");
            }
            else
            {
                strSbXml.Append("<shipperTelephone>" + XmlText(requestSubLogisticsData.OrderInfo.SenderAddress.Tel) + "</shipperTelephone>");
            }
            // stateOrProvince is the consignee's province, like city and street.
            strSbXml.Append("<stateOrProvince>" + XmlText(requestSubLogisticsData.OrderInfo.Province) + "</stateOrProvince>");
            strSbXml.Append("<street>" + XmlText(requestSubLogisticsData.OrderInfo.Address) + "</street>");
            // Closes arg1, the operation element, Body and Envelope in the reverse order of
            // opening.
            strSbXml.Append("</arg1></createAndPreAlertOrderService></s:Body></s:Envelope>");
            return strSbXml.ToString();
        }
    }
}
