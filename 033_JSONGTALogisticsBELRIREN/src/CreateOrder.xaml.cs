/*
 * Runs a WPF dialog that submits a batch of logistics orders to the carrier in Helper.Company,
 * along with static helpers for that carrier's stored accounts and addresses. The static
 * ShowDialog builds the window on the UI thread, and the window binds to a ViewModels instance
 * holding the orders, accounts, channels and sender address. The submit handlers check for an
 * account and a valid sender address, then hand the work to ThreadProxy. Its callback offers to
 * drop the submitted orders and closes the dialog once none remain. Menu handlers apply one batch
 * edit to every product of every order, and Helper stores accounts in a per-company file as name,
 * password and default-flag triples.
 */
using JSON.GTA.API.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.BELRIREN
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and also used as DataContext, so the handlers below and the
        /// XAML bindings share the same orders and accounts.
        /// </summary>
        ViewModels _viewModels;

        public CreateOrder(System.Collections.ObjectModel.ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.Title = string.Format("提交给{0}", JSON.GTA.DisplayHelper.GetDisplayName(Helper.Company));

            InitializeComponent();

            // Assigned after InitializeComponent, so the bindings declared in XAML resolve against
            // this view model.
            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true, which happens when
        /// every order has been removed. It returns false when the user closes or exits early.
        /// </summary>
        internal static bool ShowDialog(System.Collections.ObjectModel.ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }

            // Called off the UI thread, this re-invokes the same method through the dispatcher.
            // The nested call then passes the IsUIThread check and builds the window on the UI
            // thread, and the boxed bool is unboxed here.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<System.Collections.ObjectModel.ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // The order of checks matters: with no account, the login window opens first. The
            // address check may open the sender dialog. The confirm prompt appears only after both
            // succeed.
            if (Helper.ValidationLogin(_viewModels) && GetAddress())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    // The row's button carries its Order in Tag, so the handler knows which item
                    // was clicked without a selection.
                    Order order = (Order)((Button)sender).Tag;

                    // Submission runs off the UI thread. DefaultCallback then reacts to the bool
                    // result.
                    ThreadProxy.Execute<Order, bool>(_viewModels.Submit, order, this.DefaultCallback);
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            // Reset applies only to the clicked row; the other orders are untouched.
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                Order order = (Order)((Button)sender).Tag;
                order.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                Order order = (Order)((Button)sender).Tag;
                // Removing the last order sets DialogResult, which closes the modal window and
                // makes ShowDialog return true.
                _viewModels.Orders.Remove(order);

                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow(_viewModels, null);

        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping needs the channel list loaded into the view model. When the list is null or
            // empty, the handler shows a message asking the user to reopen the dialog.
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
                foreach (Order item in _viewModels.Orders)
                {
                    item.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin(_viewModels) && GetAddress())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // ToArray snapshots the orders so the background submit does not enumerate the
                    // bound collection while it may be changing.
                    ThreadProxy.Execute<Order[], bool>(_viewModels.Submit, _viewModels.Orders.ToArray(), this.DefaultCallback);
                }
            }
        }

        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // The pattern matches only a boxed true. A false, null or non-bool result skips the
            // removal prompt.
            if (result.Result is true)
            {
                RemoveSubmit();
            }
        }

        private void RemoveSubmit()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // The submitted orders are collected into an array before removal. Removing items
                // from the collection while enumerating it would throw InvalidOperationException.
                var remove = _viewModels.Orders.Where(o => o.IsSubmitted).ToArray();
                foreach (var item in remove)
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
            this.Close();
        }

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Each arithmetic menu item stores its operation name ("Add", "Subtract", "Multiply",
            // "Divide", "Replace") in Tag. That name picks both the dialog title and the Calc
            // branch.
            string type = ((MenuItem)e.OriginalSource).Tag as string;

            double text = 0;
            // The input starts at 0. The title inserts the label from Converter, and an unknown
            // tag makes Converter return null, which string.Format shows as empty text.
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(type)), ref text))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        // The text value is a double, so this uses the double overload of Calc.
                        // Every result except Replace is rounded to two decimals.
                        product.ProductWeight = Calc(product.ProductWeight, text, type);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the operation to whole numbers; an unrecognised type returns source unchanged.
        /// Division truncates, so 7 Divide 2 gives 3. Dividing by 0 throws DivideByZeroException,
        /// which is caught, so source is returned.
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
                    {
                        try
                        {
                            return source / value;
                        }
                        catch
                        {
                            return source;
                        }
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// For example, weight 1.234 Divide 2 gives 0.617, which rounds to 0.62. A zero divisor
        /// returns source before dividing. Replace returns value without rounding.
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
                    {
                        try
                        {
                            return value == 0 ? source : Math.Round(source / value, disits);
                        }
                        catch
                        {
                            return source;
                        }
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps an operation tag to its localised label for dialog titles. It returns null for any
        /// other tag.
        /// </summary>
        private string Converter(string type)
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
            MenuItem menuItem = (MenuItem)e.OriginalSource;
            // Tag.ToString() is used here instead of "as string", so a menu item without a Tag
            // throws NullReferenceException.
            string type = menuItem.Tag.ToString();

            // "Replace" writes one typed value into MerchantCode on every product. Any other tag
            // opens FindAndReplace and rewrites each code through rep.Executed.
            if (type == "Replace")
            {
                string text = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置Sku为:", ref text))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.MerchantCode = text;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace rep = new FindAndReplace();
                // Owner ties the find-and-replace dialog to this window, so it stays on top and is
                // centred against it.
                rep.Owner = this;

                if (rep.ShowDialog() == true)
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.MerchantCode = rep.Executed(product.MerchantCode);
                        }
                    }
                }
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = ((MenuItem)e.OriginalSource).Tag as string;

            int value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        // The clamp keeps quantities at least 1. For example, quantity 2 Subtract
                        // 5 gives -3, which is stored as 1, and Divide by 0 leaves the quantity as
                        // it was.
                        int ret = Calc(product.ProductQuantity, value, type);
                        if (ret < 1)
                        {
                            product.ProductQuantity = 1;
                        }
                        else
                        {
                            product.ProductQuantity = ret;
                        }
                    }
                }
            }
        }

        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // The directory is created under the executable path when it is missing, so reading or
            // writing the mapping file below does not fail on a missing folder.
            var info = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(info))
            {
                Directory.CreateDirectory(info);
            }
            // Each carrier has its own mapping file, named after the company enum value plus
            // "SkuCorresponding.txt".
            string fillPath = Path.Combine(info, Helper.Company.ToString() + "SkuCorresponding.txt");

            string contentText = string.Empty;
            if (File.Exists(fillPath))
            {
                contentText = File.ReadAllText(fillPath);
            }

            BatchModifying modify = new BatchModifying(contentText);
            if (modify.ShowDialog() == true)
            {
                // The editor returns its content as lines. The file is rewritten only when there
                // is at least one line, so an empty result leaves the existing file unchanged.
                string[] content = modify.contentText;
                if (content != null && content != null && content.Length > 0)
                {
                    File.WriteAllLines(fillPath, content);
                }
            }
        }

        private void DeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)e.OriginalSource;
            string type = menuItem.Tag.ToString();

            // Only the "Replace" tag has an action; any other tag falls through and nothing
            // happens.
            if (type == "Replace")
            {
                string text = string.Empty;
                if (InputDialog.ShowInputDialog("统一将中文品名设置为：", ref text))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameCn = text;
                        }
                    }
                }
            }
        }

        private void DeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)e.OriginalSource;
            string type = menuItem.Tag.ToString();

            // As with the Chinese name, only "Replace" does anything, and it overwrites
            // ProductNameEn on every product.
            if (type == "Replace")
            {
                string text = string.Empty;

                if (InputDialog.ShowInputDialog("统一将英文品名设置为：", ref text))
                {
                    foreach (var item in _viewModels.Orders)
                    {
                        foreach (var product in item.ContainProduct)
                        {
                            product.ProductNameEn = text;
                        }
                    }
                }
            }
        }

        private void WeightPiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double text = 0;

            // Unlike DeclareWeightSetAs, this stores the typed weight as entered, with no
            // arithmetic or rounding.
            if (InputDialog.ShowInputDialog("统一将重量设置为：", ref text))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        product.ProductWeight = text;
                    }
                }
            }
        }

        private void HsCodePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string text = string.Empty;

            if (InputDialog.ShowInputDialog("统一将海关编码设置为：", ref text))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        // The same code is written to every product of every order, and an empty
                        // input clears it.
                        product.ProductHsCode = text;
                    }
                }
            }
        }

        private void PricePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            double text = 0;

            if (InputDialog.ShowInputDialog("统一将申报价值设置为：", ref text))
            {
                foreach (var item in _viewModels.Orders)
                {
                    foreach (var product in item.ContainProduct)
                    {
                        // The declared price is overwritten as entered, with no rounding.
                        product.ProductPrice = text;
                    }
                }
            }
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }

        /// <summary>
        /// Opens the sender editor and then validates again through GetAddress. The two methods
        /// call each other until the address is valid or the user declines.
        /// </summary>
        bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }

        bool GetAddress()
        {
            // The address is refreshed from storage before its Error is read, so edits made in
            // SenderSetter are seen.
            _viewModels.RefreAddress();
            string error = _viewModels.address.Error;
            if (string.IsNullOrWhiteSpace(error))
            {
                return true;
            }
            else
            {
                // Answering No returns false and stops the submit. Answering Yes opens the editor
                // and repeats the check, so an address that stays invalid prompts again.
                return MessageBoxHelper.ConfirmYesNo(string.Format(Properties.Resources.WarehouseOrderSenderInvalidIsConfig, error), this) && ConfigAddress();
            }
        }

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter carries the account bound to its row, and it opens
            // the login window in edit mode for that account.
            LogisticsAccount logisticsAccount = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;

            LoginWindow.ShowWindow(_viewModels, logisticsAccount);
        }


        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected, the first account becomes current. This is null when the list
            // is empty, and then no account is marked default.
            if (_viewModels.Account == null)
            {
                _viewModels.Account = _viewModels.Accounts.FirstOrDefault();
            }
            // Exactly one account, the one whose SeqId matches the selection, ends up with
            // IsDefault true; every other account is cleared.
            foreach (var item in _viewModels.Accounts)
            {
                item.IsDefault = false;
                if (item.SeqId == _viewModels.Account?.SeqId)
                {
                    item.IsDefault = true;
                }
            }
            // The whole list is saved in the background with no callback, so a failed save is not
            // reported here.
            ThreadProxy.Execute<LogisticsAccount[], bool>(LogisticsClientHelper.SaveLogistiAccount, _viewModels.Accounts.ToArray(), null);
        }

        private void DeleteHyperlink_Click(object sender, RoutedEventArgs e)
        {
            LogisticsAccount logisticsAccount = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;

            // Deletion is refused when only one account is left, so the dialog always keeps an
            // account to submit with.
            if (_viewModels.Accounts.Count > 1)
            {
                ThreadProxy.Execute<LogisticsAccount, LogisticsAccount>(_viewModels.Delete, logisticsAccount, this.DeleteCallback);
            }
            else
            {
                MessageBoxHelper.ShowMessage("至少保留一个账号...");
            }
        }

        private void DeleteCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                // The background delete returns the account it removed, and that same instance is
                // taken out of the bound collection.
                _viewModels.Accounts.Remove((LogisticsAccount)result.Result);
                MessageBoxHelper.ShowMessage("删除成功");
            }
        }
    }


    /// <summary>
    /// Holds the shared state and file helpers for this carrier. Company is static and must be set
    /// before any method that reads it is called.
    /// </summary>
    public static class Helper
    {
        public static LogisticsCompany Company { get; set; }

        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        /// <summary>
        /// Returns true at once when the view model already has accounts. Otherwise it opens the
        /// login window and returns that window's result, so a null view model also leads to the
        /// login window.
        /// </summary>
        public static bool ValidationLogin(ViewModels _viewModel)
        {
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
            {
                return true;
            }
            else
            {
                return LoginWindow.ShowWindow(_viewModel, null);
            }
        }

        public static string Base64(string json)
        {
            // The string is encoded as UTF-8 bytes before Base64, so non-ASCII text such as
            // Chinese names survives the round trip.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public static string GetSubUri()
        {
            // appSettings "BELRIREN:Host" (no trailing "/") points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["BELRIREN:Host"];
            // A non-empty configured host takes precedence. Otherwise the sandbox flag chooses
            // between the two fixed hosts.
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            if (LogisticsHelper.IsSandBox())
            {
                return "http://sandbox.carrier-oms.example";
            }
            else
            {
                return "http://carrier-oms.example";
            }
        }

        public static ObservableCollection<BELRIRENType> GetAccounts()
        {
            string[] data = LogisticsClientHelper.Read(Company);
            List<BELRIRENType> result = new List<BELRIRENType>();

            // Fewer than two entries yields an empty list. When both the first two entries are
            // blank, a message is shown and the list also stays empty.
            if (data != null && data.Length >= 2)
            {
                if (string.IsNullOrWhiteSpace(data[0].ToString()) && string.IsNullOrWhiteSpace(data[1].ToString()))
                {
                    MessageBoxHelper.ShowMessage("客户编号与密码不能为空！");
                }
                else
                {
                    // Two or three entries give one account marked default, and a third entry is
                    // not read. Longer data is read as triples. For example, 6 entries give 2
                    // accounts, and with 7 entries only the first 6 are read because 7 / 3 is 2.
                    if (data.Length == 2)
                    {
                        result.Add(new BELRIRENType(data[0], data[1], true));
                    }
                    else if (data.Length == 3)
                    {
                        result.Add(new BELRIRENType(data[0], data[1], true));
                    }
                    else
                    {
                        for (int i = 0; i < data.Length / 3; i++)
                        {
                            // bool.Parse throws FormatException when a flag entry is anything
                            // other than "true" or "false", ignoring case.
                            result.Add(new BELRIRENType(data[i * 3], data[i * 3 + 1], bool.Parse(data[i * 3 + 2])));
                        }
                    }
                }
            }

            List<BELRIRENType> list = new List<BELRIRENType>();
            // Duplicates are dropped by matching both name and password, and the first occurrence
            // is kept along with its default flag.
            foreach (BELRIRENType item in result)
            {
                if (list == null || list.Count == 0)
                {
                    list.Add(item);
                }
                else if (list.FirstOrDefault(t => (t.AccountName == item.AccountName && t.AccountPwd == item.AccountPwd)) == null)
                {
                    list.Add(item);
                }
            }
            return new ObservableCollection<BELRIRENType>(list);
        }

        public static void WriteAccounts(LogisticsCompany company, bool isAdd, params string[] datas)
        {
            string filePath = GetConfigPath(company);
            if (File.Exists(filePath))
            {
                List<string> list = new List<string>();

                // The existing accounts are read back so the whole file can be rewritten. Any
                // entry whose name equals datas[0] takes the new password and becomes default, and
                // every other entry is marked false.
                var accountss = GetAccounts();//拿到所有已存账户
                foreach (var item in accountss)
                {
                    if (datas != null && item.AccountName == datas[0])
                    {
                        list.Add(datas[0]);
                        list.Add(datas[1]);
                        list.Add("true");
                    }
                    else
                    {
                        list.Add(item.AccountName);
                        list.Add(item.AccountPwd);
                        list.Add("false");
                    }
                }
                // When adding, the new triple is appended after the rewritten entries, using its
                // own flag from datas[2].
                if (isAdd)//如果是添加
                {
                    list.Add(datas[0]);
                    list.Add(datas[1]);
                    list.Add(datas[2]);
                }

                File.WriteAllLines(filePath, list);
            }
            else
            {
                // With no file yet, datas is written as given, one entry per line. A single
                // account is therefore name, password, and whatever flag follows.
                File.WriteAllLines(filePath, datas);
            }
        }

        /// <summary>删除文件</summary>
        public static bool DeleteFile()
        {
            try
            {
                // File.Delete does not throw when the file is missing, so a missing file still
                // returns true. Only errors such as access problems return false.
                System.IO.File.Delete(GetConfigPath(Company));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetConfigPath(LogisticsCompany company)
        {
            // The config lives at Logistics/Config under the executable path, and the folder is
            // created on demand. The file name is the company enum value plus ".config".
            string dir = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return Path.Combine(dir, company.ToString() + ".config");
        }
    }

}
