namespace CollectSdk.Model
{
    /// <summary>
    /// 商品规格属性
    /// </summary>
    public class ProductPricePropertyInfo
    {
        /// <summary>
        /// 自定义编码
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 成本价
        /// </summary>
        public double ActivityPrice { get; set; }
        /// <summary>
        /// 库存
        /// </summary>
        public int? Stock { get; set; }
        /// <summary>
        /// 规格信息（颜色/材质/尺寸等等）
        /// </summary>
        public ProductPropertyInfo[] PropertyInfos { get; set; }
        /// <summary>
        /// 图片链接
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Starts as an empty PackageInfo, so reading sizes on a new variant gives zeros instead of
        /// a null.
        /// </summary>
        public PackageInfo PackageInfo { get; set; } = new PackageInfo();
    }

}
