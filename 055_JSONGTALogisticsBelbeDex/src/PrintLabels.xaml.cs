/*
 * A dialog that requests a shipping-label link for the given order ids and opens it. Build_Click
 * checks the company account and collects the chosen label size and content flags. It then hands
 * GetLable, which calls GetPrintLableUrl, to ThreadProxy.Execute, and GetLableCallback handles the
 * outcome. GetPrintLableUrl posts a JSON request and returns an absolute label URL on success, or
 * the server's not-found text when some orders are missing. The callback opens only http or https
 * links and shows any other returned text as a message.
 */
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.BelbeDex
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels : JSON.GTA.ControlLibrary.BaseWindow
    {
        /// <summary>
        /// Set once in the constructor and read by GetLable, so every request covers the same
        /// orders.
        /// </summary>
        private string[] OrderIds;

        public LogisticsCompany Company;
        public PrintLabels(string[] orderids, LogisticsCompany company)
        {
            Company = company;
            InitializeComponent();
            OrderIds = orderids;
            labelSize.ItemsSource = GetPrintType();
            labelSize.SelectedIndex = 0;
        }

        /// <summary>
        /// Each key is the text shown in the list; each value is what gets sent as labelSize.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetPrintType()
        {
            return new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("标签(100*100)","100-100"),
                new KeyValuePair<string, string>("A4 6张(100*100)","A4-6-1")
            };
        }
        /// <summary>
        /// Any mix of the three options may be checked. Checking the first and third sends
        /// printContent "1,3", and checking none sends an empty string. The progress bar is shown
        /// before the account check and is hidden again if the check fails.
        /// </summary>
        private void Build_Click(object sender, RoutedEventArgs e)
        {
            IsShowProgressBar = true;
            ProgressMessage = "正在获取打印标签……";
            if (Common.CheckAccount(Company))
            {
                // GetPrintLableUrl reads index 0 as partnerid and index 1 as checkword.
                string[] strs = Common.GetAccount(Company);
                List<string> contents = new List<string>();
                if (addess_Define.IsChecked == true)
                {
                    contents.Add("1");
                }
                if (customs_Define.IsChecked == true)
                {
                    contents.Add("2");
                }
                if (ckb_Peihuo.IsChecked == true)
                {
                    contents.Add("3");
                }
                string labelSzie = labelSize.SelectedValue.ToString();
                JSON.GTA.Utilities.ThreadProxy.Execute<string[], string, string, string>(GetLable, strs, string.Join(",", contents),
 labelSzie, GetLableCallback);
            }
            else
            {
                IsShowProgressBar = false;
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("请先输入客户验证码及验证码后再试！");
            }
        }

        /// <summary>
        /// A null result only hides the progress bar, with no message and no dialog result.
        /// </summary>
        private void GetLableCallback(Utilities.ThreadProxyCallbackResult callbackResult)
        {
            IsShowProgressBar = false;
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(callbackResult.Error.Message, null);
            }
            else
            {
                if (callbackResult.Result != null)
                {
                    string result = callbackResult.Result.ToString();
                    Uri uri;
                    // A relative path or message text fails this test, so it is shown as a message
                    // and not opened.
                    if (Uri.TryCreate(result, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        LogisticsClientHelper.OpenUri(result);
                        // Set only after a link has been opened, so a message-only reply leaves
                        // the dialog undecided.
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBoxHelper.ShowDialogMessage(result, null);
                    }
                }
            }
        }

        //获取打印标签
        private string GetLable(string[] strs, string printType, string labelSzie)
        {
            return GetPrintLableUrl(Company, OrderIds, strs, printType, labelSzie);
        }

        #region 获取打印标签
        /// <summary>
        /// GetSubmitUri is used as a format string whose {0} takes the method name, here
        /// printOrderLabel. The body is JSON even though the Content-Type header says text/xml.
        /// </summary>
        public static string GetPrintLableUrl(LogisticsCompany company, string[] orderIds, string[] strs, string content, string labelSzie)
        {
            string url = Common.GetSubmitUri(company);
            ArrayList orders = new ArrayList();
            foreach (string orderid in orderIds)
            {
                var order = new { orderid = orderid };
                orders.Add(order);
            }
            var printLable = new { type = "1", authinfo = new { partnerid = strs[0], checkword = strs[1] }, logisticsOrderInfo = orders, labelSize = labelSzie, printContent = content };
            using (WebClient wc = new WebClient())
            {
                try
                {
                    wc.Headers["SOAPAction"] = string.Empty;
                    wc.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    byte[] returnByte = wc.UploadData(string.Format(url, "printOrderLabel"), Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(printLable)));
                    var response = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(returnByte));
                    if (response["statusCode"].Value<string>() == "success")
                    {
                        // Each %json% token in the returned url is turned back into an ampersand.
                        string filePath = response["url"].Value<string>().Replace("%json%", "&");
                        string message = response["message"].Value<string>();
                        string notExistsCorpbillid = response["notExistsCorpbillid"].Value<string>();
                        // A non-empty message means some orders were not found; that text is
                        // returned in place of a link and the callback shows it as a message.
                        if (string.IsNullOrWhiteSpace(message))
                        {
                            if (filePath.Contains("http://") || filePath.Contains("https://"))
                            {
                                return filePath;
                            }
                            else
                            {
                                // A relative path gets the submit URI's base in front of it. For a
                                // submit URI ending in /PostOrderInterface?method={0}, that suffix
                                // is stripped and the path is appended to what remains.
                                return Common.GetSubmitUri(company).Replace("/PostOrderInterface?method={0}", "") + filePath;
                            }
                        }
                        else
                        {
                            // notExistsCorpbillid fills the {0} slot after the message text.
                            return string.Format(message + "不存在的单号：{0}", notExistsCorpbillid);
                        }
                    }
                    else
                    {
                        // A non-success status becomes an exception carrying the server's message.
                        throw new Exception(response["message"].Value<string>());
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        #endregion
    }
}
