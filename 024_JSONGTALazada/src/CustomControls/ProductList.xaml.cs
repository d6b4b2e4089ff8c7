/*
 * Wraps a MultiFonctionListView of LazadaProductSimply rows and manages its grid columns, its
 * selection and its context actions. Columns come from a saved layout under one config key, or
 * from a built-in default set when nothing saved resolves. They are rebuilt at construction, after
 * the settings dialog and, for the default layout only, when View changes; the error column
 * appears only in the PublicFail view. The current selection is turned into SelectedLocalId, which
 * raises SelectedLocalIdChanged. Double-clicks are passed out as ItemDoubleClick, and copy actions
 * put fields of the selected rows on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using JSON.GTA.Controls;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.ControlLibrary;
using FilterEventArgs = JSON.GTA.Controls.FilterEventArgs;
namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductList.xaml 的交互逻辑
    /// </summary>
    public partial class ProductList : UserControl
    {
        #region public DependencyProperty and event

        public static readonly DependencyProperty ProductsProperty =
            DependencyProperty.Register("Products", typeof(IEnumerable<LazadaProductSimply>), typeof(ProductList), new PropertyMetadata(null));

        /// <summary>
        /// Registered under the name "View", not the field's name. It defaults to
        /// ProductListView.Default, and its callback re-applies the columns whenever the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty SelectedSearchItemProperty =
            DependencyProperty.Register("View", typeof(ProductListView), typeof(ProductList), new UIPropertyMetadata(ProductListView.Default, OnSelectedSearchItemChanged));

        /// <summary>
        /// Defaults to 0. WPF calls the change callback only when the stored value actually
        /// differs, so re-selecting a row with the same id raises no event.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalIdProperty =
            DependencyProperty.Register("SelectedLocalId", typeof(int), typeof(ProductList), new UIPropertyMetadata(0, OnSelectedLocalIdChanged));

        #endregion

        #region private varibale

        private const string GridViewConfigKey = "Lazada.ProductList";
        /// <summary>
        /// True only when GetDisplayColumns resolved at least one saved column. While true, a View
        /// change keeps the user's layout instead of rebuilding it.
        /// </summary>
        private bool _isCustomDislpayColumn = false;

        #endregion

        #region ctor

        public ProductList()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the named column fields and FindName
            // only resolve once the XAML is loaded.
            this.UpdateVeiwColumns(true);
        }

        #endregion

        /// <summary>
        /// Subscriptions go straight to the inner list view, so handlers receive its
        /// FilterEventArgs unchanged.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }

        /// <summary>
        /// Product list.
        /// 产品列表
        /// </summary>
        public IEnumerable<LazadaProductSimply> Products
        {
            get { return (IEnumerable<LazadaProductSimply>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }

        /// <summary>
        /// Product list give a view from database.
        /// 产品列表所呈现的视图
        /// </summary>
        public ProductListView View
        {
            get { return (ProductListView)GetValue(SelectedSearchItemProperty); }
            set { SetValue(SelectedSearchItemProperty, value); }
        }

        private static void OnSelectedSearchItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductList list = sender as ProductList;
            if (list != null)
            {
                // Passing false rebuilds the columns only for the default layout. A custom layout
                // just has its error column toggled.
                list.UpdateVeiwColumns(false);
            }
        }

        /// <summary>
        /// 刷新一次；
        /// </summary>
        public void Refresh()
        {
            this.listView.Refresh();
        }

        public MultiFonctionListView OwnerListView
        {
            get { return listView; }
        }

        #region public event/property

        public int SelectedLocalId
        {
            get { return (int)GetValue(SelectedLocalIdProperty); }
            private set { SetValue(SelectedLocalIdProperty, value); }
        }

        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductList list = d as ProductList;

            if (list.SelectedLocalIdChanged != null)
            {
                // The control itself is passed as sender, not the inner list view.
                list.SelectedLocalIdChanged(list, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedLocalIdChanged;

        #endregion

        /// <summary>
        /// One selected product gives its ProLocalId, and two or more give -1. With nothing
        /// selected, or a single non-product item, the previous value is kept; for example,
        /// deselecting everything leaves the last id in place.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView.SelectedItems.Count == 1 && listView.SelectedItem is LazadaProductSimply)
            {
                var product = listView.SelectedItem as LazadaProductSimply;
                SelectedLocalId = product.ProLocalId;
               
            }
            else if (listView.SelectedItems.Count > 1)
            {
                SelectedLocalId = -1;
            }
        }

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;

        /// <summary>
        /// Acts only on the left button and only when someone is subscribed. It walks from the
        /// clicked element up to the element that raised the event.
        /// </summary>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && ItemDoubleClick!=null)
            {
                DependencyObject current = e.OriginalSource as DependencyObject;
                while (current != null && current != e.Source)
                {
                    // A double-click that lands inside a CheckBox is treated as checkbox toggling,
                    // not as opening the item.
                    if (current is CheckBox) { return; }

                    // Content elements such as text runs are not Visuals, so their logical Parent
                    // is followed; VisualTreeHelper.GetParent accepts only visual objects.
                    if (current is FrameworkContentElement)
                    {
                        current = ((FrameworkContentElement)current).Parent;
                    }
                    else
                    {
                        current = VisualTreeHelper.GetParent(current);
                    }
                }

                // Reached only when no CheckBox lay on the path. The original sender and arguments
                // are forwarded.
                ItemDoubleClick(sender, e);
            }
        }

        public bool IsSelected
        {
            get { return listView.SelectedItems.Count > 0; }
        }

        public LazadaProductSimply[] SelectedItems
        {
            get { return listView.GetSelectedItems<LazadaProductSimply>(); }
            // Clears the selection first, so the result is exactly the given items; null simply
            // leaves nothing selected.
            set
            {
                listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (LazadaProductSimply item in value)
                    {
                        listView.SelectedItems.Add(item);
                    }
                }
            }
        }

        #region Copy Properties

        /// <summary>
        /// ProductId is nullable, and selected products that have no product id yet are skipped.
        /// </summary>
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            // Each copy action does nothing when the selection is empty. Otherwise it writes one
            // value per line.
            if (this.IsSelected)
            {
                List<long> productIds = new List<long>();
                productIds.AddRange(SelectedItems.Where(p => p.ProductId.HasValue).Select(p => p.ProductId.Value));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productIds));
            }
        }

        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> productTitles = new List<string>();
                productTitles.AddRange(SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productTitles));
            }
        }

        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> productSkuCodes = new List<string>();
                productSkuCodes.AddRange(SelectedItems.Select(p => p.Sku));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productSkuCodes));
            }
        }

        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> productFailureCauses = new List<string>();
                // Rows with no error still yield a line, because string.Join writes null as empty.
                // Three selected rows with one error give three lines, two of them blank.
                productFailureCauses.AddRange(SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, productFailureCauses));
            }
        }

        #endregion

        #region Select Properties

        /// <summary>
        /// Flips every row: with 5 rows of which 2 are selected, the other 3 end up selected.
        /// </summary>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in listView.Items)
            {
                if (listView.SelectedItems.Contains(item))
                {
                    listView.SelectedItems.Remove(item);
                }
                else
                {
                    listView.SelectedItems.Add(item);
                }
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a CheckBox. Checked selects all rows; unchecked or indeterminate
            // clears the selection.
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            } 
        }
        #endregion

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the columns currently configured, or from the default set
            // when none are saved.
            GridViewConfig config = new GridViewConfig(new System.Collections.ObjectModel.ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            config.Owner = Window.GetWindow(this);
            bool? result = config.ShowDialog();
            if (result == true)
            {
                // Saving must come before the rebuild, since UpdateVeiwColumns reads the layout
                // back from the saved config. Passing true forces the rebuild even when a custom
                // layout is active.
                GridViewColumnConfig.Save(GridViewConfigKey, config.DisplayColumns);
                this.UpdateVeiwColumns(true);
            }
        }



        /// <summary>
        /// When isRefresh is true or the default layout is in use, the columns are rebuilt with
        /// SelectColumn always first. The error column is then placed separately according to View.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !this._isCustomDislpayColumn)
            {
                this.ProductGridView.Columns.Clear();
                this.ProductGridView.Columns.Add(this.SelectColumn);
                foreach (var column in this.GetDisplayColumns())
                {
                    this.ProductGridView.Columns.Add(column);
                }
            }
            // Removed in every case, wherever the display list put it, so that only the insert
            // below decides whether and where it appears.
            this.ProductGridView.Columns.Remove(this.ErrorColumn);
            if (this.View == ProductListView.PublicFail)
            {
                // Index 4 sits after the select, image, local-id and marks columns in the default
                // order; with fewer than four columns present it goes at the end.
                this.ProductGridView.Columns.Insert(Math.Min(4, this.ProductGridView.Columns.Count), this.ErrorColumn);
            }
        }

        /// <summary>
        /// Saved entries are matched by name through FindName and kept in their saved order. Names
        /// with no matching column are skipped, each matched column gets the saved width, and the
        /// filter range is copied only when IsFilterRange is set.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            var displayColumns = JSON.GTA.ControlLibrary.GridViewColumnConfig.Read(GridViewConfigKey);
            if (displayColumns != null && displayColumns.Length > 0)
            {
                foreach (var displayColumn in displayColumns)
                {
                    var column = this.FindName(displayColumn.Name) as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.Width = displayColumn.Width;
                        if (displayColumn.IsFilterRange)
                        {
                            column.FilterRange = displayColumn.FilterRange;
                        }

                        columns.Add(column);
                    }
                }
                // Set as soon as a non-empty config exists, but reset below if none of its names
                // matched.
                _isCustomDislpayColumn = true;
            }

            // Falls back to the default thirteen columns when there is no config or no saved name
            // resolved. For example, a config listing two unknown names ends here with the flag
            // false.
            if (columns.Count == 0)
            {
                _isCustomDislpayColumn = false;
                columns.Add(this.ImageColumn);
                columns.Add(this.LocalIdColumn);
                columns.Add(this.ErrorColumn);
                columns.Add(this.MarksColumn);
                columns.Add(this.ProductIdColumn);
                columns.Add(this.SubjectColumn);
                columns.Add(this.CategoryNameColumn);
                columns.Add(this.BrandColumn);
                columns.Add(this.SkuColumn);
                columns.Add(this.PriceColumn);
                columns.Add(this.StockColumn);
                columns.Add(this.LocalStatusColumn);
                columns.Add(this.UpdateTimeColumn);
            } 
            return columns;
        }
    }
}
