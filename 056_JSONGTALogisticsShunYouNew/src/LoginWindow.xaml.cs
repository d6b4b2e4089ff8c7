/*
 * A modal dialog that collects the customer name and code required by the carrier's API. It is
 * pre-filled from the store keyed by Helper.Company. OK saves both values and closes with a true
 * result, which ShowWindow hands back to Helper.ValidationLogin.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.ShunYouNew
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            this.txtCustomerName.ToolTip = "请向" + JSON.GTA.DisplayHelper.GetDisplayName(Helper.Company) + "申请";
            this.txtCustomerCode.ToolTip = "请向" + JSON.GTA.DisplayHelper.GetDisplayName(Helper.Company) + "申请";
            string[] inf = Helper.GetCusPas();
            if (inf != null && inf.Length == 2)
            {
                this.txtCustomerName.Text = inf[0];
                this.txtCustomerCode.Text = inf[1];
            }
            // Focus moves to the code field only when that field is still blank after pre-filling.
            if (string.IsNullOrWhiteSpace(this.txtCustomerCode.Text))
            {
                this.txtCustomerCode.Focus();
            }
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it calls itself again through the
        /// dispatcher synchronously, so the caller blocks until the dialog closes.
        /// </summary>
        internal static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.txtCustomerName.Text))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserNameNotNull);
                return;
            }
            if (string.IsNullOrWhiteSpace(this.txtCustomerCode.Text))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserCodeNotNull);
                return;
            }
            // Both texts are saved exactly as typed, before DialogResult = true closes the window.
            // A blank field shows a message and leaves the window open.
            LogisticsClientHelper.Save(Helper.Company, new string[] { this.txtCustomerName.Text, this.txtCustomerCode.Text });
            this.DialogResult = true;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so ShowWindow
            // reports no login.
            this.Close();
        }
    }
}
