using System;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order as it is kept in a yearly archive file (serialized whole).
    /// </summary>
    public class AliOrderTemp
    {
        public BuyerPersonInfo BuyerInfo { get; set; }

        public long[] ChildOrderIds { get; set; }

        public string CountryCode { get; set; }

        public string CurrencyCode { get; set; }

        public bool MergeFlag { get; set; }

        public DateTime OrderBeginDate { get; set; }

        public long OrderID { get; set; }

        public OrderPacketInfo[] OrderPackage { get; set; }

        public DateTime? OrderPayTime { get; set; }

        public double PayAmount { get; set; }

        public long ShopId { get; set; }
    }
}
