namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// OfflinePublish is pinned to 0 and the rest follow in order. Reordering members changes their
    /// numeric values.
    /// </summary>
    internal enum SearchLocalType
    {
        /// <summary>
        /// 线上产品
        /// </summary>
        OfflinePublish = 0,
        /// <summary>
        /// 待发布产品
        /// </summary>
        ToBeAnnounced,
        /// <summary>
        /// 本地添加
        /// </summary>
        LocalAdd,
        /// <summary>
        /// 修改
        /// </summary>
        Changed,
        /// <summary>
        /// 草稿产品
        /// </summary>
        Draft,
        /// <summary>
        /// 草稿删除产品
        /// </summary>
        Delete,
        /// <summary>
        /// 产品发布失败
        /// </summary>
        PublishFail,
        /// <summary>
        /// 采集产品
        /// </summary>
        Collect
    }
}
