/*
 * Runs a batch edit of shop products. Run shows the BatchModify dialog, and only when it returns
 * true does it queue a background task that calls Exec with the chosen products, action items and
 * publish flag. For each product, Exec loads the local copy, applies every action item in order,
 * and saves it. It may also release the product. Progress, per-product failures and one combined
 * error message are reported through the task.
 */
using JSON.GTA.Lazada.Entity;
using System;
using System.Linq;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Lazada.BLL;
using System.Collections.Generic;
using JSON.GTA.Tasks;
using JSON.GTA.ControlLibrary;
using System.Windows;

namespace JSON.GTA.Lazada.BatchEdit
{
    public class BatchEditHelper
    {
        /// <summary>
        /// 批量修改图片和属性
        /// </summary>
        /// <param name="currentShop">要批量修改的店铺</param>
        /// <param name="owner">弹出窗口的地主</param>
        /// <param name="products">要批量修改的产品</param>
        public void Run(OnlineShop currentShop, Window owner, LazadaProductSimply[] products)
        {
            var batchModify = new BatchModify(currentShop, products);
            batchModify.Owner = owner;
            var result = batchModify.ShowDialog();
            if (result == true)
            {
                // The dialog's results are read once here and bound to the task as arguments, so
                // later changes to the dialog do not reach the running job.
                TaskEngine.AddTask(new GTATask(
                    "批量修改", new Func<LazadaProductSimply[], ActionItem[], OnlineShop, bool, GTATask, bool>(Exec), true, false,
                    batchModify.GetProducts(),
                    batchModify.ActionItems.ToArray(),
                    currentShop,
                    batchModify.IsPublish
                ));
            }
        }

        private bool Exec(LazadaProductSimply[] products, ActionItem[] actionItems, OnlineShop currentShop, bool isPublish, GTATask task)
        {
            var productBLL = ProductBLL.CreateInstance(currentShop);
            // The product count becomes Total, and PercentProgress is then used as a count of
            // products processed rather than a percentage.
            task.Total = (uint)products.Count();
            task.PercentProgress = 0;
            int errorCount = 0;
            var erros = new List<string>();
            var error = new StringBuilder();
            foreach (var product in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", product.Subject);
                try
                {
                    if (!EditAndSaveData(productBLL, product.ProLocalId, actionItems, isPublish))
                    {
                        erros.Add(product.ProductId.HasValue ? product.ProductId.Value.ToString() : product.ProLocalId.ToString());
                        errorCount++;
                    }
                }
                catch (SaveProductImagesErrorException)
                {
                }
                catch (Exception ex)
                {
                    // A product is recorded by its ProductId when it has one, or else by its local
                    // id.
                    erros.Add(product.ProductId.HasValue ? product.ProductId.Value.ToString() : product.ProLocalId.ToString());
                    error.AppendLine(ex.Message);
                    errorCount++;
                }
                task.PercentProgress++;
                // Successes are worked out as processed minus failed. For example, after 10
                // products with 2 failures the title shows 成功8 失败2, followed by the ids of the
                // failed products.
                task.Title = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - errorCount, errorCount, string.Join(",", erros));
            }

            var msg = error.ToString();
            if (!string.IsNullOrWhiteSpace(msg))
            {
                // Exception messages are collected across all products and shown together once,
                // after the loop.
                MessageBoxHelper.ShowMessage(msg);
            }
            task.Message = "批量修改完成";

            // The task always reports true; individual failures show only in the title and the
            // message box.
            return true;
        }

        /// <summary>
        /// 修改并保存数据
        /// </summary>
        /// <param name="productBLL">产品Bll</param>
        /// <param name="Id">产品Id</param>
        /// <param name="actionItems">批量修改的方式</param>
        /// <param name="isPublish">是否要保存</param>
        /// <returns></returns>
        private bool EditAndSaveData(ProductBLL productBLL, int Id, ActionItem[] actionItems, bool isPublish)
        {
            var product = productBLL.QureyLocalProductById(Id);
            // Action items are applied in array order, so a later item works on the result of an
            // earlier one.
            foreach (var item in actionItems)
            {
                item.Process(product);
            }
            if (isPublish)
            {
                // Because of &&, ReleaseProduct runs only when EnsureLocalLatest returns true.
                return productBLL.EnsureLocalLatest(product) && productBLL.ReleaseProduct(product);
            }
            return productBLL.EnsureLocalLatest(product);
        }

    }
}
