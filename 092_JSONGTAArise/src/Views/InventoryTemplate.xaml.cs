/*
 * Dialog that uses a new InventoryTemplateData both as DataContext and as a public field, so the
 * data stays reachable after the window closes.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using System.Windows;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// InventoryTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class InventoryTemplate : BaseWindow
    {
        public InventoryTemplateData TemplateData;
        public InventoryTemplate()
        {
            InitializeComponent();
            DataContext = TemplateData = new InventoryTemplateData();
            _state.ItemsSource = new ProductOnlineStatus[] {
                     ProductOnlineStatus.onSelling,
                     ProductOnlineStatus.auditNotPassed,
                     ProductOnlineStatus.forSale,
                     ProductOnlineStatus.soldOut};
        }

        /// <summary>
        /// The button only closes the dialog with DialogResult true.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
