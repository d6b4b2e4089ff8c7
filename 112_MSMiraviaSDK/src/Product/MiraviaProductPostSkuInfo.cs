namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// SKU fields sent on create; the queried SKU adds sku_id and status.
    /// </summary>
    public class MiraviaProductPostSkuInfo
    {
        /// <summary>
        /// 商品自定义SKU编码，max:100
        /// </summary>
        public string sku_code { get; set; }
        /// <summary>
        /// 商品价格，最大为10位数，小数位后两位，max_val:99999999.99
        /// </summary>
        public double sku_price { get; set; }
        /// <summary>
        /// 商品折扣价，最大为10位数，小数位后两位，max_val:99999999.99
        /// </summary>
        public double? sku_discount_price { get; set; }
        /// <summary>
        /// Whole units available for sale.
        /// </summary>
        public int sku_stock { get; set; }
        /// <summary>
        /// 商品包裹的宽度（cm）
        /// </summary>
        public double package_width { get; set; }
        /// <summary>
        /// 商品包裹的重量（kg）
        /// </summary>
        public double package_weight { get; set; }
        /// <summary>
        /// 商品包裹的高度（cm）
        /// </summary>
        public double package_height { get; set; }
        /// <summary>
        /// 商品包裹的长度（cm）
        /// </summary>
        public double package_length { get; set; }
        /// <summary>
        /// 商品ean码，max:50
        /// </summary>
        public string ean_code { get; set; }
        /// <summary>
        /// SKU图片列表
        /// </summary>
        public string[] sku_image_list { get; set; }
        /// <summary>
        /// Sale properties that tell this SKU apart from its siblings, e.g. colour and size.
        /// </summary>
        public MiraviaSkuPropertyInfo[] sku_property_list { get; set; }
    }
}
