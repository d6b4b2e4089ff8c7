/*
 * A sign-in dialog that trades a user name and password for tokens through the OAuth password
 * grant. OK_Click checks the inputs, shows progress and hands GetToken to ThreadProxy.Execute.
 * GetTokenCallback hides the progress and, on success, saves the tokens and sets Helper.Account
 * before closing with a true result. ShowWindow returns whether that happened;
 * Helper.ValidationLogin and the order window call it. PostWebRequest is a separate helper for
 * JSON POST requests.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography.X509Certificates;

using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            var user = Helper.GetAccount();

            // The name box takes focus last, so when both boxes are empty the cursor lands in the
            // name box; with only the password empty, it lands there.
            if (String.IsNullOrWhiteSpace(password.Password))
            {
                password.Focus();
            }

            if (String.IsNullOrWhiteSpace(name.Text))
            {
                name.Focus();
            }
        }

        internal static bool ShowWindow()
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }

            // Off the UI thread the method re-invokes itself on the dispatcher, so the window is
            // always created on the UI thread.
            return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }

        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(name.Text.Trim()))
            {
                MessageBoxHelper.ShowMessage("用户名不能为空！");
                name.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(password.Password.Trim()))
            {
                MessageBoxHelper.ShowMessage("密码不能为空");
                password.Focus();
                return;
            }

            this.IsShowProgressBar = true;

            this.ProgressMessage = "正在授权验证……";

            // Both inputs are trimmed before sending, matching the blank checks above.
            ThreadProxy.Execute<string, string, Account>(GetToken, name.Text.Trim(), password.Password.Trim(), GetTokenCallback);
        }

        private void GetTokenCallback(ThreadProxyCallbackResult result)
        {
            this.IsShowProgressBar = false;

            // On failure the message is shown and no DialogResult is set, so the window stays open
            // for another try.
            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }

            Account info = result.Result as Account;

            if (info != null)
            {
                // Saved as refresh token, then access token, the order Helper.GetAccount reads
                // back.
                LogisticsClientHelper.Save(LogisticsCompany.Wangji_Overseas, new string[] { info.RefreshToken, info.Token });

                Helper.Account = info;

                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowDialogMessage("账户为空，请联系客服！");
            }
        }

        /// <summary>
        /// Posts the password grant as a URL-encoded form; a blank reply gives null, which the
        /// callback reports as an empty account.
        /// </summary>
        private Account GetToken(string name, string password)
        {
            RequestHelper.CreateSecurityProtocol();

            using (WebClient webClient = new WebClient())
            {
                string AccessData = GetAccessData(name, password);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                string Rep = Encoding.UTF8.GetString(webClient.UploadData(Helper.ServerUrl + "/oauth/token", Encoding.UTF8.GetBytes(AccessData)));

                if (!string.IsNullOrWhiteSpace(Rep))
                {
                    JObject jb = JObject.Parse(Rep);

                    // The tokens are read as they are, so a JSON reply without them yields an
                    // Account holding nulls.
                    string RefreshToken = jb.Value<string>("refresh_token");

                    string Token = jb.Value<string>("access_token");

                    return new Account(RefreshToken, Token);
                }
            }
            return null;
        }

        /// <summary>
        /// Escapes the user name and password, e.g. a password a&amp;b is sent as a%26b and cannot
        /// break the form; the id and secret are inserted unchanged.
        /// </summary>
        private static string GetAccessData(string name, string password)
        {
            return string.Format("client_id={0}&client_secret={1}&grant_type=password&scope=read+write&username={2}&password={3}", Helper.Client_Id, Helper.Client_Secret, Uri.EscapeDataString(name), Uri.EscapeDataString(password));
        }

        ///POST请求，
        public static string PostWebRequest(string postUrl, string paramData, Encoding dataEncode)
        {
            // Sends paramData, encoded with dataEncode, as a JSON POST over HTTP 1.0 and returns
            // the whole response body.
            string ret = string.Empty;
            try
            {
                RequestHelper.CreateSecurityProtocol();

                //Utf8编码
                byte[] byteArray = dataEncode.GetBytes(paramData);

                HttpWebRequest webReq = (HttpWebRequest)HttpWebRequest.Create(new Uri(postUrl));

                webReq.ProtocolVersion = HttpVersion.Version10;
                webReq.KeepAlive = true;
                webReq.Credentials = CredentialCache.DefaultCredentials;
                webReq.ReadWriteTimeout = 100000;
                // Timeout limits waiting for the response to 120 s; ReadWriteTimeout limits stream
                // reads and writes to 100 s.
                webReq.Timeout = 120000;
                webReq.Method = "POST";
                webReq.ContentType = "application/json";
                webReq.ContentLength = byteArray.Length;

                Stream newStream = webReq.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);//写入参数

                newStream.Close();

                HttpWebResponse response = (HttpWebResponse)webReq.GetResponse();
                // The body is decoded with Encoding.Default, not with dataEncode.
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default);

                ret = sr.ReadToEnd();

                sr.Close();
                response.Close();
                newStream.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Fits the RemoteCertificateValidationCallback signature and accepts a certificate only
        /// when there are no SSL policy errors.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
