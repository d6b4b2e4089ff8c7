/*
 * Window that fetches shipping labels for a set of packages and merges them into one PDF file.
 * Three fixed lists feed the combo boxes. Build_Click checks the login, then runs GetList through
 * ThreadProxy with the selected codes. For each package, GetList posts to the print endpoint and
 * takes back either a link to download or base64 bytes. Failed packages are reported and skipped,
 * and the collected bytes are joined into the chosen file. The callback then hides the progress
 * bar and closes the window.
 */
using Bussiness = JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.QFH
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : ControlLibrary.BaseWindow
    {
        /// <summary>
        /// The packages to print, as passed in by the caller.
        /// </summary>
        private LogisticsPackage[] OrderIds;
        /// <summary>
        /// Pairs of label size text and code. The selected value reaches GetList as labelSize.
        /// </summary>
        private static readonly IEnumerable<KeyValuePair<string, string>> PrintType = new KeyValuePair<string, string>[] {
            new KeyValuePair<string,string>("100mmx100mm","0"),
            new KeyValuePair<string,string>("100mmx90mm","1"),
            new KeyValuePair<string,string>("90mmx90mm","2"),
            new KeyValuePair<string,string>("A4","3"),
            new KeyValuePair<string,string>("A4x6","4"),
            new KeyValuePair<string,string>("A4x8","5"),
            new KeyValuePair<string,string>("100mmx150mm","6"),
            new KeyValuePair<string,string>("100mmx200mm","7"),
            new KeyValuePair<string,string>("4x4inch","8"),
            new KeyValuePair<string,string>("4x6inch","9"),
            new KeyValuePair<string,string>("100mmx170mm","10"),
            new KeyValuePair<string,string>("80mmx90mm","11")
        };
        private static readonly IEnumerable<KeyValuePair<string, string>> AbColset = new KeyValuePair<string, string>[] {
            new KeyValuePair<string,string>("不打印报关单","N"),
            new KeyValuePair<string,string>("打印报关单","Y")
        };
        private static readonly IEnumerable<KeyValuePair<string, string>> Peihuo = new KeyValuePair<string, string>[] {
            new KeyValuePair<string,string>("不打印配货单","N"),
            new KeyValuePair<string,string>("打印配货单","Y")
        };
        public PrintLabels(LogisticsPackage[] orderids)
        {
            InitializeComponent();
            OrderIds = orderids;
            labelSize.ItemsSource = PrintType;
            customMsg.ItemsSource = AbColset;
            cmbPeihuo.ItemsSource = Peihuo;
        }

        public void GetList(string cmbPeihuo, string customMsg, string labelSize)
        {
            SaveFileDialog dialog = new SaveFileDialog();

            dialog.Filter = "PDF文件|*.pdf";
            dialog.FilterIndex = 0;
            // Quoting the enum name makes it literal text in the format, so the default name is
            // that name followed by a date and time stamp.
            dialog.FileName = DateTime.Now.ToString("'" + LogisticsCompany.QFH.ToString() + "'yyyyMMdd_HHmmss");
            if (dialog.ShowDialog() == true)
            {
                var allBuys = new List<byte[]>();
                foreach (var item in OrderIds)
                {
                    var PostAccountId = string.Empty;
                    var PostPassword = string.Empty;
                    // With at least one '-', the text before the first dash is the account id and
                    // the text after it the password: "abc-xyz" gives "abc" and "xyz". Without a
                    // dash, both stay empty.
                    if (item.PostAccountId.Split('-').Count() > 1)
                    {
                        PostAccountId = item.PostAccountId.Split('-')[0];
                        PostPassword = item.PostAccountId.Split('-')[1];
                    }
                    var json = new
                    {
                        orderId = item.PackageCode,
                        userToken = PostAccountId,
                        trackingNumber = item.TrackingNumber,
                        postPassword = PostPassword,
                        peihuo = cmbPeihuo,
                        customMsg = customMsg,
                        labelSize = labelSize
                    };
                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            var credentials = Helper.GetAccountPwd();
                            wc.Headers["userToken"] = credentials[0];
                            // The sign text is the saved token, the part of PostAccountId before
                            // the first dash, the package code and the tracking number, in that
                            // order. With no dash, Split returns the whole text, so the sign
                            // includes it even though the body's userToken stays empty.
                            wc.Headers["sign"] = Helper.GetStrMd5(credentials[0] + item.PostAccountId.Split('-')[0] + item.PackageCode + item.TrackingNumber);
                            wc.Headers["Content-Type"] = "application/json;charset=utf-8";

                            // Uses Helper.Url plus a fixed path, not a configured service address.
                            var result = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(Helper.Url + "/order/printOrder", "post", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json)))));
                            if (result["success"].Value<bool>())
                            {
                                // Type "1" means the reply holds a link to download. Any other
                                // type is read as base64 bytes.
                                if (result["type"].Value<string>().Equals("1"))
                                {
                                    allBuys.Add(getBety(result["url"].Value<string>()));
                                }
                                else
                                {
                                    allBuys.Add(Convert.FromBase64String(result["base64"].Value<string>()));
                                }
                            }
                            else { MessageBoxHelper.ShowMessage(item.PackageCode + "错误：" + result["code"].Value<string>() + "：" + result["msg"].Value<string>()); }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception for one package (network, parsing, missing key, or a
                        // download that still fails) is reported, and the loop moves on without
                        // bytes for it.
                        MessageBoxHelper.ShowMessage("订单" + item.PackageCode + "打印不了");
                    }
                }
                var filePath = dialog.FileName;
                LogisticsClientHelper.JointBytes(allBuys, filePath);
                if (!string.IsNullOrWhiteSpace(filePath) && UserInterfaceFactory.Message.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                {
                    ProcessHelper.OpenFile(filePath);
                }
            }
        }
        /// <summary>
        /// Retries only when the exception message contains "404", pausing one second between
        /// tries. attempts is raised before the test, so the fifth 404 is rethrown and at most five
        /// downloads happen. Any other error is rethrown at once.
        /// </summary>
        static byte[] getBety(string item)
        {
            byte[] tmpBelriren;
            using (WebClient wc = new WebClient())
            {
                int attempts = 0;
                while (true)
                {
                    try
                    {
                        tmpBelriren = wc.DownloadData(item);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("404") && ++attempts < 5)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        else { throw; }
                    }
                }
            }
            return tmpBelriren;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // If the login dialog is cancelled, nothing is printed and the window stays open.
            if (Helper.ValidationLogin())
            {
                base.IsShowProgressBar = true;
                // The three selected values are read here, before GetList runs through
                // ThreadProxy.
                ThreadProxy.Execute<string, string, string>(this.GetList
                   , cmbPeihuo.SelectedValue.ToString(), customMsg.SelectedValue.ToString(), labelSize.SelectedValue.ToString(), DefaultCallback, null);
            }
        }
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Runs on success or error alike: an error is shown, then the progress bar is hidden
            // and the window closes with DialogResult true.
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            base.IsShowProgressBar = false;
            base.DialogResult = true;
        }
    }
}
