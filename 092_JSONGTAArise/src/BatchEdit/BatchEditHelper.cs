/*
 * Runs the batch edit flow. A modal BatchModify dialog collects products and actions. If the user
 * confirms, the work is queued as a background task, and Exec goes through the products one at a
 * time. For each product, EditAndSaveData loads its local copy, applies every action in order,
 * marks it changed, saves it, and optionally publishes it. Failures are counted, their product IDs
 * are listed in the task message as it goes, and any exception texts are shown together in one
 * message box at the end.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.Arise.BatchEdit
{
    public class BatchEditHelper
    {
        /// <summary>
        /// 批量修改产品信息
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="owner">批量修改窗体所关联的父级元素</param>
        /// <param name="products">需要修改的产品</param>
        public void Run(OnlineShop currentShop, Window owner, AriseProductSimply[] products)
        {
            BatchModify modify = new BatchModify(currentShop, products);
            modify.Owner = owner;
            // ShowDialog returns a nullable bool. Only an explicit true queues work, so closing or
            // cancelling the dialog does nothing.
            var result = modify.ShowDialog();

            if (result == true)
            {
                // The object array fills Exec's first four parameters in order: products, action
                // items, shop, publish flag. The trailing GTATask parameter is not in the array.
                // The action list is copied to an array when the task is queued.
                TaskEngine.AddTask(
                    new GTATask("批量修改",
                    new Func<AriseProductSimply[], ActionItem[], OnlineShop, bool, GTATask, bool>(Exec),
                    true,
                    false,
                    new object[] { modify.GetProducts(), modify.ActionItems.ToArray(), currentShop, modify.IsPublish }
                ));
            }
        }
        /// <summary>
        /// 开启任务修改产品
        /// </summary>
        /// <param name="products">需要修改的产品</param>
        /// <param name="actionItems">批量修改动作集合</param>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="isPublish">是否修改之后立即发布</param>
        /// <param name="task">任务对象</param>
        /// <returns>修改结果</returns>
        private bool Exec(AriseProductSimply[] products, ActionItem[] actionItems, OnlineShop currentShop, bool isPublish, GTATask task)
        {
            ProductBLL productBLL = ProductBLL.CreateInstance(currentShop);

            task.Title = "批量修改";
            // Total is the product count. PercentProgress is then raised by one per product, so it
            // counts processed items, not a percentage.
            task.Total = (uint)products.Count();
            task.PercentProgress = 0;
            int error = 0;
            List<string> ErrorIDs = new List<string>();
            StringBuilder sb = new StringBuilder();
            foreach (var item in products)
            {
                task.Message = string.Format("正在保存产品：“{0}”……", item.Subject);

                try
                {
                    if (EditAndSaveData(productBLL, item.ProLocalId, actionItems, isPublish) == false)
                    {
                        // A product is identified by its ProductId when it has one, else by its
                        // local ID.
                        ErrorIDs.Add(item.ProductId == null ? item.ProLocalId.ToString() : item.ProductId.ToString());
                        error++;
                    }
                }
                catch (Exception ex)
                {
                    // An exception is counted like a false result, and its message is also kept
                    // for the final message box.
                    ErrorIDs.Add(item.ProductId == null ? item.ProLocalId.ToString() : item.ProductId.ToString());
                    sb.AppendLine(ex.Message);
                    error++;
                }
                task.PercentProgress++;
                if (error > 0)
                {
                    // Successes are processed minus failed. For example, after 5 products with 2
                    // failures the message reads 成功3 失败2, followed by the failed IDs.
                    task.Message = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - error, error, string.Join(",", ErrorIDs));
                }
                else
                {
                    task.Message = string.Format("{0}批量修改 成功{1} 失败{2}", currentShop.Nickname, task.PercentProgress - error, error);
                }
            }
            string message = sb.ToString();
            // Only exception messages reach the box. Products that fail by returning false show up
            // only in the task message.
            if (!string.IsNullOrWhiteSpace(message))
            {
                MessageBoxHelper.ShowMessage(message);
            }

            // The task reports true whatever the per-product results were.
            return true;
        }
        /// <summary>
        /// 修改并保存产品数据
        /// </summary>
        /// <param name="productBLL">当前店铺的产品业务逻辑类</param>
        /// <param name="Id">产品的本地ID</param>
        /// <param name="actionItems">批量修改动作集合</param>
        /// <param name="isPublish">是否修改之后立即发布</param>
        /// <returns>发布结果</returns>
        private bool EditAndSaveData(ProductBLL productBLL, int Id, ActionItem[] actionItems, bool isPublish)
        {
            //1.根据产品的本地ID查询产品的详细信息。
            AriseProduct product = productBLL.QureyLocalProductById(Id);


            //2.循环处理动作项
            Array.ForEach(actionItems, item => item.Process(product));

            //3.把产品状态更改为已修改
            if (product.ProductId.HasValue)
            {
                // Products without a ProductId keep their local state. Only those that already
                // have a remote ID are flagged as changed.
                product.LocalState = ProductLocalStatus.Changed;
            }

            if (isPublish)//4.判断是否需要发布
                return productBLL.EnsureLocalLatest(product, true) && productBLL.ReleaseProduct(product);
            else
                return productBLL.EnsureLocalLatest(product, true);
        }
    }
}
