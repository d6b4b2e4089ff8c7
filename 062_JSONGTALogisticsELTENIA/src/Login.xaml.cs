/*
 * Shows a modal window where the user enters the account token. The window prefills the token
 * stored for MainWindow's company. OK saves the trimmed text through Common.SetAccount and closes
 * with a true result. ShowDialog can be called from any thread and returns true only when OK
 * completed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using ApplicationExt = JSON.GTA.ApplicationExt;

namespace JSON.GTA.Logistics.ELTENIA
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login : BaseWindow
    {
        public Login()
        {
            InitializeComponent();
            string[] tokenStr = Common.GetAccount();
            if (tokenStr != null)
            {
                Token.Text = tokenStr[0];
            }
            else
            {
                Token.Focus();
            }
        }
        #region 按钮事件
        /// <summary>
        /// 确定
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Common c = new Common();
            if (string.IsNullOrWhiteSpace(Token.Text))
            {
                MessageBoxHelper.ShowMessage("Token不能为空");
                return;
            }
            c.SetAccount(Token.Text.Trim());
            DialogResult = true;
        }
        #endregion

        public static bool ShowDialog(Window owner)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return true == new Login { Owner = owner }.ShowDialog();
            }

            // Off the UI thread the call is re-run through the dispatcher, which blocks until the
            // dialog closes.
            return (bool)Application.Current.Dispatcher.Invoke(new System.Func<Window, Boolean>(ShowDialog), owner);
        }

    }
}
