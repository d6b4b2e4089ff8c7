namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 产品列表视图
    /// </summary>
    public enum ProductListView
    {
        /// <summary>
        /// 默认视图
        /// </summary>
        Default,
        /// <summary>
        /// 离线视图
        /// </summary>
        Offline,
        /// <summary>
        /// 改变视图
        /// </summary>
        Changed,
        /// <summary>
        /// 上架失败视图
        /// </summary>
        PublicFail
    }

    /// <summary>
    /// 基于本地产品状态搜索选项
    /// </summary>
    public enum SearchLocalType
    {
        /// <summary>
        /// 待发布
        /// </summary>
        ToBeAnnounced,
        /// <summary>
        /// 本地新增
        /// </summary>
        LocalAdd,
        /// <summary>
        /// 已修改
        /// </summary>
        Changed,
        /// <summary>
        /// 草稿箱
        /// </summary>
        Draft,
        /// <summary>
        /// 回收站
        /// </summary>
        Delete,
        /// <summary>
        /// 发布失败
        /// </summary>
        PublishFail,
        /// <summary>
        /// 采集箱
        /// </summary>
        Collect,


    }
}
