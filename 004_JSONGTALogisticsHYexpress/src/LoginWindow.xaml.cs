/*
 * Dialog that collects the service token and key, prefilled from storage, and saves them only when
 * both are non-blank. ShowWindow moves to the UI thread itself, so Helper.ValidationLogin can call
 * it from any thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            var data = Helper.GetCusPas();
            // Prefills only when storage holds exactly two entries.
            if (data != null && data.Length == 2)
            {
                txtToken.Text = data[0];
                txtKEY.Text = data[1];
            }
            // Focus goes to the first empty field, checking the token before the key.
            if (string.IsNullOrEmpty(txtToken.Text))
                txtToken.Focus();
            else if (string.IsNullOrEmpty(txtKEY.Text))
                txtKEY.Focus();
        }
        internal static bool ShowWindow()
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                // On a worker thread, it re-runs itself synchronously through the dispatcher; that
                // run takes the UI-thread branch and its result is returned here.
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtToken.Text))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserTokenNotNull);
                return;
            }
            if (string.IsNullOrWhiteSpace(txtKEY.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage(Properties.Resources.UserKeyNotNull);
                return;
            }
            // Stored as token then key, which is the order GetPdfLabel and ValidationLogin index.
            LogisticsClientHelper.Save(LogisticsCompany.HYExpress, new string[] { txtToken.Text, txtKEY.Text });
            // Setting DialogResult closes the dialog and makes ShowWindow return true.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
