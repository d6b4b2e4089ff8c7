/*
 * A modal dialog for entering or editing a carrier account ID and password, bound to the nested
 * LoginWindowViewModels. The static Login method creates the window on the UI thread, attaches the
 * caller's CreateOrders.ViewModel as v, and reports whether the dialog closed with a true result.
 * Login_Click validates the input, rejects a duplicate ID when adding, and runs the view model's
 * Save through ThreadProxy.Execute. loginCallback then reloads v's account list, chooses the
 * selected account, and sets DialogResult so that Login returns true.
 */
using JSON.GTA.API.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : JSON.GTA.ControlLibrary.BaseWindow
    {
        private LogisticsCompany Company;
        public LoginWindowViewModels viewModels;
        /// <summary>
        /// The account being edited, or null when adding. When it is non-null, the duplicate-ID
        /// check in Login_Click is bypassed.
        /// </summary>
        LogisticsAccount CusCode;
        /// <summary>
        /// Assigned by Login through an object initializer, so it is only set after the constructor
        /// has run.
        /// </summary>
        private CreateOrders.ViewModel v;
        private LoginWindow(LogisticsAccount cusCode,LogisticsCompany company)
        {
            CusCode = cusCode;
            Company = company;
            InitializeComponent();
            DataContext = viewModels = new LoginWindowViewModels(cusCode, Company);
        }


        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountId))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(Properties.Resources.UserIdNotNull);
                return;
            }
            if (string.IsNullOrWhiteSpace(viewModels.Account.AccountPassword))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(Properties.Resources.UserPasswordNotNull);
                return;
            }
            // Reloads the accounts through Helper.GetAccountLDO, which may also merge and save the
            // legacy login pair, before the duplicate lookup.
            v.Accounts = Helper.GetAccountLDO(Company);
            v.Account = v.Accounts.FirstOrDefault(o => o.AccountId == viewModels.Account.AccountId);

            // Adding an ID that already exists is refused. Editing (CusCode set) proceeds even
            // when the ID is found, so an account can be saved under its own ID.
            if (v.Account == null || CusCode != null)
            {
                IsShowProgressBar = true;
                // The progress bar stays on until loginCallback either reports an error or closes
                // the window.
                JSON.GTA.Utilities.ThreadProxy.Execute(viewModels.Save, loginCallback, null);
            }
            else
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowDialogMessage("不能添加相同账号"); 
            }
        }
        private void loginCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                // On error the window stays open with the entered values, so the user can correct
                // them and retry.
                IsShowProgressBar = false;
            }
            else
            {
                if (v != null)
                {
                    v.Accounts = Helper.GetAccountLDO(Company);
                    // With a single account, that account is selected. With several, the first one
                    // marked IsDefault is chosen, or null if none is marked.
                    if (v.Accounts.Count == 1)
                    {
                        v.Account = v.Accounts[0];
                    }
                    else
                    {
                        v.Account = v.Accounts.FirstOrDefault(a => a.IsDefault);
                    }
                }
                // Setting DialogResult closes the modal window and makes ShowDialog return true in
                // Login.
                DialogResult = true;
            }
        }

        #region 静态方法
        /// <summary> 
        /// 登录
        /// </summary>
        /// <returns></returns>
        public static bool Login(CreateOrders.ViewModel _viewModel, LogisticsCompany company, LogisticsAccount cusCode = null)
        {
            if (Application.Current.IsUIThread())
            {
                var rt = new LoginWindow(cusCode, company) { v = _viewModel }.ShowDialog();
                // ShowDialog returns a nullable bool; only an explicit true counts as a successful
                // login.
                return rt.GetValueOrDefault() == true && rt.HasValue;
            }
            // Off the UI thread, Login calls itself again through the dispatcher and blocks until
            // the dialog's result comes back.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<CreateOrders.ViewModel, LogisticsCompany, LogisticsAccount, bool>(Login), _viewModel, company, cusCode);
        }
        #endregion

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog yields false and Login reports
            // failure.
            Close();
        }
        //Binding
        public class LoginWindowViewModels : System.ComponentModel.INotifyPropertyChanged
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            public LoginWindowViewModels(LogisticsAccount logisticsAccount,LogisticsCompany company)
            {
                this.Account = logisticsAccount;
                // With no account passed in, a fresh account is created and tagged with the
                // company's numeric value, so the save stores it under that carrier.
                if (this.Account == null)
                {
                    this.Account = new LogisticsAccount();
                    this.Account.LogistCompany = (int)company;
                }
            }

            public void Save()
            {
                JSON.GTA.Logistics.LogisticsClientHelper.SaveLogistiAccountClient(Account);
            }

            LogisticsAccount _acount;
            public LogisticsAccount Account
            {
                get
                {
                    return _acount;
                }
                set
                {
                    // PropertyChanged is raised only when a different instance is assigned;
                    // reassigning the same reference does nothing.
                    if (this._acount != value)
                    {
                        this._acount = value;
                        this.OnPropertyChanged("Account");
                    }
                }
            }
        }
    }
}
