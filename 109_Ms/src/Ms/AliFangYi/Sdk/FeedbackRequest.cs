namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 翻译接口反馈
    /// </summary>
    public class FeedbackRequest
    {
        /// <summary>
        /// 调用反馈的接口名称
        /// </summary>
        public string invoke_api_name { get; set; }

        /// <summary>
        /// 调用翻译接口的标识 shopee/aliexpress/ebay
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string product_id { get; set; }

        /// <summary>
        /// 子标识终端 ID
        /// </summary>
        public string sub_identifier { get; set; }

        /// <summary>
        /// 子终端类型
        /// </summary>
        public string sub_identifier_type { get; set; }

        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }
    }

}
