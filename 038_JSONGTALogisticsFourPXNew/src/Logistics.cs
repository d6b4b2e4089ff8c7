/*
 * Implements the platform's logistics interfaces for LogisticsCompany.FOUR_PX_NEW. Order creation
 * opens the CreateOrders dialog after Helper.initialize has run. Tracking lookup and PDF labels
 * call Helper.GetPostData with "ds.xms.order.get" and "ds.xms.label.get" and parse the JSON
 * replies. A "result" of "1" means success; otherwise an "errors" array lists code and message
 * pairs. Tracking lookup uses the default account, or else the first one, while label download
 * needs a default account.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Xml;

namespace JSON.GTA.Logistics.FourPXNew
{
    class Logistics : ILogistics2, ILogistics5
    {
        public LogisticsCompany Company
        {
            get { return LogisticsCompany.FOUR_PX_NEW; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Initialisation runs before the dialog opens, so Helper is set up for this company
            // first.
            Helper.initialize(Company);
            return JSON.GTA.Logistics.FourPXNew.CreateOrders.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            var defaultAccount = Helper.GetAccounts().FirstOrDefault(o => o.IsDefault);
            var accounts = Helper.GetAccounts();
            LogisticsAccount account = null;
            // Picks the default account, or else the first one; with no accounts at all, the
            // lookup stops with an exception.
            if (accounts != null && accounts.Count > 0)
            {
                account = accounts.FirstOrDefault(t => t.IsDefault);
                if (account == null)
                {
                    account = accounts[0];
                }
            }
            else
            {
                throw new Exception("请先填写账号信息!");
            }
            var postData = JsonConvert.SerializeObject(new { serviceId = package.PackageCode });
            try
            {
                var resultRaw = Helper.GetPostData("ds.xms.order.get", account.AccountId, postData);
                var result = JObject.Parse(resultRaw);
                if (result["result"].Value<string>().Equals("1"))
                {
                    // Here "data" holds a JSON array encoded as a string, so it has to be parsed a
                    // second time.
                    var order = JArray.Parse(result["data"].Value<string>());
                    if (order.Count() > 0)
                    {
                        // Only the channel number and the tracking number reach LogisticsResult2;
                        // the other positions are passed as null.
                        string ExpressCompany = order[0]["consignment_info"]["logistics_channel_no"].Value<string>();// 物流服务商

                        var TrackingNumber = order[0]["consignment_info"]["4px_tracking_no"].Value<string>();
                        var extension = order[0]["consignment_info"]["get_no_mode"]?.Value<string>();
                        var pic = order[0]["consignment_info"]["get_no_exmsg"]?.Value<string>();

                        //物流服务商
                        return new LogisticsResult2(ExpressCompany, null, null, null, TrackingNumber);
                    }
                    else
                    {
                        var list = new List<string>();
                        list.Add(result["msg"].Value<string>());
                        // When the array is empty, the reply's "msg" becomes the exception text.
                        throw new UnlicensedException(string.Join("\r\n", list));
                    }
                }
                else
                {
                    var list = new List<string>();
                    // Each error becomes "code：message", and the entries are joined with CRLF; for
                    // example, codes E1 and E2 give a two-line message.
                    foreach (var e in result["errors"].Value<JArray>())
                    {
                        list.Add(e["error_code"].Value<string>() + "：" + e["error_msg"].Value<string>());
                    }

                    throw new UnlicensedException(string.Join("\r\n", list));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the inner text of the first node matching xPath, or an empty string when no node
        /// matches.
        /// </summary>
        private string GetElementInnerText(XmlNode rootNode, string xPath)
        {
            var node = rootNode.SelectSingleNode(xPath);

            if (node == null)
            {
                return string.Empty;
            }

            return node.InnerText;
        }

        #region ILogisticsEx 成员

        /// <summary>
        /// Passes the package codes to PrintLabels in input order, and returns true only if that
        /// dialog closes with true.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            List<string> list = new List<string>();
            foreach (var e in packageList)
            {
                list.Add(e.PackageCode);
            }

            return new PrintLabels(list.ToArray()).ShowDialog() == true;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {

        }

        #endregion

        /// <summary>
        /// Unlike QueryLogisticsInfo, only an account flagged IsDefault is accepted here; there is
        /// no fallback to the first account.
        /// </summary>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            var defaultAccount = Helper.GetAccounts().FirstOrDefault(o => o.IsDefault);
            if (defaultAccount == null)
            {
                throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
            }
            // Requests an 80x90 label as a PDF for this one package, with batch print and reprint
            // turned off.
            var postDates = new { serviceId = package.PackageId, printType = "IL", printExtType = "PDF", labelFormat = "label_80x90", printParam = "N", batchPrint = "N", reprintTag = "N" };
            var resultRaw = Helper.GetPostData("ds.xms.label.get", defaultAccount.AccountId, JsonConvert.SerializeObject(postDates));
            var result = JObject.Parse(resultRaw);
            if (result["result"].Value<string>().Equals("1"))
            {
                // Unlike the order reply, "data" here is a JSON object, and
                // label_url_info.logistics_label holds a URL to the label file.
                var order = result["data"];
                var item = order["label_url_info"]["logistics_label"].Value<string>();

                return getBety(item);
            }
            else
            {
                var list = new List<string>();
                foreach (var e in result["errors"].Value<JArray>())
                {
                    list.Add(e["error_code"].Value<string>() + "：" + e["error_msg"].Value<string>());
                }
                // A failed request shows the errors and returns null instead of throwing, so
                // callers must check the result for null.
                MessageBoxHelper.ShowMessage("订单" + package.PackageId + "获取标签失败", string.Join("\r\n", list));

                return null;
            }

        }

        /// <summary>
        /// Downloads the whole response body at the URL as bytes and blocks until it is done; the
        /// WebClient is disposed afterwards.
        /// </summary>
        private static byte[] getBety(string item)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(item);
            }
        }
    }
}
