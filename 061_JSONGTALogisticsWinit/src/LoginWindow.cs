/*
 * Edits the Winit account in a three-box input window. The private constructor fills the boxes
 * from the saved array, Accept saves them, and ShowWindow opens the window modally from any
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// The carrier account: app key, authorisation code and token, saved for the Winit company.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly TextBox appKey, authorization, token;

        LoginWindow()
            : base("账号设置")
        {
            // A null or short saved array leaves the missing boxes empty instead of indexing past
            // its end.
            var account = Helper.GetAccount() ?? new string[0];
            appKey = AddTextBox("app_key：", account.Length > 0 ? account[0] : string.Empty, false);
            authorization = AddTextBox("授权码(Authorization)：", account.Length > 1 ? account[1] : string.Empty, false);
            token = AddTextBox("Token：", account.Length > 2 ? account[2] : string.Empty, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // Only the app key and token are required, the same two that Helper.ValidationLogin
            // checks; the authorisation code may stay empty.
            if (string.IsNullOrWhiteSpace(appKey.Text) || string.IsNullOrWhiteSpace(token.Text))
            {
                MessageBoxHelper.ShowMessage("app_key和Token不能为空！");
                return false;
            }
            // Order matters: Helper reads the authorisation code from index 1.
            LogisticsClientHelper.Save(LogisticsCompany._wn_Conglomerate, new[] { appKey.Text.Trim(), authorization.Text.Trim(), token.Text.Trim() });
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
