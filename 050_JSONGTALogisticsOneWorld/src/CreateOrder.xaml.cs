/*
 * Shows the handed-in orders as OneWorldOrder rows. Once the window is loaded and the login check
 * passes, it fetches warehouses and channels off the UI thread, gives each order without a
 * warehouse the first one, and maps shop shipping ways to channels. Submit, reset and remove act
 * on one row, found through the clicked Button's Tag, or on all rows, each after a confirmation.
 * The window closes with true once no rows are left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.OneWorld
{
    /// <summary>
    /// The order window: the orders handed in, each with its warehouse, channel, battery type,
    /// receiver, tax number and goods; the warehouses and channels are loaded when it opens.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ShopType _shopType;
        readonly ObservableCollection<OneWorldOrder> _orders;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _shopType = type;
            // Each order is wrapped before the XAML is loaded, and the list is bound to OrderList
            // right after.
            _orders = new ObservableCollection<OneWorldOrder>(datas.Select(d => new OneWorldOrder(d)));
            InitializeComponent();
            OrderList.ItemsSource = _orders;
            Loaded += CreateOrder_Loaded;
        }

        /// <summary>
        /// Warehouses and Channels stay null until the load callback sets them.
        /// </summary>
        public List<MyTypes> Warehouses { get; private set; }

        public List<MyTypes> Channels { get; private set; }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it calls itself again through the
        /// dispatcher, so the window is built and shown on the UI thread, and Invoke blocks the
        /// caller until the dialog closes.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        void CreateOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a valid login nothing is loaded and both lists stay null.
            if (!Helper.ValidationLogin())
                return;
            WaitText.Text = "正在加载仓库和物流渠道……";
            // Both lists are fetched in one background call and come back as one Tuple, so a
            // failure in either shows one message and sets neither list.
            ThreadProxy.Execute<Tuple<List<MyTypes>, List<MyTypes>>>(() => Tuple.Create(Helper.GetWarehouses(), Helper.GetChannels()), result =>
            {
                WaitText.Text = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var lists = (Tuple<List<MyTypes>, List<MyTypes>>)result.Result;
                Warehouses = lists.Item1;
                Channels = lists.Item2;
                // Only orders still without a warehouse are changed; FirstOrDefault leaves them
                // null when no warehouse came back.
                foreach (var order in _orders.Where(o => o.Warehouse == null))
                    order.Warehouse = Warehouses.FirstOrDefault();
                // Setting ItemsSource to null and back makes the list rebuild its rows, so they
                // pick up the warehouse and channel lists now set.
                OrderList.ItemsSource = null;
                OrderList.ItemsSource = _orders;
                MappingWays();
            });
        }

        void MappingWays()
        {
            // The lambdas tell the shared helper how to reach a row's source order, how to name a
            // channel, and how to put the chosen channel on the row.
            new LogisticsHelper().MappingWays(_shopType, LogisticsCompany.OneWorld, _orders, o => o.Source, Channels, c => c.Name, (o, c) => o.Channel = c);
        }

        void Submit(OneWorldOrder[] orders)
        {
            if (!Helper.ValidationLogin())
                return;
            // ToList sends every order to Helper.Submit before Any looks at the results; Any alone
            // would stop after the first true. The result is true when at least one submit
            // returned true.
            ThreadProxy.Execute<bool>(() => orders.Select(Helper.Submit).ToList().Any(r => r), result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                if ((bool)result.Result && MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                {
                    // ToArray copies the submitted rows first, because removing from _orders while
                    // enumerating it would throw.
                    foreach (var item in _orders.Where(o => o.IsSubmitted).ToArray())
                        _orders.Remove(item);
                    // With every row gone there is nothing left to do, so the window closes with
                    // true.
                    if (_orders.Count == 0)
                        DialogResult = true;
                }
            });
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                Submit(new[] { (OneWorldOrder)((Button)sender).Tag });
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                Submit(_orders.ToArray());
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                ((OneWorldOrder)((Button)sender).Tag).Reset();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var order in _orders)
                    order.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                _orders.Remove((OneWorldOrder)((Button)sender).Tag);
                if (_orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            MappingWays();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
