namespace JSON.GTA.Shopee.CustomControls
{
    using JSON.GTA.ControlLibrary;
    using System.Windows;

    /// <summary>
    /// Tells that the shop's logistics channels could not be read; OK asks for them again.
    /// </summary>
    public partial class LogisticsChannelTips : BaseWindow
    {
        public LogisticsChannelTips()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
