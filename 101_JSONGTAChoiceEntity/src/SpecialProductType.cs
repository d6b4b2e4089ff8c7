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
    }
}
