using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The freight of a shop's automatic shipping, by logistics type.
    /// </summary>
    public class AliAutoLogisticsInfo
    {
        public string ShopIdentity { get; set; }

        public DateTime CreateTime { get; set; }

        public string LogisticsType { get; set; }

        public double TotalFreight { get; set; }

        public int TotalQty { get; set; }
    }
}
