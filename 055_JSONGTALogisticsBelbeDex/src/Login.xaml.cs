/*
 * Lets the user enter and save the carrier account. The constructor fills both boxes from the
 * saved pair, OK_Click checks the entries and stores them, and ShowDialog opens the window modally
 * from any thread and reports whether it was accepted.
 */
using System;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.BelbeDex
{
    /// <summary>
    /// Asks for the carrier's partner id and check word and saves them for the order window's company.
    /// </summary>
    public partial class Login : BaseWindow
    {
        public Login()
        {
            InitializeComponent();
            var strs = Common.GetAccount(0);
            // A missing or shorter saved array leaves both boxes empty rather than indexing past
            // its end.
            if (strs != null && strs.Length >= 2)
            {
                accountId.Text = strs[0];
                password.Text = strs[1];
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
            Common.SetAccount(accountId.Text.Trim(), password.Text.Trim());
            DialogResult = true;
        }

        public static bool ShowDialog(Window owner)
        {
            if (Application.Current.IsUIThread())
            {
                return new Login() { Owner = owner }.ShowDialog() == true;
            }
            // Off the UI thread the call is re-run through the dispatcher; Invoke returns object,
            // hence the cast.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<Window, bool>(ShowDialog), owner);
        }
    }
}
