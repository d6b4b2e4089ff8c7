namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 特殊商品类型
    /// </summary>
    public enum SpecialProductType
    {
        /// <summary>
        /// 未知: an industry code that no member holds
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// 弱磁
        /// </summary>
        弱磁 = 240003 ,

        /// <summary>
        /// 内电
        /// </summary>
        内电 = 239818 ,
        // The names the Choice part uses.
        PreSale = 1,
        Inventory,
        FREIGHT_TRIAL,
        RETURN_MONEY,
        含电池,
        需通过资质审核
    }
}
