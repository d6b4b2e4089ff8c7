using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// 冻结状态
    /// </summary>
    public enum PackageFreezeStatusEnum
    {
        /// <summary>
        /// 冻结
        /// </summary>
        [Description("冻结")]
        FREEZE = 1,

        /// <summary>
        /// 解冻
        /// </summary>
        [Description("解冻")]
        UNFREEZE = 2
    }
}
