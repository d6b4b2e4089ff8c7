/*
 * Code-behind for a WPF control that shows and edits one logistics order's shipping details. It
 * exposes three dependency properties: a view model, the order, and a logistics data object whose
 * `LogisticsDatas` channel list feeds the channel combo box. Setting `Order` starts a background
 * pass over that list. For AliExpress shops the pass fills `EstimateFreight` from the platform's
 * trial quotes; for other shops it clears them. Click handlers open dialogs for adding or editing
 * channels, tax settings and domestic courier visibility, then reselect the order's channel.
 * Insurance editing toggles `Order.IsEdit`, validates the amount in USD and re-applies the order's
 * service id.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.LogisticsAPI;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Properties;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.LogisticsNew.Views;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LogisticsManager = JSON.GTA.API.Contract.Entity.LogisticsManager;

namespace JSON.GTA.LogisticsNew.Control
{
    /// <summary>
    /// LogisticsDetailControl.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsDetailControl : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(LogisticsSubmitViewModel), typeof(LogisticsDetailControl), new PropertyMetadata(null));


        /// <summary>
        /// Registered with `orderChange`, so every assignment of a new order recalculates the
        /// channel freight estimates.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
           DependencyProperty.Register("Order", typeof(LogisticsOrderInfo), typeof(LogisticsDetailControl),
           new PropertyMetadata(orderChange));

        public static readonly DependencyProperty LogisticsBLLProperty =
            DependencyProperty.Register("LogisticsBLL", typeof(LogisticsBLL), typeof(LogisticsDetailControl), new PropertyMetadata(null));

        /// <summary>
        /// Text file holding the names of the domestic couriers to show;
        /// `HiddenDomesticLogistics_Click` reads and writes it.
        /// </summary>
        private string _fileDomesticLogisticsName = System.IO.Path.Combine(System.IO.Path.Combine(OnlineShop.GetPlatformPath(ShopType.AliExpress),
                "Setting", "OnlineDomesticLogistics.txt"));

        public LogisticsDetailControl()
        {
            InitializeComponent();
            // Fills the domestic courier combo once at construction; it is refreshed again only
            // after the show/hide dialog.
            SetShowOnlineDomesticLogistics();
            // The return option combo lists every value of the `UndeliverableDecision` enum.
            this.cmbIsReturn.ItemsSource = Enum.GetValues(typeof(Entity.Warehouse.UndeliverableDecision));
        }

        public LogisticsSubmitViewModel ViewModel
        {
            get { return (LogisticsSubmitViewModel)GetValue(ViewModelProperty); }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public LogisticsOrderInfo Order
        {
            get { return (LogisticsOrderInfo)GetValue(OrderProperty); }
            set
            {
                SetValue(OrderProperty, value);
            }
        }

        /// <summary>
        /// Property-changed callbacks must be static, so this casts the sender back to the control
        /// and forwards the new value; a null new order is passed on and ignored there.
        /// </summary>
        private static void orderChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogisticsDetailControl control = (LogisticsDetailControl)d;
            control.GetSmtOnlineChannelFreight(e.NewValue);
        }

        /// <summary>
        /// 获取试算费用
        /// </summary>
        /// <param name="newOrder"></param>
        private void GetSmtOnlineChannelFreight(object newOrder)
        {
            // A null order does nothing, so the previous freight estimates stay as they are.
            if (newOrder != null)
            {
                // Lookup and updates run inside the delegate given to `ThreadProxy.Execute`, and
                // any exception thrown inside is caught and discarded.
                ThreadProxy.Execute(() =>
                {
                    try
                    {
                        //试算费用根据order的目的地已经收货地址动态调整
                        LogisticsOrderInfo order = newOrder as LogisticsOrderInfo;
                        if (order.Shop.ShopType == ShopType.AliExpress)
                        {
                            // Quotes are requested by trade order id, declared weight and the
                            // child ids of the declared products; the three zero arguments are
                            // passed as given.
                            List<OnlineLogisticsService> onlineLogisticsServices = SmtLogisticsAPI.Current
                                .GetOnlineLogisticsServiceListByOrderId(order.Shop, order.TradeOrderId, order.DeclareWeigth, 0, 0, 0,
                                order.DeclareProducts.Select(s => s.ChildId).ToArray());
                            if (LogisticsBLL.LogisticsDatas.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var item in LogisticsBLL.LogisticsDatas)
                                {
                                    // Cleared before matching, so a channel with no quote for this
                                    // order shows nothing rather than the previous order's
                                    // freight.
                                    item.EstimateFreight = null;
                                    //根据渠道ID获取渠道运费
                                    OnlineLogisticsService onlineLogistics = onlineLogisticsServices.FirstOrDefault(s => s.LogisticsServiceId == item.LogisticsChannelId);
                                    // Only a positive trial amount is kept; a quote of 0 leaves
                                    // the estimate null.
                                    if (onlineLogistics != null && onlineLogistics.TrialResultMoney > 0)
                                    {
                                        item.EstimateFreight = onlineLogistics.TrialResultMoney;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For non-AliExpress shops no quote is requested and every channel's
                            // estimate is simply cleared.
                            if (LogisticsBLL.LogisticsDatas.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var item in LogisticsBLL.LogisticsDatas)
                                {
                                    item.EstimateFreight = null;
                                }
                            }

                        }
                    }
                    catch (Exception)
                    {

                    }
                }, null);
            }
        }

        public LogisticsBLL LogisticsBLL
        {
            get { return (LogisticsBLL)GetValue(LogisticsBLLProperty); }
            set
            {
                SetValue(LogisticsBLLProperty, value); ;
            }
        }

        /// <summary>
        /// 添加物流渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddChannel_Click(object sender, RoutedEventArgs e)
        {

            // The current channel id is taken before the dialog so the same channel can be
            // reselected by `SeqId` afterwards; if it no longer exists the selection becomes null.
            int channelId = this.Order.LogisticsServiceId;

            SelectLogisticsCompany selectLogisticsCompany = new SelectLogisticsCompany(false);

            selectLogisticsCompany.ShowDialog();

            this.cmbLogisticsService.SelectedItem = LogisticsBLL.LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == channelId);
        }

        /// <summary>
        /// 编辑物流渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditChannel_Click(object sender, RoutedEventArgs e)
        {
            // Only acts when the order has a channel (id above 0) and the channel list is
            // non-empty.
            if (this.Order.LogisticsServiceId > 0)
            {
                if (this.LogisticsBLL.LogisticsDatas?.Any() == true)
                {
                    LogisticsManager channel = this.LogisticsBLL.LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == this.Order.LogisticsServiceId);
                    if (channel != null)
                    {
                        // The edit dialog gets a company built from the channel's company value,
                        // cast to the SDK enum, and its name, plus the channel itself.
                        bool? b = new AddLogisticsChannel(new LogisticsCompany()
                        {
                            CompanyEnum = (Garnevex.Logistics.Sdk.Enums.LogisticsCompanyEnum)channel.LogisticsCompany,
                            Title = channel.CompanyName
                        }, channel).ShowDialog();
                        if (b == true)
                        {
                            // Only when the dialog is confirmed is `LogisticsServiceConvert`
                            // re-run with the unchanged id.
                            this.Order.LogisticsServiceConvert(this.Order.LogisticsServiceId);
                        }
                        // The combo is reselected by `SeqId` whether or not the dialog was
                        // confirmed.
                        this.cmbLogisticsService.SelectedItem = this.LogisticsBLL.LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == channel.SeqId);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("当前渠道已不存在，请重新选择！");
                    }
                }
            }

        }

        /// <summary>
        /// The channel view shows only channels whose `IsEnable` is true.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (((LogisticsManager)e.Item).IsEnable)
                e.Accepted = true;
            else
                e.Accepted = false;
        }

        /// <summary>
        /// Typed text is upper-cased before lookup, so "us" looks up "US"; blank text or an unknown
        /// code leaves the receiver unchanged.
        /// </summary>
        private void txtCountry_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (!string.IsNullOrWhiteSpace(textBox.Text))
            {
                string code = textBox.Text.ToUpper();

                var value = CountryCodeBll.EnsureInstance()[code];
                if (value != null)
                {
                    this.Order.Receiver.Country = value.Code;
                    this.Order.Receiver.CountryName = value.EnName;
                }
            }
        }

        /// <summary>
        /// Applies the same code and English-name assignment as the text path; an empty selection
        /// is ignored.
        /// </summary>
        private void cmbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            var value = comboBox.SelectedItem as CountryCode;
            if (value != null)
            {
                this.Order.Receiver.Country = value.Code;
                this.Order.Receiver.CountryName = value.EnName;
            }
        }

        /// <summary>
        /// Ali速卖通的提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hint_Click(object sender, RoutedEventArgs e)
        {
            WebUtility.OpenUrl(new Uri("https://sell.aliexpress.com/zh/__pc/wqYgLBsHTf.htm"));
        }
        /// <summary>
        /// 收货地址税号维护
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IossSetting_Click(object sender, RoutedEventArgs e)
        {
            new EUVTATaxManager().ShowDialog();
        }
        private void imgEditButton_Click(object sender, RoutedEventArgs e)
        {
            // Enters edit mode with the current insurance pre-filled and selected, so typing
            // replaces it.
            this.Order.IsEdit = true;
            this.insurance.Text = this.Order.Insurance.ToString();
            this.insurance.Focus();
            this.insurance.SelectAll();
        }
        private void imgSaveButton_Click(object sender, RoutedEventArgs e)
        {
            double value = 0;
            if (double.TryParse(this.insurance.Text, out value))
            {
                // The channel is looked up in `LogisticsBLL.CreateInstance()`'s enabled list, not
                // in the bound `LogisticsBLL` property, by the order's service id.
                LogisticsManager channel = LogisticsBLL.CreateInstance().EnableLogistcsManagers.FirstOrDefaultForThread(s => s.SeqId == this.Order.LogisticsServiceId);
                // Validates the amount for this channel and the receiver's country in USD; an
                // empty or whitespace result means the amount is accepted.
                string error = AliInsureConfiguration.IsInsureError(channel.LogisticsChannelName, value, this.Order.Receiver.Country, "USD");
                if (string.IsNullOrWhiteSpace(error))
                {
                    // Stores the amount, re-applies the service id so the order reflects it, then
                    // leaves edit mode.
                    this.Order.Insurance = value;
                    this.Order.LogisticsServiceConvert(this.Order.LogisticsServiceId);
                    this.Order.IsEdit = false;
                    this.insurance.Focus();
                }
                else
                {
                    UserInterfaceFactory.Message.ShowMessage(error);
                }
            }
            else
            {
                // Non-numeric text such as "abc" only shows a message; the order stays in edit
                // mode.
                UserInterfaceFactory.Message.ShowMessage("请输入正确的价格！");
            }
        }
        /// <summary>
        /// Repeats the save button's logic, so leaving the insurance box commits or rejects the
        /// value the same way.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            double value = 0;
            if (double.TryParse(this.insurance.Text, out value))
            {
                LogisticsManager channel = LogisticsBLL.CreateInstance().EnableLogistcsManagers.FirstOrDefaultForThread(s => s.SeqId == this.Order.LogisticsServiceId);
                string error = AliInsureConfiguration.IsInsureError(channel.LogisticsChannelName, value, this.Order.Receiver.Country, "USD");
                if (string.IsNullOrWhiteSpace(error))
                {
                    this.Order.Insurance = value;
                    this.Order.LogisticsServiceConvert(this.Order.LogisticsServiceId);
                    this.Order.IsEdit = false;
                    this.insurance.Focus();
                }
                else
                {
                    UserInterfaceFactory.Message.ShowMessage(error);
                }
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("请输入正确的价格！");

            }
        }

        /// <summary>
        /// 编辑国内快递的显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HiddenDomesticLogistics_Click(object sender, RoutedEventArgs e)
        {
            // `ToArray().ToList()` builds a new list, so the `RemoveAll` below does not alter the
            // shared server data.
            List<WlbDomesticLogistics> couriers = SMTOnlineServerDatas.EnsureInstance().WlbDomesticLogisticsDatas.ToArray().ToList();
            //移除自取自寄
            couriers.RemoveAll(t => t.Id == -10000);
            //ids需要显示的
            string[] ids = AppUtility.ReadFileForTxt(_fileDomesticLogisticsName);

            // If the file lists names, only those couriers start as shown; an empty or missing
            // file marks all of them as shown.
            List<WlbDomesticLogistics> itemsSources = (ids != null && ids.Length > 0) ? couriers.Where(m => ids.Contains(m.Name)).ToList() : couriers.ToList();

            // The dialog receives the full list and the currently shown subset; a non-null result
            // is saved as the new list of names.
            var shownCouriers = JSON.GTA.ControlLibrary.ShowHideConfig.ShowDialog<WlbDomesticLogistics>("显示或隐藏国内快递",
                new System.Collections.ObjectModel.ObservableCollection<WlbDomesticLogistics>(couriers),
                new System.Collections.ObjectModel.ObservableCollection<WlbDomesticLogistics>(itemsSources), Window.GetWindow(this), false);
            if (shownCouriers != null) //保存修改
            {
                AppUtility.SaveFileForTxt(_fileDomesticLogisticsName, shownCouriers.Select(m => m.Name).ToArray());

            }
            // Reloads the combo whether or not anything was saved.
            SetShowOnlineDomesticLogistics();
        }
        public void SetShowOnlineDomesticLogistics()
        {
            // The combo's items come from `GetLogisticsDatas(true)`, with the argument passed as
            // given.
            this.cmbDomesticLogisticsCompany.ItemsSource = SMTOnlineServerDatas.EnsureInstance().GetLogisticsDatas(true);
        }
    }
}
