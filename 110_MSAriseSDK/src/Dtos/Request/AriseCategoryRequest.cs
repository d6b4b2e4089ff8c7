namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 类目请求参数
    /// </summary>
    public class AriseCategoryRequest
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long channel_seller_id
        {
            get;
            set;
        }
        /// <summary>
        /// 渠道
        /// </summary>
        public string channel
        {
            get;
            set;
        }
        /// <summary>
        /// 语言
        /// </summary>
        public string locale
        {
            get;
            set;
        }
        /// <summary>
        /// 品类ID
        /// </summary>
        public long? category_id
        {
            get;
            set;
        }
    }
}
