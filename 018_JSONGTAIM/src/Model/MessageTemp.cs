/*
 * Quick reply record: its text, plus the shop type and site it belongs to; MessageId identifies it
 * for updates.
 */
using JSON.GTA.API.Contract;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 常用语模板
    /// </summary>
    public class MessageTemp
    {
        public int MessageId { get; set; }
        public string MessageContext { get; set; }
        public ShopType ShopType { get; set; }
        public string Site { get; set; }
    }
}
