/*
 * Collects the API key and its secret, stores them for the current company, and can request an
 * access token from the logistics service. The constructor fills both boxes from the stored pair.
 * ShowWindow opens the window modally on the UI thread. OK_Click checks both values and saves them
 * trimmed, then closes the window with true. GetToten sends the stored-style credentials to the
 * OAuth endpoint and returns the token, or null after showing the error.
 */
using System;
using System.Windows;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SYBERIX
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : JSON.GTA.ControlLibrary.BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            string[] datas = Helper.GetCusPas();
            // Only a two-element result is used, key first and secret second; null or any other
            // length leaves both boxes as they were.
            if (datas != null && datas.Length == 2)
            {
                txtApiKey.Text = datas[0];
                txtPassWord.Text = datas[1];
            }
            // Focus goes to the key box only when prefill left it empty.
            if (string.IsNullOrEmpty(txtApiKey.Text))
            {
                txtApiKey.Focus();
            }
        }
        internal static bool ShowWindow()
        {
            // Off the UI thread, ShowWindow calls itself again through Dispatcher.Invoke so the
            // window is built on the UI thread, then unboxes the returned bool.
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                LoginWindow window = new LoginWindow();
                // ShowDialog returns bool?, so a null result counts as false, the same as a
                // cancel.
                return window.ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow), new object[0]);
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Checks stop at the first empty field, and whitespace-only text counts as empty.
            if (string.IsNullOrWhiteSpace(txtApiKey.Text))
            {
                MessageBoxHelper.ShowMessage("用户名不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtPassWord.Text))
            {
                MessageBoxHelper.ShowMessage("秘钥不能为空！");
                return;
            }

            LogisticsClientHelper.Save(Helper.Company, new string[] { txtApiKey.Text.Trim(), txtPassWord.Text.Trim() });
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        /// <summary>
        /// 登录获取token
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string GetToten(string clientId, string password)
        {
            try
            {
                string json = string.Empty;
                using (NewWebClient Client = new NewWebClient(10000))
                {
                    Client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    // The client id and password are escaped into the query string, with a
                    // literal "==" appended after the client id.
                    var data = Client.DownloadData(string.Format("{0}rest/v1/OAuth/AccessToken?clientId={1}==&password={2}&returnFormat=json", Helper.GetSubUri(), Uri.EscapeDataString(clientId ?? string.Empty), Uri.EscapeDataString(password ?? string.Empty)));
                    json = Encoding.UTF8.GetString(data);
                }
                // The reply must hold accessTokenResponse with a responseStatus object; any
                // failure in the download or in reading these keys is caught below.
                var htmlJObject = JObject.Parse(json)["accessTokenResponse"].Value<JObject>();
                var msgJObject = htmlJObject["responseStatus"].Value<JObject>();
                // Only the status code "100000" counts as success and yields the token.
                if (msgJObject["code"].Value<string>().Equals("100000"))
                {
                    return htmlJObject["token"].Value<string>();
                }
                // Any other code becomes an exception whose text is "message:messageDetails",
                // which the catch shows.
                throw new Exception(string.Format("{0}:{1}", msgJObject["message"].Value<string>(), msgJObject["messageDetails"].Value<string>()));
            }
            catch (Exception ex)
            {
                // Every error is shown here and turned into null, so callers must check for null
                // rather than catch.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
