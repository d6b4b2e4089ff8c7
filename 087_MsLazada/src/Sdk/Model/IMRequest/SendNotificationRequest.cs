/*
 * All fields are strings, so DictionaryParams includes only those that are set. content, title,
 * the three url fields, mini_program_id and seller_id pass through unencoded.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    /// <summary>
    /// 发送附言请求
    /// </summary>
    public class SendNotificationRequest
    {
        public string content { get; set; }
        /// <summary>
        /// 图片的url
        /// </summary>
        public string icon_url { get; set; }

        public string action_url { get; set; }
        public string type_icon_url { get; set; }
        public string mini_program_id { get; set; }

        /// <summary>
        /// 附件接收人的sellerId，present发出支持发送给卖家和买家；voucher只支持发送给卖家。
        /// </summary>
        public string seller_id { get; set; }
        public string title { get; set; }
    }
}
