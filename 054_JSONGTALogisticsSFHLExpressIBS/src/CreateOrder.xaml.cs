/*
 * Wraps the orders handed in by the host in a ViewModels model, which is also the window's
 * DataContext. It plugs that model into CarrierOrderWindow through the overrides for the order
 * list, the submitted check, reset, submit and the waiting message. Login is checked on load and
 * again before a submit. Two buttons open the account window and the sender-address window.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// The order window over its model: the orders handed in with their service type, payers, receiver and
    /// cargo lines, the label size, the account and the pickup address.
    /// </summary>
    public partial class CreateOrder : CarrierOrderWindow
    {
        readonly ViewModels _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            // The model builds the SFOrder list that Orders and the cast overrides below rely on.
            DataContext = _model = new ViewModels(datas, type);
            foreach (var order in _model.Orders)
                order.Type = _model.MyType ?? order.Type;
            Loaded += (s, e) => Helper.ValidationLogin();
        }

        /// <summary>
        /// Callable from any thread: off the UI thread it re-invokes itself through the Dispatcher.
        /// It returns true only when the dialog result is true.
        /// </summary>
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
            // Each item in Orders is an SFOrder, so these casts hold.
            return ((SFOrder)order).IsSubmitted;
        }

        protected override void Reset(object order)
        {
            ((SFOrder)order).Reset();
        }

        protected override bool CanSubmit()
        {
            return Helper.ValidationLogin();
        }

        protected override void Submit(object[] orders)
        {
            _model.Submit(orders.Cast<SFOrder>().ToArray());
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
            // Owner keeps the address window over this one; edits go straight into the shared
            // model.
            new AddressWindow(_model) { Owner = this }.ShowDialog();
        }
    }
}
