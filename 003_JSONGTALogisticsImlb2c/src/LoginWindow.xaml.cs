/*
 * Dialog that collects the two credential values for the company currently in Helper.Company and
 * saves them through LogisticsClientHelper. It pre-fills both boxes when a stored pair exists. On
 * OK it saves the trimmed values and closes with a true result. ShowWindow moves to the UI thread
 * when it is called from another thread, so Helper.ValidationLogin can use it during background
 * work.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.Imlb2c
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            // Focus falls on the key box when no pair is stored, but an empty token box takes
            // focus last and wins.
            string[] codes = Helper.GetCusPas();
            if (codes != null && codes.Length == 2)
            {
                txtToken.Text = codes[0];
                txtKEY.Text = codes[1];
            }
            else
            {
                if (string.IsNullOrEmpty(txtKEY.Text))
                {
                    txtKEY.Focus();
                }
            }
            if (string.IsNullOrEmpty(txtToken.Text))
            {
                txtToken.Focus();
            }
        }

        internal new static bool ShowWindow()
        {
            // Off the UI thread, the method calls itself again through the dispatcher and blocks
            // until the dialog result comes back.
            if (Application.Current.IsUIThread())
                return new LoginWindow().ShowDialog() == true;
            else
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            //验证用户密码是否有效
            if (string.IsNullOrWhiteSpace(txtToken.Text))
            {
                MessageBoxHelper.ShowMessage(Imlb2c.Properties.Resources.UserTokenNotNull);
            }
            else if (string.IsNullOrWhiteSpace(txtKEY.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage(Imlb2c.Properties.Resources.UserKeyNotNull);
            }
            else
            {
                // Values are stored trimmed as [token, key], the layout that GetCusPas returns and
                // that the constructor reads back.
                LogisticsClientHelper.Save(Helper.Company, new string[] { txtToken.Text.Trim(), txtKEY.Text.Trim() });
                DialogResult = true;
            }

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
