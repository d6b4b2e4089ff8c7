/*
 * Lets the user authorise a logistics account with an authorisation code and a custom name, then
 * saves it through Helper and refreshes the caller's account list. ShowWindow opens the modal
 * dialog on the UI thread. A non-null account puts the dialog in edit mode, with the name
 * prefilled. Yes_Click validates the nested view model and passes the code and name to
 * Helper.GetToken via Utilities.ThreadProxy. AuthorizationCallback then turns the three returned
 * strings into a LogisticsAccount. ShowWindow returns true only after a save succeeds and the
 * caller's ViewModel.Accounts and ViewModel.Account have been reloaded.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.FourPXNew;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// Authorization.xaml 的交互逻辑
    /// </summary>
    public partial class Authorization : BaseWindow
    {
        WishAuthorizationViewModel _viewModel;
        private ViewModel ViewModel;
        /// <summary>
        /// A non-null Account makes AuthorizationCallback edit that record and keep its SeqId; null
        /// means a new account is added.
        /// </summary>
        public LogisticsAccount Account;
        private Authorization(ViewModel viewModel,LogisticsAccount account)
        {
            InitializeComponent();
            this.ViewModel = viewModel;
            this.Account = account;
            // The private view model backs the Code and Name bindings and their validation
            // messages; Name starts from the edited account's Extend1, or null for a new one.
            this.DataContext = _viewModel = new WishAuthorizationViewModel();
            _viewModel.Name = account?.Extend1;
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true. Off the UI thread, the
        /// call re-enters itself through Dispatcher.Invoke, so the window is created on the UI
        /// thread.
        /// </summary>
        internal static bool ShowWindow(ViewModel viewModel, LogisticsAccount account = null)
        {

            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new Authorization(viewModel, account).ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModel, LogisticsAccount, bool>(ShowWindow), viewModel, account);
            }
        }
        #region XAML event
        /// <summary>
        /// 获取授权码链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenCodePage_Click(object sender, RoutedEventArgs e)
        {
            // Builds the authorisation-code URL from Helper.LogisticsUrl, with Helper.AppKey as
            // client_id and Helper.GTAUrl as redirect_uri, and opens it.
            ProcessHelper.OpenUri(string.Format(Helper.LogisticsUrl + "/authorize/get?client_id={0}&response_type=code&redirect_uri={1}", Helper.AppKey, Helper.GTAUrl));
        }

        private void CopyCodePage_Click(object sender, RoutedEventArgs e)
        {
            // Copies the same URL that OpenCodePage_Click opens; the confirmation shows only when
            // the clipboard write reports success.
            if (Utilities.ClipboardUtility.SetText(string.Format(Helper.LogisticsUrl + "/authorize/get?client_id={0}&response_type=code&redirect_uri={1}", Helper.AppKey, Helper.GTAUrl)))
            {
                MessageBoxHelper.ShowMessage("复制成功！");
            }
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            // Error joins the messages for both fields, so a blank code or name stops here before
            // any request starts or the progress bar appears.
            if (!string.IsNullOrWhiteSpace(_viewModel.Error))
            {
                MessageBoxHelper.ShowDialogMessage(_viewModel.Error);
                return;
            }
             
            IsShowProgressBar = true;
            ProgressMessage = "正在授权……";
            // Helper.GetToken receives the code and the name; its string[] result, or its error,
            // comes back in AuthorizationCallback.
            Utilities.ThreadProxy.Execute<string, string, string[]>(Helper.GetToken, _viewModel.Code, _viewModel.Name, AuthorizationCallback);
        }

        private void AuthorizationCallback(Utilities.ThreadProxyCallbackResult result)
        {
            // The progress bar is cleared first so that it is hidden on every outcome, including
            // errors.
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            var credentials = result.Result as string[];
            // Index 0 becomes AccountId, 1 becomes AccountPassword and 2 becomes Extend1. A null
            // result, or one of any other length, leaves the dialog open with no message.
            if (credentials != null && credentials.Length == 3)
            {
                #region  添加账户
                // This check runs before the edit branch, so an existing account whose
                // AccountPassword equals credentials[1] blocks both adding and editing.
                if (this.ViewModel.Accounts.IsEmptyAndGreaterThanZero() && this.ViewModel.Accounts.FirstOrDefault(o => o.AccountPassword == credentials[1]) != null)
                {
                    MessageBoxHelper.ShowMessage("请勿授权相同账号");
                    return;
                }
                if (Account != null)
                {
                    // SeqId is copied from the account being edited so that the saved record
                    // carries that account's identity.
                    var model = new LogisticsAccount()
                    {
                        AccountPassword = credentials[1],
                        AccountId = credentials[0],
                        LogistCompany = (int)Helper.Company,
                        Extend1 = credentials[2],
                        SeqId = Account.SeqId
                    };
                    // If the save fails, the account list is not reloaded, a failure message shows
                    // and the dialog stays open.
                    if (Helper.SaveLogistiAccountClient(model))
                    {
                        // Reloads the list and reselects the account by the AccountPassword just
                        // saved, so the caller's selection points at the freshly loaded object.
                        this.ViewModel.Accounts = Helper.GetAccounts();
                        this.ViewModel.Account = this.ViewModel.Accounts.FirstOrDefault(o => o.AccountPassword == credentials[1]);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("编辑失败！");
                        return;
                    }
                    MessageBoxHelper.ShowMessage("编辑成功！");
                    // Setting DialogResult closes the modal window and makes ShowWindow return
                    // true.
                    DialogResult = true;
                    return;

                }
                if (Helper.SaveLogistiAccountClient(new LogisticsAccount() { AccountPassword = credentials[1], AccountId = credentials[0], LogistCompany = (int)Helper.Company, Extend1 = credentials[2] }))
                {
                    this.ViewModel.Accounts = Helper.GetAccounts();
                    this.ViewModel.Account = this.ViewModel.Accounts.FirstOrDefault(o => o.AccountPassword == credentials[1]);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("授权失败！");
                    return;
                }
                MessageBoxHelper.ShowMessage("授权成功！");
                DialogResult = true;
                #endregion
            }
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Backs the dialog's bindings. IDataErrorInfo lets WPF show the per-field messages from
        /// the indexer, and Error gathers them for Yes_Click.
        /// </summary>
        private class WishAuthorizationViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private string _code;
            public string Code
            {
                get
                {
                    return _code;
                }
                set
                {
                    if(_code != value)
                    {
                        _code = value; OnPropertyChanged("Code");
                    }
                }
            }
            private string _name;
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    if(_name != value)
                    {
                        _name = value;
                        OnPropertyChanged("Name");
                    }
                }
            }

            public string Error
            {
                get
                {
                    var quer = new List<string> { this["Code"], this["Name"] };
                    // Keeps only non-blank messages. With both fields blank, the result is the two
                    // messages on separate lines; with both filled, it is empty.
                    return string.Join(Environment.NewLine, quer.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case ("Code"):
                            if (string.IsNullOrWhiteSpace(this.Code))
                            {
                                return "授权码不能为空";
                            }
                            break;
                        case ("Name"):
                            if (string.IsNullOrWhiteSpace(this.Name))
                            {
                                return "自定义名字为空";
                            }
                            break;
                    }
                    // Unknown column names and filled fields report no error.
                    return string.Empty;
                }
            }
        }
    }
}
