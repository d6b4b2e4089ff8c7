/*
 * A WPF user control that shows ChoiceOrder rows in a list view and keeps a single-item
 * SelectedItem dependency property in step with the list's own selection. A shared flag stops the
 * two change handlers from feeding each other. On initialization the grid columns are built from a
 * saved column layout, read under a fixed key, or from a default set if no saved column applies;
 * the settings dialog rewrites that layout and rebuilds the columns. Click handlers copy order
 * numbers or store codes to the clipboard, pin or unpin orders by sorting on their Stick flag, and
 * store a product-image checkbox through the settings layer.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// OrderList.xaml 的交互逻辑
    /// </summary>
    public partial class OrderList : UserControl
    {
        /// <summary>
        /// Defaults to null; its change callback copies values set from outside into the inner list
        /// view.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(ChoiceOrder), typeof(OrderList),
            new UIPropertyMetadata(null, new PropertyChangedCallback(_onSelectedItemChanged)
            ));

        public static readonly DependencyProperty ItemsSourceProperty =
           DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(OrderList),
           new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to ToBeSearchOrder and is registered without a change callback.
        /// </summary>
        public static readonly DependencyProperty CategoryNameProperty =
            DependencyProperty.Register("CategoryName", typeof(ChoiceCategoryName), typeof(OrderList),
            new UIPropertyMetadata(ChoiceCategoryName.ToBeSearchOrder,null));

        /// <summary>
        /// Reentrancy guard shared by OnSelectedItemChanged and listView_SelectionChanged. While
        /// one of them writes to the other side, the resulting change event sees true and returns,
        /// which prevents endless back-and-forth updates.
        /// </summary>
        bool _isSeftChanged = false;
        /// <summary>
        /// Set to true only when a saved layout produced at least one column, and false when the
        /// default columns were used. UpdateVeiwColumns reads it when it is not forced to refresh.
        /// </summary>
        bool _isCustomDislpayColumn = false;
        /// <summary>
        /// Setting key for the product-image checkbox. The constructor reads it and
        /// ChoiceOrderProductFirstImage_Click writes it.
        /// </summary>
        JSON.GTA.Entity.SettingKeys SettingKeys = JSON.GTA.Entity.SettingKeys.ChoiceOrderProductFirstImage;

        /// <summary>
        /// Key under which the column layout is both read and saved, so the two must stay the same.
        /// </summary>
        const string GridViewConfigKey = "Choice.OrderList";

        public OrderList()
        {
            this.InitializeComponent();
            // Restores the checkbox from the stored setting, passing false as the fallback to
            // ToBoolean.
            _ChoiceOrderProductFirstImage.IsChecked = SettingBLL.CreateInstance().GetSetting(SettingKeys).ToBoolean(false);
        }

        public ChoiceOrder[] SelectedItems
        {
            get { return listView.GetSelectedItems<ChoiceOrder>(); }
            set
            {
                // Replaces the whole selection, and null just clears it. Each Add raises
                // SelectionChanged, so after adding one item SelectedItem is that item, and after
                // adding two or more it becomes null.
                listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        listView.SelectedItems.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// The copy and pin handlers do nothing when this is false.
        /// </summary>
        public Boolean IsSelected { get { return listView.SelectedItems.Count > 0; } }

        public ChoiceOrder SelectedItem
        {
            get { return (ChoiceOrder)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        static void _onSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((OrderList)d).OnSelectedItemChanged((ChoiceOrder)e.NewValue, (ChoiceOrder)e.OldValue);
        }

        protected void OnSelectedItemChanged(ChoiceOrder newValue, ChoiceOrder oldValue)
        {
            // When the change came from listView_SelectionChanged the flag is already true, so the
            // list is not written back to.
            if (!_isSeftChanged)
            {
                _isSeftChanged = true;
                // Assigning the list's SelectedItem replaces any multi-selection with this single
                // row, or clears it when the value is null.
                listView.SelectedItem = this.SelectedItem;
                _isSeftChanged = false;
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ChoiceCategoryName CategoryName
        {
            get { return (ChoiceCategoryName)GetValue(CategoryNameProperty); }
            set { SetValue(CategoryNameProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Runs after the XAML is loaded, so the named columns exist for FindName to find.
            UpdateVeiwColumns(true);
        }

        /// <summary>
        /// When isRefresh is true the columns are always rebuilt. When it is false they are rebuilt
        /// only while the default columns are in use. Both callers here pass true.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !_isCustomDislpayColumn)
            {
                gridView.Columns.Clear();
                // SelectColumn always comes first. The Contains check stops a column from
                // appearing twice, for example when the saved layout names the same column twice.
                gridView.Columns.Add(SelectColumn);
                var dcs = GetDisplayColumns();
                foreach (var item in dcs)
                {
                    if (!gridView.Columns.Contains(item))
                    {
                        gridView.Columns.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each saved entry is matched by name to a column declared in XAML, and names with no
        /// match are skipped. For example, a layout listing "OrderIdColumn" and an unknown name
        /// yields only OrderIdColumn, with its saved width. If no names match, the default columns
        /// are used.
        /// </summary>
        private List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            var dcs = new List<MultiFonctionGridViewColumn>();
            var gvcs = GridViewColumnConfig.Read(GridViewConfigKey);
            if (gvcs != null && gvcs.Length > 0)
            {
                foreach (var gvc in gvcs)
                {
                    var column = this.FindName(gvc.Name) as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.Width = gvc.Width;

                        // The filter range is copied only when the entry is flagged; otherwise the
                        // column keeps its current range.
                        if (gvc.IsFilterRange)
                        {
                            column.FilterRange = gvc.FilterRange;
                        }
                        dcs.Add(column);
                    }
                }
                _isCustomDislpayColumn = true;
            }


            if (dcs.Count == 0)
            {
                _isCustomDislpayColumn = false;
                dcs.Add(IdColumn);
                dcs.Add(ShopNameColumn);
                dcs.Add(OrderIdColumn);
                dcs.Add(MarksColumn);
                dcs.Add(TotalQuantityColumn);
                dcs.Add(TotalAmountColumn);
                dcs.Add(GmtExpirationColumn);
                dcs.Add(OrderStatusColumn);
                dcs.Add(ExpiredDateColumn);
                dcs.Add(OrderTypeColumn);
                dcs.Add(CreatorColumn);
                dcs.Add(SupplierNameColumn);
                dcs.Add(StoreCodeColumn);
                dcs.Add(StoreNameColumn);
                dcs.Add(PreArriveTimeColumn);
                dcs.Add(OrderBeginDateColumn);
            }
            return dcs;
        }

        /// <summary>
        /// Forwards subscriptions to the inner list view, so callers filter rows without touching
        /// it.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { listView.Filter += value; }
            remove { listView.Filter -= value; }
        }

        public void Refresh()
        {
            listView.Refresh();
        }

        void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isSeftChanged)
            {
                _isSeftChanged = true;
                // Only a selection of exactly one row maps to SelectedItem. Zero or several
                // selected rows give null, so multi-select users must read SelectedItems.
                if (listView.SelectedItems.Count == 1)
                {
                    this.SelectedItem = listView.SelectedItem as ChoiceOrder;
                }
                else
                {
                    this.SelectedItem = null;
                }
                _isSeftChanged = false;
            }
        }

        public System.Windows.Controls.ListView OwnerListView
        {
            get { return listView; }
        }

        public event EventHandler<RoutedEventArgs> ColumnHeaderClick;
        /// <summary>
        /// Re-raises the header click with the original sender, so subscribers see the header that
        /// was clicked.
        /// </summary>
        private void listView_ColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            if (ColumnHeaderClick != null)
            {
                ColumnHeaderClick(sender, e);
            }
        }

        private void CopyOrderID_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                // Joins one order number per line, in the order the rows were selected.
                List<string> strs = new List<string>();
                foreach (var item in this.SelectedItems)
                {
                    strs.Add(item.PurchaseOrderNo);
                }
                ClipboardUtility.SetText(string.Join(Environment.NewLine, strs));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                List<string> strs = new List<string>();
                foreach (var item in this.SelectedItems)
                {
                    // Blank store codes are skipped so the text has no empty lines. If every code
                    // is blank, the clipboard gets an empty string and the message still shows.
                    if (!string.IsNullOrWhiteSpace(item.StoreCodes))
                    {
                        strs.Add(item.StoreCodes);
                    }
                }
                ClipboardUtility.SetText(string.Join(Environment.NewLine, strs));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The current columns, saved or default, seed the dialog. The layout is saved and
            // rebuilt only when the dialog returns true.
            var dcs = this.GetDisplayColumns();
            var scc = new GridViewConfig(new System.Collections.ObjectModel.ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, dcs)));
            scc.Owner = Window.GetWindow(this);
            if (scc.ShowDialog() == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, scc.DisplayColumns);
                UpdateVeiwColumns(true);
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // A checked box selects every row; unchecked or indeterminate (null) clears the
            // selection.
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void OrderStick_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                foreach (var item in this.SelectedItems)
                {
                    // Descending on Stick puts pinned rows (true) above the others (false). Column
                    // sort markers and earlier sort descriptions are cleared so Stick is the only
                    // sort key and no header shows a stale sort.
                    item.Stick = true;
                }
                ClearColumnsSort();
                listView.Items.SortDescriptions.Clear();
                listView.Items.SortDescriptions.Add(new SortDescription("Stick", ListSortDirection.Descending));
            }
        }

        private void ClearColumnsSort()
        {
            // The null checks let this run before the grid's columns exist.
            if (gridView != null && gridView.Columns != null)
            {
                foreach (var gvc in gridView.Columns)
                {
                    var column = gvc as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.SortDirection = null;
                    }
                }
            }
        }

        private void CancelStick_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsSelected)
            {
                foreach (var item in this.SelectedItems)
                {
                    // Uses the same Stick sort as pinning, so unpinned rows drop back below the
                    // pinned ones.
                    item.Stick = false;
                }
                ClearColumnsSort();
                listView.Items.SortDescriptions.Clear();
                listView.Items.SortDescriptions.Add(new SortDescription("Stick", ListSortDirection.Descending));
            }
        }

        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            // The text block's Tag holds the value to copy.
            ClipboardUtility.SetText((sender as System.Windows.Controls.TextBlock).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void ChoiceOrderProductFirstImage_Click(object sender, RoutedEventArgs e)
        {
            // The handler flips IsChecked itself, then saves the new state as its string form,
            // such as "True".
            _ChoiceOrderProductFirstImage.IsChecked = !_ChoiceOrderProductFirstImage.IsChecked;
            SettingBLL.CreateInstance().SaveSetting(SettingKeys, _ChoiceOrderProductFirstImage.IsChecked.ToString());
        }
    }
}
