namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 增减方式
    /// </summary>
    public enum AdjustWay
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add,

        /// <summary>
        /// 减少
        /// </summary>
        Subtract,

        /// <summary>
        /// 乘法/加价
        /// </summary>
        Multiply,

        /// <summary>
        /// 乘法后再加价
        /// </summary>
        Divide,

        /// <summary>
        /// 替换
        /// </summary>
        Replace
    }
}
