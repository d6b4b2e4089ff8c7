/*
 * Shows a login dialog for YDQQ accounts and, on success, stores the account through Helper and
 * refreshes the shared ViewModel. Login opens the dialog on the UI thread and returns true only
 * when the dialog closes with a true result. Login_Click checks the inputs, then hands login to
 * ThreadProxy, and loginCallback either shows the error or sets DialogResult, which closes the
 * window. Delete_Click removes the current account and rewrites the stored account list.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.YDQQ
{
    public partial class LoginWindow : BaseWindow
    {
        /// <summary>
        /// True when the dialog was opened without an existing account, so login stores a new entry
        /// instead of updating one.
        /// </summary>
        bool IsAdd;//是否添加账户
        public static YWType StartAccount;//登陆页面加载时的当前账户
        /// <summary>
        /// Set only by the Login object initializer, so it is null when the window is constructed
        /// any other way.
        /// </summary>
        ViewModel v;

        public LoginWindow(YWType cusCode)
        {
            this.InitializeComponent();
            // A null account means an empty user field and add mode; otherwise the name is
            // prefilled and only the password is needed.
            if (cusCode != null)
            {
                this.userId.Text = cusCode.AccountName;
                IsAdd = false;
            }
            else
            {
                this.userId.Text = "";
                IsAdd = true;
            }

            if (string.IsNullOrWhiteSpace(userId.Text))
            {
                userId.Focus();
            }
            else
            {
                userPassword.Focus();
            }
        }

        void Login_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(userId.Text))
            {
                MessageBoxHelper.ShowMessage("请输入客户帐号");
                return;
            }
            if (string.IsNullOrWhiteSpace(userPassword.Password))
            {
                MessageBoxHelper.ShowMessage("请输入客户密码");
                return;
            }
            this.IsShowProgressBar = true;
            // The progress bar stays on until loginCallback either reports an error or closes the
            // dialog.
            ThreadProxy.Execute<string, string>(login, userId.Text.Trim(), userPassword.Password.Trim(), loginCallback, null); ;
        }

        void loginCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
            }
            else
            {
                if (v != null)
                {
                    v.Accounts = Helper.GetAccounts();
                    // With a single account it is selected. Otherwise the first account with
                    // IsOpen is selected, which is null if none is open.
                    if (v.Accounts.Count == 1)
                    {
                        v.Account = v.Accounts[0];
                    }
                    else
                    {
                        v.Account = v.Accounts.FirstOrDefault(a => a.IsOpen);
                    }
                }
                // Setting DialogResult closes the modal window and makes ShowDialog in Login
                // return true.
                this.DialogResult = true;
            }
        }

        void login(string accountCode, string password)
        {
            using (WebClient client = new WebClient())
            {
                // Builds a form-encoded body, not JSON. EscapeDataString percent-encodes each
                // value, and a null value is sent as empty.
                string json = string.Format("accountCode={0}&password={1}", Uri.EscapeDataString(accountCode ?? ""), Uri.EscapeDataString(password ?? ""));
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                byte[] responseArray = client.UploadData(Helper.GetServiceUri() + "auth/login.json", System.Text.Encoding.UTF8.GetBytes(json));
                JObject jo = JObject.Parse(System.Text.Encoding.UTF8.GetString(responseArray));
                // A "code" of "0" counts as success. Any other value throws, and the exception
                // reaches loginCallback as result.Error.
                if (jo["code"].Value<string>().Equals("0"))
                {
                    // The IsAdd flag is passed to WriteAccounts as its second argument, together
                    // with the ticket from content.ticket.
                    if (IsAdd)
                    {
                        Helper.WriteAccounts(LogisticsCompany.YDQQ, true, accountCode, password, jo["content"]["ticket"].Value<string>(), "true");
                    }
                    else
                    {
                        Helper.WriteAccounts(LogisticsCompany.YDQQ, false, accountCode, password, jo["content"]["ticket"].Value<string>(), "true");
                    }
                }
                else
                {
                    throw (new Exception(""));
                }
            }
        }

        public static bool Login(ViewModel _viewModel, YWType cusCode = null)
        {
            if (Application.Current.IsUIThread())
            {
                // ShowDialog returns a nullable bool, so a cancelled or closed dialog gives false.
                return new LoginWindow(cusCode) { v = _viewModel }.ShowDialog() == true;
            }
            else
            {
                // Off the UI thread, the call re-enters Login synchronously through the dispatcher
                // and unboxes its bool result.
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModel, YWType, bool>(LoginWindow.Login), _viewModel, cusCode);
            }
        }

        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //删掉账户重写文件
        void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (v != null)
                {
                    //已存账户
                    List<YWType> acc = new List<YWType>(Helper.GetAccounts());
                    if (acc.Count == 1)
                    {
                        throw (new Exception("必须保留至少一个账号!"));
                    }
                    else
                    {
                        //当前账户
                        var current = acc.FirstOrDefault(p => p.AccountName == v.Account.AccountName && p.AccountPwd == v.Account.AccountPwd);
                        // The match is on both name and password of v.Account.
                        acc.Remove(current);
                        bool anyOpen = acc.Any(a => a.IsOpen);
                        List<string> lines = new List<string>();
                        for (int i = 0; i < acc.Count; i++)
                        {
                            lines.Add(acc[i].AccountName);
                            lines.Add(acc[i].AccountPwd);
                            lines.Add(acc[i].AccountToken);
                            // Each account is written as four lines: name, password, token and
                            // open flag. If no remaining account is open, the first one is marked
                            // open. For example, after deleting the open A from A, B and C, B is
                            // written True and C False.
                            lines.Add((acc[i].IsOpen || (i == 0 && !anyOpen)).ToString());
                        }
                        Helper.DeleteFile();
                        Helper.WriteAccounts(LogisticsCompany.YDQQ, true, lines.ToArray());
                        this.Close();
                        v.Accounts = new System.Collections.ObjectModel.ObservableCollection<YWType>(acc);
                        // At least one account remains here, because the list held two or more
                        // before one was removed.
                        v.Account = v.Accounts[0];
                        MessageBoxHelper.ShowMessage("删除成功!");
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("添加账号时,无法删除账号!");
                }
            }
            catch (Exception eX)
            {
                MessageBoxHelper.ShowMessage(eX.Message);
            }
        }
    }
}
