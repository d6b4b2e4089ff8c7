namespace JSON.GTA.Entity
{
    /// <summary>
    /// 选择方式
    /// </summary>
    public enum SelectWay
    {
        /// <summary>
        /// Select every item, or invert the current selection.
        /// </summary>
        SelectAll,
        Inverse
    }
}
