/*
 * Hosts the window where a batch of logistics orders is reviewed, edited in bulk and submitted to
 * the carrier chosen by Helper.Company. Every handler works through the one ViewModels instance
 * that is bound as DataContext, which holds the orders, accounts, channels and sender address.
 * Submitting runs in a fixed order: an account check, then a sender address check, then a
 * confirmation, and only then ThreadProxy with DefaultCallback. Bulk menu handlers read an
 * operation key from the clicked MenuItem's Tag and apply it to every product of every order. The
 * dialog closes with a true result once every order has been removed.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ZENMEREL.Properties;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Logistics.ZENMEREL
{

    /// <summary>
    /// Interaction logic for CreateOrder.xaml
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Created in the constructor and shared by every handler; the orders, accounts and
        /// channels it exposes are what the bound controls display.
        /// </summary>
        ViewModels _viewModels;

        
        /// <summary>
        /// The view model is assigned after InitializeComponent so that bindings declared in XAML
        /// resolve against it.
        /// </summary>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.Title = $"提交给{DisplayHelper.GetDisplayName(Helper.Company)}";
            InitializeComponent();
            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }


        /// <summary>
        /// When called off the UI thread, the call is marshalled through the Dispatcher back into
        /// this same method, which then takes the UI-thread branch. Returns true only when the
        /// dialog ends with DialogResult true, which happens once all orders are removed.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return Application.Current.IsUIThread()
                ? new CreateOrder(datas, type).ShowDialog() == true
                : (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(CreateOrder.ShowDialog), datas, type);
        }
        #region Event

        /// <summary>
        /// 单个提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The && chain short-circuits, so the address check runs only after an account exists
            // and the confirmation only after the address is valid. Either check may open its own
            // window first.
            if (Helper.ValidationLogin(_viewModels)&& GetAddress()&& MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                var button = (Button)sender;
                // Each row's button carries its bound Order in Tag, so only that one order is
                // submitted.
                var order = (Order)button.Tag;
                ThreadProxy.Execute(_viewModels.Submit, order, DefaultCallback);
            }
        }

        /// <summary>
        /// 单个重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                var button = (Button)sender;
                var order = (Order)button.Tag;

                order.Reset();
            }
        }

        /// <summary>
        /// 单个移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var button = (Button)sender;
                var order = (Order)button.Tag;

                // If this removes the last order, the dialog closes with a true result.
                if (_viewModels.Orders.Contains(order))
                {
                    _viewModels.Orders.Remove(order);
                }

                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// 设置账号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow(_viewModels, null);
        }

        /// <summary>
        ///物流渠道号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // The channel list must already be loaded and non-empty; otherwise only a message is
            // shown.
            if (_viewModels.OrderChannels != null&& _viewModels.OrderChannels.Count>0)
            {
                _viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
            }
            
        }

        /// <summary>
        /// 全部重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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

        /// <summary>
        /// 全部提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin(_viewModels)&& GetAddress()&& MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // The orders are copied to an array, so submission works on a snapshot and not on
                // the live collection that RemoveSubmit edits later.
                ThreadProxy.Execute(_viewModels.Submit,_viewModels.Orders.ToArray(),DefaultCallback);
            }
        }

        #endregion

        /// <summary>
        /// Result is cast straight to bool, so the submit delegate must return a boolean. Only true
        /// leads to the removal prompt.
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
                // ToArray takes a snapshot first, because removing items from the collection while
                // enumerating it would throw InvalidOperationException.
                foreach (var item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(item);
                }

                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
                
        }


        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so the static
            // ShowDialog reports false.
            this.Close();
        }

        /// <summary>
        /// 修改申报重量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the operation key shared by Calc and Converter. An unknown key gives a
            // null title and leaves every weight unchanged, because Calc falls through to its
            // default.
            string tag = ((MenuItem)e.OriginalSource).Tag as string;

            double value = 0;
            if (InputDialog.ShowInputDialog($"申报重量 {Converter(tag)} 值:", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.ProductWeight = Calc(product.ProductWeight, value, tag);

                    }
                }
            }
        }

        /// <summary>
        /// Used for piece counts. Division truncates toward zero, for example 7 / 2 gives 3.
        /// Dividing by 0 throws DivideByZeroException, which is caught so the source value is kept.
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
                    try { return source / value; } catch { return source; }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Values are rounded to 2 decimals by default, e.g. 1.0 / 3 gives 0.33. Dividing by 0.0
        /// does not throw for doubles, so a divisor of 0 keeps the source value.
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
                    try { return value == 0 ? source : Math.Round(source / value, disits); } catch { return source; }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps the same operation keys as Calc to localized titles for the input prompt. An
        /// unknown key returns null, which the interpolated prompt shows as empty text.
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


        /// <summary>
        /// 修改Sku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)e.OriginalSource).Tag.ToString();

            // Only the "Replace" tag sets one value for every product. Any other tag opens the
            // find-and-replace dialog, and its Executed rewrites each MerchantCode in turn.
            if (tag == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog($"统一设置Sku为:", ref value))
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
                var dialog = new FindAndReplace
                {
                    Owner = this
                };

                if (dialog.ShowDialog() == true)
                {
                    foreach (var order in _viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.MerchantCode = dialog.Executed(product.MerchantCode);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 修改申报件数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)e.OriginalSource).Tag as string;

            int value = 0;
            if (InputDialog.ShowInputDialog($"申报件数 {Converter(tag)} 值:", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Results below 1 are raised to 1, for example 2 minus 5 gives -3 and is
                        // stored as 1.
                        var newQuantity = Calc(product.ProductQuantity, value, tag);
                        if (newQuantity < 1)
                            product.ProductQuantity = 1;
                        else
                            product.ProductQuantity = newQuantity;

                    }
                }
            }
        }

        /// <summary>
        /// Sku对比
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {

            //初始化配置文件夹(Logistics/Config)
            var logisticsConfigDir = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(logisticsConfigDir))
            {
                Directory.CreateDirectory(logisticsConfigDir);
            }

            //文件路径
            var logisticsConfigPathCorr = Path.Combine(logisticsConfigDir, Helper.Company.ToString() + "SkuCorresponding.txt");
            var contentText = string.Empty;

            if (File.Exists(logisticsConfigPathCorr))
            {
                //读取出来配置的Sku对应关系
                contentText = File.ReadAllText(logisticsConfigPathCorr);
            }

            // The editor starts with the file's current text, or empty text when no file exists
            // yet.
            var batch = new BatchModifying(contentText);
            if (batch.ShowDialog() == true)
            {
                var b = batch.contentText;
                // The file is overwritten only when the editor returns at least one line, so an
                // empty result leaves the saved mapping untouched.
                if (b != null && b != null && b.Length != 0)
                {//覆盖本地文件
                    File.WriteAllLines(logisticsConfigPathCorr, b);
                }
            }
        }

        /// <summary>
        /// 修改申报中文品名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)e.OriginalSource).Tag.ToString();

            // Only the "Replace" tag does anything here; other tags leave the Chinese names as
            // they are.
            if (tag == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog($"统一将中文品名设置为：", ref value))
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
        /// 修改申报英文品名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)e.OriginalSource).Tag.ToString();

            // As with the Chinese name, only the "Replace" tag changes the English names.
            if (tag == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog($"统一将英文品名设置为：", ref value))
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
        /// 申报重量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double value = 0;
            if (InputDialog.ShowInputDialog($"统一将重量设置为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // The value is stored as entered, without the rounding Calc applies.
                        product.ProductWeight = value;

                    }
                }
            }

        }

        /// <summary>
        ///申报海关编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string value = string.Empty;
            if (InputDialog.ShowInputDialog($"统一将海关编码设置为：", ref value))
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
        /// 修改申报价值($)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double value = 0;
            if (InputDialog.ShowInputDialog("统一将总申报价值为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // The entered total is split evenly across each order's products, for
                        // example 30 over 3 products gives 10 each. An order with no products
                        // never enters the loop, so no division takes place.
                        product.ProductPrice = value / order.ContainProduct.Count;

                    }
                }
            }
        }



        /// <summary>
        /// 寄件人地址
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// After the sender editor closes, the address is checked again, so the result reflects
        /// what the user saved.
        /// </summary>
        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }



        /// <summary>
        /// Reloads the sender address and treats a blank Error as valid. Otherwise the user is
        /// asked whether to edit it. On yes, ConfigAddress calls back into this method, so the
        /// prompt repeats until the address is valid or the user declines, which returns false.
        /// </summary>
        private bool GetAddress()
        {
                _viewModels.RefreAddress();
                var error = _viewModels.address.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    return true;
                }

                return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this)
                    && ConfigAddress();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter carries the account for its row, and LoginWindow
            // opens with it for editing.
            var account = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            LoginWindow.ShowWindow(_viewModels, account);
        }

        /// <summary>
        /// 选择账户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Exactly one account, matched by SeqId, becomes the default. The full list is then
            // saved so the choice persists.
            if (_viewModels.Account != null)
            {
                foreach (var item in _viewModels.Accounts)
                {

                    if (_viewModels.Account.SeqId == item.SeqId)
                    {
                        item.IsDefault = true;
                    }
                    else
                    {
                        item.IsDefault = false;
                    }
                }
                Helper.SaveLogistiAccountsClient(_viewModels.Accounts.ToArray());

            }

        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteHyperlink_Click(object sender, RoutedEventArgs e)
        {
            var account = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            // At least one account must remain, so deleting the last one is refused.
            if (_viewModels.Accounts.Count() == 1)
            {
                MessageBoxHelper.ShowMessage("最少为一个账号");
                return;
            }
            // The account leaves the bound list only after the client helper reports that the
            // delete succeeded.
            if (Helper.DeleteAccountClient(account.SeqId))
            {
                _viewModels.Accounts.Remove(account);
                MessageBoxHelper.ShowMessage("删除成功");

            }
        }


        /// <summary>
        /// 修改件数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoodNumber_Click(object sender, RoutedEventArgs e)
        {
            int value =0;
            if (InputDialog.ShowInputDialog($"统一将件数设置为：", ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    // Sets the order-level piece count directly; unlike the product pieces, zero
                    // or negative values are not clamped.
                    order.GoodNumber = value;
                }
            }
        }

        /// <summary>
        /// 隐藏物流渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            // The channels are copied to a list and the filter dialog shows them for selection.
            // Nothing is saved when the list is empty or the dialog is cancelled.
            var channels = _viewModels.Channels?.ToList();
            if (channels != null && channels.Count() > 0)
            {
                var dialog = new WarehouseOrderFilterDialog(channels, true, this._viewModels.LogisticsService);
                dialog.Owner = this;

                var result = dialog.ShowDialog();
                if (result == true)
                {
                    var shipWays = dialog.SelectedItems.ToList();
                    // Saving happens only when at least one channel is selected, so clearing every
                    // selection changes nothing.
                    if (shipWays.Count > 0)
                    {
                        foreach (var item in channels)
                        {
                            if (shipWays.Contains(item))
                            {
                                shipWays.Remove(item);
                            }
                            else
                            {
                                shipWays.Add(item);
                            }
                        }

                        // Hidden codes are the channels whose Code is not among the selected
                        // items. For example, with channels A, B and C and only A selected, B and
                        // C are saved as hidden.
                        var hiddenItems = channels.Where(s => !dialog.SelectedItems.Select(a => a.Code).ToList().Contains(s.Code)).Select(d => d.Code).ToList();

                        _viewModels.SaveShipWayHidden(hiddenItems);
                    }
                }
                return;
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前列表没有数据，请重新选择订单后进行此操作");
            }
           
        }
    }
}
