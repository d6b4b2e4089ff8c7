using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// The order window: lists the orders handed in with the channel each was mapped to, and submits
    /// them one by one through the carrier's SubmitSingle; an order's refusal shows in its row.
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// The company of the window last opened; the login window and Common read the account under it.
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        private readonly ObservableCollection<LogisticsOrder2> Orders;
        private readonly ShopType ShopType;

        public MainWindow(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Company));
            ShopType = type;
            orders.ItemsSource = Orders = new ObservableCollection<LogisticsOrder2>(datas);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (!Application.Current.IsUIThread())
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
            Company = company;
            return new MainWindow(datas, type).ShowDialog() == true;
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (!Common.CheckAccount(Company) && !Login.ShowDialog(this))
                return;
            var waiting = Orders.Where(o => !o.IsSubmited).ToArray();
            IsShowProgressBar = true;
            ThreadProxy.Execute(() =>
            {
                var carrier = new BeiELogistics(Company);
                foreach (var order in waiting)
                {
                    try
                    {
                        carrier.SubmitSingle(order, ShopType);
                    }
                    catch (Exception)
                    {
                        // The carrier's reason is already in the order's Message.
                    }
                }
            }, result =>
            {
                IsShowProgressBar = false;
                orders.Items.Refresh();
                if (Orders.All(o => o.IsSubmited))
                    DialogResult = true;
            });
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            Login.ShowDialog(this);
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            AddressInfo.ShowDialog(Common.ReadAddess(), this, "填写寄件人地址");
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
