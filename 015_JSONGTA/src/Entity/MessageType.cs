namespace JSON.GTA.Entity
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 产品
        /// </summary>
        Product,
        /// <summary>
        /// 订单
        /// </summary>
        Order,
        /// <summary>
        /// 会员
        /// </summary>
        Member,
        /// <summary>
        /// 店铺
        /// </summary>
        Store
    }
}
