namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 一个站点的 SKU 价格
    /// </summary>
    public class LazadaVenturesSkuPrice
    {
        public string CountryCode { get; set; }

        /// <summary>
        /// 站点中文名
        /// </summary>
        public string CountryCn { get; set; }

        public double? Price { get; set; }

        public double? SpecialPrice { get; set; }
    }
}
