/*
 * Window that sends each 1688 link, typed one per line, to the collect server and reports how many
 * were captured. Capturing only fills the collect box; nothing is imported here.
 */
using System;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Captures 1688 offers into the collect box through the account's authorised 1688 member; they are
    /// imported from the collect box window.
    /// </summary>
    public partial class CaptureCnAlibaba : BaseWindow
    {
        public CaptureCnAlibaba()
        {
            InitializeComponent();
        }

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Splitting on both \r and \n and dropping empty entries handles Windows line breaks;
            // lines of only spaces are dropped, and CaptureAlibaba trims the rest.
            var urls = txtUrls.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(u => !string.IsNullOrWhiteSpace(u)).ToArray();
            if (urls.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请输入1688产品链接");
                return;
            }
            // The button stays disabled until the callback runs, so a second capture cannot start
            // in the meantime.
            btnCapture.IsEnabled = false;
            txtMessage.Text = "正在采集...";
            var bll = CaptureBLL.CreateInstance(AppContext.CurrentShop);
            // Count with a predicate tallies the links for which SaveAlibaba returned true, for
            // example 2/3 when one of three fails; an exception on any link ends the count.
            ThreadProxy.Execute(() => urls.Count(bll.CaptureAlibaba), result =>
            {
                btnCapture.IsEnabled = true;
                txtMessage.Text = string.Empty;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else
                    MessageBoxHelper.ShowMessage("已采集" + result.Result + "/" + urls.Length + "个产品到采集箱");
            });
        }
    }
}
