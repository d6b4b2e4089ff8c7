/*
 * A WPF user control that lists offline products in a ListView and rebuilds its GridView columns
 * to match the Category dependency property. The constructor builds the columns once with the
 * default category, and every later change to Category goes through the static property callback
 * to the instance callback, which rebuilds them. Select and shop columns always come first,
 * followed by a category-specific set. SelectedItems reads or replaces the ListView selection, a
 * header checkbox selects or clears all rows, and two button handlers pass their clicks on to
 * public events.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// OffLineProductList.xaml 的交互逻辑
    /// </summary>
    public partial class OffLineProductList : UserControl
    {
        public OffLineProductList()
        {
            InitializeComponent();
            // InitializeComponent must run first because the column fields and gridView are named
            // XAML elements assigned there; at this point Category is still None, so only the base
            // columns appear.
            UpdateVeiwColumns(true);
        }

        private void UpdateVeiwColumns(bool isRefresh)
        {
            // With false nothing is rebuilt.
            if (isRefresh)
            {
                // The GridView is cleared before adding, so repeated category changes do not pile
                // up duplicate columns.
                gridView.Columns.Clear();
                gridView.Columns.Add(SelectColumn);
                gridView.Columns.Add(ShopColumn);
                foreach (var item in GetDisplayColumns())
                {
                    gridView.Columns.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds the category-dependent columns in display order; for example ReviewedProduct
        /// gives Image, SeqId, Subject, ScheduledTime, Operation, CreateTime, Price, while
        /// FaildProduct gives Image, SeqId, ErrorMessage, Subject, CreateTime, Price, Operation,
        /// UpdateTime.
        /// </summary>
        private List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            if (columns.Count == 0)
            {
                columns.Add(ImageColumn);
                columns.Add(SeqIdColumn);
                if (Category == OfflineCategory.FaildProduct)
                {
                    columns.Add(ErrorMessageColumn);
                }
                columns.Add(SubjectColumn);
                if (Category == OfflineCategory.ReviewedProduct)
                {
                    columns.Add(ScheduledTimeColumn);
                    columns.Add(OperationColumn);
                }
                columns.Add(CreateTimeColumn);
                if (Category == OfflineCategory.InLine)
                {
                    columns.Add(ReleaseTimeColumn);
                }
                columns.Add(PriceColumn);
                // Pending and failed products put Operation after Price, whereas reviewed products
                // place it after ScheduledTime.
                if (Category == OfflineCategory.PendingPublish || Category == OfflineCategory.FaildProduct)
                {
                    columns.Add(OperationColumn);
                    columns.Add(UpdateTimeColumn);
                }              
            }
            return columns;
        }

        public ListView ListView
        {
            get { return this.listView; }
        }

        public OfflineCategory Category
        {
            get { return (OfflineCategory)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }


        // Using a DependencyProperty as the backing store for Category.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CategoryProperty =
            DependencyProperty.Register("Category", typeof(OfflineCategory), typeof(OffLineProductList), new PropertyMetadata(OfflineCategory.None, new PropertyChangedCallback(ChangedCallback)));

        /// <summary>
        /// Static registration callback that forwards to the instance overload on the control whose
        /// Category changed.
        /// </summary>
        private static void ChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OffLineProductList).ChangedCallback(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// The old and new values are ignored; the columns are rebuilt from the current Category.
        /// </summary>
        private void ChangedCallback(object oldValue, object newValue)
        {
            UpdateVeiwColumns(true);
        }


        public IEnumerable<OfflineProduct> Products
        {
            get { return (IEnumerable<OfflineProduct>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Products.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ProductsProperty =
            DependencyProperty.Register("Products", typeof(IEnumerable<OfflineProduct>), typeof(OffLineProductList), new PropertyMetadata(null));

        /// <summary>
        /// 被选择的所有离线商品
        /// </summary>
        public OfflineProduct[] SelectedItems
        {
            get
            {
                return this.listView.GetSelectedItems<OfflineProduct>();
            }
            set
            {
                // Assigning null just clears the selection; otherwise the given items replace the
                // previous selection.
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
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit true selects all; false or an indeterminate null clears the
            // selection.
            if ((sender as CheckBox).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 撤销删除
        /// </summary>
        public event EventHandler<RoutedEventArgs> CancelClick;
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Passes the original sender and args through, so subscribers see the clicked button
            // rather than this control.
            CancelClick(sender, e);
        }

        /// <summary>
        /// 编辑开始时间
        /// </summary>
        public event EventHandler<RoutedEventArgs> EditTimeClick;
        private void EditTime_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the edit-time click unchanged to EditTimeClick subscribers.
            EditTimeClick(sender, e);
        }
    }
}
