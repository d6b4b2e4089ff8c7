using JSON.GTA.API.Contract.Entity;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Effects;

using System.Runtime.CompilerServices;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System.Windows.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.BELRIREN
{
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindowViewModels viewModels;

        public LoginWindow(LogisticsAccount cusCode)
        {
            InitializeComponent();
            DataContext = viewModels = new LoginWindowViewModels(cusCode);
        }

        private ViewModels v;

        /// <summary>
        /// Shows the account window modally. When called off the UI thread, it re-invokes itself
        /// through the dispatcher, so the window is always created on the UI thread. Returns true
        /// only after a successful save.
        /// </summary>
        internal static bool ShowWindow(ViewModels _viewModel, LogisticsAccount cusCode = null)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var logserver = new LoginWindow(cusCode);
                // The caller's view model is kept so its account list can be refreshed after
                // saving.
                logserver.v = _viewModel;
                return logserver.ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, LogisticsAccount, bool>(ShowWindow), _viewModel, cusCode);
            }
        }

        /// <summary>
        /// Validates the input, then saves in the background. The window stays open until
        /// loginCallback runs.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (viewModels.Account==null||string.IsNullOrWhiteSpace(viewModels.Account?.AccountPassword))
            {
                MessageBoxHelper.ShowMessage("ApiKey不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountPassword))
            {
                MessageBoxHelper.ShowMessage("账号不能为空！");
                return;
            }

            // The progress bar stays on until the callback either shows an error or closes the
            // window.
            IsShowProgressBar = true;
            ThreadProxy.Execute(viewModels.Save, loginCallback);
        }

        /// <summary>
        /// Runs after Save. On error it shows the message and leaves the window open for another
        /// try.
        /// </summary>
        private void loginCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                IsShowProgressBar = false;
                return;
            }
            if (v != null)
            {
                // Reloads the accounts from storage so the caller sees the saved account.
                v.Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccounts(Helper.Company));
                // A single account is selected directly. Otherwise the default account is
                // selected, or null if none is marked.
                if (v.Accounts.Count == 1)
                {
                    v.Account = v.Accounts[0];
                }
                else
                {
                    v.Account = v.Accounts.FirstOrDefault(a => a.IsDefault);
                }
            }
            // Setting DialogResult closes the modal window and makes ShowWindow return true.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }


        public class LoginWindowViewModels : INotifyPropertyChanged
        {
            [NonSerialized] private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private LogisticsAccount _acount;

            /// <summary>
            /// Edits the given account in place. With null, it starts a new account tied to the
            /// current carrier company.
            /// </summary>
            public LoginWindowViewModels(LogisticsAccount logisticsAccount)
            {
                Account = logisticsAccount;
                if (Account == null)
                {
                    Account = new LogisticsAccount();
                    Account.LogistCompany = (int) Helper.Company;
                }
            }

            public void Save()
            {
                LogisticsClientHelper.SaveLogistiAccount(Account);
            }

            public LogisticsAccount Account
            {
                get { return _acount; }
                set
                {
                    if (_acount != value)
                    {
                        _acount = value;
                        OnPropertyChanged("Account");
                    }
                }
            }
        }
    }
}
