/*
 * Implements the logistics contract for ELTENIA. Order creation is handed to MainWindow's dialog.
 * The tracking number for a package is fetched with one JSON POST that carries the stored token.
 * QueryLogisticsInfo relies on Common for the account check, the token and the base address, and
 * shows the outcome of a response in a message box before returning.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.ELTENIA
{
    /// <summary>
    /// 万顺通物流服务
    /// </summary>
    public class ELTENIALogistics : ILogistics2, IDisposable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="company"></param>
        public ELTENIALogistics(LogisticsCompany company)
        {
            Company = company;
        }

        /// <summary>
        /// 物流公司
        /// </summary>
        public LogisticsCompany Company { get; private set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return MainWindow.ShowDialog(datas, type, Company);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            string message = null;
            // Without a stored token the request is skipped and control falls through to the throw
            // with a null message.
            if (Common.CheckAccount(Company))
            {
                try
                {
                    Package<string> para = new Package<string>(package.PostAccountId);
                    using (WebClient web = new WebClient())
                    {
                        string[] authToken = Common.GetAccount(Company);
                        web.Headers["Content-Type"] = "application/json";
                        // CheckAccount above required at least one entry, so index 0 is read
                        // without a length check.
                        web.Headers["AuthToken"] = authToken[0];
                        // The body is the package's PostAccountId wrapped in Package<string>. The
                        // URL is the base from GetSubUri with getOrderNumber appended, so a base
                        // ending in / gives base/getOrderNumber.
                        string re = Encoding.UTF8.GetString(web.UploadData(Common.GetSubUri(Company) + "getOrderNumber", "POST", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(para))));
                        if (!string.IsNullOrWhiteSpace(re))
                        {
                            JObject returnStr = JObject.Parse(re);
                            // A response without a data object or a trackNo field makes this
                            // indexing throw, and the catch below turns that into the thrown
                            // message.
                            string s = returnStr["data"]["trackNo"].ToString();
                            if (string.IsNullOrWhiteSpace(s))
                            {
                                MessageBoxHelper.ShowMessage("请等待几分钟后稍后重新获取");
                            }
                            else
                            {
                                MessageBoxHelper.ShowMessage("获取成功!");
                            }
                            // An empty trackNo still returns a result, carrying the empty number,
                            // after the user is asked to retry later.
                            return new LogisticsResult2(s ?? "请稍后重新获取", null, null, null, package.PostAccountId, null, null, null);
                        }
                        else
                        {
                            MessageBoxHelper.ShowMessage("请稍后重新获取");
                            return new LogisticsResult2("请稍后重新获取", null);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure (network, JSON parsing or a missing field) reaches the caller as
                    // a plain Exception carrying only this message.
                    message = e.Message;
                }
            }
            throw new Exception(message);
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            throw new Exception();
        }

        public void Dispose()
        {
        }

        private string CreateData(JOrder order, string[] strs)
        {
            return "1";

        }

    }
}
