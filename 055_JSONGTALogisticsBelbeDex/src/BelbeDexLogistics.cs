using System;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.BelbeDex
{
    /// <summary>
    /// The plug-in's entry for the host: the order window, the tracking query and the label window.
    /// </summary>
    public class BelbeDexLogistics : ILogistics2, IDisposable
    {
        public BelbeDexLogistics(LogisticsCompany company)
        {
            Company = company;
        }

        public LogisticsCompany Company { get; private set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return MainWindow.ShowDialog(datas, type, Company);
        }

        /// <summary>
        /// Asks the carrier for the tracking number of the order submitted under the package's account id.
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            if (!Common.CheckAccount(Company))
            {
                throw new Exception("请先输入客户验证码及验证码后再试！");
            }
            string value;
            if (!QueryTrackNumber.GetTrackNumber(package.PostAccountId, out value, Company, Common.GetAccount(Company)))
            {
                throw new Exception(value);
            }
            MessageBoxHelper.ShowMessage("获取成功");
            // The reply is "trackNumber,corpBillid".
            var numbers = value.Split(',');
            return new LogisticsResult2(numbers[0], null, null, null, numbers.Length > 1 ? numbers[1] : package.PostAccountId, null, null, null, package.ActualCarrier);
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            return new PrintLabels(packageList.Select(p => p.PostAccountId).ToArray(), Company).ShowDialog() == true;
        }

        public void Dispose()
        {
        }
    }
}
