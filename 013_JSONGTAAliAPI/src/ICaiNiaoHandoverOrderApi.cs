namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 菜鸟交接单api
    /// </summary>
    public interface ICaiNiaoHandoverOrderApi
    {
        /// <summary>
        /// 菜鸟交接单 创建
        /// </summary>
        /// <param name="aliReceiptRecord"></param>
        /// <returns></returns>
        Entity.CaiNiaoHandoverData CaiNiaoHandoverCommit(Entity.AliReceiptRecord aliReceiptRecord);

        /// <summary>
        /// 交接包裹接口
        /// </summary>
        /// <param name="handoverContentCode"></param>
        /// <param name="Quantity"></param>
        /// <param name="CurrentShop"></param>
        /// <param name="topUserKey"></param>
        /// <returns></returns>
        bool CainiaoHandoverContentSubbagAdd(string handoverContentCode, int Quantity, JSON.GTA.Entity.OnlineShop CurrentShop, string topUserKey);

        /// <summary>
        /// 菜鸟交接单 保存草稿
        /// </summary>
        /// <param name="handover"></param>
        /// <returns></returns>
        Entity.CaiNiaoHandoverData CaiNiaoHandoverSavedraft(Entity.CaiNiaoHandoverSubmit handover);
        /// <summary>
        /// Returns only a flag; unlike the save-draft call, no handover data comes back.
        /// </summary>
        bool CaiNiaoHandoverUpdate(Entity.CaiNiaoHandoverSubmit handover);

        /// <summary>
        /// 菜鸟交接单 查询 查询包裹号
        /// </summary>
        /// <param name="LpCode"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        string[] CaiNiaoParcelQuery(string LpCode, JSON.GTA.Entity.OnlineShop shop);
        /// <summary>
        /// 交接清单接口 查询路由
        /// </summary>
        /// <param name="BigLpCode"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        Entity.CaiNiaoHandoverContent CaiNiaoHandoverContentQuery(string BigLpCode, JSON.GTA.Entity.OnlineShop shop);

        /// <summary>
        /// 交接取消
        /// </summary>
        /// <param name="handoverOrderId"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        bool CaiNiaoHandoverCancel(long handoverOrderId, JSON.GTA.Entity.OnlineShop shop);

        /// <summary>
        /// 获取交接面单数据
        /// </summary>
        /// <param name="BigLpCode"></param>
        /// <param name="BigTrackingNo"></param>
        /// <returns></returns>
        string CaiNiaoCloudprintGet(string BigLpCode, string BigTrackingNo);

        /// <summary>
        /// 交接清单pdf获取
        /// </summary>
        /// <param name="handoverContentId"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        byte[] CainiaoHandoverPdfGet(long handoverContentId, JSON.GTA.Entity.OnlineShop shop);
    }
}
