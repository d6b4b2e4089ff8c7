namespace JSON.GTA.Validate
{
    /// <summary>
    /// 验证类别
    /// </summary>
    public enum ValidateType
    {
        /// <summary>
        /// 无验证(不加入验证规则)
        /// </summary>
        None,

        /// <summary>
        /// 验证指定区间
        /// </summary>
        Range,

        /// <summary>
        /// 验证指定格式
        /// </summary>
        Regex,

        /// <summary>
        /// 验证指定值
        /// </summary>
        Content,
    }
}
