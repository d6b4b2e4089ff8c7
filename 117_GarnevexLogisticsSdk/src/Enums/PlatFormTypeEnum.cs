namespace Garnevex.Logistics.Sdk.Enums
{
    /// <summary>
    /// 物流商对应平台
    /// </summary>
    public enum PlatFormTypeEnum
    {
        /// <summary>
        /// 不限制
        /// </summary>
        ALL = 0,

        /// <summary>
        /// Aliexpress
        /// </summary>
        SMT = 1,
    }
}
