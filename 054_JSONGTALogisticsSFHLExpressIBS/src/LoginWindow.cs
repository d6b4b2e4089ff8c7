/*
 * Reads and saves the carrier account as three strings, in the order customer code, check word and
 * monthly account number. The constructor is private, so ShowWindow is the only way to open the
 * window, and it marshals to the UI thread when needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// The SF account: customer code, check word (the signing key) and monthly account number, saved for 顺丰国际ibs.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly TextBox customerCode, checkWord, custId;

        LoginWindow()
            : base("账号设置")
        {
            // A missing saved account becomes an empty array, and a short array leaves the later
            // boxes empty.
            var account = LogisticsClientHelper.Read(LogisticsCompany.顺丰国际ibs) ?? new string[0];
            customerCode = AddTextBox("客户编码：", account.Length > 0 ? account[0] : string.Empty, false);
            checkWord = AddTextBox("校验码：", account.Length > 1 ? account[1] : string.Empty, false);
            custId = AddTextBox("月结卡号：", account.Length > 2 ? account[2] : string.Empty, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // The monthly account number is optional; the other two must not be blank.
            if (string.IsNullOrWhiteSpace(customerCode.Text) || string.IsNullOrWhiteSpace(checkWord.Text))
            {
                MessageBoxHelper.ShowMessage("客户编码和校验码不能为空！");
                return false;
            }
            // Saved trimmed, in the same positions the constructor reads back.
            LogisticsClientHelper.Save(LogisticsCompany.顺丰国际ibs, new[] { customerCode.Text.Trim(), checkWord.Text.Trim(), custId.Text.Trim() });
            return true;
        }

        public static bool ShowWindow()
        {
            if (Application.Current.IsUIThread())
                return new LoginWindow().ShowDialog() == true;
            // Off the UI thread, runs itself through the Dispatcher and returns its result.
            return Application.Current.Dispatcher.Invoke(new Func<bool>(ShowWindow));
        }
    }
}
