/*
 * Dialog that lets the user review, bulk-edit and submit a batch of logistics orders, then drop
 * the submitted ones from the list. The constructor wraps the incoming orders in a ViewModels
 * instance that is also the DataContext and holds the orders, accounts, channels and sender
 * address that every handler works on. Submit handlers pass a login check, a confirmation, a
 * sender-address check and Helper.IsGetFileString in that order, then run ViewModels.Submit on a
 * ThreadProxy worker. The worker's callback offers to remove submitted rows. Menu handlers apply
 * one value or arithmetic operation to every product or order, and the window closes with
 * DialogResult true once no orders remain.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ChinaPostalNew.Properties;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        #region 属性字段

        /// <summary>
        /// The single view model, created in the constructor and shared by every handler; because
        /// it is also the DataContext, bindings and code-behind see the same Orders collection.
        /// </summary>
        ViewModels _viewModels;

        #endregion

        #region Ctor...

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Title = string.Format("提交给{0}", JSON.GTA.DisplayHelper.GetDisplayName(Helper.Company));
            InitializeComponent();
            // The view model receives this window, the incoming orders and the shop type; the
            // chained assignment sets the field and the DataContext in one expression.
            DataContext = _viewModels = new ViewModels(this, datas, type);
            // Starts the check box from the view model's IsMatchingCustomsCode flag, which
            // IsMatchingCustomsCode_Click later toggles and persists with WriteConfig.
            isValidationWeight.IsChecked = _viewModels.IsMatchingCustomsCode;
        }
        #endregion

        #region methods Function(function)...

        /// <summary>
        /// 开启窗体
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Windows must be created on the UI thread; from any other thread the method calls
            // itself again through Dispatcher.Invoke, which runs synchronously on the UI thread
            // and hands back the boxed bool.
            if (Application.Current.IsUIThread())
            {
                // ShowDialog returns bool?, so only an explicit true counts as success; that value
                // is set when every order has been removed, while closing through Eixt_Click
                // leaves it null and yields false.
                return new CreateOrder(datas, type).ShowDialog() == true;
            }

            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }
        #endregion

        #region Event Function...
        #region 订单相关

        /// <summary>
        /// 提交单个订单
        /// </summary>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Each row button carries its Order in Tag, so the handler acts on exactly the clicked
            // row.
            var order = (Order)((Button)sender).Tag;

            // The && chain short-circuits: login is checked before the confirmation, and the
            // address check and Helper.IsGetFileString run only after the user confirms; any false
            // result stops the submission.
            if (Helper.ValidationLogin(_viewModels)
                && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem)
                && GetAddress() && Helper.IsGetFileString(_viewModels)
                )
            {
                // Submit runs on a worker thread with just this order, and DefaultCallback
                // receives its result.
                ThreadProxy.Execute(_viewModels.Submit, order, DefaultCallback);
            }
        }
        /// <summary>
        /// 重置单个订单
        /// </summary>
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((Order)((Button)sender).Tag).Reset();
            }
        }

        /// <summary>
        /// 移除单个订单
        /// </summary>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var model = (Order)((Button)sender).Tag;

                // Removing the last remaining row sets DialogResult to true, which closes the
                // window and makes ShowDialog report success.
                _viewModels.Orders.Remove(model);

                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }
        /// <summary>
        /// 映射物流渠道
        /// </summary>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // MappingWays needs the channel list that the view model already holds; when that list
            // is null or empty, the message tells the user to reopen the submit window.
            if (_viewModels.OrderChannels != null && _viewModels.OrderChannels.Count > 0)
                _viewModels.MappingWays();
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
            }
        }

        /// <summary>
        /// 重置所有订单
        /// </summary>
		private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var order in _viewModels.Orders)
                {
                    order.Reset();
                }
            }
        }

        /// <summary>
        /// 提交所有订单
        /// </summary>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin(_viewModels)
                && MessageBoxHelper.Confirm(Confirms.SubmitAllItems)
                && GetAddress() && Helper.IsGetFileString(_viewModels)
                )
            {
                // ToArray passes a fixed snapshot of the orders to the worker, even though the
                // bound collection can change afterwards.
                ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
            }
        }
        /// <summary>
        /// 默认的多线程回调。
        /// </summary>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // The worker's Result is unboxed to bool; only true leads to the offer to remove
            // submitted rows.
            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }

        /// <summary>
        /// 删除已经提交的项目。
        /// </summary>
        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray materialises the submitted orders first, because removing items from the
                // ObservableCollection while the Where query is still enumerating it would throw.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(item);
                }

                if (_viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region 操作界面操作功能Click

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag names the operation (Add, Subtract, Multiply, Divide, Replace);
            // it picks the prompt wording through Converter and the arithmetic in Calc.
            var type = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0;



            // The entered number is applied to every product of every order through the double
            // Calc, e.g. Multiply 1.5 on a weight of 0.2 gives 0.30000000000000004, which is
            // rounded to 0.3.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.ProductWeight = Calc(p.ProductWeight, value, type);
                    }
                }
            }

        }
        /// <summary>
        /// 计算器
        /// </summary>
        /// <param name="source">要被计算的值</param>
        /// <param name="value">结果值</param>
        /// <param name="type">Add Subtract Multiply Divide Replace</param>
        /// <returns></returns>
        private int Calc(int source, int value, string type)
        {
            // Integer version, used for quantities. Unknown tags return source unchanged, and only
            // Divide falls through to the shared return. Integer division truncates, so 7 Divide 2
            // gives 3. Dividing by zero throws DivideByZeroException, and the catch keeps source.
            int result;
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
                        result = source / value;
                    }
                    catch
                    {
                        result = source;
                    }
                    break;
                case "Replace":
                    return value;
                default:
                    return source;

            }

            return result;
        }
        /// <summary>
        /// Double version, used for weights. Add, Subtract, Multiply and Divide results are rounded
        /// to disits decimal places (default 2), while Replace returns the entered value unrounded.
        /// A zero divisor returns source, so 3.0 Divide 0 stays 3.0, and 3.0 Divide 4 gives 0.75.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            double result;
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source * value, disits);
                case "Divide":
                    try
                    {
                        result = value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        result = source;
                    }
                    break;
                case "Replace":
                    return value;
                default:
                    return source;
            }
            return result;
        }
        /// <summary>
        /// Maps an operation tag to its resource title for the input prompt; an unknown tag yields
        /// null, which string.Format renders as empty text.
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
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Only the Replace tag sets every product's MerchantCode to one typed value; any other
            // tag opens FindAndReplace and rewrites each code through its Executed method.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var result = string.Empty;

                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref result))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var p in item.ContainProduct)
                        {
                            p.MerchantCode = result;
                        }
                    }
                }
            }
            else
            {

                // Owner ties the find-and-replace dialog to this window while it is shown modally.
                var wd = new FindAndReplace { Owner = this };

                if (wd.ShowDialog() == true)
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var p in item.ContainProduct)
                        {
                            p.MerchantCode = wd.Executed(p.MerchantCode);
                        }
                    }
                }
            }
        }
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = (e.OriginalSource as MenuItem).Tag as string;
            int value = 0;

            // Quantities use the integer Calc, and any result below 1 is clamped to 1, e.g. 2
            // Subtract 5 gives -3 and stores 1, while 5 Divide 0 stays 5.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        var result = Calc(p.ProductQuantity, value, type);
                        if (result < 1)
                        {
                            p.ProductQuantity = 1;
                        }
                        else
                        {
                            p.ProductQuantity = result;
                        }
                    }
                }
            }
        }
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            // Only a Replace tag does anything here; any other tag leaves the Chinese names
            // untouched.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var result = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref result))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var p in item.ContainProduct)
                        {
                            p.ProductNameCn = result;
                        }
                    }
                }
            }
        }

        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            // As with the Chinese name, only a Replace tag sets the English name on every product.
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                var result = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref result))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var p in item.ContainProduct)
                        {
                            p.ProductNameEn = result;
                        }
                    }
                }
            }
        }

        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double value = 0;
            // Unlike DeclareWeightSetAs_Click, the weight is stored exactly as entered, with no
            // operation and no rounding.
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.ProductWeight = value;
                    }
                }
            }
        }

        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = string.Empty;
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.ProductHsCode = value;
                    }
                }
            }
        }

        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double value = 0;
            // Writes the entered value as the price of every product in every order.
            if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.ProductPrice = value;
                    }
                }
            }
        }
        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            // After the login dialog, the first entry in Accounts becomes current if no account
            // was selected yet; with an empty list Account stays null.
            LoginWindow.Login(_viewModels, null);
            if (_viewModels.Account == null)
            {
                _viewModels.Account = _viewModels.Accounts.FirstOrDefault();
            }
        }
        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter holds the account of its row, and that account is
            // passed to the login dialog for editing.
            var account = (Account)((Hyperlink)e.Source).CommandParameter;
            LoginWindow.Login(_viewModels, account);
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// Opens the sender settings and then re-runs GetAddress. The two methods call each other,
        /// so the dialog reopens for as long as the address still reports an error and the user
        /// answers yes; answering no returns false.
        /// </summary>
        bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        bool GetAddress()
        {
            // The address is refreshed from the view model before each check.
            _viewModels.RefreAddress();

            // A null address and an empty Error both count as valid; a non-empty Error is shown in
            // the prompt, and the result then depends on the user fixing it.
            var result = _viewModels.address?.Error;
            if (string.IsNullOrWhiteSpace(result))
            {
                return true;
            }
            else
            {

                return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, result), this) && ConfigAddress();
            }
        }

        private void Tel_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in _viewModels.Orders)
            {
                // A mobile that is empty or at most 7 characters is replaced by the telephone.
                // Only when the mobile is acceptable is the telephone checked and, if it is short
                // or empty too, copied from the mobile. E.g. mobile "12345" with telephone
                // "0123456789" gives mobile "0123456789".
                if (string.IsNullOrWhiteSpace(item.RecipientMobile) || item.RecipientMobile?.Length <= 7)
                {
                    item.RecipientMobile = item.RecipientTelephone;
                    continue;
                }

                if (string.IsNullOrWhiteSpace(item.RecipientTelephone) || item.RecipientTelephone?.Length <= 7)
                {
                    item.RecipientTelephone = item.RecipientMobile;
                    continue;
                }
            }
        }
        #endregion

        #region 功能选项

        private void BatteryFlags_Click(object sender, RoutedEventArgs e)
        {
            // Each option menu item stores its value in Tag, and that value is written to every
            // order; the handlers below follow the same pattern.
            var batteryFlag = (sender as MenuItem).Tag as string;
            foreach (var item in _viewModels.Orders)
            {
                item.BatteryFlag = batteryFlag;
            }
        }

        private void Forecastshuts_Click(object sender, RoutedEventArgs e)
        {
            var Forecastshut = (sender as MenuItem).Tag as string;
            foreach (var item in _viewModels.Orders)
            {
                item.Forecastshut = Forecastshut;
            }
        }

        private void Tariffs_Click(object sender, RoutedEventArgs e)
        {
            var Tariff = (sender as MenuItem).Tag as string;
            foreach (var item in _viewModels.Orders)
            {
                item.Tariff = Tariff;
            }
        }

        private void Declways_Click(object sender, RoutedEventArgs e)
        {
            var Declway = (sender as MenuItem).Tag as string;
            foreach (var item in _viewModels.Orders)
            {
                item.Declway = Declway;
            }
        }


        /// <summary>
        /// Flips the check mark, stores it on the view model and persists it with WriteConfig; the
        /// constructor reads IsMatchingCustomsCode back when the next window opens.
        /// </summary>
        private void IsMatchingCustomsCode_Click(object sender, RoutedEventArgs e)
        {
            ((MenuItem)sender).IsChecked = !((MenuItem)sender).IsChecked;
            _viewModels.IsMatchingCustomsCode = ((MenuItem)sender).IsChecked;
            _viewModels.WriteConfig(_viewModels.IsMatchingCustomsCode);
        }
        #endregion
        #endregion
    }
}
