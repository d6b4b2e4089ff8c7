/*
 * Hosts a modal editing window over a list of EbayCL orders built from LogisticsOrder2 data, where
 * the user adjusts customs fields in bulk and submits orders. The window keeps one ViewModels
 * instance in _viewModels, which is also its DataContext, and the order-editing handlers read or
 * rewrite _viewModels.Orders and each order's ContainProduct items. A submission passes a login
 * check, a confirmation and IsAdderss, then goes to ThreadProxy.Execute with a Submit overload,
 * whose bool result comes back through DefaultCallback to RemoveSubmit. The dialog closes with a
 * true result once Orders becomes empty, either after removing submitted orders or after removing
 * single rows.
 */
namespace JSON.GTA.Logistics.EbayCL
{
    using System.Windows;
    using System.Collections.ObjectModel;
    using ControlLibrary;
    using Newtonsoft.Json;
    using API.Contract;
    using Utilities;
    using System.Windows.Controls;
    using System.Linq;
    using System;

    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Created once in the constructor and used by the order-editing handlers. It is also the
        /// window's DataContext, so bindings and code act on the same Orders collection.
        /// </summary>
        private ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.InitializeComponent();
            this.DataContext = this._viewModels = new ViewModels(this, datas, type);
            // The merge option is stored as the first saved client value. Only "1" checks it, and
            // any other value leaves it unchecked. Merge_Click writes it back.
            this.Merge.IsChecked = LogisticsClientHelper.Read()[0] == "1";
        }

        /// <summary>
        /// Returns true only when the dialog closed with DialogResult true, which RemoveSubmit and
        /// RemoveSingle_Click set when no orders remain. Closing any other way gives false.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                var result = new CreateOrder(datas, type).ShowDialog();
                return result.HasValue && result.Value;
            }

            // Off the UI thread, the same method is called again synchronously through the
            // dispatcher, where it takes the branch above. The boxed bool result is unboxed here.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The && chain short-circuits in order: without a valid login nothing is asked, a
            // declined confirmation skips the address check, and only then may IsAdderss open its
            // dialog.
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem) && IsAdderss())
            {
                // The button's Tag carries the row's EbayCLOrder, so the single-order Submit
                // overload is the one chosen.
                var model = (EbayCLOrder)((Button)sender).Tag;
                ThreadProxy.Execute(new Func<EbayCLOrder, bool>(this._viewModels.Submit), model, new Action<ThreadProxyCallbackResult>(this.DefaultCallback), null);
            }
        }
       
        /// <summary>
        /// Treats the addresses of the first order as those of the whole list and returns true at
        /// once when both IDs are non-zero. Otherwise it shows a prompt and opens WarehouseAddress
        /// prefilled from that first order. On confirmation it copies the sender, pick-up and agent
        /// address to every order and returns true. On cancel it returns false, so callers do not
        /// submit. Orders must hold at least one item.
        /// </summary>
        public bool IsAdderss()
        {
            if (this._viewModels.Orders[0].ShipFromAddressId != 0 && this._viewModels.Orders[0].ConsignPreferenceId != 0)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage("请选择相应的地址");
            var win = new WarehouseAddress(this._viewModels.Orders[0].ShipFromAddressId, _viewModels.Orders[0].ConsignPreferenceId, this._viewModels.Orders[0].AgentAddress);
            var result = win.ShowDialog();
            if (result.HasValue && result.Value)
            {
                foreach (var item in this._viewModels.Orders)
                {
                    item.ShipFromAddressId = win._senderAddresss.AddressId;
                    item.AgentAddress = win.AgentAddress;
                    item.ConsignPreferenceId = win._pickUpAddress.AddressId;
                }
                return true;
            }
            return false;
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // result.Result must be the bool returned by one of the Submit overloads. Any other
            // value would make this cast throw.
            if ((bool)result.Result)
            {
                this.RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // Takes a snapshot with ToArray first, because removing items from the
                // ObservableCollection while enumerating the live query would throw.
                var submittedOrders = this._viewModels.Orders.Where(o => o.IsSubmitted).ToArray();
                foreach (var submittedOrder in submittedOrders)
                {
                    this._viewModels.Orders.Remove(submittedOrder);
                }

                if (this._viewModels.Orders.Count == 0)
                {
                    // Setting DialogResult closes the modal window, and ShowDialog then reports
                    // true to its caller.
                    this.DialogResult = true;
                }
            }
        }
     
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                var model = (EbayCLOrder)((Button)sender).Tag;
                // Only the row whose order is in the button's Tag is reset.
                model.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var model = (EbayCLOrder)((Button)sender).Tag;
                // This only drops the row from the list held by this window.
                this._viewModels.Orders.Remove(model);
                if (this._viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Looks up the menu item's Tag by Value in DropoffSiteList and applies the match to every
        /// order. A value with no match sets DropoffSite to null on all orders.
        /// </summary>
        private void Locations_Click(object sender, RoutedEventArgs e)
        {
            var menu = (MenuItem)sender;
            var value = menu.Tag as string;
            foreach (var order in this._viewModels.Orders)
            {
                order.DropoffSite = this._viewModels.DropoffSiteList.FirstOrDefault(s => s.Value == value);
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Reads the clicked submenu item from e.OriginalSource. Tag "Replace" overwrites every
            // product's English customs title with one typed value, and any other tag runs a
            // find-and-replace over the existing titles.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string param = string.Empty;
                // Titles change only when the input dialog returns true. The typed text arrives in
                // param through ref.
                if (InputDialog.ShowInputDialog(JSON.GTA.Logistics.EbayCL.Properties.Resources.DeclareEnNameSetAsTitle, ref param))
                {
                    foreach (var order in this._viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.CustomsTitleEn = param;
                        }
                    }
                }
            }
            else
            {
                var win = new FindAndReplace();
                win.Owner = this;
                var result = win.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    foreach (var order in this._viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            // Executed applies the replacement chosen in the FindAndReplace window
                            // to each current title, and its result becomes the new title.
                            product.CustomsTitleEn = win.Executed(product.CustomsTitleEn);
                        }
                    }
                }
                win = null;
            }
        }

        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Takes the same two paths as DeclareNameSetAs_Click, applied to the Chinese customs
            // title.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string param = string.Empty;
                if (InputDialog.ShowInputDialog(JSON.GTA.Logistics.EbayCL.Properties.Resources.DeclareCnNameSetAsTitle, ref param))
                {
                    foreach (var order in this._viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.CustomsTitleCn = param;
                        }
                    }
                }
            }
            else
            {
                var win = new FindAndReplace();
                win.Owner = this;
                var result = win.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    foreach (var order in this._viewModels.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.CustomsTitleCn = win.Executed(product.CustomsTitleCn);
                        }
                    }
                }
                win = null;
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag names the operation (Add, Subtract, Multiply, Divide or Replace). It picks
            // both the prompt wording via Converter and the arithmetic in Calc.
            var action = (e.OriginalSource as MenuItem).Tag as string;

            double param = 0D;
            if (InputDialog.ShowInputDialog(string.Format(JSON.GTA.Logistics.EbayCL.Properties.Resources.DeclarePriceTitleFormat, this.Converter(action)), ref param))
            {
                foreach (var order in this._viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Each product's declared value is combined with the typed number and
                        // rounded to 2 decimals. For example, 10 with Divide and 3 gives 3.33.
                        product.DeclareValue = this.Calc(product.DeclareValue, param, action, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Integer version, used for quantities. Division truncates, so 7 Divide 2 gives 3.
        /// Dividing by zero raises DivideByZeroException, which the catch turns into the unchanged
        /// source. Add, Subtract and Multiply return exact integers, Replace returns value, and an
        /// unknown type returns source.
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
                int param;
                try
                {
                    param = source / value;
                }
                catch
                {
                    param = source;
                }
                return param;
                case "Replace":
                return value;
                default:
                return source;
            }
        }

        /// <summary>
        /// Floating-point version: each arithmetic result is rounded to disits decimals. For
        /// example, 2.5 Multiply 1.333 is 3.3325 and becomes 3.33. Replace returns value unrounded,
        /// and an unknown type returns source.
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
                double param;
                try
                {
                    // A zero divisor is checked before dividing, because double division by zero
                    // yields infinity rather than throwing. In that case the source is kept.
                    param = value == 0 ? source : Math.Round(source / value, disits);
                }
                catch
                {
                    param = source;
                }
                return param;
                case "Replace":
                return value;
                default:
                return source;
            }
        }

        /// <summary>
        /// Maps an operation name to its resource prompt word. Unknown names give null, which
        /// string.Format renders as an empty string in the prompt.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                return JSON.GTA.Logistics.EbayCL.Properties.Resources.AddTitle;

                case "Subtract":
                return JSON.GTA.Logistics.EbayCL.Properties.Resources.SubtractTitle;

                case "Multiply":
                return JSON.GTA.Logistics.EbayCL.Properties.Resources.MultiplyTitle;

                case "Divide":
                return JSON.GTA.Logistics.EbayCL.Properties.Resources.DivideTitle;

                case "Replace":
                return JSON.GTA.Logistics.EbayCL.Properties.Resources.ReplaceTitle;
            }
            return null;
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var action = (e.OriginalSource as MenuItem).Tag as string;
            int param = 0;
            if (InputDialog.ShowInputDialog(string.Format(JSON.GTA.Logistics.EbayCL.Properties.Resources.DeclarePiecesTitleFormat, this.Converter(action)), ref param))
            {
                foreach (var order in this._viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Quantity uses the integer Calc, and any result below 1 is clamped to 1.
                        // For example, 3 Subtract 5 gives -2 and is stored as 1.
                        var newQuantity = Calc(product.Quantity, param, action);
                        if (newQuantity < 1)
                        {
                            product.Quantity = 1;
                        }
                        else
                        {
                            product.Quantity = newQuantity;
                        }
                    }
                }
            }
        }

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            var action = (e.OriginalSource as MenuItem).Tag as string;
            double param = 0;
            if (InputDialog.ShowInputDialog(string.Format(JSON.GTA.Logistics.EbayCL.Properties.Resources.DeclareWeightTitleFormat, this.Converter(action)), ref param))
            {
                foreach (var order in this._viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Weights follow the same double rules as declared values, rounded to 2
                        // decimals.
                        product.Weight = Calc(product.Weight, param, action, 2);
                    }
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Only opens the login window; its return value is ignored here.
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (EbayCLOrder order in this._viewModels.Orders)
                {
                    order.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems) && IsAdderss())
            {
                // Passes a snapshot array of all orders to the array overload of Submit. The
                // result reaches RemoveSubmit through DefaultCallback.
                ThreadProxy.Execute(new Func<EbayCLOrder[], bool>(this._viewModels.Submit), this._viewModels.Orders.ToArray(), new Action<ThreadProxyCallbackResult>(this.DefaultCallback), null);
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Merge.IsChecked is flipped by hand and saved as "0" or "1". The constructor reads this
        /// same stored value when the window next opens.
        /// </summary>
        private void Merge_Click(object sender, RoutedEventArgs e)
        {
            if (this.Merge.IsChecked)
            {
                this.Merge.IsChecked = false;
                LogisticsClientHelper.Save("0");
            }
            else
            {
                this.Merge.IsChecked = true;
                LogisticsClientHelper.Save("1");
            }
        }

        private void Adderss_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user change addresses at any time. The dialog is prefilled from the first
            // order, and confirmed choices are copied to every order, as IsAdderss does without
            // its prompt.
            WarehouseAddress win1 = new WarehouseAddress(_viewModels.Orders[0].ShipFromAddressId, _viewModels.Orders[0].ConsignPreferenceId, this._viewModels.Orders[0].AgentAddress);
            bool? result = win1.ShowDialog();
            if (result.HasValue && result.Value)
            {
                foreach (EbayCLOrder item in this._viewModels.Orders)
                {
                    item.ShipFromAddressId = win1._senderAddresss.AddressId;
                    item.ConsignPreferenceId = win1._pickUpAddress.AddressId;
                    item.AgentAddress = win1.AgentAddress;
                }
            }
        }

        /// <summary>
        /// Sets the battery type of every product in every order to the clicked item's Tag string.
        /// </summary>
        private void liBatteryTypes_Click(object sender, RoutedEventArgs e)
        {
            var action = (e.OriginalSource as MenuItem).Tag as string;

            foreach (var order in this._viewModels.Orders)
            {
                foreach (var product in order.ContainProduct)
                {
                    product.BatteryType = action;
                }
            }
        }
    }
}
