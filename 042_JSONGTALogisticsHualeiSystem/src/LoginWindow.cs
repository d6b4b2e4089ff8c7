/*
 * Runs the login dialog: it prefills saved credentials, checks the entries, sends username,
 * password and an optional key to the account service on a worker thread, and saves the returned
 * customer ids together with the credentials when the reply's ack is true. Login_Click starts the
 * work, login does the request and the save, and loginCallback either shows the error or sets
 * DialogResult, so the static Login returns true only after a successful sign-in.
 */
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : ControlLibrary.BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            // The hint names the company. It goes into the hyperlink run when the company's
            // description is a URL, which webSite_Click opens; otherwise it goes into the plain
            // text block.
            var text = string.Format("用户名和密码请找{0}申请", DisplayHelper.GetDisplayName(Helper.Company));

            if (Utilities.RegexHelper.IsMatch(Utilities.RegexKinds.Url, DisplayHelper.GetDisplayDescription(Helper.Company)))
            {
                runWeb.Text = text;
            }
            else
            {
                txl.Text = text;
            }


            CusIdAndToken cit = new CusIdAndToken();
            // Saved entries 2 and 3 hold the username and password, and entry 4 holds the optional
            // key, matching the arrays login saves. A null array or one shorter than four entries
            // leaves the fields blank.
            var credentials = cit.CusIdToken;
            if (credentials != null && credentials.Length >= 4)
            {
                userId.Text = credentials[2];
                userPassword.Password = credentials[3];
                if (credentials.Length >= 5)
                {
                    keyid.Text = credentials[4];
                }
            }

            // Focus goes to the first empty field, checking the username before the password.
            if (string.IsNullOrWhiteSpace(userId.Text))
            {
                userId.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(userPassword.Password))
            {
                userPassword.Focus();
                return;
            }


        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(userId.Text))
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(Properties.Resources.UserIdNotNull);
                return;
            }
            if (string.IsNullOrWhiteSpace(userPassword.Password))
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(Properties.Resources.UserPasswordNotNull);
                return;
            }
            this.IsShowProgressBar = true;
            // The request runs off the UI thread with the three field values, and loginCallback
            // receives the outcome.
            Utilities.ThreadProxy.Execute<string, string, string>(login, userId.Text, userPassword.Password, keyid.Text, loginCallback);
        }

        private void loginCallback(Utilities.ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
                return;
            }
            // Setting DialogResult closes the modal window, so the progress bar is only switched
            // off on failure.
            DialogResult = true;
        }


        void login(string userName, string userPassword,string keyid)
        {
            NameValueCollection nvc = new NameValueCollection();
            nvc.Add("username", userName);
            nvc.Add("password", userPassword);
            // The key is sent, and later saved as a fifth entry, only when it is not blank.
            if (!string.IsNullOrWhiteSpace(keyid))
            {
                nvc.Add("key", keyid);
            }
            var json = Helper.CreateUrl(Helper.authAccount, nvc);
            var ack = json["ack"];
            // ack is compared as text while ignoring case, so both "True" and "true" count as
            // success.
            if (string.Compare(ack.ToString(), "true", true) == 0)
            {
                if (string.IsNullOrWhiteSpace(keyid))
                {
                    LogisticsClientHelper.Save(Helper.Company, new string[] { json["customer_userid"].ToString(), json["customer_id"].ToString(), userName, userPassword });
                }
                else
                {
                    LogisticsClientHelper.Save(Helper.Company, new string[] { json["customer_userid"].ToString(), json["customer_id"].ToString(), userName, userPassword, keyid });
                }
            }
            else
            {
                // Throwing here leaves nothing saved.
                throw new Exception(Properties.Resources.LoginError);
            }
        }

        public static bool Login()
        {
            // Off the UI thread the method calls itself again through the dispatcher, which runs
            // it on the UI thread where the dialog can be shown.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }
            return Application.Current.Dispatcher.Invoke(new Func<bool>(Login));
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void webSite_Click(object sender, RoutedEventArgs e)
        {
            LogisticsClientHelper.OpenUri(DisplayHelper.GetDisplayDescription(Helper.Company));
        }
    }
}
