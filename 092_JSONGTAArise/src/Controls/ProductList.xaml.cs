/*
 * Code-behind for a list control of AriseProductSimply items that wraps a ListView (listView) and
 * its GridView (gridView). GetDisplayColumns picks the visible columns, preferring a layout saved
 * under GridViewConfigKey and falling back to a fixed default set. UpdateVeiwColumns rebuilds the
 * grid from that list at construction and after the settings dialog, and adds the error-message
 * column when View is PublicFail. Selection changes feed the SelectedLocalId dependency property
 * and forwarded events. The context-menu handlers copy fields of the selected items to the
 * clipboard or open product pages in a browser.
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
using System.Collections.ObjectModel;

using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.BLL;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Arise.Controls
{
    public partial class ProductList
    {
        /// <summary>
        /// Key under which the column layout is read and saved through GridViewColumnConfig.
        /// </summary>
        private const string GridViewConfigKey = "Arise.ProductList";
        /// <summary>
        /// GetDisplayColumns sets this to true when a saved layout supplied at least one matching
        /// column, and to false when the default set was used. UpdateVeiwColumns reads it to decide
        /// whether a View change may rebuild the columns.
        /// </summary>
        private bool _isCustomDislpayColumn = false;

        public ProductList()
        {
            InitializeComponent();
            // Passing true forces a full column build, so the grid has columns before first
            // display whatever the saved layout.
            UpdateVeiwColumns(true);
            // Forwards changes of the items view's current item to ItemsCurrentChanged
            // subscribers, with the items view as sender.
            listView.Items.CurrentChanged += Items_CurrentChanged;
        }

        public event EventHandler ItemsCurrentChanged;

        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            if (ItemsCurrentChanged != null)
            {
                ItemsCurrentChanged(sender, e);
            }
        }



        public AriseProductSimply[] SelectedItems
        {
            get
            {
                return listView.GetSelectedItems<AriseProductSimply>();
            }
            // Setting replaces the whole selection, and a null value leaves nothing selected.
            set
            {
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
        /// 是否选择产品
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return listView.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// 定发布产品列表数据显示
        /// </summary>
        public ProductListView View
        {
            get
            {
                return (ProductListView)GetValue(ViewProperty);
            }
            set
            {
                SetValue(ViewProperty, value);
            }
        }

        /// <summary>
        /// 定发布产品列表数据显示
        /// </summary>
        public static readonly DependencyProperty ViewProperty =
          DependencyProperty.Register(
          "View",
          typeof(ProductListView),
          typeof(ProductList),
          new UIPropertyMetadata(ProductListView.Default, OnViewChanged));

        /// <summary>
        /// A View change re-runs the column update without forcing a rebuild. A saved custom layout
        /// therefore stays, and only the error-message column is added or left out.
        /// </summary>
        private static void OnViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductList self = sender as ProductList;
            if (self != null)
            {
                self.UpdateVeiwColumns(false);
            }
        }

        /// <summary>
        /// Holds the ProLocalId of the single selected product, or -1 when several are selected. It
        /// keeps its previous value when the selection becomes empty. Only
        /// listView_SelectionChanged writes it.
        /// </summary>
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

        public static readonly DependencyProperty SelectedLocalIdProperty =
            DependencyProperty.Register(
            "SelectedLocalId",
            typeof(int),
            typeof(ProductList),
            new UIPropertyMetadata(0, OnSelectedLocalIdChanged));

        /// <summary>
        /// The dependency property calls this only when the value actually changes. Going from two
        /// to three selected items (-1 to -1) therefore does not raise SelectedLocalIdChanged.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as ProductList;
            if (s.SelectedLocalIdChanged != null)
            {
                s.SelectedLocalIdChanged(s, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedLocalIdChanged;

        public IEnumerable<AriseProductSimply> ItemsSource
        {
            get
            {
                return (IEnumerable<AriseProductSimply>)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Registered with no change callback, so setting it runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
            "ItemsSource",
            typeof(IEnumerable<AriseProductSimply>),
            typeof(ProductList),
            new UIPropertyMetadata((PropertyChangedCallback)null));

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only left-button double clicks are handled, and only when ItemDoubleClick has a
            // subscriber.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (ItemDoubleClick != null)
                {
                    // Walks from the clicked element up to the element the handler is attached to.
                    // A CheckBox anywhere on that path cancels the event, so double clicks on a
                    // check box never reach ItemDoubleClick.
                    DependencyObject ele = e.OriginalSource as DependencyObject;
                    while (ele != null && ele != e.Source)
                    {
                        if (ele is CheckBox) return;
                        // Content elements are not in the visual tree, so their logical Parent is
                        // followed instead of VisualTreeHelper.
                        if (ele is FrameworkContentElement)
                        {
                            ele = ((FrameworkContentElement)ele).Parent;
                        }
                        else
                        {
                            ele = VisualTreeHelper.GetParent(ele);
                        }
                    }
                    ItemDoubleClick(sender, e);
                }
            }
        }

        /// <summary>
        /// 当前选择的店铺（定发布）
        /// </summary>
        public OnlineShop CurrentShop
        {
            get
            {
                return (OnlineShop)base.GetValue(CurrentShopProperty);
            }
            set
            {
                base.SetValue(CurrentShopProperty, value);
            }
        }

        /// <summary>
        /// 当前选择的店铺（定发布）
        /// </summary>
        public static readonly DependencyProperty CurrentShopProperty =
          DependencyProperty.Register(
          "CurrentShop",
          typeof(OnlineShop),
          typeof(ProductList), new PropertyMetadata(null));

        /// <summary>
        /// 设置选定的产品
        /// </summary>
        /// <param name="items"></param>
        public void SetSelectedItems(IEnumerable<AriseProductSimply> items)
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

        public ListView ListView
        {
            get
            {
                return listView;
            }
        }

        /// <summary>
        /// 绑定复制内容命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The copy command is enabled only when its parameter has non-empty text, which lets
            // Copy_Executed call ToString on it directly.
            e.CanExecute = e.Parameter != null && !string.IsNullOrEmpty(e.Parameter.ToString());
        }
        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The message shown depends on the success result that ClipboardUtility.SetText
            // returns.
            if (ClipboardUtility.SetText(e.Parameter.ToString()))
            {
                MessageBoxHelper.ShowMessage("复制成功");
            }
            else
            {
                MessageBoxHelper.ShowMessage("复制失败");
            }
        }

        /// <summary>
        /// 选择所有产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The header check box drives select-all and unselect-all; the cast expects the sender
            // to be a CheckBox.
            if ((sender as CheckBox).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With one product selected its ProLocalId is published. Selecting a product with id
            // 57 sets SelectedLocalId to 57, and adding a second selection then sets it to -1.
            if (listView.SelectedItems.Count == 1
                && listView.SelectedItem is AriseProductSimply)
            {
                //设置当前选择行子标题的产品详细属性内容
                AriseProductSimply item = listView.SelectedItem as AriseProductSimply;
                SelectedLocalId = item.ProLocalId;
            }
            else if (listView.SelectedItems.Count > 1)
            {
                SelectedLocalId = -1;
            }
            else if (listView.SelectedItems.Count == 0)
            {
                // prductsss fires only when the previous single selection had a positive id, and
                // only when a handler is attached.
                if (SelectedLocalId > 0)
                {
                    if (prductsss != null) prductsss(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Subscriptions pass straight through to the inner listView, so that control does the
        /// filtering.
        /// </summary>
        public event EventHandler<JSON.GTA.Controls.FilterEventArgs> Filter
        {
            add { listView.Filter += value; }
            remove { listView.Filter -= value; }
        }
        public event EventHandler prductsss;


        public void Refresh()
        {
            listView.Refresh();
        }

        /// <summary>
        /// Swaps an item in the selection only if the old one was selected, so a replaced object
        /// stays selected. Otherwise the selection is left unchanged.
        /// </summary>
        public void ReplaceSelectedItems(AriseProductSimply oldValue, AriseProductSimply newValue)
        {
            if (listView.SelectedItems.Contains(oldValue))
            {
                listView.SelectedItems.Remove(oldValue);
                listView.SelectedItems.Add(newValue);
            }
        }

        public AriseProductSimply[] GetSelectedItems()
        {
            return listView.GetSelectedItems<AriseProductSimply>();
        }

        /// <summary>
        /// Unlike IsSelected, this shows a message asking the user to pick products when nothing is
        /// selected.
        /// </summary>
        public bool CheckIsSelected()
        {
            if (listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要操作的产品");
                return false;
            }
        }

        /// <summary>
        /// 设置列表显示的列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts with the columns currently in effect. On OK the chosen columns are
            // saved and the grid is rebuilt from the saved layout.
            GridViewConfig win = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            win.Owner = Window.GetWindow(this);
            if (win.ShowDialog() == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, win.DisplayColumns);

                // true forces the rebuild even when a custom layout was already in use.
                UpdateVeiwColumns(true);
            }
        }

        private void UpdateVeiwColumns(bool isRefresh)
        {
            // ErrorMessageColumn is removed first so it never sits in the grid twice; it is
            // re-inserted below at index 4 only for the PublicFail view, or at the end with fewer
            // columns present.
            gridView.Columns.Remove(ErrorMessageColumn);
            // A saved column layout is kept on a plain View change; only an explicit refresh or
            // the default layout rebuilds the columns.
            if (isRefresh || !_isCustomDislpayColumn)
            {
                gridView.Columns.Clear();
                gridView.Columns.Add(SelectColumn);
                foreach (MultiFonctionGridViewColumn item in GetDisplayColumns())
                {
                    gridView.Columns.Add(item);
                }
            }
            // The Contains check stops a second copy when the default PublicFail layout already
            // holds the column. For example, a custom layout of two columns gives Select plus two
            // columns, so the error column goes in at Math.Min(4, 3) = 3, the end.
            if (View == ProductListView.PublicFail && !gridView.Columns.Contains(ErrorMessageColumn))
            {
                gridView.Columns.Insert(Math.Min(4, gridView.Columns.Count), ErrorMessageColumn);
            }
        }

        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            // Each saved entry is matched to a named column of this control through FindName, and
            // names with no match are ignored. The saved width and, when IsFilterRange is set, the
            // filter range are applied to the existing column object.
            GridViewColumnConfig[] configs = GridViewColumnConfig.Read(GridViewConfigKey);
            if (configs != null && configs.Length > 0)
            {
                foreach (GridViewColumnConfig config in configs)
                {
                    // The error column is never taken from the saved layout; UpdateVeiwColumns
                    // adds it depending on View.
                    if (config.Name.Equals("ErrorMessageColumn"))
                    {
                        continue;
                    }
                    MultiFonctionGridViewColumn column = FindName(config.Name) as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.Width = config.Width;
                        if (config.IsFilterRange)
                        {
                            column.FilterRange = config.FilterRange;
                        }
                        columns.Add(column);
                    }
                }
                _isCustomDislpayColumn = true;
            }
            // Falls back to the fixed order when nothing was saved or no saved name matched a
            // column. For PublicFail the error column then sits right after SeqIdColumn.
            if (columns.Count == 0)
            {
                _isCustomDislpayColumn = false;
                columns.Add(ImageColumn);
                columns.Add(SeqIdColumn);
                if (View == ProductListView.PublicFail)
                {
                    columns.Add(ErrorMessageColumn);
                }
                columns.Add(MarksColumn);
                columns.Add(SubjectColumn);
                columns.Add(CategoryColumn);
                columns.Add(PriceColumn);
                columns.Add(DisPriceColumn);
                columns.Add(IpmSkuStockColmun);
                columns.Add(OnlineStateColumn);
                columns.Add(LocalStateColumn);
                columns.Add(UpdateTimeColumn);
                columns.Add(SkuCodeColumn);
                columns.Add(IsVideoColumn);
                columns.Add(MarketImageInfosColumn);
            }
            return columns;
        }


        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {

            if (IsSelected)
            {
                List<string> names = new List<string>();
                // Writes one line per selected product, joined with the platform newline.
                names.AddRange(SelectedItems.Select(p => p.SkuCodes));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, names));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }
        private void CopyProductId_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<long> names = new List<long>();
                // ProductId is nullable; selected products without an id are skipped.
                names.AddRange(SelectedItems.Where(p => p.ProductId.HasValue).Select(p => p.ProductId.Value));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, names));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }
        private void CopyCauseofFailure_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> names = new List<string>();
                // A product whose ErrorMessage is null contributes an empty line, because
                // string.Join treats null as empty.
                names.AddRange(SelectedItems.Select(p => p.ErrorMessage));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, names));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void CopyProductSource_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
            }
        }

        private void CopyTitle_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<string> names = new List<string>();
                names.AddRange(SelectedItems.Select(p => p.Subject));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, names));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        /// <summary>
        /// 商品后台详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductBackgroundDetails_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var data = listView.GetSelectedItems<AriseProductSimply>();
                // Only the first selected product is opened, and only when GetHref returns a URL.
                string url = WebUtility.GetHref(HrefFormats.AriseProductDetail, data[0].ProductId.ToString());
                if (url != null)
                {
                    WebUtility.OpenUrl(url);
                }
            }
        }

        /// <summary>
        /// 商品后台编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductBackgroundEditor_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                var data = listView.GetSelectedItems<AriseProductSimply>();
                // Same pattern as the details page, using the edit-page format.
                string url = WebUtility.GetHref(HrefFormats.AriseEditProduct, data[0].ProductId.ToString());
                if (url != null)
                {
                    WebUtility.OpenUrl(url);
                }
            }
        }

        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Toggles each entry of listView.Items: selected items are removed from the selection
            // and the rest are added.
            foreach (object item in this.listView.Items)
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

        public event EventHandler PublishPro;


        private void PublishPro_Click(object sender, RoutedEventArgs e)
        {
            PublishPro(sender, e);
        }
        /// <summary>
        /// Recursively collects visual descendants of type T. The name filter applies only to the
        /// direct children of obj, because the recursive calls pass an empty name and accept every
        /// deeper T. For example, GetChildObjects&lt;CheckBox&gt;(grid, "a") returns child
        /// CheckBoxes named "a" plus every CheckBox further down.
        /// </summary>
        public List<T> GetChildObjects<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
                    if (((T)child).Name == name || string.IsNullOrEmpty(name))
                    {
                        childList.Add((T)child);
                    }
                }
                childList.AddRange(GetChildObjects<T>(child, ""));
            }
            return childList;
        }

        private void CopySerialNumber_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected)
            {
                List<int> names = new List<int>();
                // Copies the local ids (ProLocalId), not the online ProductId values that
                // CopyProductId_Click copies.
                names.AddRange(SelectedItems.Select(p => p.ProLocalId));
                ClipboardUtility.SetText(string.Join(Environment.NewLine, names));
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }
    }
}
