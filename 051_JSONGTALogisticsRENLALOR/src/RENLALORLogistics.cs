/*
 * Implements ILogistics2 for one logistics company. The constructor also stores the company in the
 * static Helper.Company, which the account helpers use. CreateOrders hands the orders to the
 * CreateOrder dialog. QueryLogisticsInfo posts a package code to searchTransportNo.do with the
 * open account's credentials in the query string, and returns the tracking number only for
 * statuses 94 and 95. GetPrintLabels does nothing and returns false, and Dispose holds no
 * resources.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace JSON.GTA.Logistics.RENLALOR
{
    public class RENLALORLogistics : ILogistics2
    {
        public LogisticsCompany Company { get; set; }
        public RENLALORLogistics(LogisticsCompany company)
        {
            Company = company;
            // Helper.Company is static and shared, so constructing another instance replaces the
            // company used by every Helper account call.
            Helper.Company = company;
        }
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, API.Contract.ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, JSON.GTA.API.Contract.ShopType type)
        {
            try
            {
                // Takes the first account with IsOpen set. If none exists, account is null and
                // building the URL throws, which the catch below rethrows.
                var account = Helper.GetAccounts().FirstOrDefault(o => o.IsOpen);

                // The request body is built by concatenation and carries the package code as the
                // single custVoucherId.
                var orderNos = "{\"orderList\":[{ \"custVoucherId\":\"" + package.PackageCode + "\"}]}";
                using (NewWebClient wc = new NewWebClient(6000))
                {
                    JObject jo = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(string.Format("{0}/searchTransportNo.do?customerId={1}&token={2}", Helper.GetSubUri(), account.AccountName, account.AccountPwd), Encoding.UTF8.GetBytes(orderNos))));
                    // The response counts as successful only when errorCode reads as true;
                    // otherwise errorMsg becomes the exception text.
                    if (jo["errorCode"].Value<bool>() == true)
                    {
                        JArray ja = jo["data"].Value<JArray>();
                        // Only the first entry of data is read.
                        string status = ja[0].Value<string>("orderStatus");
                        // Only codes 94 and 95, which orderStatus labels 发货中 and 已发货, can return a
                        // tracking number; any other status throws with its label.
                        if (status == "94" || status == "95")
                        {
                            string trackingNumber = ja[0].Value<string>("transportNo");
                            if (string.IsNullOrWhiteSpace(trackingNumber))
                                throw new Exception("获取失败请稍后获取,该订单的状态为" + orderStatus(status.ToString()));
                            MessageBoxHelper.ShowMessage("获取成功");
                            return new LogisticsResult2(trackingNumber, null, null, null, package.PostAccountId, null, null, null);
                        }
                        else
                            throw new Exception("获取失败,仅发货中和已发货状态可以获取。该订单的状态为" + orderStatus(status.ToString()));
                    }
                    else
                        throw new Exception(jo["errorMsg"].Value<string>());
                }
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message, so callers see neither
                // the original type nor its inner details.
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Maps a status code to its Chinese label; an unknown code such as "02" comes back
        /// unchanged.
        /// </summary>
        public string orderStatus(string str)
        {
            switch (str)
            {
                case "01":
                    str = "制单";
                    break;
                case "91":
                    str = "已分仓";
                    break;
                case "03":
                    str = "审核";
                    break;
                case "94":
                    str = "发货中";
                    break;
                case "95":
                    str = "已发货";
                    break;
                case "98":
                    str = "关闭";
                    break;
                case "07":
                    str = "作废";
                    break;
                case "101":
                    str = "未产生销售单";
                    break;
            }
            return str;
        }
        public bool GetPrintLabels(LogisticsPackage[] packageList, API.Contract.ShopType type)
        {
            return false;
        }
        public void Dispose()
        {

        }
    }

}
