/*
 * Dialog for the shared account. It preloads Common.Current's ID, password and label token, and OK
 * saves them through SetAccount only when ID and password are non-blank. ShowDialog returns true
 * only for a confirmed save, and re-invokes itself on the dispatcher when called off the UI
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YWSJ
{
    public partial class Login : BaseWindow
    {
        public Login()
        {
            InitializeComponent();
            this.appToken.Text = Common.Current.AccountId;
            this.appKey.Text = Common.Current.AccountPassword;
            this.Identify.Text = Common.Current.LableToken;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(appToken.Text))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("API账号不能为空");
                return;
            }

            if (string.IsNullOrWhiteSpace(appKey.Text))
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("API密码不能为空");
                return;
            }

            // Only the ID is trimmed; the password and token are stored exactly as typed.
            Common.Current.SetAccount(appToken.Text.Trim(), appKey.Text, Identify.Text);
            this.DialogResult = true;
        }
        public static bool ShowDialog(Window owner)
        {
            if (Application.Current.IsUIThread())
            {
                return new Login() { Owner = owner }.ShowDialog() == true;
            }
            return (bool)Application.Current.Dispatcher.Invoke(new Func<Window, bool>(ShowDialog), owner);
        }
    }
}
