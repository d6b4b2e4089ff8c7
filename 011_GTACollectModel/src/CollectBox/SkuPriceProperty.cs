namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// A single SKU row with its price, stock and package dimensions.
    /// </summary>
    public class SkuPriceProperty
    {
        /// <summary>
        /// SKU属性。组合SKU必填，SKU中的属性值必须在组合SKU中已经存在；
        /// 单属性SKU与组合SKU只能使用该字段其中之一。
        /// </summary>
        public ProductProperty[] SkuPropertyList { get; set; }
        /// <summary>
        /// SKU货号。若要编辑组合SKU及相应属性，该值必填。
        /// </summary>
        public string StoreCode { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 库存
        /// </summary>
        public int Stock { get; set; }
        /// <summary>
        /// 活动价
        /// </summary>
        public double ActivityPrice { get; set; }
        /// <summary>
        /// 商品长度
        /// </summary>
        public double PackageLength { get; set; }
        /// <summary>
        /// 商品宽度
        /// </summary>
        public double PackageWidth { get; set; }  
        /// <summary>
        /// 商品高度
        /// </summary>
        public double PackageHeigth { get; set; }  
        /// <summary>
        /// 商品重量
        /// </summary>
        public double ProductWeight { get; set; }
    }
}
