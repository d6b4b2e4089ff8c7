/*
 * Shows an order's customs product lines, bound through the Datas dependency property, and lets
 * the user delete a line while keeping at least one.
 */
namespace JSON.GTA.Logistics.EbayCL
{
    using System.Windows;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using ControlLibrary;

    public partial class CustomsInfo : UserControl
    {
        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)this.GetValue(DatasProperty); }
            set { this.SetValue(DatasProperty, value); }
        }

        public static readonly DependencyProperty DatasProperty =
            DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null));
        public CustomsInfo()
        {
            InitializeComponent();
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var menu = (ImageButton)sender;
            var datas = this.Datas;
            if (datas != null)
            {
                // With a single product left, deletion is refused with a message. A null Datas
                // does nothing.
                if (datas.Count > 1)
                {
                    if (MessageBoxHelper.Confirm(JSON.GTA.Logistics.EbayCL.Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts))
                    {
                        // The button's Tag holds the OrderProduct of its row. Removing it from the
                        // bound collection updates the view.
                        var param = menu.Tag as OrderProduct;
                        datas.Remove(param);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(JSON.GTA.Logistics.EbayCL.Properties.Resources.ProductContainsAtLeastOneCustoms);
                }
            }
        }
    }
}
