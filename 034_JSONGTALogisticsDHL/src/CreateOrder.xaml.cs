/*
 * Shows LogisticsOrder2 data as Order items held by ViewModels, lets the user edit their products
 * in bulk, and submits orders one at a time or all together. Each submit goes through
 * ThreadProxy.Execute to _viewModels.Submit, and DefaultCallback then offers to remove the
 * submitted orders. The dialog closes with DialogResult true once the order list is empty. Menu
 * handlers apply one entered value, or a Calc operation, to every product of every order. The
 * address buttons load any saved sender, pickup or return address file before opening AddressInfo.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Built in the constructor and also used as the DataContext; every handler reads or
        /// changes its Orders list.
        /// </summary>
        private ViewModels _viewModels;

        /// <summary>
        /// Used only to build the address file names, which must match the names Helper reads and
        /// writes.
        /// </summary>
        private LogisticsCompany _company;

        /// <summary>
        /// The title is built from Helper.Company, which the DRARENIXLogistics constructor sets, so
        /// that must run before this window is opened.
        /// </summary>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas
            , ShopType type
            , LogisticsCompany company)
        {
            _company = company;
            this.Title = string.Format("提交给{0}", Helper.Company.GetDisplayName());
            InitializeComponent();
            DataContext = _viewModels = new ViewModels(this, datas, type);
        }
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas
            , ShopType type
            , LogisticsCompany company)
        {

            // Off the UI thread the call goes through the dispatcher to this same method. The
            // result is true only when DialogResult is true, so closing through Eixt_Click gives
            // false.
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type, company).ShowDialog() == true;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // ValidationLogin may open the login window first; nothing is submitted unless it
            // returns true.
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    // Each row's button carries its Order in Tag, which is how the handler knows
                    // which item to act on.
                    var order = (Order)((Button)sender).Tag;
                    // ThreadProxy.Execute receives the Order and DefaultCallback; the callback
                    // reads Submit's bool from result.Result.
                    ThreadProxy.Execute<Order, bool>(_viewModels.Submit, order, DefaultCallback);
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                var order = (Order)((Button)sender).Tag;
                order.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (Order)((Button)sender).Tag;
                _viewModels.Orders.Remove(order);
                // Removing the last order closes the dialog with DialogResult true, as
                // RemoveSubmit also does.
                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {

            // MappingWays is called only when channels are loaded; otherwise the user is told to
            // reopen the submit window.
            if (_viewModels.OrderChannels != null && _viewModels.OrderChannels.Count > 0)
            {
                _viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
            }
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var item in _viewModels.Orders)
                {
                    item.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // Submit receives an array copy holding the orders present at the moment of
                    // the click.
                    ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
                }
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Only a true result from Submit leads to the offer to remove submitted orders.
            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray copies the matches first, so Orders is not changed while the Where query
                // is still enumerating it.
                foreach (var order in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(order);
                }
                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Integer version, used for quantities. The menu tag chooses the operation, and an unknown
        /// tag returns source unchanged. Division truncates, e.g. 7 / 2 gives 3. Dividing by zero
        /// raises DivideByZeroException, which is caught so that source is kept.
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
            }
            return source;
        }

        /// <summary>
        /// Floating-point division by zero gives Infinity or NaN rather than an exception, so a
        /// divisor of zero keeps the source value. Results are rounded to disits places, e.g. 1.0 / 3
        /// gives 0.33.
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
                    try
                    {
                        return value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps the same tags as Calc to resource titles for the input prompt. An unknown tag gives
        /// null, which string.Format inserts as empty text.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return DHL.Properties.Resources.AddTitle;
                case "Subtract":
                    return DHL.Properties.Resources.SubtractTitle;
                case "Multiply":
                    return DHL.Properties.Resources.MultiplyTitle;
                case "Divide":
                    return DHL.Properties.Resources.DivideTitle;
                case "Replace":
                    return DHL.Properties.Resources.ReplaceTitle;
            }
            return null;
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Replace asks for one value and writes it to every product's MerchantCode. Any other
            // tag opens FindAndReplace and applies its Executed result to each code instead.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.MerchantCode = value;
                        }
                    }
                }
            }
            else
            {
                var finder = new FindAndReplace();
                finder.Owner = this;
                var dialogResult = finder.ShowDialog();
                // Only a true dialog result applies the change; cancel leaves every MerchantCode
                // as it was.
                if (dialogResult == true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.MerchantCode = finder.Executed(product.MerchantCode);
                        }
                    }
                }

                finder = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The tag names both the Calc operation and, through Converter, the title shown in the
            // prompt.
            var tag = ((MenuItem)e.OriginalSource).Tag as String;
            var value = 0;
            if (InputDialog.ShowInputDialog(string.Format(DHL.Properties.Resources.DeclarePiecesTitleFormat, Converter(tag)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        var calcQuantity = Calc(product.ProductQuantity, value, tag);
                        // Quantities never drop below 1: e.g. 2 with Subtract 5 gives -3, which is
                        // stored as 1. Divide by 0 keeps the old quantity.
                        if (calcQuantity < 1)
                        {
                            product.ProductQuantity = 1;
                        }
                        else
                        {
                            product.ProductQuantity = calcQuantity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for the Replace tag, setting every product's Chinese name to the entered text;
        /// any other tag does nothing.
        /// </summary>
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            //中文品名
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.ProductNameCn = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the Chinese name: only Replace sets every English name, and other tags
        /// do nothing.
        /// </summary>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            //英文商品名称

            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.ProductNameEn = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike DeclarePiecesSetAs_Click there is no operation tag. The entered value replaces
        /// every product weight, and because value is an int 0, the weight set is a whole number.
        /// </summary>
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            //申报重量
            var value = 0;
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductWeight = value;
                    }
                }
            }
        }

        /// <summary>
        /// The entered text replaces every product's ProductHsCode with no per-product check.
        /// </summary>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            //海关编码
            var value = string.Empty;
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductHsCode = value;
                    }
                }
            }
        }

        /// <summary>
        /// Like the weight handler, the int entered replaces each ProductPrice outright.
        /// </summary>
        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            //申报价值
            var value = 0;
            if (InputDialog.ShowInputDialog(DHL.Properties.Resources.DeclarePriceTitleFormat, ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductPrice = value;
                    }
                }
            }
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            SendAddressInfo info = new SendAddressInfo();
            // This name must match the "sender" file in Helper.ReadAddess. When the file is
            // missing, null is passed and AddressInfo opens a blank address, so the object created
            // above is never used.
            if (File.Exists(Helper.SaveUrl + "\\" + _company.ToString() + "ShipperAddess.json"))
            {
                info = Helper.ReadAddess("sender");
            }
            else
            {
                info = null;
            }
            AddressInfo.ShowDialog(info, this, "填写寄件人地址", "sender");
            
        }
        private void PickupAddress_Click(object sender, RoutedEventArgs e)
        {
            SendAddressInfo pickupAddress = new SendAddressInfo();
            // Same pattern as the sender address, using the "pickup" file name from Helper.
            if (File.Exists(Helper.SaveUrl + "\\" + _company.ToString() + "PickupAddress.json"))
            {
                pickupAddress = Helper.ReadAddess("pickup");
            }
            else
            {
                pickupAddress = null;
            }
            AddressInfo.ShowDialog(pickupAddress, this, "填写提货地址", "pickup");
        }
        private void ReturnAddress_Click(object sender, RoutedEventArgs e)
        {
            SendAddressInfo returnAddress = new SendAddressInfo();
            // Same pattern again for the "return" file; a missing file opens a blank form.
            if (File.Exists(Helper.SaveUrl + "\\" + _company.ToString() + "ReturnAddress.json"))
            {
                returnAddress = Helper.ReadAddess("return");
            }
            else
            {
                returnAddress = null;
            }
            AddressInfo.ShowDialog(returnAddress, this, "填写退货地址", "return");
        
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // Same removal as RemoveSubmit, reachable from the menu without submitting first.
                foreach (var order in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(order);

                }
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void PrintLabels_Click(object sender, RoutedEventArgs e)
        {
            // Passes null where DRARENIXLogistics.GetPrintLabels passes the packages'
            // PostAccountId values.
            new PrintLabels(null).ShowDialog();
        }
    }
}
