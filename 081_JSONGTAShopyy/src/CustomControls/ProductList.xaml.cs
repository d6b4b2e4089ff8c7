/*
 * WPF user control that shows product summaries in a list view, lets the user choose and persist
 * which grid columns appear, reports the local id of the selected product, and offers clipboard
 * and selection tools. Column layout flows from GridViewColumnConfig.Read through
 * GetDisplayColumns into the grid view via UpdateVeiwColumns, and the settings dialog saves a new
 * layout and then rebuilds the columns. Selection changes set SelectedLocalId, whose change
 * callback raises SelectedLocalIdChanged, while filtering and left double clicks are passed on to
 * the host as events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopyy.CustomControls
{
    /// <summary>
    /// Interaction logic for ProductList.xaml
    /// </summary>
    public partial class ProductList : UserControl
    {
        public static readonly DependencyProperty ProductsProperty = DependencyProperty.Register("Products",
                typeof(IEnumerable<ShopyyProductSimply>), typeof(ProductList), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to 0, and WPF calls the change callback only when the value actually differs,
        /// so selecting another product with the same local id raises no SelectedLocalIdChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalIdProperty = DependencyProperty.Register("SelectedLocalId",
                typeof(Int32), typeof(ProductList), new UIPropertyMetadata(0, OnSelectedLocalIdChanged));
        /// <summary>
        /// Key under which the column layout is saved by Setting_Click and read back by
        /// GetDisplayColumns.
        /// </summary>
        private const string GridViewConfigKey="Shopyy.ProductList";
        /// <summary>
        /// Set by GetDisplayColumns: true when a stored layout matched at least one column,
        /// otherwise false. UpdateVeiwColumns checks it before it calls GetDisplayColumns again.
        /// </summary>
        private bool _isCustomDislpayColumn = false;

        public ProductList()
        {
            InitializeComponent();
        }
        #region event
        /// <summary>
        /// Handlers attach directly to the inner list view, so the host receives its filter
        /// requests unchanged.
        /// </summary>
        public event System.EventHandler<JSON.GTA.Controls.FilterEventArgs> Filter
        {
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }
        #endregion
        #region Property

        public IEnumerable<ShopyyProductSimply> Products
        {
            get { return (IEnumerable<ShopyyProductSimply>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }
        #endregion
        #region GridViewSetting
        /// <summary>
        /// The dialog starts from the columns now in effect. The layout is saved and the grid
        /// rebuilt only when ShowDialog returns true, and a false or null result leaves everything
        /// as it was.
        /// </summary>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            GridViewConfig config = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(
                GridViewColumnConfig.Create(this, this.GetDisplayColumns())));
            config.Owner = Window.GetWindow(this);
            var result = config.ShowDialog();
            if (result ?? false)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, config.DisplayColumns);
                this.UpdateVeiwColumns(true);
            }
        }
        /// <summary>
        /// With isRefresh false, the grid is rebuilt only when the previous layout read found no
        /// stored layout, so a custom layout already applied is kept.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !this._isCustomDislpayColumn)
            {
                // Clearing first keeps column objects from being added a second time, and it keeps
                // SelectColumn as the first column on every rebuild.
                this.ProductGridView.Columns.Clear();
                this.ProductGridView.Columns.Add(SelectColumn);
                foreach (MultiFonctionGridViewColumn column in this.GetDisplayColumns())
                {

                    this.ProductGridView.Columns.Add(column);
                }
            }
        }
        /// <summary>
        /// Stored entries are matched by name with FindName, and entries that don't resolve to a
        /// MultiFonctionGridViewColumn are dropped. Stored order and width are kept. For example,
        /// the stored entries Subject, Price and an unknown name give two columns, Subject then
        /// Price, and the flag is set to true.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            var columnConfigs = GridViewColumnConfig.Read(GridViewConfigKey);
            if (columnConfigs != null && columnConfigs.Length > 0)
            {
                foreach (var column in columnConfigs)
                {
                    if (FindName(column.Name) is MultiFonctionGridViewColumn viewColumn)
                    {
                        viewColumn.Width = column.Width;
                        // A stored filter range replaces the column's own range only when the
                        // entry marks one as set.
                        if (column.IsFilterRange)
                        {
                            viewColumn.FilterRange = column.FilterRange;
                        }
                        columns.Add(viewColumn);
                    }

                }
                this._isCustomDislpayColumn = true;
            }
            if (columns.Count == 0)
            {
                this._isCustomDislpayColumn = false;
                columns.Add(ImageColumn);
                columns.Add(LocalIdColumn);
                columns.Add(ProductIdColumn);
                columns.Add(SubjectColumn);
                columns.Add(CategoryNameColumn);
                columns.Add(StoreCodeColumn);
                columns.Add(PriceColumn);
                columns.Add(StockNumColumn);
                columns.Add(RackStatusColumn);
                columns.Add(LocalStatusColumn);
                columns.Add(LocalUpdateTimeColumn);
                columns.Add(CreateTimeColumn);
                columns.Add(ModifyTimeColumn);
            }


            return columns;
        }
        #endregion
        #region Method
        public void Refresh()
        {
            this.listView.Refresh();
        }
        #endregion
        #region Public Property
        public MultiFonctionListView OwnerListView
        {
            get { return this.listView; }
        }

        /// <summary>
        /// The setter is private, so only the selection handler changes this value.
        /// </summary>
        public int SelectedLocalId
        {
            get { return (int)GetValue(SelectedLocalIdProperty); }
            private set { SetValue(SelectedLocalIdProperty, value); }
        }
        #endregion
        #region SelectedId Changed
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered with ProductList as its owner type, so d here is this
            // control.
            ProductList role = d as ProductList;
            if (role.SelectedLocalIdChanged != null)
            { role.SelectedLocalIdChanged(role, EventArgs.Empty); }
        }
        public event System.EventHandler SelectedLocalIdChanged;
        #endregion
        #region Properties
        public bool IsSelected
        {
            get { return this.listView.SelectedItems.Count > 0; }

        }

        /// <summary>
        /// The getter asks the list view for the selected items as products. The setter clears the
        /// selection first, so assigning null leaves nothing selected.
        /// </summary>
        public ShopyyProductSimply[] SelectedItems
        {
            get
            {
                return this.listView.GetSelectedItems<ShopyyProductSimply>();  
            }
            set
            {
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
        #endregion
        #region ListView Event
        /// <summary>
        /// When one product is selected, the value is its ProLocalId. When several are selected, it
        /// is -1. With nothing selected, the previous value stays as it was.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.listView.SelectedItems.Count == 1 && this.listView.SelectedItem is ShopyyProductSimply)
            {
                ShopyyProductSimply model = this.listView.SelectedItem as ShopyyProductSimply;
                this.SelectedLocalId = model.ProLocalId;
            }
            else if (this.listView.SelectedItems.Count > 1)
            {
                this.SelectedLocalId = -1;
            }
        }
        #endregion

        #region Item_MouseDoubleClick
        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        /// <summary>
        /// Only left double clicks are handled, and only when a handler is attached to
        /// ItemDoubleClick.
        /// </summary>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && this.ItemDoubleClick != null)
            {
                //check box click
                DependencyObject depObject = e.OriginalSource as DependencyObject;
                // The loop walks up from the clicked element to the element that owns the handler.
                // If a CheckBox lies on that path, the double click is ignored, so quick clicks on
                // a row's check box don't open the item. FrameworkContentElement such as text runs
                // are not visuals, so their logical Parent is followed instead.
                while (depObject != null && depObject != e.Source)
                {
                    if (depObject is CheckBox) { return; }
                    if (depObject is FrameworkContentElement) { depObject = ((FrameworkContentElement)depObject).Parent; }
                    else { depObject = VisualTreeHelper.GetParent(depObject); }
                }
                // The sender passed on is the item that raised the event, not this control.
                this.ItemDoubleClick(sender, e);
            }
        }
        #endregion
        #region Tools
        /// <summary>
        /// Each copy tool writes one value per line and does nothing when no item is selected. For
        /// example, ids 101 and 205 become "101", a newline, then "205".
        /// </summary>
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<long> data = new List<long>();
                // ProductId is nullable; selected products without a product ID are skipped.
                data.AddRange(this.SelectedItems.Where(p => p.ProductId.HasValue).Select(p => p.ProductId.Value));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, data));
            }
        }
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> data = new List<string>();
                // string.Join turns a null Subject into an empty line, so line positions still
                // match the selection order.
                data.AddRange(this.SelectedItems.Select(p => p.Subject));

                ClipboardUtility.SetText(string.Join(Environment.NewLine, data));

            }
        }
        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> data = new List<string>();
                data.AddRange(this.SelectedItems.Select(p => p.StoreCode));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, data));
            }
        }

        /// <summary>
        /// Products without an error message give empty lines.
        /// </summary>
        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> data = new List<string>();
                data.AddRange(this.SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, data));
            }
        }
        /// <summary>
        /// Each item in the list view is toggled on its own: items that were selected are removed
        /// from the selection and the rest are added.
        /// </summary>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            foreach (object item in listView.Items)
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
        /// <summary>
        /// The sender is the header check box. An indeterminate state has IsChecked null, which
        /// counts as unchecked and clears the selection.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox header = sender as CheckBox;
            if (header.IsChecked ?? false)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }
        #endregion
    }
}
