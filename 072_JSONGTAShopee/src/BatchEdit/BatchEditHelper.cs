/*
 * Runs a batch edit of products as a background task. A modal dialog collects the products, the
 * edit steps and whether to publish. On confirmation, a queued task loads each product locally,
 * applies every step in order, saves it and optionally publishes it. Per-product failures are
 * counted and listed in the task title, and exception messages are gathered and shown together at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System.Windows;
using JSON.GTA.Tasks;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Shopee.BatchEdit
{
    public class BatchEditHelper
    {
        /// <summary>
        /// 运行批量修改的任务
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="owner"></param>
        /// <param name="products"></param>
        public void Run(OnlineShop currentShop, Window owner, ShopeeProductSimply[] products)
        {
            var win = new BatchModify(currentShop,products) { Owner = owner };
            // Nothing is queued unless the dialog is confirmed; the chosen products, steps, shop
            // and publish flag become Exec's arguments.
            if (win.ShowDialog() == true)
            {
                TaskEngine.AddTask(
                    new GTATask("批量修改",
                        new Func<ShopeeProductSimply[], ActionItem[], OnlineShop,bool, GTATask, bool>(Exec),
                        true, false, win.GetProducts(), win.ActionItems.ToArray(), currentShop,win.IsPublish));
            }
        }
       
        private bool Exec(ShopeeProductSimply[] products, ActionItem[] actionItems,OnlineShop currentShop,bool isPublish ,GTATask task)
        {
            //创建对应平台的ProductBLL实例
            ProductBLL productBLL = ProductBLL.CreateInstance(currentShop);
            
            // PercentProgress is used as a count of processed items out of Total, not as a
            // percentage.
            task.Total = (uint)products.Count();
            task.PercentProgress = 0;
            int countError = 0;
            var errorUload = new List<string>();

            var saveImageErroMes = new System.Text.StringBuilder();
            //处理产品
            foreach (var item in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", item.Subject);          
                try
                {
                    // A false result counts as a failure without a message, while an exception
                    // counts as one and adds its message. Either way the product is listed by
                    // ProductId, or by ProLocalId when ProductId is null.
                    if (!EditAndSaveData(productBLL, item.ProLocalId, actionItems, isPublish))
                    {
                        errorUload.Add(((item.ProductId)?? item.ProLocalId).ToString());
                        countError++;
                    }
                }
                catch (Exception ex)
                {
                    errorUload.Add(((item.ProductId) ?? item.ProLocalId).ToString());
                    saveImageErroMes.AppendLine(ex.Message);
                    countError++;
                }
                
                task.PercentProgress++;
                // Successes are processed minus failed: after 5 products with 2 failures the title
                // reads 成功3 失败2, followed by the two ids.
                task.Title = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - countError, countError, string.Join(",", errorUload));
            }

            var errorInfo = saveImageErroMes.ToString();
            // All exception messages are shown together once, after the loop.
            if (!string.IsNullOrWhiteSpace(errorInfo))
                MessageBoxHelper.ShowMessage(errorInfo);

            task.Message = "批量修改完成";
            // Returns true even when products failed; failures appear only in the title and the
            // message box.
            return true;
        }


        /// <summary>
        /// 批量修改产品
        /// </summary>
        /// <param name="Id">产品的本地ID</param>
        /// <param name="actionItems">批量修改的属性</param>
        private bool EditAndSaveData(ProductBLL productBLL,int Id, ActionItem[] actionItems, bool isPublish)
        {
            // Steps run in array order on the same product object, so each later step sees the
            // changes made by earlier ones.
            var shopeeProduct = productBLL.QureyLocalProductById(Id);
            foreach (var actionItem in actionItems)
            {
                actionItem.Process(shopeeProduct);
            }
            shopeeProduct.DescriptionType = ProductDescriptionType.extended; //无论原先的描述是什么格式，修改一次都会转成高级格式

            if (isPublish)
            {
                // The && short-circuits, so the product is published only if saving it succeeded.
                return productBLL.EnsureLocalLatest(shopeeProduct, true,false)
                    && productBLL.ReleaseProduct(shopeeProduct);
            }
            else
            {
                return productBLL.EnsureLocalLatest(shopeeProduct, true, false);
            }
        }
    }
}
