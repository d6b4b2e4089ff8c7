/*
 * Dialog that imports captured products into the current online shop. The constructor builds a
 * view model from the shop and the capture array. OK shows a waiting message and runs the view
 * model's Save through ThreadProxy. The callback clears the wait state, reports the result and
 * closes the window on success.
 */
using GTA.Collect.Model;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopify.Views
{
    /// <summary>
    /// CollectASingle.xaml 的交互逻辑
    /// </summary>
    public partial class CollectASingle : BaseWindow
    {
        public CollectASingleViewModel _viewModel;
        public CollectASingle(global::GTA.Collect.Model.CollectBox.CaptureProduct[] captureProduct, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();
            DataContext = _viewModel =  new CollectASingleViewModel(currentShop, captureProduct);
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在导入产品";
            // DefaultCallBack receives the outcome and clears the wait flags set just above,
            // whether Save succeeded or failed.
            ThreadProxy.Execute(_viewModel.Save, DefaultCallBack, null);
        }
        void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = string.Empty;
            // A null result only clears the wait state; on error the message is shown and the
            // window stays open.
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                MessageBoxHelper.ShowMessage("导入成功！");
                this.Close();
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }   
}
