namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// AI 标题生成
    /// </summary>
    public class AiTitleGenerateRequest
    {
        public AiTitleGenerateRequest()
        {
            // -1 is the default category, sent when the caller sets none.
            category_id = -1;
        }

        /// <summary>
        /// 终端ID
        /// </summary>
        public long identifier { get; set; }

        /// <summary>
        /// 目标语言的类型
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// 产品原始属性，用 json 字符串传输。
        /// 格式：{"Brand Name":"No Brand","Item Type":"Screen Protector","Material":"Paper","Screen Size":"0.1m以下"}
        /// </summary>
        public string attributes { get; set; }

        /// <summary>
        /// 产品原始标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 产品所在平台
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 平台的品类 ID
        /// </summary>
        public long category_id { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        public Extra extra { get; set; }
    }
    /// <summary>
    /// Shared extension object, serialized to JSON by the calls that accept it.
    /// </summary>
    public class Extra
    {
        /// <summary>
        /// 子标识终端的 ID
        /// </summary>
        public string sub_identifier { get; set; }

        /// <summary>
        /// 子终端对应的类型
        /// </summary>
        public string sub_identify_type { get; set; }

        /// <summary>
        /// 调用接口的标识 shopee/aliexpress/ebay
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 产品 ID
        /// </summary>
        public string product_id { get; set; }
    }
}
