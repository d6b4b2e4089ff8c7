/*
 * Adapts one logistics company account to ILogistics2. Each public entry point first writes its
 * company into the static Helper and then either opens a dialog (order creation, label printing)
 * or posts a request itself. QueryLogisticsInfo puts the package code into a JSON body and posts
 * it as "fu.wms.outbound.getlist". It returns the first matching shipping number, or raises
 * UnlicensedException carrying the service's messages.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    public class Logistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company { get; set; }

        public Logistics(LogisticsCompany company)
        {
            this.Company = company;
            // Helper holds the company in a static field. Every Helper request uses this account,
            // and each call below assigns its own company before using Helper.
            Helper.Company = company;
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Helper.Company = this.Company;
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// Builds a body such as {"shipping_no":"P123"} from the package code; the same code is
        /// what QueryLogisticsInfo searches by.
        /// </summary>
        private string GetTrackJsonStr(string packageCode)
        {
            var data = new
            {
                shipping_no = packageCode
            };
            return JsonConvert.SerializeObject(data);
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            Helper.Company = this.Company;
            // When login validation fails, no dialog opens and the method returns false.
            if (Helper.ValidationLogin())
            {
                var packageCodeList = new List<string>();
                foreach (var package in packageList)
                {
                    packageCodeList.Add(package.PackageCode);
                }
                // ShowDialog returns a nullable bool, so closing the window any way other than a
                // successful build (false or null) reports false.
                var dialog = new PrintLabels(packageCodeList.ToArray()).ShowDialog();
                return dialog == true;
            }
            return false;
        }

        public void Dispose()
        {
        }

        #region ILogistics 成员

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            Helper.Company = this.Company;
            string postData = GetTrackJsonStr(package.PackageCode);
            JObject inputObj = JObject.Parse(Helper.GetPostData("fu.wms.outbound.getlist", postData));
            if (inputObj["result"].Value<string>().Equals("1"))
            {
                // Matching rows are nested under data.data. Only the first row's shipping_no is
                // returned, even if the service lists several.
                var list = inputObj["data"]["data"].Value<JArray>();
                if (list.Count() > 0)
                {
                    return new LogisticsResult2(list[0]["shipping_no"].Value<string>(), null);
                }
                else
                {
                    // A successful reply with no rows is still an error; the service's top-level
                    // "msg" becomes the exception text.
                    List<string> errorMsg = new List<string>();
                    errorMsg.Add(inputObj["msg"].Value<string>());
                    throw new UnlicensedException(string.Join("\r\n", errorMsg));
                }
            }
            else
            {
                List<string> errorMsg = new List<string>();
                // Each entry of "errors" becomes "code：message", joined with a full-width colon,
                // and the entries are joined with CRLF into one exception message.
                foreach (var error in inputObj["errors"].Value<JArray>())
                {
                    errorMsg.Add(string.Join("：", error["error_code"].Value<string>(), error["error_msg"].Value<string>()));
                }
                throw new UnlicensedException(string.Join("\r\n", errorMsg));
            }
        }

        #endregion
    }
}
