/*
 * Lets a user pick Shopee shipping channels for a product and keeps two lists in step: Logistics
 * holds the available channels fetched through ProductBLL, and SelectLogistics holds the chosen
 * ones as ShopeeLogistics records. When either list changes, SetLogistics copies the selection
 * onto the channel items and starts a fetch if no channels are loaded yet. The fetch callback
 * fills Logistics, which runs SetLogistics again. Edits on a channel item raise ValueChanged, and
 * GetProperties rebuilds SelectLogistics from the items. The _isSetProperties flag stops the
 * writes SetLogistics makes from being echoed back as user edits.
 */
namespace JSON.GTA.Shopee.CustomControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JSON.GTA.API.Contract;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using JSON.GTA.Shopee.BLL;
    using JSON.GTA.Shopee.Entity;
    using JSON.GTA.Utilities;
    using System.Windows;
    using System.Windows.Controls;
    using AppContext = JSON.GTA.AppContext;

    /// <summary>
    /// Interaction logic for ProductLogisticsControl.xaml
    /// </summary>
    public partial class ProductLogisticsControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The default is read once, when the static fields initialize, so every instance without
        /// its own value gets the shop that was current at that moment.
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty =
            DependencyProperty.Register("OnlineShop", typeof(OnlineShop), typeof(ProductLogisticsControl),
            new PropertyMetadata(AppContext.CurrentShop));

        public static readonly DependencyProperty ProLocalIdProperty =
            DependencyProperty.Register("ProLocalId", typeof(int), typeof(ProductLogisticsControl),
            new PropertyMetadata(OnProLocalIdChanged));

        public static readonly DependencyProperty SelectLogisticsProperty =
            DependencyProperty.Register("SelectLogistics", typeof(IEnumerable<ShopeeLogistics>), typeof(ProductLogisticsControl),
            new PropertyMetadata(OnSelectLogisticsChanged));

        public static readonly DependencyProperty LogisticsProperty =
            DependencyProperty.Register("Logistics", typeof(IEnumerable<ShopeeLogisticsInfo>), typeof(ProductLogisticsControl),
            new PropertyMetadata(OnLogisticsChanged));

        /// <summary>
        /// True only while SetLogistics writes to channel items; Logistcs_ValueChanged checks it so
        /// those writes are not treated as user edits.
        /// </summary>
        private bool _isSetProperties;

        #endregion Fields

        #region Constructors

        public ProductLogisticsControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }

        public int ProLocalId
        {
            get { return (int)GetValue(ProLocalIdProperty); }
            set { SetValue(ProLocalIdProperty, value); }
        }

        private static void OnProLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductLogisticsControl)d).OnProLocalIdChanged((int)e.NewValue, (int)e.OldValue);
        }

        /// <summary>
        /// Any change of the id starts a new channel fetch; the id itself is not passed to
        /// GetLogisticss, and setting the same id again raises no change.
        /// </summary>
        protected virtual void OnProLocalIdChanged(int newValue, int oldValue)
        {
            this.progressBar.IsShow = true;
            ThreadProxy.Execute<ShopeeLogisticsInfo[]>(ProductBLL.CreateInstance(this.OnlineShop).GetLogisticss, this.DefaultCallBack, null);
        }

        /// <summary>
        /// Runs when the fetch finishes; on error it only shows the message, leaving Logistics as
        /// it was.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this.progressBar.IsShow = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            var logisticss = result.Result as ShopeeLogisticsInfo[];

            // The fetched array is applied only while Logistics does not yet pass
            // IsEmptyAndGreaterThanZero; once channels are loaded, later results, including
            // refreshes, are dropped here.
            if (!Logistics.IsEmptyAndGreaterThanZero())
            {
                if (!logisticss.IsEmptyAndGreaterThanZero())
                {
                    this.logisticsdate.Visibility = Visibility.Hidden;
                    this._prompt.Visibility = Visibility.Visible;
                }
                else
                {
                    this.logisticsdate.Visibility = Visibility.Visible;
                    this._prompt.Visibility = Visibility.Hidden;
                }

                if (logisticss.IsEmptyAndGreaterThanZero())
                {
                    // SetCurrentValue keeps any binding on Logistics in place; the change runs
                    // OnLogisticsChanged, which hooks the new items and calls SetLogistics.
                    this.SetCurrentValue(LogisticsProperty, logisticss);
                }
            }
        }

        public IEnumerable<ShopeeLogistics> SelectLogistics
        {
            get { return (IEnumerable<ShopeeLogistics>)GetValue(SelectLogisticsProperty); }
            set { SetValue(SelectLogisticsProperty, value); }
        }

        private static void OnSelectLogisticsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductLogisticsControl)d).OnSelectLogisticsChanged((ShopeeLogistics[])e.NewValue, (ShopeeLogistics[])e.OldValue);
        }

        /// <summary>
        /// Values given to SelectLogistics must be arrays or null, since the static handler casts
        /// them to ShopeeLogistics[].
        /// </summary>
        protected virtual void OnSelectLogisticsChanged(ShopeeLogistics[] newValue, ShopeeLogistics[] oldValue)
        {
            this.SetLogistics();
        }

        private void SetLogistics()
        {
            // China stores skip all syncing and fetching; the flag is left untouched.
            if (this.OnlineShop.StoreType == StoreType.China)
            {
                return;
            }

            this._isSetProperties = true;
            // Clearing every item first means a channel missing from SelectLogistics ends up
            // unselected, not left over from an earlier selection.
            if (Logistics?.Any() == true && Logistics.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in Logistics)
                {
                    item.IsDisabledShipping = false;
                }
            }
            if (SelectLogistics?.Any() == true)
            {
                if (Logistics?.Any() == true)
                {
                    // Example: channels A (id 1) and B (id 2) with a selection holding only id 2,
                    // SizeId 5, leaves A cleared and B set from the record, with B.SelectSize
                    // being B's size with id 5, or null if B has none.
                    foreach (var item in SelectLogistics)
                    {
                        // Selected ids with no matching channel are skipped silently.
                        var logistics = Logistics?.FirstOrDefault(l => l.LogisticsId == item.LogisticsId);
                        if (logistics != null)
                        {
                            logistics.IsDisabledShipping = item.IsEnabled;
                            logistics.IsFree = item.IsFree;
                            logistics.ShippingFee = item.ShippingFee;
                            if (logistics.Sizes!= null && logistics.Sizes.Any())
                            {
                                if(item.SizeId != null)
                                {
                                    logistics.SelectSize = logistics.Sizes.FirstOrDefault(f => f.SizeId == item.SizeId);
                                }
                            }
                        }
                    }

                }
            }

            // If there are still no channels, a fetch is started. Its callback sets Logistics when
            // channels come back, and that calls this method again.
            if (!Logistics.IsEmptyAndGreaterThanZero())
            {
                this.progressBar.IsShow = true;
                ThreadProxy.Execute<ShopeeLogisticsInfo[]>(ProductBLL.CreateInstance(this.OnlineShop).GetLogisticss, this.DefaultCallBack, null);
            }

            // Cleared after the fetch is started, so events from the later callback's assignment
            // are again treated normally.
            this._isSetProperties = false;
        }

        public IEnumerable<ShopeeLogisticsInfo> Logistics
        {
            get { return (IEnumerable<ShopeeLogisticsInfo>)GetValue(LogisticsProperty); }
            set { SetValue(LogisticsProperty, value); }
        }

        private static void OnLogisticsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductLogisticsControl)d).OnLogisticsChanged((ShopeeLogisticsInfo[])e.NewValue, (ShopeeLogisticsInfo[])e.OldValue);
        }

        protected virtual void OnLogisticsChanged(ShopeeLogisticsInfo[] newValue, ShopeeLogisticsInfo[] oldValue)
        {
            // Unhooking the old items keeps replaced channel lists from still driving
            // GetProperties.
            if (oldValue != null)
            {
                foreach (var oldValueItem in oldValue)
                {
                    oldValueItem.ValueChanged -= this.Logistcs_ValueChanged;
                }
            }

            if (newValue != null)
            {
                foreach (var newValueItem in newValue)
                {
                    newValueItem.ValueChanged += this.Logistcs_ValueChanged;
                }
            }
            // Runs after hooking, with the flag set inside SetLogistics, so its writes to the new
            // items do not rebuild the selection.
            this.SetLogistics();
        }

        private void Logistcs_ValueChanged(object sender, ProductLogisticsChangedEventargs e)
        {
            if (!this._isSetProperties)
            {
                // Item events may come from another thread; Dispatcher.Invoke re-enters this
                // handler on the UI thread, blocking the caller until it has run.
                if (this.CheckAccess())
                {
                    this.GetProperties();
                }
                else
                {
                    this.Dispatcher.Invoke(new Action<object, ProductLogisticsChangedEventargs>(this.Logistcs_ValueChanged), sender, e);
                }
            }
        }

        private void GetProperties()
        {
            // With no channels loaded, SelectLogistics is left as it is rather than cleared.
            if (Logistics?.Any() == true)
            {
                var ShopeLogistics = new List<ShopeeLogistics>();
                // Only items with IsDisabledShipping set to true become selection records, each
                // written with IsEnabled true.
                foreach (var item in Logistics.Where(s => s.IsDisabledShipping == true))
                {
                    ShopeLogistics.Add(new ShopeeLogistics
                    {
                        IsEnabled = true,
                        IsFree = item.IsFree,
                        LogisticsId = item.LogisticsId,
                        LogisticsName = item.LogisticName,
                        ShippingFee = item.ShippingFee,
                        SizeId = item.SelectSize?.SizeId
                    });
                }

                // This raises OnSelectLogisticsChanged, so SetLogistics re-applies the new
                // selection onto the items, guarded by the flag so no loop follows.
                this.SetCurrentValue(SelectLogisticsProperty, ShopeLogistics.ToArray());
            }
        }

        private void RefreshChannelandFreight_Click(object sender, RoutedEventArgs e)
        {
            // Refresh uses the same callback, so a new result replaces Logistics only when no
            // channels are loaded yet.
            this.progressBar.IsShow = true;
            ThreadProxy.Execute<ShopeeLogisticsInfo[]>(ProductBLL.CreateInstance(this.OnlineShop).GetLogisticss, this.DefaultCallBack, null);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The shop's site name, lowercased, becomes part of the seller sign-in host name, and
            // the page opens through WebUtility.OpenUrl.
            var shoplowers = this.OnlineShop.ShopSite.ToString().ToLower();
            WebUtility.OpenUrl($"https://seller.{shoplowers}.shopee.cn/account/signin?next=%2Fportal%2Fproduct%2Flist%2Fall");
        }

        #endregion Properties
    }
}
