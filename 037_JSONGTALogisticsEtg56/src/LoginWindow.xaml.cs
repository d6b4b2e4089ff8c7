/*
 * Shows a modal login dialog for the carrier account. ShowWindow creates the window on the UI
 * thread. OK_Click checks that an id and password are filled in, then runs the nested view model's
 * Save on a worker through ThreadProxy. loginCallback either shows the error or reloads the
 * caller's account list and closes the dialog with true.
 */
using System;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Logistics.Etg56.Properties;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Logistics.Etg56.Service;

namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindowViewModels viewModels;
        /// <summary>
        /// Holds the caller's view model, set by ShowWindow. loginCallback refreshes its accounts
        /// after a successful save, and skips that step when this is null.
        /// </summary>
        private ViewModels v;
        public LoginWindow(LogisticsAccount cusCode)
            : base()
        {
            InitializeComponent();

            this.DataContext = this.viewModels = new LoginWindowViewModels(cusCode);
        }

        internal static bool ShowWindow(ViewModels _viewModel, LogisticsAccount cusCode = null)
        {
            // Off the UI thread, the same method is invoked again through the dispatcher, which
            // blocks until the dialog closes and passes its result back.
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                var window = new LoginWindow(cusCode) { v = _viewModel };
                return window.ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, LogisticsAccount, bool>(LoginWindow.ShowWindow), _viewModel, cusCode);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks return before the worker starts, so an empty id or password never
            // reaches Save.
            if (this.viewModels.Account == null || string.IsNullOrWhiteSpace(this.viewModels.Account?.AccountId))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserNameNotNull);
                return;
            }
            if (string.IsNullOrWhiteSpace(this.viewModels.Account.AccountPassword))
            {

                MessageBoxHelper.ShowMessage(Properties.Resources.UserPwdNotNull);
                return;
            }

            // The progress bar stays on until loginCallback runs; on success it is not turned off
            // because the window closes.
            this.IsShowProgressBar = true;
            ThreadProxy.Execute(viewModels.Save, loginCallback, null);
        }

        private void loginCallback(ThreadProxyCallbackResult result)
        {

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
            }
            else
            {
                //重新加载账号
                if (this.v != null)
                {
                    this.v.Accounts = new ObservableCollection<LogisticsAccount>(JSON.GTA.Logistics.LogisticsClientHelper.GetAccounts(Helper.Company));
                    // A single account becomes the current one. With several, the one marked
                    // default is chosen, or null when none is marked.
                    if (this.v.Accounts.Count == 1)
                    {
                        this.v.Account = this.v.Accounts[0];
                    }
                    else
                    {
                        this.v.Account = this.v.Accounts.FirstOrDefault(a => a.IsDefault);
                    }
                }
                // Setting DialogResult closes the dialog and makes ShowWindow return true.
                this.DialogResult = true;

            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public class LoginWindowViewModels : INotifyPropertyChanged
        {
            [field: NonSerializedAttribute()]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>Occurs when property changed</summary>
            /// <param name="propertyName">The property name which be changed</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            public LoginWindowViewModels(LogisticsAccount logisticsAccount)
            {

                // A null account is replaced by an empty one. Either way LogistCompany is set to
                // Helper.Company, so the saved record belongs to this carrier.
                this.Account = logisticsAccount;
                if (Account == null)
                    this.Account = new LogisticsAccount();
                Account.LogistCompany = (int)Helper.Company;
            }

            public void Save()
            {
                JSON.GTA.Logistics.LogisticsClientHelper.SaveLogistiAccount(this.Account);
            }


            public LogisticsAccount Account
            {
                get
                {
                    return _acount;
                }
                set
                {
                    if (_acount != value)
                    {
                        _acount = value;
                        OnPropertyChanged("Account");
                    }
                }
            }
            private LogisticsAccount _acount;

        }
    }

}
