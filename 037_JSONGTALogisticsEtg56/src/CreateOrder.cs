/*
 * Shows a modal window where logistics orders are checked, edited in bulk and submitted under a
 * selected account. The handlers all work on one ViewModels object that holds the orders and
 * accounts. Submits and account deletes run through ThreadProxy and report back in DefaultCallback
 * or DeleteCallback. After a successful submit the user may drop the submitted orders, and the
 * window closes with a true result once the order list is empty. Bulk menu handlers read an
 * operation name from the menu item's Tag and apply it through Calc to every product of every
 * order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.Etg56.Properties;
using JSON.GTA.Utilities;
using System.Collections.ObjectModel;

namespace JSON.GTA.Logistics.Etg56 {
    /// <summary>
    ///     Create Orders
    /// </summary>
    public partial class CreateOrder {
        /// <summary>
        /// Shared by every handler and bound as DataContext; its Orders and Accounts collections
        /// are edited here directly.
        /// </summary>
        private readonly ViewModels _viewModels;

        /// <summary>
        ///     构造
        /// </summary>
        /// <param name="datas"></param>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type) {
            InitializeComponent();
            DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Returns true only when the dialog result is true; a null result counts as false. When
        /// called off the UI thread it calls itself again through the dispatcher and unboxes the
        /// bool that comes back.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type) {
            if(JSON.GTA.ApplicationExt.IsUIThread(Application.Current)) {
                var dialogResult = (new CreateOrder(datas, type)).ShowDialog();
                return dialogResult != null && (bool)dialogResult;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        #region private
        private void SubmitSingle_Click(object sender, RoutedEventArgs e) {

            // Login is checked before the confirmation, and && stops early, so the user is never
            // asked to confirm without a valid login.
            if(Helper.ValidationLogin(_viewModels) && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem)) {
                // Each row's button carries its Etg56Order in Tag.
                Etg56Order order=(Etg56Order)((Button)sender).Tag;
                ThreadProxy.Execute(_viewModels.Submit, order, DefaultCallback, null);
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result) {
            // Result is cast to bool once no error is reported, so Submit must return a bool for
            // both the single and the array overload.
            if(result.HasError) {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            if((bool)result.Result) {
                RemoveSubmit();
            }
        }

        /// <summary>
        /// Asks before removing; if the user declines, submitted orders stay in the list and the
        /// window stays open.
        /// </summary>
        private void RemoveSubmit() {
            if(MessageBoxHelper.Confirm(Confirms.RemoveSubmitted)) {
                // ToArray takes a snapshot first, because removing from Orders while enumerating
                // it would throw.
                foreach(var submit in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray()) {
                    _viewModels.Orders.Remove(submit);
                }

                // Setting DialogResult to true closes the modal window once no orders remain.
                if(_viewModels.Orders.Count==0) {
                    DialogResult = true;
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e) {
            if(MessageBoxHelper.Confirm(Confirms.ResetCurrentItem)) {
                ((Etg56Order)((Button)sender).Tag).reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e) {
            if(MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem)) {
                var orer = ((Etg56Order)((Button)sender).Tag);
                _viewModels.Orders.Remove(orer);

                // Same rule as RemoveSubmit: an empty list closes the window with a true result.
                if(_viewModels.Orders.Count==0) {
                    DialogResult=true;
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e) {
            // Passing null opens the login window with no existing account, unlike
            // EditHyperlink_Click, which passes the clicked account.
            LoginWindow.ShowWindow(_viewModels, null);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e) {
            _viewModels.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e) {
            if(MessageBoxHelper.Confirm(Confirms.ResetAllItems)) {
                foreach(var o in _viewModels.Orders) {
                    o.reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e) {
            if(Helper.ValidationLogin(_viewModels) && MessageBoxHelper.Confirm(Confirms.SubmitAllItems)) {
                // A snapshot array is submitted, so the background work does not enumerate the
                // live collection.
                ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback, null);
            }
        }

        private void Eixt_Click(object sender,RoutedEventArgs e) {
            Close();
        }

        private void DeclareNameSetAs_Click(object sender,RoutedEventArgs e) {
            // The menu item's Tag decides the mode: "Replace" overwrites every English name with
            // one typed text, and anything else opens FindAndReplace and rewrites each name
            // through Executed.
            if(((MenuItem)e.OriginalSource).Tag.ToString()=="Replace") {
                var text=string.Empty;
                if(InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle,ref text)) {
                    foreach(var o in _viewModels.Orders) {
                        foreach(var p in o.ContainProduct) {
                            p.EnName=text;
                        }
                    }
                }
            }else {
                var fr=new FindAndReplace();
                fr.Owner=this;
                var dialogResult=fr.ShowDialog();
                if(dialogResult!=null && (bool)dialogResult) {
                    foreach(var o in _viewModels.Orders) {
                        foreach(var p in o.ContainProduct) {
                            p.EnName=fr.Executed(p.EnName);
                        }
                    }
                }
                fr=null;
            }
        }

        private void DeclareCnNameSetAs_Click(object sender,RoutedEventArgs e) {
            // Mirrors DeclareNameSetAs_Click, applied to CnName.
            if(((MenuItem)e.OriginalSource).Tag.ToString()=="Replace") {
                var text=string.Empty;
                if(InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle,ref text)) {
                    foreach(var o in _viewModels.Orders) {
                        foreach(var p in o.ContainProduct) {
                            p.CnName=text;
                        }
                    }
                }
            } else {
                var fr=new FindAndReplace();
                fr.Owner=this;
                var dialogResult=fr.ShowDialog();
                if(dialogResult!=null && (bool)dialogResult) {
                    foreach(var o in _viewModels.Orders) {
                        foreach(var p in o.ContainProduct) {
                            p.CnName=fr.Executed(p.CnName);
                        }
                    }
                }
                fr=null;
            }
        }

        private void DeclarePriceSetAs_Click(object sender,RoutedEventArgs e) {
            // Tag holds the operation name used by both Converter and Calc; a missing or unknown
            // Tag leaves every value unchanged.
            var tag=((MenuItem)e.OriginalSource).Tag as string;
            double number=0;
            if(InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat,Converter(tag)),ref number)) {
                foreach(var o in _viewModels.Orders) {
                    foreach(var p in o.ContainProduct) {
                        p.DelcareValue=Calc(p.DelcareValue,number,tag);
                    }
                }
            }
        }

        private void DeclarePiecesSetAs_Click(object sender,RoutedEventArgs e) {
            var tag=((MenuItem)e.OriginalSource).Tag as string;
            int number=0;
            if(InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat,(Converter(tag))),ref number)) {
                foreach(var o in _viewModels.Orders) {
                    foreach(var p in o.ContainProduct) {
                        // Example: Count 3 with Subtract 5 gives -2, which is raised to 1, so no
                        // product ends below one piece.
                        var newValue=Calc(p.Count,number,tag);
                        if(newValue<1) {
                            p.Count=1;
                        }else {
                            p.Count=newValue;
                        }
                    }
                }
            }
        }

        private void Sendaddress_Click(object sender,RoutedEventArgs e) {
            // The address dialog is owned by this window's Owner rather than by this window.
            AddressInfo.ShowDialog(this.Owner, "填写寄件人地址");
        }

        /// <summary>
        /// Integer arithmetic on one field. Divide truncates, so 7 Divide 2 gives 3. Dividing by
        /// zero throws DivideByZeroException, which is caught so that source comes back unchanged.
        /// Unknown type names also return source.
        /// </summary>
        private int Calc(int source,int value,string type) {
            switch(type) {
                case "Add":
                    return source+value;
                case "Subtract":
                    return source-value;
                case "Multiply":
                    return source*value;
                case "Divide":
                    try {
                        return source/value;
                    } catch {
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Double version; results are rounded to disits places, so 10 Divide 3 gives 3.33, while
        /// Replace returns value unrounded. Math.Round by default rounds midpoints to the even
        /// neighbour.
        /// </summary>
        private double Calc(double source,double value,string type,int disits=2) {
            switch(type) {
                case "Add":
                    return Math.Round(source+value,disits);
                case "Subtract":
                    return Math.Round(source-value,disits);
                case "Multiply":
                    return Math.Round(source*value,disits);
                case "Divide":
                    // Double division by zero would not throw but give Infinity or NaN, so zero is
                    // checked before dividing.
                    if(value==0) {
                        return source;
                    }
                    try {
                        return Math.Round(source/value,disits);
                    } catch {
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps an operation name to its display title for the input prompt; an unknown name gives
        /// null, which string.Format inserts as empty text.
        /// </summary>
        private string Converter(string type) {
            switch(type) {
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

        private void DeclareWeightSetAs_Click(object sender,RoutedEventArgs e) {
            var tag=((MenuItem)e.OriginalSource).Tag as string;
            double number=0;
            if(InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat,(Converter(tag))),ref number)) {
                foreach(var o in _viewModels.Orders) {
                    foreach(var p in o.ContainProduct) {
                        // Calc rounds Weigth to two places for every operation except Replace.
                        p.Weigth=Calc(p.Weigth,number,tag);
                    }
                }
            }
        }

        private void EditHyperlink_Click(object sender,RoutedEventArgs e) {
            // The hyperlink's CommandParameter carries the account row it belongs to.
            var account=(LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            LoginWindow.ShowWindow(_viewModels,account);
        }

        private void DeleteHyperlink_Click(object sender,RoutedEventArgs e) {
            var account=(LogisticsAccount)((Hyperlink)e.Source).CommandParameter;

            // At least one account must remain; with a single account the delete is refused before
            // any background work starts.
            if(_viewModels.Accounts.Count>1) {
                ThreadProxy.Execute(_viewModels.Delete,account,DeleteCallback,null);
            }else {
                MessageBoxHelper.ShowMessage("至少保留一个账号...");
                return;
            }
        }

        private void DeleteCallback(ThreadProxyCallbackResult result) {
            if(result.HasError) {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }else {
                // The callback removes whatever object Delete returned, so Delete must hand back
                // the deleted account for the list to update.
                _viewModels.Accounts.Remove((LogisticsAccount)result.Result);
                MessageBoxHelper.ShowMessage("删除成功");
            }
        }
        #endregion

        /// <summary>
        /// Marks as default only the accounts whose SeqId matches the selected account, and falls
        /// back to the first account when none is selected; with no accounts, none is marked. The
        /// whole list is then saved in the background with no callback.
        /// </summary>
        private void CusAndkey_SelectionChanged(object sender,SelectionChangedEventArgs e) {
            if(_viewModels.Account==null) {
                _viewModels.Account=_viewModels.Accounts.FirstOrDefault();
            }

            foreach(var o in _viewModels.Accounts) {
                o.IsDefault=false;
                if(o.SeqId==_viewModels.Account?.SeqId) {
                    o.IsDefault=true;
                }
            }

            ThreadProxy.Execute(LogisticsClientHelper.SaveLogistiAccount,_viewModels.Accounts.ToArray(),null,null);
        }
    }
}
