/*
 * Shows the orders handed in for this carrier and submits them. The constructor keeps only orders
 * with a receiver country, loads the last sender and binds the list. On load the account is
 * checked, channels are fetched through ThreadProxy, and each order's shipping way is mapped onto
 * a channel. Submission goes through the base window's overridden members, sending each order with
 * _sender, which the sender button replaces and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.ShunYouNew
{
    /// <summary>
    /// The order window: the orders handed in, each with its channel, receiver, tax numbers and goods;
    /// the channels are loaded when it opens, the sender is the one last used with this carrier.
    /// </summary>
    public partial class CreateOrder : CarrierOrderWindow
    {
        readonly ShopType _shopType;
        readonly ObservableCollection<ShunYouOrder> _orders;
        Addresser _sender;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _shopType = type;
            // Orders without a receiver or receiver country are dropped here and are never shown
            // or sent.
            _orders = new ObservableCollection<ShunYouOrder>(datas.Where(d => d.Receiver != null && d.Receiver.Country != null).Select(d => new ShunYouOrder(d)));
            // When Deserialize yields null, the shop's default sender is used instead.
            _sender = SerializeHelper.Deserialize<Addresser>(Helper.GetSendFileName(), SerializeType.Xml) ?? LogisticsClientHelper.GetDefaultAddresser();
            InitializeComponent();
            OrderList.ItemsSource = _orders;
            Loaded += CreateOrder_Loaded;
        }

        public List<Channels> Channels { get; private set; }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        protected override IList Orders
        {
            get { return _orders; }
        }

        protected override bool IsSubmitted(object order)
        {
            return ((ShunYouOrder)order).IsSubmitted;
        }

        protected override void Reset(object order)
        {
            ((ShunYouOrder)order).reset();
        }

        protected override bool CanSubmit()
        {
            return Helper.ValidationLogin();
        }

        protected override void Submit(object[] orders)
        {
            // The sender is read once, so every order in one call gets the same sender.
            var sender = _sender;
            foreach (ShunYouOrder order in orders)
                Helper.Submit(order, sender);
        }

        protected override void ShowWaiting(string message)
        {
            WaitText.Text = message;
        }

        void CreateOrder_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;
            WaitText.Text = "正在加载物流渠道……";
            ThreadProxy.Execute<List<Channels>>(Helper.GetChannels, result =>
            {
                WaitText.Text = string.Empty;
                // On failure Channels keeps its previous value, null on first load, and no mapping
                // is done.
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                Channels = (List<Channels>)result.Result;
                // Clearing and re-setting ItemsSource makes the list rebuild its rows, so rows
                // created before the channels arrived pick them up.
                OrderList.ItemsSource = null;
                OrderList.ItemsSource = _orders;
                MappingWays();
            });
        }

        void MappingWays()
        {
            // Matches each order's Source to a channel by channel name and stores the whole
            // Channels object in Channelid.
            new LogisticsHelper().MappingWays(_shopType, LogisticsCompany.新顺友, _orders, o => o.Source, Channels, c => c.Name, (o, c) => o.Channelid = c);
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        /// <summary>
        /// Edits the shop's sender address and keeps it as this carrier's sender.
        /// </summary>
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            if (!SenderSetter.ShowDialog(this))
                return;
            // The setter edits the shop's default sender, so it is read back and written to this
            // carrier's file, which the constructor loads next time.
            _sender = LogisticsClientHelper.GetDefaultAddresser();
            SerializeHelper.Serialize(_sender, Helper.GetSendFileName(), SerializeType.Xml);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            MappingWays();
        }
    }
}
