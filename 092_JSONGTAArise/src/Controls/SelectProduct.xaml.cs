/*
 * Lists the current shop's products in productList and lets the user pick one or many of them,
 * narrowing the view with a comma-separated search. The constructor loads the product summaries
 * and preselects the requested ids. Search splits the text into keys and numeric ids, stores them
 * with the mode and the precision flag, and refreshes the list, whose filter event calls Filter
 * for each row. A multi-line text box mirrors the search text one key per line and writes its
 * edits back when it loses focus. Selected rows are returned as AriseProductSimply or
 * ICrossPlatform arrays, or loaded in detail on a worker thread through ThreadProxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.Arise.Views;
using System.ComponentModel;
using JSON.GTA.PMS.View;
using JSON.GTA.BLL;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// SelectProduct.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProduct : Page, ISelectProduct, INotifyPropertyChanged
    {
        /// <summary>
        /// Shop-specific business object created in the constructor. It is used to look up
        /// preselected ids, to load detail for selected items and to feed the download dialog.
        /// </summary>
        readonly ProductBLL _viewModel;
        readonly OnlineShop _shop;

        public SelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            InitializeComponent();
            // In the designer the shop, the view model and the data loading are all skipped, so
            // _viewModel and _shop stay null.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this._shop = currentShop;
                this._viewModel = ProductBLL.CreateInstance(currentShop);
                // The list is filled from ProductDAL, with the MarkBLL items as the argument,
                // separately from _viewModel.
                productList.ItemsSource = new ProductDAL(currentShop).GetAllProductSimplys(MarkBLL.Instance.Items.ToArray());
                // Preselection runs after the list is filled, and the setter looks the ids up in
                // _viewModel.Datas.
                this.SelectedItemsId = productIds;
                // Single mode clears the select-all checkbox header and limits the list to one
                // selected row, and SelectAll_Click then refuses to act.
                if (IsSingle)
                {
                    this._checkBox.Header = null;
                    this.productList.SelectionMode = SelectionMode.Single;
                }
            }
        }

        /// <summary>
        /// Refreshes productList so that the search state stored by Search takes effect.
        /// </summary>
        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            this.productList.Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public AriseProductSimply[] GetSelectedItems()
        {
            return productList.GetSelectedItems<AriseProductSimply>();
        }

        /// <summary>
        /// Returns false after showing a message box when nothing is selected, so callers can just
        /// stop.
        /// </summary>
        public bool CheckIsSelected()
        {
            if (this.productList.SelectedItems.Count > 0)
                return true;

            MessageBoxHelper.ShowMessage("没有选择产品或已选择的产品暂不支持该操作，请重新选择产品！");
            return false;
        }
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            this.Search();
        }

        /// <summary>
        /// True only after a Search call with non-blank text. While it is false, Filter accepts
        /// every product row.
        /// </summary>
        bool _hasSearch;
        public bool HasSearch
        {
            get
            {
                return _hasSearch;
            }
        }

        /// <summary>
        /// isSingle picks the field to match: 0 tries all of them, 1 is ProLocalId, 2 is ProductId,
        /// 3 is Subject, 4 is SkuCodes and 5 is CategoryName, and any other value matches nothing.
        /// isPrecise switches text matching from case-insensitive substring search to
        /// case-insensitive whole equality.
        /// </summary>
        public void Search(string searchText, int isSingle, bool isPrecise = false)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                this._isSingle = isSingle;
                this._isPrecise = isPrecise;
                // Splits on both the ASCII comma and the full-width comma and drops empty pieces.
                // For example, "12, abc" gives the keys "12" and " abc", and only the trimmed "12"
                // parses into _searchIds, while the text keys keep their spaces.
                _searchKeys = searchText.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                List<long> searchIds = new List<long>();
                foreach (var key in _searchKeys)
                {
                    long id;
                    if (long.TryParse(key.Trim(), out id))
                    {
                        searchIds.Add(id);
                    }
                }
                this._searchIds = searchIds.ToArray();
                _hasSearch = true;
            }
            else
            {
                // Blank text clears the search flag but keeps the previous keys and ids, and the
                // refresh below then shows every row.
                _hasSearch = false;
            }
            this._viewModel_Refresh(this, EventArgs.Empty);
        }

        long[] _searchIds;
        string[] _searchKeys;
        int _isSingle;
        bool _isPrecise;
        /// <summary>
        /// Entry point for the UI: it reads the text box and the mode combo index and always uses
        /// imprecise matching. The IsInitialized check skips calls made before the page has
        /// finished initializing.
        /// </summary>
        void Search()
        {
            if (this.IsInitialized)
            {
                Search(this.searchText.Text, this.searchMode.SelectedIndex);
            }
        }

        /// <summary>
        /// Enter, or emptying the box, runs the search. Other keys only resync the multi-line box,
        /// so typing alone does not filter the list.
        /// </summary>
        private void searchText_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || this.searchText.Text == "")
            {
                this.Search();
            }

            if (!string.IsNullOrWhiteSpace(searchText.Text))
            {
                string[] texts = searchText.Text.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                // Mirrors the keys into _textBox one per line. Blank search text leaves _textBox
                // unchanged.
                this._textBox.Text = string.Join(Environment.NewLine, texts);
            }
        }

        private void productList_Filter(object sender, FilterEventArgs e)
        {
            e.Accepted = this.Filter(e.Item);
        }

        /// <summary>
        /// Items that are not AriseProductSimply are always rejected. In mode 0 a match on
        /// ProLocalId or ProductId is checked first, then each key is tried against Subject,
        /// SkuCodes and CategoryName.
        /// </summary>
        public bool Filter(object value)
        {
            AriseProductSimply data = value as AriseProductSimply;
            if (data != null)
            {
                if (this.HasSearch)
                {
                    if (this._isPrecise)
                    {
                        if (this._isSingle == 0)
                        {
                            if (this._searchIds != null && (this._searchIds.Contains(data.ProLocalId) || (data.ProductId != null && this._searchIds.Contains(data.ProductId.Value))))
                            {
                                return true;
                            }
                            foreach (string key in this._searchKeys)
                            {
                                if (data.Subject != null)
                                {
                                    if (data.Subject?.ToUpper() == key?.ToUpper())
                                    {
                                        return true;
                                    }
                                }
                                if (data.SkuCodes != null)
                                {
                                    if (data.SkuCodes != null)
                                    {
                                        // Precise SKU matching splits SkuCodes on semicolons and
                                        // needs one code to equal the key, ignoring case. For
                                        // example, the key "ab" does not match "AB1;CD", but "ab1"
                                        // does.
                                        foreach (var skuCode in data.SkuCodes.Split(';'))
                                        {
                                            if (skuCode?.ToUpper() == key?.ToUpper())
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                                if (data.CategoryName != null)
                                {
                                    if (data.CategoryName?.ToUpper() == key?.ToUpper())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else if (this._isSingle == 1)
                        {
                            if (this._searchIds != null && this._searchIds.Contains(data.ProLocalId))
                            {
                                return true;
                            }
                        }
                        else if (this._isSingle == 2)
                        {
                            if (this._searchIds != null && data.ProductId != null && this._searchIds.Contains(data.ProductId.Value))
                            {
                                return true;
                            }
                        }
                        else if (this._isSingle == 3)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.Subject != null)
                                {
                                    if (data.Subject?.ToUpper() == key?.ToUpper())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else if (this._isSingle == 4)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.SkuCodes != null)
                                {
                                    if (data.SkuCodes != null)
                                    {
                                        foreach (var skuCode in data.SkuCodes.Split(';'))
                                        {
                                            if (skuCode?.ToUpper() == key?.ToUpper())
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (this._isSingle == 5)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.CategoryName != null)
                                {
                                    if (data.CategoryName?.ToUpper() == key?.ToUpper())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this._isSingle == 0)
                        {
                            if (this._searchIds != null && (this._searchIds.Contains(data.ProLocalId) || (data.ProductId != null && this._searchIds.Contains(data.ProductId.Value))))
                            {
                                return true;
                            }
                            foreach (string key in this._searchKeys)
                            {
                                if (data.Subject != null && data.Subject.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                                // Imprecise SKU matching searches the whole SkuCodes string, so a
                                // key can span the semicolon separator; for example, "1;C" matches
                                // "AB1;CD".
                                if (data.SkuCodes != null && data.SkuCodes.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                                if (data.CategoryName != null && data.CategoryName.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (this._isSingle == 1)
                        {
                            if (this._searchIds != null && this._searchIds.Contains(data.ProLocalId))
                            {
                                return true;
                            }
                        }
                        else if (this._isSingle == 2)
                        {
                            if (this._searchIds != null && data.ProductId != null && this._searchIds.Contains(data.ProductId.Value))
                            {
                                return true;
                            }
                        }
                        else if (this._isSingle == 3)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.Subject != null && data.Subject.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (this._isSingle == 4)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.SkuCodes != null && data.SkuCodes.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (this._isSingle == 5)
                        {
                            foreach (string key in this._searchKeys)
                            {
                                if (data.CategoryName != null && data.CategoryName.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            // Reached when a search is active and no rule matched, or when the item is not a
            // product row.
            return false;
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Select-all works only in multi-select mode. In single mode it shows a message
            // instead of changing the selection.
            if (this.productList.SelectionMode != SelectionMode.Single)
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

        private void searchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the mode filters again only when there is search text.
            if (this.IsInitialized && !string.IsNullOrWhiteSpace(this.searchText.Text))
            {
                this.Search();
            }
        }

        public bool IsSelected
        {
            get { return this.productList.IsSelected(); }
        }

        ICrossPlatform[] ISelectProduct.GetSelectedItems()
        {
            return productList.GetSelectedItems<ICrossPlatform>();
        }

        public Action<int, int> SetLoadProgress { get; set; }

        /// <summary>
        /// The getter reads the current selection, not the stored ids. The setter keeps the array
        /// and, for each id, adds the first matching entry of _viewModel.Datas to the selection.
        /// Nothing is added when Datas is null or no entry matches.
        /// </summary>
        public int[] SelectedItemsId
        {
            get
            {
                return GetSelectedItems().Select((m) => m.ProLocalId).ToArray();
            }
            set
            {
                this._selectedItemsId = value;
                if (value != null)
                    for (int i = 0; i < value.Length; i++)
                    {
                        var new_ProLocalId = _viewModel.Datas?.ToArray().Where(m => m.ProLocalId == value[i]).FirstOrDefault();
                        if (new_ProLocalId != null) this.productList.SelectedItems.Add(new_ProLocalId);
                    }
            }
        }

        int[] _selectedItemsId;

        /// <summary>
        /// GetSelectedItems is evaluated here on the calling thread, before ThreadProxy.Execute
        /// receives it. The rows are then passed with isLoadProperty to GetSelectedItemsForDatail,
        /// and the callback receives the result.
        /// </summary>
        public void AsyncGetSelectedItemsForDatail(bool isLoadProperty, Action<ThreadProxyCallbackResult> callback)
        {
            ThreadProxy.Execute<AriseProductSimply[], bool, ICrossPlatform[]>((Func<AriseProductSimply[], bool, ICrossPlatform[]>)GetSelectedItemsForDatail, GetSelectedItems(), isLoadProperty, callback);
        }

        /// <summary>
        /// Reduces the rows to their ProLocalId values, lets _viewModel load the detailed entities
        /// and casts each one to ICrossPlatform.
        /// </summary>
        ICrossPlatform[] GetSelectedItemsForDatail(AriseProductSimply[] items, bool isLoadProperty)
        {
            return _viewModel.GetSelectedItemsForDatail(items.Select(p => p.ProLocalId).ToArray()).Cast<ICrossPlatform>().ToArray();
        }

        private void _textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Splits the multi-line box on newlines with SplitExt and joins the non-blank lines
            // back into the search text with commas. This reverses the mirroring done in
            // searchText_KeyUp.
            string[] texts = _textBox.Text.SplitExt(Environment.NewLine);
            searchText.Text = string.Join(",", texts.Where(o => !string.IsNullOrWhiteSpace(o)));
        }

        private void SelectProduct_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag holds the row object, which becomes the list's selected item.
            Hyperlink link = (Hyperlink)sender;
            this.productList.SelectedItem = link.Tag;
        }

        private void Download_Click(object sender, RoutedEventArgs e)
        {
            // Opens the download dialog modally and gives it the shared view model.
            DownloadProductByConditions window = new DownloadProductByConditions(_viewModel);
            window.ShowDialog();
        }

        private void Record_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            ReadOnlyCollection<PMSProductImportShopInfo> records = link.Tag as ReadOnlyCollection<PMSProductImportShopInfo>;
            // Opens the import record dialog only when the Tag is a non-null ReadOnlyCollection of
            // PMSProductImportShopInfo that passes IsEmptyAndGreaterThanZero. The dialog gets a
            // List copy of the records.
            if (records != null && records.IsEmptyAndGreaterThanZero())
            {
                new ImportRecord(records.ToList()).ShowDialog();
            }
        }
    }
}
