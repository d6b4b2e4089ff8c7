/*
 * Shows the batch-edit dialog for the selected products. When the dialog closes with true, it
 * queues a task that runs Exec with the dialog's products and edits. Exec loads each product
 * locally, applies every edit in list order, then saves the product with EnsureLocalLatest.
 * Failures are collected, and the task title shows running success and failure counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Jumia.BatchEdit
{
    /// <summary>
    /// Opens the batch-edit window for the selected products and runs its edits as a task.
    /// </summary>
    public class BatchEditHelper
    {
        public void Run(OnlineShop currentShop, Window owner, JumiaProductSimply[] products)
        {
            var batchEdit = new BatchModify(currentShop, products) { Owner = owner };
            if (batchEdit.ShowDialog() == true)
            {
                // ActionItems is copied with ToArray here, so later changes to the dialog's list
                // do not reach the task.
                TaskEngine.AddTask(new GTATask("批量修改", new Func<JumiaProductSimply[], ActionItem[], OnlineShop, GTATask, bool>(Exec), true, false,
                    batchEdit.GetProducts(), batchEdit.ActionItems.ToArray(), currentShop));
            }
        }

        /// <summary>
        /// Loads each product, runs every edit on it in order and saves it once; a product that fails is
        /// counted in the task's title and the others go on.
        /// </summary>
        public bool Exec(JumiaProductSimply[] products, ActionItem[] actionItems, OnlineShop currentShop, GTATask task)
        {
            var productBLL = ProductBLL.CreateInstance(currentShop);
            // Total is the product count, and PercentProgress counts the products done rather than
            // a percentage: with 4 products it runs from 0 to 4.
            task.Total = (uint)products.Length;
            task.PercentProgress = 0;
            var failProducts = new List<string>();
            var errors = new StringBuilder();
            foreach (var productInfo in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", productInfo.Subject);
                try
                {
                    var product = productBLL.QureyLocalProductById(productInfo.ProLocalId);
                    foreach (var actionItem in actionItems)
                    {
                        actionItem.Process(product);
                    }
                    if (!productBLL.EnsureLocalLatest(product, true, false))
                    {
                        // A save that returns false counts as a failure, listed by online id or,
                        // when that is null, by local id.
                        failProducts.Add(productInfo.ProductId ?? productInfo.ProLocalId.ToString());
                    }
                }
                catch (Exception ex)
                {
                    failProducts.Add(productInfo.ProductId ?? productInfo.ProLocalId.ToString());
                    errors.AppendLine(ex.Message);
                }
                task.PercentProgress++;
                // Successes are products done minus failures: after 5 products with 2 failed, the
                // counts read 3 and 2.
                task.Title = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - failProducts.Count, failProducts.Count, string.Join(",", failProducts));
            }
            if (errors.Length > 0)
            {
                // Exception messages are shown together once, after every product is done; a save
                // that returns false adds no message.
                MessageBoxHelper.ShowMessage(errors.ToString());
            }
            task.Message = "批量修改完成";
            // Returns true even when products failed; failures show only in the title and the
            // message.
            return true;
        }
    }
}
