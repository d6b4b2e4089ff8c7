/*
 * Opens the batch-modify dialog and, only when it returns true, queues a background task that
 * edits each chosen product. The object array gives products, action items and shop in the same
 * order as Exec's first three parameters. Exec loads the local copy of each product, applies every
 * action item in order, saves it, and updates the task title with running success and failure
 * counts. Exception messages are gathered and shown in one message box after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopyy.BatchEdit
{
    public class BatchEditHelper
    {
        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="products"></param>
        /// <param name="owner"></param>
        public void Run(OnlineShop currentShop, Window owner, ShopyyProductSimply[] products)
        {
            var batchEdit = new BatchModify(currentShop, products) { Owner = owner };
            // ShowDialog returns a nullable bool, and both false and null (dialog closed or
            // cancelled) skip queuing the task.
            bool? result = batchEdit.ShowDialog();
            if (result == true)
            {
                // 添加任务
                var task = new Tasks.GTATask("批量修改", new Func<ShopyyProductSimply[], ActionItem[], OnlineShop, GTATask, bool>(Exec), true, false,
                    new object[] { batchEdit.GetProducts(), batchEdit.ActionItems.ToArray(), currentShop });

                TaskEngine.AddTask(task);
            }
        }
        private bool Exec(ShopyyProductSimply[] products, ActionItem[] actionItems,
            OnlineShop currentShop, GTATask task)
        {//获取产品对象
            var productBLL = ProductBLL.CreateInstance(currentShop);
            // Total is the product count, and PercentProgress counts processed products, so
            // progress ends equal to Total.
            task.Total = (uint)products.Count();//每成功修改一次产品 =1 
            task.PercentProgress = 0;
            int failCount = 0;
            List<string> failProducts = new List<string>();
            StringBuilder exStringer = new StringBuilder();
            // 修改产品
            foreach (var productInfo in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", productInfo.Subject);
                try
                {
                    // A false return from saving counts as a failure; the product is listed by
                    // ProductId, or by ProLocalId when ProductId is null.
                    if (!EditAndSaveData(productBLL, productInfo.ProLocalId,actionItems))
                    {
                        failProducts.Add(productInfo.ProductId?.ToString() ?? productInfo.ProLocalId.ToString());
                        failCount++;
                    }
                }
                catch (Exceptions.SaveProductImagesErrorException)
                {
                }
                catch (Exception ee)
                {
                    failProducts.Add(productInfo.ProductId?.ToString() ?? productInfo.ProLocalId.ToString());
                    exStringer.AppendLine(ee.Message);
                    failCount++;
                }
                // A swallowed SaveProductImagesErrorException is not counted as a failure, so that
                // product appears under 成功.
                task.PercentProgress++;//不论保存（发布是否成功，都+1）
                // Successes are processed minus failed; for example, after 10 products with 2
                // failures the title shows 成功8 失败2.
                task.Title = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - failCount, failCount, string.Join(",", failProducts));
            }
            string errorString = exStringer.ToString();
            // Only messages from caught general exceptions reach this box; products whose save
            // returned false appear only in the title.
            if (!string.IsNullOrWhiteSpace(errorString))
            {
                MessageBoxHelper.ShowMessage(errorString);
            }
            task.Message = "批量修改完成";
            // The task reports true even when some products failed.
            return true;
        }

        /// <summary>
        /// Actions run in array order on one loaded product, so each action sees the edits made by
        /// the actions before it; the save call's result is the success flag.
        /// </summary>
        private bool EditAndSaveData(ProductBLL productBLL, int Id, ActionItem[] actionItems)
        {
            // 修改产品
            var product = productBLL.QureyLocalProductById(Id);
            foreach (var actionItem in actionItems)
            {
                actionItem.Process(product);
            }
            // 保存   
            return productBLL.EnsureLocalLatest(product, downloadImage: true, isDownload: false);
        }
    }
}
