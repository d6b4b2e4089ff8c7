/*
 * Dialog for choosing which SKU product of one ChoiceOrderProduct is displayed. The constructor
 * copies the current display choice into SelectChoiceSkuProduct and binds the combobox to the
 * order product. Save commits that pending choice and updates the IsSelect flags. Refresh reloads
 * the SKU list in the background and resets both choices to its first entry.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// SelectWarehouseProductImage.xaml 的交互逻辑
    /// </summary>
    public partial class SelectWarehouseProductImage : BaseWindow
    {
        private ChoiceOrderProduct ChoiceOrderProduct;
        public SelectWarehouseProductImage(ChoiceOrderProduct choiceOrderProduct)
        {
            InitializeComponent();
            // The pending choice starts as the displayed one, so saving without a change keeps the
            // current choice.
            choiceOrderProduct.SelectChoiceSkuProduct = choiceOrderProduct.DisplayChoiceSkuProduct;
            _combobox.DataContext = this.ChoiceOrderProduct = choiceOrderProduct;
        }
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ChoiceOrderProduct.DisplayChoiceSkuProduct = ChoiceOrderProduct.SelectChoiceSkuProduct;
            // DisplayChoiceSkuProduct is updated either way; the IsSelect flags are only rewritten
            // when this check on ChoiceSkuProducts passes.
            if (ChoiceOrderProduct.ChoiceSkuProducts.IsEmptyAndGreaterThanZero())
            {
                foreach (var skuProduct in ChoiceOrderProduct.ChoiceSkuProducts)
                {
                    // Only the entry equal to the new display choice is flagged; every other entry
                    // is cleared, so a null choice clears all flags.
                    if(skuProduct==ChoiceOrderProduct.DisplayChoiceSkuProduct)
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

        private void refresh_Click(object sender, RoutedEventArgs e)
        {
            this.IsShowProgressBar = true;
            this.ProgressMessage = "正在获取产品详情....";
            // The list is cleared before the background request; ps reads ChoiceSkuProducts again
            // when the request completes.
            ChoiceOrderProduct.ChoiceSkuProducts = null;
            // Runs GetProductImage off the UI thread with the order's shop and this order product,
            // and passes ps as the completion callback.
            ThreadProxy.Execute<JSON.GTA.Entity.OnlineShop, ChoiceOrderProduct, ChoiceOrderProduct>(OrderBLL.CreateInstance().GetProductImage, ChoiceOrderProduct.CurrenctShop, ChoiceOrderProduct, ps, null);
        }

        void ps(ThreadProxyCallbackResult result)
        {
            // The progress state is cleared before the error check, so the bar is hidden on both
            // failure and success.
            this.IsShowProgressBar = false;
            this.ProgressMessage = "";
            if (result.HasError)
            {

                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // Both the pending and the displayed choice become the first SKU entry, or null if the
            // list is empty, and the DataContext is assigned again for the combobox.
            ChoiceOrderProduct.SelectChoiceSkuProduct =ChoiceOrderProduct.DisplayChoiceSkuProduct = ChoiceOrderProduct.ChoiceSkuProducts.FirstOrDefault();
            _combobox.DataContext = ChoiceOrderProduct;
        }

           
    }
}
