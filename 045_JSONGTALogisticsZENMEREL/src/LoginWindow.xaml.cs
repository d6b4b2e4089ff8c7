/*
 * Lets the user enter or edit one carrier account in a modal dialog and save it. ShowWindow opens
 * the dialog on the UI thread and gives it the caller's ViewModels object. OK_Click checks the
 * four required fields, rejects an id that another stored account already uses, and hands the save
 * to ThreadProxy. loginCallback then reloads the account list into that caller object and closes
 * the dialog with a true result. The nested view model holds the account being edited and is the
 * window's DataContext.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindowViewModels viewModels;
        ViewModels v;
        /// <summary>
        /// Id the account had when the dialog opened, or null for a new account; it lets an edit
        /// keep its own id without being rejected as a duplicate.
        /// </summary>
        private readonly string originalAccountId;

        public LoginWindow(LogisticsAccount cusCode)
        {
            originalAccountId = cusCode?.AccountId;
            InitializeComponent();
            this.DataContext = viewModels = new LoginWindowViewModels(cusCode);
        }


        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true; a false or null result
        /// both give false. Off the UI thread it calls itself again through the dispatcher and
        /// waits for the answer.
        /// </summary>
        internal static bool ShowWindow(ViewModels _viewModel, LogisticsAccount cusCode = null)
        {
            if (Application.Current.IsUIThread())
            {
                LoginWindow dlg = new LoginWindow(cusCode) { v = _viewModel };
                return dlg.ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, LogisticsAccount, bool>(ShowWindow), _viewModel, cusCode);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Fields are checked in this order, and only the first missing one is reported.
            if (viewModels.Account == null || string.IsNullOrWhiteSpace(viewModels.Account?.AccountId))
            {
                MessageBoxHelper.ShowMessage("appId不能为空！");
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountPassword))
            {
                MessageBoxHelper.ShowMessage("key不能为空！");
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModels.Account.Extend1))
            {
                MessageBoxHelper.ShowMessage("客户代码不能为空！");
                return;
            }

            if (string.IsNullOrWhiteSpace(viewModels.Account.Extend2))
            {
                MessageBoxHelper.ShowMessage("客户简码不能为空！");
                return;
            }

            // This lookup overwrites the caller's Account with the clashing account, or with null.
            // Example: editing account A without changing its id excludes A itself, so the save
            // goes ahead.
            v.Accounts = Helper.GetAccountLDO();
            v.Account = v.Accounts.FirstOrDefault(s => s.AccountId == viewModels.Account.AccountId && s.AccountId != originalAccountId);
            if (v.Account == null)
            {
                this.IsShowProgressBar = true;
                ThreadProxy.Execute(viewModels.Save, loginCallback, null);
            }
            else
                MessageBoxHelper.ShowDialogMessage("不能添加相同账号", null);
        }

        private void loginCallback(ThreadProxyCallbackResult result)
        {
            // On error the progress bar is hidden and the dialog stays open so the input can be
            // corrected.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                IsShowProgressBar = false;
                return;
            }
            if (v != null)
            {
                v.Accounts = Helper.GetAccountLDO();
                // After the save, a single stored account becomes the current one; with several,
                // the one marked default is picked, or null if none is.
                if (v.Accounts.Count == 1)
                    v.Account = v.Accounts[0];
                else
                    v.Account = v.Accounts.FirstOrDefault(a => a.IsDefault);
            }
            // Setting DialogResult closes the modal dialog and makes ShowWindow return true.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        #region viewmodel
        public class LoginWindowViewModels : INotifyPropertyChanged
        {
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// A null account starts a new one tagged with Helper.Company, which the
            /// ZENMERELLogistics constructor sets; a given account is edited in place, not copied.
            /// </summary>
            public LoginWindowViewModels(LogisticsAccount logisticsAccount)
            {
                Account = logisticsAccount;
                if (Account == null)
                {
                    Account = new LogisticsAccount();
                    Account.LogistCompany = (int)Helper.Company;
                }
            }

            public void Save()
            {
                LogisticsClientHelper.SaveLogistiAccountClient(Account);
            }

            private LogisticsAccount _acount;
            public LogisticsAccount Account 
            { 
                get
                { 
                    return _acount; 
                }
                set
                {
                    // PropertyChanged fires only when a different object is assigned.
                    if (_acount != value)
                    {
                        _acount = value;
                        OnPropertyChanged("Account");
                    }
                }
            }

        }        
        #endregion
    }
}
