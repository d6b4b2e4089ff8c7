/*
 * Backs the order window. It wraps each handed-in order, loads the saved accounts and picks the
 * one in use. Once the window is loaded and the login check passes, it fetches that account's
 * channels off the UI thread and maps the shop's shipping ways onto them. Setting Accounts,
 * Account or OrderChannels raises PropertyChanged for the bindings, and submission sends orders
 * with the current Account.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.RENLALOR
{
    /// <summary>
    /// The order window's model: the orders handed in, the saved accounts and the one in use, the
    /// warehouse channels (loaded when the window opens), and the submission of each order.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        readonly CreateOrder _owner;
        readonly ShopType _shopType;
        ObservableCollection<QCType> _accounts;
        QCType _account;
        ObservableCollection<Channel> _orderChannels;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ViewModels(CreateOrder owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _owner = owner;
            _shopType = type;
            Orders = new ObservableCollection<Order>(datas.Select(d => new Order(d)));
            Accounts = Helper.GetAccounts();
            // The first account marked open is used, otherwise the first saved one; with no saved
            // accounts Account is null.
            Account = Accounts.FirstOrDefault(a => a.IsOpen) ?? Accounts.FirstOrDefault();
            // The channel load waits for the window's Loaded event, so it runs only after the
            // window is laid out.
            _owner.Loaded += Owner_Loaded;
        }

        public ObservableCollection<Order> Orders { get; private set; }

        public ObservableCollection<QCType> Accounts
        {
            get { return _accounts; }
            set { _accounts = value; OnPropertyChanged("Accounts"); }
        }

        /// <summary>The account the orders are sent with.</summary>
        public QCType Account
        {
            get { return _account; }
            set { _account = value; OnPropertyChanged("Account"); }
        }

        public ObservableCollection<Channel> OrderChannels
        {
            get { return _orderChannels; }
            set { _orderChannels = value; OnPropertyChanged("OrderChannels"); }
        }

        void Owner_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin(this))
                return;
            // The account is read once here, so the background call uses the account selected at
            // load time even if the user changes it meanwhile.
            var account = Account;
            ThreadProxy.Execute<List<Channel>>(() => Helper.GetChannels(account), result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // Setting OrderChannels raises PropertyChanged so the bound lists get the channels
                // before orders are mapped to them.
                OrderChannels = new ObservableCollection<Channel>((List<Channel>)result.Result);
                MappingWays();
            });
        }

        /// <summary>
        /// Maps the shop's shipping ways to the channels and gives each order its mapped channel.
        /// </summary>
        public void MappingWays()
        {
            // The lambdas tell the shared helper how to reach an order's source, how to name a
            // channel, and how to set the chosen channel on the order.
            new LogisticsHelper().MappingWays(_shopType, Helper.Company, Orders, o => o.Source, OrderChannels, c => c.Name, (o, c) => o.OrderChannel = c);
        }

        public bool Submit(Order order)
        {
            return Helper.Submit(order, Account);
        }

        /// <summary>
        /// Each order is sent in turn and result is overwritten each time, so the return is the
        /// last order's result. For three orders returning true, true, false it returns false; an
        /// empty array returns false.
        /// </summary>
        public bool Submit(Order[] orders)
        {
            bool result = false;
            foreach (var order in orders)
                result = Helper.Submit(order, Account);
            return result;
        }
    }
}
