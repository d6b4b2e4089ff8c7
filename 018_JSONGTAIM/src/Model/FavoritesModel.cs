/*
 * Holds one favourite message: its template, send time, session name and shop, plus the text or
 * image fields.
 */
using System;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 收藏的消息(以 JSON 存为模板)
    /// </summary>
    public class FavoritesModel
    {
        public MessageTemplate MessageType { get; set; }
        public DateTime SendTime { get; set; }
        public string SessionName { get; set; }
        public int ShopId { get; set; }
        public string Txt { get; set; }
        public string ImgUrl { get; set; }
        /// <summary>
        /// Width and Height are nullable and may be left empty.
        /// </summary>
        public int? Width { get; set; }
        public int? Height { get; set; }
    }
}
