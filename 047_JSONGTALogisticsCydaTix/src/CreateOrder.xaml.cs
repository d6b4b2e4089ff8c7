/*
 * Runs the CydaTix order window over a view model built from the orders handed in, with a box
 * choosing the model's NumberWay. Submitting one order or all needs only a confirmation; the
 * model's Submit then runs on another thread through ThreadProxy and DefaultCallback handles the
 * outcome. Reset and remove act on the orders, while mapping, customs matching and the hidden
 * channel choice go to the model. The window closes with true once no orders are left. ShowDialog
 * can be called from any thread and blocks until the dialog closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// The order window: the orders handed in, each with its channel, options, receiver and goods,
    /// submitted one by one or all at once through the view model.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            Title = string.Format("提交给{0}", Helper.LogisticsName);
            DataContext = _viewModels = new ViewModels(this, datas, type);
            // The box lists every NumberWays value and starts on the model's value; should the
            // change handler run here, it only writes that same value back.
            NumberWayBox.ItemsSource = Enum.GetValues(typeof(NumberWays));
            NumberWayBox.SelectedItem = _viewModels.NumberWay;
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void NumberWay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The type check skips a cleared selection, which would be null.
            if (NumberWayBox.SelectedItem is NumberWays)
                _viewModels.NumberWay = (NumberWays)NumberWayBox.SelectedItem;
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Only the confirmation gates the submission; the button's Tag holds the order of its
            // row.
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                ThreadProxy.Execute<Order, bool>(_viewModels.Submit, (Order)((Button)sender).Tag, DefaultCallback);
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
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
            // The account window is modal over this one; its result is not used.
            new InputClientAccount { Owner = this }.ShowDialog();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping works on the shown channels, so it is only offered when there are some.
            if (_viewModels.ShowChannels != null && _viewModels.ShowChannels.Count > 0)
                _viewModels.MappingWays();
        }

        private void CustomsCodeMatching_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.CustomsCodeMatching();
        }

        /// <summary>
        /// Ticks the channels to show; the others are saved as hidden.
        /// </summary>
        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModels.Channels == null || _viewModels.Channels.Count == 0)
                return;
            // Multiple mode toggles an item on each click without Ctrl; the list starts with the
            // channels now shown, so unticking one hides it.
            var list = new ListBox { SelectionMode = SelectionMode.Multiple, Height = 300 };
            list.ItemsSource = _viewModels.Channels;
            foreach (var channel in _viewModels.ShowChannels)
                list.SelectedItems.Add(channel);
            var window = new BaseWindow { Title = "请勾选要显示的发货渠道", Owner = this, Width = 300, SizeToContent = SizeToContent.Height };
            var ok = new Button { Content = "确定", Margin = new Thickness(5) };
            // Only this button gives a true result; closing the window any other way saves
            // nothing.
            ok.Click += (s, a) => window.DialogResult = true;
            window.Content = new StackPanel { Children = { list, ok } };
            if (window.ShowDialog() == true)
            {
                var shown = list.SelectedItems.Cast<MyType>().ToList();
                // The Value of each unticked channel is saved as hidden; ticking none hides every
                // channel.
                _viewModels.SaveShipWayHidden(_viewModels.Channels.Where(c => !shown.Contains(c)).Select(c => c.Value).ToList());
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
