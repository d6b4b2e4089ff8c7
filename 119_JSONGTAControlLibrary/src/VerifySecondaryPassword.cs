using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Asks for the account's secondary password (AppContext.AccountSecondaryPassword) before a
    /// protected job such as exporting products; true only when the user types it. An account
    /// without a secondary password has nothing to ask.
    /// </summary>
    public class VerifySecondaryPassword : InputWindowBase
    {
        private readonly PasswordBox _password = new PasswordBox { Margin = new Thickness(0, 0, 0, 6) };

        private VerifySecondaryPassword() : base("二级密码验证")
        {
            Panel.Children.Add(new TextBlock { Text = "请输入二级密码：", Margin = new Thickness(0, 0, 0, 4) });
            Panel.Children.Add(_password);
            AddButtons();
            Loaded += (s, e) => _password.Focus();
        }

        protected override bool Accept()
        {
            if (IsCorrect(_password.Password))
                return true;
            MessageBoxHelper.ShowMessage("二级密码错误！");
            _password.Clear();
            return false;
        }

        /// <summary>Whether the typed password is the account's secondary password.</summary>
        public static bool IsCorrect(string password)
        {
            return password == AppContext.AccountSecondaryPassword;
        }

        /// <summary>
        /// True when the account has no secondary password, or the user typed it; with
        /// showEveryTime false a password already typed in this session is not asked again.
        /// </summary>
        public static bool Verify(Window owner, bool showEveryTime = true)
        {
            if (string.IsNullOrEmpty(AppContext.AccountSecondaryPassword))
                return true;
            if (!showEveryTime && verified)
                return true;
            var dialog = new VerifySecondaryPassword { Owner = owner };
            verified = dialog.ShowDialog() == true;
            return verified;
        }

        private static bool verified;
    }
}
