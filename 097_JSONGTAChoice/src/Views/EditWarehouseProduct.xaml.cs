/*
 * A dialog for editing one warehouse product that is bound as its DataContext, with its text boxes
 * limited to typed digits. The button checks the product's Error text, then submits the product
 * through the business layer's Update in a background call, and it closes with a true result only
 * when no error comes back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using JSON.GTA.ControlLibrary;

using JSON.GTA.Utilities;

using JSON.GTA.Choice.BLL;

using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// EditWarehouseProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditWarehouseProduct : BaseWindow
    {
        #region 字段

        private ChoiceWarehouseProduct Product;

        private WarehouseProductBLL warehouseProductBLL;
        #endregion

        /// <summary>
        /// Edits the warehouse product (the page's DataContext); saving goes through the layer given.
        /// </summary>
        public EditWarehouseProduct(ChoiceWarehouseProduct product, WarehouseProductBLL warehouseProductBLL)
        {
            InitializeComponent();
            this.Product = product;
            this.warehouseProductBLL = warehouseProductBLL;
            this.DataContext = product;
        }

        private void  TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The typed text is rejected when it contains any non-digit character: "7" passes,
            // while "7a" or "-" is blocked.
            e.Handled = new System.Text.RegularExpressions.Regex(@"[^0-9]+").IsMatch(e.Text); 
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An empty or whitespace Error means validation passed; any other text is shown and
            // nothing is submitted.
            if (string.IsNullOrWhiteSpace(Product.Error))
            {
                IsShowProgressBar = true;
                ProgressMessage = "正在提交数据....";
                ThreadProxy.Execute<ChoiceWarehouseProduct, bool>(warehouseProductBLL.Update, Product, (result) =>
                    {
                        // Progress state is cleared before the error check, so it resets on both
                        // failure and success.
                        IsShowProgressBar = false;
                        ProgressMessage = "";
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                            return;
                        }
                        // A true DialogResult closes the window and reports success to the caller
                        // of ShowDialog.
                        this.DialogResult = true;
                    }, null);
            }
            else
                MessageBoxHelper.ShowMessage(Product.Error);
        }
    }
}
