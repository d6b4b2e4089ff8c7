/*
 * Hosts the Winit order screen. The view model holds the orders, channels and wait message, and
 * this window only forwards the base window's calls to it and opens the account and mapping
 * dialogs.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// The order window over its model: the warehouse and its delivery ways (loaded when it opens) and the
    /// outbound orders handed in with their receiver, options and products.
    /// </summary>
    public partial class CreateOrder : CarrierOrderWindow
    {
        readonly ViewModel _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            // The model is built after InitializeComponent and gets this window; it is the binding
            // source for the whole screen.
            DataContext = _model = new ViewModel(this, datas, type);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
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
            return ((WinitOrder)order).IsSubmitted;
        }

        protected override void Reset(object order)
        {
            ((WinitOrder)order).Reset();
        }

        protected override bool CanSubmit()
        {
            return Helper.ValidationLogin();
        }

        protected override void Submit(object[] orders)
        {
            // Items that are not WinitOrder make Cast throw InvalidCastException before any order
            // is sent.
            _model.Submit(orders.Cast<WinitOrder>().ToArray());
        }

        protected override void ShowWaiting(string message)
        {
            // The wait text is shown through the model's WaitMessage rather than through a
            // control.
            _model.WaitMessage = message;
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // While the model has no channel list, the click does nothing.
            if (_model.Channels != null)
                _model.MappingWays();
        }
    }
}
