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
        /// <summary>
        /// 是否使用颜色缩略图
        /// </summary>
        public bool IsThumbnail { get; set; }
        /// <summary>
        /// 图片对应的规格属性（按规格编辑图片时）
        /// </summary>
        public LazadaAttribute Attribute { get; set; }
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

        /// <summary>
        /// 所属产品（促销选品列表用）
        /// </summary>
        public long ProductId { get; set; }
        public string CategoryName { get; set; }
        public string Image { get; set; }

        /// <summary>
        /// 发布前的检查：空字符串表示通过
        /// </summary>
        public string Error
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SellerSku))
                    return "SKU编码不能为空!";
                if (Price <= 0)
                    return "SKU " + SellerSku + " 价格必须大于0!";
                if (SpecialPrice != null && SpecialPrice >= Price)
                    return "SKU " + SellerSku + " 促销价必须小于价格!";
                return string.Empty;
            }
        }

        public bool IsMuiltSite
        {
            get { return VenturesSkuPrice != null; }
        }
    }
}
