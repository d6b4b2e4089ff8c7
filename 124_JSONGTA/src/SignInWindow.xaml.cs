/*
 * Collects an account and password, hands them to SignIn.Run, and closes with a true DialogResult
 * only when Run returns null; any other result is shown as a message and the window stays open.
 */
using System;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA
{
    /// <summary>
    /// Account and password, checked by the account server at apiUri.
    /// </summary>
    public partial class SignInWindow : BaseWindow
    {
        public SignInWindow()
        {
            InitializeComponent();
            account.Focus();
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            string message;
            try
            {
                message = SignIn.Run(account.Text, password.Password);
            }
            catch (Exception ex)
            {
                // An exception from the sign-in is shown in the same way as a refused sign-in.
                message = ex.Message;
            }
            if (message != null)
            {
                MessageBoxHelper.ShowMessage(message);
                return;
            }
            DialogResult = true;
        }
    }
}
