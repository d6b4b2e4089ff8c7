/*
 * Runs the modal dialog for adding, editing or deleting a China Postal account. Login opens the
 * dialog on the UI thread and returns whether the user saved. Saving checks the three required
 * fields, stores the account through Helper.SaveAccounts and reloads the view model's account list
 * from Helper.GetAccounts. Deleting removes the edited account through Helper.Delete and from the
 * list, unless it is the only one left.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using System;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    using JSON.GTA;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        /// <summary>
        /// Set only when editing; Delete_Click depends on it, and the Delete button is made visible
        /// only in that case.
        /// </summary>
        private Account _account;
        private ViewModels _viewModels;
        public LoginWindow(ViewModels viewModels, Account account)
        {
            this.InitializeComponent();
            _viewModels = viewModels;
            if (account != null)
            {
                _account = account;
                Delete.Visibility = Visibility.Visible;
                this.Account.Text = account.Name;
                Key.Text = account.Key;
                WhCode.Text = account.WhCode;
                customName.Text = account.CustomName;
            }
        }

        /// <summary>
        /// Off the UI thread it re-invokes itself through the dispatcher, so the window is always
        /// created and shown on the UI thread; a null cusCode opens the dialog for a new account.
        /// </summary>
        public static bool Login(ViewModels _viewModel, Account cusCode = null)
        {
            if (Application.Current.IsUIThread())
            {
                return new LoginWindow(_viewModel, cusCode).ShowDialog() == true;
            }
            return ((bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, Account, bool>(LoginWindow.Login), new object[] { _viewModel, cusCode }));

        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.Account.Text))
            {
                MessageBoxHelper.ShowMessage("大客户号不能为空！");
                return;
            }

            if (string.IsNullOrWhiteSpace(Key.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("授权密钥不能为空！");
                return;
            }

            if (string.IsNullOrWhiteSpace(WhCode.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("揽收编码不能为空！");
                return;
            }

            // A saved account is always marked selected; the custom name may be empty.
            var account = new Account(this.Account.Text.Trim(), Key.Text.Trim(), WhCode.Text.Trim(), true) { CustomName = customName.Text?.Trim() };
            if (_account != null)
            {
                // Carrying over the edited account's Id means SaveAccounts receives it as SeqId;
                // for a new account Id keeps its default.
                account.Id = _account.Id;
            }
            // The returned SeqId replaces Id, so a failed save leaves Id at 0.
            account.Id = Helper.SaveAccounts(Helper.Company, account);
            // Reloading through GetAccounts also runs its migration of accounts in the older
            // store.
            _viewModels.Accounts = new System.Collections.ObjectModel.ObservableCollection<Account>(Helper.GetAccounts());
            this.DialogResult = true;
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModels != null)
                {
                    // Refusing to delete the only account keeps at least one entry, so Accounts[0]
                    // exists after the removal below.
                    if (_viewModels.Accounts.Count == 1)
                    {
                        throw new Exception("必须保留至少一个账号!");
                    }
                    if (Helper.Delete(_account.Id))
                    {
                        _viewModels.Accounts.RemoveForThread(_account);
                        _viewModels.Account = _viewModels.Accounts[0];
                        this.Close();
                        MessageBoxHelper.ShowMessage("删除成功!");
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("删除失败");
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("添加账号时,无法删除账号!");
                }
            }
            catch (Exception ex)
            {

                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window, making Login return false.
            this.DialogResult = false;
        }
    }
}
