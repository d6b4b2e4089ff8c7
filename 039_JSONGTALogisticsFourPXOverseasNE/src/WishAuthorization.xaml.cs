/*
 * Collects the authorization code for the FourPXOverseasNEW logistics account. The user opens or
 * copies the authorize URL, which carries AppKey as client_id and GTAUrl as redirect_uri, and
 * enters the code it yields. Yes exchanges that code through Helper.GetToken on ThreadProxy. A
 * two-element result is saved with LogisticsClientHelper and closes the window with true, which
 * ShowWindow reports to its caller.
 */
using JSON.GTA.Utilities;
using System;
using System.Windows;
using JSON.GTA.Logistics.FourPXOverseasNEW;
using JSON.GTA.ControlLibrary;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    /// <summary>
    /// WishAuthorization.xaml 的交互逻辑
    /// </summary>
    public partial class WishAuthorization : BaseWindow
    {
        private ViewModel _viewModel;
        public WishAuthorization()
        {
            this.InitializeComponent();
            this.DataContext = this._viewModel = new ViewModel();
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-invokes itself synchronously on
        /// the dispatcher. Returns true only when the dialog ended with a true result.
        /// </summary>
        internal static bool ShowWindow()
        {
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new WishAuthorization().ShowDialog() == true;
            }
            return Application.Current.Dispatcher.Invoke(new Func<bool>(WishAuthorization.ShowWindow));
        }

        private void OpenCodePage_Click(object sender, RoutedEventArgs e)
        {
            // The URL asks for response_type=code, so the page yields an authorization code for
            // the user to enter into Code.
            JSON.GTA.ControlLibrary.ProcessHelper.OpenUri(string.Format(Helper.LogisticsUrl + "/authorize/get?client_id={0}&response_type=code&redirect_uri={1}", Helper.AppKey, Helper.GTAUrl));
        }

        private void CopyCodePage_Click(object sender, RoutedEventArgs e)
        {
            // Copies the same URL as OpenCodePage_Click, for pasting into a browser by hand; a
            // message appears only when the clipboard write succeeds.
            if (JSON.GTA.Utilities.ClipboardUtility.SetText(string.Format(Helper.LogisticsUrl + "/authorize/get?client_id={0}&response_type=code&redirect_uri={1}", Helper.AppKey, Helper.GTAUrl)))
            {
                MessageBoxHelper.ShowMessage("复制成功！");
            }
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs before any network call, and the progress bar is shown only once the
            // call starts.
            if (!string.IsNullOrWhiteSpace(_viewModel.Error))
            {
                MessageBoxHelper.ShowDialogMessage(_viewModel.Error);
                return;
            }
            IsShowProgressBar = true;
            ProgressMessage = "正在授权……";
            // Helper.GetToken runs with the entered code, and its string array or error reaches
            // AuthorizationCallback.
            JSON.GTA.Utilities.ThreadProxy.Execute(new Func<string, string[]>(Helper.GetToken), _viewModel.Code, (ros) => AuthorizationCallback(ros));
        }

        private void AuthorizationCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            IsShowProgressBar = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }
            string[] values = result.Result as string[];
            // Any result other than exactly two strings leaves the window open and shows no
            // message.
            if (values != null && values.Length == 2)
            {
                // The pair is stored under the FourPXOverseasNEW company whatever Helper.Company
                // is.
                LogisticsClientHelper.Save(JSON.GTA.Logistics.LogisticsCompany.FourPXOverseasNEW, values);
                MessageBoxHelper.ShowDialogMessage("授权成功！");
                DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            [field: NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #region 授权码 _code :string (Property)
            private string _code;
            /// <summary>
            /// 授权码
            /// </summary>
            public string Code
            {
                get
                {
                    return _code;
                }
                set
                {
                    if (this._code != value)
                    {
                        this._code = value;
                        this.OnPropertyChanged("Code");
                    }
                }
            }
            #endregion

            /// <summary>
            /// Both Code and Name are checked, and both map to the same Code rule, so a blank code
            /// yields that message on two lines.
            /// </summary>
            public string Error
            {
                get
                {
                    var list = new List<string>();
                    list.Add(this["Code"]);
                    list.Add(this["Name"]);
                    return string.Join(Environment.NewLine, list.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "Code" || columnName == "Name")
                    {
                        // A code made only of whitespace counts as empty.
                        if (string.IsNullOrWhiteSpace(this.Code))
                        {
                            return "授权码不能为空";
                        }
                    }
                    return string.Empty;
                }
            }
        }
    }
}
