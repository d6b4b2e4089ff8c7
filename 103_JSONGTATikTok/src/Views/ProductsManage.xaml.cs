/*
 * Code-behind for the product management page of one shop. A ProductBLL created for that shop is
 * the DataContext, and its Refresh event refreshes productList. Most click handlers record the
 * action through FunctionRecord, check that productList has a selection and ask for confirmation.
 * They then either queue a GTATask on TaskEngine or hand a delete to ThreadProxy, whose callback
 * clears the BLL's wait state. searchText, searchMode and cmbSearchType all feed
 * _productBLL.Search through Search(), while double-clicks and selection changes pass product
 * local ids to EditProduct and productControl.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Controls;
using JSON.GTA.TikTok.DAL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Effects;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Tasks;
namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// ProductsManage.xaml 的交互逻辑
    /// </summary>
    public partial class ProductsManage : Page
    {
        private ProductBLL _productBLL;
        public ProductsManage(OnlineShop currentShop)
        {
            this.InitializeComponent();
            // The same ProductBLL instance is the page's binding source and the target of every
            // command below.
            this.DataContext = _productBLL = ProductBLL.CreateInstance(currentShop);
            _productBLL.Refresh += new EventHandler(_viewModel_Refresh);
        }
        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            // Raised by the BLL; productList is refreshed so its view shows the BLL's current
            // data.
            productList.Refresh();
        }

        //刊登新产品
        private void Added_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_AddProduct);
            Window window = new EditProduct(true);
            window.Show();
            window.Activate();
        }

        private void DownloadALL_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_DownloadALL);
            // The answer becomes DownloadProduct's first argument, the same argument
            // DownloadProductByConditions passes as isCover. Here null takes the place of a status
            // list.
            bool deleteRemote = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据");
            this._productBLL.DownloadProduct(deleteRemote, null);
        }

        private void PublishSelect_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_PublishSelect);
            releaseSelect();
        }
        private void releaseSelect()
        {
            // CheckIsSelected runs first and short-circuits, so no confirmation appears when
            // nothing is selected. The count in the prompt comes from a separate GetSelectedItems
            // call.
            if (productList.CheckIsSelected() &&
                MessageBoxHelper.ConfirmYesNo(string.Format("确定发布选中的{0}个产品？", productList.GetSelectedItems().Length)))
            {
                this._productBLL.IsWaiting = true;
                this._productBLL.IsWaiting = false;
                this._productBLL.WaitMessage = string.Empty;
                var select = productList.GetSelectedItems();
                // The task title is built from the shop nickname and the number of selected items,
                // and ReleaseProductBatch receives the selected TikTokProductSimply array.
                TaskEngine.AddTask(new GTATask(string.Format("{0}批量发布{1}个产品", _productBLL.CurrentShop.Nickname, select.Length), new Action<TikTokProductSimply[], GTATask>(this._productBLL.ReleaseProductBatch), true, true, select));
            }
        }

        private void DeleteProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_DeleteSelect);
            if (productList.CheckIsSelected())
            {
                // A search item tagged 回收站 makes this a permanent delete through DeleteProduct.
                // Any other tag uses SetDeleteProduct.
                if (_productBLL.SelectedSearchItem.Tag.Equals("回收站"))
                {
                    if (MessageBoxHelper.Confirm("确定要永久性地删除选中的产品吗？"))
                    {
                        // The wait state is set before the work is handed off, and
                        // DeleteDefaultCallBack clears it whatever the outcome.
                        this._productBLL.IsWaiting = true;
                        this._productBLL.WaitMessage = "正在删除产品，请稍后...";
                        // ThreadProxy.Execute receives the selected items as the argument for the
                        // delete lambda and DeleteDefaultCallBack for the result.
                        ThreadProxy.Execute(a => this._productBLL.DeleteProduct(a), productList.GetSelectedItems(), DeleteDefaultCallBack, null);
                    }
                }
                else
                {
                    if (MessageBoxHelper.Confirm("确定要删除选中的产品吗？"))
                    {
                        this._productBLL.IsWaiting = true;
                        this._productBLL.WaitMessage = "正在删除产品，请稍后...";
                        ThreadProxy.Execute(a => this._productBLL.SetDeleteProduct(a), productList.GetSelectedItems(), DeleteDefaultCallBack, null);
                    }
                }
            }
        }

        private void DeleteDefaultCallBack(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWaiting = false;
            this._productBLL.WaitMessage = string.Empty;
            // On error the exception message is shown. On success productControl's LocalId is set
            // to -1 instead of keeping the id it had before the delete.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                this.productControl.LocalId = -1;
            }
        }

        #region Search
        private void Search()
        {
            // SelectionChanged handlers can fire while InitializeComponent is still building the
            // page, so searching is skipped until initialization ends.
            if (IsInitialized)
            {
                // The second entry of cmbSearchType, index 1, asks the BLL to include deleted
                // products; the search mode goes over as a plain index.
                bool containsDelete = this.cmbSearchType.SelectedIndex == 1;
                this._productBLL.Search(this.searchText.Text, this.searchMode.SelectedIndex, containsDelete);
            }
        }

        private void searchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsInitialized)
            {
                FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_SearchMode);
                // The chosen mode's text appears twice in the tooltip through {0}. The search is
                // rerun only when there is text to search with.
                string searchMode = (this.searchMode.SelectedItem as ComboBoxItem).Content.ToString();
                searchText.ToolTip = string.Format("请输入{0},多个{0}请用逗号分隔", searchMode);
                if (!string.IsNullOrWhiteSpace(this.searchText.Text))
                {
                    Search();
                }
            }
        }

        private void searchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter always searches. Any key that leaves the box empty after an earlier search
            // also searches, so clearing the text restores the unfiltered list.
            if (e.Key == Key.Return || (this.searchText.Text == "" && _productBLL.HasSearch))
            {
                Search();
            }
        }

        private void cmbSearchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Search();
        }

        /// <summary>
        /// 扫描输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchForScanAndInput_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_ScanSearch);
            string result = string.Empty;
            if (InputDialog.ShowInputDialog("扫描枪输入(将换行、空格、跳格自动替换成逗号)", true, ref result))
            {
                // "\r\n" is replaced first so a Windows line break becomes one comma, not two. For
                // example, "A\r\nB C" becomes "A,B,C". Only the text is set; no search runs until
                // the user starts one.
                searchText.Text = result.Replace("\r\n", ",")
                                        .Replace('\r', ',')
                                        .Replace('\n', ',')
                                        .Replace('\t', ',')
                                        .Replace(' ', ',');
            }
        }

        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_Search);
            Search();
        }

        private void ResetSearch_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_ResetSearch);
            ResetSearch();
        }

        private void ResetSearch()
        {
            // The text is cleared before the mode index is reset, so the
            // searchMode_SelectionChanged it may raise sees empty text and does not search again.
            this.searchText.Text = string.Empty;
            this.searchMode.SelectedIndex = 0;
            //下拉框
            foreach (GridViewColumn column in this.productList.gridView.Columns)
            {
                MultiFonctionGridViewColumn multiColumn = column as MultiFonctionGridViewColumn;
                if (multiColumn != null && multiColumn.FilterItems != null)
                {
                    foreach (FilterItem item in multiColumn.FilterItems)
                    {
                        if (item.IsSelected)
                        {
                            item.IsSelected = false;
                        }
                    }
                }
            }
            // One search after all criteria are reset.
            Search();
        }
        #endregion

        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Control c = sender as Control;
            // Only rows bound to a TikTokProductSimply open the editor; its Id goes to EditProduct
            // as the local id, and marking the event handled stops it from routing further.
            if (c.DataContext is TikTokProductSimply)
            {
                TikTokProductSimply p = c.DataContext as TikTokProductSimply;
                Window window = new EditProduct(false, p.Id);
                window.Show();
                window.Activate();
                e.Handled = true;
            }
        }

        private void productList_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // Keeps the detail control on the same product as the list's current selection.
            this.productControl.LocalId = productList.SelectedLocalId;
        }

        private void productList_ItemsCurrentChanged(object sender, EventArgs e)
        {

        }

        private void ImportForCapture(object sender, RoutedEventArgs e)
        {

        }

        private void productList_prductsss(object sender, EventArgs e)
        {

        }

        private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // The list's filter decision comes entirely from the BLL.
            e.Accepted = _productBLL.Filter(e.Item);
        }

        private void DownloadSelectProducts_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation says the selected products will be downloaded and overwritten. The
            // selected items themselves are the argument of DownloadSelectProductByProSimply.
            if (productList.CheckIsSelected() &&
                MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！"))
            {
                TaskEngine.AddTask(new GTATask("同步选择的产品", new Action<TikTokProductSimply[], GTATask>(_productBLL.DownloadSelectProductByProSimply), true, true, productList.GetSelectedItems()));
            }
        }

        private void DownloadByProductIds_Click(object sender, RoutedEventArgs e)
        {
            // Modal, and its result is not read; the dialog queues or starts any download itself.
            new DownloadProductByConditions(_productBLL).ShowDialog();
        }
    }
}
