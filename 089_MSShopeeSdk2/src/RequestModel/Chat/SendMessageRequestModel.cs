namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    /// <summary>
    /// 通过使用private message api，您可以发送文本、图片或图标(商店聊天界面目前支持文本和图片)。
    /// </summary>
    public class SendMessageRequestModel
    {
        /// <summary>
        /// The body actually sent; the outer class only holds the nested types.
        /// </summary>
        public class Rootobject
        {

            public long to_id { get; set; }
            public string message_type { get; set; }
            public Content content { get; set; }
        }

        /// <summary>
        /// Which fields are read depends on message_type; the others stay empty.
        /// </summary>
        public class Content
        {
            public string text { get; set; }
            public string sticker_id { get; set; }
            public string sticker_package_id { get; set; }
            public string image_url { get; set; }

            /// <summary>
            /// item_id is only for product_info.
            /// </summary>
            public long item_id { get; set; }
            /// <summary>
            /// order_sn is only for order_info
            /// </summary>
            public string order_sn { get; set; }
        }
    }
}
