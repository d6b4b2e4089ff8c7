namespace MS.Miravia.SDK.Product
{
    /// <summary>
    /// One sale property value on a SKU. The ids point into the category's sale attributes
    /// (is_sale_prop).
    /// </summary>
    public class MiraviaSkuPropertyInfo
    {
        /// <summary>
        /// 销售属性ID
        /// </summary>
        public long sku_property_id { get; set; }
        /// <summary>
        /// 销售属性名称
        /// </summary>
        public string sku_property_name { get; set; }
        /// <summary>
        /// 属性值定义
        /// </summary>
        public string property_value_definition_name { get; set; }
        /// <summary>
        /// 销售属性值ID
        /// </summary>
        public long property_value_id { get; set; }
        /// <summary>
        /// 销售属性值
        /// </summary>
        public string sku_property_value { get; set; }
    }
}
