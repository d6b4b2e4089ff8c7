/*
 * Modal window that lets the user review orders handed in by STGJLogistics, edit their products in
 * bulk and submit them. ViewModels holds the order list, sender address and channels; the menu
 * handlers here loop over every product of every order and overwrite one field. Submitting first
 * requires a stored token (Helper.ValidationLogin), then a valid sender address (GetAddress), then
 * a confirmation, and passes the work to ThreadProxy with DefaultCallback, which offers to drop
 * submitted orders. The window closes with a true result as soon as the order list becomes empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using System.IO;
using JSON.GTA.Logistics.STGJ.Properties;

namespace JSON.GTA.Logistics.STGJ
{
    /// <summary>
    /// createorder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and also used as DataContext; every handler works on its
        /// Orders.
        /// </summary>
        ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Reads the static Helper.Company, so STGJLogistics must have set it before this
            // window is built.
            this.Title = string.Format("提交给{0}", Helper.Company.GetDisplayName());

            // The option lists are plain properties without change notification, so they are
            // filled before InitializeComponent builds the XAML that may read them.
            Loadeds();
            InitializeComponent(); //需先加载

            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        private void Loadeds()
        {
            PackageTypes = new List<Channel>
            {
            new Channel("包裹","W"),
            new Channel("文件","D")
            };

            ContainBetterys = new List<Channel>
            {
            new Channel("不含电池","N"),
            new Channel("含电池","Y")
            };
        }

        public List<Channel> PackageTypes { get; set; }
        public List<Channel> ContainBetterys { get; set; }

        /// <summary>
        /// On the UI thread it shows the window modally; from another thread it re-invokes itself
        /// through the dispatcher, blocking the caller until the window closes. Only a DialogResult
        /// of true counts as success.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;

            }
            else
            {

                return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, Boolean>(ShowDialog), datas, type);

            }
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The && chain stops at the first failing step, so no confirmation is asked without a
            // token and a valid address. The button's Tag carries the row's Order.
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                var order = (Order)((Button)sender).Tag;
                ThreadProxy.Execute<Order, Boolean>(_viewModels.Submit, order, DefaultCallback);
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((Order)((Button)sender).Tag).Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (Order)((Button)sender).Tag;
                _viewModels.Orders.Remove(order);

                // Removing the last order closes the window with a true result.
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
            // Mapping needs the channel list the view model loaded; an empty or missing list only
            // shows a message.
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
                foreach (var order in _viewModels.Orders) { order.Reset(); }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin() && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // ToArray hands over a snapshot, so later removals from Orders do not change what
                // is being submitted.
                ThreadProxy.Execute<Order[], Boolean>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Result is unboxed to Boolean; only a true outcome leads to the offer to remove
            // submitted orders.
            if ((Boolean)result.Result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray materialises the matches first, so removing from Orders does not change
                // the sequence being enumerated, which would make the enumerator throw.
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

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the MenuItem actually clicked, so one handler on a parent menu
            // serves every operation; its Tag names the operation.
            var type = ((MenuItem)e.OriginalSource).Tag as string;

            var value = 0.0;

            if (InputDialog.ShowInputDialog(String.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Rounded to two decimals: a weight of 1.234 with Multiply and 2 becomes
                        // 2.47.
                        product.ProductWeight = Calc(product.ProductWeight, value, type, 2);
                    }
                }
            }
        }
        /// <summary>
        /// Integer version, used for quantities. Division truncates, so 7 Divide 2 gives 3, and
        /// dividing by 0 throws DivideByZeroException, which is caught so the source is kept. An
        /// unknown operation also returns the source.
        /// </summary>
        private int Calc(int source, int value, String type)
        {

            switch (type)
            {
                case "Add": return source + value;
                case "Subtract": return source - value;
                case "Multiply": return source * value;
                case "Divide":
                    try
                    {
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace": return value;
            }
            return source;
        }
        /// <summary>
        /// Double division by zero does not throw but yields infinity or NaN, so a zero divisor is
        /// checked first and keeps the source. Replace returns the entered value without rounding,
        /// so 1.005 stays 1.005.
        /// </summary>
        private double Calc(double source, double value, String type, int disits = 2)
        {

            switch (type)
            {
                case "Add": return Math.Round(source + value, disits);
                case "Subtract": return Math.Round(source - value, disits);
                case "Multiply": return Math.Round(source * value, disits);
                case "Divide":
                    if (value == 0) return source;
                    try
                    {
                        return Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace": return value;
            }
            return source;
        }
        /// <summary>
        /// Maps the operation name to its localized title for the input prompt; an unknown name
        /// gives null, which String.Format renders as an empty string.
        /// </summary>
        private String Converter(String type)
        {
            switch (type)
            {
                case "Add": return Properties.Resources.AddTitle;
                case "Subtract": return Properties.Resources.SubtractTitle;
                case "Multiply": return Properties.Resources.MultiplyTitle;
                case "Divide": return Properties.Resources.DivideTitle;
                case "Replace": return Properties.Resources.ReplaceTitle;
            }
            return null;
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Tag "Replace" sets every product's MerchantCode to one entered value; any other tag
            // opens FindAndReplace, owned by this window, and runs each code through its Executed
            // method.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = String.Empty;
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
                var dialog = new FindAndReplace { Owner = this };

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

                dialog = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;

            var value = 0;

            if (InputDialog.ShowInputDialog(String.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Quantities never drop below 1: 3 with Subtract 5 gives -2, which is
                        // stored as 1.
                        var quantity = Calc(product.ProductQuantity, value, type);

                        if (quantity < 1) product.ProductQuantity = 1;
                        else product.ProductQuantity = quantity;
                    }
                }
            }

        }


        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // Each company gets its own file, named from Company.ToString() plus
            // SkuCorresponding.txt, inside Logistics\Config under AppUtility.ExecPath, which is
            // created on first use.
            var dir = System.IO.Path.Combine(AppUtility.ExecPath, "Logistics", "Config");

            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            var filepath = System.IO.Path.Combine(dir, Helper.Company.ToString() + "SkuCorresponding.txt");

            var text = String.Empty;

            // A missing file opens the editor with empty text.
            if (File.Exists(filepath)) text = File.ReadAllText(filepath);

            var dialog = new BatchModifying(text);

            if (dialog.ShowDialog() == true)
            {
                var contentText = dialog.contentText;

                // The file is overwritten only when the dialog returned at least one line; an
                // empty result leaves it unchanged.
                if (contentText != null && contentText != null && contentText.Length > 0)
                {
                    File.WriteAllLines(filepath, contentText);
                }
            }
        }
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            // Only the Replace tag has an effect here; other tags do nothing.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = String.Empty;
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
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            // As with the Chinese name, only Replace is handled.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = String.Empty;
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
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = 0.0;
            // Unlike the weight menu above, this overwrites every product's weight directly, with
            // no operation or rounding.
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
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = String.Empty;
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
        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = 0.0;

            // Replaces every product's declared value with the entered number; no rounding is
            // applied.
            if (InputDialog.ShowInputDialog("统一将申报价值设置为：", ref value))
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
        private void PackageTypes_Click(object sender, RoutedEventArgs e)
        {

            // Uses sender, the item whose handler runs, and copies its Tag string to every order
            // unchanged; a Tag that is not a string becomes null.
            var tag = ((MenuItem)sender).Tag as string;
            foreach (var order in _viewModels.Orders)
            {
                order.PackageType = tag;
            }
        }

        private void ContainBetterys_Click(object sender, RoutedEventArgs e)
        {
            var tag = ((MenuItem)sender).Tag as string;
            foreach (var order in _viewModels.Orders)
            {
                order.ContainBettery = tag;
            }
        }
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }
        /// <summary>
        /// Opens SenderSetter and then re-runs GetAddress, which comes back here while the address
        /// stays invalid and the user keeps choosing to fix it.
        /// </summary>
        private Boolean ConfigAddress()
        {
            SenderSetter.ShowDialog(this);

            return GetAddress();
        }
        /// <summary>
        /// Refreshes the view model's sender address and accepts it when its Error text is blank.
        /// Otherwise the user is asked whether to configure it: No returns false, Yes opens
        /// SenderSetter and checks again, so submission proceeds only with an address whose Error
        /// is blank.
        /// </summary>
        private Boolean GetAddress()
        {
            _viewModels.RefreAddress();

            var error = _viewModels.address.Error;

            if (String.IsNullOrWhiteSpace(error)) return true;
            else return MessageBoxHelper.ConfirmYesNo(String.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this) && ConfigAddress();
        }
    }
}
