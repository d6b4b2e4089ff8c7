/*
 * Runs the ImlYc order window over a view model built from the orders handed in. Submitting one
 * order or all needs a saved account, a complete sender address and a confirmation; then the
 * model's Submit runs on another thread through ThreadProxy and DefaultCallback handles the
 * outcome. Reset, remove, channel mapping, customs code matching and sender setup go to the model
 * or to the orders. The window closes with a true result once no orders are left.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.ImlYc
{
    /// <summary>
    /// The order window: the orders handed in, each with its channel, receiver and goods, submitted
    /// one by one or all at once through the view model.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            Title = string.Format("提交给{0}", Helper.Company.GetDisplayName());
            DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The checks short-circuit in order: without an account neither the address nor the
            // confirmation is asked for. The button's Tag holds the order of its row.
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                ThreadProxy.Execute<Order, bool>(_viewModels.Submit, (Order)((Button)sender).Tag, DefaultCallback);
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // A copy of the current list is passed, so later removals from Orders do not change
            // what is being submitted.
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
        }

        void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // On error only the message is shown; the orders stay as they are.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // Removal is offered only when Submit reports true.
            if ((bool)result.Result && MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // The submitted orders are copied first, because removing from the collection
                // while enumerating it would throw.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                    _viewModels.Orders.Remove(item);
                // An empty list closes the dialog with true, which ShowDialog returns to the
                // caller.
                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                ((Order)((Button)sender).Tag).Reset();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var item in _viewModels.Orders)
                    item.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                // Removing the last order closes the window with true, the same as after a
                // submission.
                _viewModels.Orders.Remove((Order)((Button)sender).Tag);
                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping is only offered when channels have been loaded.
            if (_viewModels.OrderChannels != null && _viewModels.OrderChannels.Count > 0)
                _viewModels.MappingWays();
        }

        private void CustomsCodeMatching_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.CustomsCodeMatching();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// The setter dialog's own answer is ignored; the result is a fresh check of the saved
        /// address.
        /// </summary>
        bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        /// <summary>
        /// The sender address must be complete before a submission; else the user may set it.
        /// </summary>
        bool GetAddress()
        {
            // The address is reloaded first, so Error reflects what the setter may just have
            // saved.
            _viewModels.GetAddress();
            string error = _viewModels.SenderAddress.Error;
            if (string.IsNullOrWhiteSpace(error))
                return true;
            // Yes opens the setter and checks again through ConfigAddress, which calls back into
            // this method: the prompt repeats until the address is complete (true) or the user
            // answers no (false).
            return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this) && ConfigAddress();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
