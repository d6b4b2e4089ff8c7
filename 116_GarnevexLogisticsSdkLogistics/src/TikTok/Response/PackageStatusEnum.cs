using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// 包裹状态
    /// </summary>
    public enum PackageStatusEnum
    {
        /// <summary>
        /// 需履行
        /// </summary>
        [Description("履行")]
        TOFULFILL = 1,

        /// <summary>
        /// 处理中
        /// </summary>
        [Description("处理")]
        PROCESSING = 2,

        /// <summary>
        /// 执行中
        /// </summary>
        [Description("执行中")]
        FULFILLING = 3,

        /// <summary>
        /// 已结束
        /// </summary>
        [Description("完成")]
        COMPLETED = 4,

        /// <summary>
        /// 已取消
        /// </summary>
        [Description("取消")]
        CANCELLED = 5
    }
}
