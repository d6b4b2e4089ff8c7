/*
 * Lets the user pick an EU responsible person from a combo box whose choices depend on both the
 * shop and the category. Setting OnlineShop or CategoryId reloads the list without the refresh
 * flag, and the refresh button reloads it with the flag set. The list arrives through a
 * ThreadProxy callback that fills and enables the combo box. Picking an item writes its id and
 * name into MsrEuId and MsrEuName, and an MsrEuId set from outside reselects the matching item.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductMsrEuControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductMsrEuControl : UserControl
    {
        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
typeof(string), typeof(ProductMsrEuControl), new PropertyMetadata("欧盟责任人："));

        /// <summary>
        /// 类目编号
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty = DependencyProperty.Register("CategoryId",
typeof(long), typeof(ProductMsrEuControl), new PropertyMetadata(0L, onCategoryChanged));

        public ProductMsrEuControl()
        {
            InitializeComponent();
        }

        private void refresh_Click(object sender, RoutedEventArgs e)
        {
            getMsrEuList(true);
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           MsrEuInfo msrEu = comboBox.SelectedItem as MsrEuInfo;
           if (msrEu != null)
           {
               // SetCurrentValue leaves any binding on MsrEuId or MsrEuName in place, so the
               // choice still reaches the bound source. The id is stored as a string because
               // BindMsrEuId compares ids as strings.
               this.SetCurrentValue(MsrEuIdProperty, msrEu.MsrEuId.ToString());
               this.SetCurrentValue(MsrEuNameProperty, msrEu.Name);
           }
        }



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

        /// <summary>
        /// Any category change reloads, including a change to 0. getMsrEuList then leaves the box
        /// disabled and empty.
        /// </summary>
        private static void onCategoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductMsrEuControl).getMsrEuList(false);
        }

        /// <summary>
        /// isRefresh goes straight to GetMsrEuInfos. The box is disabled first and only a
        /// successful, supported result enables it again, so it stays locked while a load is
        /// pending or after a failure.
        /// </summary>
        private void getMsrEuList(bool isRefresh)
        {
            this.comboBox.IsEnabled = false;
            var shop = this.OnlineShop;
            if (shop != null)
            {
                var categoryId = this.CategoryId;
                if (categoryId > 0)
                {
                    this.refreshButton.IsRefreshing = true;
                    // The category id read here is also the callback tag, so the reply is checked
                    // against the category that was requested.
                    ThreadProxy.Execute(() =>
                        {
                            return BLL.ProductCategoryBLL.CreateInstance(shop).GetMsrEuInfos(categoryId, isRefresh);
                        }, (result) =>
                        {
                            this.refreshButton.IsRefreshing = false;
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error);
                            }
                            else
                            {
                                ProductMsrEuInfo info = result.Result as ProductMsrEuInfo;
                                // The items are shown only for a ProductMsrEuInfo whose CategoryId
                                // equals the tag and whose Support is true. For example, a reply
                                // for 500 with Support false keeps the box disabled.
                                if (info != null && info.CategoryId == result.Tag.ToInt64(0L) && info.Support)
                                {
                                    this.comboBox.IsEnabled = true;
                                    this.comboBox.ItemsSource = info.MsrEuInfos;
                                    // An MsrEuId set before the items arrived could not be matched
                                    // yet, so the matching item is selected now.
                                    this.BindMsrEuId();
                                }
                            }
                        }, categoryId);
                }
            }
            // Whenever the box is still disabled here, including when there is no shop or the
            // category is 0 or less, its old items are dropped.
            if (!this.comboBox.IsEnabled)
                this.comboBox.ItemsSource = null;
        }
        /// <summary>
        /// 电商商店
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty = DependencyProperty.Register("OnlineShop",
    typeof(OnlineShop), typeof(ProductMsrEuControl), new PropertyMetadata(onShopChanged));

        public OnlineShop OnlineShop
        {
            get
            {
                return (OnlineShop)GetValue(OnlineShopProperty);
            }
            set
            {
                SetValue(OnlineShopProperty, value);
            }
        }

        private static void onShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductMsrEuControl).getMsrEuList(false);
        }

        /// <summary>
        /// 欧盟责任人编号
        /// </summary>
        public static readonly DependencyProperty MsrEuIdProperty = DependencyProperty.Register("MsrEuId",
     typeof(string), typeof(ProductMsrEuControl), new PropertyMetadata(onMsrEuidChanged));

        public string MsrEuId
        {
            get
            {
                return (string)GetValue(MsrEuIdProperty);
            }
            set
            {
                SetValue(MsrEuIdProperty, value);
            }
        }

        private static void onMsrEuidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductMsrEuControl).BindMsrEuId();
        }

        /// <summary>
        /// This does nothing unless the items are a List&lt;MsrEuInfo&gt; and MsrEuId is not blank.
        /// An id missing from the list falls back to index 0. That selection fires
        /// comboBox_SelectionChanged, which overwrites MsrEuId: "77" against items 12 and 34
        /// selects 12, and MsrEuId becomes "12".
        /// </summary>
        private void BindMsrEuId()
        {
            List<MsrEuInfo> sizeChartList = comboBox.ItemsSource as List<MsrEuInfo>;
            if (sizeChartList != null)
            {
                if (!string.IsNullOrWhiteSpace(MsrEuId))
                {
                    int index = sizeChartList.IndexOf(item => item.MsrEuId.ToString() == MsrEuId);
                    if (index == -1)
                        index = 0;
                    comboBox.SelectedIndex = index;
                }
            }
        }
        /// <summary>
        /// 欧盟代表名称
        /// </summary>
        public static readonly DependencyProperty MsrEuNameProperty = DependencyProperty.Register("MsrEuName",
typeof(string), typeof(ProductMsrEuControl), new PropertyMetadata(null));

        public string MsrEuName
        {
            get
            {
                return (string)GetValue(MsrEuNameProperty);
            }
            set
            {
                SetValue(MsrEuNameProperty, value);
            }
        }
    }
}
