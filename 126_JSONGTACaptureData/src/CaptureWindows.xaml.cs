using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Captures several links at once and hands the products to the platform part.
    /// </summary>
    public partial class CaptureWindows : BaseWindow
    {
        private readonly CaptureViewModel _viewModel;

        public CaptureWindows(CaptureViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
        }

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            btnCapture.IsEnabled = false;
            txtMessage.Text = "正在采集...";
            ThreadProxy.Execute(_viewModel.Capture, result =>
            {
                btnCapture.IsEnabled = true;
                txtMessage.Text = string.Empty;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else if (result.Result as bool? == true)
                    DialogResult = true;
            });
        }
    }
}
