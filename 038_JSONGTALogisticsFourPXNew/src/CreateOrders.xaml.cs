/*
 * Hosts a modal WPF window where a batch of logistics orders is reviewed, bulk-edited and
 * submitted. The constructor builds a ViewModel from the incoming orders and shop type, and makes
 * it the DataContext. Every click handler then reads or rewrites that view model's Orders
 * collection and the products inside each order. Submission runs in three gated steps: login
 * check, user confirmation, then sender-address validation. After that the view model's Submit
 * runs through ThreadProxy, and SubmitCallback prunes submitted orders when the window is still
 * open. Emptying the list sets DialogResult, which closes the window without the close
 * confirmation that OnClosing otherwise asks for.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Logistics.FourPXNew.Properties;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// CreateOrders.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrders : ControlLibrary.BaseWindow
    {
        /// <summary>
        /// The single view model for the window's lifetime, assigned once in the constructor and
        /// shared by every handler; its Orders collection is the list all bulk edits walk over.
        /// </summary>
        private readonly ViewModel _viewModel;

        public CreateOrders(System.Collections.ObjectModel.ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.InitializeComponent();
            // The view model is created after InitializeComponent, so the bindings declared in the
            // markup resolve against it as soon as DataContext is set.
            this.DataContext = _viewModel = new ViewModel(this, datas, type);
            // Starts the checkbox in step with the view model's IsMatchingCustomsCode value.
            this.isValidationWeight.IsChecked = _viewModel.IsMatchingCustomsCode;
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true; false and null both
        /// give false. When called off the UI thread, it re-invokes itself through the dispatcher,
        /// and that second call takes the UI-thread branch.
        /// </summary>
        public static bool ShowDialog(System.Collections.ObjectModel.ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                return new CreateOrders(datas, type).ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(CreateOrders.ShowDialog), datas, type);
            }
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The && chain short-circuits in order, so the confirmation is skipped if VerifyLogin
            // fails. GetAddress, which may open the sender-address dialog, runs only after the
            // user has confirmed.
            if (Helper.VerifyLogin(_viewModel) && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem) && GetAddress())
            {
                // Each row's submit button carries its own Order in Tag, which is how the handler
                // knows which row was clicked.
                Order order = (Order)(((System.Windows.Controls.Button)sender).Tag);
                // Submit runs through ThreadProxy with the one order; its bool result reaches
                // SubmitCallback.
                ThreadProxy.Execute<Order, bool>(_viewModel.Submit, order, SubmitCallback, null);
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            // Reset is applied only to the order bound to the clicked button.
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((Order)(((System.Windows.Controls.Button)sender).Tag)).Reset();
            }
        }
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                Order order = (Order)(((System.Windows.Controls.Button)sender).Tag);
                // Unlike removeSubmited, this never closes the window, even when the list becomes
                // empty.
                _viewModel.Orders.Remove(order);
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {

            // The account list is reloaded only when the authorization window reports success.
            if (Authorization.ShowWindow(_viewModel, null)) _viewModel.GetAccount();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                // Every order is reset first; MappingWays then runs once over the whole reset
                // list.
                foreach (Order order in _viewModel.Orders)
                {
                    order.Reset();
                }
                _viewModel.MappingWays();
            }
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            removeSubmited();
        }
        private void RemoveInputted_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveInputted))
            {
                // Orders with a non-blank Epcode are removed. ToArray takes a snapshot first, so
                // the loop does not enumerate the same collection it is removing from.
                foreach (Order order in _viewModel.Orders.Where(o => !string.IsNullOrWhiteSpace(o.Epcode)).ToArray())
                {
                    _viewModel.Orders.Remove(order);
                }
            }
        }
        /// <summary>
        /// Shared by the toolbar button and SubmitCallback. Each call asks for confirmation, then
        /// removes every order whose IsSubmitted is true. If nothing is left, setting DialogResult
        /// closes the window and also skips the prompt in OnClosing.
        /// </summary>
        private void removeSubmited()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // Snapshot again so removal does not disturb the enumeration.
                foreach (Order order in _viewModel.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModel.Orders.Remove(order);
                }
                if (_viewModel.Orders.Count == 0) this.DialogResult = true;
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.VerifyLogin(_viewModel) && MessageBoxHelper.Confirm(Confirms.SubmitAllItems) && GetAddress())
            {
                // All current orders go to Submit in one call, as an array copied at this moment,
                // so later list edits do not change what is being submitted.
                ThreadProxy.Execute(_viewModel.Submit, _viewModel.Orders.ToArray(), SubmitCallback, null);
            }
        }

        /// <summary>
        /// Runs when the ThreadProxy work finishes. The IsOpen check keeps a late result from
        /// touching a window the user has already closed.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            if (this.IsOpen())
            {
                // Only a true result leads to removeSubmited, which still asks the user before
                // removing anything.
                if ((bool)result.Result)
                {
                    removeSubmited();
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // DialogResult has no value when the user closes the window directly (the exit button
            // or the title bar). Only then is confirmation asked, and answering no cancels the
            // close.
            if (!this.DialogResult.HasValue)
            {
                if (!MessageBoxHelper.Confirm(Confirms.CloseWindow)) e.Cancel = true;
            }
        }
        private void SetQuantity_Click(object sender, RoutedEventArgs e)
        {
            // The input dialog starts at 1; the accepted value overwrites Number on every product
            // of every order.
            int s = 1;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputQuantity, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        item.Number = s;
                    }
                }
            }
        }



        private void SetDeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            string s = string.Empty;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputDeclareNameCn, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        // An empty entry leaves the names unchanged; the check sits inside the
                        // loop, so the input is still accepted without error.
                        if (!string.IsNullOrEmpty(s))
                            item.NameCn = s;
                    }
                }
            }
        }

        private void SetDeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            string s = string.Empty;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputDeclareNameEn, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        if (!string.IsNullOrEmpty(s))
                            item.NameEn = s;
                    }
                }
            }
        }

        private void SetWeight_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts at 200; the accepted value overwrites Weight on every product,
            // with no lower bound applied.
            int s = 200;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputWeight, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        item.Weight = s;
                    }
                }
            }
        }

        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            List<Channel> cns = _viewModel.Channels?.ToList();
            // The filter dialog opens only when IsEmptyAndGreaterThanZero accepts the channel
            // list; otherwise the message below is shown.
            if (cns.IsEmptyAndGreaterThanZero())
            {
                WarehouseOrderFilterDialog dialog = new WarehouseOrderFilterDialog(cns, true, _viewModel.LogisticsService) { Owner = this };

                if (dialog.ShowDialog() == true)
                {
                    // A copy of the user's selection; nothing is saved when the selection is
                    // empty.
                    List<Channel> af = dialog.SelectedItems.ToList();
                    if (af.Count > 0)
                    {
                        foreach (Channel m in cns)
                        {
                            if (af.Contains(m))
                            {
                                af.Remove(m);
                            }
                            else
                            {
                                af.Add(m);
                            }
                        }
                        // Saves the codes of every channel the user left unselected. For example,
                        // with channels A, B and C and only A selected, the list [B, C] is passed
                        // to SaveShipWayHidden.
                        _viewModel.SaveShipWayHidden(cns.Where(s => !dialog.SelectedItems.Select(a => a.Code).ToList().Contains(s.Code)).Select(d => d.Code).ToList());
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前列表没有数据，请重新选择订单后进行此操作");
            }
        }

        private void UpdateTel_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                // Only a non-blank Mobile is copied into Phone; orders without one keep their
                // existing Phone.
                if (!string.IsNullOrWhiteSpace(order.Receiver.Mobile))
                {
                    order.Receiver.Phone = order.Receiver.Mobile;
                }
            }
        }

        private void LogisticsSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The clicked menu item's Tag holds a channel code. It is matched against
            // ShowChannels, and a code with no match sets every order's Channel to null.
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                order.Channel = this._viewModel.ShowChannels.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs only when an account is selected. That account, matched by SeqId, becomes the
            // sole default and every other account's flag is cleared. The whole list is then
            // saved.
            if (_viewModel.Account != null)
            {
                foreach (LogisticsAccount account in _viewModel.Accounts)
                {
                    if (this._viewModel.Account.SeqId == account.SeqId)
                    {
                        account.IsDefault = true;
                    }
                    else
                    {
                        account.IsDefault = false;
                    }
                }
                Helper.SaveLogistiAccountsClient(_viewModel.Accounts.ToArray());
            }
        }

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Despite its name, this handler deletes the account carried in the hyperlink's
            // CommandParameter.
            LogisticsAccount account = (LogisticsAccount)((System.Windows.Documents.Hyperlink)e.Source).CommandParameter;
            // At least one account must remain, so deleting the last one is refused with a
            // message.
            if (this._viewModel.Accounts.Count() == 1)
            {
                MessageBoxHelper.ShowMessage("最少为一个账号");
                return;
            }
            else if (Helper.DeleteAccountClient(account.SeqId))
            {
                this._viewModel.Accounts.Remove(account);
            }
        }

        /// <summary>
        /// Opens the sender-address editor, then validates again. Together with GetAddress this
        /// forms a loop that repeats until the address has no error or the user answers no.
        /// </summary>
        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        /// <summary>
        /// Refreshes the address from the view model and returns true when its Error text is blank.
        /// Otherwise it shows the error, and on a yes answer opens ConfigAddress, whose result
        /// becomes the result here; a no answer returns false and stops the submission.
        /// </summary>
        private bool GetAddress()
        {
            this._viewModel.GetAddress();
            string error = this._viewModel.Address.Error;
            if (string.IsNullOrWhiteSpace(error))
            {
                return true;
            }
            else
            {
                return MessageBoxHelper.ConfirmYesNo(string.Format("{0}", error), this) && ConfigAddress();
            }
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        private void DeliverTypes_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                // The menu Tag code selects a DeliverType from Helper.DeliverTypes for every
                // order; an unknown code gives null.
                order._ConfigurationData.DeliverType = Helper.DeliverTypes.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void IncludeBatterys_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                // Same Tag-code lookup, against Helper.IncludeBatterys.
                order._ConfigurationData.IncludeBattery = Helper.IncludeBatterys.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void DutyTypes_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                // Same Tag-code lookup, against Helper.DutyTypes.
                order._ConfigurationData.DutyType = Helper.DutyTypes.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void OverseasOperation_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                // Looks the code up in Helper.IsReturnOnDomestics, the same list
                // ChurchyardOperation uses below.
                order._ConfigurationData.OverseasOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void ChurchyardOperation_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem contorl = (System.Windows.Controls.MenuItem)e.OriginalSource;
            foreach (Order order in _viewModel.Orders)
            {
                // Same lookup list as OverseasOperation, written to a different field.
                order._ConfigurationData.ChurchyardOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag "Replace" sets one new English name for all products; any other tag opens
            // the find-and-replace dialog and rewrites each existing name through Executed.
            if (((System.Windows.Controls.MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string s = string.Empty;
                if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputDeclareNameEnNew, ref s))
                {
                    foreach (Order order in _viewModel.Orders)
                    {
                        foreach (var item in order.OrderProduct)
                        {
                            if (!string.IsNullOrEmpty(s))
                                item.NameEn = s;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace dialog = new FindAndReplace();
                dialog.Owner = this;
                if (dialog.ShowDialog() == true)
                {
                    foreach (Order order in _viewModel.Orders)
                    {
                        foreach (var item in order.OrderProduct)
                        {
                            // Executed receives each product's current NameEn, so the edit depends
                            // on the existing value rather than overwriting it.
                            item.NameEn = dialog.Executed(item.NameEn);
                        }
                    }
                }
                dialog = null;
            }
        }

        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem dom = (System.Windows.Controls.MenuItem)e.OriginalSource;
            // Unlike the English-name handler, a menu item without a Tag does nothing here.
            if (dom.Tag != null)
            {
                if (dom.Tag.ToString() == "Replace")
                {
                    string s = string.Empty;
                    if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputDeclareNameCnNew, ref s))
                    {
                        foreach (Order order in _viewModel.Orders)
                        {
                            foreach (var item in order.OrderProduct)
                            {
                                if (!string.IsNullOrEmpty(s))
                                    item.NameCn = s;
                            }
                        }
                    }
                }
                else
                {
                    FindAndReplace dialog = new FindAndReplace();
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        foreach (Order order in _viewModel.Orders)
                        {
                            foreach (var item in order.OrderProduct)
                            {
                                item.NameCn = dialog.Executed(item.NameCn);
                            }
                        }
                    }
                    dialog = null;
                }
            }
        }

        private void SetTradeNameCNForSkuCode_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    if (item.Owner != null)
                    {
                        // Products without an Owner are skipped and keep their current NameCn.
                        item.NameCn = item.Owner.SkuCode;
                    }
                }
            }
        }

        private void SetTradeNameCNForTradeNameCN_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    if (item.Owner != null)
                    {
                        item.NameCn = item.Owner.TradeNameCn;
                    }
                }
            }
        }

        /// <summary>
        /// Maps an operation tag to its localized title for the input prompt. An unknown tag
        /// returns null, which string.Format renders as an empty string.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add": return Properties.Resources.AddTitle;
                case "Subtract": return Properties.Resources.SubtractTitle;
                case "Multiply": return Properties.Resources.MultiplyTitle;
                case "Divide": return Properties.Resources.DivideTitle;
                case "Replace": return Properties.Resources.ReplaceTitle;
                default: return null;
            }
        }

        /// <summary>
        /// Applies the operation named by type and rounds the result to disits decimal places.
        /// Divide by zero returns source unchanged; Replace returns value without rounding; an
        /// unknown type returns source. Example: source 10, value 3, Divide gives 3.33.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            double divideresult;
            switch (type)
            {
                case "Add": return Math.Round(source + value, disits);
                case "Subtract": return Math.Round(source - value, disits);
                case "Multiply": return Math.Round(source * value, disits);
                case "Divide":
                    {
                        try
                        {
                            divideresult = value == 0 ? source : Math.Round(source / value, disits);
                        }
                        catch { divideresult = source; }
                        break;
                    }
                case "Replace": return value;
                default: return source;
            }
            return divideresult;
        }

        /// <summary>
        /// Integer version with no rounding. Division truncates toward zero, so 7 Divide 2 gives 3.
        /// Division by zero throws DivideByZeroException, which is caught, and source is returned.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            int divideresult;
            switch (type)
            {
                case "Add": return source + value;
                case "Subtract": return source - value;
                case "Multiply": return source * value;
                case "Divide":
                    {
                        try
                        {
                            divideresult = source / value;
                        }
                        catch { divideresult = source; }
                        break;
                    }
                case "Replace": return value;
                default: return source;
            }
            return divideresult;
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = ((System.Windows.Controls.MenuItem)e.OriginalSource).Tag as string;
            int amount = 0;
            // The prompt title is filled with the operation name from Converter, and the input
            // starts at 0.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref amount))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        // The result is clamped so a piece count never drops below 1. For example,
                        // Number 3 with Subtract 5 gives -2, which is stored as 1.
                        int v = Calc(item.Number, amount, type);
                        if (v < 1)
                        {
                            item.Number = 1;
                        }
                        else
                        {
                            item.Number = v;
                        }
                    }
                }
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = ((System.Windows.Controls.MenuItem)e.OriginalSource).Tag as string;
            double amount = 0;
            if (InputDialog.ShowInputDialog(string.Format(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputDeclarePriceCNYNew, Converter(type)), ref amount))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        // No clamp is applied here, so Subtract can produce a negative declared
                        // value. For example, 12.5 with Multiply 1.1 gives 13.75.
                        item.DeclaredValue = Calc(item.DeclaredValue, amount, type);
                    }
                }
            }
        }

        private void DeclareCargoSetAs_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem dom = (System.Windows.Controls.MenuItem)e.OriginalSource;
            if (dom.Tag != null)
            {
                if (dom.Tag.ToString() == "Replace")
                {
                    string s = string.Empty;
                    // Unlike the name handlers, an empty entry is still written, which clears
                    // Remarks on every product.
                    if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputPackingNew, ref s))
                    {
                        foreach (Order order in _viewModel.Orders)
                        {
                            foreach (var item in order.OrderProduct)
                            {
                                item.Remarks = s;
                            }
                        }
                    }
                }
                else
                {
                    FindAndReplace dialog = new FindAndReplace();
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        foreach (Order order in _viewModel.Orders)
                        {
                            foreach (var item in order.OrderProduct)
                            {
                                item.Remarks = dialog.Executed(item.Remarks);
                            }
                        }
                    }
                    dialog = null;
                }
            }
        }

        private void SetSKUForQuantity_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    // Builds remarks as Properties, then an asterisk, then the count; for example,
                    // properties "Red" with Number 2 gives "Red*2".
                    item.Remarks = item.Properties + "*" + item.Number;
                }
            }
        }

        private void SetTradeNameCN_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    item.Remarks = item.NameCn;
                }
            }
        }

        private void SetCodeForQuantity_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    // Same pattern using the owner's SkuCode; products without an Owner are left
                    // as they are.
                    if (item.Owner != null) item.Remarks = item.Owner.SkuCode + "*" + item.Number;
                }
            }
        }

        private void SetRemarkForRemark_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                foreach (var item in order.OrderProduct)
                {
                    if (item.Owner != null) item.Remarks = item.Owner.Remark;
                }
            }
        }

        private void Configuration_Click(object sender, RoutedEventArgs e)
        {
            Configuration cs = new Configuration();
            // The configuration dialog opens with no Owner set, and its result is ignored.
            cs.ShowDialog();
        }

        private void UpdateOrderNO_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                // Keeps only the last 20 characters of longer numbers; a 24-character number loses
                // its first 4. Shorter numbers are unchanged.
                if (order.Number.Length > 20) order.Number = order.Number.Substring(order.Number.Length - 20);
            }
        }

        private void HsCode_Click(object sender, RoutedEventArgs e)
        {
            string s = string.Empty;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputHsCodeNew, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        // Assigned without an emptiness check, so an empty entry clears the export
                        // HS code on every product.
                        item.Hscode_export = s;
                    }
                }
            }
        }

        private void AgainAuthorization_Click(object sender, RoutedEventArgs e)
        {
            LogisticsAccount account = (LogisticsAccount)((System.Windows.Documents.Hyperlink)e.Source).CommandParameter;
            // Reopens authorization for the chosen account; the returned result is ignored and the
            // account list is not reloaded.
            Authorization.ShowWindow(_viewModel, account);
        }

        private void InputHouseNumber_Click(object sender, RoutedEventArgs e)
        {
            string s = string.Empty;
            if (InputDialog.ShowInputDialog(global::JSON.GTA.Logistics.FourPXNew.Properties.Resources.InputHouseNumberNew, ref s))
            {
                foreach (Order order in _viewModel.Orders)
                {
                    // Every order gets the same house number, including an empty value.
                    order.Receiver.HouseNumber = s;
                }
            }
        }

        /// <summary>
        /// Takes the last run of digits from Street2, or from Street1 when Street2 is blank. The
        /// Street1 fallback is used only when Street2 is blank, not when Street2 merely has no
        /// digits. For example, "Apt 5, 12 Main St" gives "12", and an address with no digits sets
        /// HouseNumber to null.
        /// </summary>
        private void GenerateHouseNumber_Click(object sender, RoutedEventArgs e)
        {
            foreach (Order order in _viewModel.Orders)
            {
                Regex regex = new Regex(@"(?is)[\d]+");
                if (!string.IsNullOrWhiteSpace(order.Receiver.Street2))
                {
                    MatchCollection match = regex.Matches(order.Receiver.Street2);
                    order.Receiver.HouseNumber = match.Count > 0 ? match.Cast<Match>().Select(s => s.Value).Last() : null;
                }
                else
                {
                    MatchCollection match = regex.Matches(order.Receiver.Street1);
                    order.Receiver.HouseNumber = match.Count > 0 ? match.Cast<Match>().Select(s => s.Value).Last() : null;
                }
            }
        }

        private void IsMatchingCustomsCode_Click(object sender, RoutedEventArgs e)
        {
            ((System.Windows.Controls.MenuItem)sender).IsChecked = !((System.Windows.Controls.MenuItem)sender).IsChecked;
            this._viewModel.IsMatchingCustomsCode = ((System.Windows.Controls.MenuItem)sender).IsChecked;
            this._viewModel.WriteConfig(this._viewModel.IsMatchingCustomsCode);
        }
    }

}
