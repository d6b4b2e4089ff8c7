namespace MS.Miravia.SDK.Model
{
    /// <summary>
    /// 设置上架/下架参数
    /// </summary>
    public enum MiraviaSetStatusEnum
    {
        /// <summary>
        /// 上架
        /// </summary>
        Online = 0,

        /// <summary>
        /// 下架
        /// </summary>
        Offline = 1
    }
}
