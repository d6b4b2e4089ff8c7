/*
 * Edits the single API key stored for the current company: the constructor loads the saved value,
 * OK saves it trimmed, and the dialog result tells ShowWindow's callers, such as
 * Helper.ValidationLogin, whether a key was saved.
 */
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            string[] appTokenAndLoginNameAndPw = Helper.GetCusPas();
            // Only a one-element array counts as a key, matching the one-element array OK_Click
            // saves and the check in Helper.ValidationLogin.
            if(appTokenAndLoginNameAndPw!=null && appTokenAndLoginNameAndPw.Length == 1)
            {
                txtApiKey.Text = appTokenAndLoginNameAndPw[0];
            }

            if (string.IsNullOrEmpty(txtApiKey.Text))
            {
                txtApiKey.Focus();
            }
        }
        /// <summary>
        /// 显示登录窗体
        /// </summary>
        /// <returns></returns>
        internal static bool ShowWindow()
        {
            // As in CreateOrder.ShowDialog, calls from other threads re-run on the UI thread, and
            // true means OK saved a key.
            if (Application.Current.IsUIThread()) return new LoginWindow().ShowDialog() == true;
            else return Application.Current.Dispatcher.Invoke(new System.Func<bool>(ShowWindow)).As<bool>();
        }

        #region EventHandlers

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtApiKey.Text))
            {
                MessageBoxHelper.ShowMessage("ApiKey不能为空！");
                return;
            }
            LogisticsClientHelper.Save(Helper.Company, new[] { txtApiKey.Text.Trim()});
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
