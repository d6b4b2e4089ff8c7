/*
 * Runs the NORDANIX order window, whose base class drives listing, submitting, resetting and
 * waiting through the overrides here; each override passes the step on to the view model or to an
 * order. The model is built over the orders handed in and loads the sender address before it
 * becomes the data context. ShowDialog can be called from any thread: off the UI thread it calls
 * itself again through the dispatcher and blocks until the dialog closes.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// The order window over its model: the carrier's products (loaded when it opens), the sender and the
    /// orders handed in with their receiver, options and goods lines.
    /// </summary>
    public partial class CreateOrder : CarrierOrderWindow
    {
        readonly ViewModels _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            // The address is loaded before the model becomes the data context, so the first
            // bindings already see it.
            _model = new ViewModels(this, datas, type);
            _model.RefreAddress();
            DataContext = _model;
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            // Dispatcher.Invoke with a delegate returns object, hence the cast of the dialog
            // result.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        protected override IList Orders
        {
            get { return _model.Orders; }
        }

        protected override bool IsSubmitted(object order)
        {
            // Every item in Orders is taken to be an Order; any other item makes this cast throw.
            return ((Order)order).IsSubmitted;
        }

        protected override void Reset(object order)
        {
            ((Order)order).Reset();
        }

        protected override bool CanSubmit()
        {
            // With no complete saved account this opens the account window, and its answer
            // decides.
            return Helper.ValidationLogin();
        }

        protected override void Submit(object[] orders)
        {
            _model.Submit(orders.Cast<Order>().ToArray());
        }

        protected override void ShowWaiting(string message)
        {
            _model.WaitMessage = message;
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            if (SenderSetter.ShowDialog(this))
            {
                _model.RefreAddress();
                // Assigning the same model again would not count as a change; clearing the context
                // first makes every binding read the reloaded address.
                DataContext = null;
                DataContext = _model;
            }
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping is only offered once the order channels have been loaded.
            if (_model.OrderChannels != null)
                _model.MappingWays();
        }
    }
}
