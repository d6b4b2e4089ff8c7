/*
 * Window for creating or editing an address. The type combo box lists every AddressType member,
 * and the view model is built from an optional existing addresser. Save validates
 * AddressInfo.Error, runs the view model's Save through ThreadProxy, clears the wait state in the
 * callback, and on a true result confirms success and closes with DialogResult true.
 */
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using System;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class EditAddress : BaseWindow
    {
        private AddressEditViewModel viewModel;
        public EditAddress(Addresser addresser = null)
        {
            InitializeComponent();
            cmbType.ItemsSource = Enum.GetValues(typeof(AddressType));
            DataContext = viewModel = new AddressEditViewModel(addresser);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Validation text comes from the address object itself, and any text blocks saving and
            // is shown instead.
            if (string.IsNullOrWhiteSpace(viewModel.AddressInfo.Error))
            {
                viewModel.IsWaiting = true;
                viewModel.WaitMessage = "正在保存数据，请稍后...";
                // The view model's Save is passed as a method group and runs off the UI thread;
                // the callback runs after it completes.
                ThreadProxy.Execute<bool>(viewModel.Save, (result) =>
                {
                    viewModel.IsWaiting = false;
                    viewModel.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // Only a true result closes the window; false leaves it open with no
                        // message.
                        if ((bool)result.Result)
                        {
                            MessageBoxHelper.ShowMessage("保存成功");
                            this.DialogResult = true;
                        }
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage(viewModel.AddressInfo.Error);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
