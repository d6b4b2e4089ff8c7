using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.DAL.Entity
{
    /// <summary>
    /// 速卖通物品SKU
    /// </summary>
    public class AriseProductSkuEntity
    {
        /// <summary>
        /// 本地ID
        /// </summary>
        public int SkuLocalId { get; set; }
        /// <summary>
        /// 产品本地ID（产品只匹配规格的ID）
        /// </summary>
        public int ProLocalId { get; set; }

        /// <summary>
        /// SkuId
        /// </summary>
        public long SkuId { get; set; }
        /// <summary>
        /// 商品SKU价格。
        /// </summary>
        public double SkuPrice { get; set; }
        /// <summary>
        /// 商品SKU代码。
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// 商品SKU属性。
        /// </summary>
        public string ProductPropertys { get; set; }
        /// <summary>
        /// 商品SKU库存。
        /// </summary>
        public int SkuStock { get; set; }
        /// <summary>
        /// 商品SKU折扣价格。
        /// </summary>
        public double? SkuDiscountPrice { get; set; }
        /// <summary>
        /// 商品sku状态。
        /// </summary>
        public ProductSkuStatus Status { get; set; }
        /// <summary>
        /// SKU级EAN码
        /// </summary>
        public string EanCode { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string SkuImagesUrls { get; set; }
        /// <summary>
        /// 商品SKU长（以英寸为单位）。
        /// </summary>
        public double PackageLength { get; set; }
        /// <summary>
        /// 商品SKU宽（以英寸为单位）。
        /// </summary>
        public double PackageWidth { get; set; }
        /// <summary>
        /// 商品SKU高（以英寸为单位）。
        /// </summary>
        public double PackageHeight { get; set; }
        /// <summary>
        /// 商品SKU重量（以磅为单位）。
        /// </summary>
        public double PackagWeight { get; set; }
    }
}
