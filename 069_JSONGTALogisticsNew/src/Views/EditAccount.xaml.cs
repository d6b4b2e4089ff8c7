/*
 * Window for adding or editing a logistics company account. It builds an EditAccountViewModel from
 * the channel configs, the company, the system value and an optional existing account, and
 * switches the title to edit mode when an account is given. Saving first checks the view model's
 * Error text, then runs Save through ThreadProxy and closes the window with true only when Save
 * returns true.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.LogisticsNew.ViewModel;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class EditAccount : BaseWindow
    {
        private EditAccountViewModel _viewModel;
        public EditAccount(List<LogisticsChannelConfigBase> accountConfig, LogisticsCompanyEnum companyEnum, LogisticsCompanyEnum system, LogisticsCompanyAccount account = null)
        {
            InitializeComponent();
            if (account != null)
            {
                this.Title = "编辑账号";
            }
            this.DataContext = _viewModel = new EditAccountViewModel(accountConfig, companyEnum, system, account);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // An empty Error means the input is valid; otherwise the text is shown and nothing is
            // saved.
            if (string.IsNullOrWhiteSpace(_viewModel.Error))
            {
                _viewModel.IsWaiting = true;
                _viewModel.WaitMessage = "正在保存，请稍后...";
                ThreadProxy.Execute<bool>(() =>
                {
                    return _viewModel.Save();
                }, (result) =>
                {
                    _viewModel.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // The result is unboxed directly, and only true closes the window; false
                        // leaves it open without a message.
                        if ((bool)result.Result)
                        {
                            this.DialogResult = true;
                        }
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.Error);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling closes the window with DialogResult false.
            this.DialogResult = false;
        }
    }
}
