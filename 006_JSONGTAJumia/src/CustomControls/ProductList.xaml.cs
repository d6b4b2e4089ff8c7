/*
 * Wraps a list view of Jumia products with selection tracking, clipboard copy actions, select-all
 * and invert actions, and user-configurable columns. GetDisplayColumns builds the column layout.
 * It reads the configuration saved under GridViewConfigKey, applies the stored widths and filter
 * ranges to the named columns, and falls back to a fixed default set when nothing usable is saved.
 * UpdateVeiwColumns rebuilds the grid from that layout when Products changes and after the
 * settings dialog is accepted. Selection changes are reduced to a single SelectedLocalId, which
 * raises SelectedLocalIdChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Utilities;
using Configuration = JSON.GTA.ControlLibrary.GridViewColumnConfig;
using FilterEventArgs = JSON.GTA.Controls.FilterEventArgs;

namespace JSON.GTA.Jumia.CustomControls
{
    public partial class ProductList : UserControl
    {
        public ProductList()
        {
            InitializeComponent();
        }

        #region 属性和事件
        /// <summary>
        /// Products is registered with OnSelectedSearchItemChanged as its change callback, so
        /// changing Products rebuilds the columns.
        /// </summary>
        public static readonly DependencyProperty ProductsProperty =
                     DependencyProperty.Register("Products", typeof(IEnumerable<JumiaProductSimply>), typeof(ProductList),
                     new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedSearchItemChanged)));

        /// <summary>
        /// Key under which the column configuration is both read and saved; Setting_Click and
        /// GetDisplayColumns must use the same key.
        /// </summary>
        const string GridViewConfigKey = "Jumia.ProductList";
        /// <summary>
        /// Set by GetDisplayColumns: true when a saved configuration produced at least one column,
        /// false when the default set is used.
        /// </summary>
        bool _isCustomDislpayColumn = false;
        /// <summary>
        /// Forwards subscriptions straight to the inner list view, so the handlers are attached to
        /// listView and not to this control.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { listView.Filter += value; }
            remove { listView.Filter -= value; }
        }

        public IEnumerable<JumiaProductSimply> Products
        {
            get { return (IEnumerable<JumiaProductSimply>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }

        /// <summary>
        /// Passes false, so once a saved layout is in use a new Products value no longer rebuilds
        /// the columns; only the default layout is rebuilt each time.
        /// </summary>
        private static void OnSelectedSearchItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as ProductList;
            if (control != null)
            {
                control.UpdateVeiwColumns(false);
            }
        }

        public void Refresh()
        {
            this.listView.Refresh();
        }

        public MultiFonctionListView OwnerListView
        {
            get { return this.listView; }
        }
        #endregion 属性

        #region SelectedLocalIdProperty
        /// <summary>
        /// Defaults to 0. Holds the ProLocalId of the single selected product, or -1 when several
        /// are selected; the setter is private, so only ListView_SelectionChanged writes it.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalIdProperty =
           DependencyProperty.Register("SelectedLocalId",
           typeof(int),
           typeof(ProductList),
           new UIPropertyMetadata(0,
               new PropertyChangedCallback(OnSelectedLocalIdChanged)));
        public int SelectedLocalId
        {
            get
            {
                return (int)GetValue(SelectedLocalIdProperty);
            }
            private set
            {
                SetValue(SelectedLocalIdProperty, value);
            }
        }

        /// <summary>
        /// The dependency system calls this only when the value really changes, so two
        /// multi-selections in a row (both -1) raise just one event.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ProductList;
            if (control.SelectedLocalIdChanged != null)
            {
                control.SelectedLocalIdChanged(control, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Occurs when changes occur to the dependency property <see cref="P:JSON.GTA.Jumia.CustomControls.ProductList.SelectedLocalId" />.
        /// </summary>
        public event EventHandler SelectedLocalIdChanged;

        /// <summary>
        /// Clearing the selection, or a single selected item that is not a JumiaProductSimply,
        /// matches neither branch, so SelectedLocalId keeps its last value.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView.SelectedItems.Count == 1 && listView.SelectedItem is JumiaProductSimply)
            {
                JumiaProductSimply simply = listView.SelectedItem as JumiaProductSimply;
                SelectedLocalId = simply.ProLocalId;
            }
            else if (listView.SelectedItems.Count > 1)
            {
                SelectedLocalId = -1;
            }
        }

        /// <summary>
        /// 列表项被鼠标左键双击时触发，双击发生在 CheckBox 上时不触发
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;

        /// <summary>
        /// Walks from the element actually clicked up to the element the handler is attached to. If
        /// a CheckBox lies on that path the double click is swallowed, so toggling a row's check
        /// box quickly does not count as opening the item.
        /// </summary>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (ItemDoubleClick != null)
                {
                    DependencyObject current = e.OriginalSource as DependencyObject;
                    while (current != null && current != e.Source)
                    {
                        if (current is CheckBox)
                        {
                            return;
                        }
                        // VisualTreeHelper.GetParent accepts only visuals, so content elements
                        // such as a Run inside text are climbed through their logical Parent
                        // instead.
                        if (current is FrameworkContentElement)
                        {
                            current = (current as FrameworkContentElement).Parent;
                        }
                        else
                        {
                            current = System.Windows.Media.VisualTreeHelper.GetParent(current);
                        }
                    }
                    // Also reached when the walk runs out at null without meeting e.Source; the
                    // event is raised in that case too.
                    ItemDoubleClick(sender, e);
                }
            }
        }
        #endregion

        #region 可视对象处理事件

        /// <summary>
        /// IsChecked == true treats the indeterminate null state like unchecked, so that state
        /// clears the whole selection.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var ckbAll = sender as CheckBox;
            if (ckbAll.IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        public bool IsSelected
        {
            get { return listView.SelectedItems.Count > 0; }
        }

        /// <summary>
        /// The setter replaces the whole selection: it clears first, and a null value leaves
        /// nothing selected.
        /// </summary>
        public JumiaProductSimply[] SelectedItems
        {
            get { return listView.GetSelectedItems<JumiaProductSimply>(); }
            set
            {
                listView.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (JumiaProductSimply item in value)
                    {
                        listView.SelectedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each copy action puts one field per selected product on its own line; string.Join turns
        /// a null field into an empty line.
        /// </summary>
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                list.AddRange(SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                list.AddRange(SelectedItems.Select(p => p.Sku));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                list.AddRange(SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
            }
        }

        /// <summary>
        /// Iterates Items, not SelectedItems, so changing the selection inside the loop is allowed.
        /// Each item flips state: with rows A, B and C and only B selected, A and C end up
        /// selected.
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

        /// <summary>
        /// GetDisplayColumns runs here too, so saved widths are applied to the columns before the
        /// dialog shows them. Passing true to UpdateVeiwColumns forces the rebuild even when a
        /// saved layout is already in use.
        /// </summary>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            var win = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            win.Owner = Window.GetWindow(this);
            if (win.ShowDialog() == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, win.DisplayColumns);
                UpdateVeiwColumns(true);
            }
        }
        /// <summary>
        /// Clears and refills the grid. SelectColumn is always inserted first and is not part of
        /// the configurable list.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !_isCustomDislpayColumn)
            {
                ProductGridView.Columns.Clear();
                ProductGridView.Columns.Add(SelectColumn);
                foreach (var cloumn in GetDisplayColumns())
                {
                    ProductGridView.Columns.Add(cloumn);
                }
            }
        }

        /// <summary>
        /// Columns come back in the saved order. Names that FindName cannot resolve to a
        /// MultiFonctionGridViewColumn are skipped, and if none remain the thirteen default columns
        /// are returned instead.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            var list = new List<MultiFonctionGridViewColumn>();
            var configs = Configuration.Read(GridViewConfigKey);
            if (configs != null && configs.Length > 0)
            {
                foreach (var item in configs)
                {
                    var column = this.FindName(item.Name) as MultiFonctionGridViewColumn;
                    if (column is MultiFonctionGridViewColumn)
                    {
                        column.Width = item.Width;
                        // A stored FilterRange is applied only when IsFilterRange is set, so other
                        // columns keep their current range.
                        if (item.IsFilterRange)
                        {
                            column.FilterRange = item.FilterRange;
                        }
                        list.Add(column);
                    }
                }
                // Set before the empty check below, which turns the flag back off when no saved
                // name matched.
                _isCustomDislpayColumn = true;
            }
            if (list.Count == 0)
            {
                _isCustomDislpayColumn = false;
                list.Add(ImageColumn);
                list.Add(LocalIdColumn);
                list.Add(ErrorColumn);
                list.Add(SubjectColumn);
                list.Add(BrandColumn);
                list.Add(ModelColumn);
                list.Add(CategoryNameColumn);
                list.Add(SkuColumn);
                list.Add(PriceColumn);
                list.Add(QuantityColumn);
                list.Add(OnlineStatusColumn);
                list.Add(LocalStatusColumn);
                list.Add(UpdateTimeColumn);
            }
            return list;
        }
        #endregion
    }
}
