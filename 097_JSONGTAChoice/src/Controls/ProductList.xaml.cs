/*
 * Wraps a list view of ChoiceProductSimply items as a reusable product grid with selection,
 * clipboard and column-layout features. Selection changes flow from the inner list into
 * SelectedLocalId, whose change callback raises SelectedLocalIdChanged, while CurrentChanged and
 * Filter are passed straight through to callers. Column layout comes from GetDisplayColumns, which
 * reads a saved configuration under GridViewConfigKey or falls back to a fixed default order.
 * UpdateVeiwColumns rebuilds the grid from that layout on construction, on View changes and after
 * the settings dialog is accepted. Context-menu handlers copy one field of every selected item to
 * the clipboard, one item per line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductList.xaml 的交互逻辑
    /// </summary>
    public partial class ProductList : UserControl
    {
        public ProductList()
        {
            InitializeComponent();
            // A full rebuild runs before CurrentChanged is hooked; View still holds its default
            // here, so the stock column is removed at the end of UpdateVeiwColumns.
            UpdateVeiwColumns(true);
            ListView.Items.CurrentChanged += Items_CurrentChanged;
        }

        #region 属性

        /// <summary>
        /// 视图项改变时发生
        /// </summary>
        public event EventHandler ItemsCurrentChanged;

        /// <summary>
        /// 视图项改变时发生
        /// </summary>
        void Items_CurrentChanged(object sender, EventArgs e)
        {
            // Relays the inner view's CurrentChanged with its original sender, so handlers see the
            // items view rather than this control.
            if (ItemsCurrentChanged != null)
                ItemsCurrentChanged(sender, e);
        }

        /// <summary>
        /// 获取或设置选中的项
        /// </summary>
        public ChoiceProductSimply[] SelectedItems
        {
            get { return listView.GetSelectedItems<ChoiceProductSimply>(); }
            set
            {
                // The setter replaces rather than merges: the selection is cleared first, and a
                // null array leaves nothing selected.
                listView.SelectedItems.Clear();
                if (value!=null)
                {
                    foreach (var item in value)
                        listView.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// 表示是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return listView.SelectedItems.Count>0; }
        }

        /// <summary>
        /// Registered with ProductListView.Default; every change runs OnViewChanged, which lays out
        /// the columns again.
        /// </summary>
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(ProductListView), typeof(ProductList),
                new UIPropertyMetadata(ProductListView.Default, OnViewChanged));

        public ProductListView View
        {
            get { return (ProductListView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// 动态修改视图列
        /// </summary>
        private static void OnViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductList productList = sender as ProductList;
            // Passes false, so a full rebuild happens only when no saved custom layout is in use.
            if (productList != null)
                productList.UpdateVeiwColumns(false);
        }

        /// <summary>
        /// Default 0 means nothing has been picked yet; listView_SelectionChanged sets the single
        /// item's ProLocalId, or -1 for a multi-selection.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalIdProperty =
            DependencyProperty.Register("SelectedLocalId", typeof(int), typeof(ProductList),
                new UIPropertyMetadata(0, OnSelectedLocalIdChanged));

        /// <summary> 
        /// 获取选中的本地Id,若是多选，则本地id为-1
        /// </summary>
        public int SelectedLocalId
        {
            get { return (int)GetValue(SelectedLocalIdProperty); }
            // Private setter: only the selection handler writes it, keeping it in step with the
            // list.
            private set { SetValue(SelectedLocalIdProperty, value); }
        }

        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductList product = d as ProductList;
            // The dependency property system runs this callback only when the value really
            // changes, so picking two items in turn that share a ProLocalId raises no event.
            if (product.SelectedLocalIdChanged != null)
            {
                product.SelectedLocalIdChanged(product, EventArgs.Empty);
            }

        }

        public event EventHandler SelectedLocalIdChanged;
        /// <summary>
        /// Raised by listView_SelectionChanged, with a null sender, when the selection becomes
        /// empty while SelectedLocalId is positive.
        /// </summary>
        public event EventHandler prductsss;

        /// <summary>
        /// Registered with a null default and no change callback.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable<ChoiceProductSimply>), typeof(ProductList),
                new UIPropertyMetadata(null));

        public IEnumerable<ChoiceProductSimply> ItemsSource
        {
            get { return (IEnumerable<ChoiceProductSimply>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only left-button double clicks are handled, and only when a handler is attached.
            if (e.ChangedButton == MouseButton.Left && ItemDoubleClick != null)
            {

                var element = e.OriginalSource as DependencyObject;
                // Walks up from the clicked element to the element that raised the event; a
                // CheckBox on that path means the click toggled a row check box, so no
                // double-click is raised.
                while (element != null && element != e.Source)
                {
                    if (element is CheckBox)
                    {
                        return;
                    }
                    else
                    {
                        // Content elements such as text runs are not visuals, and
                        // VisualTreeHelper.GetParent accepts only Visual or Visual3D, so their
                        // logical parent is used instead.
                        if (element is FrameworkContentElement)
                        {
                            element = ((FrameworkContentElement)element).Parent;
                        }
                        else
                        {
                            element = VisualTreeHelper.GetParent(element);
                        }
                    }
                }
                // Also reached when the walk runs out of parents before meeting e.Source.
                ItemDoubleClick(sender, e);
            }
        }

        public static readonly DependencyProperty CurrentShopProperty =
                DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductList),
                new PropertyMetadata(null));

        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        /// <summary>
        /// Exposes the inner list so callers can work with it directly; the constructor uses it to
        /// hook CurrentChanged.
        /// </summary>
        public ListView ListView
        {
            get { return listView; }
        }

        /// <summary>
        /// Same behaviour as the SelectedItems setter, but accepts any sequence.
        /// </summary>
        public void SetSelectedItems(IEnumerable<ChoiceProductSimply> items)
        {
            listView.SelectedItems.Clear();
            if (items != null)
            {
                foreach (var item in items)
                {
                    listView.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Subscriptions go straight to the inner list's Filter event; this control keeps no
        /// handler list of its own.
        /// </summary>
        public event EventHandler<FilterEventArgs> Filter
        {
            add { listView.Filter += value; }
            remove { listView.Filter -= value; }
        }
        /// <summary>
        /// Key under which Setting_Click saves the column layout and GetDisplayColumns reads it
        /// back.
        /// </summary>
        private const string GridViewConfigKey = "Ali-Choice.ProductList";

        /// <summary>
        /// True when the last GetDisplayColumns call matched at least one saved column;
        /// UpdateVeiwColumns uses it to decide whether a View change may rebuild the grid.
        /// </summary>
        private bool _isCustomDislpayColumn;

        #endregion

        #region 方法

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            listView.Refresh();
        }

        public ChoiceProductSimply[] GetSelectedItems()
        {
            return listView.GetSelectedItems<ChoiceProductSimply>();
        }

        public bool CheckIsSelected()
        {
            if (listView.SelectedItems.Count > 0)
                return true;
            // Shows a prompt on an empty selection, so callers can simply return when this yields
            // false.
            MessageBoxHelper.ShowMessage("请选择要操作的产品");
            return false;
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One selected ChoiceProductSimply stores its ProLocalId; more than one selected item
            // stores -1.
            if (listView.SelectedItems.Count == 1 && listView.SelectedItem is ChoiceProductSimply)
            {
                ChoiceProductSimply selproduct = listView.SelectedItem as ChoiceProductSimply;
                this.SelectedLocalId = selproduct.ProLocalId;
            }
            else if (listView.SelectedItems.Count > 1)
            {
                SelectedLocalId = -1;
            }
            else if (listView.SelectedItems.Count == 0 && SelectedLocalId > 0)
            {
                // Emptying the selection leaves SelectedLocalId at its last value and raises
                // prductsss instead; when the value is 0 or -1 nothing is raised.
                if (prductsss != null) prductsss(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 发起刊登
        /// </summary>
        public event EventHandler PublishPro;

        /// <summary>
        /// 复制商品ID
        /// </summary>
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<long> list = new List<long>();
                // ProductId is nullable; selected items whose id is null are skipped.
                list.AddRange(SelectedItems.Where(p => p.ProductId.HasValue).Select(p => p.ProductId.Value));
                // Example: selected ids 101, null and 103 give the text "101" and "103" on two
                // lines.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 复制商品序号
        /// </summary>
        private void CopySerialNumber_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<int> list = new List<int>();
                // The local ids are copied for every selected item, one per line.
                list.AddRange(SelectedItems.Select(p => p.ProLocalId));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 复制产品标题
        /// </summary>
        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                // A null Subject becomes an empty line, because string.Join writes null elements
                // as empty.
                list.AddRange(SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 复制商品SKUCODE
        /// </summary>
        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                // SkuCodes is taken as one string per product, so each product's codes stay on its
                // own line.
                list.AddRange(SelectedItems.Select(p => p.SkuCodes));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 复制失效原因
        /// </summary>
        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> list = new List<string>();
                // Products without an error message contribute an empty line, because string.Join
                // writes null as empty.
                list.AddRange(SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, list));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        private void ProductBackgroundDetails_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 编辑产品
        /// </summary>
        private void ProductBackgroundEditor_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 反选
        /// </summary>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Each row flips between selected and unselected; with rows A, B and C and only B
            // selected, A and C end up selected and B does not.
            foreach (object item in listView.Items)
            {
                if (listView.SelectedItems.Contains(item))
                    listView.SelectedItems.Remove(item);
                else
                    listView.SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// 自定义列
        /// </summary>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is seeded with the columns GetDisplayColumns resolves now, so it opens on
            // the saved layout or on the default order.
            GridViewConfig configWindow = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            configWindow.Owner = Window.GetWindow(this);
            bool? result = configWindow.ShowDialog();
            if (result == true)
            {
                // Only an accepted dialog is saved; the forced rebuild then re-reads the saved
                // layout.
                GridViewColumnConfig.Save(GridViewConfigKey, configWindow.DisplayColumns);
                UpdateVeiwColumns(true);
            }
        }

        /// <summary>
        /// 更新视图列
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            // Removed first so a repeated call cannot add the column twice.
            gridView.Columns.Remove(ErrorMessageColumn);
            if (View == ProductListView.AuditFailure)
            {
                // Placed at position 4, or appended when fewer columns exist: with 3 columns
                // Math.Min gives 3, with 10 columns it gives 4.
                gridView.Columns.Insert(Math.Min(4, gridView.Columns.Count), ErrorMessageColumn);
            }
            // A full rebuild runs when forced or when no saved layout is in use; it drops the
            // insertion above and puts SelectColumn first, followed by the display columns.
            if (isRefresh || !_isCustomDislpayColumn)
            {
                gridView.Columns.Clear();
                gridView.Columns.Add(SelectColumn);
                foreach (var column in this.GetDisplayColumns())
                {
                    gridView.Columns.Add(column);
                }
            }

            if (View == ProductListView.Default)
            {
                // The default view never shows the stock column, whichever layout was applied.
                gridView.Columns.Remove(IpmSkuStockColmun);
            }
        }

        /// <summary>
        /// Saved entries keep their stored order, and each is matched by name to a column of this
        /// control, which takes its saved width and, when flagged, its filter range; entries named
        /// ErrorMessageColumn or without a matching column are dropped.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> newColumns = new List<MultiFonctionGridViewColumn>();
            GridViewColumnConfig[] columnConfig = GridViewColumnConfig.Read(GridViewConfigKey);
            if (columnConfig != null && columnConfig.Length > 0)
            {
                foreach (var column in columnConfig)
                {
                    if (!column.Name.Equals("ErrorMessageColumn"))
                    {
                        MultiFonctionGridViewColumn mfGridViewCoulmn = this.FindName(column.Name) as MultiFonctionGridViewColumn;
                        if (mfGridViewCoulmn != null)
                        {
                            mfGridViewCoulmn.Width = column.Width;
                            if (column.IsFilterRange)
                            {
                                mfGridViewCoulmn.FilterRange = column.FilterRange;
                            }
                            newColumns.Add(mfGridViewCoulmn);
                        }
                    }
                }
                _isCustomDislpayColumn = true;
            }

            // Falls back to the fixed order when nothing saved matched; a saved layout holding
            // only ErrorMessageColumn, for example, yields no columns, ends here and clears the
            // custom flag.
            if (newColumns.Count == 0)
            {
                _isCustomDislpayColumn = false;
                newColumns.Add(ImageColumn);
                newColumns.Add(SeqIdColumn);
                if (View == ProductListView.AuditFailure)
                {
                    // The error column follows the sequence column only in the AuditFailure view.
                    newColumns.Add(ErrorMessageColumn);
                }
                newColumns.Add(MarksColumn);
                newColumns.Add(SubjectColumn);
                newColumns.Add(CategoryColumn);
                newColumns.Add(PriceColumn);
                newColumns.Add(IpmSkuStockColmun);
                newColumns.Add(OnlineStateColumn);
                newColumns.Add(LocalStateColumn);
                newColumns.Add(AuditStatusColumn);
                newColumns.Add(AuditFailureColumn);
                newColumns.Add(ProductTypeColumn);
                newColumns.Add(DetailSourcesColumn);
                newColumns.Add(UpdateTimeColumn);
                newColumns.Add(SkuCodeColumn);
            }

            return newColumns;
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Header check box: checked selects every row, unchecked clears the selection.
            if (((CheckBox)sender).IsChecked == true)
                listView.SelectAll();
            else
                listView.UnselectAll();
        }

        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies the command parameter's text; Copy_CanExecute has already ruled out a null or
            // empty parameter.
            if (ClipboardUtility.SetText(e.Parameter.ToString()))
                MessageBoxHelper.ShowMessage("复制成功");
            else
                MessageBoxHelper.ShowMessage("复制失败");
        }

        private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disables the copy command when the parameter is null or its text is empty.
            e.CanExecute = e.Parameter != null && !string.IsNullOrEmpty(e.Parameter.ToString());
        }

        #endregion 方法 End
    }
}
