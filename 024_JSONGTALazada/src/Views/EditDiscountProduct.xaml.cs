/*
 * Runs a WPF dialog where the user edits the product list of a flexi-combo discount: filtering and
 * searching rows, copying IDs and SKUs, opening links, editing a product's SKUs, and adding or
 * deleting products. Each slow operation sets the view model's IsWait and WaitMessage first, then
 * runs through ThreadProxy.Execute. A callback clears the wait state and reports any error. The
 * search text is kept in searchContext, and the list's filter handler reads it each time the list
 * is refreshed. The search box switches between a single-line comma-separated form and a
 * multi-line form with one term per line.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Entity.Marketing;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// EditDiscountProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditDiscountProduct : BaseWindow
    {
        /// <summary>
        /// Serves as the DataContext, and every handler below reads or drives it.
        /// </summary>
        private readonly EditDiscountProductViewModel _viewModel;
        private OnlineShop _shop;
        /// <summary>
        /// Decides in Ok_Click whether the OK button uploads before closing or just closes.
        /// </summary>
        private bool _isUpload;

        /// <summary>
        /// isLock disables the operation panel and the OK button, and is passed to the view model,
        /// whose IsLock later goes to the SKU editor; the shop is kept for the add-products picker.
        /// </summary>
        public EditDiscountProduct(MarketingBLL marketingBLL,FlexiComboInfo info, bool isUpload = false, bool isLock=false)
        {
            InitializeComponent();
            _isUpload = isUpload;
            if (isLock)
            {
                spOper.IsEnabled = false;
                this.btnOk.IsEnabled = false;
            }
            _shop = marketingBLL.CurrentShop;
            this.DataContext = _viewModel = new EditDiscountProductViewModel(marketingBLL, info,isLock);
            // The search-type combo box lists every SearchType value.
            this.cmbSearch.ItemsSource = Enum.GetValues(typeof(SearchType));
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate state is handled like unchecked
            // and clears the selection.
            if ((sender as System.Windows.Controls.CheckBox).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        /// <summary>
        /// Blank search text accepts every row. Otherwise the text is split on commas and each word
        /// is tested against the fields chosen by the search type. For example, "12,abc" under ALL
        /// tests whether the ID contains "12" or "abc", and whether the name or SKU contains either
        /// one, ignoring case.
        /// </summary>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            var product = e.Item as FlexiComboProduct;
            if (!string.IsNullOrWhiteSpace(searchContext))
            {
                var words = searchContext.Split(',');
                switch (_viewModel.SelectSearchType)
                {
                    case SearchType.ALL:
                        // The ID is compared as plain text, while the name and SKU are upper-cased
                        // on both sides so that case is ignored; a null SKU yields null, and
                        // comparing it to true treats it as no match.
                        if (words.Contains(s => product.ProductId.ToString().Contains(s)) ||
                            words.Contains(s => product.ProName.ToUpper().Contains(s.ToUpper())) ||
                            words.Contains(s => product.Sku?.ToUpper()?.Contains(s.ToUpper()) == true))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.ProductId:
                        if (words.Contains(s => product.ProductId.ToString().Contains(s)))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.ProductName:

                        if (words.Contains(s => product.ProName.ToUpper().Contains(s.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.Sku:
                        if (words.Contains(s => product.Sku?.ToUpper()?.Contains(s.ToUpper()) == true))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                }
            }
            else
                e.Accepted = true;
        }
        #region 搜索

        /// <summary>
        /// Stays false while the search box is expanded to multi-line, so typing there does not
        /// filter; filtering runs again when the box collapses.
        /// </summary>
        private bool isRefresh = true;
        /// <summary>
        /// In single-line mode, every keystroke copies the text into searchContext and re-runs the
        /// filter.
        /// </summary>
        private void Search_Changed(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (isRefresh)
            {
                searchContext = _searchText.Text;
                listView.Refresh();
            }
        }

  
        /// <summary>
        /// Holds comma-separated terms for listView_Filter, and is not updated while the box is
        /// expanded.
        /// </summary>
        string searchContext;
        /// <summary>
        /// Toggles on the box height, 28 for collapsed and 120 for expanded. Expanding turns "A,B"
        /// into "A" and "B" on separate lines. Collapsing joins the lines back with commas, stores
        /// them in searchContext and refreshes the list.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_searchCanvas.Height == 28)
            {
                // Cleared before the text is rewritten below, so the TextChanged raised by that
                // rewrite does not filter on newline-separated text.
                isRefresh = false;
                _searchCanvas.Height = 120;
                _searchText.Height = 120;
                border.CornerRadius = new CornerRadius(4);
                _searchText.TextWrapping = System.Windows.TextWrapping.Wrap;
                _searchText.AcceptsReturn = true;
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                {
                    _searchText.Text = string.Join("\r\n", _searchText.Text.SplitExt(","));
                }
                _searchText.ToolTip = "多个搜索条件请用换行隔开";
            }
            else
            {
                isRefresh = true;
                _searchCanvas.Height = 28;
                _searchText.AcceptsReturn = false;
                _searchText.Height = 28;
                border.CornerRadius = new CornerRadius(0);
                _searchText.TextWrapping = System.Windows.TextWrapping.NoWrap;
                // Takes the raw text first so that blank text still clears the search; non-blank
                // text is replaced just below by its comma-joined form.
                searchContext = _searchText.Text;
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                {
                    _searchText.Text = searchContext = string.Join(",", _searchText.Text.SplitExt("\r\n"));
                }
                _searchText.ToolTip = "多个搜索请用逗号分隔开";
                listView.Refresh();
            }
        }

        /// <summary>
        /// Re-filters with the same terms under the newly chosen search type.
        /// </summary>
        private void cmbSearch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            listView.Refresh();
        }
        #endregion

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            // The link's Tag carries the URL, and a link without one does nothing.
            var link = sender as System.Windows.Documents.Hyperlink;
            if (link.Tag != null)
                WebUtility.OpenUrl(link.Tag.ToString());
        }

        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            // The ID to copy comes from the button's Tag.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            // A text without a Tag, e.g. a null SellerSku, is ignored.
            var tag = (sender as System.Windows.Controls.TextBlock)?.Tag;
            if (tag == null)
                return;
            ClipboardUtility.SetText(tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        /// <summary>
        /// 创建
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {

            // Upload mode runs the view model's Upload in the background and leaves closing to
            // UploadDefaultCallBack; otherwise the dialog closes at once with a true result.
            if (_isUpload)
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在上传数据，请稍后...";
                ThreadProxy.Execute(_viewModel.Upload, UploadDefaultCallBack);
            }
            else
            {
                this.DialogResult = true;
            }

        }
        /// <summary>
        /// Only a bool result of true sets DialogResult, which closes the window, and then confirms
        /// success. A false result keeps the window open with a failure message, and a result of
        /// any other type is ignored.
        /// </summary>
        private void UploadDefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWait = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                if (result.Result is bool)
                {
                    bool isSuccess = (bool)result.Result;
                    if (isSuccess)
                    {
                        this.DialogResult = true;
                        MessageBoxHelper.ShowMessage("上传成功！");
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("上传失败，请检查数据！");
                    }
                }
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            var link = sender as System.Windows.Documents.Hyperlink;
            // The row's product is carried in the link's Tag.
            FlexiComboProduct product = link.Tag as FlexiComboProduct;
            if (product != null)
            {
                // The SKU editor is modal and gets the lock state; its dialog result is not
                // checked.
                EditDiscountProductSku view = new EditDiscountProductSku(product,_viewModel.IsLock);
                view.ShowDialog();
            }
        }
        private void Del_Click(object sender, RoutedEventArgs e)
        {
            var link = sender as System.Windows.Documents.Hyperlink;
            FlexiComboProduct pro = link.Tag as FlexiComboProduct;
            if (pro != null && MessageBoxHelper.Confirm("确定删除选中的产品吗？") == true)
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在删除产品，请稍后...";
                // Wraps the one product in an array so that the batch DeleteProduct handles single
                // deletes too.
                ThreadProxy.Execute(() => { _viewModel.DeleteProduct(new FlexiComboProduct[] { pro }); }, DefaultCallBack);
            }
        }
        /// <summary>
        /// Returns whether any row is selected, and tells the user to pick one when none is.
        /// </summary>
        private bool IsSelect()
        {
            if (listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要操作的产品");
                return false;
            }
        }
        private FlexiComboProduct[] SelectItems
        {
            // Takes a snapshot array of the selected rows, cast to FlexiComboProduct.
            get { return listView.SelectedItems.Cast<FlexiComboProduct>().ToArray(); }
        }

        /// <summary>
        /// 批量删除未配对成功的产品
        /// </summary>
        private void BatchDelNullPro_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm("确定移除未配对成功的产品？") == true)
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在删除产品，请稍后...";
                // Runs the view model's DeleteNullProduct in the background, with DefaultCallBack
                // clearing the wait state.
                ThreadProxy.Execute(_viewModel.DeleteNullProduct, DefaultCallBack);
            }
        }

        /// <summary>
        /// 批量删除选中的产品
        /// </summary>
        private void BatchDel_Click(object sender, RoutedEventArgs e)
        {
            // IsSelect is checked first, so the confirmation only appears when rows are selected.
            if (IsSelect() && MessageBoxHelper.Confirm("确定删除选中的产品吗？")==true)
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在删除产品，请稍后...";
                // SelectItems is read here on the UI thread and passed to DeleteProduct as its
                // argument.
                ThreadProxy.Execute(_viewModel.DeleteProduct, SelectItems, DefaultCallBack);
            }
        }

        /// <summary>
        /// Shared by the delete and add actions: it clears the wait state and shows only errors, so
        /// success stays silent.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWait = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error);
            }
        }
        /// <summary>
        /// 添加产品
        /// </summary>
        private void AddPro_Click(object sender, RoutedEventArgs e)
        {
            // The picker lists products of the current shop, and products are added only when it
            // returns true.
            var view = new SelectProducts(_shop);
            var confirmed = view.ShowDialog();
            if (confirmed == true)
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在添加产品，请稍后...";
                // Adding goes through the static EditDiscountViewModel.AddProduct, using this view
                // model's Discount and the picked products.
                ThreadProxy.Execute(EditDiscountViewModel.AddProduct, _viewModel.Discount, view.Products, DefaultCallBack);
            }
        }
    }
}
