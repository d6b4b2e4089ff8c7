/*
 * A dialog for editing a batch of carrier orders built from the given orders and submitting one or
 * all of them. ViewModels owns the order list, channels, templates and insurance types. The
 * buttons and menus here change that list in place, and bulk menus apply one operation to every
 * product of every order. Submits go through ThreadProxy.Execute with DefaultCallback, which
 * offers to drop submitted orders. Whenever the list becomes empty the dialog closes with a true
 * result, which the static ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Logistics.WangJiOverseas.Properties;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and used as DataContext, so bindings and the handlers below
        /// share the same orders and lists.
        /// </summary>
        private ViewModels _viewModels;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();

            DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Can be called from any thread; true only when the dialog closed with DialogResult true.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }

            // Off the UI thread the method re-invokes itself through the dispatcher, so the window
            // is always built on the UI thread; Invoke returns object, hence the cast to bool.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The sign-in check runs first, so the confirmation is asked only once an account
            // exists or the user has just signed in.
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // Each row's button carries its order in Tag.
                WangJiOverseasOrder order = (WangJiOverseasOrder)((Button)sender).Tag;

                ThreadProxy.Execute<WangJiOverseasOrder, bool>(_viewModels.Submit, order, DefaultCallback);
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult callbackResult)
        {
            // Only a true result leads to the offer to remove submitted orders; false leaves the
            // list as it is.
            var result = (bool)callbackResult.Result;

            if (result)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // ToArray takes a snapshot first, because removing from the ObservableCollection
                // while enumerating it would throw InvalidOperationException.
                var items = _viewModels.Orders.Where(o => o.IsSubmitted).ToArray();

                foreach (var item in items)
                {
                    _viewModels.Orders.Remove(item);
                }

                if (_viewModels.Orders.Count == 0)
                {
                    // Setting DialogResult closes the modal window and makes the static ShowDialog
                    // return true.
                    this.DialogResult = true;
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                WangJiOverseasOrder order = (WangJiOverseasOrder)((Button)sender).Tag;

                order.reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                WangJiOverseasOrder order = (WangJiOverseasOrder)((Button)sender).Tag;

                // Removing the last order closes the dialog with a true result, as after a submit.
                _viewModels.Orders.Remove(order);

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

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // With false, a failed refresh is shown to the user instead of thrown.
            _viewModels.GetTokenByRefresh(false);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping needs at least one channel to map onto; a null or empty list only shows a
            // message.
            if (this._viewModels.Channels != null && this._viewModels.Channels.Count > 0)
            {
                this._viewModels.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowDialogMessage("请先获取到对应的物流渠道！");
            }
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
            if (Helper.ValidationLogin() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // Passes a copy of the list, so the submit works on a fixed set even if the
                // window's list changes meanwhile.
                ThreadProxy.Execute<WangJiOverseasOrder[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback);
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The clicked menu item's Tag names the operation (Add, Subtract, Multiply, Divide or
            // Replace); Converter turns it into the prompt's title.
            var type = ((MenuItem)e.OriginalSource).Tag as string;

            double value = 0;

            // Applies to every product of every order, e.g. weight 1.25 with Multiply and 2
            // becomes 2.5, while Replace with 0.3 sets every weight to 0.3.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.Weight = Calc(product.Weight, value, type);
                    }
                }
            }
        }

        /// <summary>
        /// An unknown tag gives null, which string.Format writes as an empty string in the prompt
        /// title.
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
        /// Rounds to two decimals by default, e.g. 0.333 + 0.1 gives 0.43. Dividing a double by
        /// zero does not throw, so a divisor of zero keeps the source value.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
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
                        return value == 0 ? source : Math.Round((source / value), disits);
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
        /// Integer variant for piece counts, with no rounding: Divide truncates, e.g. 7 and 2 give
        /// 3, and a zero divisor throws DivideByZeroException, which the catch answers with the
        /// source.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return (source + value);
                case "Subtract":
                    return (source - value);
                case "Multiply":
                    return (source * value);
                case "Divide":
                    try
                    {
                        return (source / value);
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

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;

            int value = 0;

            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var order in _viewModels.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        // Results below 1 are lifted to 1, e.g. 2 with Subtract 5 gives -3 and the
                        // count becomes 1, which keeps OrderProduct's count rule satisfied.
                        var count = Calc(product.Count, value, type);
                        if (count < 1)
                        {
                            product.Count = 1;
                        }
                        else
                        {
                            product.Count = count;
                        }
                    }
                }
            }
        }

        private void Template_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)e.OriginalSource;
            // The menu item's DataContext is the chosen template; a click on anything else is
            // ignored.
            var template = menuItem.DataContext as PartitionTemplate;

            if (template != null)
            {
                foreach (var item in _viewModels.Orders)
                {
                    // Each order gets the instance from the model's list whose CnName matches;
                    // First throws InvalidOperationException if none matches.
                    item.PartitionTemplate = _viewModels.PartitionTemplates.First(t => t.CnName == template.CnName);
                }
            }
        }

        private void Insure_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)e.OriginalSource;
            var insure = menuItem.DataContext as MyTypes;

            if (insure != null)
            {
                foreach (var item in _viewModels.Orders)
                {
                    // The same lookup, by Name, in the model's insurance types.
                    item.InsureType = _viewModels.InsureTypes.First(t => t.Name == insure.Name);
                }
            }
        }
    }
}
