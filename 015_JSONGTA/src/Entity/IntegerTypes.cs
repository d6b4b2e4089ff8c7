namespace JSON.GTA.Entity
{
    /// <summary>
    /// Integr种类
    /// </summary>        
    public enum IntegerTypes
    {
        /// <summary>
        /// 大于等于0的正数。包含0和正数
        /// </summary>
        Zero,
        /// <summary>
        /// 正浮点数，大于0
        /// </summary>
        Positive,
        /// <summary>
        /// 负浮点数，小于0的浮点数。
        /// </summary>
        Negative
    }
}
