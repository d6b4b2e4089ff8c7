/*
 * A modal window for reviewing, bulk-editing and submitting a batch of logistics orders. The
 * constructor wraps the incoming orders in a ViewModels instance that also serves as DataContext,
 * and every handler works on its Orders collection. A submit first checks the login, then the
 * sender address through GetAddress, then asks for confirmation, and runs ViewModels.Submit off
 * the UI thread through ThreadProxy. DefaultCallback then offers to drop the submitted orders.
 * Whenever Orders becomes empty the window sets DialogResult to true, which closes it and makes
 * the static ShowDialog return true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SYBERIX
{
    public partial class CreateOrder : BaseWindow
    {
        #region global variables

        /// <summary>
        /// Created once in the constructor and also set as DataContext, so the bindings and the
        /// handlers share the same Orders collection.
        /// </summary>
        private ViewModels _viewModels;
        private LogisticsCompany _company;

        #endregion global variables

        #region CreateOrder

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            _company = company;
            // The title is built from the static Helper.Company rather than from the company
            // argument, so Helper.Company must already be set when this window is created.
            Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));
            InitializeComponent();

            DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Can be called from any thread. On the UI thread it opens the dialog directly. Elsewhere
        /// it re-invokes itself through the dispatcher, which blocks the caller until the dialog
        /// closes. It returns true only when DialogResult ends as true, which the handlers here set
        /// once the order list is empty.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (Application.Current.IsUIThread())
            {
                return (new CreateOrder(datas, type, company)).ShowDialog() == true;
            }

            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        #endregion CreateOrder

        #region ButtonEvents

        /// <summary>
        /// Each step can cancel the submit: no valid login, an invalid sender address the user
        /// declines to fix, or a declined confirmation. The button's Tag holds the Order of its
        /// row, and DefaultCallback receives the bool result of the background submit.
        /// </summary>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;

            if (!GetAddress())
                return;

            if (!MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                return;

            Order order = (Order)((Button)sender).Tag;
            ThreadProxy.Execute<Order, bool>(_viewModels.Submit, order, DefaultCallback, null);
        }

        /// <summary>
        /// Reloads the row's order from its source data through Order.Reset, discarding edits to
        /// the fields that Reset copies.
        /// </summary>
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                return;

            Order order = (Order)((Button)sender).Tag;
            order.Reset();
        }

        /// <summary>
        /// Removing the last order closes the window with a true result.
        /// </summary>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
                return;

            Order order = (Order)((Button)sender).Tag;
            _viewModels.Orders.Remove(order);
            if (_viewModels.Orders.Count == 0)
            {
                // no orders 
                DialogResult = true;
            }
        }
        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        /// <summary>
        /// MappingWays needs the channel list the view model has fetched. With a null or empty
        /// list, only a message asking the user to reopen the window is shown.
        /// </summary>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModels.OrderChannels != null && _viewModels.OrderChannels.Count > 0)
                _viewModels.MappingWays();
            else
                MessageBoxHelper.ShowMessage("当前物流渠道为空，请从新进入提交界面获取");
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.ResetAllItems))
                return;

            foreach (Order order in _viewModels.Orders)
            {
                order.Reset();
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;

            if (!GetAddress())
                return;

            if (!MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                return;

            // Copied to an array, so removing submitted orders from Orders later does not change
            // the batch handed to the background submit.
            Order[] orders = _viewModels.Orders.ToArray();
            ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, orders, DefaultCallback, null);
        }

        /// <summary>
        /// Result must be a boxed bool. On true the user is asked whether to remove the submitted
        /// orders; on false nothing happens.
        /// </summary>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            if ((bool)result.Result)
            {
                RemoveSubmit();
            }
        }
        #endregion ButtonEvents

        /// <summary>
        /// Performs the same removal as the RemoveSubmited_Click menu handler, but is reached after
        /// a successful submit.
        /// </summary>
        private void RemoveSubmit()
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                return;

            // ToArray copies the matches first, because removing from Orders while the Where query
            // is still enumerating it would throw.
            foreach (Order child in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
            {
                _viewModels.Orders.Remove(child);
            }

            if (_viewModels.Orders.Count == 0)
            {
                // no orders 
                DialogResult = true;
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region MenuEvents

        /// <summary>
        /// Applies the operation named by type to integers. For example, Add 3 and 2 gives 5,
        /// Divide 7 by 2 gives 3 because integer division truncates, and Replace returns value.
        /// Dividing by zero throws, which is caught and returns source unchanged. An unknown type
        /// also returns source.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch(type)
            {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source-value;
                case "Multiply":
                    return source *value;
                case "Divide":
                    int result = 0;
                    try
                    {
                        result = source / value;
                        return result;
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
        /// Performs the same operations on doubles, rounding each arithmetic result to disits
        /// decimal places. For example, Divide 10 by 3 gives 3.33 with the default of 2. Replace
        /// returns value unrounded, and an unknown type returns source.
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
                    double result = 0;
                    try
                    {
                        result = Math.Round(source / value, disits);
                        return result;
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
        /// Maps an operation tag to its resource title for the input prompt; an unknown tag gives
        /// null.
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
        /// With a Replace tag it prompts for one value and writes it to MerchantCode of every
        /// product of every order. Any other tag opens FindAndReplace and, only if that dialog
        /// returns true, runs each MerchantCode through its Executed method. Each order's
        /// ContainProduct must be non-null here, which Order.Reset leaves unset for an order
        /// without products.
        /// </summary>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string newValue = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref newValue))
                {
                    foreach (Order item in _viewModels.Orders)
                    {
                        foreach (OrderProduct child in item.ContainProduct)
                        {
                            child.MerchantCode = newValue;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace window = new FindAndReplace();
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (Order item in _viewModels.Orders)
                    {
                        foreach (OrderProduct child in item.ContainProduct)
                        {
                            child.MerchantCode = window.Executed(child.MerchantCode);
                        }
                    }
                }
                
                window = null;
            }
        }

        /// <summary>
        /// The menu item's Tag names the operation applied to every product quantity with the
        /// integer entered. Results below 1 are stored as 1. For example, quantity 2 with Subtract
        /// 5 gives -3 and stores 1, Replace with 0 also stores 1, and Divide by 0 keeps the
        /// quantity.
        /// </summary>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)e.OriginalSource).Tag as string;

            int newValue = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(tag)), ref newValue))
            {
                foreach (Order item in _viewModels.Orders)
                {
                    foreach (OrderProduct child in item.ContainProduct)
                    {
                        int val = Calc(child.ProductQuantity, newValue, tag);
                        if (val < 1)
                        {
                            child.ProductQuantity = 1;
                        }
                        else
                        {
                            child.ProductQuantity = val;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for a Replace tag; any other tag does nothing.
        /// </summary>
        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string newValue = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref newValue))
                {
                    foreach (Order item in _viewModels.Orders)
                    {
                        foreach (OrderProduct child in item.ContainProduct)
                        {
                            child.ProductNameCn = newValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like the Chinese-name handler, only a Replace tag changes anything; it sets the English
        /// name of every product.
        /// </summary>
        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string newValue = string.Empty;
                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref newValue))
                {
                    foreach (Order item in _viewModels.Orders)
                    {
                        foreach (OrderProduct child in item.ContainProduct)
                        {
                            child.ProductNameEn = newValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The prompt takes an integer, so only whole weights can be set. Order.TotalWeight keeps
        /// the value computed in Order.Reset until the next reset.
        /// </summary>
        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            int newValue = 0;
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref newValue))
            {
                foreach (Order item in _viewModels.Orders)
                {
                    foreach (OrderProduct child in item.ContainProduct)
                    {
                        child.ProductWeight = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Writes whatever text the dialog returns as the customs code of every product of every
        /// order.
        /// </summary>
        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string newValue = string.Empty;
            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref newValue))
            {
                foreach (Order item in _viewModels.Orders)
                {
                    foreach (OrderProduct child in item.ContainProduct)
                    {
                        child.ProductHsCode = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Also an integer prompt, so every product gets the same whole-number price.
        /// </summary>
        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            int newValue = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.DeclarePriceTitleFormat, ref newValue))
            {
                foreach (Order item in _viewModels.Orders)
                {
                    foreach (OrderProduct child in item.ContainProduct)
                    {
                        child.ProductPrice = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, removes all orders marked IsSubmitted, and closes the window with a
        /// true result if none remain.
        /// </summary>
        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            if (!MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                return;

            foreach (Order child in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
            {
                _viewModels.Orders.Remove(child);
            }

            if (_viewModels.Orders.Count == 0)
            {
                // no orders 
                DialogResult = true;
            }
        }

        private void PrintLabels_Click(object sender, RoutedEventArgs e)
        {
            PrintLabels prints = new PrintLabels(null);
            prints.ShowDialog();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// Opens the sender setup dialog owned by this window, then rechecks the address.
        /// GetAddress may call back here, so the two repeat until the address is valid or the user
        /// answers no.
        /// </summary>
        private bool ConfigAddress()
        {
            JSON.GTA.ControlLibrary.SenderSetter.ShowDialog(this);
            return GetAddress();
        }

      
        /// <summary>
        /// Refreshes the view model's sender address and returns true when its Error text is blank.
        /// Otherwise the error is shown in a yes/no question. No returns false. Yes opens the setup
        /// through ConfigAddress, whose recheck decides the result; &amp;&amp; calls ConfigAddress
        /// only after a yes.
        /// </summary>
        private bool GetAddress()
        {
            _viewModels.RefreAddress();
            string msg = _viewModels.address.Error;
            if (string.IsNullOrWhiteSpace(msg))
            {
                return true;
            }
            return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, msg), this) && ConfigAddress();
        }
        #endregion MenuEvents

        /// <summary>
        /// Sets the same package length on every order; the width and height handlers below do the
        /// same for the other two dimensions.
        /// </summary>
        private void Length_Click(object sender, RoutedEventArgs e)
        {
            double newValue = 0;
            if (InputDialog.ShowInputDialog("统一将包裹长度设置为：", ref newValue))
            {
                foreach (var item in _viewModels.Orders)
                {
                    item.Length = newValue;
                }
            }

        }

        private void Width_Click(object sender, RoutedEventArgs e)
        {
            double newValue = 0;
            if (InputDialog.ShowInputDialog("统一将包裹宽度设置为：", ref newValue))
            {
                foreach (var item in _viewModels.Orders)
                {
                    item.Width = newValue;
                }
            }
        }

        private void Height_Click(object sender, RoutedEventArgs e)
        {
            double newValue = 0;
            if (InputDialog.ShowInputDialog("统一将包裹高度设置为：", ref newValue))
            {
                foreach (var item in _viewModels.Orders)
                {
                    item.Height = newValue;
                }
            }
        }
    }
}
