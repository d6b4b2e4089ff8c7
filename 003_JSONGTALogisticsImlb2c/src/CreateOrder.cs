/*
 * Shows the orders handed in and submits them through the view model on a worker thread via
 * ThreadProxy. Each row button's Tag carries that row's Imlb2cOrder. After a successful submit,
 * the callback offers to drop the submitted rows. The window closes with DialogResult true once no
 * rows are left. The account and mapping buttons refresh the view model's warehouses or channel
 * mappings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.Imlb2c
{
    /// <summary>
    /// The order window: lists the orders handed in, lets each take a channel of the chosen
    /// warehouse, and submits them through the view model.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        private readonly ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The title is set before InitializeComponent and names the company that
            // Helper.Company holds.
            Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));
            InitializeComponent();
            DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Callable from any thread. On the UI thread it opens the window modally. Otherwise it
        /// calls itself again through the dispatcher and unboxes the bool. The result is true only
        /// when the window closed with DialogResult true.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless the login check passes and the user confirms; the order comes
            // from the clicked button's Tag.
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                ThreadProxy.Execute<Imlb2cOrder, bool>(_viewModels.Submit, (Imlb2cOrder)((Button)sender).Tag, DefaultCallback);
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                ThreadProxy.Execute<Imlb2cOrder[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
        }

        /// <summary>
        /// Runs after a submit: an error is shown, a boxed true leads to the remove-submitted
        /// prompt, and any other result does nothing.
        /// </summary>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
                MessageBoxHelper.ShowMessage(result.Error);
            else if (result.Result is true)
                RemoveSubmitted_Click(null, null);
        }

        private void RemoveSubmitted_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray copies the matches first, so the collection can be changed while
                // looping.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                    _viewModels.Orders.Remove(item);
                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                ((Imlb2cOrder)((Button)sender).Tag).Reset();
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                _viewModels.Orders.Remove((Imlb2cOrder)((Button)sender).Tag);
                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            if (LoginWindow.ShowWindow())
                _viewModels.UtilitiesWarehouses();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping runs only once the view model has a non-null ChannelsScreen.
            if (_viewModels.ChannelsScreen != null)
                _viewModels.MappingWays();
        }

        private void CustomsCodeMatching_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.CustomsCodeMatching();
        }
    }
}
