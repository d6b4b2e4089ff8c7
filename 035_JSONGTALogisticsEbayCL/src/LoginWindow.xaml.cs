/*
 * Collects three credentials, prefilling them from Helper.GetCusPas, and passes the trimmed values
 * to Helper.Oauth through ThreadProxy. The dialog returns true only when that call finishes
 * without error. Entries 0, 1 and 2 of the stored array fill txtCustomerCode, txtAccountKey and
 * txtEbayID, and index 2 is the value other windows send as customerId.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.EbayCL.Properties;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.EbayCL
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        /// <summary>
        /// Marshals itself onto the UI thread when called from another thread, so callers on any
        /// thread still get the dialog result back.
        /// </summary>
        internal static Boolean ShowWindow()
        {
            if (Application.Current.IsUIThread())
            {
                var dialog = new LoginWindow();
                return dialog.ShowDialog() == true;
            }
            else
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }

        public LoginWindow()
        {
            InitializeComponent();
            var cusPas = Helper.GetCusPas();
            // A null or empty array leaves the fields blank, while a non-empty array is read at
            // indexes 0 to 2.
            if (cusPas != null && cusPas.Length > 0 && cusPas != null)
            {
                txtCustomerCode.Text = cusPas[0];
                txtAccountKey.Text = cusPas[1];
                txtEbayID.Text = cusPas[2];
            }
            // Focus goes to the first field when no code was stored, otherwise straight to the key
            // field.
            if (string.IsNullOrWhiteSpace(txtCustomerCode.Text))
            {
                txtCustomerCode.Focus();
            }
            else
                txtAccountKey.Focus();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Fields are checked in order and only the first blank one is reported.
            // Whitespace-only input counts as blank, and the values are trimmed only when passed
            // on.
            if (string.IsNullOrWhiteSpace(txtCustomerCode.Text))
            {
                MessageBoxHelper.ShowMessage("开发者ID不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtAccountKey.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("Secret 不能为空");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtEbayID.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("Ebay店铺Id 不能为空");
                return;
            }
            ThreadProxy.Execute(Helper.Oauth, txtCustomerCode.Text.Trim(), txtAccountKey.Text.Trim(), txtEbayID.Text.Trim(), this.loginCallback);
        }

        /// <summary>
        /// On error the message is shown and the progress bar cleared so the user can try again. On
        /// success DialogResult closes the window.
        /// </summary>
        void loginCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
                return;
            }
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
