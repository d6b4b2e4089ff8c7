/*
 * Lets a user review a batch of logistics orders in a dialog, edit them in bulk and submit them to
 * the logistics service's open API, with Helper supplying the HTTP calls, request signing and
 * OAuth token handling. CreateOrder builds a ViewModels instance over the incoming orders and uses
 * it as DataContext, and the menu handlers walk _viewModels.Orders to rewrite fields on each order
 * or its products. Submissions run off the UI thread through ThreadProxy. A true result leads to
 * removing the submitted orders, and once none remain the dialog closes with a true result.
 * Helper's static state (host, app credentials, Company) is shared by all of these calls, and
 * stored tokens are read per Company through LogisticsClientHelper.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.FourPXOverseasNEW.Properties;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Holds the orders, the channel list and the Submit logic; it is set once in the
        /// constructor and used by the handlers below.
        /// </summary>
        private ViewModels _viewModels;

        /// <summary>
        /// Outbound type choices, each built from a one-letter code and two texts; filled by
        /// LoadedList.
        /// </summary>
        public List<FourPXOverseasNEWChannel> ConsignmentTypes { get; set; }

        public List<FourPXOverseasNEWChannel> StockQualitys { get; set; }

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The title reads Helper.Company, so Company must be set before the window is created.
            this.Title = string.Format("提交给{0}", DisplayHelper.GetDisplayName(Helper.Company));
            // LoadedList runs before InitializeComponent, so both lists are already filled when
            // the window's markup is loaded.
            LoadedList();
            InitializeComponent();
            this.DataContext = _viewModels = new ViewModels(this, datas, type);
        }

        private void LoadedList()
        {
            ConsignmentTypes = new List<FourPXOverseasNEWChannel>
            {
                new FourPXOverseasNEWChannel("S", "标准出库", "标准出库"),
                new FourPXOverseasNEWChannel("D", "下架销毁", "下架销毁"),
                new FourPXOverseasNEWChannel("R", "退仓出库", "退仓出库"),
                new FourPXOverseasNEWChannel("O", "其他出库", "其他出库")
            };

            StockQualitys = new List<FourPXOverseasNEWChannel>
            {
                new FourPXOverseasNEWChannel("G", "良好", "良好"),
                new FourPXOverseasNEWChannel("B", "破损", "破损"),
                new FourPXOverseasNEWChannel("C", "违禁品", "违禁品"),
                new FourPXOverseasNEWChannel("W", "淋湿", "淋湿"),
                new FourPXOverseasNEWChannel("M", "霉变", "霉变"),
                new FourPXOverseasNEWChannel("E", "异常", "异常")
            };
        }

        /// <summary>
        /// Returns true only when the window closes with DialogResult true, which the handlers set
        /// after the last order is removed; closing through Eixt_Click or the window frame gives
        /// false.
        /// </summary>
        internal static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }
            else
            {
                // From a worker thread the call is marshalled to the UI thread by invoking this
                // same method through the dispatcher, where it then takes the first branch; the
                // boxed bool result is unboxed here.
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
            }
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // ValidationLogin either refreshes a stored token or opens the authorization window,
            // and submission goes ahead only if it returns true.
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                {
                    // Each row's button carries its order in Tag, so exactly that order is
                    // submitted.
                    var p = (FourPXOverseasNEWOrder)((Button)sender).Tag;
                    // Submit runs on a worker thread and DefaultCallback receives its result;
                    // SubmitAll_Click passes the same Submit an order array instead of one order.
                    ThreadProxy.Execute(_viewModels.Submit, p, DefaultCallback, null);
                }
            }
        }

        /// <summary>
        /// Expects result.Result to be a boxed bool from Submit; a true value offers to clear the
        /// submitted orders.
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
                // ToArray snapshots the submitted orders first, because removing from Orders while
                // the query over it is still being enumerated would throw.
                foreach (FourPXOverseasNEWOrder item in _viewModels.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModels.Orders.Remove(item);
                }
                // Emptying the list closes the dialog with a true result, which ShowDialog reports
                // to its caller.
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                var p = (FourPXOverseasNEWOrder)((Button)sender).Tag;
                // Only the order carried in the clicked button's Tag is reset.
                p.Reset();
            }
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var p = (FourPXOverseasNEWOrder)((Button)sender).Tag;
                _viewModels.Orders.Remove(p);
                // Same rule as RemoveSubmit: removing the last order closes the dialog with a true
                // result.
                if (_viewModels.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            // Opens the authorization window so the stored account can be changed.
            WishAuthorization.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Mapping needs the channel list to be loaded; a null or empty list only shows a
            // message asking the user to reopen the window.
            if (_viewModels.ChannelsScreen != null && _viewModels.ChannelsScreen.Count > 0)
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
                // Every order in the list is reset, submitted or not.
                foreach (var item in _viewModels.Orders)
                {
                    item.Reset();
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.ValidationLogin())
            {
                if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                {
                    // ToArray passes a snapshot, so the worker sees the orders as they were when
                    // submission started.
                    ThreadProxy.Execute(_viewModels.Submit, _viewModels.Orders.ToArray(), DefaultCallback, null);
                }
            }
        }
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Integer variant, used for quantities. For example, Calc(10, 3, "Divide") gives 3 because
        /// integer division truncates. Calc(7, 0, "Divide") throws DivideByZeroException
        /// internally, which is caught, and returns 7. An unknown type returns the source
        /// unchanged.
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
                        return source;
                    }
                case "Replace":
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Results are rounded to the given number of digits, e.g. 10 / 3 gives 3.33. Double
        /// division by zero yields infinity rather than throwing, so a divisor of zero keeps the
        /// source value.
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
                    // Replace returns the entered value without rounding it.
                    return value;
            }
            return source;
        }

        /// <summary>
        /// Maps an operation name to its localized title for the input prompt; an unrecognized name
        /// gives null, which string.Format renders as empty text.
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

        private void Mail_cargo_type_Click(object sender, RoutedEventArgs e)
        {
            var id = int.Parse(((MenuItem)sender).Tag.ToString());
        }

        private void ForceVerifys_Click(object sender, RoutedEventArgs e)
        {
            var id = int.Parse(((MenuItem)sender).Tag.ToString());
        }

        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag picks the mode: "Replace" sets one typed value on every product,
            // and any other tag runs a find-and-replace over the existing values.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(string.Format("统一设置Sku为:"), ref value))
                {
                    foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
                    {
                        foreach (OrderProduct o in item.ContainProduct)
                        {
                            // Every product of every order gets the same Sku, even when the
                            // entered value is empty.
                            o.Sku = value;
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
                    foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
                    {
                        foreach (OrderProduct o in item.ContainProduct)
                        {
                            // Executed maps each current Sku through the find-and-replace rule
                            // chosen in the dialog.
                            o.Sku = dialog.Executed(o.Sku);
                        }
                    }
                }
                dialog = null;
            }
        }

        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Tag is read with "as", so a non-string tag gives null, which Calc and Converter both
            // treat as unknown, leaving quantities unchanged.
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            int value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref value))
            {
                foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
                {
                    foreach (OrderProduct product in item.ContainProduct)
                    {
                        // Example: quantity 2 with "Subtract" and 5 gives -3, which is raised to
                        // 1; quantity 4 with "Divide" and 0 stays 4; any quantity with "Multiply"
                        // and 0 becomes 1.
                        var newQuantity = Calc(product.Quantity, value, type);
                        // Quantities never drop below 1, whatever the operation yields.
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

        private void SkuCorresponding_Click(object sender, RoutedEventArgs e)
        {
            // The mapping file lives beside the executable under Logistics\Config and is named
            // after the current Company, so each logistics company keeps its own file.
            var dir = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var mappingPath = Path.Combine(dir, Helper.Company.ToString() + "SkuCorresponding.txt");
            var contens = string.Empty;
            if (File.Exists(mappingPath))
            {
                contens = File.ReadAllText(mappingPath);
            }
            var dialog = new BatchModifying(contens);
            if (dialog.ShowDialog() == true)
            {
                var lines = dialog.contentText;
                // A null or empty result leaves any existing file untouched, so clearing the
                // dialog does not erase the mapping.
                if (lines != null && lines.Length > 0)
                {
                    File.WriteAllLines(mappingPath, lines);
                }
            }
        }

        private void ConsignmentTypes_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)e.OriginalSource;
            foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
            {
                // Every order takes the clicked item's Tag string as its ConsignmentType, with no
                // check against ConsignmentTypes.
                item.ConsignmentType = menuItem.Tag.ToString();
            }
        }

        private void StockQualitys_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)e.OriginalSource;
            foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
            {
                // Every order takes the clicked item's Tag string as its StockQuality.
                item.StockQuality = menuItem.Tag.ToString();
            }
        }

        private void ChannelsScreen_Click(object sender, RoutedEventArgs e)
        {
            var contorl = (MenuItem)e.OriginalSource;
            foreach (FourPXOverseasNEWOrder item in _viewModels.Orders)
            {
                // Looks up the channel whose Code equals the clicked Tag; with no match
                // FirstOrDefault gives null, and every order's Shipping_method becomes null.
                item.Shipping_method = _viewModels.ChannelsScreen.FirstOrDefault(o => o.Code == contorl.Tag.ToString());
            }
        }

        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            RemoveSubmit();
        }
    }
    /// <summary>
    /// 批量打印时保存的急需信息
    /// </summary>
    public class GetLabelInfo
    {
        public ConfigInfo configInfo { get; set; }
        public List<ObtainOrderInfo> listorder { get; set; }
    }

    /// <summary>
    /// Label output settings, with the extra printed fields grouped under additional_info.
    /// </summary>
    public class ConfigInfo
    {
        public string lable_file_type { get; set; }
        public string lable_paper_type { get; set; }
        public string lable_content_type { get; set; }
        public ConfigAdditionalInfoItem additional_info { get; set; }
    }

    public class ConfigAdditionalInfoItem
    {
        public string lable_print_invoiceinfo { get; set; }
        public string lable_print_buyerid { get; set; }
        public string lable_print_datetime { get; set; }
        public string customsdeclaration_print_actualweight { get; set; }
    }

    public class ObtainOrderInfo
    {
        public string reference_no { get; set; }
    }

    /// <summary>
    /// Static state and calls for the open API: the host and app credentials chosen in the static
    /// constructor, the OAuth code exchange and refresh, request signing and response checks. Every
    /// member shares these static fields.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// AppKey and AppSecret are sent in both token requests, and AppSecret also goes into each
        /// request signature in GetPostData.
        /// </summary>
        public static string AppKey;
        public static string AppSecret;
        public static string GTAUrl = "https://www.portal.example/Login/apilogin.aspx";
        /// <summary>
        /// Base host for every call; GetSubUri and the token endpoints are built from it.
        /// </summary>
        public static string LogisticsUrl;
        /// <summary>
        /// Selects which stored credentials LogisticsClientHelper reads and names the SKU mapping
        /// file; it is not set in this class.
        /// </summary>
        public static LogisticsCompany Company { set; get; }
        /// <summary>
        /// RefreshToken contacts the server only while this is 0, and nothing here resets it, so at
        /// most one refresh runs per process.
        /// </summary>
        public static int number = 0;
        static Helper()
        {
            // Sandbox mode switches the host and the app credentials together, so the keys always
            // match the host they are sent to.
            if (LogisticsHelper.IsSandBox())
            {
                LogisticsUrl = "https://open.sandbox.4px.com";
                AppKey = "YOUR_SANDBOX_APP_KEY";
                AppSecret = "YOUR_SANDBOX_APP_SECRET";
            }
            else
            {
                LogisticsUrl = "https://open.4px.com";
                AppKey = "YOUR_APP_KEY";
                AppSecret = "YOUR_APP_SECRET";
            }
            // appSettings "FourPXOverseas:Host" points the plug-in at another host.
            LogisticsUrl = System.Configuration.ConfigurationManager.AppSettings["FourPXOverseas:Host"] ?? LogisticsUrl;
        }
        /// <summary>
        /// Builds a SOAP envelope whose callService element carries the optional JSON parameters,
        /// the stored token and key, and the service name.
        /// </summary>
        private static string CreatePostData(String method, string content = null)
        {
            using (var stringWriter = new StringWriter())
            {
                // The three later WriteEndElement calls close callService, Body and Envelope in
                // that order; Flush runs before the StringWriter is read so buffered output is
                // included.
                var writer = System.Xml.XmlWriter.Create(stringWriter);
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                // Index 1 of the stored pair goes into appToken and index 0 into appKey.
                var oauthInfo = LogisticsClientHelper.Read(Company);
                // paramsJson is left out entirely when content is null or blank.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    CreateXmlElement(writer, "paramsJson", content);
                }
                CreateXmlElement(writer, "appToken", oauthInfo[1]);
                CreateXmlElement(writer, "appKey", oauthInfo[0]);
                CreateXmlElement(writer, "service", method);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
                return stringWriter.ToString();
            }
        }
        private static void CreateXmlElement(System.Xml.XmlWriter writer, String name, String value)
        {
            writer.WriteElementString(name, value);
        }

        /// <summary>
        /// Posts a JSON body to the router for the given method and returns the raw response text.
        /// </summary>
        public static string GetPostData(string method, string content = "")
        {
            using (var request = new System.Net.WebClient())
            {
                var cus = GetCusPas();
                // The timestamp is whole seconds since the Unix epoch, in UTC.
                string timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
                request.Headers["ContentType"] = "application/json";
                string query = $"app_key={AppKey}&format=json&method={method}&timestamp={timestamp}&v=1.0";
                // The signature is the MD5 hex of the query with every '&' and '=' removed,
                // followed by the body and AppSecret; for example "app_key=K&format=json"
                // contributes "app_keyKformatjson". The access_token added to the URL afterwards
                // is not part of the signature.
                string sign = UserMd5(query.Replace("&", "").Replace("=", "") + content + AppSecret);
                // The access token is the first entry of the stored pair; UploadData without a
                // method argument sends a POST.
                var resultstr = request.UploadData($"{GetSubUri()}?{query}&sign={sign}&access_token={cus[0]}", Encoding.UTF8.GetBytes(content));
                return Encoding.UTF8.GetString(resultstr);
            }
        }
        /// <summary>
        /// Exchanges an authorization code for a token pair, returned as [access_token,
        /// refresh_token], with GTAUrl sent as redirect_uri.
        /// </summary>
        public static string[] GetToken(string code)
        {
            string Url = LogisticsUrl + "/accessToken/get";
            using (var request = new System.Net.WebClient())
            {
                var querystr = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}", AppKey, AppSecret, code, GTAUrl);
                request.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                var result = request.UploadData(Url, "post", Encoding.UTF8.GetBytes(querystr));
                var responseText = Encoding.UTF8.GetString(result);
                var tokenResponse = Newtonsoft.Json.Linq.JObject.Parse(responseText);
                string access_token = tokenResponse["access_token"].Value<string>();
                string refresh_token = tokenResponse["refresh_token"].Value<string>();
                string[] reInfo = { access_token, refresh_token };

                return reInfo;
            }
        }

        /// <summary>
        /// Trades a refresh token for a new pair and saves it under
        /// LogisticsCompany.FourPXOverseasNEW in the same [access, refresh] order.
        /// </summary>
        public static void RefreshToken(string Refresh)
        {
            // Only the first call in the process does anything; later calls return at once because
            // number stays above 0.
            if (number == 0)
            {
                number++;
                string Url = LogisticsUrl + "/accessToken/get ";
                using (var request = new System.Net.WebClient())
                {
                    var querystr = string.Format("client_id={0}&client_secret={1}&grant_type=refresh_token&refresh_token={2}&redirect_uri={3}", AppKey, AppSecret, Refresh, GTAUrl);
                    request.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    var result = request.UploadData(Url, "post", Encoding.UTF8.GetBytes(querystr));
                    var responseText = Encoding.UTF8.GetString(result);
                    var tokenResponse = Newtonsoft.Json.Linq.JObject.Parse(responseText);
                    string access_token = tokenResponse["access_token"].Value<string>();
                    string refresh_token = tokenResponse["refresh_token"].Value<string>();
                    string[] reInfo = { access_token, refresh_token };
                    LogisticsClientHelper.Save(LogisticsCompany.FourPXOverseasNEW, reInfo);
                }
            }
        }

        /// <summary>
        /// Returns the stored pair for Company, which GetPostData and ValidationLogin read as
        /// [access token, refresh token].
        /// </summary>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin()
        {
            var info = GetCusPas();
            // A usable login needs exactly two non-blank entries; the stored refresh token is then
            // passed to RefreshToken, and login counts as valid.
            if (info != null && info.Length == 2 && !string.IsNullOrWhiteSpace(info[0]) && !string.IsNullOrWhiteSpace(info[1]))
            {
                Helper.RefreshToken(info[1]);
                return true;
            }
            // Otherwise the authorization window's result decides.
            return WishAuthorization.ShowWindow();
        }

        /// <summary>
        /// True only when the response's "result" value is the string "1"; a missing key yields
        /// null and a null object fails at once, and the catch turns either case into false.
        /// </summary>
        public static bool IsAskSuccess(Newtonsoft.Json.Linq.JObject jo)
        {
            try
            {
                return jo.Value<string>("result").Equals("1");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Trims the input first, so leading or trailing whitespace does not change the hash; the
        /// output is 32 lowercase hex characters, two per byte.
        /// </summary>
        public static string UserMd5(string str)
        {
            string trimmed = str.Trim();
            string hex = "";
            var hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(trimmed));
            for (int i = 0; i < hash.Length; i++)
            {
                hex = hex + hash[i].ToString("x2");
            }
            return hex;
        }

        /// <summary>
        /// Joins the top-level "msg" and each "error_msg" under "errors" with CRLF, msg first; both
        /// keys must be present.
        /// </summary>
        public static string GetErrorMessage(Newtonsoft.Json.Linq.JObject jo)
        {
            List<string> errors = new List<string>();
            errors.Add(jo["msg"].Value<string>());
            foreach (var item in jo["errors"])
            {
                errors.Add(item["error_msg"].Value<string>());
            }
            return string.Join("\r\n", errors);
        }

        /// <summary>
        /// Every signed API call posts to this one router path on LogisticsUrl.
        /// </summary>
        public static string GetSubUri()
        {
            LogisticsHelper.IsSandBox();

            return LogisticsUrl + "/router/api/service";
        }
    }
}
