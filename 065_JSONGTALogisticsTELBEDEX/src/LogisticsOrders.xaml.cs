/*
 * Hosts the order window and hands itself to the view model. Submitting one order (the clicked
 * button's Tag) or all unsent orders runs the model's Submit on a worker thread. The callback
 * clears the waiting flag and reports any error; after a true result it offers to remove the
 * placed orders. The dialog reports success only when every order has been removed; Exit closes
 * with no result, which ShowDialog reads as false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// The order window: its model finds each order's delivery places when it opens and places the orders.
    /// </summary>
    public partial class LogisticsOrders : BaseWindow
    {
        private readonly ViewModel _viewModel;

        public LogisticsOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            DataContext = _viewModel = new ViewModel(this, datas, type);
        }

        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LogisticsOrders(datas, type).ShowDialog() == true;
            }
            // Off the UI thread the same method runs again through the dispatcher, and Invoke
            // blocks until the window closes.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // The button's Tag must hold the row's OrderInfo or the cast throws.
                ThreadProxy.Execute<OrderInfo[], bool>(_viewModel.Submit, new[] { (OrderInfo)((Button)sender).Tag }, SubmitCallback);
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // Orders already placed are left out, so sending the batch again only sends the
                // rest.
                ThreadProxy.Execute<OrderInfo[], bool>(_viewModel.Submit, _viewModel.Items.Where(o => !o.IsSubmitted).ToArray(), SubmitCallback);
            }
        }

        /// <summary>
        /// Removes the placed orders once the user agrees; the window closes when none is left.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            // The flag is cleared first so the window also leaves its waiting state when the call
            // failed.
            _viewModel.IsWaitting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            if ((bool)result.Result && MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray takes a snapshot first, since removing from the collection while
                // enumerating it would throw.
                foreach (var order in _viewModel.Items.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModel.Items.Remove(order);
                }
                if (_viewModel.Items.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
