/*
 * Calls the JSON bag endpoints under the logistics company's API base URI: querying hub
 * warehouses, creating and cancelling bags, querying bags, downloading bag labels and cancelling
 * orders. Calls that carry a body serialize an anonymous object whose property names become the
 * JSON keys, while the query and label calls put the token and lists into the URL. Everything
 * except the label download goes through Request<T>, which sends with a JSON content type, keeps
 * server error bodies instead of throwing, and attaches the raw text to the parsed result.
 */
using System.Collections.Generic;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json;
using System.Linq;
namespace Garnevex.Logistics.Sdk.Logistics.WishMail
{
    /// <summary>
    /// Wish邮组包接口，文档：https://community.merchant.wish.com/t/topic/4709
    /// </summary>
    public class WishMailBag
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// The company info is resolved once here, and its Service.ApiUri is the base for every
        /// endpoint this instance builds.
        /// </summary>
        public WishMailBag(ILogisticsAuthInfo logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 查询揽件仓和组包许可信息
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="wishOnlineOrderNos">平台在线订单号列表, 支持最大批量为10</param>
        public QueryHubInfoRes QueryHubInfo(string accessToken, List<string> wishOnlineOrderNos)
        {
            // The anonymous property names are serialized as they stand, so renaming one changes
            // the JSON key the service receives.
            var body = new
            {
                access_token = accessToken,
                wish_online_order_nos = wishOnlineOrderNos
            };
            return Request<QueryHubInfoRes>(_companyInfo.Service.ApiUri + "/api/v3/hub_warehouse_table", body);
        }
        /// <summary>
        /// 创建订单集包
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="pickup_service">揽件服务码指定揽件物流商</param>
        /// <param name="hub_warehouse_code">揽件仓代码</param>
        /// <param name="logistics_order_codes">物流订单号列表</param>
        public CreateOrdersBagRes CreateOrderBag(string accessToken, int pickup_service, int hub_warehouse_code, List<string> logistics_order_codes)
        {
            var body = new
            {
                access_token = accessToken,
                pickup_service = pickup_service,
                hub_warehouse_code = hub_warehouse_code,
                logistics_order_codes = logistics_order_codes
            };
            return Request<CreateOrdersBagRes>(_companyInfo.Service.ApiUri + "/api/v3/orders_bag/create", body);
        }

        /// <summary>
        /// 取消订单集包
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        public CancelOrdersBagRes CancelOrderBag(string accessToken, List<CancelOrdersBag> cancelOrders)
        {
            var body = new
            {
                access_token = accessToken,
                cancel_orders = cancelOrders
            };
            return Request<CancelOrdersBagRes>(_companyInfo.Service.ApiUri + "/api/v3/orders_bag/cancel", body);
        }

        /// <summary>
        /// 查询订单集包信息
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="bag_numbers">待查询的订单集包号列表</param>
        /// <param name="logistics_order_codes">待查询的物流订单号列表</param>
        public QueryOrderBagRes QueryOrderBag(string accessToken, List<string> bag_numbers, List<string> logistics_order_codes = null)
        {
            string filter = "";
            if (bag_numbers != null)
                filter = "&bag_numbers[]=" + string.Join(",", bag_numbers);
            if (logistics_order_codes != null)
                filter = "&logistics_order_codes[]=" + string.Join(",", logistics_order_codes);
            return Request<QueryOrderBagRes>(_companyInfo.Service.ApiUri + "/api/v3/orders_bag?access_token=" + accessToken + filter);
        }

        /// <summary>
        /// 下载订单集包标签 <see cref="https://community.merchant.wish.com/t/topic/4709"/>
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="bag_numbers">待查询的订单集包号列表</param>
        public byte[] DownloadBagLabel(string accessToken, List<string> bag_numbers)
        {
            // A null list becomes empty, so string.Join yields "" and the URL ends in
            // "bag_numbers[]=" instead of throwing.
            if (bag_numbers == null)
                bag_numbers = new List<string>();
            // Returns the raw label bytes directly, so no JSON parsing or error-body capture
            // applies to this call.
            return RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.ApiUri + "/api/v3/orders_bag/download_label?access_token=" + accessToken + "&bag_numbers[]=" + string.Join(",", bag_numbers));
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        public CancelOrdersRes CancelOrders(string accessToken, List<CancelOrders> cancelOrders)
        {
            var body = new
            {
                access_token = accessToken,
                cancel_orders = cancelOrders
            };
            return Request<CancelOrdersRes>(_companyInfo.Service.ApiUri + "/api/v3/cancel_orders", body);
        }

        #region private
        private static string Request(string url, object obj = null, RequestHeadData head = null)
        {
            try
            {
                byte[] bytes = null;
                // A null obj sends no body; any other object is serialized with Json.NET default
                // settings.
                if (obj != null)
                {
                    bytes = RequestLogisticsInfo.HttpWebClient(url, head, JsonConvert.SerializeObject(obj));
                }
                else
                {
                    bytes = RequestLogisticsInfo.HttpWebClient(url, head);
                }
                return Encoding.UTF8.GetString(bytes);
            }
            catch (System.Net.WebException ex)
            {
                // An HTTP error status still carries the service's reply, which is returned so the
                // caller can parse its error fields. Failures with no response at all, such as a
                // connection failure, are rethrown.
                if (ex.Response != null)
                {
                    using (System.IO.Stream stream = ex.Response.GetResponseStream())
                    {
                        // The whole body is read to the end, whether or not the stream reports
                        // a length.
                        return new System.IO.StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    }
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// The BagRes constraint guarantees a ResponseBody property to hold the raw text for
        /// diagnostics.
        /// </summary>
        private static T Request<T>(string url, object obj = null) where T : BagRes
        {
            var responseBody = Request(url, obj, new RequestHeadData { ContentType = "application/json" });
            var res = JsonConvert.DeserializeObject<T>(responseBody);
            // DeserializeObject returns null for an empty or "null" body; in that case null is
            // returned and nothing is attached.
            if (res != null) res.ResponseBody = responseBody;
            return res;
        }
        #endregion
    }
}
