using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// The values act as bits: the combined tag 5 equals picking list 1 plus shipping label 4, so a
    /// new single tag needs a value that does not overlap these.
    /// </summary>
    public enum PrintTagEnum
    {
        /// <summary>
        /// 未启用
        /// </summary>
        [Description("无")]
        None = 0,

        /// <summary>
        /// 仅拣货列表
        /// </summary>
        [Description("仅拣货列表")]
        Only_Picking_List = 1,

        /// <summary>
        /// 仅运输标签
        /// </summary>
        [Description("仅运输标签")]
        OnlyShippingLabel = 4,

        /// <summary>
        /// 运输标签+拣货列表
        /// </summary>
        [Description("运输标签和拣货列表")]
        ShippingLabel_PickaingList = 5
    }
}
