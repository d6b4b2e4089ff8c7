using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 全球店铺下可发布的站点店铺
    /// </summary>
    public class CnscShopInfo : NotifyPropertyBase
    {
        public long ShopId { get; set; }

        public string ShopRegion { get; set; }
    }
}
