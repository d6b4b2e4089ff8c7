/*
 * Dialog for adding or editing one logistics account for a company. ShowWindow runs it modally on
 * the UI thread and returns true only when a save succeeded. OK_Click validates the fields and
 * calls AccountHelper.GetAccountLDO to check for a duplicate id. It then saves on a background
 * thread through ThreadProxy, and loginCallback refreshes the orders view model's account list and
 * selection. The nested LoginWindowViewModels holds the account being edited and raises change
 * notifications for it.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using JSON.LogisticsDock;

namespace JSON.GTA.Logistics.SyveDor
{
    public partial class AccountView : BaseWindow
    {
        LogisticsCompany Company;

        public LoginWindowViewModels viewModels;
        /// <summary>
        /// Null when adding a new account; non-null when editing, which lifts the duplicate-id
        /// check in OK_Click.
        /// </summary>
        private JSON.GTA.API.Contract.Entity.LogisticsAccount Couser;

        /// <summary>
        /// Set only through ShowWindow's object initializer; when it is null, the view-model
        /// updates below are skipped.
        /// </summary>
        private LogisticsOrdersViewModel ordersViewModel = null;

        public AccountView(JSON.GTA.API.Contract.Entity.LogisticsAccount couser, LogisticsCompany company)
        {
            Company = company;
            this.Couser = couser;
            this.InitializeComponent();

            this.DataContext = viewModels = new LoginWindowViewModels(couser, Company);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The password field is the one reported as ApiKey; it is checked before the account
            // id.
            if (viewModels.Account == null || string.IsNullOrWhiteSpace(viewModels.Account?.AccountPassword))
            {
                MessageBoxHelper.ShowMessage("ApiKey不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountId))
            {
                MessageBoxHelper.ShowMessage("账号不能为空！");
                return;
            }
            //判重
            var accounts = AccountHelper.GetAccountLDO(Company);
            // The reloaded list is pushed to the view model before the duplicate check, because
            // GetAccountLDO may already have saved and reloaded accounts.
            if (ordersViewModel != null)
            {
                ordersViewModel.Accounts = accounts;
            }
            var existing = accounts.FirstOrDefault(s => s.AccountId == viewModels.Account.AccountId);
            // An existing id is allowed when editing, since the edited account matches itself.
            if (existing != null && Couser == null)
            {
                MessageBoxHelper.ShowDialogMessage("不能添加相同账号");
                return;
            }
            // The progress bar is hidden again only on error; on success the dialog closes through
            // DialogResult instead.
            this.IsShowProgressBar = true;
            ThreadProxy.Execute(() => this.viewModels.Save(), loginCallback);
        }

        private void loginCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
                return;
            }
            if (ordersViewModel != null)
            {
                ordersViewModel.Accounts = AccountHelper.GetAccountLDO(Company);
                // A single account is selected outright; otherwise the first default account is
                // selected, which may be null.
                if (ordersViewModel.Accounts.Count == 1)
                {
                    ordersViewModel.Account = ordersViewModel.Accounts[0];
                }
                else
                {
                    ordersViewModel.Account = ordersViewModel.Accounts.FirstOrDefault(a => a.IsDefault);
                }
                if (ordersViewModel.Account != null)
                {
                    ordersViewModel.Account.LogistCompany = (int)Company;
                }
            }
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Binding source for the dialog; Save writes the current Account through
        /// LogisticsClientHelper and runs on the worker thread started by OK_Click.
        /// </summary>
        public class LoginWindowViewModels : System.ComponentModel.INotifyPropertyChanged
        {

            /// <summary>
            /// Handlers are held in a field marked NonSerialized so that subscribers stay out of
            /// serialized state.
            /// </summary>
            [NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            public LogisticsCompany Company1;

            /// <summary>
            /// Without an account, a blank one tagged with the company code is created; a passed
            /// account is edited in place rather than copied.
            /// </summary>
            public LoginWindowViewModels(JSON.GTA.API.Contract.Entity.LogisticsAccount logisticsAccount, LogisticsCompany company)
            {
                Account = logisticsAccount;
                if (Account == null)
                {
                    Account = new JSON.GTA.API.Contract.Entity.LogisticsAccount();
                    Account.LogistCompany = (int)(company);
                }
            }

            public void Save()
            {
                LogisticsClientHelper.SaveLogistiAccountClient(Account);
            }

            private JSON.GTA.API.Contract.Entity.LogisticsAccount _acount;

            public JSON.GTA.API.Contract.Entity.LogisticsAccount Account
            {
                get
                {
                    return _acount;
                }
                set
                {
                    // The comparison is by reference, so assigning the same instance raises no
                    // notification.
                    if (_acount != value)
                    {
                        _acount = value;
                        OnPropertyChanged("Account");
                    }
                }
            }
        }

        /// <summary>
        /// Off the UI thread, the call is marshalled through the Dispatcher, and the method runs
        /// again on the UI thread where the first branch applies.
        /// </summary>
        internal static bool ShowWindow(LogisticsOrdersViewModel _viewModel, LogisticsCompany company, JSON.GTA.API.Contract.Entity.LogisticsAccount couser = null)
        {
            if (Application.Current.IsUIThread())
            {
                return new AccountView(couser, company) { ordersViewModel = _viewModel }.ShowDialog() == true;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<LogisticsOrdersViewModel, LogisticsCompany, JSON.GTA.API.Contract.Entity.LogisticsAccount, bool>(ShowWindow), _viewModel, company, couser);
        }
    }
}
