using Newtonsoft.Json;
using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Request
{
    /// <summary>
    /// 揽件类型
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum PickUpTypeEnum
    {
        /// <summary>
        /// 菜鸟揽收
        /// </summary>
        [Description("菜鸟揽收")]
        cainiao_pickup = 0,

        /// <summary>
        /// 集货
        /// </summary>
        [Description("集货")]
        pickup_collection = 1,

        /// <summary>
        /// 自送
        /// </summary>
        [Description("自送")]
        self_send = 2,

        /// <summary>
        /// 自寄
        /// </summary>
        [Description("自寄")]
        self_post = 3
    }
}
