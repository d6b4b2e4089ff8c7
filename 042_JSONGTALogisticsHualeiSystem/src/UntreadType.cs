namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// 退回类型
    /// </summary>
    public enum UntreadType : byte
    {
        /// <summary>
        /// 退回
        /// </summary>
        退回 = 0,
        /// <summary>
        /// 不退回
        /// </summary>
        不退回 = 1
    }
}
