/*
 * Manages one shop's warehouse products through two filtered lists on a single listView control.
 * Refresh, Filter and SearchText serve the first list, and Refresh1, Filter1 and SearchText1 serve
 * the second. Filtering is delegated to WarehouseProductBLL, which is also the page's DataContext.
 * Its SelectedCategoryChanged event triggers refreshes on the UI thread, with IsSelectedCategory
 * raised while they run. A download runs as a background GTATask guarded by IsDownloading. Two
 * buttons open AutomaticIdentificationBinding for eligible items taken from Datas1 or from the
 * second list's selection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using SKUProductStatus = JSON.GTA.Choice.Entity.ChoiceOnlineState;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// WarehouseProductManager.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseProductManager : Page
    {
        private OnlineShop currentShop;
        private WarehouseProductBLL warehouseProductBLL;
        public WarehouseProductManager(OnlineShop currentShop)
        {
            this.currentShop = currentShop;
            InitializeComponent();
            // The BLL instance created for this shop is both the binding source of the page and
            // the object every handler below works through.
            this.DataContext = warehouseProductBLL = WarehouseProductBLL.CreateInstance(currentShop);
            warehouseProductBLL.SelectedCategoryChanged += SelectedCategoryChanged;

        }
        /// <summary>
        /// Raised only while SelectedCategoryChanged is refreshing; it is passed to Filter and
        /// Filter1 as their second argument.
        /// </summary>
        private bool IsSelectedCategory;
        private void SelectedCategoryChanged(object sender, EventArgs e)
        {
            // Off the UI thread the handler re-invokes itself synchronously through the
            // dispatcher, so the flag and the refreshes only happen on the UI thread.
            if (Application.Current.IsUIThread())
            {
                IsSelectedCategory = true;

                // The sender chooses the list: null refreshes both, a sender ToBoolean(true)
                // treats as true refreshes only the first, and otherwise one ToBoolean(false)
                // treats as true refreshes only the second.
                if (sender == null)
                {
                    listView.Refresh();
                    listView.Refresh1();
                }
                else if (sender.ToBoolean(true))
                {
                    listView.Refresh();
                }
                else if (sender.ToBoolean(false))
                {
                    listView.Refresh1();
                }
                IsSelectedCategory = false;
            }
            else
                Application.Current.Dispatcher.Invoke(new Action<object, EventArgs>(SelectedCategoryChanged), new object[] { sender, e });
        }
        /// <summary>
        /// Set when a download task is queued and cleared in Task_TaskCompleted, so a click while a
        /// download runs only shows a message.
        /// </summary>
        private bool IsDownloading;
        #region 事件

        private void DownloadForAll_Click(object sender, RoutedEventArgs e)
        {
            if (!IsDownloading)
            {
                IsDownloading = true;
                var task = new Tasks.GTATask("获取产品信息和货品信息", new Action<Tasks.GTATask>(warehouseProductBLL.Download), true);
                Tasks.TaskEngine.AddTask(task);
                task.TaskCompleted += Task_TaskCompleted;
            }
            else
            {
                MessageBoxHelper.ShowMessage("任务正在执行中....");
            }
        }

        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            try
            {
                // Any exception from the BLL filter is swallowed, leaving e.Accepted at whatever
                // value it already had.
                e.Accepted = warehouseProductBLL.Filter(e.Item,IsSelectedCategory);
            }
            catch (Exception)
            {


            }
        }
        private void listView_Filter1(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            try
            {
                e.Accepted = warehouseProductBLL.Filter1(e.Item, IsSelectedCategory);
            }
            catch (Exception)
            {


            }
        }

        
        private void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsDownloading = false;
        }
        private void Search_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                listView.Refresh();
            }
        }   

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            // Only empty or whitespace text is copied into SearchText here, so clearing the box
            // resets the search value; other text is not copied by this handler.
            if(string.IsNullOrWhiteSpace(textbox.Text))
            {
                warehouseProductBLL.SearchValue.SearchText = textbox.Text;
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            listView.Refresh();
        }
        private void Search1_Click(object sender, RoutedEventArgs e)
        {
            listView.Refresh1();
        }
        private void Search_PreviewKeyUp1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                listView.Refresh1();
            }
        }

        private void Search_TextChanged1(object sender, TextChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            // Same rule as Search_TextChanged, applied to SearchText1 for the second list.
            if (string.IsNullOrWhiteSpace(textbox.Text))
            {
                warehouseProductBLL.SearchValue.SearchText1 = textbox.Text;
            }
        }
        private void AutomaticIdentificationBinding_Click(object sender, RoutedEventArgs e)
        {
            // Candidates must be on sale and either unbound or already Binded, with the ONLINE
            // or SKUOutStorage flag. Because && binds tighter than ||, this matches the grouping
            // in the selection handler. The query is lazy and runs again at ToArray.
            var products=
            warehouseProductBLL.Datas1.Where(o => o.SkuSaleStatus).Where(i => (i.WarehouseProduct != null &&( i.RelationProduct?.Bindstatus == ChoiceBindStatus.Binded)|| (i.WarehouseProduct == null))).Where(o => ((o.ProductStatus & SKUProductStatus.ONLINE) == SKUProductStatus.ONLINE || (o.ProductStatus & SKUProductStatus.SKUOutStorage) == SKUProductStatus.SKUOutStorage));
            // When nothing qualifies, the user gets a message instead of an empty binding dialog.
            if (products.IsEmptyAndGreaterThanZero())
            {
                // ShowDialog blocks until the binding dialog closes; the same BLL instance is
                // passed along with the eligible products.
                new AutomaticIdentificationBinding(products.ToArray(), warehouseProductBLL).ShowDialog();
            }else
            {
                MessageBoxHelper.ShowMessage("没有支持绑定货品的商品！");
            }
        }
        private void AutomaticIdentificationSelect_Click(object sender, RoutedEventArgs e)
        {
            // Applies the same eligibility rules to the second list's selected items;
            // SelectedItems1?. leaves products null when there is no selection collection, and
            // that value goes to the same check.
            var products= listView.SelectedItems1?.Where(o => o.SkuSaleStatus).Where(i => (i.WarehouseProduct != null && i.RelationProduct?.Bindstatus == ChoiceBindStatus.Binded) || (i.WarehouseProduct == null)).Where(o => ((o.ProductStatus & SKUProductStatus.ONLINE) == SKUProductStatus.ONLINE || (o.ProductStatus & SKUProductStatus.SKUOutStorage) == SKUProductStatus.SKUOutStorage));
            if (products.IsEmptyAndGreaterThanZero())
            {
                new AutomaticIdentificationBinding(products.ToArray(), warehouseProductBLL).ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择支持绑定货品的商品！");
            }
        }
        #endregion
    }
}
