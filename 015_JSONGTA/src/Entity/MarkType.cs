namespace JSON.GTA.Entity
{
    /// <summary>
    /// 关联标记功能
    /// 全局唯一，不可更改数据
    /// </summary>
    public enum MarkType : byte
    {
        /// <summary>
        /// 订单
        /// </summary>
        Order = 1
    }
}
