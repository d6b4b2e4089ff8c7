namespace JSON.GTA.Entity
{
    /// <summary>
    ///包裹拓展类型枚举
    /// </summary>
    public enum MsPackageExtendEnum
    {
        /// <summary>
        /// 货物助手-发货单
        /// </summary>
        PostAccount,
        /// <summary>
        /// 货代公司
        /// </summary>
        OnlineLogistics
    }
}
