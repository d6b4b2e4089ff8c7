/*
 * A window that pairs incoming SKU products with warehouse items automatically, lets the user
 * review and adjust the pairs, and submits the bindings. Its view model clones each SKU, matches
 * it against the warehouse list held by the given WarehouseProductBLL, and adds it to Datas on the
 * dispatcher. The "DatasFilterCollection" resource filters Datas through SearchValue. Submit
 * passes the view model's submit to ThreadProxy and gets back success and error counts. IsWaiting
 * and WaitMessage carry the busy state through both matching and submitting.
 */
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// 智能绑定
    /// </summary>
    public partial class AutomaticIdentificationBinding : BaseWindow
    {
        ViewModel viewModel;
        public AutomaticIdentificationBinding(ChoiceSkuProduct[] choiceSkuProducts, WarehouseProductBLL warehouseProductBLL)
        {
            InitializeComponent();
            // The view model starts matching inside its constructor, so rows appear after the
            // window has been built.
            this.DataContext = this.viewModel = new ViewModel(choiceSkuProducts, warehouseProductBLL);
        }

        /// <summary>
        /// 提交 
        /// </summary>
        private void submit_Click(object sender, RoutedEventArgs e)
        {
            // The eligibility rule is the same one submit uses: a row needs a matched warehouse
            // product and must not be submitted yet.
            if (this.viewModel.Datas.FirstOrDefault(o => o.WarehouseProduct != null && !o.IsSubmit) == null)
            {
                MessageBoxHelper.ShowMessage("没有可提交的匹配数据");
                return;
            }
            viewModel.IsWaiting = true;
            viewModel.WaitMessage = "正在提交数据....";
            // ThreadProxy runs viewModel.submit, and the callback receives either its error or its
            // returned array.
            ThreadProxy.Execute(viewModel.submit, submitResult =>
            {
                viewModel.IsWaiting = false;
                if (submitResult.HasError)
                {
                    MessageBoxHelper.ShowMessage(submitResult.Error.Message);
                    return;
                }
                // The result is {successNum, errorNum}. Only the success count is reported here;
                // failures show on their rows through item.Error.
                var result = submitResult.Result as int[];
                if (result[0] > 0)
                {
                    MessageBoxHelper.ShowMessage($"成功绑定{result[0]}个");
                }
                // Removal is offered only after at least one success. It drops rows whose IsSubmit
                // became true, so failed and unmatched rows stay for another try.
                if (result[0] > 0 && MessageBoxHelper.ConfirmYesNo("是否移除已提交项！"))
                {
                    this.viewModel.Datas.RemoveAllForThread(i => i.IsSubmit);
                }
            });
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ReplaceProduct_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            // The picker gets the same BLL, so its choices come from the same warehouse data.
            var boundGoods = new BoundGoods(viewModel.WarehouseProductBLL);

            // Each row's DataContext is the ChoiceSkuProduct it shows, so confirming the dialog
            // replaces that row's match.
            if (boundGoods.ShowDialog() == true)
            {
                (hyperlink.DataContext as ChoiceSkuProduct).WarehouseProduct = boundGoods.SelectedItem;
            }
        }

        private void RemoveProduct_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            // This removes the row from Datas only; the array given to the constructor is not
            // changed.
            this.viewModel.Datas.Remove(hyperlink.DataContext as ChoiceSkuProduct);
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            var filterCollection = this.FindResource("DatasFilterCollection") as CollectionViewSource;
            // Refresh runs DatasFilterCollection_Filter again for every item. The
            // null-conditionals skip the refresh if the resource or its view is missing.
            filterCollection?.View?.Refresh();
        }
        private void DatasFilterCollection_Filter(object sender, FilterEventArgs e)
        {
            // Whether a row shows is decided per item by SearchValue's current criteria.
            e.Accepted = this.viewModel.SearchValue.Filter1(e.Item as ChoiceSkuProduct);
        }
        private void Search_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var filterCollection = this.FindResource("DatasFilterCollection") as CollectionViewSource;
                filterCollection?.View?.Refresh();
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            // Cleared text is copied and applied at once. Non-empty text waits for Enter or the
            // search button.
            if (string.IsNullOrWhiteSpace(text.Text))
            {
                this.viewModel.SearchValue.SearchText1 = text.Text;
                var filterCollection = this.FindResource("DatasFilterCollection") as CollectionViewSource;
                filterCollection?.View?.Refresh();
            }
        }

        /// <summary>
        /// Holds the rows, the busy state and the matching and submitting logic.
        /// </summary>
        private class ViewModel : NotifyPropertyBase
        {
            private bool _isWaiting;
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged(nameof(IsWaiting));
                        // Ending the busy state clears the message, so a stale message does not
                        // appear next time.
                        if (!_isWaiting)
                        {
                            WaitMessage = null;
                        }
                    }
                }
            }
            private string _waitMessage;
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged(nameof(WaitMessage));
                    }
                }
            }

            private ObservableCollection<ChoiceSkuProduct> _datas = new ObservableCollection<ChoiceSkuProduct>();
            public ObservableCollection<ChoiceSkuProduct> Datas
            {
                get { return _datas; }
                set
                {
                    if (this._datas != value)
                    {
                        this._datas = value;
                        OnPropertyChanged(nameof(Datas));
                    }
                }
            }

            private ChoiceSkuProduct[] ChoiceSkuProducts;
            private ObservableCollection<ChoiceWarehouseProduct> ChoiceWarehouseProducts;
            public WarehouseProductBLL WarehouseProductBLL;
            public WarehouseProductSearchBLL SearchValue { get; set; } = new WarehouseProductSearchBLL();
            public ViewModel(ChoiceSkuProduct[] choiceSkuProducts, WarehouseProductBLL warehouseProductBLL)
            {
                WarehouseProductBLL = warehouseProductBLL;
                ChoiceSkuProducts = choiceSkuProducts;
                // This references the BLL's Datas collection, so matching reads whatever it holds
                // when Load runs.
                ChoiceWarehouseProducts = warehouseProductBLL.Datas;
                this.IsWaiting = true;
                this.WaitMessage = "正在匹配...";
                // Load goes to ThreadProxy. The callback clears the busy state and shows any error
                // it reports.
                ThreadProxy.Execute(Load, result =>
                {
                    this.IsWaiting = false;
                    this.WaitMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }

            /// <summary>
            /// 加载并匹配
            /// </summary>
            public void Load()
            {
                foreach (var skuProduct in ChoiceSkuProducts)
                {
                    // The match is set on the result of Clone, not on the caller's item.
                    var newItem = skuProduct.Clone();
                    newItem.WarehouseProduct = matching(newItem);
                    // Datas is an ObservableCollection shown by the window, so items are added
                    // through the application dispatcher.
                    Application.Current.Dispatcher.Invoke(() => this.Datas.Add(newItem));
                }
            }

            /// <summary>
            /// 匹配
            /// </summary>
            public ChoiceWarehouseProduct matching(ChoiceSkuProduct NewItem)
            {
                // SkuCode has priority over SkuId, and the first match in list order wins.
                // Example: with SkuCode "A1" and SkuId 42, an item whose ItemCode is "A1" is
                // returned. Without one, an item with ItemCode "42" is used. Otherwise the result
                // is null.
                if (!string.IsNullOrWhiteSpace(NewItem.SkuCode) && ChoiceWarehouseProducts.FirstOrDefault(i => i.ItemCode == NewItem.SkuCode) != null)
                {
                    return ChoiceWarehouseProducts.FirstOrDefault(i => i.ItemCode == NewItem.SkuCode);
                }
                else if (ChoiceWarehouseProducts.FirstOrDefault(i => i.ItemCode == NewItem.SkuId.ToString()) != null)
                {
                    return ChoiceWarehouseProducts.FirstOrDefault(i => i.ItemCode == NewItem.SkuId.ToString());
                }
                return null;
            }

            public int[] submit()
            {
                var index = 1;
                int successNum = 0;
                int errorNum = 0;
                // ToList takes a snapshot, so the count in the progress text stays fixed while
                // rows change.
                var arr = this.Datas.Where(o => o.WarehouseProduct != null && !o.IsSubmit).ToList();
                foreach (var item in arr)
                {
                    // This gives progress text such as "正在提交2/5....".
                    this.WaitMessage = $"正在提交{index}/{arr.Count()}....";
                    // Clearing the old error first means a row that now succeeds shows no leftover
                    // message.
                    item.Error = null;
                    try
                    {
                        // If Bind returns false, neither counter moves and the row stays
                        // unsubmitted with no error.
                        if (WarehouseProductBLL.Bind(item.ProductId, item.SkuId, item.WarehouseProduct.ScitemId))
                        {
                            WarehouseProductBLL.LogSave(WarehouseProductBLL.CurrentShop.ShopId, item.WarehouseProduct.ScitemId, item.ProductId, $"SkuId:{item.SkuId}智能绑定{item.WarehouseProduct.ScitemId}成功");
                            item.IsSubmit = true;
                            // This reloads the BLL's data for the bound item.
                            WarehouseProductBLL.PageQuery(item.WarehouseProduct.ScitemId);//更新下列表
                            successNum++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Line breaks are stripped so the error fits on one row.
                        item.Error = ex.Message.Replace("\r\n", "");
                        errorNum++;
                    }
                    index++;
                }
                // Index 0 holds the successes and index 1 the errors; submit_Click relies on this
                // order.
                return new[] { successNum, errorNum };
            }
        }
    }
}
