/*
 * Builds the request material for the SOAP service that the provider class calls. Two builders
 * flatten an order into the service's text formats: the header as "Key:value;" pairs, and the line
 * items as comma-separated fields with each item ending in ';'. These strings are the first two
 * arguments of InsertUpdateOrder. The client factory sets up a binding and endpoint entirely in
 * code, so each caller only supplies the URL and disposes the client.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Logistics.PFCExpress
{
    internal static class PFCExpressHelper
    {
        /// <summary>
        /// Every field is written in a fixed order as "Key:value;", and request values are
        /// concatenated unchanged, so a null value leaves an empty value after the colon.
        /// </summary>
        internal static string GetStrorderinfo(IRequestSubData requestSubLogisticsData, string accountId, string accountToken)
        {
            string strOrderInfo = "";
            StringBuilder SB_StrOrderInfo = new StringBuilder();

            SB_StrOrderInfo.Append("Style:2;");                                                                // 1发送FTP，2直接输出;
            SB_StrOrderInfo.Append("GFF_CustomerID:" + accountId + ";");                                       // 客户号;
            SB_StrOrderInfo.Append("GFF_ReceiveSendAddressID:;");                                              // 收发物料地址代码;
            SB_StrOrderInfo.Append("ConsigneeName:" + requestSubLogisticsData.OrderInfo.Contact + ";");        // 收件人;
            SB_StrOrderInfo.Append("Country:" + requestSubLogisticsData.OrderInfo.CountryCode + ";");          // 国家代码
            SB_StrOrderInfo.Append("Base_ChannelInfoID:" + requestSubLogisticsData.ChannelCode + ";");        // 渠道
            SB_StrOrderInfo.Append("State:" + requestSubLogisticsData.OrderInfo.Province + ";");               // 洲/州/省
            SB_StrOrderInfo.Append("City:" + requestSubLogisticsData.OrderInfo.City + ";");                    // 城市
            SB_StrOrderInfo.Append("OrderStatus:3;");                                                           // 订单状态
            SB_StrOrderInfo.Append("Address1:" + requestSubLogisticsData.OrderInfo.Address1 + ";");            // Address1收货人地址1
            SB_StrOrderInfo.Append("Address2:" + requestSubLogisticsData.OrderInfo.Address2 + ";");            // Address2收货人地址2
            SB_StrOrderInfo.Append("CsRefNo:" + requestSubLogisticsData.OrderInfo.PackageNumber + ";");        // 客户单号
            SB_StrOrderInfo.Append("Zipcode:" + requestSubLogisticsData.OrderInfo.PostCode + ";");             // 邮编
            SB_StrOrderInfo.Append("Contact:" + requestSubLogisticsData.OrderInfo.PhoneOrTel + ";");           // 联系人方式
            SB_StrOrderInfo.Append("CusRemark:" + requestSubLogisticsData.OrderInfo.OrderRemark + ";");        // 备注
            SB_StrOrderInfo.Append("TrackingNo:" + requestSubLogisticsData.OrderInfo.TrackingNo + ";");       // 渠道运单号

            strOrderInfo = SB_StrOrderInfo.ToString();

            return strOrderInfo;
        }

        /// <summary>
        /// Each order detail becomes one record whose fields are joined by ',' and which ends with
        /// ';'. Two items give "MaterialRefNo:A,...,CnName:x;MaterialRefNo:B,...,CnName:y;", and no
        /// items give an empty string.
        /// </summary>
        internal static string GetStrorderproduct(IRequestSubData requestSubLogisticsData)
        {
            string strOrderProduct = "";
            StringBuilder SB_StrOrderProduct = new StringBuilder();

            foreach (var item in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                SB_StrOrderProduct.Append("MaterialRefNo:" + item.SkuCode + ",");        // sku
                SB_StrOrderProduct.Append("MaterialQuantity:" + item.Quantity + ",");    // 购买数量
                SB_StrOrderProduct.Append("Price:" + item.DeclareValue + ",");           // 申报价值
                // DeclareWeight is divided by 1000 as a decimal, e.g. 250 becomes 0.25, matching
                // the kilogram unit noted in the field's comment.
                SB_StrOrderProduct.Append("Weight:" + (item.DeclareWeight / 1000m) + ",");             // 单个物品重量(单位 kg)
                SB_StrOrderProduct.Append("EnName:" + item.TradeNameEn + ",");          // 英文品名
                SB_StrOrderProduct.Append("WarehouseID:302,");                           // 集货仓库
                SB_StrOrderProduct.Append("ProducingArea:CN,");                          // 生产区（设置中国）
                SB_StrOrderProduct.Append("CnName:" + item.TradeNameCn + ";");           // 中文品名
            }

            strOrderProduct = SB_StrOrderProduct.ToString();

            return strOrderProduct;
        }

        /// <summary>
        /// The binding and endpoint are built in code rather than read from configuration, so the
        /// only input is the URL for the operation in question.
        /// </summary>
        internal static APIWebServiceSoapClient CreateAPIWebServiceSoapClient(string apiUrl)
        {
            // This is plain HTTP with Security Mode None, so neither the transport nor the message
            // credential settings below are applied. The message and buffer limits are set to
            // int.MaxValue so that large replies are accepted.
            BasicHttpBinding demoBinding = new BasicHttpBinding()
            {
                AllowCookies = false,
                BypassProxyOnLocal = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MaxBufferPoolSize = 2147483647,
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = 2147483647,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                TransferMode = TransferMode.Buffered,
                UseDefaultWebProxy = true,
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = 16384,
                    MaxBytesPerRead = 4096,
                    MaxNameTableCharCount = 16384
                },
                Security = new BasicHttpSecurity
                {
                    Mode = BasicHttpSecurityMode.None,
                    Transport = new HttpTransportSecurity
                    {
                        ClientCredentialType = HttpClientCredentialType.None,
                        ProxyCredentialType = HttpProxyCredentialType.None,
                        Realm = ""
                    },
                    Message = new BasicHttpMessageSecurity
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.UserName,
                        AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default
                    }
                }
            };

            // The endpoint takes its contract description from the APIWebServiceSoap interface,
            // which fixes the operations that the client can call at this URL.
            ServiceEndpoint endpoint = new ServiceEndpoint(
                  ContractDescription.GetContract(typeof(APIWebServiceSoap)),
                  demoBinding,
                  new EndpointAddress(apiUrl));
            return new APIWebServiceSoapClient(endpoint);
        }
    }
}
