/*
 * Shows TikTok products in a list with a configurable grid of columns and turns the list's
 * selection into events and properties for the host. The column set is read from a saved layout
 * under GridViewConfigKey, or falls back to a fixed default order. The View property decides
 * whether the error message column appears. Selecting exactly one product publishes its Id through
 * SelectedLocalId, selecting several publishes -1, and emptying a selection that held one positive
 * Id raises prductsss. Context menu handlers copy fields of the selected products to the
 * clipboard, and helpers let callers read, set, invert or replace the selection.
 */
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using JSON.GTA.Utilities;
using System.Collections.ObjectModel;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using FilterEventArgs = JSON.GTA.Controls.FilterEventArgs;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// Interaction logic for ProductList.xaml
    /// </summary>
    public partial class ProductList : UserControl
    {
        #region Attribute

        /// <summary>
        /// Key under which GridViewColumnConfig saves and reads this list's column layout.
        /// </summary>
        private const string GridViewConfigKey = "Arise.ProductList";
        /// <summary>
        /// GetDisplayColumns sets this to true when a saved layout was read and to false when it
        /// falls back to the defaults. UpdateVeiwColumns reads it to decide whether a View change
        /// rebuilds all columns.
        /// </summary>
        private bool _isCustomDislpayColumn = false;

        #endregion

        #region Ctor
        public ProductList()
        {
            InitializeComponent();

            // Passing true forces a full column rebuild whether or not a saved layout exists.
            UpdateVeiwColumns(true);
            listView.Items.CurrentChanged += Items_CurrentChanged;
        }
        #endregion

        #region 事件

        /// <summary>
        /// 监听当前选中的节点发生改变
        /// </summary>
        public event EventHandler ItemsCurrentChanged;

        #endregion

        /// <summary>
        /// The handler is forwarded with the original sender, which is the list's item collection
        /// and not this control.
        /// </summary>
        void Items_CurrentChanged(object sender, EventArgs e)
        {
            if (this.ItemsCurrentChanged != null)
                this.ItemsCurrentChanged(sender, e);
        }

        /// <summary>
        /// 选中的元素
        /// </summary>
        public TikTokProductSimply[] SelectedItems
        {
            get { return listView.GetSelectedItems<TikTokProductSimply>(); }
            set
            {
                // Clearing first makes the selection equal exactly the given items, and a null
                // value leaves nothing selected.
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
        /// 获取或设置一个值，该值指示当前是否有选中项目
        /// </summary>
        public bool IsSelected
        {
            get { return this.listView.SelectedItems.Count > 0; }
        }

        /// <summary>
        /// 获取或设置商品列表显示状态内容
        /// </summary>
        public ProductListView View
        {
            get { return (ProductListView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// The default is ProductListView.Default. Each change rebuilds the columns through
        /// OnViewChanged.
        /// </summary>
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            "View"
            , typeof(ProductListView)
            , typeof(ProductList)
            , new UIPropertyMetadata(ProductListView.Default, OnViewChanged)
        );

        private static void OnViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductList c = sender as ProductList;

            // Passing false means that with a saved layout only the error message column is
            // toggled, and with the default layout the whole column set is rebuilt.
            if (c != null) c.UpdateVeiwColumns(false);
        }

        /// <summary>
        /// 列表中选中的产品
        ///</summary>
        public int SelectedLocalId
        {
            get { return (int)GetValue(SelectedLocalIdProperty); }
            // Only listView_SelectionChanged writes this value. It holds the product Id for a
            // single selection and -1 for several, and it keeps its last value when the selection
            // becomes empty.
            private set { SetValue(SelectedLocalIdProperty, value); }
        }

        public static readonly DependencyProperty SelectedLocalIdProperty = DependencyProperty.Register(
                 "SelectedLocalId"
                , typeof(int)
                , typeof(ProductList)
                , new UIPropertyMetadata(0, OnSelectedLocalIdChanged)
            );

        /// <summary>
        /// A dependency property calls this only when its value actually changes, so selecting two
        /// products with the same Id one after the other raises SelectedLocalIdChanged once.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductList c = d as ProductList;

            if (c.SelectedLocalIdChanged != null)
                c.SelectedLocalIdChanged(c, EventArgs.Empty);
        }

        /// <summary>
        /// 通知选择的产品发生改变
        /// </summary>
        public event EventHandler SelectedLocalIdChanged;
        public event EventHandler prductsss;
        public IEnumerable<TikTokProductSimply> ItemsSource
        {
            get
            {
                return (IEnumerable<TikTokProductSimply>)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Registered without a change callback, so no code in this class reacts when a new source
        /// is set.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable<TikTokProductSimply>), typeof(ProductList), new UIPropertyMetadata(null));

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        /// <summary>
        /// Only the left button counts. The loop walks up from the clicked element to the element
        /// that handled the event, and if it passes through a CheckBox the double click is not
        /// forwarded. Ticking a row's check box twice in quick succession therefore does not raise
        /// ItemDoubleClick.
        /// </summary>
        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DependencyObject dObject = e.OriginalSource as DependencyObject;
                //循环
                while (dObject != null && dObject != e.Source)
                {
                    if (dObject is CheckBox)
                    {
                        return;
                    }
                    else if (dObject is FrameworkContentElement)
                    {
                        // Content elements such as a Run are not visuals, so
                        // VisualTreeHelper.GetParent cannot be used on them. Their logical Parent
                        // is followed instead.
                        dObject = (dObject as FrameworkContentElement).Parent;
                    }
                    else
                    {
                        dObject = VisualTreeHelper.GetParent(dObject);
                    }
                }

                if (ItemDoubleClick != null)
                {
                    ItemDoubleClick(sender, e);
                }
            }
        }

        #region 当前店铺

        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductList), new PropertyMetadata(null));

        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set
            {
                SetValue(CurrentShopProperty, value);
            }
        }

        #endregion

        public ListView ListView
        {
            get { return listView; }
        }

        /// <summary>
        /// Behaves like the SelectedItems setter: the selection is cleared first, and null leaves
        /// it empty.
        /// </summary>
        public void SetSelectedItems(IEnumerable<TikTokProductSimply> items)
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

        private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when the parameter has a non-empty string form, so
            // Copy_Executed can call ToString on it.
            e.CanExecute = e.Parameter != null && !string.IsNullOrEmpty(e.Parameter.ToString());
        }

        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (ClipboardUtility.SetText(e.Parameter.ToString()))
            {
                MessageBoxHelper.ShowMessage("复制成功");
            }
            else
            {
                MessageBoxHelper.ShowMessage("复制失败");
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate check box (IsChecked null) is treated as unchecked and unselects
            // every item.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // For example, selecting the product with Id 7 sets 7, adding a second product sets
            // -1, and clearing the selection then leaves -1 and does not raise prductsss.
            if (this.listView.SelectedItems.Count == 1 && this.listView.SelectedItem is TikTokProductSimply)
            {

                TikTokProductSimply p = this.listView.SelectedItem as TikTokProductSimply;
                this.SelectedLocalId = p.Id;
            }
            else if (this.listView.SelectedItems.Count > 1)
            {

                this.SelectedLocalId = -1;

            }
            else if ((this.listView.SelectedItems.Count == 0) && (this.SelectedLocalId > 0))
            {
                // This raises prductsss, when a handler is attached, only when an Id above 0 was
                // selected before. A selection that goes from -1 to empty does not raise it.
                if (prductsss != null) prductsss(null, EventArgs.Empty);

            }
        }


        public event EventHandler<FilterEventArgs> Filter
        {
            // Subscribers are attached directly to the inner list's Filter event, so filtering is
            // done by that list.
            add { this.listView.Filter += value; }
            remove { this.listView.Filter -= value; }
        }

        public void Refresh()
        {
            this.listView.Refresh();
        }

        /// <summary>
        /// Nothing happens when oldValue is not selected. Otherwise newValue takes its place in the
        /// selection.
        /// </summary>
        public void ReplaceSelectedItems(TikTokProductSimply oldValue, TikTokProductSimply newValue)
        {
            if (this.listView.SelectedItems.Contains(oldValue))
            {
                this.listView.SelectedItems.Remove(oldValue);
                this.listView.SelectedItems.Add(newValue);
            }
        }

        public TikTokProductSimply[] GetSelectedItems()
        {
            return this.listView.GetSelectedItems<TikTokProductSimply>();
        }
        /// <summary>
        /// 校验是否选择了要操作的产品
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSelected()
        {
            if (listView.SelectedItems.Count > 0)
            {
                return true;
            }
            // The user is shown a message only on the false path, so callers just return when this
            // fails.
            MessageBoxHelper.ShowMessage("请选择要操作的产品");
            return false;
        }


        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the columns currently chosen for display. On OK the result is
            // saved under GridViewConfigKey and the grid is rebuilt with a full refresh.
            // Cancelling leaves the layout untouched.
            GridViewConfig config = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, this.GetDisplayColumns())));
            config.Owner = Window.GetWindow(this);
            if (config.ShowDialog() == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, config.DisplayColumns);
                UpdateVeiwColumns(true);
            }
        }

        private void UpdateVeiwColumns(bool isRefresh)
        {
            // Removing the error column first keeps it from appearing twice. Index 5 is the slot
            // after SelectColumn, ImageColumn, SeqIdColumn, MarksColumn and SubjectColumn in the
            // default order.
            this.gridView.Columns.Remove(ErrorMessageColumn);
            if (this.View == ProductListView.PublicFail)
            {
                gridView.Columns.Insert(5, ErrorMessageColumn);
            }

            // _isCustomDislpayColumn still holds the result of the previous GetDisplayColumns call
            // here. A rebuild clears the insert above: the default list adds the error column
            // again for PublicFail, and a saved layout leaves it out.
            if (isRefresh || !_isCustomDislpayColumn)
            {
                gridView.Columns.Clear();
                gridView.Columns.Add(SelectColumn);
                foreach (var item in GetDisplayColumns())
                {
                    gridView.Columns.Add(item);
                }
            }
        }

        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> list = new List<MultiFonctionGridViewColumn>();

            // Saved entries are matched by name to the columns declared on this control, in saved
            // order. Names that match nothing, and the error message column, are skipped. Width
            // and filter range are written onto the matched column objects themselves.
            var columns = GridViewColumnConfig.Read(GridViewConfigKey);
            if (columns != null && columns.Length > 0)
            {
                foreach (var item in columns)
                {
                    if (!(item.Name.Equals("ErrorMessageColumn")))
                    {
                        MultiFonctionGridViewColumn column = this.FindName(item.Name) as MultiFonctionGridViewColumn;
                        if (column != null)
                        {
                            column.Width = item.Width;
                            if (item.IsFilterRange)
                            {
                                column.FilterRange = item.FilterRange;
                            }
                            list.Add(column);
                        }
                    }
                }
                // This is set for any non-empty saved array, even one where nothing matched. The
                // check below resets it to false in that case.
                _isCustomDislpayColumn = true;
            }

            // Fallback order used when no saved column could be matched. The error message column
            // goes after the subject only for PublicFail.
            if (list.Count == 0)
            {
                _isCustomDislpayColumn = false;
                list.Add(ImageColumn);
                list.Add(SeqIdColumn);
                list.Add(MarksColumn);
                list.Add(SubjectColumn);

                if (this.View == ProductListView.PublicFail)
                {
                    list.Add(ErrorMessageColumn);
                }
                list.Add(BrandColumn);
                list.Add(CategoryColumn);
                list.Add(PriceColumn);
                list.Add(InventoryColumn);
                list.Add(OnlineStatusColumn);
                list.Add(LocalStateColumn);
                list.Add(SourceColumn);
                list.Add(SkuCodeColumn);
                list.Add(IsVideoColumn);
                list.Add(UpdateTimeColumn);
                list.Add(LocalCreateTimeColumn);
                list.Add(ProductIdColumn);
                list.Add(WeightColumn);
                list.Add(GmtModifiedColumn);
                list.Add(GmtCreateColumn);
            }

            return list;
        }
        /// <summary>
        /// 反选列表中的产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Only SelectedItems changes while Items is walked, and each item's state is flipped.
            // For example, with three items and only the first selected, the second and third end
            // up selected.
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
        public event EventHandler PublishPro;
        private void PublishPro_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the click's sender and arguments unchanged to the PublishPro subscribers.
            PublishPro(sender, e);
        }
        /// <summary>
        /// 获取指定的子对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public List<T> GetChildObjects<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            // Walks the visual tree depth first. Only the direct children of obj are matched
            // against name; the recursive call passes an empty name, so every deeper descendant of
            // type T is included. A null or empty name returns all descendants of type T.
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= (System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1); i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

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


        private void CopyProductHeader_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelected())
            {
                // The menu item's Tag chooses the field: "1" OnlineId, "2" the local Id, "3"
                // Subject, "4" SkuCode, "5" ErrorMessage. Blank text values are skipped, but the
                // Id is always added. Any other Tag shows the failure message once for each
                // selected product.
                var argument = (sender as MenuItem).Tag?.ToString();
                var items = this.GetSelectedItems();
                List<string> final = new List<string>();
                foreach (var item in items)
                {
                    switch (argument)
                    {
                        case "1"://产品Id
                            {
                                if (!string.IsNullOrWhiteSpace(item.OnlineId))
                                    final.Add(item.OnlineId);
                                //复制线上产品ID
                                break;
                            }
                        case "2":
                            {
                                final.Add(item.Id.ToString());
                                //复制本地pid
                                break;
                            }
                        case "3"://商品标题
                            {
                                if (!string.IsNullOrWhiteSpace(item.Subject))
                                    final.Add(item.Subject);
                                break;
                            }
                        case "4":
                            {
                                if (!string.IsNullOrWhiteSpace(item.SkuCode))
                                    final.Add(item.SkuCode);
                                break;
                            }
                        case "5":
                            {
                                if (!string.IsNullOrWhiteSpace(item.ErrorMessage))
                                    final.Add(item.ErrorMessage);
                                break;
                            }
                        default:
                            {
                                MessageBoxHelper.ShowMessage("复制失败");
                                break;
                            }
                    }

                }
                // Values are joined one per line. For example, two products with SkuCodes A and B
                // put A and B on separate lines of the clipboard.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, final));
                MessageBoxHelper.ShowMessage("复制成功");

            }
        }
    }
}
