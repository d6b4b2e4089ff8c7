/*
 * Backs a dialog in which a list of logistics orders is reviewed, bulk-edited and submitted to one
 * LogisticsCompany. The static ShowDialog opens the window on the UI thread. The constructor
 * passes the orders, shop type and company to a LogisticsOrdersViewModel, which becomes the
 * DataContext and holds the Orders and Accounts collections that every handler works on. Menu
 * handlers rewrite a field on all orders, or on all products of all orders, and use the menu
 * item's Tag to choose replace, find-and-replace or arithmetic through Calc. Submissions run
 * through ThreadProxy and end in DefaultCallback, which offers to drop submitted orders. The
 * IsUpload check state is kept in the file at ProductExtensionMethod.path.
 */
using System.Collections.Generic;
using JSON.GTA.API.Contract.Entity;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.SyveDor.Properties;
using JSON.GTA.Utilities;
using JSON.LogisticsDock;

namespace JSON.GTA.Logistics.SyveDor
{
    /// <summary>
    ///     LogisticsOrdersView.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsOrdersView
    {
        /// <summary>
        /// Created once in the constructor; its Orders and Accounts collections are what every
        /// handler below reads and changes.
        /// </summary>
        private LogisticsOrdersViewModel _viewModels;
        /// <summary>
        /// Company this dialog submits to; reused for post-area lookups, login validation and the
        /// account window.
        /// </summary>
        private LogisticsCompany Company;

        /// <summary>
        /// The numberWays control stays visible only for QiMen. The view model receives this window
        /// as well as the data.
        /// </summary>
        public LogisticsOrdersView(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            Title = string.Format("提交给{0}", company.GetDisplayName());
            InitializeComponent();
            Company = company;
            if (Company != LogisticsCompany.QiMen){
                numberWays.Visibility = Visibility.Collapsed;
            }

            DataContext = _viewModels = new LogisticsOrdersViewModel(this, datas, type, company);
            // The first line of this file is written by IsUpload_Click as the check state's
            // ToString, so bool.Parse sees "True" or "False". Without the file the checkbox keeps
            // its XAML default.
            if (File.Exists(ProductExtensionMethod.path))
            {
                IsUpload.IsChecked = bool.Parse(ProductExtensionMethod.GetReadLine());
            }
        }

        /// <summary>
        /// Returns true only when the dialog's result is true, which RemoveSubmit sets once every
        /// order has been submitted and removed.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (System.Windows.Application.Current.IsUIThread())
            {
                return new LogisticsOrdersView(datas, type, company).ShowDialog() == true;
            }

            // From a background thread, the same static method is re-invoked on the UI thread
            // through the dispatcher and its boolean result is passed back, so the window is
            // always created and shown on the UI thread.
            return (bool) System.Windows.Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // The clicked button's DataContext is the order row. _viewModels.Submit runs on a
                // worker with this one order here, and with an array of all orders in
                // SubmitAll_Click.
                ThreadProxy.Execute(_viewModels.Submit, (NiumenLogisticsOrderLDO) ((Button) sender).DataContext,
                    DefaultCallback);
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // The worker's result is read as a bool; only true leads on to the removal prompt.
            if ((bool) result.Result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                try
                {
                    // ToArray takes a snapshot first, so removing from Orders does not disturb the
                    // sequence being iterated.
                    foreach (var order in _viewModels.Orders.Where(o => o.IsSubmited).ToArray())
                    {
                        _viewModels.Orders.Remove(order);
                    }
                }
                catch (Exception exception)
                {
                    MessageBoxHelper.ShowDialogMessage(exception.ToString ());
                }

                // When nothing is left, setting DialogResult closes the window and makes
                // ShowDialog return true.
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // A Tag of "Replace" sets every English trade name to the typed text. Any other Tag
            // opens FindAndReplace, which rewrites each name in turn.
            if (((MenuItem) e.OriginalSource).Tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ProductList)
                        {
                            product.TradeNameEn = value;
                        }
                    }
                }
            } else
            {
                var fandR = new FindAndReplace();
                fandR.Owner = this;
                if(fandR.ShowDialog()==true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ProductList)
                        {
                            product.TradeNameEn = fandR.Executed(product.TradeNameEn);
                        }
                    }
                }
            }
        }

        private void DeclareNameCnSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as DeclareNameSetAs_Click, applied to the Chinese trade name.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ProductList)
                        {
                            product.TradeNameCn = value;
                        }
                    }
                }
            }
            else
            {
                var fandR = new FindAndReplace();
                fandR.Owner = this;
                if (fandR.ShowDialog() == true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ProductList)
                        {
                            product.TradeNameCn = fandR.Executed(product.TradeNameCn);
                        }

                    }
                }
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag picks the operation for Calc and, through Converter, the wording of the
            // prompt.
            string tag = ((MenuItem) e.OriginalSource).Tag as string;
            double value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(tag)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ProductList)
                    {
                        // The decimal value goes through double arithmetic and returns rounded to
                        // two places for every operation except Replace. For example, 10 with
                        // Multiply 1.5 gives 15.
                        product.DeclareValue = (decimal)Calc((double)product.DeclareValue, value, tag, 2);
                    }
                }
            }
        }
        
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem) e.OriginalSource).Tag as string;
            int value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(tag)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ProductList)
                    {
                            // Uses the integer overload of Calc. Any result below 1 becomes 1, so
                            // quantity 3 with Subtract 5 (giving -2) and Replace with 0 both leave
                            // 1.
                            int qualtiry = Calc(product.Quantity, value, tag);
                            if (qualtiry < 1)
                            {
                                product.Quantity = 1;
                            }
                            else
                            {
                                product.Quantity = qualtiry;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the operation named by type to source and rounds the result to disits places
        /// with Math.Round's default to-even midpoint rule. Replace returns value unrounded, and a
        /// null or unknown type returns source unchanged.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source*value, disits);
                case "Divide":
                    double result;
                    try
                    {
                        // Dividing by zero keeps the original value instead of producing infinity.
                        // For example, 10 Divide 4 gives 2.5, and 10 Divide 0 stays 10.
                        result = value == 0 ? source : Math.Round(source/value, disits);
                    }
                    catch
                    {
                        result = source;
                    }
                    return result;
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Integer version used for piece counts. Division truncates, so 7 Divide 2 gives 3.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    int result;
                    try
                    {
                        // Division by zero raises DivideByZeroException, which the catch turns
                        // into returning source unchanged.
                        result = source / value;
                    }
                    catch
                    {
                        result = source;
                    }
                    return result;
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps a Tag to its localized operation title for the prompt text. An unknown Tag yields
        /// null, which string.Format inserts as an empty string.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;
                case "Subtract":
                    return Properties.Resources.SubtractTitle;
                case "Multiply":
                    return Properties.Resources.MultiplyTitle;
                case "Divide":
                    return Properties.Resources.DivideTitle;
                case "Replace":
                    return Properties.Resources.ReplaceTitle;
            }
            return null;
        }
        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem) e.OriginalSource).Tag as string;
            double value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(tag)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ProductList)
                    {
                        // Same Calc path as the declared price, applied to declared weight with
                        // two decimal places.
                        product.DeclareWeight = (decimal)Calc((double)product.DeclareWeight, value, tag, 2);
                    }
                }
            }
        }

        private void SetTel_Click(object sender, RoutedEventArgs e)
        {
            foreach (var order in _viewModels.Orders)
            {
                // Tel is filled from Mobile only when Tel is blank or shorter than six characters,
                // and only if Mobile has at least six characters. A usable Tel is never
                // overwritten.
                if (string.IsNullOrWhiteSpace(order.Tel) || order.Tel.Length < 6 )
                {
                    if (order.Mobile.Length >= 6)
                    {
                        order.Tel = order.Mobile;
                    }

                }
            }
        }

        private void RefreshPostArea_Click(object sender, RoutedEventArgs e)
        {
            foreach (var order in _viewModels.Orders)
            {
                // Recomputes each order's post area from its current Postcode for this dialog's
                // company, so it picks up postcode edits made elsewhere in the dialog.
                order.PostArea = AccountHelper.GetPostArea(order.Postcode, Company);
            }
        }
        
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                {
                    // Here the order comes from the button's Tag, not its DataContext as in
                    // SubmitSingle_Click.
                    var order = (NiumenLogisticsOrderLDO) ((Button) sender).Tag;
                    int i = _viewModels.Orders.IndexOf(t => t.Number == order.Number);
                    // The entry is replaced in place with the view model's reset copy, matched by
                    // Number, so the row keeps its position in the list.
                    _viewModels.Orders[i] = _viewModels.Reset(order.Number);
                }
            }
            catch (Exception exception)
            {
                MessageBoxHelper.ShowDialogMessage(exception.ToString());
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (NiumenLogisticsOrderLDO) ((Button) sender).Tag;
                _viewModels.Orders.Remove(order);
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Opens the account window with no account, whereas EditHyperlink_Click passes the one
            // that was clicked.
            AccountView.ShowWindow(_viewModels, Company, null);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
           _viewModels.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
                {
                    // An index loop is used because items are replaced while iterating, which a
                    // foreach over Orders would not allow.
                    for (var i = 0; i < _viewModels.Orders.Count; i++)
                    {
                        _viewModels.Orders[i] = _viewModels.Reset(_viewModels.Orders[i].Number);
                    }
                    // Mapping is run again after the reset because each reset order is a new
                    // object.
                    _viewModels.MappingWays();
                }
            }
            catch (Exception exception)
            {
                MessageBoxHelper.ShowDialogMessage(exception.ToString());
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // The && means the confirmation only appears after login validation passes. The orders
            // are copied to an array before they are handed to the worker.
            if (AccountHelper.ValidationLogin(_viewModels, Company) && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(),
                    DefaultCallback);
            }
        }
        
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void IsUpload_Click(object sender, RoutedEventArgs e)
        {
            // Saves the check state as text for the constructor to read back when the next window
            // opens.
            ProductExtensionMethod.Writes(IsUpload.IsChecked.ToString());
        }

        private void Payment_Click(object sender, RoutedEventArgs e)
        {
            string value = string.Empty;
            if (InputDialog.ShowInputDialog("请输入数字:1.月结,2.现付,3.到付",ref value))
            {
                // The input must be exactly "1", "2" or "3", which set every order's pay way to
                // Monthly, Prepaid or Collect. Any other text leaves all orders unchanged and
                // shows a message.
                switch (value)
	            {
                    case "1":
                        foreach (var order in _viewModels.Orders)
                        {
                            order.NiumenPayWay = NiumenPayWay.Monthly;
                        }
                        break;
                    case "2":
                        foreach (var order in _viewModels.Orders)
                        {
                            order.NiumenPayWay = NiumenPayWay.Prepaid;
                        }
                        break;
                    case "3":
                        foreach (var order in _viewModels.Orders)
                        {
                            order.NiumenPayWay = NiumenPayWay.Collect;
                        }
                        break;
                    default:
                        MessageBoxHelper.ShowDialogMessage("请输入正确的数字编号！");
                        break;
                }
            }
        }

        private void SetTels_Click(object sender, RoutedEventArgs e)
        {
            foreach (var order in _viewModels.Orders)
            {
                if(order.Mobile.Length >= 6){
                    // Mobile is appended to Tel with no separator and then cleared. For example,
                    // Tel "12" and Mobile "345678" become Tel "12345678" and an empty Mobile.
                    // Orders with a shorter Mobile are skipped.
                    order.Tel = order.Tel + order.Mobile;
                    order.Mobile = "";
                }
            }
        }

      

        private void Units_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender; 
            foreach (var order in _viewModels.Orders)
            {
                foreach(var product in order.ProductList){
                    // The clicked menu item's Header text becomes the unit of every product in
                    // every order.
                    product.Unit = item.Header.ToString();
                }
            }
        }

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter holds the account row that the link belongs to.
            var account = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            AccountView.ShowWindow(_viewModels, Company, account);
        }

        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If nothing is selected, the first account becomes the selection; with no accounts,
            // Account stays null.
            if (_viewModels.Account == null)
            {
                _viewModels.Account = _viewModels.Accounts.FirstOrDefault();
            }
            // Exactly the selected account, matched by SeqId, ends up with IsDefault set. When
            // Account is null, the ?. yields null, nothing matches and every account is cleared.
            foreach (var account in _viewModels.Accounts)
            {
                account.IsDefault = false;
                if (account.SeqId == _viewModels.Account?.SeqId)
                {
                    account.IsDefault = true;
                }
            }

            // The whole list, with the new default flags, is saved after every selection change.
            LogisticsClientHelper.SaveLogistiAccountsClient(_viewModels.Accounts.ToArray());
        }

        private void DeleteHyperlink_Click(object sender, RoutedEventArgs e)
        {
            var account = (LogisticsAccount)((Hyperlink) e.Source).CommandParameter;
            // Deleting is refused while only one account remains.
            if (_viewModels.Accounts.Count==1)
            {
                MessageBoxHelper.ShowMessage("至少保留一个账号...");
                return;
            }
            // The account is removed from the list only when the helper reports that the delete
            // succeeded.
            if(AccountHelper.DeleteAccountClient(account.SeqId))
            {
                _viewModels.Accounts.Remove(account); 
            }
        }

        /// <summary>
        /// Handles a ThreadProxy result: on error only the message is shown; otherwise the returned
        /// account is removed from the list and success is reported.
        /// </summary>
        private void DeleteCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            _viewModels.Accounts.Remove((LogisticsAccount) result.Result);
           MessageBoxHelper.ShowMessage("删除成功");
        }

        private void CRIDCard_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.OriginalSource;
            // Tag "Replace" sets every order's Postcode to the typed text, "FindAndReplace"
            // rewrites each Postcode, and "Format" reshapes it as described below.
            if(item.Tag.ToString() == "Replace"){
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        order.Postcode = value;
                    }
                }
            }else if(item.Tag.ToString() == "FindAndReplace")
            {
                var fandR = new FindAndReplace();
                fandR.Owner = this;
                if(fandR.ShowDialog()==true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        order.Postcode = fandR.Executed(order.Postcode);
                    }
                }
            }else if(item.Tag.ToString() == "Format")
            {
                var fandR = new FindAndReplace();
                fandR.Owner = this;
                foreach (var order in _viewModels.Orders)
                {
                    // This returns from the handler rather than skipping the order, so orders
                    // after the first one with fewer than five characters are not formatted.
                    if(order.Postcode.Length < 5)
                    {
                        return ;
                    }
                    // Keeps the first five and the last three characters joined by a hyphen.
                    // "123456789" becomes "12345-789", and "12345678" becomes "12345-678".
                    // Postcodes too short to hold five and three separate characters stay as they are.
                    if (order.Postcode.Length < 8)
                    {
                        continue;
                    }
                    var head = order.Postcode.Substring(0, 5);
                    var tail = order.Postcode.Substring(order.Postcode.Length - 3, 3);
                    order.Postcode = head + "-" + tail;
                }
            }
        }
        private void CustomsCode_Click(object sender, RoutedEventArgs e)
        {
            string value = string.Empty;
            // Whatever text is confirmed becomes the HSCode of every product in every order.
            if (InputDialog.ShowInputDialog("统一将海关编码设置为" , ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ProductList)
                    {
                        product.HSCode = value;
                    }
                }
            }
        }


    }
}
