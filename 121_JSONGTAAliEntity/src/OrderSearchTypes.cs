namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 订单搜索日期类型
    /// </summary>
    public enum AliOrderDateType
    {
        /// <summary>按成交日</summary>
        GmtCreate,
        /// <summary>按超时日</summary>
        ExpireDate
    }

    /// <summary>
    /// 订单搜索商品类型
    /// </summary>
    public enum AliOrderProductType
    {
        /// <summary>所有商品</summary>
        AllProduct,
        /// <summary>只有一件商品</summary>
        OnlyOneProduct,
        /// <summary>只有一种产品,可以多个</summary>
        OnlyOneKindProduct,
        /// <summary>多种产品</summary>
        ManyKindProduct
    }

    /// <summary>
    /// 订单列表的显示方式
    /// </summary>
    public enum ShowStateType
    {
        Picture,
        XMLOrder,
        WMSOrder
    }
}
