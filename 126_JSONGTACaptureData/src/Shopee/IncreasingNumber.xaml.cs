using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.CaptureData.Shopee
{
    /// <summary>
    /// Asks for the start and the width of the SKU template's counter and gives its token "[start,width]"
    /// (a counter zero-padded to width digits, counting up from start per variation).
    /// </summary>
    public partial class IncreasingNumber : BaseWindow
    {
        public IncreasingNumber(bool isBatch)
        {
            InitializeComponent();
        }

        public string BuildFormat { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (!uint.TryParse(txtStart.Text.Trim(), out var start) || !uint.TryParse(txtLength.Text.Trim(), out var length))
            {
                MessageBoxHelper.ShowMessage("请输入数字");
                return;
            }
            BuildFormat = "[" + start + "," + length + "]";
            DialogResult = true;
        }
    }
}
