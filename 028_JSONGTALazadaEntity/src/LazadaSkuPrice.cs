using System;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 商品 SKU：价格、库存、包装和销售属性
    /// </summary>
    public class LazadaSkuPrice : NotifyPropertyBase
    {
        public long OnlineSkuId { get; set; }
        public string SellerSku { get; set; }
        public string ShopSku { get; set; }
        public string ProductName { get; set; }
        public string ProductUrl { get; set; }
        public int Available { get; set; }
        public long Quantity { get; set; }
        public double Price { get; set; }
        public double? SpecialPrice { get; set; }
        public DateTime? SpecialFromTime { get; set; }
        public DateTime? SpecialToTime { get; set; }
        public DateTime? SpecialToDate { get; set; }
        public bool Status { get; set; }
        public string Taxes { get; set; }
        public LazadaProImage[] ImageUrls { get; set; }
        public LazadaProImage ColorThumbnail { get; set; }
        public string ProductContent { get; set; }
        public double ProductHeight { get; set; }
        public double ProductLength { get; set; }
        public double ProductWeight { get; set; }
        public double ProductWidth { get; set; }
        public ReadOnlyCollection<LazadaAttribute> SkuAttributes { get; set; }
        public string SkuAttr { get; set; }
        public bool IsOnlinePro { get; set; }

        /// <summary>
        /// 各站点价格；非空即为多站点发布
        /// </summary>
        public LazadaVenturesSkuPrice[] VenturesSkuPrice { get; set; }

        public bool IsMuiltSite
        {
            get { return VenturesSkuPrice != null; }
        }
    }
}
