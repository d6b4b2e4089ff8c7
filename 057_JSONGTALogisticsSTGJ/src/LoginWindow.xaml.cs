/*
 * Dialog that collects the single userToken for Helper.Company, pre-filling it from the stored
 * credentials and saving the trimmed value when OK is pressed. ShowWindow opens it modally,
 * re-invoking itself through the dispatcher when called off the UI thread, and returns true only
 * when OK closed it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.STGJ
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            var cp = Helper.GetCusPas();

            // Pre-fills only when exactly one value is stored; otherwise the empty box gets focus.
            if (cp != null && cp.Length == 1)
            {
                this.txtKEY.Text = cp[0];
            }
            else
            {
                if (String.IsNullOrEmpty(this.txtKEY.Text)) { this.txtKEY.Focus(); }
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
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            string KEY = this.txtKEY.Text.ToString();

            if (string.IsNullOrWhiteSpace(KEY))
            {
                MessageBoxHelper.ShowMessage("userToken（客户唯一标识）！"); return;
            }

            // The blank check runs on the raw text but the trimmed text is saved; rejecting
            // whitespace-only input means the saved value is never empty.
            LogisticsClientHelper.Save(Helper.Company, new String[] { this.txtKEY.Text.Trim() });

            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }

}
