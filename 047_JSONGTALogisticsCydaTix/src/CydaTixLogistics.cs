using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// The carrier plug-in for the forwarders on this carrier system: their service hosts come from
    /// appSettings "CydaTix:&lt;company&gt;" (comma-separated), tried in turn.
    /// </summary>
    public class CydaTixLogistics : ILogistics2
    {
        public CydaTixLogistics(LogisticsCompany company)
        {
            Company = company;
            Helper.Company = company;
            Helper.LogisticsName = company.GetDisplayName();
            var domains = ConfigurationManager.AppSettings["CydaTix:" + company] ?? string.Empty;
            Helper.DomainNames = domains.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).ToList();
        }

        public LogisticsCompany Company { get; private set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// Asks each host in turn for the carrier number of the tracking number; an unreachable host
        /// passes to the next, the last one's failure is thrown.
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            var account = Helper.GetClientAccount();
            if (account == null)
                throw new Exception("需填写授权信息才能更新物流信息");
            var uris = Helper.GetDomainUrls("doApp");
            if (uris.Count == 0)
                throw new Exception(string.Format("未配置{0}的服务地址(CydaTix:{0})", Company));
            for (int i = 0; ; i++)
            {
                try
                {
                    return LogisticsBLL.CreateCurrent().QueryLogisticsInfo(package.TrackingNumber, uris[i], account);
                }
                catch (NotFoundServiceException)
                {
                    if (i == uris.Count - 1)
                        throw;
                }
            }
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            if (!Helper.ValidationLogin())
                return false;
            return new PrintLabels(packageList.Select(p => p.TrackingNumber).ToList()).ShowDialog() == true;
        }

        public void Dispose()
        {
        }
    }
}
