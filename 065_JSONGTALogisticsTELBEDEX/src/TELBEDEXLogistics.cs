using System;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// The TELBEDEX plug-in: its order window places the orders and their waybills. No file holds a tracking or
    /// label request for it.
    /// </summary>
    public class TELBEDEXLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company
        {
            get { return LogisticsCompany.TELBEDEX; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return LogisticsOrders.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            throw new NotSupportedException("TELBEDEX 的物流轨迹查询接口不在任何文件中，无法查询");
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            throw new NotSupportedException("TELBEDEX 的面单打印接口不在任何文件中，无法打印");
        }

        public void Dispose()
        {
        }
    }
}
