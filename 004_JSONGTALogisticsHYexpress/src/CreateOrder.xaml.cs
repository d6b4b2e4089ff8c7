/*
 * Hosts the batch editor for orders going to the HY express service. The window builds a
 * ViewModels from the incoming orders and shop type and binds to it. Menu and button clicks become
 * bulk edits over every HYOrder in _viewModels.Orders and the items in their ContainProduct lists.
 * Submission runs _viewModels.Submit on a background thread through ThreadProxy, for one order or
 * for all of them. When it reports true, the user may drop the submitted orders, and the dialog
 * closes with a true result once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.HY_express.Properties;
using JSON.GTA.Utilities;
using System.IO;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Controls;

using System.Runtime.Serialization.Json;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Every handler reads and edits this one view model, which holds the orders list and the
        /// lookup lists used by the menus.
        /// </summary>
        private ViewModels _viewModels;
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            this.DataContext = this._viewModels = new ViewModels(this, datas, type);
            // The check state of the customs-code matching option starts from the value the view
            // model loaded.
            this.isValidationWeight.IsChecked = this._viewModels.IsMatchingCustomsCode;
        }
        
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The method returns true only when the dialog result is true, which is set once every
            // order has been removed; on any other thread it runs itself again through the
            // dispatcher.
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), new object[] { datas, type });
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Submission happens only after Helper.ValidationLogin passes and the user confirms;
            // the clicked button's Tag carries the HYOrder for its row.
            if (Helper.ValidationLogin())
            {
                bool confirm = MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem);
                if (confirm)
                {
                    var order = (HYOrder)((Button)sender).Tag;
                    ThreadProxy.Execute<HYOrder, bool>(_viewModels.Submit, order, DefaultCallback);
                }
            }
        }

        /// <summary>
        /// 验证发件人地址信息
        /// </summary>
        /// <returns></returns>
        private bool GetAddress()
        {
            _viewModels.GetAddress();
            var errorMessage = _viewModels.Address.Error;
            // A blank Error string means the address is valid; otherwise the user may open the
            // sender settings, and validation then runs again recursively until the address is
            // valid or the user answers No.
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                return true;
            }
            else
            {
                bool isCon = MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, errorMessage), this);
                if (!isCon)
                    return false;
                return ConfigAddress();
            }
        }

        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Result is the bool returned by Submit; only true leads to the removal prompt, and
            // false leaves the list untouched.
            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }

        /// <summary>
        /// 移除被提交的订单
        /// </summary>
        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray takes a snapshot of the submitted orders first, because removing items
                // from the collection while enumerating it would throw.
                foreach (HYOrder order in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(order);
                }
                // Once the list is empty, setting DialogResult to true closes the dialog and makes
                // ShowDialog report success.
                if (this._viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            bool confirm = MessageBoxHelper.Confirm(Confirms.ResetCurrentItem);
            if (confirm)
            {
                var order = (HYOrder)((Button)sender).Tag;
                order.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            bool confirm = MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem);
            if (confirm)
            {
                var order = (HYOrder)((Button)sender).Tag;
                this._viewModels.Orders.Remove(order);
                // Removing the last order closes the dialog with a true result, the same way the
                // bulk removal does.
                if (this._viewModels.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var o in _viewModels.Orders)
                {
                    o.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                bool confirm = MessageBoxHelper.Confirm(Confirms.SubmitAllItems);
                if (confirm)
                {
                    // A snapshot array is passed, so later changes to the Orders collection do not
                    // change the set of orders being submitted.
                    ThreadProxy.Execute<HYOrder[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The MenuItem Tag names the operation (Add, Subtract, Multiply, Divide, Replace), and
            // Converter turns it into the prompt title. The entered value is applied to each
            // order's Order_weight through the double Calc and then cast to float. For example,
            // Multiply by 1.5 on 2.4 gives 3.6.
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            double vlaue = 0;
            bool use = InputDialog.ShowInputDialog(String.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref vlaue);
            if (use)
            {
                foreach (var o in _viewModels.Orders)
                {
                    o.Order_weight = (float)Calc(o.Order_weight, vlaue, type);
                }
            }
        }

        /// <summary>
        /// Integer form, used for piece counts. Division truncates, so 7 Divide 2 gives 3. Divide
        /// by 0 throws DivideByZeroException, which is caught so the source value is kept. An
        /// unrecognised type also returns the source unchanged.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    {
                        return source + value;
                    }
                case "Subtract":
                    {
                        return source - value;
                    }
                case "Multiply":
                    {
                        return source * value;
                    }
                case "Divide":
                    {
                        int return_value = 0;
                        try
                        {
                            return_value = source / value;
                        }
                        catch
                        {
                            return_value = source;
                        }
                        return return_value;
                    }
                case "Replace":
                    {
                        return value;
                    }

            }
            return source;
        }

        /// <summary>
        /// Rounds the results of Add, Subtract, Multiply and Divide to disits decimal places (2 by
        /// default), so 1.234 Add 0.5 gives 1.73. Divide by 0 returns the source unchanged, and
        /// Replace returns the entered value without rounding.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    {
                        return Math.Round(source + value, disits);
                    }
                case "Subtract":
                    {
                        return Math.Round(source - value, disits);
                    }
                case "Multiply":
                    {
                        return Math.Round(source * value, disits);
                    }
                case "Divide":
                    {
                        double return_value = 0;
                        try
                        {
                            return_value = value == 0 ? source : Math.Round(source / value, disits);
                        }
                        catch
                        {
                            return_value = source;
                        }
                        return return_value;
                    }
                case "Replace":
                    {
                        return value;
                    }

            }
            return source;
        }

        /// <summary>
        /// Maps the operation tag to its localized title for the input prompts; any other tag gives
        /// null.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    {
                        return Properties.Resources.AddTitle;
                    }
                case "Subtract":
                    {
                        return Properties.Resources.SubtractTitle;
                    }
                case "Multiply":
                    {
                        return Properties.Resources.MultiplyTitle;
                    }
                case "Divide":
                    {
                        return Properties.Resources.DivideTitle;
                    }
                case "Replace":
                    {
                        return Properties.Resources.ReplaceTitle;
                    }
            }
            return null;
        }

        private void Mail_cargo_type_Click(object sender, RoutedEventArgs e)
        {
            MenuItem control = (MenuItem)sender;

            // The Tag must hold an integer string, or int.Parse throws. Every order gets the
            // Mail_cargo_types entry whose Key matches, or the default value when none does.
            int key = int.Parse(control.Tag.ToString());
            foreach (var o in _viewModels.Orders)
            {
                o.Mail_cargo_type = _viewModels.Mail_cargo_types.FirstOrDefault(s => s.Key == key);
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag.ToString();
            // The "Replace" tag overwrites every product's English customs title with one entered
            // value. Any other tag opens FindAndReplace and rewrites each title through its
            // Executed method.
            if (type == "Replace")
            {
                string value = string.Empty;
                bool use = InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value);
                if (use)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.CustomsTitleEn = value;
                        }
                    }
                }
            }
            else
            {
                var find_and_replace = new FindAndReplace() { Owner = this };
                bool? use = find_and_replace.ShowDialog();
                if (use == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.CustomsTitleEn = find_and_replace.Executed(p.CustomsTitleEn);
                        }
                    }
                }
            }
        }

        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the English name handler, but it acts on CustomsTitleCn.
            var type = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (type == "Replace")
            {
                string value = string.Empty;
                bool use = InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref value);
                if (use)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.CustomsTitleCn = value;
                        }
                    }
                }
            }
            else
            {
                var find_and_replace = new FindAndReplace() { Owner = this };
                bool? use = find_and_replace.ShowDialog();
                if (use == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.CustomsTitleCn = find_and_replace.Executed(p.CustomsTitleCn);
                        }
                    }
                }
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            int vlaue = 0;
            bool use = InputDialog.ShowInputDialog(String.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref vlaue);
            if (use)
            {
                foreach (var o in _viewModels.Orders)
                {
                    foreach (var p in o.ContainProduct)
                    {
                        var val = Calc(p.Quantity, vlaue, type);
                        // Results below 1, such as 3 Subtract 5 giving -2, are clamped to 1 so
                        // each product keeps at least one piece.
                        if (val < 1)
                        {
                            p.Quantity = 1;
                            
                            continue;
                        }
                        p.Quantity = val;
                    }
                }
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            double vlaue = 0;
            bool use = InputDialog.ShowInputDialog(String.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(type)), ref vlaue);
            if (use)
            {
                foreach (var o in _viewModels.Orders)
                {
                    foreach (var p in o.ContainProduct)
                    {
                        // Unit prices use the rounding double Calc, so every operation except
                        // Replace stores its result rounded to two decimals.
                        p.UnitPrice = Calc(p.UnitPrice, vlaue, type);
                    }
                }
            }
        }

        private void HsCode_Click(object sender, RoutedEventArgs e)
        {
            string vlaue = string.Empty;
            bool use = InputDialog.ShowInputDialog("海关编码", ref vlaue);
            if (use)
            {
                foreach (var o in _viewModels.Orders)
                {
                    foreach (var p in o.ContainProduct)
                    {
                        // The entered code replaces CustomsHsCode on every product of every order,
                        // and no format check is made here.
                        p.CustomsHsCode = vlaue;
                    }
                }
            }
        }

        private void DistributionInformation_Click(object sender, RoutedEventArgs e)
        {
            string vlaue = string.Empty;
            bool use = InputDialog.ShowInputDialog("批量修改配货信息", ref vlaue);
            if (use)
            {
                foreach (var o in _viewModels.Orders)
                {
                    foreach (var p in o.ContainProduct)
                    {
                        // The entered text overwrites Remark on every product of every order.
                        p.Remark = vlaue;
                    }
                }
            }
        }

        private void Cargotypes_Click(object sender, RoutedEventArgs e)
        {
            var control = (MenuItem)sender;
            foreach (var o in _viewModels.Orders)
            {
                // Cargotypes keys are strings compared directly with the menu Tag text; when
                // nothing matches, the order gets the default value.
                o.Cargotype = _viewModels.Cargotypes.FirstOrDefault(s => s.Key == control.Tag.ToString());
            }
        }

        private void ShipperAddess_Click(object sender, RoutedEventArgs e)
        {
            SendAddressInfo address=new SendAddressInfo();
            // If the file at Helper.SaveUrl exists, the saved address is loaded for editing;
            // otherwise null is passed and AddressInfo starts from an empty address.
            if (File.Exists(Helper.SaveUrl))
            {
                address = Helper.ReadAddess();
            }
            else
            {
                address = null;
            }


            AddressInfo.ShowDialog(address, this, "填写寄件人地址");
        }

        private void IsMatchingCustomsCode_Click(object sender, RoutedEventArgs e)
        {
            ((MenuItem)sender).IsChecked = !((MenuItem)sender).IsChecked;
            // The check mark is flipped in code, then copied into the view model and passed to
            // WriteConfig.
            _viewModels.IsMatchingCustomsCode = ((MenuItem)sender).IsChecked;           
            _viewModels.WriteConfig(_viewModels.IsMatchingCustomsCode);
        }
    }
}
