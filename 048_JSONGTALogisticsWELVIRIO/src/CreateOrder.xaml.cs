/*
 * Code-behind for a WPF dialog where the user reviews, bulk-edits and submits logistics orders
 * held in one ViewModels instance, plus two small data holders for channels and warehouses. Row
 * buttons read the target Order from their Tag. Menu handlers read an operation name from the
 * clicked MenuItem's Tag and apply one input value to every order, or to every product of every
 * order. Submitting runs the login check, then sender-address validation (GetAddress, which can
 * loop through ConfigAddress), then a confirmation, and hands _viewModels.Submit to
 * ThreadProxy.Execute with DefaultCallback. When removals leave the order list empty, the dialog
 * closes with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using JSON.GTA;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System.IO;
using JSON.GTA.API.Contract.Entity;

namespace JSON.GTA.Logistics.WELVIRIO
{
    /// <summary>
    /// Holds a logistics channel's display name and code, with the id of the warehouse it belongs
    /// to.
    /// </summary>
    public class Channel
    {
        public Channel(string name, string code, string warehouseId)
        {
            Name = name;
            Code = code;
            WarehouseId = warehouseId;
        }

        /// <summary>
        /// This overload leaves WarehouseId null, so code reading WarehouseId must allow for
        /// channels built without a warehouse.
        /// </summary>
        public Channel(string name, string code) 
        {
            this.Name = name;
            this.Code = code;
        }

        public string Name { get; set; }
        public string Code { get; set; }
        public string WarehouseId { get; set; }
    }

    /// <summary>
    /// Pairs a warehouse id with the name shown for it.
    /// </summary>
    public class WarehouseChannel
    {
        public WarehouseChannel(string warehouseId, string warehouseName)
        {
            WarehouseId = warehouseId;
            WarehouseName = warehouseName;
        }
        public string WarehouseId { get; set; }
        public string WarehouseName { get; set; }
    }
    /// <summary>
    /// <para>窗口功能：提交物流渠道订单窗口</para>
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// The same instance is the window's DataContext, so the bound grid and every handler here
        /// read and change the same Orders and Accounts collections.
        /// </summary>
        private ViewModels _viewModels;

        #region constructor
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The title is built from the display name of Helper.Company, so it follows whichever
            // company the helper is set to.
            this.Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));
            InitializeComponent();
            // The view model gets this window, the orders and the shop type; assigning it to both
            // DataContext and the field keeps bindings and handlers on one object.
            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true. Off the UI thread it
        /// re-invokes itself through Dispatcher.Invoke, which is synchronous, so the calling thread
        /// waits until the dialog closes.
        /// </summary>
        internal static Boolean ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            else
                return (Boolean)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, Boolean>(ShowDialog), datas, type);
        }

        #endregion

        #region submit Click
        /// <summary>
        /// Checks run in order: logged-in account, then a valid sender address, then user
        /// confirmation. Failing or declining any of them stops the submit.
        /// </summary>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin(_viewModels))
                return;
            if (!GetAddress())
                return;
            if (!MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                return;
            var order = (Order)((Button)sender).Tag;
            // Submit gets the single row's Order here, while SubmitAll_Click passes an array of
            // all orders; both report through DefaultCallback.
            ThreadProxy.Execute(_viewModels.Submit, order, DefaultCallback);

        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                return;
            }
            var order = (Order)((Button)sender).Tag;
            // Resets only the order bound to the clicked row.
            order.Reset();
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
                return;
            var order = (Order)((Button)sender).Tag;
            // Removing the last row closes the dialog with DialogResult true, so ShowDialog
            // reports success.
            this._viewModels.Orders.Remove(order);
            if (_viewModels.Orders.Count == 0)
                this.DialogResult = true;
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Passes no account, unlike EditHyperlink_Click, which passes the account the user
            // clicked.
            LoginWindow.ShowWindow(this._viewModels,null);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        { 
            // Mapping needs the channel list loaded when the window was built; with no channels
            // the user is told to reopen the submit window.
            if(_viewModels.OrderChannels!=null && _viewModels.OrderChannels.Count > 0)
                _viewModels.MappingWays();
            else
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
        }

        #endregion

        #region submit List

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetAllItems))
                return;
            foreach (var order in this._viewModels.Orders)
                order.Reset();
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin(_viewModels))
                return;
            if (!GetAddress())
                return;
            if (!MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                return;
            // ToArray copies the current orders, so later changes to Orders, such as RemoveSubmit,
            // do not alter what was handed to Submit.
            ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // The result is unboxed as bool, and only true leads to the prompt that removes
            // submitted orders.
            if ((bool)result.Result)
                this.RemoveSubmit();
        }

        private void RemoveSubmit()
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                return;
            // The submitted orders are materialised before any removal, so Orders is not changed
            // while it is being enumerated.
            var orders = this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray();
            foreach (var item in orders)
                _viewModels.Orders.Remove(item);
            if (_viewModels.Orders.Count == 0)
                this.DialogResult = true;
        }

        #endregion

        #region Outer

        /// <summary>
        /// Closes without setting DialogResult, so the static ShowDialog returns false.
        /// </summary>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Inner

        #region DeclareWeightSetAs_Click

        /// <summary>
        /// Applies arithmetic chosen by the MenuItem Tag (Add, Subtract, Multiply, Divide, Replace)
        /// to every product's weight, using the double Calc, which rounds to two digits. For
        /// example, weight 1.234 with Multiply and 2 gives 2.468, stored as 2.47.
        /// </summary>
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is expected to be a MenuItem whose Tag is one of the operation names
            // Calc and Converter recognise.
            var type = (e.OriginalSource as MenuItem).Tag as string;
            var value = 0d;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductWeight = Calc(product.ProductWeight, value, type);
                    }
                }
            }
        }
        
        /// <summary>
        /// Integer arithmetic on an existing value. Divide truncates, so 7 Divide 2 gives 3. A zero
        /// divisor raises an exception, which is caught, and the source is returned unchanged.
        /// Unknown operation names also return the source.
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
                    try
                    {
                        return source / value;
                    }
                    catch
                    {

                        return source;
                    }
                    
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// The zero-divisor check comes before dividing because double division by zero does not
        /// throw; it yields infinity or NaN, which the catch would never see. Results are rounded
        /// to the given number of digits, except Replace, which returns the value as entered.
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
                    return Math.Round(source * value, disits);
                case "Divide":
                    if (value == 0)
                        return source;
                    try
                    {
                        return Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps an operation name to its localized title for the input prompt. An unknown name
        /// gives null, which string.Format renders as empty text.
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
                default:
                    return null;
            }
        }

        #endregion

        #region DeclareNameSetAs_Click

        /// <summary>
        /// With the Replace tag, every product's MerchantCode becomes the typed text. Any other tag
        /// opens FindAndReplace and passes each code through its Executed method.
        /// </summary>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareSkuTitle, ref name))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.MerchantCode = name;
                        }
                    }
                }
            }
            else
            {
                //find a key word in every sku and replace it with the text given in the window
                var window = new FindAndReplace();
                // With its owner set, the find-and-replace dialog stays tied to this window while
                // shown modally.
                window.Owner = this;
                if (window.ShowDialog()==true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            // Only runs when the user confirmed the find-and-replace dialog; each
                            // product's code is replaced by what Executed returns for it.
                            product.MerchantCode = window.Executed(product.MerchantCode);
                        }
                    }
                }
                window = null;
                return;
            }
        }

        #endregion

        #region DeclarePiecesSetAs_Click

        /// <summary>
        /// Same Tag-driven arithmetic as the weight handler, but on integer quantities, with the
        /// result clamped to at least 1. For example, quantity 3 with Subtract and 5 gives -2,
        /// stored as 1. Divide by 0 leaves the quantity as it was.
        /// </summary>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = (e.OriginalSource as MenuItem).Tag as string;
            var value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        var result = Calc(product.ProductQuantity, value, type);
                        if (result < 1)
                            product.ProductQuantity = 1;
                        else
                            product.ProductQuantity = result;
                    }
                }
            }
        }

        #endregion
        
        #region skuCorrensonding

        /// <summary>
        /// set the convert opertion
        /// for example:
        ///          A --- B
        ///          C --- D
        /// kept in the file &lt;company&gt;SkuCorresponding.txt under Logistics\Config in the application path
        /// </summary>
        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // The mapping file lives in Logistics\Config under the executable path; the folder is
            // created first so the later write cannot fail on a missing directory.
            var dirPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);
            // There is one mapping file per company, named after Helper.Company.
            var sp = Path.Combine(dirPath, Helper.Company.ToString() + "SkuCorresponding.txt");
            var lines = string.Empty;
            // A missing file means the editor opens with empty text.
            if (File.Exists(sp))
                lines = File.ReadAllText(sp);
            // The editor receives the file's current text. On OK its contentText lines are
            // written, replacing the whole file.
            var batch = new BatchModifying(lines);
            if (batch.ShowDialog() == true)
            {
                var contents = batch.contentText;
                // Empty or null content leaves the existing file untouched instead of clearing it.
                if (contents != null && contents != null && contents.Length > 0)
                    File.WriteAllLines(sp, contents);
            }
            return;
        }

        #endregion

        #region DeclareNameSetCn

        /// <summary>
        /// Only the Replace tag is handled; any other tag does nothing.
        /// </summary>
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareNameCnTitle, ref name))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.ProductNameCn = name;
                        }
                    }
                }
            }
        }

        #endregion

        #region DeclareNameSetEn

        /// <summary>
        /// Only the Replace tag is handled; every product's English name becomes the typed text.
        /// </summary>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var name = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareNameEnTitle, ref name))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.ProductNameEn = name;
                        }
                    }
                }
            }
        }

        #endregion

        #region DeclareWeight

        /// <summary>
        /// Sets every product's weight to one double value. Unlike DeclareWeightSetAs_Click, there
        /// is no arithmetic and no rounding.
        /// </summary>
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var weight = 0d;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareWeightTitle, ref weight))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductWeight = weight;
                    }
                }
            }
        }

        #endregion
        #region DeclareHsCode
        /// <summary>
        /// Overwrites the HS code of every product in every order with the typed text.
        /// </summary>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var hsCode = string.Empty;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareHsCodeTitle, ref hsCode))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductHsCode = hsCode;
                    }
                }
            }
        }
        #endregion
        #region DeclarePrice

        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var price = 0d;
            // The price title format is filled with the fixed argument 0.
            if (InputDialog.ShowInputDialog (string.Format(Properties.Resources.DeclarePriceTitleFormat,0), ref price))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductPrice = price;
                    }
                }
            }
        }

        #endregion

        #region Sender

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// Opens the sender settings and then revalidates. Together with GetAddress this loops
        /// until the address is valid or the user declines to configure it.
        /// </summary>
        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        private bool GetAddress()
        {
            // Reloads the sender address into the view model; a non-blank Error on it describes
            // what is invalid.
            this._viewModels.RefreAddress();
            var value = _viewModels.address.Error;
            if (string.IsNullOrWhiteSpace(value))
                return true;
            else
                return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, value), this) && this.ConfigAddress();
        }

        #endregion

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter carries the account of its row.
            var account = (LogisticsAccount)(e.Source as Hyperlink).CommandParameter;
            LoginWindow.ShowWindow(_viewModels, account);
        }

        /// <summary>
        /// When an account is selected, it is marked as the only default by comparing SeqId, and
        /// the whole account list is saved.
        /// </summary>
        private void CusAndkey_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_viewModels.Account != null)
            {
                foreach (var account in _viewModels.Accounts)
                {
                    if (_viewModels.Account.SeqId == account.SeqId)
                        account.IsDefault = true;
                    else
                        account.IsDefault = false;
                }
                Helper.SaveLogistiAccountsClient(_viewModels.Accounts.ToArray());
            }
        }

        private void DeleteHyperlink_Click(object sender, RoutedEventArgs e)
        {
            var accoount = (LogisticsAccount)(e.Source as Hyperlink).CommandParameter;
            // Deleting is refused when only one account remains, so the list always keeps at least
            // one.
            if (_viewModels.Accounts.Count() == 1)
            {
                MessageBoxHelper.ShowMessage("最少为一个账号");
                return;
            }
             // The account leaves the local list only when the client-side delete reports success.
             if (Helper.DeleteAccountClient(accoount.SeqId))
            {
                _viewModels.Accounts.Remove(accoount);
                MessageBoxHelper.ShowMessage("删除成功");
            }
        }

        /// <summary>
        /// Sets each order's GoodType to the entry whose Code equals the MenuItem Tag; with no
        /// match, FirstOrDefault gives its default value.
        /// </summary>
        private void GoodType_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            string tag = mi.Tag as string;
            // Applies to every order in the grid, not only the selected row.
            foreach (var order in this._viewModels.Orders)
                order.GoodType = this._viewModels.GoodTypeS.FirstOrDefault(
                    p => p.Code == tag);
        }

        private void Company_Click(object sender, RoutedEventArgs e)
        {
            var value = string.Empty;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareCompanyTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Overwrites the recipient company of every order with the typed text.
                    order.RecipientCompany = value;
                }
            }
        }

        private void GoodNumber_Click(object sender, RoutedEventArgs e)
        {
            var value = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareGoodNumberTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Sets the same integer goods number on every order.
                    order.GoodNumber = value;
                }
            }
        }

        private void Currencys_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            string tag = mi.Tag as string;
            // The currency is set only if the Tag appears in Currentcys; otherwise each order's
            // Currency becomes null.
            foreach (var order in this._viewModels.Orders)
                order.Currency = this._viewModels.Currentcys.FirstOrDefault(
                    s => s == tag);
        }

        private void Length_Click(object sender, RoutedEventArgs e)
        {
            var value = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareLengthTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Dimensions are entered as integers and copied unchanged to every order.
                    order.Length = value;
                }
            }
        }

        private void Width_Click(object sender, RoutedEventArgs e)
        {
            var value = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareWidthTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Copies the same integer width to every order.
                    order.Width = value;
                }
            }
        }

        private void Height_Click(object sender, RoutedEventArgs e)
        {
            var value = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareHeightTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Copies the same integer height to every order.
                    order.Height = value;
                }
            }
        }

        /// <summary>
        /// Sets the order-level weight as an integer, while WeightPiecesSetAs_Click uses the same
        /// title resource for per-product double weights.
        /// </summary>
        private void Weight_Click(object sender, RoutedEventArgs e)
        {
            var value = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.AllDeclareWeightTitle, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    order.Weight = value;
                }
            }
        }

        #region ReceiverTaxNo_Click
        private void ReceiverTaxNo_Click(object sender, RoutedEventArgs e)
        {
            // Only the Replace tag is handled; every order's receiver tax number becomes the typed
            // text.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllReceiverTaxNoTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        order.ReceiverTaxNo = value;
                    }
                }
            }
        }

        #endregion

        #region SenderTaxNo_Click

        private void SenderTaxNo_Click(object sender, RoutedEventArgs e)
        {
            // Only the Replace tag is handled; every order gets the same sender tax number.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllSenderTaxNoTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        order.SenderTaxNo = value;
                    }
                }
            }
        }

        #endregion

        #region SenderIOSS_Click

        private void SenderIOSS_Click(object sender, RoutedEventArgs e)
        {
            // Only the Replace tag is handled; every order's SenderIOSS becomes the typed text.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.AllSenderIossTitle, ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        order.SenderIOSS = value;
                    }
                }
            }
        }

        #endregion
        #endregion

    }
}
