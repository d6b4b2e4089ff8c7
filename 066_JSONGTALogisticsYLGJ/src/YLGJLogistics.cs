using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// The YLGJ plug-in: its order window creates the waybills, its label window fetches the labels. The
    /// part holds no tracking request.
    /// </summary>
    public class YLGJLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company
        {
            get { return Helper.Company; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            throw new NotSupportedException("YLGJ插件中没有物流跟踪请求");
        }

        /// <summary>
        /// Opens the label window for the packages' tracking numbers.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var ids = packageList.Select(p => p.TrackingNumber).Where(t => !string.IsNullOrWhiteSpace(t)).ToArray();
            if (!Application.Current.IsUIThread())
                return (bool)Application.Current.Dispatcher.Invoke(new Func<LogisticsPackage[], ShopType, bool>(GetPrintLabels), packageList, type);
            return new PrintLabels(ids).ShowDialog() == true;
        }

        public void Dispose()
        {
        }
    }
}
