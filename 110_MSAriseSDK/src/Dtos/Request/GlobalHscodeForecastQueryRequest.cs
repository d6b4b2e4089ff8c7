namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// HS code forecast input; category_id is not nullable, so leaving it unset sends zero.
    /// </summary>
    public class GlobalHscodeForecastQueryRequest
    {
        /// <summary>
        /// 表示商品主图链接
        /// </summary>
        public string image_url
        {
            get;
            set;
        }
        /// <summary>
        /// 表示渠道编码，例如ARISE
        /// </summary>
        public string channel
        {
            get;
            set;
        }
        /// <summary>
        /// 表示商品英文标题
        /// </summary>
        public string title
        {
            get;
            set;
        }
        /// <summary>
        /// 表示商品的类目ID
        /// </summary>
        public long category_id
        {
            get;
            set;
        }
        /// <summary>
        /// 商品属性列表
        /// </summary>
        public ProductProperty[] product_property_list
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 商品属性
    /// </summary>
    public class ProductProperty
    {
        /// <summary>
        /// 属性值ID
        /// </summary>
        public long attr_value_id
        {
            get;
            set;
        }
        /// <summary>
        /// 属性值
        /// </summary>
        public string attr_value
        {
            get;
            set;
        }
        /// <summary>
        /// 属性ID
        /// </summary>
        public long attr_name_id
        {
            get;
            set;
        }
        /// <summary>
        /// 属性
        /// </summary>
        public string attr_name
        {
            get;
            set;
        }
    }
}
