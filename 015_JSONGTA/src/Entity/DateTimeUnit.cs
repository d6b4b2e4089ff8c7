namespace JSON.GTA.Entity
{
    /// <summary>
    /// 时间单位
    /// </summary>
    public enum DateTimeUnit : byte
    {
        /// <summary>
        /// 天
        /// </summary>
        Day = 10,
        /// <summary>
        /// 月
        /// </summary>
        Month = 15,
        /// <summary>
        /// 年
        /// </summary>
        Year = 20,
        /// <summary>
        /// 全部
        /// </summary>
        All = byte.MaxValue
    }
}
