/*
 * A dialog for entering and saving the account Id and key used for the logistics API. The
 * constructor pre-fills both boxes from Helper.GetClientAccount when an account already exists.
 * OK_Click rejects blank input, then stores the trimmed values through LogisticsClientHelper.Save.
 * ShowWindow reports whether the user confirmed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// InputClientAccount.xaml 的交互逻辑
    /// </summary>
    public partial class InputClientAccount : BaseWindow
    {
        public InputClientAccount()
        {
            InitializeComponent();
            // The account is a two-element array: index 0 is the Id and index 1 is the key,
            // matching the order OK_Click saves them in.
            var account = Helper.GetClientAccount();
            if (account != null)
            {
                this.txtAccountId.Text = account[0];
                this.txtAccountKey.Text = account[1];
            }
            else
            {
                this.txtAccountId.Focus();                
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtAccountId.Text))
            {
                MessageBoxHelper.ShowMessage("授权Id不能为空。");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtAccountKey.Text))
            {
                MessageBoxHelper.ShowMessage("授权密钥不能为空。");
                return;
            }
            string[] account = new string[] { this.txtAccountId.Text.Trim(), this.txtAccountKey.Text.Trim() };
            LogisticsClientHelper.Save(LogisticsCompany.CydaTix, account);
            // Setting DialogResult closes the modal dialog, so ShowDialog in ShowWindow returns
            // true only on this path.
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        internal static bool ShowWindow()
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new InputClientAccount().ShowDialog() == true;
            }

            // Off the UI thread, the method re-invokes itself through the dispatcher so the window
            // is created and shown on the UI thread, then unboxes the bool result.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow), new object[0]);
        }
    }
}
