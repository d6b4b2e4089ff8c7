/*
 * Adapts this carrier to the host's logistics interfaces. The constructor sets the shared Helper
 * addresses and company. CreateOrders defers to a dialog, while SubmitSingle posts one order's
 * JSON and records the outcome on the source order. QueryLogisticsInfo fetches a tracking number
 * by package code, GetPrintLabels opens a print dialog, and GetPdfLabel downloads a PDF label.
 * Submission, tracking lookup and PDF download first check credentials through
 * Helper.Verification, which may open the login window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JSON.GTA.Entity;
using System.Linq;
using System.Text;
using JSON.GTA.API.Contract;
using System.Windows;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Web;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Model;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// 发布类
    /// </summary>
    public class HualeiSystemLogistics : ILogistics2, IDisposable, ILogistics4, ILogistics5
    {
        public HualeiSystemLogistics(LogisticsCompany company, string serivceUri) : this(company, serivceUri, string.Empty) { }

        /// <summary>
        /// serivceUri holds addresses separated by '-'. The first is the API server and the last is
        /// the print server, so "a-b" gives a and b, and a single "a" is used for both. Empty
        /// pieces are dropped, and input with no pieces throws. Because Helper is static, this
        /// overwrites the settings of every earlier instance.
        /// </summary>
        public HualeiSystemLogistics(LogisticsCompany company, string serivceUri, string message)
        {
            this.Company = company;
            this.Message = message;
            string[] strs = serivceUri.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            if (strs == null || strs.Length < 1)
            {
                throw new Exception("物流地址未输入，请联系交易助手客户");
            }
            else
            {
                Helper.ServerUri = strs[0];
                Helper.PrintServerUri = strs[strs.Length - 1];
                Helper.Company = this.Company;


            }

        }

        #region ILogistics 成员



        public string Message { get; private set; }

        public LogisticsCompany Company { get; private set; }


        /// <summary>
        /// Hands the orders and shop type to the CreateOrder dialog and returns its result.
        /// </summary>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {

            return CreateOrder.ShowDialog(datas,type);
        }
        /// <summary>
        /// Posts documentCode=&lt;PackageCode&gt; as a form body and reads order_serveinvoicecode
        /// and order_id from the JSON reply. A failed verification or any exception ends at the
        /// final throw, carrying the caught message or null.
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // 获取单号;
            string message = null;
            if (Helper.Verification())
            {
                try
                {

                    var param = string.Format("documentCode={0}", package.PackageCode);


                    using (var wc = new WebClient())
                    {
                        wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        var responseText = UTF8Encoding.UTF8.GetString(wc.UploadData(Helper.ServerUri + "/getOrderTrackingNumber.htm", "POST", Encoding.UTF8.GetBytes(param)));

                        var response = JObject.Parse(responseText);
                        if (!string.IsNullOrWhiteSpace(responseText))
                        {
                            var no = response["order_serveinvoicecode"].ToString();
                            var order_id = response["order_id"].ToString();


                            // An empty tracking number still returns a result, after the user is
                            // told to try again later.
                            if (string.IsNullOrWhiteSpace(no))
                                MessageBoxHelper.ShowMessage("物流没有返回运单号,请稍后再试!");
                            else
                                MessageBoxHelper.ShowMessage("获取成功!");
                            return new LogisticsResult2(no ?? "请稍后重新获取", null, null, null, order_id);

                        }
                        else
                        {

                            MessageBoxHelper.ShowMessage("请稍后重新获取");
                            return new LogisticsResult2("请稍后重新获取", null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                }
            }
            throw new Exception(message);

        }

        /// <summary>
        /// Collects every package's PostAccountId for the PrintLabels dialog. It returns true only
        /// when the dialog's result is true.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var pids = new List<string>();
            foreach (LogisticsPackage p in packageList)
                pids.Add(p.PostAccountId);

            return new PrintLabels(pids.ToArray()).ShowDialog() == true;
        }
        /// <summary>
        /// Downloads one package's label PDF with an empty Format and the lab10_10 print type, and
        /// returns the raw bytes. Without a valid login it throws UnlicensedException. An empty
        /// PostAccountId throws before any request is made.
        /// </summary>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            if (ValidationLogin())

            {
                if (string.IsNullOrWhiteSpace(package.PostAccountId))
                    throw new Exception("打印单号不能为空!");

                var lableUrl = Helper.GetPrintLableUrl("", "lab10_10", new string[] { package.PostAccountId });

                var request = WebRequest.Create(lableUrl);
                using (WebResponse response = request.GetResponse())
                {


                    using (var ms = new MemoryStream())
                    {
                        // Reading continues until the bytes read reach the response's
                        // ContentLength; a stream that ends short of it throws.
                        var buffer = new byte[2048]; var p = 0;
                        using (var stream = response.GetResponseStream())
                        {
                            while (true)
                            {
                                p = stream.Read(buffer, 0, buffer.Length);
                                if (p > 0)
                                    ms.Write(buffer, 0, p);
                                else
                                {
                                    if (ms.Length >= response.ContentLength)
                                        break;
                                    throw new IOException("Response ended before the declared content length.");
                                }
                            }
                            return ms.ToArray();
                        }

                    }

                }
            }
            throw new UnlicensedException();
        }

        #endregion






        public void Dispose()
        {

        }

        /// <summary>
        /// When verification fails, an error text is written onto the source order and null is
        /// returned. Otherwise submit's result is returned.
        /// </summary>
        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType)
        {
            if (Helper.Verification())

                return submit(new HualeiSystemOrder(order, shopType));



            else
                order.Message = string.Format("{0}用户验证出错，请检查", Company.GetDisplayName());
            return null;
        }
        /// <summary>
        /// Returns null at once for orders whose Source.IsSubmited is set. Otherwise it posts
        /// getTrackingNumber=2&amp;param=&lt;URL-encoded JSON&gt; to orderUrl. When ack equals
        /// "true", ignoring case, it stores the tracking number, decoded customer name, decoded
        /// return address and order_id as Source.NewLogistics, then marks the source submitted. Any
        /// other ack, or an exception such as a missing key, writes the message to Source.Message
        /// and returns null.
        /// </summary>
        LogisticsResult2 submit(HualeiSystemOrder order)
        {
        
            if (!order.Source.IsSubmited)
            {
                var message = string.Empty;
                if (string.IsNullOrWhiteSpace(message))
                {
                    try
                    {
                        using (var wc = new WebClient())
                        {
                            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            var invoices = HttpUtility.UrlEncode(Helper.GetRequestString(order));
                            var responseText = UTF8Encoding.UTF8.GetString(wc.UploadData(Helper.orderUrl, "POST", Encoding.UTF8.GetBytes("getTrackingNumber=2&param=" + invoices)));

                            var response = Helper.GetResult(responseText);

                            if (string.Compare(response["ack"].ToString(), "true", true) == 0)
                            {
                                var no = response["tracking_number"].ToString();
                                var pa_cn = HttpUtility.UrlDecode(response["post_customername"].ToString());
                                var re_ad = HttpUtility.UrlDecode(response["return_address"].ToString());
                                var order_id = response["order_id"].Value<string>();

                                order.Source.NewLogistics = new LogisticsResult2(no, order.Source.ThirdChannel.ChannelName, order.Weight, order.InvoiceAmount, order_id, pa_cn, null, re_ad);

                                order.Source.IsSubmited = true;
                                order.Source.Message = string.Empty;

                                return order.Source.NewLogistics;



                            }
                            else
                            {
                                order.Source.Message = HttpUtility.UrlDecode(response["message"].ToString());
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        order.Source.Message = ex.Message;
                    }
                }
                else
                {
                    order.Source.Message = message;
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores owner and only shows the login window.
        /// </summary>
        public void SetAccouct(Window owner)
        {

            LoginWindow.Login();
        }



        public bool ValidationLogin()
        {
            return Helper.Verification();
        }
    }
}
