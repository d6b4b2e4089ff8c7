/*
 * Dialog where the user enters the userToken, saved for Helper.Company as a one-element array, the
 * shape Helper.ValidationLogin accepts.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;

namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            string[] strPC = Helper.GetCusPas();
            // Prefills the box only from a single saved entry; otherwise the empty box takes
            // focus.
            if (strPC != null && strPC.Length == 1)
            {
                this.txtKEY.Text = strPC[0];
            }
            else
            {
                if (string.IsNullOrEmpty(this.txtKEY.Text))
                {
                    this.txtKEY.Focus();
                }
            }
        }

        internal static bool ShowWindow()
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                // Off the UI thread, ShowWindow re-runs itself through the Dispatcher and blocks
                // until the dialog closes.
                return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
            }
        }

        /// <summary>
        /// 保存接口身份信息
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.txtKEY.Text.ToString()))
            {
                MessageBoxHelper.ShowMessage("userToken（客户唯一标识）！");
                return;
            }

            //保存基本登陆信息
            LogisticsClientHelper.Save(Helper.Company, new string[] { this.txtKEY.Text.Trim() });

            // Setting DialogResult closes the dialog and makes ShowWindow return true; a blank
            // token returns early and keeps it open.
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
