/*
 * Loads one shop's products in the background, lists them, and lets the user search them, select
 * them, copy fields to the clipboard and import the selection into the current shop. Assigning
 * PmsSelectShop fires OnSelectShopChanged, which takes the MutualViewModel from DataContext and
 * builds a fresh PmsSelectProductsViewModel in RefreshDatas. GetDatas then runs the view model's
 * GetProductInfos through ThreadProxy. GetProduct carries progress text back to the waiting
 * overlay, and a successful callback binds the list to Datas. Ok and Manual both hand the
 * selection to SaveProductDelegate and differ only in a boolean flag; DefaultCallBack then records
 * relations for the returned results.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.PMS.ViewModel;

namespace JSON.GTA.PMS.View.Control
{
    public partial class PmsSelectProducts : UserControl
    {
        public static readonly DependencyProperty TargetShopProperty =
          DependencyProperty.Register("TargetShop", typeof(OnlineShop), typeof(PmsSelectProducts), new PropertyMetadata(null));
      

        /// <summary>
        /// Registered under the name PmsSelectShop. Its default is null, and the callback runs only
        /// when the value actually changes, so assigning the same shop again does not reload.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("PmsSelectShop", typeof(OnlineShop), typeof(PmsSelectProducts), new PropertyMetadata(OnSelectShopChanged));
        /// <summary>
        /// Set to GetProduct in RefreshDatas and passed to the view model so the worker can report
        /// progress text.
        /// </summary>
        public PMSDelegate.GetProductInfos GetShopProductInfos;
        /// <summary>
        /// Null until PmsSelectShop is first assigned, which is why several handlers check it
        /// before use; every shop change replaces it.
        /// </summary>
        public PmsSelectProductsViewModel _viewModel;
        public OnlineShop TargetShop
        {
            get { return (OnlineShop)GetValue(TargetShopProperty); }
            set { SetValue(TargetShopProperty, value); }
        }

        public OnlineShop PmsSelectShop
        {
            get { return (OnlineShop)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        static void OnSelectShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PmsSelectProducts pmsControl = d as PmsSelectProducts;
            if (pmsControl != null)
            {
                // The DataContext must already be a MutualViewModel when the shop is set, because
                // RefreshDatas reads its CurrentShop and SaveProductDelegate.
                MutualViewModel mutualModel = pmsControl.DataContext as MutualViewModel;            
                (d as PmsSelectProducts).RefreshDatas(mutualModel);
            }
                
        }

        public PmsSelectProducts()
        {
            this.InitializeComponent();
        }
       

        private void RefreshDatas(MutualViewModel mutualModel)
        {
            GetShopProductInfos = GetProduct;
            // Pairs the selected source shop with the current shop.
            _viewModel = new PmsSelectProductsViewModel(this.PmsSelectShop, mutualModel.CurrentShop, mutualModel.SaveProductDelegate, GetShopProductInfos);
        
            GetDatas();           
            // The Manual button is hidden for Amazon/Ali pairs in either direction and for two
            // shops of the same type on the same site. For example, Amazon current with Ali
            // selected collapses it, while two Ali shops on different sites show it.
            if ((_viewModel.CurrentShop.ShopType == ShopType.Amazon && _viewModel.SelectShop.ShopType == ShopType.Ali) ||
                (_viewModel.CurrentShop.ShopType == ShopType.Ali && _viewModel.SelectShop.ShopType == ShopType.Amazon)||
                (_viewModel.CurrentShop.ShopType == _viewModel.SelectShop.ShopType && _viewModel.CurrentShop.ShopSite == _viewModel.SelectShop.ShopSite))
            {
                this.Manual.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.Manual.Visibility = System.Windows.Visibility.Visible;
            }
        }
        public void GetDatas()
        {
            // Ensures the collection the callback binds to is not null.
            if (_viewModel.Datas == null)
            {
                _viewModel.Datas = new System.Collections.ObjectModel.ObservableCollection<PMSProduct>();
            }
            // When the current and selected shops are both Ali, nothing loads, the overlay never
            // shows and listView gets no ItemsSource. This check reads PmsSelectShop rather than
            // _viewModel.SelectShop.
            if (!(_viewModel.CurrentShop.ShopType == ShopType.Ali && PmsSelectShop.ShopType == ShopType.Ali))
            {
                this.waiting.IsShow = true;
                this.waiting.Message = string.Format("正在加载 {0} 店铺的产品...产品越多越慢...", _viewModel.SelectShop.Nickname);
                ThreadProxy.Execute(_viewModel.GetProductInfos, this.GetProductInfoCallback);
            }
        }

        private void GetProduct(string message)
        {
            // Called from the worker; Dispatcher.Invoke moves the text update onto the UI thread
            // and blocks the worker until it is done.
            Application.Current.Dispatcher.Invoke(new Action(()=> {
                this.waiting.Message = message;
            }));
        }
        /// <summary>
        /// There are three outcomes: an error shows its message, a false Result shows a retry
        /// prompt, and a true Result binds the list. The overlay is cleared in all three. Result
        /// must be a bool, or the cast throws.
        /// </summary>
        void GetProductInfoCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(string.Format("读取平台产品数据失败,错误详情：{0}", result.Error.Message));               
            }
            else
            {
                if (!(bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage("读取平台产品数据失败,切换店铺再试!");
                }
                else
                {
                    this.listView.ItemsSource = this._viewModel.Datas;                 
                    // Lets the view model ask the list to redraw, for example after a search
                    // changes what the filter accepts.
                    _viewModel.Refresh += _viewModel_Refresh;
                }
            }
            this.waiting.IsShow = false;
            this.waiting.Message = string.Empty;
        }

        void _viewModel_Refresh(object sender, EventArgs e)
        {
            this.listView.Refresh();
        }
        /// <summary>
        /// Shows a prompt and returns false when nothing is selected; the copy handlers use it as a
        /// guard.
        /// </summary>
        public Boolean IsSelected()
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择产品！");
                return false;
            }
        }
        public PMSProduct[] SelectedItems
        {
            get
            {
                // Builds a new array on each access, so Ok_Click and Manual_Click build it several
                // times.
                return this.listView.SelectedItems.Cast<PMSProduct>().ToArray();
            }
        }

        public MultiFonctionListView OwnerListView
        {
            get
            {
                return this.listView;
            }
        }
        /// <summary>
        /// Each copy handler joins one field per selected product with Environment.NewLine. For
        /// example, LocalIds 5 and 9 become "5", a line break, then "9".
        /// </summary>
        private void CopyLocalId_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected())
            {
                var ids = new List<int>();
                ids.AddRange(this.SelectedItems.Select(p => p.LocalId));
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine, ids)); 
            }
        }
        private void CopyIdentity_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected())
            {
                var ids = new List<string>();
                ids.AddRange(this.SelectedItems.Select(p => p.OnlineProductId));
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine, ids));
            }
        }
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected())
            {
                var ids = new List<string>();
                ids.AddRange(this.SelectedItems.Select(p => p.Subject));
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine, ids));
            }
        }
        private void CopySku_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected())
            {
                var ids = new List<string>();
                ids.AddRange(this.SelectedItems.Select(p => p.Sku));
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine, ids));
            }
        }
        private void CopyCategory_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected())
            {
                var ids = new List<string>();
                ids.AddRange(this.SelectedItems.Select(p => p.CategoryNameCn));
                Utilities.ClipboardUtility.SetText(string.Join(Environment.NewLine, ids));
            }
        }
        /// <summary>
        /// Inverts the selection by toggling each item in Items.
        /// </summary>
        private void BackSelected_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.listView.Items)
            {
                if (this.listView.SelectedItems.Contains(item))
                {
                    this.listView.SelectedItems.Remove(item);
                }
                else
                {
                    this.listView.SelectedItems.Add(item);
                }
            }
        }
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            // Click can fire before initialization completes, and then there is nothing to search.
            if (!this.IsInitialized) return;                 
            if (this._viewModel != null)
            {
                // Copies the combobox index first so the search uses the field chosen now.
                this._viewModel.SelectedIndex = this._combobox.SelectedIndex;
                this._viewModel.Search(this.Content.Text);
            }            
        }
        private void Content_KeyUp(object sender, KeyEventArgs e)
        {
            if (this._viewModel != null )
            {
                // Searches on Enter. With an empty box and an active search, any key release also
                // searches with "", which clears the earlier search.
                if (e.Key == Key.Return || (Content.Text == "" && this._viewModel.HasSearch))
                {
                    this._viewModel.SelectedIndex = this._combobox.SelectedIndex;
                    this._viewModel.Search(this.Content.Text);
                }
            }
        }
        private void ckbSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }
        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // Delegates acceptance to the view model, which must already exist when the list
            // filters.
            e.Accepted = this._viewModel.Filter(e.Item);
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {          
            if (this.SelectedItems != null && this.SelectedItems.Any())
            {
                waiting.IsShow = true;
                waiting.Message = "正在导入...";
                // Arguments are the selected products, the source shop, true, a one-element target
                // array with the current shop, the callback, and the selection as the tag that
                // DefaultCallBack reads back.
                ThreadProxy.Execute(this._viewModel.SaveProductDelegate.Invoke, this.SelectedItems, this._viewModel.SelectShop, true, new OnlineShop[] { this._viewModel.CurrentShop }, this.DefaultCallBack, this.SelectedItems);              
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择导出的项!");
            }                     
        }
        private void Manual_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedItems != null && this.SelectedItems.Any())
            {
                waiting.IsShow = true;
                waiting.Message = "正在导入...";
                // Same call as Ok_Click except that the flag passed is false.
                ThreadProxy.Execute(this._viewModel.SaveProductDelegate.Invoke, this.SelectedItems, this._viewModel.SelectShop, false, new OnlineShop[] { this._viewModel.CurrentShop }, this.DefaultCallBack, this.SelectedItems);                
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择导出的项!");
            }
        }
        /// <summary>
        /// Hides the overlay before anything else so that it is cleared on error too.
        /// </summary>
        void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this.waiting.IsShow = false;
            this.waiting.Message = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // Result is expected to be a Dictionary<string, string>.
            var r = result.Result as Dictionary<string, string>;
            if (r.Count > 0)
            {
                var prs = result.Tag as PMSProduct[];
                // Records relation counts for the imported products in the background, with no
                // callback.
                ThreadProxy.Execute(_viewModel.RecordRelationCount, r, prs);
            }
            if (ConvertExt.ToBoolean(result.Tag) == true)
            {
                MessageBoxHelper.ShowMessage("导入成功!");
            }
        }

        private void IsDirectImport_Click(object sender, RoutedEventArgs e)
        {
            if (this._viewModel != null)
            {
                // A null IsChecked is treated as false.
                this._viewModel.SetIsDirectImport(((CheckBox)sender).IsChecked.GetValueOrDefault());
            }          
        }

        private void Content_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Splits on spaces, ASCII commas and full-width commas, dropping empty pieces, so "a,
            // b，c" becomes three lines: a, b, c.
            string[] terms = Content.Text.Split(new char[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
            _textBox.Text = string.Join(Environment.NewLine, terms);
        }

        private void _textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Reverses Content_TextChanged by joining non-blank lines with commas. Setting
            // Content.Text then fires TextChanged again, which rewrites _textBox in normalized
            // form.
            string[] lines = _textBox.Text.SplitExt(Environment.NewLine);
            Content.Text = string.Join(",", lines.Where(o => !string.IsNullOrWhiteSpace(o)));
        }

        private void _combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._viewModel != null)
            {
                // Keeps the view model's search field in step even before a search is run.
                this._viewModel.SelectedIndex = this._combobox.SelectedIndex;
            }                      
        }
        
        private void Record_Click(object sender, RoutedEventArgs e)
        {
            // The Hyperlink's Tag must hold a List<PMSProductImportShopInfo>; with anything else
            // the click does nothing.
            var ids = (sender as Hyperlink).Tag as List<PMSProductImportShopInfo>;
            if (ids != null)
            {
                ImportRecord record = new ImportRecord(ids);
                // Opens the import record window modally.
                record.ShowDialog();
            }
        }
      
    }
}
