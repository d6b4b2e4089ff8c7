/*
 * Collects DHL API credentials and account ids in a modal dialog, pre-filling them from the array
 * returned by Helper.GetCusPas. On OK the fields are checked in a fixed order, then an access
 * token is requested with the key and password. Only when a token comes back is the six-element
 * array (key, password, token, sold-to id, pickup id, shipment id) saved and the dialog closed
 * with true. ShowWindow is the entry point and can be called from any thread.
 */
using System;


using System.Net;

using System.Windows;

using JSON.GTA.ControlLibrary;

using Newtonsoft.Json.Linq;



namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            string[] _up = Helper.GetCusPas();
            // Only a six-element array is applied; index 2 holds the token and is not shown in any
            // field.
            if (_up != null && _up.Length == 6)
            {
                txtApiKey.Text = _up[0];
                txtPassWord.Text = _up[1];
                SoldtoId.Text = _up[3];
                PickupId.Text = _up[4];
                ShipmentId.Text = _up[5];
            }
            if (string.IsNullOrEmpty(txtApiKey.Text))
            {
                this.txtApiKey.Focus();
            }
        }

        internal static bool ShowWindow()
        {
            // Off the UI thread the method re-invokes itself through the dispatcher, so the window
            // is always created and shown on the UI thread and the caller blocks until it closes.
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                return Application.Current.Dispatcher.Invoke(new Func<bool>(LoginWindow.ShowWindow));
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.txtApiKey.Text))
            {
                MessageBoxHelper.ShowMessage("账号不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.txtPassWord.Text))
            {
                MessageBoxHelper.ShowMessage("密码不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.SoldtoId.Text))
            {
                MessageBoxHelper.ShowMessage("SoldtoAccount不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.PickupId.Text))
            {
                MessageBoxHelper.ShowMessage("PickupAccount不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.ShipmentId.Text))
            {
                MessageBoxHelper.ShowMessage("客户daim不能为空！");
                return;
            }
            // The untrimmed texts are sent here. On failure GetToten has already shown the message
            // and returns null, so the dialog stays open.
            string token = GetToten(txtApiKey.Text, txtPassWord.Text);
            if (token != null)
            {
                // Index order matters: PrintLabels reads indexes 2, 3 and 4 of the stored array as
                // the token, the sold-to id and the pickup id.
                LogisticsClientHelper.Save(Helper.Company, new string[] { this.txtApiKey.Text.Trim(), this.txtPassWord.Text.Trim(), token.Trim(), this.SoldtoId.Text.Trim(), this.PickupId.Text.Trim(), this.ShipmentId.Text.Trim() });
                this.DialogResult = true;
            }
        }

        public string GetToten(string clientId, string password)
        {
            try
            {
                string jsonResult = string.Empty;
                using (NewWebClient wc = new NewWebClient(10000))
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";

                    // DownloadData issues a GET; both values are URL-escaped, and a null value is
                    // sent as empty.
                    jsonResult = System.Text.Encoding.UTF8.GetString(wc.DownloadData($"{Helper.GetSubUri()}rest/v1/OAuth/AccessToken?clientId={Uri.EscapeDataString(clientId ?? string.Empty)}" + "==" + $"&password={Uri.EscapeDataString(password ?? string.Empty)}&returnFormat=json"));
                }

                JObject jdata = JObject.Parse(jsonResult)["accessTokenResponse"].Value<JObject>();
                JObject jReturn = jdata["responseStatus"].Value<JObject>();
                // Code "100000" is the only success. Any other code, a missing JSON member or a
                // network error ends in the catch, which shows the message and yields null.
                if (jReturn["code"].Value<string>().Equals("100000"))
                {
                    return jdata["token"].Value<string>();
                }
                else
                {
                    throw new Exception($"{jReturn["message"].Value<string>()}:{jReturn["messageDetails"].Value<string>()}");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
