/*
 * A carrier order window built on CarrierOrderWindow. The base class gets from it the order list,
 * the submitted check, the reset, the login check before submitting, the submit itself and the
 * waiting text. All of these go through the one ViewModels made in the constructor. The account
 * buttons add or delete carrier accounts on that model.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// The order window over its model: the account, the carrier's products (loaded when it opens) and the
    /// orders handed in with their receiver, options and goods lines.
    /// </summary>
    public partial class CreateOrder : CarrierOrderWindow
    {
        readonly ViewModels _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            // The model is given this window along with the orders and shop type, and it is also
            // the DataContext that the bindings read.
            DataContext = _model = new ViewModels(this, datas, type);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Off the UI thread the call runs itself again through the dispatcher and blocks until
            // the window closes. The result is true only when DialogResult is true.
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        protected override IList Orders
        {
            get { return _model.Orders; }
        }

        protected override bool IsSubmitted(object order)
        {
            return ((Order)order).IsSubmitted;
        }

        protected override void Reset(object order)
        {
            ((Order)order).Reset();
        }

        protected override bool CanSubmit()
        {
            return Helper.ValidationLogin(_model);
        }

        protected override void Submit(object[] orders)
        {
            _model.Submit(orders.Cast<Order>().ToArray());
        }

        protected override void ShowWaiting(string message)
        {
            _model.WaitMessage = message;
        }

        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow(_model);
        }

        private void DeleteAccount_Click(object sender, RoutedEventArgs e)
        {
            if (_model.Account == null || !MessageBoxHelper.Confirm("确定删除当前账号吗？"))
                return;
            // Whatever Delete returns is taken off the list. The first remaining account then
            // becomes current, or null when none is left.
            _model.Accounts.Remove(_model.Delete(_model.Account));
            _model.Account = _model.Accounts.FirstOrDefault();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing until OrderChannels is set.
            if (_model.OrderChannels != null)
                _model.MappingWays();
        }
    }
}
