/*
 * Asks for the NORDANIX app key and secret in a modal input window, prefilled from the saved
 * account. On accept it asks the token service for the company id and saves key, secret and id as
 * three entries, the shape Helper.ValidationLogin checks for. A failed request shows its message
 * and Accept returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// The carrier account: app key and secret; the company id the token address answers with is saved beside them.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly TextBox appKey, appSecret;

        LoginWindow()
            : base("账号设置")
        {
            // A missing account reads as an empty array, so the length checks below fill blank
            // boxes.
            var account = LogisticsClientHelper.Read(Helper.Company) ?? new string[0];
            appKey = AddTextBox("appKey：", account.Length > 0 ? account[0] : string.Empty, false);
            appSecret = AddTextBox("appSecret：", account.Length > 1 ? account[1] : string.Empty, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            if (string.IsNullOrWhiteSpace(appKey.Text) || string.IsNullOrWhiteSpace(appSecret.Text))
            {
                MessageBoxHelper.ShowMessage("appKey和appSecret不能为空！");
                return false;
            }
            try
            {
                // Only the company id is kept from the answer; the token itself is asked for again
                // whenever a request needs it.
                var coid = Helper.GetToten(appKey.Text.Trim(), appSecret.Text.Trim())[0];
                // The trimmed values, not the raw box text, are what is saved.
                LogisticsClientHelper.Save(Helper.Company, new[] { appKey.Text.Trim(), appSecret.Text.Trim(), coid });
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
        }

        public static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
                return new LoginWindow().ShowDialog() == true;
            // The Func<bool> overload of Invoke returns the bool directly, so no cast is needed
            // here.
            return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }
    }
}
