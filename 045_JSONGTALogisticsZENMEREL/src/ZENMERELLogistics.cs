/*
 * Implements the ILogistics2 carrier adapter. The constructor records the company in
 * Helper.Company, which other classes read. Order creation and label printing are handed to the
 * CreateOrder and PrintLabels dialogs. QueryLogisticsInfo reloads the stored accounts on each call
 * and signs a form-encoded request with the chosen account and a millisecond timestamp. It then
 * posts the request and turns the JSON reply into a LogisticsResult2 or an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShopType = JSON.GTA.API.Contract.ShopType;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// Carrier adapter for LogisticsCompany.ZENMEREL. Each query reloads accounts and uses the default
    /// one, or the first when none is marked default.
    /// </summary>
    public class ZENMERELLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company { get; set; }

        ObservableCollection<LogisticsAccount> Accounts;
        private LogisticsAccount Account;

        /// <summary>
        /// 当前毫秒
        /// </summary>
        String currenttimemillis = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + "";

        public ZENMERELLogistics(LogisticsCompany company)
        {
            Company = company;
            Helper.Company = company;
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas,JSON.GTA.API.Contract.ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// Prefers the account marked default, otherwise the first one. When the service returns no
        /// accounts, the previously chosen Account is left as it was.
        /// </summary>
        public void GetAccount()
        {
            var AccountClient = LogisticsClientHelper.GetAccountsClient(LogisticsCompany.ZENMEREL);
            var accounts = AccountClient.ToList();
            Accounts = new ObservableCollection<LogisticsAccount>(accounts);
            if (Accounts != null && Accounts.Count > 0)
            {
                Account = Accounts.FirstOrDefault(t => t.IsDefault);
                if (Account == null)
                {
                    Account = Accounts[0];
                }
            }
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                GetAccount();
                if (Account != null)
                {
                    string accessToken = string.Empty;
                    // The signature comes from Helper.UserMd5 over the account id, its password
                    // and the timestamp, and the same timestamp goes into the request.
                    string sign = Helper.UserMd5(Account.AccountId, Account.AccountPassword, currenttimemillis);
                    String param = string.Format("appId={0}&appToken={1}&timestamp={2}&reference_no={3}", Account.AccountId, sign, currenttimemillis, package.PackageCode);
                    using (WebClient wc = new WebClient())
                    {
                        wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                        accessToken = Encoding.UTF8.GetString(wc.UploadData(Helper.GetUri("ZenmerelErpInterface/erp/getTrackNumber.do"), Encoding.UTF8.GetBytes(param)));
                    }

                    JObject token = JObject.Parse(accessToken);
                    JArray data = token["data"].Value<JArray>();

                    // success is compared as text. Only the first data entry is used: its waybill
                    // and tracking numbers are returned after a success message. Any other reply
                    // throws with the service's errorMsg.
                    if (token["success"].Value<string>().Equals("true") && data.Any())
                    {
                        foreach (JToken item in data)
                        {
                            var wayBillNumber = item["wayBillNumber"].Value<string>();
                            item["orderNumber"].Value<string>();
                            var TrackingNumber = item["trackingNumber"].Value<string>();
                            MessageBoxHelper.ShowMessage("获取成功");
                            return new LogisticsResult2(wayBillNumber, null, null, null, TrackingNumber, null, null, null);
                        }
                    }
                    throw new Exception(token["errorMsg"].Value<string>());
                }
                else
                {
                    throw new Exception("授权信息为空,请去提交界面填写授权信息.");
                }

            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so the original exception type and stack trace
                // are not kept.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Maps known status codes to display labels; any other code, null included, is returned
        /// unchanged.
        /// </summary>
        public string orderStatus(string status)
        {
            switch (status)
            {
                case "01":
                    status = "制单";
                    break;
                case "91":
                    status = "已分仓";
                    break;
                case "03":
                    status = "审核";
                    break;
                case "94":
                    status = "发货中";
                    break;
                case "95":
                    status = "已发货";
                    break;
                case "98":
                    status = "关闭";
                    break;
                case "07":
                    status = "作废";
                    break;
            }
            return status;
        }

        /// <summary>
        /// 获取Track请求JSON
        /// </summary>
        /// <param name="postAccountId">订单发货单号，即TrackingNumber</param>
        /// <returns></returns>
        private String GetTrackJsonStr(string postAccountId)
        {
            // Example: "ABC" gives {"transportation_channel":["ABC"]}.
            var objStr = new ArrayList {postAccountId};
            return JsonConvert.SerializeObject(new { transportation_channel = objStr });
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {            
            var trackingNumberList = new List<string>();
            // Tracking numbers keep the package order; the result is true only when the dialog
            // returns true.
            foreach (LogisticsPackage package in packageList)
            {
                trackingNumberList.Add(package.TrackingNumber);
            }
            return new PrintLabels(trackingNumberList.ToArray()).ShowDialog() == true;
        }

        public void Dispose()
        {
        }


    }
}
