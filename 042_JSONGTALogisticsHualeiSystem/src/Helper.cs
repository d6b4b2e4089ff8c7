/*
 * Holds the process-wide carrier settings (company, API server, print server) and builds every
 * endpoint URL from them. It turns a HualeiSystemOrder into the JSON order payload and performs
 * the raw HTTP and JSON checks used by the submit code. Credentials come from the store for
 * Helper.Company through CusIdAndToken. Verification accepts stored credentials or falls back to
 * the login window. The HualeiSystemLogistics constructor must run first, because every URL here
 * is empty until ServerUri and PrintServerUri are assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JSON.GTA.Entity;

using System.IO;
using System.Net;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

using Newtonsoft.Json;
using System.Web;
using System.Windows;
using System.Runtime;
using JSON.GTA.BLL;
using JSON.GTA.Model;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.HualeiSystem
{
    public static class Helper
    {
        /// <summary>
        /// Each HualeiSystemLogistics construction overwrites Company, ServerUri and
        /// PrintServerUri. The most recently built instance therefore decides which company and
        /// servers every later call uses.
        /// </summary>
        public static LogisticsCompany Company;
        public static string ServerUri;
        public static string PrintServerUri;
        public static bool IsForecast;


        /// <summary>
        /// 授权地址
        /// </summary>
        public static string authAccount { get { return ServerUri + "/selectAuth.htm"; } }
        /// <summary>
        /// 订单操作
        /// </summary>
        public static string orderUrl { get { return ServerUri + "/createOrderApi.htm"; } }
        /// <summary>
        /// 查询渠道
        /// </summary>
        public static string ChannelsUrl { get { return ServerUri + "/getProductList.htm"; } }

     

        /// <summary>
        /// 更改订单语言
        /// </summary>
        public static string PostOrderUrl { get { return ServerUri + "/postOrderApi.htm"; } }

        /// <summary>
        /// 打单
        /// </summary>
        public static string printUrl { get { return PrintServerUri + "/order/FastRpt/PDF_NEW.aspx?Format={0}&PrintType={1}&order_id={2}"; } }

      

        /// <summary>
        /// 查询授权打印地址
        /// </summary>
        public static string PrintTypes { get { return ServerUri + "/selectLabelType.htm"; } }


        /// <summary>
        /// Parses the text as a JSON object and returns it when it has an "ack" key, whatever that
        /// key's value is. Callers still compare ack themselves. Text that is not a JSON object
        /// makes JObject.Parse throw.
        /// </summary>
        public static JObject GetResult(string datas)
        {
            var header = JObject.Parse(datas);
            if (header["ack"] != null)
            {
                return header;
            }
            else
                throw new Exception(Lang.ApiUnknownExceptionMessage);
        }
        /// <summary>
        /// Applies the same ack check as GetResult. First it builds the query URL from datas and
        /// fetches it with DowmloadResponse.
        /// </summary>
        public static JObject CreateUrl(string url, NameValueCollection datas)
        {
            var header = JObject.Parse(DowmloadResponse(BuildUri(url, datas)));
            if (header["ack"] != null)
            {
                return header;
            }
            else
                throw new Exception(Lang.ApiUnknownExceptionMessage);
        }
        /// <summary>
        /// 读取配置数据;
        /// </summary>    
        public static string[] GetConfigDatas(string type)
        {
            // Reads <config folder>/<type>.txt as UTF-8 lines. For example, type "labels" reads
            // Whtexpress\labels.txt beside the assembly. A missing file gives null, not an empty
            // array.
            var file = Path.Combine(GetConfigPath(), type + ".txt");
            if (File.Exists(file))
            {
                return File.ReadAllLines(file, Encoding.UTF8);
            }
            return null;
        }

        /// <summary>
        /// 直接下载数据文本;
        /// </summary>
        /// <param name="Uri"></param>
        /// <returns></returns>
        public static string DowmloadResponse(string Uri)
        {
            // Sends a POST with no body, so every parameter must already be in the URL's query
            // string. The whole response body is decoded as UTF-8.
            var request = WebRequest.Create(Uri);
            request.Method = "Post";
            using (WebResponse response = request.GetResponse())
            {
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {

                    return reader.ReadToEnd();
                }

            }

        }
        /// <summary>
        /// 创建完整的URL
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static string BuildUri(string uri, NameValueCollection datas)
        {
            // With null or empty datas the URL is returned unchanged. Otherwise pairs follow
            // collection order: '?' before the first and '&' before the rest. Keys go through
            // UrlEncodeUnicode and values are appended as given. For example, "base" with {k=1,
            // m=2} gives "base?k=1&m=2".
            if (datas != null && datas.Count > 0)
            {
                var url = new StringBuilder(uri);

                if (datas != null && datas.Count > 0)
                {
                    for (int i = 0; i < datas.Count; i++)
                    {
                        if (i == 0) url.Append("?");
                        else
                            url.Append("&");
                        url.AppendFormat("{0}={1}", HttpUtility.UrlEncodeUnicode(datas.Keys[i]), datas[i]);
                    }
                }

                return url.ToString();
            }
            else
                return uri;
        }


        /// <summary>
        /// 取得请求的字符串;
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static string GetRequestString(HualeiSystemOrder order)
        {
            // Credentials are read for Helper.Company. Only when at least three entries exist does
            // index 0 become customer_userid and index 1 become customer_id; otherwise both are
            // sent as null.
            var cus = new CusIdAndToken();
            var credentials = cus.CusIdToken;

            var data = new HualeiOrderForJson();
            data.consignee_address = order.BuyerAddress;
            data.consignee_city = order.BuyerCity;
            data.consignee_mobile = order.BuyerPhone;
            data.consignee_name = order.BuyerName;
            data.trade_type = "QQZS";
            data.consignee_postcode = order.BuyerPostCode;
            data.consignee_state = order.BuyerState;
            data.consignee_telephone = order.BuyerTelePhone;
            data.order_customerinvoicecode = order.CustomerInvoiceCode;
            // Sets order_returnsign to Y only when Untread's text equals the return value. reset
            // sets UntreadType.不退回, which leaves the sign unset.
            if (order.Untread.ToString() == "退回")
                data.order_returnsign = "Y";
            if (!string.IsNullOrWhiteSpace(order.BuyerID))
            { data.order_salerecordnumber = order.BuyerID; }
            // Zero insurance is sent as an empty string; any other amount is sent as its ToString
            // text.
            data.order_insurance = order.OrderInsurance == 0 ? string.Empty : order.OrderInsurance.ToString();
            data.consignee_taxno = order.ConsigneeTaxno;

            // A channel chosen on the order takes priority. Without one, the source order's
            // third-party channel code is used.
            if (order.Channel == null)
                data.product_id = order.Source.ThirdChannel.ChannelCode;
            else
                data.product_id = order.Channel.Id;





            if (credentials != null && credentials.Length >= 3)
            {
                data.customer_id = credentials[1];
                data.customer_userid = credentials[0];
            }
            else
            {
                data.customer_id = null;
                data.customer_userid = null;
            }
            // Requires a non-null BuyerCountry, which reset leaves null when the receiver's
            // country is not found.
            data.country = order.BuyerCountry.Code;
            // Sums each product's InvoiceWeight, with null counted as 0. For example, 0.2, null
            // and 0.3 give 0.5. A total of 0 falls back to order.Weight further down.
            double? weight = 0;
            var pros = new List<HualeiOrderProductForJson>();

            var url = new List<string>();
            // With product rows, one invoice line and one URL are built per row. Without any rows,
            // a single line is built from the order-level invoice fields, and no URL is collected.
            if (order.OrderProduct != null && order.OrderProduct.Count != 0)
            {
                foreach (var item in order.OrderProduct)
                {
                    var pro = new HualeiOrderProductForJson();
                    weight += item.InvoiceWeight ?? 0;
                    pro.invoice_amount = item.InvoiceAmount;
                    pro.invoice_pcs = item.InvoicePcs;
                    pro.invoice_title = item.InvoiceTitle;
                    pro.invoice_weight = item.InvoiceWeight;
                    pro.sku = item.Sku;
                    pro.sku_code = item.ProductMessage;
                    //增加的递交海关报关的字段;
                    pro.invoice_purpose = item.Invoice_purpose;
                    pro.invoice_material = item.Invoice_material;
                    // hs_code stays unset for a product that has no HGCode.
                    if (!string.IsNullOrEmpty(item.HGCode))
                    {
                        pro.hs_code = item.HGCode;
                    }

                    pros.Add(pro);
                    url.Add(item.ProductUrl);
                }
            }
            else
            {
                var pro = new HualeiOrderProductForJson();

                pro.invoice_amount = order.InvoiceAmount;
                pro.invoice_pcs = order.InvoicePcs;
                pro.invoice_title = order.InvoiceTitle;
                pro.invoice_weight = order.InvoiceWeight;
                pro.sku = order.Skus;
                pro.sku_code = order.DisplayText;
                pros.Add(pro);
            }

            data.orderInvoiceParam = pros;

            // Product URLs are joined with ';', so two products give "u1;u2". A null URL becomes
            // an empty segment.
            if (url.Count > 0)
                data.order_transactionurl = string.Join(";", url.ToArray());
            // weight is 0 when there are no product rows, and also when every row weight is null
            // or zero. In both cases the order's own Weight is sent.
            if (weight != 0)
            {
                data.weight = weight;
            }
            else
            {
                data.weight = order.Weight;
            }
            data.order_serveinvoicecode = order.Epcode;


            data.consignee_email = order.Mailbox;
            data.consignee_taxno = order.ConsigneeTaxno;
            data.shipper_taxnotype = order.ShipperTaxnotype;
            data.shipper_taxno = order.ShipperTaxno;

         






            // submit URL-encodes this serialized text into the param form field.
            return data.Serialize();
        }

        /// <summary>
        /// Points to the Whtexpress folder next to the executing assembly's file. GetConfigDatas
        /// reads its files from there.
        /// </summary>
        public static string GetConfigPath()
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Whtexpress");
        }

        /// <summary>
        /// Returns true without prompting when stored credentials have at least three entries.
        /// Otherwise it returns the result of the login window. Each call builds a new
        /// CusIdAndToken, so the store is read again every time.
        /// </summary>
        public static bool Verification()
        {
            var cus = new CusIdAndToken();
            var credentials = cus.CusIdToken;
            if (credentials != null && credentials.Length >= 3)
                return true;
            else
                return LoginWindow.Login();

        }

        /// <summary>
        /// Fills printUrl in order: Format, PrintType, then the ids joined by commas. For example,
        /// ("", "lab10_10", {"7","9"}) gives Format=&amp;PrintType=lab10_10&amp;order_id=7,9.
        /// </summary>
        public static string GetPrintLableUrl(string labelSize, string printType, string[] orderIds)
        {
            return string.Format(printUrl, labelSize, printType, string.Join(",", orderIds));

        }

     
    }
    /// <summary>
    /// 访问的标识;
    /// </summary>
    public class CusIdAndToken
    {
        string[] _cusIdToken;
        /// <summary>
        /// Loads the credentials for Helper.Company on first access and caches them in this
        /// instance. A null result is not cached, so the next access reads the store again.
        /// </summary>
        public string[] CusIdToken
        {
            get
            {
                if (_cusIdToken == null)
                {
                    _cusIdToken = LogisticsClientHelper.Read(Helper.Company);
                }
                return _cusIdToken;
            }
        }
    }
}
