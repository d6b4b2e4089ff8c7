/*
 * Batch form of the single-product picker: many ChoiceOrderProducts are listed, and each gets a
 * pending SKU choice seeded from its displayed one. Save commits every pending choice and updates
 * each order's IsSelect flags. The checkbox is loaded from the order_collect_push_first_images
 * setting when the window opens. It is written back on each click.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// SelectWarehouseProductImages.xaml 的交互逻辑
    /// </summary>
    public partial class SelectWarehouseProductImages : BaseWindow
    {
        ChoiceOrderProduct[] ChoiceOrders;
        private SettingKeys SettingKeys = SettingKeys.order_collect_push_first_images;
        public SelectWarehouseProductImages(ChoiceOrderProduct[] choiceOrders)
        {
            InitializeComponent();
            _ChoiceOrderProductFirstImage.IsChecked=SettingBLL.CreateInstance().GetSetting(SettingKeys).ToBoolean(false);
            foreach (var c in choiceOrders)
            {
                c.SelectChoiceSkuProduct = c.DisplayChoiceSkuProduct;
            }
            // The same array is kept in ChoiceOrders and used as the list's ItemsSource, so edits
            // made through the list are what Save reads.
            listView.ItemsSource = ChoiceOrders = choiceOrders;
        }
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            foreach (var choiceOrderProduct in ChoiceOrders)
            {
                choiceOrderProduct.DisplayChoiceSkuProduct = choiceOrderProduct.SelectChoiceSkuProduct;
                // Within each order, only the SKU entry equal to its new display choice ends up
                // with IsSelect set.
                foreach (var skuProduct in choiceOrderProduct.ChoiceSkuProducts)
                {
                    if(skuProduct==choiceOrderProduct.DisplayChoiceSkuProduct)
                    {
                        skuProduct.IsSelect = true;
                    }else
                    {
                        skuProduct.IsSelect = false;
                    }
                }
            }
            this.DialogResult = true;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so the stored text is "True", "False", or empty for
            // the indeterminate state.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys, _ChoiceOrderProductFirstImage .IsChecked.ToString());
        }
    }
}
