namespace MS.Miravia.SDK.Product
{
    public class MiraviaProductPropertyInfo
    {
        /// <summary>
        /// 属性值ID，自定义属性ID为0
        /// </summary>
        public long attr_value_id { get; set; }
        /// <summary>
        /// Free text for custom attributes, whose attr_value_id is 0.
        /// </summary>
        public string attr_value { get; set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string attr_name { get; set; }
        /// <summary>
        /// 属性ID
        /// </summary>
        public long attr_name_id { get; set; }
    }
}
