/*
 * Runs the batch submission window for logistics orders: the constructor wraps the incoming orders
 * in a ViewModels instance that becomes the DataContext, and most handlers then work on its Orders
 * collection. Per-item buttons carry their Order in Tag, and the submit handlers check the stored
 * login, hand Submit to ThreadProxy.Execute and, when its bool result is true, offer to drop
 * submitted orders. Menu handlers apply one value to every product of every order, using the Calc
 * overloads for arithmetic edits. The window closes with DialogResult true once no orders remain,
 * which is what ShowDialog then reports.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑，支持批量创建订单界面
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {

        #region PrivateFields

        /// <summary>
        /// Assigned once in the constructor; handlers reach Orders, OrderChannels,
        /// WarehouseChannels, MappingWays and Submit through it.
        /// </summary>
        private ViewModels _viewModels;

        #endregion

        /// <summary>
        /// The title reads Helper.Company, so the company must be set before this window is built;
        /// the view model gets this window, the orders and the shop type, and is stored both as
        /// DataContext for bindings and in _viewModels for the handlers.
        /// </summary>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas,ShopType type)
        {
            this.Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));

            this.InitializeComponent();

            this.DataContext = _viewModels = new ViewModels(this, datas,type);
        }

        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas,ShopType type)
        {
            // On the UI thread the window is shown modally and only a DialogResult of true gives
            // true; from any other thread the same method is re-invoked synchronously through the
            // dispatcher, so the window is always created on the UI thread and the caller waits
            // until it closes.
            if (Application.Current.IsUIThread()) return new CreateOrder(datas,type).ShowDialog() == true;
            else return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>,ShopType, bool>(ShowDialog), datas,type);
        }
        #region EventHandlers

        /// <summary>
        /// 单项提交事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The login check runs before the confirmation, so a missing key opens LoginWindow
            // first, and cancelling that login submits nothing.
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // The button's Tag carries the Order it belongs to; a Tag of another type would
                // throw on this cast.
                var order = (Order)((Button)sender).Tag;

                // Submit gets just this order; DefaultCallback receives its bool result and may
                // then offer to remove submitted orders.
                ThreadProxy.Execute<Order, bool>(_viewModels.Submit, order, DefaultCallback);
            }
        }
        /// <summary>
        /// 单项重置事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            // Only the order bound to this button is reset.
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((Button)sender).Tag.As<Order>().Reset();
            }
        }
        /// <summary>
        /// 单项删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = ((Button)sender).Tag.As<Order>();

                // Removing an order here discards it without any submission.
                _viewModels.Orders.Remove(order);

                // Removing the last order sets DialogResult true, which closes the window and
                // makes ShowDialog return true.
                if (_viewModels.Orders.Count == 0) DialogResult = true;
            }
        }
        /// <summary>
        /// 设置账户事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Opens the login window whatever the current login state is; its result is ignored
            // here.
            LoginWindow.ShowWindow();
        }
        /// <summary>
        /// 映射贝发运的渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // MappingWays needs a non-empty OrderChannels list; both null and empty fall through
            // to the message instead.
            if (_viewModels.OrderChannels != null && _viewModels.OrderChannels.Count > 0)
                _viewModels.MappingWays();
            else
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                // One confirmation resets every order in place; the collection itself is not
                // changed.
                foreach (var order in _viewModels.Orders) order.Reset();
            }
        }
        /// <summary>
        /// 提交全部事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // The array is a snapshot of Orders at click time, so orders removed later by
                    // RemoveSubmit do not change what this call was given.
                    ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
                }
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Result holds Submit's bool; only true leads to the removal prompt, so a false result
            // keeps every order in the list.
            if (result.Result.As<bool>()) RemoveSubmit();
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // The submitted orders are copied to an array first, because removing from Orders
                // while a query over it is being enumerated would fail.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray()) _viewModels.Orders.Remove(item);

                // Same rule as single removal: an empty list closes the window with DialogResult
                // true.
                if (_viewModels.Orders.Count == 0) DialogResult = true;
            }
        }
        /// <summary>
        /// 退出按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 统一设置重量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The MenuItem's Tag names the operation: Add, Subtract, Multiply, Divide or Replace.
            // A click that does not come from a MenuItem would throw here.
            var operaKind = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0;
            // The dialog fills value through ref, and value is used only when the dialog returns
            // true.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(operaKind)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (OrderProduct product in order.ContainProduct)
                    {
                        // A double weight and a double value select the double Calc, so every
                        // result is rounded to two places.
                        product.ProductWeight = Calc(product.ProductWeight, value, operaKind);
                    }
                }
            }
        }
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="source"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private int Calc(int source, int value, string type)
        {
            // Integer rules for quantities: Divide truncates, so 7 Divide 2 gives 3. Divide by
            // zero throws inside the try and returns source unchanged, Replace returns value, and
            // any other type leaves source as it is.
            switch (type)
            {
                case "Add":return source + value;
                case "Subtract":return source - value;
                case "Multiply":return source * value;
                case "Divide":
                    try
                    {
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":return value;
                default:break;
            }
            return source;
        }
        /// <summary>
        /// Same operations on doubles, rounded to disits places (default 2): 2.5 Multiply 1.333 is
        /// 3.3325 and becomes 3.33. Replace returns value unrounded, dividing by zero keeps source,
        /// and an unknown type returns source.
        /// </summary>
        private Double Calc(Double source,double value, string type,int disits = 2)
        {
            switch (type)
            {
                case "Add": return Math.Round(source + value,disits);
                case "Subtract": return Math.Round( source - value,disits);
                case "Multiply": return Math.Round(source * value, disits);
                case "Divide":
                    try
                    {
                        return value == 0 ? source : Math.Round(source / value,disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace": return value;
                default: break;
            }
            return source;
        }
        
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add": return Properties.Resources.AddTitle;
                case "Subtract": return Properties.Resources.SubtractTitle;
                case "Multiply": return Properties.Resources.MultiplyTitle;
                case "Divide": return Properties.Resources.DivideTitle;
                case "Replace": return Properties.Resources.ReplaceTitle;
                default: break;
            }
            // Unknown tags return null, which the callers' string.Format renders as an empty slot
            // in the title.
            return null;
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            var operaKind = (e.OriginalSource as MenuItem).Tag.ToString();
            // Replace sets one SKU on every product of every order; any other tag goes through the
            // FindAndReplace dialog instead.
            if (operaKind == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref value))
                {

                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (OrderProduct product in order.ContainProduct)
                        {
                            product.MerchantCode = value;
                        }
                    }
                }
            }
            else
            {
                var findReplace = new FindAndReplace();
                findReplace.Owner = this;
                if (findReplace.ShowDialog() == true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (OrderProduct product in order.ContainProduct)
                        {
                          // Each MerchantCode becomes whatever Executed returns for it, and this
                          // runs only after the dialog returned true.
                          product.MerchantCode = findReplace.Executed(product.MerchantCode);
                        }
                    }
                }
                findReplace = null;
            }
        }
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var operaKind = (e.OriginalSource as MenuItem).Tag as string;
            int value = 0;
            // Uses the int Calc, so quantities follow integer rules, including truncating
            // division.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(operaKind)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (OrderProduct product in order.ContainProduct)
                    {
                        int calcResult = Calc(product.ProductQuantity, value, operaKind);
                        // Quantities never go below 1: 3 Subtract 5 gives -2 and is stored as 1,
                        // and 1 Divide 2 truncates to 0 and is also stored as 1.
                        if (calcResult < 1)
                        { 
                            product.ProductQuantity = 1;
                        }
                        else
                        {
                            product.ProductQuantity = calcResult;
                        }
                    }
                }
            }
        }

        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // The SKU mapping file lives under the executable's Logistics/Config folder, which is
            // created on first use.
            var dirPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if(!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            // There is one file per company, named from the company's ToString plus
            // SkuCorresponding.txt, so each company keeps its own mapping.
            var path = Path.Combine(dirPath, Helper.Company.ToString() + "SkuCorresponding.txt");
            string text = string.Empty;
            if (File.Exists(path))
            {
                text = File.ReadAllText(path);
            }
            // The editor starts with the current file text, or with an empty string when no file
            // exists yet.
            var window = new BatchModifying(text);
            if (window.ShowDialog() == true)
            {
                var contents = window.contentText;
                // Only a non-empty line array is written, so confirming with no lines leaves any
                // existing file untouched; otherwise WriteAllLines overwrites the file.
                if (contents != null && contents != null && contents.Length != 0)
                {
                    File.WriteAllLines(path, contents);
                }
            }
        }
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            var operaKind = (e.OriginalSource as MenuItem).Tag.ToString();
            // Only Replace is handled; any other tag from this menu changes nothing.
            if (operaKind == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (OrderProduct product in order.ContainProduct)
                        {
                            product.ProductNameCn = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// As with the Chinese name, only Replace does anything here.
        /// </summary>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            var operaKind = (e.OriginalSource as MenuItem).Tag.ToString();
            if (operaKind == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref value))
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (OrderProduct product in order.ContainProduct)
                        {
                            product.ProductNameEn = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The menu tag is not read, so every click replaces the customs code on all products of
        /// all orders.
        /// </summary>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        { 
            string value = string.Empty;
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (OrderProduct product in order.ContainProduct)
                    {
                        product.ProductHsCode = value;
                    }
                }
            }
        }
        /// <summary>
        /// 库存查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StockInquiry_Click(object sender, RoutedEventArgs e)
        {
          
            // Opens QueryFreight over this window with the view model's warehouse channels and the
            // current company.
            QueryFreight.ShowDialogView(this,_viewModels.WarehouseChannels, Helper.Company);
        }
        #endregion


    }
}
