/*
 * A dialog for picking SKUs of an online shop. The constructor makes a SelectProductBLL for the
 * shop, sets it as the DataContext and fills the search-type combo from the SearchType enum.
 * Typing in the search box stores the text in searchContext and refreshes the list. The list's
 * filter handler then matches the comma-separated terms against the field chosen by
 * productBLL.SelectSearchType. An image toggle switches the box between a one-line comma form and
 * a multi-line form, and live filtering pauses while the box is expanded. Confirming copies the
 * selection into Products and closes with DialogResult true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity.Marketing;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// SelectProductSkus.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductSkus
    {
        /// <summary>
        /// Created in the constructor and also used as DataContext, so the bindings and the
        /// filter's search type read the same instance.
        /// </summary>
        private readonly SelectProductBLL productBLL;

        /// <summary>
        /// Gates Search_Changed; it is false while the search box is in its multi-line form, so
        /// edits there do not refilter until the box is collapsed.
        /// </summary>
        private bool isRefresh = true;
        /// <summary>
        /// Search text last applied to the filter; when it is null or whitespace, every item is
        /// accepted.
        /// </summary>
        private string searchContext;

        public SelectProductSkus(OnlineShop shop)
        {
            InitializeComponent();
            DataContext = (productBLL = SelectProductBLL.CreateInstance(shop));
            cmbSearch.ItemsSource = Enum.GetValues(typeof(SearchType));
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            var product = e.Item as LazadaSkuPrice;
            if (!string.IsNullOrWhiteSpace(searchContext))
            {
                // Terms are split on commas without trimming, so 'a, b' searches for ' b' with its
                // leading space.
                var searchs = searchContext.Split(',');
                // Each term is a substring match. Id compares against the text form of
                // OnlineSkuId, while Name and SellerSKU compare case-insensitively through
                // ToUpper. A null SellerSku never matches because of the == true check. All
                // accepts an item when any of the three fields matches any term. For example,
                // 'abc,12' under All accepts an item whose SellerSku is 'XABC9' or whose id is
                // 3124.
                switch (productBLL.SelectSearchType)
                {
                    case SearchType.All:
                        if (searchs.Contains(s => product.OnlineSkuId.ToString().Contains(s)) 
                            || searchs.Contains(s => product.ProductName.ToUpper().Contains(s.ToUpper())) 
                            || searchs.Contains(s => product.SellerSku?.ToUpper()?.Contains(s.ToUpper()) == true))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.Id:
                        if (searchs.Contains(s => product.OnlineSkuId.ToString().Contains(s)))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.Name:
                        if (searchs.Contains(s => product.ProductName.ToUpper().Contains(s.ToUpper())))
                        {
                            e.Accepted = true;
                        }
                        else
                        {
                            e.Accepted = false;
                        }
                        break;
                    case SearchType.SellerSKU:
                        if (searchs.Contains(s => product.SellerSku?.ToUpper()?.Contains(s.ToUpper()) == true))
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
            {
                e.Accepted = true;
            }
        }

        public List<LazadaSkuPrice> Products { get; private set; }

        private void SelectProducts_Click(object sender, RoutedEventArgs e)
        {
            // The count must be from one to five inclusive; zero, or six or more, shows a message
            // and leaves the dialog open.
            if (listView.SelectedItems.Count > 0 && listView.SelectedItems.Count < 6)
            {
                // Products stays null until this succeeds; the selection is copied into a new
                // list, so later selection changes do not alter it.
                Products = listView.SelectedItems.Cast<LazadaSkuPrice>().ToList();
                DialogResult = true;
            }
            else
                MessageBoxHelper.ShowMessage("请选择1~5个产品！");
        }

        private void DownloadPro_Click(object sender, RoutedEventArgs e)
        {
            // The wait state is set before the call so the bound indicator shows while
            // productBLL.Init runs; the callback clears IsWait and shows any error carried in the
            // result.
            productBLL.IsWait = true;
            productBLL.WaitMessage = "正在同步产品，请稍后...";
            ThreadProxy.Execute(productBLL.Init, result =>
                {
                    productBLL.IsWait = false;
                    productBLL.WaitMessage = "产品同步完成！";
                    if (result.HasError)
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                }, null);
        }

        private void Search_Changed(object sender, TextChangedEventArgs e)
        {
            if (isRefresh)
            {
                searchContext = _searchText.Text;
                listView.Refresh();
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A canvas height of 28 marks the collapsed one-line state; each click switches
            // between 28 and 120.
            if (_searchCanvas.Height == 28)
            {
                // Refreshing is switched off before the text is rewritten below, so converting
                // commas to line breaks does not trigger Search_Changed.
                isRefresh = false;
                _searchCanvas.Height = 120;
                _searchText.Height = 120;
                border.CornerRadius = new CornerRadius(4);
                _searchText.TextWrapping = TextWrapping.Wrap;
                _searchText.AcceptsReturn = true;
                // The same terms are kept, one per line: 'A,B' becomes 'A' and 'B' on separate
                // lines, and searchContext keeps its comma form.
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                    _searchText.Text = string.Join("\r\n", _searchText.Text.SplitExt(","));
                _searchText.ToolTip = "多个搜索条件请用换行隔开";
            }
            else
            {
                isRefresh = true;
                _searchCanvas.Height = 28;
                _searchText.AcceptsReturn = false;
                _searchText.Height = 28;
                border.CornerRadius = new CornerRadius(0);
                _searchText.TextWrapping = TextWrapping.NoWrap;
                // Collapsing joins the lines back with commas and writes the result to both the
                // box and searchContext. Because isRefresh was already set true, this Text
                // assignment also runs Search_Changed. The explicit Refresh below still covers the
                // empty-text branch.
                if (!string.IsNullOrWhiteSpace(_searchText.Text))
                    _searchText.Text = searchContext = string.Join(",", _searchText.Text.SplitExt("\r\n"));
                else
                    searchContext = _searchText.Text;
                _searchText.ToolTip = "多个搜索请用逗号分隔开";
                listView.Refresh();
            }
        }

        private void cmbSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-runs the filter so the current searchContext is matched again under the search
            // type now in effect.
            listView.Refresh();
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var link = (System.Windows.Documents.Hyperlink) sender;
            if (link.Tag!= null)
                WebUtility.OpenUrl(link.Tag?.ToString());
        }

        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            // The button's Tag supplies the text to copy.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            // Tag holds SellerSku; when it is null, the click is ignored.
            var tag = (sender as TextBlock)?.Tag;
            if (tag == null)
                return;
            ClipboardUtility.SetText(tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
    }
}
