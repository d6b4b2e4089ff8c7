/*
 * Shows a modal dialog that collects an account's member name and token, saves it through
 * LogisticsClientHelper, and then refreshes the calling ViewModels with the stored accounts.
 * ShowWindow opens the dialog on the UI thread, and OK_Click validates the two fields and hands
 * LoginWindowViewModels.Save to ThreadProxy. loginCallback then either reports the error and
 * leaves the dialog open, or copies the accounts back and closes the dialog with a true result.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.WELVIRIO
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        /// <summary>
        /// Same instance as DataContext, so the bound fields and Save work on one account object.
        /// </summary>
        public LoginWindowViewModels viewModels;
        /// <summary>
        /// Caller's view model, set only through ShowWindow; loginCallback writes the refreshed
        /// accounts into it.
        /// </summary>
        private ViewModels v;
        public LoginWindow(LogisticsAccount cusCode)
        {
            InitializeComponent();
            DataContext = viewModels = new LoginWindowViewModels(cusCode);
        }

        /// <summary>
        /// 窗口状态
        /// </summary>
        static internal bool ShowWindow(ViewModels _viewModel, LogisticsAccount cusCode = null)
        {
            // Called off the UI thread, it re-invokes itself through the dispatcher and waits for
            // the dialog's result, since a WPF window has to be created on the UI thread.
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow(cusCode) { v = _viewModel }.ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, LogisticsAccount, bool>(ShowWindow), _viewModel, cusCode);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace member name or token stops here with a message, and nothing is
            // saved.
            if (viewModels.Account == null || string.IsNullOrWhiteSpace(viewModels.Account?.AccountId))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("会员名不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountPassword))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("token不能为空！");
                return;
            }
            this.IsShowProgressBar = true;
            Utilities.ThreadProxy.Execute(
                viewModels.Save,
                loginCallback);
        }

        /// <summary>
        /// 登陆回调
        /// </summary>
        /// <param name="result"></param>
        private void loginCallback(Utilities.ThreadProxyCallbackResult result)
        {
            // On failure the progress bar is hidden and the dialog stays open so the user can
            // retry.
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
                return;
            }
            if (v != null)
            {
                v.Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Helper.Company));
                // With one stored account that account becomes current; otherwise the account
                // flagged IsDefault is chosen, or null if none is flagged.
                if (v.Accounts.Count == 1)
                {
                    v.Account = v.Accounts[0];
                }
                else
                {
                    v.Account = v.Accounts.FirstOrDefault(a => a.IsDefault);
                }
            }
            // Setting DialogResult closes the window and makes ShowDialog, and so ShowWindow,
            // return true.
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        #region 市场Key处理

        /// <summary>
        /// 数据绑定
        /// </summary>
        public class LoginWindowViewModels : INotifyPropertyChanged
        {
            #region 属性通知
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    this._propertyChanged += value;
                }
                remove
                {
                    this._propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
            #region Property
            LogisticsAccount _acount;
            public LoginWindowViewModels(LogisticsAccount logisticsAccount)
            {
                this.Account = logisticsAccount;
                // Without an account to edit, a new one is created for the company currently set
                // in Helper.Company.
                if (this.Account == null)
                {
                    Account = new LogisticsAccount();
                    this.Account.LogistCompany = (int)Helper.Company;
                }
            }

            /// <summary>
            /// 保存数据
            /// </summary>
            public void Save()
            {
                LogisticsClientHelper.SaveLogistiAccountClient(this.Account);
            }

            public LogisticsAccount Account
            {
                get { return _acount; }
                // Notifies only when a different account object is assigned.
                set { if (_acount != value) { _acount = value; OnPropertyChanged("Account"); } }
            }
            #endregion
        }
        #endregion
    }
}
