/*
 * Dialog that asks for a single account token, pre-filled from the saved entry. OK saves the token
 * as a one-element array, and ShowWindow moves to the UI thread when it is called from elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.QFH
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : ControlLibrary.BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            var credentials = Helper.GetAccountPwd();
            // Pre-fills only when exactly one entry is saved, which matches what ValidationLogin
            // accepts.
            if (credentials != null && credentials.Length == 1)
            {
                txtAccountName.Text = credentials[0];
            }
            if (string.IsNullOrWhiteSpace(txtAccountName.Text))
            {
                txtAccountName.Focus();
            }
        }
        internal static bool ShowWindow()
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                // From any other thread, the dispatcher reruns this method on the UI thread and
                // blocks until the dialog closes, returning its result.
                return Application.Current.Dispatcher.Invoke(new Func<bool>(LoginWindow.ShowWindow));
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtAccountName.Text))
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(Properties.Resources.UserNameNotNull);
                return;
            }
            LogisticsClientHelper.Save(LogisticsCompany.QFH, new string[] { txtAccountName.Text });
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, and nothing is
            // saved.
            Close();
        }
    }
}
