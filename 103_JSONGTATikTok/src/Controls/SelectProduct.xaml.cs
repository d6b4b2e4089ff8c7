/*
 * Shows a shop's products in a WPF page, lets the user filter them by comma-separated terms, and
 * lets them pick one or many products, which are handed out through ISelectProduct. The
 * constructor loads the list from TikTokProductDal for the shop and pre-selects the requested ids.
 * Typing, the search-mode combo and the search button all funnel into Search(string,int,bool),
 * which stores the parsed terms in fields and refreshes the list; the list's filter hook then
 * calls Filter on each row using those fields. A multi-line text box mirrors the terms one per
 * line and writes them back when it loses focus. Selected products are returned directly, or
 * reloaded in detail on a worker via ThreadProxy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.BLL;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.DAL.Impl;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Views;
using JSON.GTA.Utilities;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// SelectProduct.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProduct : Page, ISelectProduct, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Created per shop; used for pre-selection lookup, detail loading and the download dialog.
        /// </summary>
        private readonly ProductBLL _viewModel;
        private readonly OnlineShop _shop;
        /// <summary>
        /// The search terms that parse as Int64, compared against product Id.
        /// </summary>
        private long[] _searchIds;
        /// <summary>
        /// The raw split terms, untrimmed, used for text and online-id comparisons.
        /// </summary>
        private string[] _searchKeys;
        /// <summary>
        /// Search-mode index selecting a case in Filter: 0 any field, 1 Id, 2 online id, 3 subject,
        /// 4 SKU, 5 category. Any other value matches nothing.
        /// </summary>
        private int _isSingle;
        private bool _isPrecise;
        /// <summary>
        /// When false, Filter accepts every product regardless of the stored terms.
        /// </summary>
        private bool _hasSearch;
        private int[] _selectedItemsId;

        /// <summary>
        /// The design-mode check returns before any data access so the designer can render the
        /// page. The IsSingle flag removes the header select-all checkbox and restricts the list to
        /// single selection.
        /// </summary>
        public SelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(Root))
                return;
            this._shop = currentShop;
            _viewModel = ProductBLL.CreateInstance(currentShop);
            productList.ItemsSource = new TikTokProductDal(currentShop).GetList(MarkBLL.Instance.Items.ToArray());
            SelectedItemsId = productIds;
            if (IsSingle)
            {
                _checkBox.Header = null;
                productList.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            }
        }
        /// <summary>
        /// Named like an event handler, but Search calls it directly to re-apply the list after the
        /// search fields change.
        /// </summary>
        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            productList.Refresh();
        }
        public TikTokProductSimply[] GetSelectedItems()
        {
            return productList.GetSelectedItems<TikTokProductSimply>();
        }
        /// <summary>
        /// Shows a message to the user and returns false when nothing is selected.
        /// </summary>
        public bool CheckIsSelected()
        {
            if (productList.SelectedItems.Count > 0)
                return true;
            MessageBoxHelper.ShowMessage("没有选择产品或已选择的产品暂不支持该操作，请重新选择产品！");
            return false;

        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            this.Search();
        }
        public bool HasSearch => this._hasSearch;
        /// <summary>
        /// Example: "12, abc，34" splits on both the ASCII and the full-width comma into "12", "
        /// abc", "34". Trimmed parsing gives ids [12, 34], while the keys keep " abc" with its
        /// space. Blank text only clears _hasSearch and leaves the old keys and ids in place; the
        /// list refreshes in both cases.
        /// </summary>
        public void Search(string searchText, int isSingle, bool isPrecise = false)
        {
            if (!String.IsNullOrWhiteSpace(searchText))
            {
                this._isSingle = isSingle;
                this._isPrecise = isPrecise;
                string[] searchKeys;
                searchKeys = searchText.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                this._searchKeys = searchKeys;
                var searchIds = new List<long>();
                foreach (var m in searchKeys)
                {
                    if (Int64.TryParse(m.Trim(), out var id))
                    {
                        searchIds.Add(id);
                    }
                }
                this._searchIds = searchIds.ToArray();
                _hasSearch = true;
            }
            else
            {
                _hasSearch = false;
            }
            this._viewModel_Refresh(this, EventArgs.Empty);
        }
        /// <summary>
        /// Waits for IsInitialized because the handlers that call it can fire while the XAML is
        /// still loading. Always searches in non-precise mode, with the combo index as the mode.
        /// </summary>
        private void Search()
        {
            if (this.IsInitialized)
            {
                this.Search(searchText.Text, this.searchMode.SelectedIndex);
            }
        }

        /// <summary>
        /// Enter or emptied text runs the search. Any non-blank text is also copied to _textBox on
        /// every key release, one term per line.
        /// </summary>
        private void searchText_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || this.searchText.Text == "")
            {
                this.Search();
            }
            if (!String.IsNullOrWhiteSpace(this.searchText.Text))
            {
                string[] searchKeys;
                searchKeys = this.searchText.Text.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                this._textBox.Text = string.Join(Environment.NewLine, searchKeys);
            }
        }
        private void productList_Filter(object sender, FilterEventArgs e) => e.Accepted = this.Filter(e.Item);

        /// <summary>
        /// Rows that are not TikTokProductSimply are rejected. Precise mode compares whole strings
        /// case-insensitively, and splits SkuCode on ';', so "A1;B2" matches key "b2". Non-precise
        /// mode searches for substrings across the whole SkuCode, so "B" matches "A1;B2".
        /// </summary>
        public bool Filter(object value)
        {
            if (value is TikTokProductSimply item)
            {
                if (this.HasSearch)
                {
                    if (_isPrecise)
                    {
                        switch (_isSingle)
                        {
                            case 0:
                                // Online ids are compared with the raw keys, not the parsed ids,
                                // and only after GetOnlineId() returns true. Both checks sit
                                // behind the _searchIds null test.
                                if (this._searchIds != null && (this._searchIds.Contains(item.Id) || item.GetOnlineId() && this._searchKeys.Contains(item.OnlineId)))
                                    return true;
                                foreach (var searchKey in this._searchKeys)
                                {
                                    if (item.Subject?.ToUpper() == searchKey?.ToUpper())
                                        return true;
                                    if (item.SkuCode != null)
                                        foreach (var SkuCode in item.SkuCode.Split(';'))
                                            if (SkuCode?.ToUpper() == searchKey?.ToUpper())
                                                return true;
                                    if (item.CategoryName?.ToUpper() == searchKey?.ToUpper())
                                        return true;
                                }
                                break;
                            case 1:
                                if (this._searchIds != null && this._searchIds.Contains(item.Id))
                                    return true;
                                break;
                            case 2:
                                if (this._searchIds != null && item.GetOnlineId() && this._searchKeys.Contains(item.OnlineId))
                                    return true;
                                break;
                            case 3:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.Subject?.ToUpper() == searchKey?.ToUpper())
                                        return true;
                                break;
                            case 4:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.SkuCode != null)
                                        foreach (var SkuCode in item.SkuCode.Split(';'))
                                            if (SkuCode?.ToUpper() == searchKey?.ToUpper())
                                                return true;
                                break;
                            case 5:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.CategoryName?.ToUpper() == searchKey?.ToUpper())
                                        return true;
                                break;
                        }
                    }
                    else
                    {
                        switch (_isSingle)
                        {
                            case 0:
                                if (this._searchIds != null && (this._searchIds.Contains(item.Id) || item.GetOnlineId() && this._searchKeys.Contains(item.OnlineId)))
                                    return true;
                                foreach (var searchKey in this._searchKeys)
                                {
                                    if (item.Subject != null && item.Subject.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                    if (item.SkuCode != null && item.SkuCode.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                    if (item.CategoryName != null && item.CategoryName.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                }
                                break;
                            case 1:
                                if (this._searchIds != null && this._searchIds.Contains(item.Id))
                                    return true;
                                break;
                            case 2:
                                if (this._searchIds != null && item.GetOnlineId() && this._searchKeys.Contains(item.OnlineId))
                                    return true;
                                break;
                            case 3:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.Subject != null && item.Subject.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                break;
                            case 4:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.SkuCode != null && item.SkuCode.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                break;
                            case 5:
                                foreach (var searchKey in this._searchKeys)
                                    if (item.CategoryName != null && item.CategoryName.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0)
                                        return true;
                                break;
                        }                      
                    }
                }
                else
                {
                    // No active search: every product row passes.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// In single-selection mode, clicking the header checkbox only shows a message; otherwise
        /// its checked state selects or clears all rows.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (productList.SelectionMode != System.Windows.Controls.SelectionMode.Single)
            {
                if ((sender as CheckBox).IsChecked == true)
                {
                    this.productList.SelectAll();
                }
                else
                {
                    this.productList.UnselectAll();
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("不允许多选");
            }
        }

        /// <summary>
        /// A mode change re-filters only when search text is present; otherwise the current view
        /// stays as it is.
        /// </summary>
        private void searchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsInitialized)
            {
                if (!String.IsNullOrWhiteSpace(this.searchText.Text))
                    this.Search();
            }
        }

        public bool IsSelected => this.productList.SelectedItems.Count > 0;

        /// <summary>
        /// The same selection as GetSelectedItems, typed for the interface.
        /// </summary>
        ICrossPlatform[] ISelectProduct.GetSelectedItems()
        {
            return this.productList.GetSelectedItems<ICrossPlatform>();
        }
        public Action<int, int> SetLoadProgress { get; set; }

        /// <summary>
        /// The getter reads the list's current selection, not _selectedItemsId. The setter adds
        /// each id found in _viewModel.Datas to the selection without clearing what is already
        /// there; null and unmatched ids are skipped.
        /// </summary>
        public int[] SelectedItemsId {
            get
            {
                return this.GetSelectedItems().Select(m=>m.Id).ToArray();
            }
            set
            {
                _selectedItemsId = value;
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        var item = _viewModel.Datas?.ToArray().Where(m => m.Id == value[i])
                            .FirstOrDefault();
                        if (item != null)
                        this.productList.SelectedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The selection is read now on the calling thread. ThreadProxy.Execute receives the worker
        /// method, its two arguments and the callback that gets the result.
        /// </summary>
        public void AsyncGetSelectedItemsForDatail(bool isLoadProperty, Action<JSON.GTA.Utilities.ThreadProxyCallbackResult> callback)
        {
            ThreadProxy.Execute(GetSelectedItemsForDatail, this.GetSelectedItems(), isLoadProperty, callback);
        }

        /// <summary>
        /// Reloads full records by Id through the view model and casts each one to ICrossPlatform.
        /// </summary>
        private ICrossPlatform[] GetSelectedItemsForDatail(TikTokProductSimply[] items, bool isLoadProperty)
        {
           return this._viewModel.GetSelectedItemsForDatail(items.Select(p=>p.Id).ToArray()).Cast<ICrossPlatform>().ToArray();
        }

        /// <summary>
        /// Joins the non-blank lines back with commas, so "12", "", "abc" becomes "12,abc". This
        /// does not run a search by itself.
        /// </summary>
        private void _textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var spl = this._textBox.Text.SplitExt(Environment.NewLine);
            this.searchText.Text = String.Join(",", spl.Where(o => !String.IsNullOrWhiteSpace(o)));
        }

        /// <summary>
        /// The hyperlink's Tag carries the row's product, which becomes the list's SelectedItem.
        /// </summary>
        private void SelectProduct_Click(object sender, RoutedEventArgs e)
        {
            var target = (Hyperlink)sender;
            this.productList.SelectedItem= target.Tag;
        }

        /// <summary>
        /// Opens a modal dialog that shares this page's view model.
        /// </summary>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            new DownloadProductByConditions(this._viewModel).ShowDialog();
        }
    }
}
