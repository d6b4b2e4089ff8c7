/*
 * Shows a modal dialog for editing a batch of logistics orders before they are submitted to the
 * Calrevia service. It also holds a static Helper that builds the service client and label URLs
 * and reads and writes stored accounts. Per-order handlers take their order from the clicked
 * button's Tag, while bulk edits walk every order in the view model and pick their operation from
 * the menu item's Tag string. Submissions run through ThreadProxy and return to DefaultCallback,
 * which offers to drop submitted orders. Once Orders is empty the dialog closes with DialogResult
 * true.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.Calrevia.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder
    {
        /// <summary>
        /// Returns true only when the dialog ends with DialogResult true, which happens when its
        /// order list has been emptied by removals. Off the UI thread it calls itself again through
        /// the dispatcher, so the window is always built on the UI thread.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }
            else
            {
                // Dispatcher.Invoke blocks until the nested call finishes on the UI thread and
                // returns its result as object, hence the cast to bool.
                return (bool)Application.Current.Dispatcher.Invoke((Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>)ShowDialog, datas, type);
            }
        }

        /// <summary>
        /// The view model is both the window's DataContext and the source of Orders and Account for
        /// every handler below.
        /// </summary>
        private ViewModels _viewModels;


        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            // Passes the window itself so the view model can refer back to it.
            this.DataContext = _viewModels = new ViewModels(this, datas,type);
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // If no account is chosen yet, ValidationLogin opens the login window and only
            // continues when that returns true.
            if (Helper.ValidationLogin(_viewModels))
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    // The Tag of each row's button carries the CalreviaOrder bound to that row.
                    CalreviaOrder order = (CalreviaOrder)((Button)sender).Tag;
                    // Submit runs through ThreadProxy with this single order, and DefaultCallback
                    // receives its boolean outcome.
                    JSON.GTA.Utilities.ThreadProxy.Execute(_viewModels.Submit, order, DefaultCallback, null);
                }
            }
        }

        /// <summary>
        /// Shared by single and bulk submit; result.Result must hold a bool, and false leaves the
        /// list untouched.
        /// </summary>
        private void DefaultCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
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
                // ToArray takes a snapshot first, because removing items from Orders while
                // enumerating it directly would throw.
                foreach (var o in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(o);
                }
                // An empty list ends the dialog with success, which makes the static ShowDialog
                // return true.
                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                CalreviaOrder order = (CalreviaOrder)((Button)sender).Tag;
                order.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (CalreviaOrder)((Button)sender).Tag;
                // Removing the last order likewise closes the dialog with DialogResult true.
                _viewModels.Orders.Remove(order);
                if (_viewModels.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Passes null instead of an existing account, unlike EditHyperlink_Click, which passes
            // the account to edit.
            LoginWindow.ShowWindow(null, _viewModels);
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.MappingWays();
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var o in _viewModels.Orders)
                {
                    o.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin(_viewModels))
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // Submits a snapshot array of all current orders, including any already
                    // submitted, through the array overload of Submit.
                    JSON.GTA.Utilities.ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback, null);
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes the static ShowDialog return false.
            this.Close();
        }

        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Only the Tag "Replace" overwrites every Chinese trade name with the typed text; any
            // other Tag opens the find-and-replace dialog instead.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var content = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref content))
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        o.TradeNameCn = content;
                    }
                }
            }
            else
            {
                var window = new FindAndReplace();
                // Setting Owner ties the modal find-and-replace dialog to this window.
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        // Executed applies the dialog's chosen find and replace to each existing
                        // name in turn.
                        o.TradeNameCn = window.Executed(o.TradeNameCn);
                    }
                }
                window = null;
            }
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            var menu = (MenuItem)e.OriginalSource;
            if (menu.Tag.ToString() == "Replace")
            {

                var content = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref content))
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        o.TradeNameEn = content;
                    }
                }
            }
            else if (menu.Tag.ToString() == "CnNameAndSkuReplace")
            {
                // Appends each order's non-blank product SKUs, joined by "/", directly after its
                // English name. For example, "Shirt" with SKUs "A1", "" and "B2" becomes
                // "ShirtA1/B2", since the existing name gets no separator.
                foreach (var o in _viewModels.Orders)
                {
                    List<string> temp = new List<string>();
                    foreach (var p in o.ContainProduct)
                    {
                        if (!string.IsNullOrWhiteSpace(p.Sku))
                        {
                            temp.Add(p.Sku);
                        }
                    }
                    o.TradeNameEn=o.TradeNameEn+string.Join("/",temp);
                }
            }
            else
            {
                var window = new FindAndReplace();
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        o.TradeNameEn = window.Executed(o.TradeNameEn);
                    }
                }
                window = null;
            }
        }

        private void ProductNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {

                var content = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.ProductNameSetAsTitle, ref content))
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            // Sets the English customs title on every product of every order, not
                            // per order.
                            p.CustomsTitleEn = content;
                        }
                    }
                }
            }
            else
            {
                var window = new FindAndReplace();
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.CustomsTitleEn = window.Executed(p.CustomsTitleEn);
                        }
                    }
                }
                window = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The Tag names the operation; Converter turns it into the prompt title and Calc
            // applies it.
            var tag = ((MenuItem)e.OriginalSource).Tag as string;
            int content = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(tag)), ref content))
            {
                foreach (var o in _viewModels.Orders)
                {
                    foreach (var p in o.ContainProduct)
                    {
                        // Quantities are clamped to at least 1. For example, Subtract 5 from a
                        // quantity of 3 gives -2 and is stored as 1, while Divide 7 by 2 gives 3
                        // through integer division.
                        int value = Calc(p.Quantity, content, tag);
                        if (value < 1)
                        {
                            p.Quantity = 1;
                        }
                        else
                        {
                            p.Quantity = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer form of the bulk arithmetic, with source as the current value and value as the
        /// typed number. An unknown operation returns source unchanged.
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
                        // Catches division by zero, so dividing by 0 leaves the value as it was.
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Floating form, used for price and weight; every arithmetic result is rounded to disits
        /// places, so 10 divided by 3 gives 3.33.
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
                    try
                    {
                        // A zero divisor returns source unchanged instead of producing infinity.
                        return value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    // Replace returns the typed value as entered, without rounding.
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps an operation Tag to its localized title for the prompt. An unknown Tag yields null,
        /// which string.Format renders as empty text.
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

        private void ProductRemarkSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Same Replace versus find-and-replace split as the name handlers, applied to each
            // product's remark.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {

                var content = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.ProductRemarkSetAsTitle, ref content))
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.Remark = content;
                        }
                    }
                }
            }
            else
            {
                var window = new FindAndReplace();
                window.Owner = this;
                if (window.ShowDialog() == true)
                {
                    foreach (var o in _viewModels.Orders)
                    {
                        foreach (var p in o.ContainProduct)
                        {
                            p.Remark = window.Executed(p.Remark);
                        }
                    }
                }
                window = null;
            }
        }

        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            var tag = ((MenuItem)e.OriginalSource).Tag as string;
            double content = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(tag)), ref content))
            {
                foreach (var o in _viewModels.Orders)
                {
                    // Applies the chosen operation to every order's declared amount. For example,
                    // 12.5 multiplied by 1.1 gives 13.75.
                    o.DeclareAmount = Calc(o.DeclareAmount, content, tag);
                }
            }
        }

        private void DeclareWeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            var tag = ((MenuItem)e.OriginalSource).Tag as string;
            double content = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclareWeightTitleFormat, Converter(tag)), ref content))
            {
                foreach (var o in _viewModels.Orders)
                {
                   
                        // Declared weight follows the same rules as the price: rounding to two
                        // places, and a zero divisor leaving it unchanged.
                        o.DeclareWeight = Calc(o.DeclareWeight, content, tag);

                }
            }
        }

        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's CommandParameter carries the MyTypes account shown on that row.
            MyTypes account = (MyTypes)((Hyperlink)e.Source).CommandParameter;
            LoginWindow.ShowWindow(account, _viewModels);
        }

        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes that only remove items.
            if (e.AddedItems.Count > 0)
            {
                // Relies on the binding having already set Account to the newly selected entry
                // before this handler runs.
                _viewModels.Account.IsDefault = true;
                var acList = Helper.GetAccounts();
                List<string> list = new List<string>();
                foreach (var ac in acList)
                {
                    // An account counts as the match only when both Name and Value are equal, and
                    // only the match is written with the "true" flag.
                    if (ac.Name == _viewModels.Account.Name && ac.Value == _viewModels.Account.Value)
                    {
                        list.Add(ac.Name);
                        list.Add(ac.Value);
                        list.Add("true");
                    }
                    else
                    {
                        list.Add(ac.Name);
                        list.Add(ac.Value);
                        list.Add("false");
                    }
                }

                // isAdd is false, so the whole config file is rewritten as name, value, flag
                // triples in the order GetAccounts returned them.
                Helper.Save(false, LogisticsCompany.Calrevia, list.ToArray());
            }
        }
    }

    /// <summary>
    /// Static helpers shared by the plug-in: service client and URL building, login checks, and the
    /// per-company account config file.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Builds a plain HTTP SOAP client with no transport or message security, pointed at
        /// LogisticsService.svc under the current service root.
        /// </summary>
        public static LogisticsServiceClient Create()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            // Buffer and message limits are raised to their maximum so large order batches and
            // responses fit in a buffered transfer.
            binding.MaxBufferSize = int.MaxValue;
            binding.MaxBufferPoolSize = 2147483647L;
            binding.MaxReceivedMessageSize = 2147483647L;
            binding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;
            binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
            {
                MaxDepth = 32,
                MaxStringContentLength = int.MaxValue,
                MaxArrayLength = 16384,
                MaxBytesPerRead = 4096,
                MaxNameTableCharCount = 16384
            };
            binding.Security = new System.ServiceModel.BasicHttpSecurity()
            {
                Mode = System.ServiceModel.BasicHttpSecurityMode.None
            };
            binding.Security.Transport = new System.ServiceModel.HttpTransportSecurity()
            {
                ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None,
                ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None,
                Realm = ""
            };
            // The endpoint is built by plain concatenation, so GetServiceUri must end with "/".
            return new LogisticsServiceClient(
                binding,
                new System.ServiceModel.EndpointAddress(GetServiceUri() + "LogisticsService.svc"));
        }

        /// <summary>
        /// Builds the label-generation URL from the default account's Name as clientId plus the
        /// joined numbers. With isOrderts set, the numbers are sent as IDs instead of Number.
        /// </summary>
        internal static string GetLableUri(string labelSize, bool isInvoice, string[] logisticsNos, bool isOrderts = false)
        {
            // Takes the first stored account flagged as default.
            var account = GetAccounts().FirstOrDefault(o => o.IsDefault == true);
            var sb = new StringBuilder();
            sb.Append(GetServiceUri() + "GenerateLabels.ashx?clientId=" + account.Name);
            if (!string.IsNullOrWhiteSpace(labelSize))
            {
                // The type parameter is added only when a label size is given.
                sb.AppendFormat("&type={0}", labelSize);
            }
            if (!isOrderts)
            {
                // Numbers are joined with commas, giving "A1,B2" for two entries, and passed
                // through UrlDecode before being appended.
                sb.Append("&Number=").Append(System.Web.HttpUtility.UrlDecode(string.Join(",", logisticsNos)));
            }
            else
            {
                sb.Append("&IDs=").Append(System.Web.HttpUtility.UrlDecode(string.Join(",", logisticsNos)));
            }
            if (isInvoice)
            {
                sb.Append("&HasInvoice=1");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Shortcut with no label size, no invoice and the Number parameter.
        /// </summary>
        internal static string GetLableUri(params string[] logisticsNos)
        {
            return GetLableUri(null, false, logisticsNos);
        }

        public static string GetServiceUri()
        {
            // appSettings "Calrevia:Host" (ending in "/") points the plug-in at another service, in place of its fixed IP address.
            var host = System.Configuration.ConfigurationManager.AppSettings["Calrevia:Host"];
            // A configured host takes precedence over both built-in roots.
            if (!string.IsNullOrWhiteSpace(host))
            {
                return host;
            }
            // The sandbox setting switches to a local service port.
            if (LogisticsHelper.IsSandBox())
            {
                return "http://localhost:8352/";
            }
            else
            {
                return "http://203.0.113.10:8099/";
            }
        }

        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(LogisticsCompany.Calrevia);
        }

        /// <summary>
        /// Returns true straight away when an account is already chosen; otherwise it returns
        /// whatever the login window reports.
        /// </summary>
        public static bool ValidationLogin(ViewModels viewModels)
        {
            if (viewModels.Account != null)
            {
                return true;
            }
            return LoginWindow.ShowWindow(null, viewModels);
        }

        /// <summary>
        /// Parameterless overload that accepts without any check.
        /// </summary>
        public static bool ValidationLogin()
        {
            return true;
        }

        /// <summary>
        /// The file is named after the enum value, for example Calrevia.config, inside the config
        /// folder.
        /// </summary>
        private static string GetConfigFile(LogisticsCompany company)
        {
            return System.IO.Path.Combine(GetConfigPath(), company + ".config");
        }

        /// <summary>
        /// Creates the Logistics\Config folder under the executable's path on first use, so every
        /// caller can write into it.
        /// </summary>
        public static string GetConfigPath()
        {
            string configPath = System.IO.Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }
            return configPath;
        }

        /// <summary>
        /// Appends only when isAdd is true and the file already exists. In every other case,
        /// including isAdd with no file yet, it writes the file fresh.
        /// </summary>
        public static void Save(bool isAdd, LogisticsCompany company, params string[] datas)
        {
            if (System.IO.File.Exists(GetConfigFile(company)))
            {
                if (isAdd)
                {
                    System.IO.File.AppendAllLines(GetConfigFile(company), datas);
                    return;
                }
            }
            System.IO.File.WriteAllLines(GetConfigFile(company), datas);
        }

        /// <summary>
        /// Any read failure, such as a missing file, yields null rather than an exception.
        /// </summary>
        public static string[] Read(LogisticsCompany company)
        {
            try
            {
                return System.IO.File.ReadAllLines(GetConfigFile(company));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the config file does not exist and an empty list when the file is
        /// empty. Otherwise it parses the lines into accounts.
        /// </summary>
        public static List<MyTypes> GetAccounts()
        {
            if (System.IO.File.Exists(GetConfigFile(LogisticsCompany.Calrevia)))
            {
                var accounts = Read(LogisticsCompany.Calrevia);
                List<MyTypes> list = new List<MyTypes>();
                if (accounts != null && accounts.Length > 0)
                {
                    // The older format has fewer than three lines, or a third line that is not
                    // "true" or "false". Its first two lines become one default account, so
                    // ["n","v"] gives a single default entry.
                    if (accounts.Length < 3 || (accounts[2] != "true" && accounts[2] != "false"))
                    {

                        list.Add(new MyTypes()
                        {
                            Name = accounts[0],
                            IsDefault = true,
                            Value = accounts[1]
                        });
                        return list;
                    }
                }
                // Reads lines in triples of name, value and flag; integer division drops any
                // trailing incomplete group, so seven lines give two accounts.
                for (int i = 0; i < accounts.Length / 3; i++)
                {
                    MyTypes myTypess = new MyTypes();
                    myTypess.Name = accounts[i * 3];
                    myTypess.Value = accounts[i * 3 + 1];
                    // Each third line must parse as a boolean here.
                    myTypess.IsDefault = bool.Parse(accounts[i * 3 + 2]);
                    list.Add(myTypess);
                }

                return list;
            }
            return null;
        }
    }

    /// <summary>
    /// Name and value pair, fixed at construction.
    /// </summary>
    public class MyType
    {
        public MyType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One stored account, as read from three config lines; IsDefault marks the entry used for
    /// label URLs.
    /// </summary>
    public class MyTypes{
        public string Name{get;set;}
        public string Value{get;set;}
        public bool IsDefault{get;set;}
    }
}
