using System;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// The SF international (IBS) plug-in: its order window creates the waybills through the order service.
    /// The part holds no tracking or label request.
    /// </summary>
    public class SFHLExpressIBSLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company
        {
            get { return LogisticsCompany.顺丰国际ibs; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            throw new NotSupportedException("顺丰国际ibs插件没有物流查询接口");
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            throw new NotSupportedException("顺丰国际ibs插件没有打印标签接口");
        }

        public void Dispose()
        {
        }
    }
}
