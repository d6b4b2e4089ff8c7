/*
 * Runs a batch edit: a dialog collects the products and the list of edit actions, and on
 * confirmation the work is queued as a background task. The task loads each product by local id
 * and applies every action in order. It marks the product changed when it already has an online
 * id, saves it locally and, if publishing was chosen, releases it. Failures are counted per
 * product without stopping the loop, and exception texts are shown together at the end. A second
 * class holds and validates the find and replace values for a detail-image edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BatchEditBase;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Controls;
namespace JSON.GTA.Choice.BatchEdit
{
    public class BatchEditHelper
    {
        public void Run(OnlineShop currentShop, Window owner, ChoiceProductSimply[] products, string selectOperation)
        {
            var window = new BatchModify(currentShop, products, selectOperation);//修改产品 弹出窗 
            window.Owner = owner;
            if (window.ShowDialog() == true)
            {
                // Queues Exec with the dialog's chosen products, action items, shop and publish
                // flag. The object array must match Exec's first four parameters in order; the
                // GTATask parameter is not part of it.
                TaskEngine.AddTask(new GTATask(
                                       "批量修改",
                                       new Func<ChoiceProductSimply[], ActionItem[], OnlineShop, Boolean, GTATask, Boolean>(Exec),
                                       true,
                                       false, new object[]
                                           {
                                               window.GetProducts(), window.ActionItems.ToArray(), currentShop,window.IsPublish
                                           }));
            }
        }
        private Boolean Exec(ChoiceProductSimply[] products, ActionItem[] actionItems, OnlineShop currentShop, bool isPublish, GTATask task)
        {
            var productBLL = ProductBLL.CreateInstance(currentShop);//实例化产品
            task.Title = "批量修改";
            // PercentProgress rises by one per product, so it counts processed products against
            // Total rather than a percentage. With 10 products and 1 failure among the first 4,
            // the message reads 成功3 失败1.
            task.Total = Convert.ToUInt32(products.Count());
            task.PercentProgress = 0;
            int failedCount = 0;
            var failedProducts = new List<string>();
            var exMessage = new System.Text.StringBuilder();
            foreach (var Cproduct in products)//循环需批量操作的产品
            {
                task.Message = string.Format("正在保存产品：“{0}”……", Cproduct.Subject);
                try{
                    
                    if (!EditAndSaveData(productBLL, Cproduct.ProLocalId, actionItems, isPublish))//如果产品更新失败
                    {
                        // Failed products are listed by their online ProductId when it is set,
                        // otherwise by their local id.
                        failedProducts.Add(Cproduct.ProductId?.ToString() ?? Cproduct.ProLocalId.ToString());
                        failedCount++;
                    }
                }
                catch (Exception ex)
                {
                    // An exception fails only this product; its message is kept and the loop moves
                    // on to the next product.
                    failedProducts.Add(Cproduct.ProductId?.ToString() ?? Cproduct.ProLocalId.ToString());
                    exMessage.AppendLine(ex.Message);
                    failedCount++;
                }
                task.PercentProgress++;

                if (failedCount > 0)
                    task.Message = string.Format("{0}批量修改 成功{1} 失败{2} \r\n失败产品：{3}", currentShop.Nickname, task.PercentProgress - failedCount, failedCount, string.Join(",", failedProducts));
                else
                    task.Message = string.Format("{0}批量修改 成功{1} 失败{2}", currentShop.Nickname, task.PercentProgress - failedCount, failedCount);

            }
            var strExMessage = exMessage.ToString();
            if (!string.IsNullOrWhiteSpace(strExMessage))
            {
                MessageBoxHelper.ShowMessage(strExMessage);
            }
            // Returns true even when products failed; failures are reported only through the task
            // message and the message box.
            return true;
        }
        /// <summary>
        /// 编辑和保存数据
        /// </summary>
        /// <param name="productBLL"></param>
        /// <param name="Id"></param>
        /// <param name="actionItems"></param>
        /// <param name="isPublish"></param>
        /// <returns></returns>
        private bool EditAndSaveData(ProductBLL productBLL, int Id, ActionItem[] actionItems, bool isPublish)
        {
            // Actions run in array order on the same loaded product, so each one sees the edits
            // made by the ones before it.
            var product = productBLL.QureyLocalProductById(Id);
            foreach (var actionItem in actionItems)//修改产品所有参数
            {
                actionItem.Process(product);

            }
            // Only a product that already has an online id is marked Changed. A local-only product
            // keeps its state.
            if (product.ProductId.HasValue)
            {
                product.LocalState = ChoiceLocalState.Changed;//修改产品 更改本地数据
            }
            if (isPublish)
            {
                // Because of the &&, the product is released only after the local save succeeds. A
                // failed save returns false without releasing.
                return productBLL.EnsureLocalLatest(product)
                   && productBLL.ReleaseProduct(product);
            }

            return productBLL.EnsureLocalLatest(product);

        }
    }
    /// <summary>
    /// Bindable find/replace pair for a detail-image edit, validated through IDataErrorInfo.
    /// </summary>
    class ReplaceImageInDetail : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        private DetailImageInfo _findValue;
        public DetailImageInfo FindValue
        {
            get { return _findValue;}
            set 
            {
                if (_findValue != value)
                {
                    _findValue = value; 
                    OnPropertyChanged("FindValue");
                    
                }
            
            }
        }
        
        private string _replaceValue;
        public string ReplaceValue
        {
            get { return _replaceValue; }
            set
            {
                if (_replaceValue != value)
                {
                    _replaceValue = value;
                    OnPropertyChanged("ReplaceValue");

                }

            }
        }
        /// <summary>
        /// Combines both column checks, drops the empty results and joins what remains with
        /// newlines. The result is empty when both values are set.
        /// </summary>
        public string Error
        {
            get
            {
                var list = new System.Collections.Generic.List<string>();
                list.Add(this["FindValue"]);
                list.Add(this["ReplaceValue"]);
                list.RemoveAll(item => item == String.Empty);
                if (list.Count > 0)
                {
                    return String.Join(Environment.NewLine, list);
                }
                return String.Empty;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // FindValue only has to be non-null, while ReplaceValue must also hold
                // non-whitespace text. Any other column name is always valid.
                if (columnName == "FindValue")
                {
                    if (FindValue == null)
                    {
                        return "不能为空";
                    }
                }
                else if (columnName == "ReplaceValue")
                {
                    if (string.IsNullOrWhiteSpace(ReplaceValue))
                    {
                        return "不能为空";
                    }
                }
                return string.Empty;
            }
        }
    }
}
