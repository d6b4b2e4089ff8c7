/*
 * Edits the carrier account in two text boxes filled from the saved account, and saves both
 * trimmed values for OneWorld only when both are filled. ShowWindow can be called from any thread
 * and builds the window on the UI thread through the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.OneWorld
{
    /// <summary>
    /// The carrier account: customer id and token, saved for the OneWorld company.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly TextBox customerId, token;

        LoginWindow()
            : base("账号设置")
        {
            // The saved account is an array with the customer id at index 0 and the token at index
            // 1; a null or short array leaves the missing boxes empty.
            var account = Helper.GetAccount();
            customerId = AddTextBox("客户编号：", account != null && account.Length > 0 ? account[0] : string.Empty, false);
            token = AddTextBox("Token：", account != null && account.Length > 1 ? account[1] : string.Empty, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // Whitespace-only input counts as empty, and returning false keeps the window open.
            if (string.IsNullOrWhiteSpace(customerId.Text) || string.IsNullOrWhiteSpace(token.Text))
            {
                MessageBoxHelper.ShowMessage("客户编号和Token不能为空！");
                return false;
            }
            LogisticsClientHelper.Save(LogisticsCompany.OneWorld, new[] { customerId.Text.Trim(), token.Text.Trim() });
            return true;
        }

        public static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
                return new LoginWindow().ShowDialog() == true;
            return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }
    }
}
