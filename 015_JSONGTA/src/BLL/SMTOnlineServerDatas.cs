using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The AliExpress domestic couriers an order is handed to before the warehouse (the list of
    /// <see cref="WlbDomesticLogistics"/>), one instance for the program.
    /// </summary>
    public class SMTOnlineServerDatas
    {
        private static readonly Lazy<SMTOnlineServerDatas> Instance = new Lazy<SMTOnlineServerDatas>(() => new SMTOnlineServerDatas());

        public static SMTOnlineServerDatas EnsureInstance()
        {
            return Instance.Value;
        }

        public IList<WlbDomesticLogistics> WlbDomesticLogisticsDatas { get; } = WlbDomesticLogistics.CreateDomesticLogistics();

        /// <summary>
        /// The couriers offered to pick (with self-delivery when isOther), less those hidden in the
        /// logistics detail's show/hide dialog, whose shown names it keeps in Setting\OnlineDomesticLogistics.txt.
        /// </summary>
        public List<WlbDomesticLogistics> GetLogisticsDatas(bool isOther)
        {
            var shown = AppUtility.ReadFileForTxt(Path.Combine(OnlineShop.GetPlatformPath(ShopType.AliExpress), "Setting", "OnlineDomesticLogistics.txt"));
            return WlbDomesticLogistics.CreateDomesticLogistics(isOther)
                .Where(l => shown == null || shown.Length == 0 || l.Id == -10000 || shown.Contains(l.Name)).ToList();
        }
    }
}
