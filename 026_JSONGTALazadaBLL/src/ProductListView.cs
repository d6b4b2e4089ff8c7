namespace JSON.GTA.Lazada.BLL
{
    /// <summary>
    /// 对应商品筛选的状态
    /// </summary>
    public enum ProductListView
    {
        /// <summary>
        /// 默认状态
        /// </summary>
        Default,
        /// <summary>
        /// 下架
        /// </summary>
        Offline,
        /// <summary>
        /// 被更改
        /// </summary>
        Changed,
        /// <summary>
        /// 发布失败
        /// </summary>
        PublicFail,
        /// <summary>
        /// 待发布
        /// </summary>
        Publishing,
    }

    /// <summary>
    /// 仓库商品遍历状态
    /// </summary>
    enum SearchLocalType
    {
        ToBeAnnounced,//0：待发布
        LocalAdd,//1：本地新增
        Changed,//2：变更
        Draft,//3：草稿
        Delete,//4: 删除
        PublishFail,//5: 发布失败
        Collect,//6: 采集
        Publishing,//7: 发布 
    }
}
