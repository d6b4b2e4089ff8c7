/*
 * Adapts the ILogistics2 contract to one company's service. Order creation and label printing open
 * dialogs, while tracking lookup calls the getOrderByRefCode service through Helper and maps the
 * reply into a LogisticsResult2. Each entry point first copies this instance's Company into the
 * shared static Helper.Company, because instances for other companies write to the same static
 * field. Dispose releases nothing.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace JSON.GTA.Logistics.Imlb2c
{
    /// <summary>
    /// iMLB2C物流数据接口
    /// </summary>
    public class Imlb2cLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company { get; set; }

        public Imlb2cLogistics(LogisticsCompany company)
        {
            Company = company;
            // Also set here, so any Helper call made before the first entry point already targets
            // this company.
            Helper.Company = company;
        }

        /// <summary>
        /// 创建物流订单
        /// </summary>
        /// <param name="datas">订单</param>
        /// <returns></returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Re-synced before the dialog runs, since by now the static field may hold another
            // instance's company.
            Helper.Company = Company;
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// 根据包裹获取物流信息
        /// </summary>
        /// <param name="package">包裹</param>
        /// <returns></returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                Helper.Company = Company;
                // The package code is sent as the reference code; for example, package code "P123"
                // gives paramsJson {"Ref_code":"P123"}.
                string backStr = Helper.GetPostData("getOrderByRefCode", GetTrackJsonStr(package.PackageCode));
                JObject jsonObj = JObject.Parse(backStr);
                if (Helper.IsAskSuccess(jsonObj))
                {
                    JObject backData = jsonObj.Value<JObject>("data");
                    string orderNo = backData.Value<string>("order_code");//订单编码
                    // Only the tracking number, the order code and the package's actual carrier
                    // are filled in; the other result fields stay null.
                    return new LogisticsResult2(backData.Value<string>("tracking_no"), null, null, null, orderNo, null, null, null, package.ActualCarrier);
                }
                // A reply that is not a success becomes an exception whose message is the
                // code/message text from GetErrorMessage.
                throw new Exception(Helper.GetErrorMessage(jsonObj));
            }
            catch (Exception ex)
            {
                // Every failure, including parse and network errors, is rethrown as a plain
                // Exception that keeps only the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取物流跟踪JSON
        /// </summary>
        /// <param name="packageCode"></param>
        /// <returns></returns>
        private string GetTrackJsonStr(string packageCode)
        {
            var request = new { Ref_code = packageCode };
            return JsonConvert.SerializeObject(request);
        }

        /// <summary>
        /// 批量打印物流标签
        /// </summary>
        /// <param name="packageList">包裹</param>
        /// <returns></returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            Helper.Company = Company;
            // Printing starts only when credentials are stored or the user supplies them in the
            // login dialog; otherwise the method returns false without opening the print dialog.
            if (Helper.ValidationLogin())
            {
                List<string> cusIds = new List<string>();
                foreach (var package in packageList)
                {
                    cusIds.Add(package.PackageCode);
                }
                // The result is true only when the print dialog closes with a true DialogResult.
                return new PrintLabels(cusIds.ToArray()).ShowDialog() == true;
            }
            return false;
        }

        public void Dispose()
        {
        }
    }
}
