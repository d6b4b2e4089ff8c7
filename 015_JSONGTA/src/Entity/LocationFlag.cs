namespace JSON.GTA.Entity
{
    /// <summary>
    /// 定位标志
    /// </summary>
    public enum LocationFlag
    {
        /// <summary>
        /// 全部
        /// </summary>
        All,
        /// <summary>
        /// 订单管理-订单列表
        /// </summary>
        OrderManage
    }
}
