using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The search of archived orders: year, shops, order ids, buyer, country, tracking number and dates.
    /// </summary>
    public class AliOrderArchiveSeach
    {
        public string BeginDate { get; set; }

        public string BuyerName { get; set; }

        public string CountryCode { get; set; }

        public string EndDate { get; set; }

        public long[] OrderIds { get; set; }

        public int SelectedTypeTime { get; set; }

        public long[] ShopIds { get; set; }

        public string TrackingNumber { get; set; }

        public int Year { get; set; }
    }
}
