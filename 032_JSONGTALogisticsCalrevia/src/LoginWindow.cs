using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// Adds an account (customer id and key) or edits the one given; the accounts are kept as Helper keeps
    /// them (id, key, default flag) and the order window's list is read again.
    /// </summary>
    public class LoginWindow : InputWindowBase
    {
        readonly MyTypes account;
        readonly ViewModels viewModels;
        readonly TextBox customerId, key;

        LoginWindow(MyTypes account, ViewModels viewModels)
            : base(account == null ? "添加账号" : "修改账号")
        {
            this.account = account;
            this.viewModels = viewModels;
            customerId = AddTextBox("客户Id：", account?.Name, false);
            key = AddTextBox("密钥：", account?.Value, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            if (string.IsNullOrWhiteSpace(customerId.Text) || string.IsNullOrWhiteSpace(key.Text))
            {
                MessageBoxHelper.ShowMessage("客户Id和密钥不能为空！");
                return false;
            }
            var accounts = Helper.GetAccounts() ?? new List<MyTypes>();
            var edited = accounts.FirstOrDefault(a => account != null && a.Name == account.Name && a.Value == account.Value);
            if (edited == null)
                accounts.Add(edited = new MyTypes { IsDefault = accounts.Count == 0 });
            edited.Name = customerId.Text.Trim();
            edited.Value = key.Text.Trim();
            Helper.Save(false, LogisticsCompany.Calrevia, accounts.SelectMany(a => new[] { a.Name, a.Value, a.IsDefault ? "true" : "false" }).ToArray());
            if (viewModels != null)
            {
                viewModels.Accounts = accounts;
                viewModels.Account = accounts.FirstOrDefault(a => a.IsDefault) ?? edited;
            }
            return true;
        }

        public static bool ShowWindow(MyTypes account, ViewModels viewModels)
        {
            if (Application.Current.IsUIThread())
                return new LoginWindow(account, viewModels).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<MyTypes, ViewModels, bool>(ShowWindow), account, viewModels);
        }
    }
}
