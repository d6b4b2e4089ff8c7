using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopify.BatchEdit
{
    /// <summary>
    /// The products page's batch edit: the edits chosen in BatchModify run on each selected product as a background job.
    /// </summary>
    public class BatchEditHelper
    {
        public void Run(OnlineShop currentShop, Window owner, ShopifyProductSimply[] products)
        {
            var batchEdit = new BatchModify(currentShop, products) { Owner = owner };
            if (batchEdit.ShowDialog() == true)
            {
                TaskEngine.AddTask(new GTATask("批量修改", new Func<ShopifyProductSimply[], ActionItem[], OnlineShop, GTATask, bool>(Exec), true, false,
                    new object[] { products, batchEdit.ActionItems.ToArray(), currentShop }));
            }
        }

        /// <summary>
        /// Each product is loaded, edited by every item in order and saved locally; the failures are counted in the job's title.
        /// </summary>
        public static bool Exec(ShopifyProductSimply[] products, ActionItem[] actionItems, OnlineShop currentShop, GTATask task)
        {
            var productBLL = ProductBLL.CreateInstance(currentShop);
            var failed = new List<string>();
            var errors = new List<string>();
            task.Total = (uint)products.Length;
            task.PercentProgress = 0;
            foreach (var simply in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", simply.Subject);
                try
                {
                    var product = productBLL.QureyLocalProductById(simply.LocalId);
                    foreach (var actionItem in actionItems)
                        actionItem.Process(product);
                    if (!productBLL.EnsureLocalLatest(product, true, true))
                        failed.Add(simply.ProductId?.ToString() ?? simply.LocalId.ToString());
                }
                catch (Exception ex)
                {
                    failed.Add(simply.ProductId?.ToString() ?? simply.LocalId.ToString());
                    errors.Add(ex.Message);
                }
                task.PercentProgress++;
                task.Title = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - failed.Count, failed.Count, string.Join(",", failed));
            }
            if (errors.Count > 0)
                MessageBoxHelper.ShowMessage(string.Join(Environment.NewLine, errors.Distinct()));
            task.Message = "批量修改完成";
            return true;
        }
    }
}
