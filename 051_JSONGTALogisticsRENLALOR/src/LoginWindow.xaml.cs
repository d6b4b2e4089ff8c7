/*
 * A modal dialog for adding or editing one account, made of a customer number in txtKEY and a
 * token in txtToken, which Helper writes to storage. ShowWindow moves to the UI thread if needed
 * and builds the window. It opens in edit mode when given an existing QCType and in add mode when
 * given null, attaches the view model, and reports whether the dialog ended with DialogResult
 * true. OK_Click validates the input and runs login on a worker through ThreadProxy. loginCallback
 * then reloads the accounts into the view model and picks the current one. Delete_Click rewrites
 * storage without the account whose name is in txtKEY.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.RENLALOR
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        /// <summary>
        /// Set only by the constructor: true when no account was passed in. login hands this choice
        /// to WriteAccounts as its second argument.
        /// </summary>
        private bool IsAdd;   // 是否为添加账号
        public static QCType StartAccount;
        private ViewModels v;

        public LoginWindow(QCType cusCode)
        {
            InitializeComponent();
            // Delete is disabled by default and enabled only in edit mode, where an existing
            // account is shown.
            Deletebutton.IsEnabled = false;
            if (cusCode != null)
            {
                txtKEY.Text = cusCode.AccountName;
                txtToken.Text = cusCode.AccountPwd;
                IsAdd = false;
                Deletebutton.IsEnabled = true;
            }
            else
            {
                IsAdd = true;
            }
            // Put the cursor in the first empty field: the customer number when it is blank,
            // otherwise the token.
            if (string.IsNullOrWhiteSpace(txtKEY.Text))
                txtKEY.Focus();
            else
                txtToken.Focus();
        }

        internal static bool ShowWindow(ViewModels _viewModel, QCType cusCode = null)
        {
            // The window must be created on the UI thread, so a call from another thread re-enters
            // this method through the dispatcher and waits for its result.
            if (!ApplicationExt.IsUIThread(Application.Current))
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, QCType, bool>(ShowWindow), _viewModel, cusCode);
            LoginWindow lw = new LoginWindow(cusCode);
            // v is assigned after construction, so the constructor cannot use it; loginCallback
            // and Delete_Click check it for null.
            lw.v = _viewModel;
            // ShowDialog returns a nullable bool; only an explicit true counts, so Cancel or
            // closing the window yields false.
            return (lw.ShowDialog() == true);
        }

        /// <summary>
        /// Runs on the worker started by OK_Click. Anything WriteAccounts throws is expected back
        /// in loginCallback as result.HasError.
        /// </summary>
        private void login(string userId, string password)
        {
            if (IsAdd)
            {
                Helper.WriteAccounts(Helper.Company, true, userId, password, "true");
            }
            else
            {
                Helper.WriteAccounts(Helper.Company, false, userId, password, "true");
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The token is checked before the customer number, so when both are empty only the
            // token message appears.
            if (string.IsNullOrWhiteSpace(txtToken.Text))
            {
                MessageBoxHelper.ShowMessage("Token不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtKEY.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("客户编号不能为空！");
                return;
            }
            // The progress bar stays visible until loginCallback either closes the dialog or turns
            // it off on error.
            IsShowProgressBar = true;
            Utilities.ThreadProxy.Execute<string, string>(login, txtKEY.Text.Trim(), txtToken.Text.Trim(), loginCallback, null);
        }
        private void loginCallback(Utilities.ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                IsShowProgressBar = false;
            }
            else
            {
                if (v != null)
                {
                    v.Accounts = Helper.GetAccounts();
                    // With a single account it is selected whatever its IsOpen flag. Otherwise the
                    // first account with IsOpen true is chosen, or null if none is open.
                    if (v.Accounts.Count == 1)
                    {
                        v.Account = v.Accounts[0];
                    }
                    else
                    {
                        v.Account = v.Accounts.FirstOrDefault(a => a.IsOpen == true);
                    }
                }
                // Setting DialogResult closes the modal window and makes ShowWindow return true.
                DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            base.Close();
        }
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (v != null)
                {
                    // A copy in a List so one entry can be removed before rewriting storage.
                    List<QCType> accounts = new List<QCType>(Helper.GetAccounts());
                    // The last account cannot be removed; the throw lands in the catch below,
                    // which shows the message.
                    if (accounts.Count == 1)
                    {
                        throw new Exception("必须保留至少一个账号!");
                    }
                    else
                    {
                        // Matches the current text of txtKEY by exact name. If nothing matches,
                        // cus is null, Remove removes nothing, and every account is written back.
                        QCType cus = accounts.FirstOrDefault(p => p.AccountName == txtKEY.Text);
                        accounts.Remove(cus);
                        // Each remaining account is flattened to three consecutive strings: name,
                        // password, then the IsOpen text.
                        List<string> acSting = new List<string>();
                        for (int i = 0; i < accounts.Count; i++)
                        {
                            acSting.Add(accounts[i].AccountName);
                            acSting.Add(accounts[i].AccountPwd);
                            acSting.Add(accounts[i].IsOpen.ToString());
                        }
                        // The old file is removed first, so the write below holds only the
                        // remaining accounts.
                        Helper.DeleteFile();
                        Helper.WriteAccounts(Helper.Company, true, acSting.ToArray());
                        base.Close();
                        v.Accounts = new ObservableCollection<QCType>(accounts);
                        // At least one account remains here, because the list had more than one
                        // entry before removal.
                        v.Account = v.Accounts[0];
                        MessageBoxHelper.ShowMessage("删除成功!");
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("添加账号时,无法删除账号!");
                }
            }
            catch (Exception ax)
            {
                MessageBoxHelper.ShowMessage(ax.Message);
            }
        }
    }
}
