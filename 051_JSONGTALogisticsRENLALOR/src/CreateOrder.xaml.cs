/*
 * A WPF dialog that lists logistics orders for submission to the carrier named by Helper.Company.
 * It lets the user edit product fields in bulk and manage the carrier account. Every handler works
 * on the shared _viewModels object, mostly on its Orders collection, and each bulk edit walks
 * every product of every order. Submissions run through ThreadProxy, and DefaultCallback then
 * offers to drop the submitted orders. Removing the last order sets DialogResult to true, which
 * ends the modal dialog with a true result.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.RENLALOR.Properties;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.RENLALOR
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        #region Statements
        /// <summary>
        /// 交互逻辑对象
        /// </summary>
        private ViewModels _viewModels;
        #endregion
        #region Consturctors
        /// <summary>
        /// 初始化<see cref="CreateOrder"/>类的新实例
        /// </summary>
        /// <param name="datas">物流订单集合</param>
        /// <param name="type">店铺类型</param>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.Title = string.Format("提交给{0}", Helper.Company.GetDisplayName());
            this.InitializeComponent();
            // DataContext is assigned after InitializeComponent, so the XAML bindings resolve
            // against this ViewModels instance, which receives the window, the orders and the shop
            // type.
            this.DataContext = this._viewModels = new ViewModels(this, datas, type);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true, which happens when the
        /// order list has been emptied; closing by Exit or the title bar gives false.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // A window must be created and shown on the dispatcher's thread, so a call from a
            // background thread is marshalled below.
            if (System.Windows.Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }
            else
            {
                // Dispatcher.Invoke blocks the calling thread and re-enters this same method on
                // the UI thread, where the first branch runs and its bool is unboxed here.
                return (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
            }
        }
        #endregion
        #region Events Handler
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Login is checked before the confirmation prompt, so an invalid account stops the
            // submit without asking anything.
            if (!Helper.ValidationLogin(this._viewModels))
            {
                return;
            }
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // Each row's button carries its Order in Tag, so the row's order is taken from the
                // clicked button.
                var order = (Order)((Button)sender).Tag;
                // Submit runs through ThreadProxy, and DefaultCallback receives its outcome
                // afterwards.
                ThreadProxy.Execute(this._viewModels.Submit, order, DefaultCallback);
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
                this._viewModels.Orders.Remove(order);
                // Removing the last row ends the dialog with a true result, the same way
                // RemoveSubmit does.
                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow(this._viewModels);
        }
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping needs at least one channel, so a null or empty OrderChannels only shows a
            // message telling the user to reopen the submit screen.
            if (this._viewModels.OrderChannels != null && this._viewModels.OrderChannels.Count > 0)
            {
                this._viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请重新进入提交界面获取");
            }
        }
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var order in this._viewModels.Orders)
                {
                    order.Reset();
                }
            }
        }
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin(this._viewModels))
            {
                return;
            }
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // ToArray passes a snapshot, so orders removed from the collection later, for
                // example by RemoveSubmit, do not change the array being submitted.
                ThreadProxy.Execute(this._viewModels.Submit, this._viewModels.Orders.ToArray(), DefaultCallback);
            }
        }
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // result.Result is cast straight to bool, so Submit must report a boolean success
            // flag.
            if ((bool)result.Result)
            {
                this.RemoveSubmit();
            }
        }
        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray materialises the submitted orders first, because removing items from
                // Orders while the Where query still enumerates it would throw.
                foreach (var item in this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    this._viewModels.Orders.Remove(item);
                }
                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the operation name ("Add", "Subtract", "Multiply", "Divide" or "Replace")
            // that both Converter and Calc switch on.
            var tag = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, this.Converter(tag)), ref value))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        // Goes through the double overload of Calc, so each weight is rounded to
                        // two decimals; for example, 1.234 with Add 0.5 gives 1.734, stored as
                        // 1.73.
                        product.ProductWeight = this.Calc(product.ProductWeight, value, tag);
                    }
                }
            }
        }

        /// <summary>
        /// Integer version used for piece counts. Division truncates, so 7 Divide 2 gives 3, and a
        /// zero divisor throws DivideByZeroException, which the catch turns into the unchanged
        /// source. An unknown operation name also returns source unchanged.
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
        /// Double version that rounds every arithmetic result to disits decimals, two by default. A
        /// zero divisor returns source without dividing. Replace returns the entered value without
        /// rounding.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    return System.Math.Round(source + value, disits);
                case "Subtract":
                    return System.Math.Round(source - value, disits);
                case "Multiply":
                    return System.Math.Round(source * value, disits);
                case "Divide":
                    try
                    {
                        return value == 0 ? source : System.Math.Round(source / value, disits);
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
        /// Returns the localized operation title used in the input prompt, or null for an unknown
        /// tag, which string.Format renders as an empty string.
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

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = (e.OriginalSource as MenuItem).Tag.ToString();
            // "Replace" overwrites every MerchantCode with one entered value. Any other tag opens
            // a find-and-replace dialog instead.
            if (type == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref value))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.MerchantCode = value;
                        }
                    }
                }
            }
            else
            {
                var win = new FindAndReplace();
                // Setting Owner keeps the dialog above and centred on this window while it is
                // modal.
                win.Owner = this;
                // GetValueOrDefault(false) treats a null DialogResult as a cancel, so nothing is
                // changed.
                if (win.ShowDialog().GetValueOrDefault(false))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            // The dialog's Executed transforms each existing MerchantCode in place
                            // rather than setting one common value.
                            product.MerchantCode = win.Executed(product.MerchantCode);
                        }
                    }
                }
                win = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var tag = (e.OriginalSource as MenuItem).Tag as string;
            int value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, this.Converter(tag)), ref value))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        var result = this.Calc(product.ProductQuantity, value, tag);
                        // The result is clamped to a minimum of 1; for example, quantity 3 with
                        // Subtract 5 gives -2, which is stored as 1.
                        if (result < 1)
                        {
                            product.ProductQuantity = 1;
                        }
                        else
                        {
                            product.ProductQuantity = result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sku转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // The mapping file lives under Logistics/Config next to the executable, and the folder
            // is created on first use.
            var config = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(config))
            {
                Directory.CreateDirectory(config);
            }
            // One file per carrier, named from Helper.Company, so each company keeps its own SKU
            // mappings.
            var filePath = Path.Combine(config, Helper.Company.ToString() + "SkuCorresponding.txt");
            // 1. 文件存在则读取文件
            string content = string.Empty;
            if (File.Exists(filePath))
            {
                content = File.ReadAllText(filePath);
            }
            // 2. 批量导入SKU对应关系

            var win = new BatchModifying(content);
            var result = win.ShowDialog();
            // The file is written only when the editor returns true and has at least one line, so
            // an emptied editor leaves the previous file as it was.
            if (result == true && win.contentText != null && win.contentText.Length > 0)
            {
                File.WriteAllLines(filePath, win.contentText);
            }
        }

        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            // Only the "Replace" tag is handled here; other tags do nothing.
            var type = (e.OriginalSource as MenuItem).Tag.ToString();
            if (type == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref value))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameCn = value;
                        }
                    }
                }
            }
        }

        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            // Only the "Replace" tag is handled here as well; other tags do nothing.
            var type = (e.OriginalSource as MenuItem).Tag.ToString();
            if (type == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref value))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameEn = value;
                        }
                    }
                }
            }
        }

        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = 0d;
            // Unlike DeclareWeightSetAs, this ignores any menu tag and sets every product weight
            // to the entered value, with no rounding.
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref value))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductWeight = value;
                    }
                }
            }
        }

        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = string.Empty;
            // Sets the same HS code on every product of every order.
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref value))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductHsCode = value;
                    }
                }
            }
        }

        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = 0d;
            // Sets the same declared price on every product of every order.
            if (InputDialog.ShowInputDialog("统一将申报价值设置为：", ref value))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductPrice = value;
                    }
                }
            }
        }

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The Hyperlink's CommandParameter carries the account to edit, which is passed to the
            // login window.
            var type = (QCType)((System.Windows.Documents.Hyperlink)e.Source).CommandParameter;
            LoginWindow.ShowWindow(this._viewModels, type);
        }

        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<QCType> QCTypes;
            //首先读取所有数据
            QCTypes = Helper.GetAccounts();
            QCType qc = null;
            if (this._viewModels.Account != null)
            {
                // The view model's Account is preferred; the item just deselected is used only
                // when no account is set.
                qc = this._viewModels.Account;
            }
            else
            {
                qc = e.RemovedItems[0] as QCType;
            }
            var resultList = new List<string>();
            foreach (var item in QCTypes)
            {

                // Entries match on both name and password, and every matching entry is flagged
                // "true".
                if (item.AccountName == qc.AccountName && item.AccountPwd == qc.AccountPwd)
                {
                    resultList.Add(item.AccountName);
                    resultList.Add(item.AccountPwd);
                    // Each account is written as three lines in a row: name, password, and "true"
                    // or "false" for whether it is the selected one.
                    resultList.Add("true");
                }
                else
                {
                    resultList.Add(item.AccountName);
                    resultList.Add(item.AccountPwd);
                    resultList.Add("false");
                }
            }
            // Overwrites the carrier's account file in full with the rebuilt list, in the same
            // order GetAccounts returned.
            System.IO.File.WriteAllLines(Helper.GetConfigPath(Helper.Company), resultList);
        }
        #endregion
    }
}
