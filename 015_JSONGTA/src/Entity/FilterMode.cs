namespace JSON.GTA.Entity
{
    /// <summary>
    /// 类目筛选方式
    /// </summary>
    public enum FilterMode
    {
        /// <summary>
        /// Only one mode is defined so far.
        /// </summary>
        Normal
    }
}
