/*
 * Modal dialog for entering the account and secret of Helper.Company. It saves them as the two
 * config lines and reports through ShowWindow whether the user confirmed, switching to the UI
 * thread when needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using System.Xaml;
using JSON.GTA.Logistics.QUATAVIA.Properties;

namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            base.Title = String.Format("{0}授权设置", DisplayHelper.GetDisplayName(Helper.Company));
            string[] data = Helper.CusIdAndToken();
            // Prefills only when the file holds exactly two lines, the same shape
            // Helper.ValidationLogin accepts.
            if (data != null && data.Length == 2)
            {
                userId.Text = data[0];
                userPassword.Password = data[1];
            }

            if (string.IsNullOrWhiteSpace(userId.Text))
            {
                userId.Focus();
            }
            else if (string.IsNullOrWhiteSpace(userPassword.Password))
            {
                userPassword.Focus();
            }
        }

        /// <summary>
        /// A blank field makes the click do nothing and leaves the dialog open; both values are
        /// trimmed before saving.
        /// </summary>
        private void Login_Click(object sender, RoutedEventArgs e)
        {
            // login ui
            if (string.IsNullOrWhiteSpace(userId.Text.Trim()))
                return;

            if (string.IsNullOrWhiteSpace(userPassword.Password.Trim()))
                return;

            Helper.Save(Helper.Company, userId.Text.Trim(), userPassword.Password.Trim());

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            base.DialogResult = true;
        }

        internal static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
            {
                return new LoginWindow().ShowDialog() == true;
            }

            // Off the UI thread, the call re-enters itself through the Dispatcher and blocks until
            // the dialog closes.
            return Application.Current.Dispatcher.Invoke((Func<bool>)(ShowWindow));
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.CDEKSystem.ru/faq/");

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without a DialogResult makes ShowWindow return false.
            this.Close();
        }
    }
}
