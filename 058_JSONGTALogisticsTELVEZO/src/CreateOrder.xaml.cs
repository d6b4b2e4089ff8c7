namespace JSON.GTA.Logistics.TELVEZO
{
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

    using JSON.GTA.Logistics.TELVEZO.Properties;

    /// <summary>
    /// 提交界面窗口
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// The _view models.
        /// </summary>
        private ViewModels _viewModels;

        /// <summary>
        /// The _company.
        /// 物流公司
        /// </summary>
        private LogisticsCompany _company;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateOrder"/> class.
        /// </summary>
        /// <param name="datas">
        /// The datas.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            this._company = company;
            // The title uses the static Helper.Company, which DRARENIXLogistics sets in its
            // constructor, not the company parameter.
            this.Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));
            this.InitializeComponent();
            // The view model gets this window as well, so it is built after InitializeComponent,
            // once the controls exist.
            this.DataContext = this._viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// The show dialog.
        /// </summary>
        /// <param name="datas">
        /// The datas.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new CreateOrder(datas, type, company).ShowDialog() == true;
            }

            // The dispatcher returns object, so the bool is unboxed; runs this method again on the
            // UI thread when called from a worker.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        /// <summary>
        /// The submit single_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Submitting needs saved login details; without them nothing is confirmed or sent.
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    var order = (Order)((Button)sender).Tag;
                    // Submission runs off the UI thread; DefaultCallback then offers to remove
                    // whatever was submitted.
                    ThreadProxy.Execute(this._viewModels.Submit, order, this.DefaultCallback);
                }
            }
        }

        /// <summary>
        /// The reset single_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((Order)((Button)sender).Tag).Reset();
            }
        }

        /// <summary>
        /// The remove single_ click.
        /// 移除
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (Order)((Button)sender).Tag;
                this._viewModels.Orders.Remove(order);
                // Removing the last order closes the window with a true result, since nothing is
                // left to submit.
                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// The set account_ click.
        /// 设置账号
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        /// <summary>
        /// The mapping ways_ click.
        /// 渠道映射
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping needs the channel list loaded when the window opened; an empty list means it
            // has to be reopened.
            if (this._viewModels.OrderChannels != null && this._viewModels.OrderChannels.Count > 0)
            {
                this._viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
            }
        }

        /// <summary>
        /// The reset all_ click.
        /// 全部重置
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    item.Reset();
                }
            }
        }

       

        /// <summary>
        /// The submit all_ click.
        /// 全部提交
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // A snapshot array is passed so the background work is not affected when rows
                    // are later removed from Orders.
                    ThreadProxy.Execute(this._viewModels.Submit, this._viewModels.Orders.ToArray(), this.DefaultCallback);
                }
            }
        }

        /// <summary>
        /// The default callback.
        /// </summary>
        /// <param name="result">
        /// The call's result.
        /// </param>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Result is expected to be a bool; removal is offered only when the submit call
            // reported success.
            if ((bool)result.Result)
            {
                this.RemoveSubmit();
            }
        }

        /// <summary>
        /// The remove submit.
        /// </summary>
        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray copies the matching orders first, because removing from Orders while
                // enumerating it would throw.
                foreach (var order in this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    this._viewModels.Orders.Remove(order);
                }

                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

     
        /// <summary>
        /// The exit_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region Menus
        /// <summary>
        /// The calc.
        /// </summary>
        /// <param name="source">
        /// The source.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        private int Calc(int source, int value, string type)
        {
            // Integer version for quantities; an unknown type leaves the value as it was.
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
                        // Integer division truncates, e.g. 7 / 2 gives 3; dividing by zero throws
                        // and the value is left as it was.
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
        /// 计算
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            // Rounds each result to disits decimal places, e.g. 1.005 * 3 with 2 places gives
            // 3.02.
            switch (type)
            {
                case "Add":
                    return Math.Round((source + value), disits);

                case "Subtract":
                    return Math.Round((source - value), disits);

                case "Multiply":
                    return Math.Round((source * value), disits);

                case "Divide":
                    try
                    {
                        // Floating-point division by zero gives Infinity or NaN rather than an
                        // exception, so this catch does not guard that case.
                        return Math.Round((source / value), disits);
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
        /// The converter.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        private string Converter(string type)
        {
            // Turns a menu Tag into the operation label for the input prompt; an unknown tag gives
            // null, which string.Format shows as empty.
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
        /// 统一设置Sku.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // e.OriginalSource is the clicked sub-item whose Tag names the operation; the handler
            // sits on the parent menu item.
            var method = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (method == "Replace")
            {
                var input = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref input))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.MerchantCode = input;
                        }
                    }
                }
            }
            else
            {
                // Any tag other than "Replace" opens find-and-replace, which is applied to every
                // product's MerchantCode.
                var form = new FindAndReplace { Owner = this };
                if (form.ShowDialog() == true)
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.MerchantCode = form.Executed(product.MerchantCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The declare pieces set as_ click.
        /// 统一设置申知件数
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Each sub-item carries a Tag of Add, Subtract, Multiply, Divide or Replace, which
            // decides how Calc applies the entered number.
            var method = ((MenuItem)e.OriginalSource).Tag as string;
            var quantity = 0;
            var title = string.Format(Properties.Resources.DeclarePiecesTitleFormat, this.Converter(method));
            if (InputDialog.ShowInputDialog(title, ref quantity))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        var result = this.Calc(product.ProductQuantity, quantity, method);
                        // Quantities are kept at least 1, e.g. 2 minus 5 would give -3 and is
                        // stored as 1.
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
        /// The declare name cn_ click.
        /// 统一设置中文品名
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            var method = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (method == "Replace")
            {
                string input = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref input))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameCn = input;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The declare name en_ click.
        /// 统一设置英文名称
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            var method = ((MenuItem)e.OriginalSource).Tag.ToString();
            if (method == "Replace")
            {
                string input = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref input))
                {
                    foreach (var item in this._viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameEn = input;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The weight pieces set as_ click.
        /// 统一设置重量
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            int input = 0;
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref input))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductWeight = input;
                    }
                }
            }
        }
      
        /// <summary>
        /// The hs code pieces set as_ click.
        /// 统一索海关编码
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string input = string.Empty;
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref input))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductHsCode = input;
                    }
                }
            }
        }

        /// <summary>
        /// The price pieces set as_ click.
        /// 统一设置商品价格
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            int input = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.DeclarePriceTitleFormat, ref input))
            {
                foreach (var item in this._viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductPrice = input;
                    }
                }
            }
        }

        /// <summary>
        /// The sender address_ click.
        /// 填写寄件人地址
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            var addess = new SendAddressInfo();
            if (File.Exists(Helper.SaveUrl + "\\" + this._company.ToString() + "ShipperAddess.json"))
            {
                addess = Helper.ReadAddess("sender");
            }
            else
            {
                addess = null;
            }

            AddressInfo.ShowDialog(addess, this, "填写寄件人地址", "sender");
        }

        /// <summary>
        /// The pickup address_ click.
        /// 填写提货地址
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void PickupAddress_Click(object sender, RoutedEventArgs e)
        {
            var addess = new SendAddressInfo();
            if (File.Exists(Helper.SaveUrl + "\\" + this._company.ToString() + "PickupAddress.json"))
            {
                addess = Helper.ReadAddess("pickup");
            }
            else
            {
                addess = null;
            }

            AddressInfo.ShowDialog(addess, this, "填写提货地址", "pickup");
        }

        /// <summary>
        /// The return address_ click.
        /// 填写退货地址
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ReturnAddress_Click(object sender, RoutedEventArgs e)
        {
            var addess = new SendAddressInfo();
            if (File.Exists(Helper.SaveUrl + "\\" + this._company.ToString() +  "ReturnAddress.json"))
            {
                addess = Helper.ReadAddess("return");
            }
            else
            {
                addess = null;
            }

            AddressInfo.ShowDialog(addess, this, "填写退货地址", "return");
        }

        /// <summary>
        /// The remove submited_ click.
        /// 移除已提交
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                foreach (var order in this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    this._viewModels.Orders.Remove(order);
                }

                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// The print labels_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void PrintLabels_Click(object sender, RoutedEventArgs e)
        {
            new PrintLabels(null).ShowDialog();
        }

        private void LogisticsSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Tag is the Code of the Channel bound to the clicked item; the first channel with
            // that code is used.
            var contorl = (MenuItem)e.OriginalSource;
            foreach (var item in _viewModels.Orders)
            {
                // If no channel matches, FirstOrDefault gives null and every order's channel is
                // cleared.
                item.OrderChannel = this._viewModels.OrderChannels.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }
        #endregion
    }
}
