/*
 * A WPF user control that lists boosted products from a MarketingBLL, filters them by search
 * terms, and starts add, delete, advance and refresh actions. Each action records the function,
 * sets IsWait and WaitMessage on the BLL, and passes the work to ThreadProxy.Execute with
 * DefaultCallBack, which clears the wait state and reports any error. The search box has two
 * modes: a single-line mode with comma-separated terms that refilters as you type, and an expanded
 * multi-line mode with one term per line. The isRefresh flag and the cached searchContext string
 * connect the search box to the list filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Controls;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Shopee.Views;
using JSON.GTA.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// BoostedControl.xaml 的交互逻辑
    /// </summary>
    public partial class BoostedControl : UserControl
    {
        public BoostedControl()
        {
            InitializeComponent();
        }

        #region property
        /// <summary>
        /// The change callback is the only place that sets DataContext and fills the search-type
        /// combo, so both stay empty until MarketingBLL is assigned.
        /// </summary>
        public static readonly DependencyProperty MarketingBLLProperty = DependencyProperty.Register("MarketingBLL", typeof(MarketingBLL), typeof(BoostedControl), new PropertyMetadata(MarketingChannel));
        public MarketingBLL MarketingBLL
        {
            get { return (MarketingBLL)GetValue(MarketingBLLProperty); }
            set { SetValue(MarketingBLLProperty, value); }
        }

        #endregion

        #region interactive
        private static void MarketingChannel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BoostedControl)d).MarketingChannel(e.NewValue, e.OldValue);
        }

        private void MarketingChannel(object newValue, object oldValue)
        {
            // Clearing the property to null leaves the previous DataContext and combo items in
            // place.
            if (newValue != null)
            {
                DataContext = newValue;
                cmbSearch.ItemsSource = Enum.GetValues(typeof(SearchType));
            }
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.BoostlistAdd);
            SelectProduct select = new SelectProduct(MarketingBLL.CurrentShop);
            if (select.ShowDialog() == true)
            {
                MarketingBLL.IsWait = true;
                MarketingBLL.WaitMessage = "正在保存产品，请稍后...";
                // The products chosen in the dialog go to AddProduct, and DefaultCallBack ends the
                // wait state afterwards.
                ThreadProxy.Execute(MarketingBLL.AddProduct, select.Products, DefaultCallBack);
            }
        }

        /// <summary>
        /// This is the shared completion handler for every background action here. It clears the
        /// wait overlay in all cases and shows only the error message, so a successful call gives
        /// no feedback.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            MarketingBLL.IsWait = false;
            MarketingBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        /// <summary>
        /// Each row is tested against the cached searchContext, not the live box text, split on
        /// commas. The ID check is a plain substring match, while name and SKU are compared after
        /// ToUpper, so matching ignores case. Example: with "123,abc" in All mode, an item with
        /// ItemId 91234 passes through the ID test. Terms are not trimmed, so " abc" keeps its
        /// leading space.
        /// </summary>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            var product = e.Item as BoostedInfo;
            if (!string.IsNullOrWhiteSpace(searchContext))
            {
                string[] s = searchContext.Split(',');
                switch (MarketingBLL.SelectSearchType)
                {
                    case SearchType.All:
                        // In All mode, a row matches if any of the ID, name or SKU tests matches.
                        if (s.Contains(item => product.ItemId.ToString().Contains(item)) ||
                            s.Contains(item => product.ItemName.ToUpper().Contains(item.ToUpper())) ||
                            s.Contains(item => product.SKU.ToUpper().Contains(item.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                            e.Accepted = false;
                        break;
                    case SearchType.ID:
                        if (s.Contains(item => product.ItemId.ToString().Contains(item)))
                            e.Accepted = true;
                        else
                            e.Accepted = false;
                        break;
                    case SearchType.ProductName:
                        if (s.Contains(item => product.ItemName.ToUpper().Contains(item.ToUpper())))
                            e.Accepted = true;
                        else
                            e.Accepted = false;
                        break;
                    case SearchType.SKU:
                        if (s.Contains(item => product.SKU.ToUpper().Contains(item.ToUpper())))
                            e.Accepted = true;
                        else
                            e.Accepted = false;
                        break;
                }
            }
            else
                e.Accepted = true;
        }

        /// <summary>
        /// The header checkbox selects or clears every row in listView.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
                listView.SelectAll();
            else
                listView.UnselectAll();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag holds the row's BoostedInfo. It is wrapped in a one-item list so
            // the same DeletePro used for bulk removal handles it.
            var item = ((Hyperlink)sender).Tag as BoostedInfo;
            if (MessageBoxHelper.Confirm("确定删除当前产品？"))
            {
                FunctionRecord.Current.Record(GtaFunctions.BoostlistDelete);
                MarketingBLL.IsWait = true;
                MarketingBLL.WaitMessage = "正在删除产品，请稍后...";
                ThreadProxy.Execute(MarketingBLL.DeletePro, new List<BoostedInfo> { item }, DefaultCallBack);
            }
        }

        private void Advance_Click(object sender, RoutedEventArgs e)
        {
            var item = ((Hyperlink)sender).Tag as BoostedInfo;
            if (MessageBoxHelper.Confirm("确定将当前产品移至下一个置顶产品？"))
            {
                FunctionRecord.Current.Record(GtaFunctions.BoostlistAheadTime);
                MarketingBLL.IsWait = true;
                MarketingBLL.WaitMessage = "正在提前置顶，请稍后...";
                // UpdateSort receives only the clicked item.
                ThreadProxy.Execute(MarketingBLL.UpdateSort, item, DefaultCallBack);
            }
        }

        /// <summary>
        /// isRefresh is false while the box is expanded, so edits there do not refilter.
        /// searchContext is the text listView_Filter actually reads.
        /// </summary>
        private bool isRefresh = true;
        private string searchContext;
        private void Search_Changed(object sender, TextChangedEventArgs e)
        {
            // While expanded, searchContext keeps its last comma-joined value until the box is
            // collapsed.
            if (isRefresh)
            {
                searchContext = this._searchText.Text;
                this.listView.Refresh();
            }

        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A height of 28 marks the collapsed single-line state, and clicking toggles between
            // the two modes.
            if (this._searchCanvas.Height == 28)
            {
                // The flag is cleared before the text is rewritten, so the conversion below does
                // not trigger a refilter.
                isRefresh = false;
                this._searchCanvas.Height = 120;
                this._searchText.Height = 120;
                border.CornerRadius = new System.Windows.CornerRadius(4);
                this._searchText.TextWrapping = System.Windows.TextWrapping.Wrap;
                this._searchText.AcceptsReturn = true;
                if (!string.IsNullOrWhiteSpace(this._searchText.Text))
                {
                    // Commas become line breaks: "a,b" is shown as "a" and "b" on two lines.
                    this._searchText.Text = string.Join("\r\n", this._searchText.Text.SplitExt(","));
                }
                this._searchText.ToolTip = "多个搜索条件请用换行隔开";
            }
            else
            {
                // The flag is set back to true before the text is rewritten, so the TextChanged
                // from that rewrite is not blocked.
                isRefresh = true;
                this._searchCanvas.Height = 28;
                this._searchText.AcceptsReturn = false;
                this._searchText.Height = 28;
                border.CornerRadius = new System.Windows.CornerRadius(0);
                this._searchText.TextWrapping = System.Windows.TextWrapping.NoWrap;
                if (!string.IsNullOrWhiteSpace(this._searchText.Text))
                {
                    // Newline-separated lines are joined back with commas and stored in both the
                    // box and the cache. Typing still does nothing at this point, because
                    // TextChanged fires before the flag is restored, so the explicit refresh below
                    // is what applies the new terms. If the box is blank, the cache is cleared.
                    this._searchText.Text = searchContext = string.Join(",", _searchText.Text.SplitExt("\r\n"));
                }
                else
                    searchContext = string.Empty;
                this._searchText.ToolTip = "多个搜索请用逗号分隔开";
                this.listView.Refresh();
            }
        }

        /// <summary>
        /// Changing the search type refilters with the cached terms.
        /// </summary>
        private void cmbSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            listView.Refresh();
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var link = (Hyperlink)sender;
            // The link's Tag holds the item identifier. It is combined with the current shop's
            // identity and site to build the address, and nothing opens when GetHref returns null.
            string Href = WebUtility.GetHref(HrefFormats.打开淘宝, MarketingBLL.CurrentShop.ShopIdentity.ToString(), link.Tag.ToString(), MarketingBLL.CurrentShop.ShopSite.ToString());
            if (Href != null) WebUtility.OpenUrl(Href);
        }

        /// <summary>
        /// 刷新页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.BrefreshBoostlist);
            MarketingBLL.IsWait = true;
            MarketingBLL.WaitMessage = "正在刷新，请稍后...";
            // InitBoostedPros takes no argument and reloads the whole boosted list.
            ThreadProxy.Execute(MarketingBLL.InitBoostedPros, DefaultCallBack);
        }

        /// <summary>
        /// Each read takes a new snapshot of the current selection as a list.
        /// </summary>
        private List<BoostedInfo> BoostedInfos
        {
            get { return listView.SelectedItems.Cast<BoostedInfo>().ToList(); }
        }

        /// <summary>
        /// When nothing is selected, this shows the message and returns false.
        /// </summary>
        private bool IsSelect()
        {
            if (listView.SelectedItems.Count > 0) return true;
            MessageBoxHelper.ShowMessage("请选择要移除的产品！");
            return false;
        }

        private void DeleteSelect_Click(object sender, RoutedEventArgs e)
        {
            // Because of short-circuit evaluation, the confirmation appears only after a selection
            // exists.
            if (IsSelect() && MessageBoxHelper.Confirm("确定移除选中产品？"))
            {
                FunctionRecord.Current.Record(GtaFunctions.BremoveboostSelected);
                MarketingBLL.IsWait = true;
                MarketingBLL.WaitMessage = "正在删除产品，请稍后...";
                ThreadProxy.Execute(MarketingBLL.DeletePro, BoostedInfos, DefaultCallBack);
            }
        }
        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            // The image button's Tag text is copied to the clipboard, followed by a confirmation
            // message.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            ClipboardUtility.SetText((sender as TextBlock).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        #endregion
    }
}
