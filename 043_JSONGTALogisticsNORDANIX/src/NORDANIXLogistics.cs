using System;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// The NORDANIX plug-in: its order window creates the waybills, the label call gives the labels' address.
    /// The part holds no tracking request.
    /// </summary>
    public class NORDANIXLogistics : ILogistics2, IDisposable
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
            throw new NotSupportedException("NORDANIX插件中没有物流跟踪请求");
        }

        /// <summary>
        /// Opens the labels of the packages' carrier orders (the order ids the waybills gave back).
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            if (!Helper.ValidationLogin())
                return false;
            LogisticsClientHelper.OpenUri(Helper.GetLabelUrl(packageList.Select(p => p.PostAccountId).Where(id => !string.IsNullOrWhiteSpace(id))));
            return true;
        }

        public void Dispose()
        {
        }
    }
}
