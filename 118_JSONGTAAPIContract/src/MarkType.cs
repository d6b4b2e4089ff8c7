namespace JSON.GTA.API.Contract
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
        Order = 1,

        /// <summary>
        /// 产品标题辅助（重复标题）
        /// </summary>
        SubjectSupport = 2,

        /// <summary>
        /// 产品
        /// </summary>
        Product = 3,

        ProductMark = Product,
        Item = Product,
        Server = Product,
        ManualMark = Product,
        Sign = Order,
        EachSingle = Order,

        /// <summary>
        /// 异常（订单异常标记）
        /// </summary>
        Exception = 4,
        // The names the Choice part uses.
        Common = Order,
        Custom = Product,
        UserDefine = Product,
        // The names the Choice part uses.
        Other = Order,
        OrderException = Exception
    }
}
