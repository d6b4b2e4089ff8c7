using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// Has no converter, so Json.NET reads and writes these as numbers 1 to 4 by default; changing
    /// a number changes how values map.
    /// </summary>
    public enum DeliveryOptionEnum
    {
        /// <summary>
        /// 标准
        /// </summary>
        [Description("标准")]
        STANDARD = 1,

        /// <summary>
        /// 快速
        /// </summary>
        [Description("快速")]
        EXPRESS = 2,

        /// <summary>
        /// 经济
        /// </summary>
        [Description("经济")]
        ECONOMY = 3,

        /// <summary>
        /// 卖家发送
        /// </summary>
        [Description("卖方发送")]
        SEND_BY_SELLER = 4
    }
}
