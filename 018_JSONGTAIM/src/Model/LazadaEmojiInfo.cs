using System.Collections.Generic;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// Lazada 表情
    /// </summary>
    public class LazadaEmojiInfo
    {
        public string txt { get; set; }
        public string smallImgUrl { get; set; }

        /// <summary>
        /// The emoji set (none ships with the code).
        /// </summary>
        public static List<LazadaEmojiInfo> EmojiInfos { get; } = new List<LazadaEmojiInfo>();
    }
}
