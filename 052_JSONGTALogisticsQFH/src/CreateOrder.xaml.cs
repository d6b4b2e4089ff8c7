/*
 * Lets a user review, edit and submit logistics orders in a modal dialog before they are sent. The
 * view model built in the constructor owns the order list and the submit, address and config work,
 * and every handler acts on its Orders. Bulk menu handlers read an operation or value from the
 * clicked item's Tag and apply it to every order or product. Submitting passes a login check, a
 * confirmation and a sender-address check, then runs on a worker via ThreadProxy. Its callback can
 * remove the submitted rows, and the dialog closes with a true result once no orders remain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.QFH
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext, so bindings and
        /// handlers share the same order list.
        /// </summary>
        ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, API.Contract.ShopType type)
        {
            // Fills the option lists before InitializeComponent, so they already exist while the
            // markup is loaded.
            Loadeds();
            InitializeComponent();

            //通过获取从发货平台传过来的订单数据和平台类型初始化视图离线模的值
            DataContext = _viewModels = new ViewModels(this, datas, type);
            // Must follow InitializeComponent, because named elements such as isValidationWeight
            // only exist after it runs; it restores the saved customs-code matching flag into the
            // menu check mark.
            isValidationWeight.IsChecked = _viewModels.IsMatchingCustomsCode;
        }

        private void Loadeds()
        {
            // Each option pairs a display Name with a string Value code; here "0" is the no option
            // and "1" the yes option.
            Chargeds = new List<MyTypes>
                {
                    new MyTypes()
                        {
                            Name = "否",Value = "0"
                        }
                    ,
                    new MyTypes()
                        {
                            Name = "是",Value = "1"
                        }
                };

            ItemTypes = new List<MyTypes>
                {
                    new MyTypes()
                        {
                            Name = "礼物",Value = "0"
                        }
                    ,
                    new MyTypes()
                        {
                            Name = "文件",Value = "1"
                        }
                    ,
                    new MyTypes()
                        {
                            Name = "商业样本",Value = "2"
                        }
                    ,
                    new MyTypes()
                        {
                            Name = "回货品",Value = "3"
                        }   
                    ,
                    new MyTypes()
                        {
                            Name = "其他",Value = "4"
                        }   
                };

            PracelTypes = new List<MyTypes>
                {
                    new MyTypes()
                        {
                            Name = "文件",Value = "0"
                        }
                    ,
                    new MyTypes()
                        {
                            Name = "包裹",Value = "1"
                        }                        
                };

            Currencys = new List<MyTypes>
                {
                    new MyTypes()
                        {
                            Value = "USD",Name = "美元"
                        }
                    ,
                    new MyTypes()
                        {
                            Value = "CNY",Name = "人民币"
                        }
                    ,
                    new MyTypes()
                        {
                            Value = "HKD",Name = "港币"
                        }                        
                    ,
                    new MyTypes()
                        {
                            Value = "SGD",Name = "新加坡元"
                        }                        
                    ,
                    new MyTypes()
                        {
                            Value = "EUR",Name = "欧元"
                        }                        
                    ,
                    new MyTypes()
                        {
                            Value = "GBP",Name = "英镑"
                        }                        
                    ,
                    new MyTypes()
                        {
                            Value = "MYR",Name = "林吉特(马币)"
                        }                        
                };

            IsTaxeds = new List<MyTypes>
                {
                    new MyTypes()
                        {
                            Name = "否",Value = "0"
                        }
                    ,
                    new MyTypes()
                        {
                            Value = "1",Name = "是"
                        }                        
                };
        }


        /// <summary>
        /// Option lists created by Loadeds; they are plain auto-properties filled once per window.
        /// </summary>
        public List<MyTypes> Chargeds { get; set; }

        public List<MyTypes> ItemTypes { get; set; }

        public List<MyTypes> PracelTypes { get; set; }

        public List<MyTypes> Currencys { get; set; }

        public List<MyTypes> IsTaxeds { get; set; }

        /// <summary>
        /// Can be called from any thread and returns true only when the dialog closes with
        /// DialogResult true.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, API.Contract.ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;

            // Off the UI thread, the same method is re-invoked through the Dispatcher, where
            // IsUIThread now passes and the window is created; Invoke blocks until the dialog
            // closes and returns its result boxed.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, API.Contract.ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in a fixed order (login, confirmation, sender address), and any
            // failure stops before submission.
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    if (GetAddress())
                    {
                        // Each row's submit button carries its order in Tag, so only that order is
                        // sent.
                        var data = (QFHOrder)(sender as Button).Tag;

                        ThreadProxy.Execute(_viewModels.Submit, data, DefaultCallback);
                    }
                }
            }
        }

        /// <summary>
        /// Receives Submit's outcome boxed in result.Result; only a true outcome leads to the
        /// prompt for removing submitted rows.
        /// </summary>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray snapshots the matching rows, so items can be removed without changing
                // the sequence being enumerated.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(item);
                }

                // Removing the last order sets DialogResult, which closes the window and makes
                // ShowDialog return true.
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((QFHOrder)(sender as Button).Tag).reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var item = (QFHOrder)(sender as Button).Tag;
                // Removes only from the dialog's list; emptying the list closes the dialog with a
                // true result, as in RemoveSubmit.
                _viewModels.Orders.Remove(item);

                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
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
                foreach (var item in _viewModels.Orders)
                {
                    item.reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    if (GetAddress())
                    {
                        // Sends a snapshot of every order in the list, whether or not it was
                        // already submitted, and uses the same callback as single submission.
                        ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
                    }
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            MenuItem t = (e.OriginalSource as MenuItem);

            // Any tag other than "Replace" falls through to find-and-replace; a click on the
            // parent item itself has no Tag and is ignored.
            if (t.Tag == null)
            {
                return;
            }

            if (t.Tag.ToString() == "Replace")
            {
                // Replace writes the entered English name to every product of every order; a
                // cancelled input dialog changes nothing.
                var value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref value))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var p in item.ContainProduct)
                        {
                            p.EnName = value;
                        }
                    }
                }
            }
            else
            {
                var window = new FindAndReplace();
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var v in item.ContainProduct)
                        {
                            // Executed receives each current English name and its return value
                            // replaces it.
                            v.EnName = window.Executed(v.EnName);
                        }
                    }
                }
            }
        }

        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            MenuItem t = (e.OriginalSource as MenuItem);

            // Clicks on the parent item carry no string Tag and are ignored here, as in the
            // English-name handler.
            if (t.Tag is string)
            {
                // Unlike the English-name handler, only the exact tags "Replace" and
                // "FindAndReplace" act, and any other string tag does nothing.
                if ((t.Tag as string) == "Replace")
                {
                    var value = string.Empty;
                    if (InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref value))
                    {
                        foreach (var item in _viewModels.Orders)
                        {
                            foreach (var v in item.ContainProduct)
                            {
                                v.CnName = value;
                            }
                        }
                    }
                }
                else if ((t.Tag as string) == "FindAndReplace")
                {
                    var window = new FindAndReplace();
                    window.Owner = this;
                    if (window.ShowDialog() == true)
                    {
                        foreach (var item in _viewModels.Orders)
                        {
                            foreach (var v in item.ContainProduct)
                            {
                                v.CnName = window.Executed(v.CnName);
                            }
                        }
                    }
                }
            }
        }

        private void SetTradeNameCNForSkuCode_Click(object sender, RoutedEventArgs e)
        {
            //将sku编码设置为海关申报中文品名
            foreach (var item in _viewModels.Orders)
            {
                foreach (var v in item.ContainProduct)
                {
                    // Products without an Owner are skipped and keep their Chinese name.
                    if (v.Owner != null)
                    {
                        v.CnName = v.Owner.SkuCode;
                    }
                }
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag names the operation, which Calc applies with the entered value; for example,
            // price 10 with Multiply 1.5 becomes 15, and Divide by 3 becomes 3.33.
            string type = (e.OriginalSource as MenuItem).Tag as string;
            var value = 0.0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.DelcareValue = Calc(p.DelcareValue, value, type);
                    }
                }
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;
            var value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        // Results below 1 are raised to 1; for example, count 2 with Subtract 5
                        // gives -3 and stores 1.
                        var t = Calc(p.Count, value, type);
                        if (t < 1)
                        {
                            p.Count = 1;
                        }
                        else
                        {
                            p.Count = t;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer form used for piece counts; Divide truncates, so 7 Divide 2 gives 3.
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
                // Dividing by zero throws DivideByZeroException, which is caught here so the count
                // stays at source.
                case "Divide":

                    int t;
                    try
                    {
                        t = source / value;
                    }
                    catch
                    {
                        t = source;
                    }

                    return t;
                case "Replace":
                    return value;
                // Unknown or null operation tags leave the value unchanged.
                default:
                    return source;
            }
        }

        /// <summary>
        /// Floating-point form used for price and weight, rounding arithmetic results to disits
        /// places (2 by default) with Math.Round.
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

                    double t;
                    try
                    {
                        // Floating-point division by zero does not throw, so the zero check is
                        // what keeps source unchanged; source and Replace results are returned
                        // unrounded.
                        t = value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        t = source;
                    }

                    return t;
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps an operation tag to its localized title for the input prompt.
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
                    // string.Format renders a null argument as empty text, so an unknown tag
                    // leaves that part of the prompt blank.
                    return null;
            }
        }

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;
            var value = 0.0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        // Weight uses the same two-decimal arithmetic as price.
                        p.Weigth = Calc(p.Weigth, value, type);
                    }
                }
            }
        }

        private void TianChong_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in _viewModels.Orders)
            {
                foreach (var p in item.ContainProduct)
                {
                    // Only empty or null SKUs are filled from SkuProperties; existing SKUs are
                    // kept.
                    if (string.IsNullOrEmpty(p.Sku))
                    {
                        p.Sku = p.SkuProperties;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the sender setter and then re-runs the address check, so GetAddress and
        /// ConfigAddress repeat until the address is valid or the user declines.
        /// </summary>
        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        /// <summary>
        /// Reloads the sender address into the view model; an empty or whitespace Error means the
        /// address is usable.
        /// </summary>
        private bool GetAddress()
        {
            _viewModels.GetAddress();
            string t = _viewModels.Address.Error;
            if (string.IsNullOrWhiteSpace(t))
            {
                return true;
            }

            // Shows the error and asks whether to fix it; No returns false, which cancels the
            // pending submission.
            return MessageBoxHelper.ConfirmYesNo(string.Format("{0}", t), this) && ConfigAddress();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// Writes the clicked item's Tag string to every order; a non-string Tag writes null. The
        /// three handlers below follow the same pattern.
        /// </summary>
        private void Chargeds_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;

            foreach (var item in _viewModels.Orders)
            {
                item.Charged = type;
            }
        }

        private void ItemTypes_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;

            foreach (var item in _viewModels.Orders)
            {
                item.ItemType = type;
            }
        }

        private void PracelTypes_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;

            foreach (var item in _viewModels.Orders)
            {
                item.PracelType = type;
            }
        }

        private void Currencys_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;

            foreach (var item in _viewModels.Orders)
            {
                item.Currency = type;
            }
        }

        private void HSCode_Click(object sender, RoutedEventArgs e)
        {
            var value = string.Empty;
            // Sets every product's customs code to the entered text; empty text is accepted and
            // clears the codes.
            if (InputDialog.ShowInputDialog("统一设置海关编码", ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var p in item.ContainProduct)
                    {
                        p.HsCodes = value;
                    }
                }
            }
        }

        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens only when at least one channel exists.
            var select = _viewModels.Channels.ToList();
            if (select.Count() > 0)
            {
                var dialog = new WarehouseOrderFilterDialog(select, true, _viewModels.LogisticsService);

                dialog.Owner = this;

                if (dialog.ShowDialog() == true)
                {
                    var selectedValues = dialog.SelectedItems.ToList();
                    if (selectedValues.Count > 0)
                    {
                        foreach (var item in select)
                        {
                            if (selectedValues.Contains(item))
                            {
                                selectedValues.Remove(item);
                            }
                            else
                            {
                                selectedValues.Add(item);
                            }
                        }

                        // Channels whose Value is not among the dialog's selected Values are saved
                        // as hidden; for example, with channels A, B and C and only A selected, B
                        // and C are saved. Nothing is saved when the selection is empty.
                        _viewModels.SaveShipWayHidden(
                            select.Where(
                                s => !dialog.SelectedItems.Select(a => a.Value).ToList().Contains(s.Value)).Select(
                                    d => d.Value).ToList());
                    }
                }
            }
        }

        private void IsMatchingCustomsCode_Click(object sender, RoutedEventArgs e)
        {
            (sender as MenuItem).IsChecked = !(sender as MenuItem).IsChecked;
            // The menu item's check state is flipped by hand, then copied to the view model and
            // written to config so the next window restores it in the constructor.
            _viewModels.IsMatchingCustomsCode = (sender as MenuItem).IsChecked;
            _viewModels.WriteConfig(_viewModels.IsMatchingCustomsCode);
        }
    }
}
