using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A carrier plug-in as the host loads it: submits orders, tracks a package and prints labels.
    /// </summary>
    public interface ILogistics2
    {
        LogisticsCompany Company { get; }

        bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type);

        LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type);

        bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type);
    }
}
