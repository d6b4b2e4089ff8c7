using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// sc标记状态（在用户组合、拆分包裹时返回）
    /// </summary>
    public enum ScTagEnum
    {
        /// <summary>
        /// 默认值
        /// </summary>
        [Description("默认值")]
        DEFAULT = 0,

        /// <summary>
        /// 组合
        /// </summary>
        [Description("组合")]
        COMBINE = 1,

        /// <summary>
        /// 拆分
        /// </summary>
        [Description("拆分")]
        SPLIT = 2
    }
}
