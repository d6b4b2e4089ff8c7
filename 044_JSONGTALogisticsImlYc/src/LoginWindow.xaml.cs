/*
 * Collects the API account and password for the current Helper.Company in a modal window,
 * prefilled from the pair Helper.GetCusPas returns. On OK it stores the trimmed pair with
 * LogisticsClientHelper.Save, and ShowWindow opens it from any thread and reports whether the user
 * confirmed.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.ImlYc
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();


            string[] cusPas = Helper.GetCusPas();
            // Prefill happens only for exactly two entries, account first and password second, the
            // same order OK_Click saves in.
            if (cusPas != null && cusPas.Length == 2)
            {
                txtToken.Text = cusPas[0];
                txtKEY.Text = cusPas[1];
            }
            else if (string.IsNullOrEmpty(this.txtKEY.Text))
            {
                this.txtKEY.Focus();
            }
            // This runs after the key branch, so when both boxes are empty the token box ends up
            // focused.
            if (string.IsNullOrEmpty(this.txtToken.Text))
            {
                this.txtToken.Focus();
            }
        }

        internal static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                // Off the UI thread it re-enters itself through the dispatcher, so the window is
                // always created and shown on the UI thread.
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {

            if (string.IsNullOrWhiteSpace(this.txtToken.Text))
            {
                MessageBoxHelper.ShowMessage("Api账号不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.txtKEY.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("Api密码不能为空！");
                return;
            }
            // Trimming follows the whitespace checks, so neither saved value can be empty.
            LogisticsClientHelper.Save(Helper.Company, new string[] { this.txtToken.Text.Trim(), this.txtKEY.Text.Trim() });
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
