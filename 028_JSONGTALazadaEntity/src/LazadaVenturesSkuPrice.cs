namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 一个站点的 SKU 价格
    /// </summary>
    public class LazadaVenturesSkuPrice
    {
        public string CountryCode { get; set; }

        public double? Price { get; set; }

        public double? SpecialPrice { get; set; }
    }
}
