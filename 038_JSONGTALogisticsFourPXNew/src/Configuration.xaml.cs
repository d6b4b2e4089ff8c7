/*
 * Edits the client settings in a dialog bound to a ConfigurationViewModel. Submitting hands the
 * view model's save method and its current ConfigurationData to ThreadProxy.Execute.
 * CallbackMethod then reports the outcome and closes the dialog only after a successful save.
 */
using System;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// Configuration.xaml 的交互逻辑
    /// </summary>
    public partial class Configuration : BaseWindow
    {
        private ConfigurationViewModel _viewModel = null;
        public Configuration()
        {
            InitializeComponent();
            this.DataContext = _viewModel = new ConfigurationViewModel();         
        }

      
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // This handler does not close the dialog; CallbackMethod does, and the data passed is
            // the same object the bindings edit.
            ThreadProxy.Execute<ConfigurationData, bool>(this._viewModel.save, this._viewModel._ConfigurationData, CallbackMethod, null);
        }
        private void CallbackMethod(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                if (Convert.ToBoolean(result.Result))
                {
                    MessageBoxHelper.ShowMessage("保存成功,重进提交界面生效");
                    // Helper.Content is set to the same JSON string that save wrote.
                    Helper.Content = ConfigurationData.ToJsonString(_viewModel._ConfigurationData);
                    this.DialogResult = true;
                }
                else
                {
                    MessageBoxHelper.ShowMessage("保存失败");
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
