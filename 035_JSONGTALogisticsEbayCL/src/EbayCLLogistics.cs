/*
 * Routes eBay shipments through the EbayCL service. CreateOrders opens one of two order dialogs
 * depending on the company. QueryLogisticsInfo fetches a package's creation status as JSON and
 * turns it into a tracking or package number. GetPrintLabels hands the packages' tracking numbers
 * to a label window. Login state and credentials are read from Helper on every call, and
 * SetAccouct opens LoginWindow to enter them.
 */
using System;
using System.Text;
using System.Windows;
using System.Net;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.BasicLibrary;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace JSON.GTA.Logistics.EbayCL
{
    public class EbayCLLogistics : ILogistics2, ILogistics4
    {
        public EbayCLLogistics(LogisticsCompany company)
        {
            this.Company = company;
        }


        public LogisticsCompany Company { get; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (type != ShopType.ebay)
            {
                MessageBoxHelper.ShowMessage("该物流仅支持Ebay平台");
                return false;
            }
            // Only LogisticsCompany.EbayCL uses the CreateOrder dialog; every other company value
            // served by this class goes to CreateDeliveries.
            if (this.Company == LogisticsCompany.EbayCL)
            {
                return CreateOrder.ShowDialog(datas, type);
            }
            return CreateDeliveries.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            if (type != ShopType.ebay)
            {
                MessageBoxHelper.ShowMessage("该物流仅支持Ebay平台");
                return null;
            }
            // This throws instead of returning null, so the caller gets the reason rather than a
            // silent empty result.
            if (Helper.ValidationLogin() == false)
            {
                throw new Exception("请先输入Token及UserKey后再试！");
            }
            // Element 2 of the credential array is sent as the bearer token, so GetCusPas must
            // return at least three entries.
            string[] ck = Helper.GetCusPas();
            using (WebClient web = new WebClient())
            {
                web.Headers.Add("Content-Type", "application/json; charset=utf-8");
                web.Headers.Add("Authorization", "Bearer " + ck[2]);
                // The request is a GET to base URL +
                // "v1/directExpressOrders/{PackageCode}/status". An HTTP error status raises
                // WebException from DownloadData, and this method does not catch it.
                var html = System.Text.Encoding.UTF8.GetString(web.DownloadData(Helper.GetURL + "v1/directExpressOrders/" + package.PackageCode + "/status"));
                var result = JObject.Parse(html);
                // Four outcomes: "Creating" throws so the user retries later, "Created" returns a
                // number, "CreateFailed" throws with ExtendMessage, and any other status returns
                // null.
                if (result["Status"].Value<string>() == "Creating")
                {
                    throw new Exception("订单创建中：请稍后获取单号");
                }
                else if (result["Status"].Value<string>() == "Created")
                {
                    var number = string.Empty;
                    // With PostAccountId "0", TrackingNumber is used when present and non-null,
                    // and Ck1PackageId is the fallback. Any other PostAccountId always uses
                    // Ck1PackageId.
                    if (package.PostAccountId == "0")
                    {
                        number = result["TrackingNumber"]?.Value<string>() ?? result["Ck1PackageId"].Value<string>();
                    }
                    else
                    {
                        number = result["Ck1PackageId"].Value<string>();
                    }
                    MessageBoxHelper.ShowMessage("获取成功");
                    return new LogisticsResult2(number, null, 0, null, package.PostAccountId);
                }
                else if (result["Status"].Value<string>() == "CreateFailed")
                {
                    throw new Exception("订单创建失败:" + result["CreateFailedReason"]["ExtendMessage"].Value<string>());
                }
                return null;
            }
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var package = new List<string>();
            // Null tracking numbers are kept as well, in the same order as packageList.
            foreach (var item in packageList)
            {
                package.Add(item.TrackingNumber);
            }
            var window = new PrintLabels(package.ToArray());
            // ShowDialog returns a nullable bool, so a closed or cancelled window counts as false.
            return window.ShowDialog() == true;
        }

        public void Dispose()
        {
        }

        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType)
        {
            // If validation fails, the reason goes into order.Message and the method returns null
            // instead of throwing.
            if (Helper.ValidationLogin())
            {

                return submit(new EbayCLOrder(order));
            }
            else
            {
                order.Message = $"{Company.GetDisplayName()}用户验证出错，请检查";
            }

            return null;
        }

        #region 订单创建
        private LogisticsResult2 submit(EbayCLOrder order)
        {
            try
            {
                if (Helper.ValidationLogin())
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                order.Source.Message = ex.Message;
            }
            return null;
        }
        #endregion

        public void SetAccouct(Window owner)
        {
            LoginWindow.ShowWindow();
        }

        public bool ValidationLogin()
        {
            return Helper.ValidationLogin();
        }

    }
}
