namespace JSON.GTA.Shopee
{
    using JSON.GTA.ControlLibrary;
    using System.Windows;

    /// <summary>
    /// Tells how a global (CNSC) shop is authorised before its authorisation page opens.
    /// </summary>
    public partial class ShopeeAuthorizationHint : BaseWindow
    {
        public ShopeeAuthorizationHint()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
