/*
 * Shows a selectable grid of Shopee product summaries and decides which columns it shows.
 * UpdateVeiwColumns rebuilds the columns from GetDisplayColumns. GetDisplayColumns prefers a
 * layout saved under GridViewConfigKey and otherwise falls back to a fixed default set, and
 * _isCustomDislpayColumn records which of the two was used. The constructor, a change of
 * OnlineShop, a change of View and the settings dialog all go through UpdateVeiwColumns. The
 * selection on the inner list drives SelectedLocalId and its change event, the copy handlers and
 * two of the web-link handlers, while the push and double-click events are passed on to whoever
 * subscribes.
 */
using JSON.GTA.Controls;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductList.xaml 的交互逻辑
    /// </summary>
    public partial class ProductList : UserControl
    {
        /// <summary>
        /// Key under which GridViewColumnConfig saves and reads this grid's column layout;
        /// Setting_Click writes it and GetDisplayColumns reads it.
        /// </summary>
        private const string GridViewConfigKey = "Shopee.ProductList";
        /// <summary>
        /// Set by GetDisplayColumns: true when at least one saved column was resolved, false when
        /// the default column set was used; UpdateVeiwColumns(false) rebuilds the columns only
        /// while it is false.
        /// </summary>
        private bool _isCustomDislpayColumn;

        public ProductList()
        {
            // Must run first, because the named columns and the list view used below are created
            // when the XAML loads.
            this.InitializeComponent();
            // Global-site shops get a different header on the global SKU column; GetDisplayColumns
            // sets the same header again when it falls back to the defaults.
            if (AppContext.CurrentShop != null && AppContext.CurrentShop.StoreType == (StoreType.GlobalSite))
            {
                this.GlobalSkuColumn.Header = "全球商品货号";
            }
            // Builds the initial columns; passing true forces a full rebuild whichever layout
            // source is found.
            this.UpdateVeiwColumns(true);
        }

        /// <summary>
        /// Subscribers are attached directly to the inner list view's Filter event, so this control
        /// keeps no handler list of its own.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }

        public IEnumerable<ShopeeProductSimply> Products
        {
            get { return (IEnumerable<ShopeeProductSimply>)this.GetValue(ProductsProperty); }
            set { this.SetValue(ProductsProperty, value); }
        }

        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)this.GetValue(OnlineShopProperty); }
            set { this.SetValue(OnlineShopProperty, value); }
        }

        /// <summary>
        /// Runs when OnlineShop changes, and a null shop is ignored. Global-site shops hide the
        /// front-end details shortcut, other shops show it, and then the columns are fully rebuilt.
        /// GetDisplayColumns chooses the global-site columns from AppContext.CurrentShop, not from
        /// this new value.
        /// </summary>
        private static void onSelectShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                if ((e.NewValue as OnlineShop).StoreType == StoreType.GlobalSite)
                {
                    ((ProductList)d)._TheFrontDetails.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ((ProductList)d)._TheFrontDetails.Visibility = Visibility.Visible;
                }
                ((ProductList)d).UpdateVeiwColumns(true);
            }
        }

        /// <summary>
        /// Registered without a change callback, so this class runs nothing when Products is set.
        /// </summary>
        public static readonly DependencyProperty ProductsProperty =
              DependencyProperty.Register("Products", typeof(IEnumerable<ShopeeProductSimply>),
              typeof(ProductList));
        /// <summary>
        /// OnlineShop
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty =
              DependencyProperty.Register("OnlineShop", typeof(OnlineShop),
              typeof(ProductList), new PropertyMetadata(new PropertyChangedCallback(onSelectShopChanged)));

        /// <summary>
        /// 产品列表过滤类型
        /// </summary>
        public ProductListView View
        {
            get { return (ProductListView)base.GetValue(SelectedSearchItemProperty); }
            set { base.SetValue(SelectedSearchItemProperty, value); }
        }
        /// <summary>
        /// Backs View; the default is ProductListView.All, so the error column stays out of the
        /// grid until View is set to Failure.
        /// </summary>
        public static readonly DependencyProperty SelectedSearchItemProperty =
            DependencyProperty.Register("View", typeof(ProductListView), typeof(ProductList), new UIPropertyMetadata(ProductListView.All, OnSelectedSearchItemChanged));

        /// <summary>
        /// A View change keeps a user-saved layout (false is passed) and only moves the error
        /// column in or out; with the default layout the columns are rebuilt.
        /// </summary>
        private static void OnSelectedSearchItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var view = sender as ProductList;
            if (view != null)
            {
                view.UpdateVeiwColumns(false);
            }
        }

        /// <summary>
        /// 重新加载选择的值
        /// </summary>
        public void Refresh()
        {
            this.listView.Refresh();
        }

        /// <summary>
        /// 获取发布列表viewList对象
        /// </summary>
        public MultiFonctionListView OwnerListView
        {
            get { return this.listView; }
        }

        /// <summary>
        /// selectedLocalId
        /// </summary>
        public int SelectedLocalId
        {
            get { return (int)base.GetValue(SelectedLocalIdProperty); }
            private set { SetValue(SelectedLocalIdProperty, value); }
        }
        /// <summary>
        /// Starts at 0. ListView_SelectionChanged sets it to the single selected product's
        /// ProLocalId, or to -1 when several products are selected.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalIdProperty =
            DependencyProperty.Register("SelectedLocalId", typeof(int), typeof(ProductList), new UIPropertyMetadata(0, OnSelectedLocalIdChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes, so going from one multi-item
        /// selection to another at -1 raises SelectedLocalIdChanged only once.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductList product = d as ProductList;
            if (product.SelectedLocalIdChanged != null)
            {
                product.SelectedLocalIdChanged(product, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedLocalIdChanged;

        /// <summary>
        /// With exactly one product selected its id is published; with more than one, -1 is
        /// published. When the selection becomes empty neither branch runs and the last id stays.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.listView.SelectedItems.Count == 1 && this.listView.SelectedItem is ShopeeProductSimply)
            {
                ShopeeProductSimply item = this.listView.SelectedItem as ShopeeProductSimply;
                this.SelectedLocalId = item.ProLocalId;
                return;
            }
            if (this.listView.SelectedItems.Count > 1)
            {
                this.SelectedLocalId = -1;
                return;
            }
        }

        /// <summary>
        /// Item双击事件
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        /// <summary>
        /// 双击mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left double-click raises ItemDoubleClick, and only when at least one handler
            // is attached.
            if (e.ChangedButton == MouseButton.Left && ItemDoubleClick != null)
            {
                DependencyObject element = e.OriginalSource as DependencyObject;

                // Walks up from the clicked element to the element that handled the event; a
                // CheckBox on that path means the click was on the selection box, so no item
                // double-click is raised.
                while (element != null && element != e.Source)
                {
                    if (element is CheckBox)
                    {
                        return;
                    }

                    // Content elements such as text runs are not Visuals and
                    // VisualTreeHelper.GetParent throws for them, so their logical Parent is used
                    // instead.
                    if (element is FrameworkContentElement)
                    {
                        element = ((FrameworkContentElement)element).Parent;
                    }
                    else
                    {
                        element = VisualTreeHelper.GetParent(element);
                    }
                }
                ItemDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so both false and the indeterminate null state
            // unselect everything.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 判断产品列表中是否有选中
        /// </summary>
        public bool IsSelected { get { return this.listView.SelectedItems.Count > 0; } }

        /// <summary>
        /// 获取产品列表中选中产品
        /// </summary>
        public ShopeeProductSimply[] SelectedItems
        {
            get
            {
                return this.listView.GetSelectedItems<ShopeeProductSimply>();
            }
            set
            {
                // Replaces the selection rather than adding to it; a null array just clears it.
                this.listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        this.listView.SelectedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 复制系统编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<long> list = new List<long>();
                // ProductId is nullable; selected items that have no product id yet are skipped.
                list.AddRange(this.SelectedItems.Where(p => p.ProductId.HasValue).Select(p => p.ProductId.Value));
                // Ids are joined one per line: for example, two products with ids 11 and 12 put 11
                // and 12 on separate lines. With nothing selected the clipboard is left untouched.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        /// <summary>
        /// 复制产品标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                // Products with a null Subject become empty lines, because string.Join writes null
                // elements as empty strings.
                list.AddRange(this.SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        /// <summary>
        /// 复制系统SKu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                list.AddRange(this.SelectedItems.Select(p => p.Sku));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        /// <summary>
        /// 复制错误信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                // Products without an ErrorMessage give an empty line, so the number of lines
                // equals the number of selected products.
                list.AddRange(this.SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        /// <summary>
        /// 反向选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Only SelectedItems changes inside the loop, not Items, so enumerating Items here
            // stays valid; each item in the list flips between selected and unselected.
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

        /// <summary>
        /// 产品列表GridView 列 显示 设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is seeded with the columns that GetDisplayColumns currently resolves, so
            // it opens with either the saved layout or the defaults.
            var gridConfig = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            gridConfig.Owner = System.Windows.Window.GetWindow(this);
            var result = gridConfig.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit OK (true) saves the layout and
            // forces a full rebuild with it.
            if (result == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, gridConfig.DisplayColumns);
                UpdateVeiwColumns(true);
            }
        }

        /// <summary>
        /// Rebuilds ProductGridView's columns with SelectColumn first, followed by the columns from
        /// GetDisplayColumns. When isRefresh is false and a saved layout is in use, the existing
        /// columns are kept. In every case ErrorColumn is taken out, and it is only put back for
        /// the Failure view.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !this._isCustomDislpayColumn)
            {
                this.ProductGridView.Columns.Clear();
                this.ProductGridView.Columns.Add(this.SelectColumn);
                foreach (var item in this.GetDisplayColumns())
                {
                    this.ProductGridView.Columns.Add(item);
                }
            }
            // Removing it first keeps ErrorColumn from appearing twice and hides it outside the
            // Failure view, even though the default set from GetDisplayColumns includes it.
            this.ProductGridView.Columns.Remove(this.ErrorColumn);
            if (this.View == ProductListView.Failure)
            {
                // Index 4 puts the error column after the select column and three others. With
                // fewer columns present, it is added at the end.
                this.ProductGridView.Columns.Insert(Math.Min(4, this.ProductGridView.Columns.Count), this.ErrorColumn);
            }
        }

        /// <summary>
        /// 获取设置显示列表
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            // Saved entries are matched to the XAML-named columns by name; entries whose name does
            // not resolve to a MultiFonctionGridViewColumn are skipped.
            var gridConfig = GridViewColumnConfig.Read(GridViewConfigKey);
            if (gridConfig != null && gridConfig.Length > 0)
            {
                foreach (var item in gridConfig)
                {
                    MultiFonctionGridViewColumn column = this.FindName(item.Name) as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.Width = item.Width;
                        // The saved filter range is applied only when the entry flags it;
                        // otherwise the column keeps its current range.
                        if (item.IsFilterRange)
                        {
                            column.FilterRange = item.FilterRange;
                        }
                        columns.Add(column);
                    }
                }
                // Set even when no entry resolved; the check below then resets it to false.
                this._isCustomDislpayColumn = true;
            }
            // Also reached when a saved layout exists but none of its names resolve: for example,
            // a config holding two unknown names yields zero columns, and the defaults are used.
            if (columns.Count == 0)// 默认显示所有列表
            {
                this._isCustomDislpayColumn = false;
                if (AppContext.CurrentShop != null && AppContext.CurrentShop.StoreType == (StoreType.GlobalSite))// 全球购商品 修改全球购货号
                {
                    this.GlobalSkuColumn.Header = "全球商品货号";
                    // For global-site shops, the operation and push-site columns come before the
                    // image column in the default order.
                    columns.Add(this.OperationColumn);
                    columns.Add(this.PushSitesColumn);
                }

                columns.Add(this.ImageColumn);

                columns.Add(this.MarksColumn);
                columns.Add(this.ErrorColumn); //默认设置中加载 问题产品列表 
                columns.Add(this.LocalIdColumn);
                columns.Add(this.ProductIdColumn);


                columns.Add(this.SubjectColumn);
                columns.Add(this.CategoryNameColumn);
                columns.Add(this.VariationSkusColumn);
                columns.Add(this.ConditionColumn);
                columns.Add(this.PriceColumn);
                columns.Add(this.StockColumn);
                columns.Add(this.OnlineStatusColumn);
                columns.Add(this.LocalStatusColumn);
                columns.Add(this.UpdateTimeColumn);
                columns.Add(this.OnlineCreateTimeColumn);
                columns.Add(this.OnlineUpdateTimeColumn);
                columns.Add(this.SourceColumn);
                columns.Add(this.GlobalSkuColumn);

            }
            // Applies to saved and default layouts alike: for any shop that is not a global site
            // these two columns are dropped. When AppContext.CurrentShop is null, nothing is
            // removed.
            if (AppContext.CurrentShop != null && AppContext.CurrentShop.StoreType != (StoreType.GlobalSite))
            {
                // 非全球购商户 移除 操作列表
                columns.Remove(this.OperationColumn);
                // 移除 上架站点列表
                columns.Remove(this.PushSitesColumn);
            }
            return columns;
        }

        /// <summary>
        /// Returns the same as the SelectedItems getter.
        /// </summary>
        public ShopeeProductSimply[] GetSelectedItems()
        {
            return this.listView.GetSelectedItems<ShopeeProductSimply>();
        }
        /// <summary>
        /// 检查产品列表中是否有选中 如果没有选中 提示
        /// </summary>
        public bool CheckIsSelected()
        {
            // Unlike IsSelected, an empty selection also shows a prompt to the user before false
            // is returned.
            if (this.listView.SelectedItems.Count > 0)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage("请选择需要操作的产品!");
            return false;
        }

        /// <summary>
        /// 上架失败产品上架按钮事件
        /// </summary>
        public event EventHandler<RoutedEventArgs> PushClick;
        /// <summary>
        /// 上架失败产品列表上架按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Push_Click(object sender, RoutedEventArgs e)
        {
            // Passes on the push button's click with its original sender, so handlers see the
            // button and not this control.
            if (PushClick != null)
            {
                PushClick(sender, e);
            }
        }
        /// <summary>
        /// 快捷键“产品后台详情页面”被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductBackgroundDetails_Click(object sender, RoutedEventArgs e)
        {
            string href = string.Empty;
            // Sites marked Other use the ProductDetailsForAll format and all other sites use
            // ProductDetailsByMy; both take only the shop identity, so no selection is needed.
            if (OnlineShop.ShopSite == ShopSite.Other)
            {
                href = WebUtility.GetHref(HrefFormats.ProductDetailsForAll, OnlineShop.ShopIdentity.ToString());
            }
            else
            {
                href = WebUtility.GetHref(HrefFormats.ProductDetailsByMy, OnlineShop.ShopIdentity.ToString());
            }
            if (href != null)
            {
                WebUtility.OpenUrl(href);
            }

        }
        /// <summary>
        /// 快捷键“产品后台编辑页面”被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductBackgroundEditor_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                string href = string.Empty;
                // Only the first selected product is used, even when several are selected.
                var item = this.listView.GetSelectedItems<ShopeeProductSimply>();
                if (OnlineShop.ShopSite == ShopSite.Other)
                {
                    // ProductId is nullable; for a product without an id, ToString() yields an
                    // empty string, and that goes into the URL.
                    href = WebUtility.GetHref(HrefFormats.ProductParamForAll, item[0].ProductId.ToString(), OnlineShop.ShopIdentity.ToString(), "my");
                }
                else
                {
                    href = WebUtility.GetHref(HrefFormats.ProductParamByMy, item[0].ProductId.ToString(), OnlineShop.ShopIdentity.ToString(), "my");
                }
                if (href != null)
                {
                    WebUtility.OpenUrl(href);
                }
            }
        }
        /// <summary>
        /// 快捷键 商品详情预览 被点击时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TheFrontDetails_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                // Shops whose ShopSite is Other get no preview; otherwise the link is built from
                // the shop identity and the first selected product's id.
                if (OnlineShop.ShopSite != ShopSite.Other) // 非全球购站点
                {
                    ShopeeProductSimply[] item = this.listView.GetSelectedItems<ShopeeProductSimply>();
                    string href = WebUtility.GetHref(HrefFormats.ProdutDetails, OnlineShop.ShopIdentity.ToString(), item[0].ProductId.ToString(), "my");
                    if (href != null)
                    {
                        WebUtility.OpenUrl(href);
                    }

                }
            }
        }
    }
}
