/*
 * Provides the window for creating, copying or editing a discount campaign: its list of discount
 * products can be filtered, bulk-edited, edited one by one, deleted and finally published. Work
 * that talks to the server goes through ThreadProxy.Execute; the view model's IsWait and
 * WaitMessage are set before each call and cleared in the callback. The isCreate flag holds the
 * shared lifecycle state: while it is true, cancelling or closing the window calls DeleteDiscount,
 * and only a successful publish clears it. The search text box feeds searchContext, which
 * listView_Filter reads together with the view model's SelectSearchType each time the list is
 * refreshed.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// EditDiscount.xaml 的交互逻辑
    /// </summary>
    public partial class EditDiscount : BaseWindow
    {
        readonly MarketingBLL _marketingBLL;
        readonly EditDiscountViewModel _viewModel;
        /// <summary>
        /// Holds the comma-separated search terms read by listView_Filter; null or whitespace lets
        /// every row through.
        /// </summary>
        string searchContext = null;

        #region 构造函数

        public EditDiscount(MarketingBLL marketingBLL, DiscountInfo info = null, bool isCopy = false)
        {
            InitializeComponent();
            this._marketingBLL = marketingBLL;
            this.DataContext = _viewModel = new EditDiscountViewModel(marketingBLL,info, isCopy);
            // A supplied DiscountInfo means edit mode, but isCopy is checked afterwards, so a copy
            // goes back to create mode even when info is given.
            if(info != null)
            {
                isCreate = false;
                this.Title = "编辑折扣活动";
            }
            if(isCopy)
            {
                isCreate = true;
                this.Title = "复制折扣活动";
            }
            // The combo lists every SearchType value, and listView_Filter switches over those
            // values.
            this.cmbSearch.ItemsSource = Enum.GetValues(typeof(SearchType));
        }

        #endregion

        #region 是否要保存

        /// <summary>
        /// True for a new or copied campaign; Ok_Click sets it to false once publishing succeeds,
        /// so that closing the window afterwards does not call DeleteDiscount.
        /// </summary>
        bool isCreate = true;

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closing is refused while a background task is marked as running, so the window
            // cannot go away under a pending callback.
            if(_viewModel.IsWait)
            {
                MessageBoxHelper.ShowMessage("任务正在执行中，不允许关闭！");
                e.Cancel = true; ;
                return;
            }
            if (isCreate)
            {
                ThreadProxy.Execute(() => { _viewModel.DeleteDiscount(); });
            }
            e.Cancel = false;
        }

        #endregion

        #region 搜索

        /// <summary>
        /// False while the search box is in multi-line mode, so typing does not refilter until the
        /// box is collapsed again.
        /// </summary>
        bool isRefresh = true;
        /// <summary>
        /// With no search text every row is accepted. Otherwise the text is split on commas and
        /// checked against the chosen field; for example "ab,12" under 全文搜索 tests both terms
        /// against ItemId, ItemName and Sku.
        /// </summary>
        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            var product = e.Item as DiscountItem;
            if (!string.IsNullOrWhiteSpace(searchContext))
            {
                var searchArr = searchContext.Split(',');
                switch (_viewModel.SelectSearchType)
                {
                    case SearchType.全文搜索:
                        // ItemId is matched as a substring of its decimal text, while ItemName and
                        // Sku are upper-cased on both sides so their match ignores case.
                        if (searchArr.Contains(s => product.ItemId.ToString().Contains(s))
                            || searchArr.Contains(s => product.ItemName.ToUpper().Contains(s.ToUpper()))
                            || searchArr.Contains(s => product.Sku.ToUpper().Contains(s.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.产品ID:
                        if (searchArr.Contains(s => product.ItemId.ToString().Contains(s)))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.平台产品名称:
                        if (searchArr.Contains(s => product.ItemName.ToUpper().Contains(s.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.SKU:
                        if (searchArr.Contains(s => product.Sku.ToUpper().Contains(s.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    // Any other SearchType leaves e.Accepted as it arrived.
                    default:
                        break;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }

        #endregion

        #region 选择所有产品

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The header checkbox's IsChecked is cast straight to bool, so the checkbox is
            // expected to be two-state.
            if ((bool)((CheckBox)sender).IsChecked)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();

            }
        }

        #endregion

        #region 添加产品

        /// <summary>
        /// The picked products are handed to SetDiscountProduct only when the SelectProduct dialog
        /// returns true; cancelling the dialog changes nothing.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            var selectProduct = new SelectProduct(_marketingBLL.CurrentShop);
            if ((bool)selectProduct.ShowDialog())
            {
                var products = selectProduct.Products;
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在加载产品，请稍后...";
                ThreadProxy.Execute(_viewModel.SetDiscountProduct, products, DefaultCallBack);
            }
        }

        #endregion

        #region 默认回调

        /// <summary>
        /// Shared completion handler for add and delete: it clears the wait state first, so the
        /// window can be closed and used again even when the call failed, and then shows any error.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWait = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        #endregion

        #region 发布

        /// <summary>
        /// Publishing runs in three stages: campaign-level checks on the UI side, a per-item
        /// validation pass that stops the upload if any item or mode has an Error, and only then
        /// UploadDiscount.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (!_viewModel.Discount.ItemList.IsEmptyAndGreaterThanZero())
            {
                MessageBoxHelper.ShowMessage("请先添加折扣产品");
                return;
            }
            // At most 1000 products are allowed; 1001 is rejected before any work starts.
            if(_viewModel.Discount.ItemList.Count>1000)
            {
                MessageBoxHelper.ShowMessage("折扣活动产品数量不能超过1000个！");
                return;
            }
            if (string.IsNullOrWhiteSpace(_viewModel.Discount?.Error))
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在上传活动信息，请稍后...";
                ThreadProxy.Execute(() => {
                    // Every item and mode has its UploadFailMessage rewritten, so messages left
                    // over from an earlier attempt are cleared whenever the error is gone.
                    bool hasError = false;
                    foreach (var item in _viewModel.Discount.ItemList)
                    {
                        if (item.HasMode)
                        {
                            foreach (var m in item.ModeList)
                            {
                                if (!string.IsNullOrWhiteSpace(m.Error))
                                {
                                    m.UploadFailMessage = m.Error;
                                    hasError = true;
                                }
                                else
                                {
                                    m.UploadFailMessage = string.Empty;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(item.Error))
                            {
                                item.UploadFailMessage = item.Error;
                                hasError = true;
                            }
                            else
                            {
                                item.UploadFailMessage = string.Empty;
                            }
                            // A product with modes also gets a summary of its failing modes. For
                            // example, if 2 of 3 modes have errors and the item has none, its
                            // message is the count sentence with (2); if the item has its own
                            // error, the summary is added on a new line after it.
                            var errors = item.ModeList.Where(s => !string.IsNullOrWhiteSpace(s.UploadFailMessage));
                            if (errors.IsEmptyAndGreaterThanZero())
                            {
                                var errorInfo = $"当前产品有（{errors.Count()}）规格有错误信息，请编辑查看详情";
                                if (string.IsNullOrWhiteSpace(item.UploadFailMessage))
                                {
                                    item.UploadFailMessage = errorInfo;
                                }
                                else
                                {
                                    item.UploadFailMessage += Environment.NewLine + errorInfo;
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(item.Error))
                            {
                                item.UploadFailMessage = item.Error;
                                hasError = true;
                            }
                            else
                            {
                                item.UploadFailMessage = string.Empty;
                            }
                        }
                    }
                    // Returning false here skips the upload, and the callback then reports
                    // failure, pointing the user to the per-product messages.
                    if (hasError)
                    {
                        return false;
                    }
                    else
                    {
                        return _viewModel.UploadDiscount();
                    }
                }, result => {
                    _viewModel.IsWait = false;
                    _viewModel.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    var outcome = result.Result;
                    // Only a boolean result is acted on; any other result type closes nothing and
                    // shows no message.
                    if (outcome is bool)
                    {
                        var isSuccess = (bool)outcome;
                        if (isSuccess)
                        {
                            MessageBoxHelper.ShowMessage("发布成功");
                            // Clearing isCreate before setting DialogResult keeps the closing
                            // handler from deleting the campaign that was just published.
                            isCreate = false;
                            this.DialogResult = true;
                        }
                        else
                        {
                            MessageBoxHelper.ShowMessage("活动发布失败，请在活动产品中查看失败原因");
                        }
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.Discount.Error);
            }
        }

        #endregion

        #region 批量修改

        /// <summary>
        /// For each product with modes, every mode gets the same promotion price and its own
        /// discount worked out against its own original price; a product without modes is updated
        /// directly. SetInterval is called per product after its values change.
        /// </summary>
        private void BatchPrice_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelect())
            {
                var dialog = new BatchEditDiscountPrice();
                if ((bool)dialog.ShowDialog())
                {
                    foreach (var item in SelectItems)
                    {
                        if (item.HasMode)
                        {
                            foreach (var m in item.ModeList)
                            {
                                m.PromotionPrice = dialog.Price;
                                m.DiscountPrice = DiscountInfo.GetDiscount(m.PromotionPrice, m.OriginalPrice);
                            }
                        }
                        else
                        {
                            item.PromotionPrice = dialog.Price;
                            item.DiscountPrice = DiscountInfo.GetDiscount(item.PromotionPrice, item.OriginalPrice);
                        }
                        item.SetInterval();
                    }
                }
            }
        }
        /// <summary>
        /// The reverse of BatchPrice_Click: the discount is set first and the promotion price is
        /// derived from it with GetPromotionPrice for each mode or product.
        /// </summary>
        private void BatchDiscount_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelect())
            {
                var dialog = new BatchEditDiscount();
                if ((bool)dialog.ShowDialog())
                {
                    foreach (var item in SelectItems)
                    {
                        if (item.HasMode)
                        {
                            foreach (var m in item.ModeList)
                            {
                                m.DiscountPrice = dialog.Discount;
                                m.PromotionPrice = DiscountInfo.GetPromotionPrice(m.DiscountPrice, m.OriginalPrice);
                            }
                        }
                        else
                        {
                            item.DiscountPrice = dialog.Discount;
                            item.PromotionPrice = DiscountInfo.GetPromotionPrice(item.DiscountPrice, item.OriginalPrice);
                        }
                        item.SetInterval();
                    }
                }
            }
        }
        /// <summary>
        /// For modes, a stock of 0 means 不限 and any other value means 自定义; a product without modes
        /// only gets PromotionStock, with no stock type set.
        /// </summary>
        private void BatchStock_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelect())
            {
                var dialog = new BatchEditDiscountStock(false);
                if ((bool)dialog.ShowDialog())
                {
                    foreach (var item in SelectItems)
                    {
                        if (item.HasMode)
                        {
                            foreach (var m in item.ModeList)
                            {
                                m.PromotionStock = dialog.Stock;
                                if(dialog.Stock == 0)
                                {
                                    m.SelectStockType = StockType.不限;
                                }
                                else
                                {
                                    m.SelectStockType = StockType.自定义;
                                }
                            }
                        }
                        else
                        {
                            item.PromotionStock = dialog.Stock;
                        }
                        item.SetInterval();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other batch actions, this one applies the purchase limit to every product in
        /// the campaign without needing a selection, and it quietly does nothing when the item-list
        /// check fails.
        /// </summary>
        private void BatchPurchase_Click(object sender, RoutedEventArgs e)
        {
            if(_viewModel.Discount.ItemList.IsEmptyAndGreaterThanZero())
            {
                // The same BatchEditDiscountStock dialog is reused; true is passed here just as in
                // BatchLimit_Click.
                var dialog = new BatchEditDiscountStock(true);
                if ((bool)dialog.ShowDialog())
                {
                    foreach (var item in _viewModel.Discount.ItemList)
                    {
                        item.PurchaseLimit = dialog.Stock;
                        if(dialog.Stock == 0)
                        {
                            item.SelectPurchaseType = StockType.不限;
                        }
                        else
                        {
                            item.SelectPurchaseType = StockType.自定义;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like BatchPurchase_Click but applies to the selected rows only; 0 again maps to
        /// 不限.
        /// </summary>
        private void BatchLimit_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelect())
            {
                var dialog = new BatchEditDiscountStock(true);
                if ((bool)dialog.ShowDialog())
                {
                    foreach (var item in SelectItems)
                    {
                        item.PurchaseLimit = dialog.Stock;
                        if (dialog.Stock == 0)
                        {
                            item.SelectPurchaseType = StockType.不限;
                        }
                        else
                        {
                            item.SelectPurchaseType = StockType.自定义;
                        }
                    }
                }
            }
        }

        #endregion

        #region 编辑

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // The row's DiscountItem arrives through the hyperlink's Tag, so the edit dialog works
            // on that same item.
            var data = (sender as Hyperlink).Tag as DiscountItem;
            new EditDiscountDetail(data, _marketingBLL).ShowDialog();
        }

        #endregion

        #region 删除

        /// <summary>
        /// Removes only the row whose link was clicked, after the user confirms, and uses
        /// DefaultCallBack to clear the wait state.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var data = (sender as Hyperlink).Tag as DiscountItem;
            if (MessageBoxHelper.Confirm("确定删除选中的产品？"))
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在删除产品，请稍后...";
                ThreadProxy.Execute(_viewModel.DeleteItem, data, DefaultCallBack);
            }
        }

        /// <summary>
        /// Guard for the batch and multi-delete actions; when it returns false it has already told
        /// the user to select products.
        /// </summary>
        bool IsSelect()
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

        /// <summary>
        /// Every access builds a new array from the current selection, so each caller works on a
        /// snapshot taken at that moment.
        /// </summary>
        DiscountItem[] SelectItems => listView.SelectedItems.Cast<DiscountItem>().ToArray();

        private void DeleteSelect_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelect() && MessageBoxHelper.Confirm("确定删除当前产品？"))
            {
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在删除产品，请稍后...";
                ThreadProxy.Execute(_viewModel.DelelteItems, SelectItems, DefaultCallBack);
            }
        }

        #endregion
        #region 复制产品ID

        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            // The button's Tag is copied as text; a null Tag passes null to the clipboard helper.
            ClipboardUtility.SetText((sender as JSON.GTA.ControlLibrary.ImageButton).Tag?.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            ClipboardUtility.SetText((sender as TextBlock).Tag?.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }


        #endregion

        #region 关闭，取消

        /// <summary>
        /// Asks for the draft campaign to be deleted when still in create mode, then setting
        /// DialogResult closes the window through OnClosing.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (isCreate)
            {
                ThreadProxy.Execute(() => { _viewModel.DeleteDiscount(); });
            }
            this.DialogResult = false;
        }

        #endregion

        #region 搜索

        /// <summary>
        /// Typing refilters only in single-line mode; in multi-line mode the new terms take effect
        /// when the box is collapsed.
        /// </summary>
        private void Search_Changed(object sender, TextChangedEventArgs e)
        {
            if (isRefresh)
            {
                searchContext = _searchText.Text;
                listView.Refresh();
            }
        }

        /// <summary>
        /// The 28 and 120 heights double as the mode flag. Expanding turns "A,B" into the lines "A"
        /// and "B"; collapsing joins the lines back into "A,B", stores that in searchContext and
        /// refreshes the list.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_searchCanvas.Height == 28)
            {
                // isRefresh is cleared before the text is rewritten, so the line-break version
                // does not trigger a refilter through Search_Changed.
                isRefresh = false;
                _searchCanvas.Height = 120;
                _searchText.Height = 120;
                border.CornerRadius = new CornerRadius(4);
                _searchText.TextWrapping = TextWrapping.Wrap;
                _searchText.AcceptsReturn = true;
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                {
                    _searchText.Text = string.Join("\r\n",_searchText.Text.SplitExt(","));
                }
                _searchText.ToolTip = "多个搜索条件请用换行隔开";
            }
            else
            {
                // isRefresh is set again before the text is rewritten, so Search_Changed also runs
                // on the comma-joined text; the explicit Refresh below covers the case where the
                // text does not change.
                isRefresh = true;
                _searchCanvas.Height = 28;
                _searchText.AcceptsReturn = false;
                _searchText.Height = 28;
                border.CornerRadius = new CornerRadius(0);
                _searchText.TextWrapping = TextWrapping.NoWrap;
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                {
                    _searchText.Text =  searchContext = string.Join(",", _searchText.Text.SplitExt("\r\n"));
                }
                else
                {
                    searchContext = _searchText.Text;
                }
                _searchText.ToolTip = "多个搜索请用逗号分隔开";
                listView.Refresh();
            }
            
        }

        #endregion

        #region 搜索类型改变

        /// <summary>
        /// The filter reads SelectSearchType each time it runs, so changing the type must refilter
        /// the list.
        /// </summary>
        private void cmbSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            listView.Refresh();
        }

        #endregion

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Hyperlink);
            // The product page link is built from the current shop's identity and site together
            // with the clicked link's Tag; nothing is opened when GetHref returns null.
            var url = WebUtility.GetHref(HrefFormats.跳转商品页面, _marketingBLL.CurrentShop.ShopIdentity.ToString(), tag.Tag.ToString(), _marketingBLL.CurrentShop.ShopSite.ToString());
            if (url != null)
            {
                WebUtility.OpenUrl(url);
            }
        }
    }
}
