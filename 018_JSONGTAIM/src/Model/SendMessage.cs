/*
 * One outgoing message: the target session, a TemplateId, and optional text, image with nullable
 * size, item id and order id. The page's send box fills only TemplateId and Txt.
 */
namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 要发送的消息
    /// </summary>
    public class SendMessage
    {
        public string SessionId { get; set; }
        public MessageTemplate TemplateId { get; set; }
        public string Txt { get; set; }
        public string ImgUrl { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public string ItemId { get; set; }
        public string OrderId { get; set; }
    }
}
