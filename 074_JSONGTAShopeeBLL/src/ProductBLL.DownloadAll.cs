/*
 * Collects every online product id for the current shop page by page, then fetches each product's
 * details and saves them locally, reporting progress through the task's Message. CBT stores page
 * with a string cursor returned by each call; all other store types page by numeric offset.
 * CheckIsPause runs before every remote call, so the task can be paused between pages and between
 * products. One product failing does not stop the run: its message is collected and reported at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 产品业务逻辑
    /// </summary>
    public partial class ProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Number of ids requested per list call in both paging branches.
        /// </summary>
        private const int DownloadPageSize = 50;

        /// <summary>
        /// 同步全部产品：按页取线上产品 ID（全球店铺按全球商品），再逐个取详情保存到本地
        /// </summary>
        private void downloadALL(bool isCover, ProductOnlineStatus? onlineStatus, GTATask task)
        {
            var ids = new List<long>();
            // A null onlineStatus becomes an empty status array.
            var statuses = onlineStatus.HasValue ? new[] { onlineStatus.Value } : new ProductOnlineStatus[0];
            bool isMore = true;
            if (ShopeeStoreType != StoreType.CBT)
            {
                // Paging continues while the out flag isMore stays true. The offset advances by
                // the ids actually returned, so pages of 50, 50 and 12 give offsets 0, 50 and 100.
                for (int offset = 0; isMore;)
                {
                    task.CheckIsPause();
                    var page = _productAPI.GetProductList(CurrentShop, offset, DownloadPageSize, null, null, out isMore, statuses);
                    // A null page ends paging but keeps the ids already collected.
                    if (page == null)
                        break;
                    ids.AddRange(page);
                    offset += page.Count;
                    task.Message = $"正在获取产品列表，已获取{ids.Count}个";
                }
            }
            else
            {
                for (string offset = ""; isMore;)
                {
                    task.CheckIsPause();
                    // The first pair returned holds the next cursor in Key and the page's ids in
                    // Value. Paging starts from an empty cursor.
                    var page = _productCnscApi.GetProductList(CurrentShop, DownloadPageSize, offset, out isMore, statuses).First();
                    ids.AddRange(page.Value);
                    offset = page.Key;
                    task.Message = $"正在获取产品列表，已获取{ids.Count}个";
                }
            }
            var errors = new List<string>();
            // An id returned on more than one page is fetched only once.
            var distinct = ids.Distinct().ToArray();
            for (int i = 0; i < distinct.Length; i++)
            {
                task.CheckIsPause();
                task.Message = $"当前进度{i + 1}/{distinct.Length},同步产品{distinct[i]}";
                try
                {
                    SaveOrUpdateLocalProduct(GetOnlineProduct(distinct[i]), isCover, false);
                }
                catch (Exception e)
                {
                    errors.Add(e.Message);
                }
            }
            // For example, 10 ids with 2 failures gives 同步产品数量[10] 成功[8]/失败[2], followed by each
            // failure message on its own line.
            task.Message = errors.Count == 0 ? "同步完成"
                : string.Format("同步执行完成，同步产品数量[{0}] 成功[{1}]/失败[{2}]{3}失败详情:{3}{4}", distinct.Length, distinct.Length - errors.Count, errors.Count, Environment.NewLine, string.Join(Environment.NewLine, errors));
        }
    }
}
