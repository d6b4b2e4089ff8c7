/*
 * Lets the user pick a size chart, with a first entry of id 0 that means none is chosen. Setting
 * CurrentShop or CategoryId loads the list either from a per-shop, per-category cache file that is
 * recent enough, or from ProductBLL through ThreadProxy, whose callback rewrites that file.
 * SizeChartId and the combo box selection track each other: a selection writes the id, and a new
 * id reselects the matching entry or appends one for it.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductSizeChartControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSizeChartControl : UserControl
    {
        /// <summary>
        /// 尺码表编号
        /// </summary>
        public static readonly DependencyProperty SizeChartIdProperty = DependencyProperty.Register("SizeChartId",
typeof(long), typeof(ProductSizeChartControl), new PropertyMetadata(0L, OnSizeChartIdChanged));

        public long SizeChartId
        {
            get
            {
                return (long)GetValue(SizeChartIdProperty);
            }
            set
            {
                SetValue(SizeChartIdProperty, value);
            }
        }

        private static void OnSizeChartIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSizeChartControl).BindSizeChartId();
        }
        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
typeof(string), typeof(ProductSizeChartControl), new PropertyMetadata("尺码表："));

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        /// <summary>
        /// 当前店铺
        /// </summary>
        public static readonly DependencyProperty CurrentShopProperty = DependencyProperty.Register("CurrentShop",
typeof(OnlineShop), typeof(ProductSizeChartControl), new PropertyMetadata(null, OnCurrentShopChanged));

        public OnlineShop CurrentShop
        {
            get
            {
                return (OnlineShop)GetValue(CurrentShopProperty);
            }
            set
            {
                SetValue(CurrentShopProperty, value);
            }
        }

        /// <summary>
        /// Both the shop and the category feed the cache path and the server call, so a change to
        /// either one reloads the list without forcing a refresh.
        /// </summary>
        private static void OnCurrentShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSizeChartControl).GetSizeChartList(false);
        }
        /// <summary>
        /// 类目编号
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty = DependencyProperty.Register("CategoryId",
typeof(long), typeof(ProductSizeChartControl), new PropertyMetadata(0L, OnCategoryIdChanged));

        public long CategoryId
        {
            get
            {
                return (long)GetValue(CategoryIdProperty);
            }
            set
            {
                SetValue(CategoryIdProperty, value);
            }
        }

        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSizeChartControl).GetSizeChartList(false);
        }

        public ProductSizeChartControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The box is disabled first and enabled only once items are in place. With no shop, or
        /// with a category of 0 or less, it stays disabled but keeps its old items.
        /// </summary>
        private void GetSizeChartList(bool isRefresh)
        {
            this.comboBox.IsEnabled = false;
            OnlineShop shop = this.CurrentShop;
            if (shop != null)
            {
                var categoryId = this.CategoryId;
                if (categoryId > 0)
                {
                    string path = ProductSizeChart.GetDataPath(shop, categoryId.ToString());
                    FileInfo info = new FileInfo(path);
                    // A forced refresh, or a cache file last written more than 20 days ago, goes
                    // to the server. A file written 25 days ago has TotalDays of about 25, so it
                    // reloads. A missing file reports a LastWriteTime in 1601, so it also reloads.
                    if (isRefresh || (DateTime.Now - info.LastWriteTime).TotalDays > 20)
                    {
                        this.refreshButton.IsRefreshing = true;
                        // categoryId is passed both as the argument and as the tag, so the
                        // callback can recognise a reply for a category that is no longer current.
                        ThreadProxy.Execute<long, ProductSizeChart[]>(BLL.ProductBLL.CreateInstance(shop).GetSizeChartList, categoryId,
                            GetSizeChartListCallback, categoryId);
                    }
                    else
                    {
                        try
                        {
                            // Any failure to read or parse the cache file lands in the catch and
                            // reloads from the server.
                            this.comboBox.ItemsSource = ProductSizeChart.GetDatas(path, this.SizeChartId);
                            BindSizeChartId();
                            this.comboBox.IsEnabled = true;
                        }
                        catch
                        {
                            GetSizeChartList(true);
                        }
                    }
                }
            }
        }

        private void GetSizeChartListCallback(ThreadProxyCallbackResult result)
        {
            // A reply whose tag differs from the current CategoryId is ignored, so a slow reply
            // cannot replace a newer category's list.
            if (result != null && (long)result.Tag == CategoryId)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    this.comboBox.ItemsSource = null;
                }
                else
                {
                    ProductSizeChart[] detail = (ProductSizeChart[])result.Result;
                    List<ProductSizeChart> sizeChartList = new List<ProductSizeChart>();
                    // The placeholder with id 0 comes first, which makes index 0 the fallback
                    // selection; picking it sets SizeChartId to 0.
                    sizeChartList.Add(new ProductSizeChart() { SizeChartId = 0, Name = "选择尺寸模板" });
                    if (detail != null && detail.Length > 0)
                        sizeChartList.AddRange(detail);
                    // A positive SizeChartId that the server did not list is appended before
                    // saving, so the cache file keeps it too. SizeChartId 555 with server charts
                    // 101 and 102 gives the entries 0, 101, 102, 555.
                    if (sizeChartList.IndexOf(item => item.SizeChartId == this.SizeChartId) == -1 && SizeChartId > 0)
                    {//添加自定义的尺码表
                        sizeChartList.Add(new ProductSizeChart() { Name = "自定义尺码表(" + SizeChartId.ToString()+")", SizeChartId = SizeChartId });
                    }
                    // The next non-forced load within 20 days reads this file instead of calling
                    // the server.
                    File.WriteAllText(ProductSizeChart.GetDataPath(CurrentShop, CategoryId.ToString()), sizeChartList.ToJsonData());
                    this.comboBox.ItemsSource = sizeChartList;
                    BindSizeChartId();
                    this.comboBox.IsEnabled = true;
                }
                this.refreshButton.IsRefreshing = false;
            }
        }

        private void refresh_Click(object sender, RoutedEventArgs e)
        {
            // The click is logged before a forced reload that skips the cache age check.
            FunctionRecord.Current.Record(GtaFunctions.TC_SXZ_SP_CHOUSHAChartRefresh, null);
            GetSizeChartList(true);
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SetCurrentValue leaves any binding on SizeChartId in place, so the choice reaches
            // the bound source.
            ProductSizeChart size = comboBox.SelectedItem as ProductSizeChart;
            if (size != null)
                this.SetCurrentValue(SizeChartIdProperty, size.SizeChartId);
        }

        /// <summary>
        /// Selects the item matching SizeChartId. An id above 0 that is not listed is added as a
        /// custom chart; otherwise index 0 (the placeholder) is the fallback.
        /// </summary>
        private void BindSizeChartId()
        {
            List<ProductSizeChart> sizeChartList = comboBox.ItemsSource as List<ProductSizeChart>;
            if (sizeChartList != null)
            {
                long sizeChartId = this.SizeChartId;
                int index = sizeChartList.IndexOf(item => item.SizeChartId == sizeChartId);
                if (index == -1 && sizeChartId > 0)
                {//添加自定义的尺码表
                    sizeChartList.Add(new ProductSizeChart() { Name = "自定义尺码表(" + sizeChartId.ToString() + ")", SizeChartId = sizeChartId });
                    // A List<T> does not notify the combo box of additions, so the items view is
                    // refreshed before the new last index is selected.
                    this.comboBox.Items.Refresh();
                    index = sizeChartList.Count - 1;
                }
                // The index is still -1 here only when no entry matches an id of 0 or less, and
                // the first entry is then selected.
                if (index == -1)
                    index = 0;


                this.comboBox.SelectedIndex = index;
            }
        }
    }
}
