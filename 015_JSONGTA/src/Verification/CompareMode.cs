namespace JSON.GTA.Verification
{
    /// <summary>
    /// Comparison operators: Large means greater than and Min means less than.
    /// </summary>
    public enum CompareMode
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal,

        /// <summary>
        /// 大于
        /// </summary>
        Large,

        /// <summary>
        /// 小于
        /// </summary>
        Min,

        /// <summary>
        /// 大于等于
        /// </summary>
        LargeEqual,

        /// <summary>
        /// 小于等于
        /// </summary>
        MinEqual,
    }
}
