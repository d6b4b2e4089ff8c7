/*
 * Dialog for entering the carrier login. It pre-fills both fields from the account saved for
 * MainWindow.Company and requires both to be non-blank. It then saves them trimmed, with an empty
 * token, and closes with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : BaseWindow
    {
        public Login()
        {
            InitializeComponent();
            var account = Common.GetAccount();
            if (account != null)
            {
                accountId.Text = account[0];
                password.Text = account[1];
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(accountId.Text))
            {
                MessageBoxHelper.ShowMessage("客户编码不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(password.Text))
            {
                MessageBoxHelper.ShowMessage("验证码不能为空");
                return;
            }
            var common = new Common();
            common.SetAccount(accountId.Text.Trim(), password.Text.Trim(), "");
            DialogResult = true;
        }

        public static bool ShowDialog(Window owner)
        {
            if (Application.Current.IsUIThread())
            return new Login() { Owner = owner }.ShowDialog()==true;
            // Off the UI thread, this runs itself again through the dispatcher and casts the boxed
            // bool back. A cancelled or closed dialog gives false.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<Window,bool>(ShowDialog), owner);
        }
    }
}
