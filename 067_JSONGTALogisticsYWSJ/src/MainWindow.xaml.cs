/*
 * A dialog that lists the orders it was given. Submit all checks the login, keeps the orders not
 * yet submitted and, after a confirm, sends them one by one on a worker thread through
 * YWSJLogistics.SubmitSingle. The callback redraws the list, then either shows an error from the
 * whole run or offers to close when every order is submitted. The sender address button edits the
 * address that is read and written through Common. Exit closes with true when any order was
 * submitted.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// The submit window: lists the orders handed in and sends each one through the plug-in's
    /// SubmitSingle.
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        private readonly ReadOnlyCollection<LogisticsOrder2> _datas;
        private readonly ShopType _type;
        private readonly YWSJLogistics _logistics;

        private MainWindow(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            InitializeComponent();
            this.Title = "提交到" + DisplayHelper.GetDisplayName(company);
            this._datas = datas;
            this._type = type;
            this._logistics = new YWSJLogistics(company);
            // The saved credentials of this carrier, which the requests send.
            Common.Current.GetAccount(company);
            // The grid shows the host's order objects themselves, so results the worker writes
            // onto them appear once the list is refreshed.
            this.orders.ItemsSource = datas;
        }

        /// <summary>
        /// Callable from any thread; true when every order was submitted.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new MainWindow(datas, type, company).ShowDialog() == true;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            this._logistics.SetAccouct(this);
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            var address = Common.ReadAddess() ?? new SendAddressInfo();
            if (AddressInfo.ShowDialog(address, this, "发件人地址") == true)
            {
                Common.WriteAddess(address);
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // When the stored login fails the check, the login dialog gets a chance; cancelling it
            // stops the submit.
            if (!this._logistics.ValidationLogin() && !Login.ShowDialog(this))
            {
                return;
            }
            // Orders already submitted are left out. Example: of 5 orders with 2 submitted, 3 are
            // sent.
            var items = this._datas.Where(o => !o.IsSubmited).ToArray();
            if (items.Length == 0)
            {
                MessageBoxHelper.ShowMessage(Lang.NotCanSubmitOrder);
                return;
            }
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // Submit runs off the UI thread, and SubmitedCallback receives its result or its
                // error.
                ThreadProxy.Execute<LogisticsOrder2[], bool>(Submit, items, SubmitedCallback);
            }
        }

        /// <summary>
        /// Runs on a worker thread: each order's result goes back to the host as its new logistics,
        /// each failure into its message.
        /// </summary>
        private bool Submit(LogisticsOrder2[] items)
        {
            foreach (var item in items)
            {
                // Each order is tried on its own, so a failure only fills that order's message and
                // the remaining orders are still sent.
                try
                {
                    var result = this._logistics.SubmitSingle(item, this._type);
                    if (result != null)
                    {
                        item.NewLogistics = result;
                    }
                }
                catch (Exception ex)
                {
                    item.Message = ex.Message;
                }
            }
            // Checks the whole list, not just this batch, so orders submitted in earlier runs
            // count too.
            return this._datas.All(o => o.IsSubmited);
        }

        private void SubmitedCallback(ThreadProxyCallbackResult result)
        {
            // Redraws the rows so the results written by the worker thread show.
            this.orders.Items.Refresh();
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else if ((bool)result.Result && MessageBoxHelper.ConfirmYesNo(Lang.AllSubmittedIsCloseWindow))
            {
                this.DialogResult = true;
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Closing reports true when at least one order is submitted, even if others failed.
            this.DialogResult = this._datas.Any(o => o.IsSubmited);
        }
    }
}
