namespace MS.Miravia.SDK.Model.Category
{
    /// <summary>
    /// Category attribute definition, used to check product properties before posting.
    /// </summary>
    public class MiraviaAttribute
    {
        /// <summary>
        /// 属性值数组
        /// </summary>
        public MiraviaAttributeValue[] values { get; set; }
        /// <summary>
        /// 用于标识该属性是否为多sku属性，如果是多sku属性，可以在创建商品sku的时候使用该属性
        /// </summary>
        public bool is_sale_prop { get; set; }
        /// <summary>
        /// 该类目属性的表达方式:
        /// 
        /// text:文本
        /// 
        /// text_s:下拉列表+mini输入框
        /// 
        /// text_m:下拉列表+maxi输入框
        /// 
        /// text_sm:mini输入框+下拉列表+maxi输入框
        /// 
        /// keyword_text:关键字+下拉列表
        /// 
        /// keyword:关键字+多选
        /// 
        /// date:日期，格式yyyy-MM-dd
        /// 
        /// time:时间, 格式HH:mm:ss
        /// 
        /// date_time:日期+时间，格式yyyy-MM-dd HH:mm:ss
        /// 
        /// number:只能输入数字
        /// 
        /// text_area:文本域
        /// </summary>
        public string attribute_show_type_value { get; set; }
        /// <summary>
        ///  类目属性是否允许自定义图片
        /// </summary>
        public bool customized_pic { get; set; }
        /// <summary>
        /// 标识该属性是否为关键属性
        /// </summary>
        public bool is_key_attribute { get; set; }
        /// <summary>
        /// 标识该属性是否为必填属性
        /// </summary>
        public bool required { get; set; }
        /// <summary>
        /// 是否为品牌属性
        /// </summary>
        public bool is_brand_property { get; set; }
        /// <summary>
        /// 属性名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 属性ID
        /// </summary>
        public long id { get; set; }
    }
}
