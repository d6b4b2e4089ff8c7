using System;
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity.OfflineProduct;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 线下商品管理
    /// </summary>
    public interface IOfflineProduct : IMustHaveShopInfo
    {
        /// <summary>
        /// 全新发布产品
        /// </summary>
        /// <param name="product"></param>
        bool PublishOfflineProduct(AliProduct product, string folder, bool isMultilin, DateTime? timer);

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="product"></param>
        /// <param name="taskId"></param>
        /// <param name="category"></param>
        /// <param name="folder"></param>
        bool UpdateOfflineProduct(AliProduct product, int taskId, OfflineCategory category, string folder, OssBucketName bucketName);

        /// <summary>
        /// 获取统计的数据
        /// </summary>
        /// <returns></returns>
        List<OfflineProductCategory> GetGroupCount();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="taskStatus"></param>
        /// <returns></returns>
        List<OfflineProduct> GetList(int pageIndex, int pageSize, OfflineCategory[] taskStatus, string search, out int totalPage);

        /// <summary>
        /// 重试发布
        /// </summary>
        /// <param name="ids"></param>
        bool Retry(params int[] ids);

        /// <summary>
        /// 按照定时重试需要重试的任务
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="ids"></param>
        bool RetryByTimer(DateTime timer, params int[] ids);

        /// <summary>
        /// 取消发布
        /// </summary>
        /// <param name="ids"></param>
        bool Cancel(params int[] ids);

        /// <summary>
        /// 更改定时发布的时间
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        bool UpdateScheduledTime(DateTime timer, params int[] ids);

        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="isNotTag"></param>
        /// <returns></returns>
        AliProduct GetProduct(int taskId, bool isNotTag);
    }
}
