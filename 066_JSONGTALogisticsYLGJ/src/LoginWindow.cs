/*
 * A small input window with account and token boxes. On accept it saves the account through the
 * host, reloads the carrier's accounts and selects the new one on the shared ViewModels, so the
 * order window's account check can then pass.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// Adds a carrier account (name and token, the token sent as the "token" header) and makes it the
    /// order window's account.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly ViewModels viewModels;
        readonly TextBox accountId, token;

        LoginWindow(ViewModels viewModels)
            : base("添加账号")
        {
            this.viewModels = viewModels;
            accountId = AddTextBox("账号：", string.Empty, false);
            token = AddTextBox("Token：", string.Empty, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // Both boxes must hold non-blank text; returning false keeps the window open.
            if (string.IsNullOrWhiteSpace(accountId.Text) || string.IsNullOrWhiteSpace(token.Text))
            {
                MessageBoxHelper.ShowMessage("账号和Token不能为空！");
                return false;
            }
            // Both values are trimmed. The account is marked default only when the list held no
            // account before.
            var account = new LogisticsAccount { LogistCompany = (int)Helper.Company, AccountId = accountId.Text.Trim(), AccountPassword = token.Text.Trim(), IsDefault = viewModels.Accounts.Count == 0 };
            LogisticsClientHelper.SaveLogistiAccount(account);
            viewModels.Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccounts(Helper.Company));
            // The reloaded copy is preferred; if the reload lacks that account id, the object
            // built here is used so that Account is still set.
            viewModels.Account = viewModels.Accounts.FirstOrDefault(a => a.AccountId == account.AccountId) ?? account;
            return true;
        }

        public static bool ShowWindow(ViewModels viewModels)
        {
            if (Application.Current.IsUIThread())
                return new LoginWindow(viewModels).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ViewModels, bool>(ShowWindow), viewModels);
        }
    }
}
