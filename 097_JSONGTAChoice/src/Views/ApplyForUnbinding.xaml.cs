/*
 * A dialog that unbinds one SKU of a Choice product from its warehouse item. The button click runs
 * the unbind call off the window with a progress bar showing. The completion callback reports the
 * outcome, logs a success and closes the dialog with a true result. Cancel closes it without
 * setting a result.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// ApplyForUnbinding.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyForUnbinding : BaseWindow
    {
        WarehouseProductBLL warehouseProductBLL;
        ChoiceSkuProduct ChoiceSkuProduct;
        public ApplyForUnbinding(ChoiceSkuProduct choiceSkuProduct, WarehouseProductBLL ProductBLL)
        {
            InitializeComponent();
            ChoiceSkuProduct = choiceSkuProduct;
            this.warehouseProductBLL = ProductBLL;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            base.IsShowProgressBar = true;
            base.ProgressMessage = "正在提交数据....";

            // Passes product id, SKU id and warehouse item id to UnBind, with UnbindCompleted as
            // the callback and the SKU product as extra data.
            JSON.GTA.Utilities.ThreadProxy.Execute<long, long, long, bool>(warehouseProductBLL.UnBind, ChoiceSkuProduct.ProductId, ChoiceSkuProduct.SkuId,
               ChoiceSkuProduct.WarehouseProduct.ScitemId, UnbindCompleted, ChoiceSkuProduct);


        }

        private void UnbindCompleted(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            base.IsShowProgressBar = false;
            base.ProgressMessage = "";
            // On error the message is shown and the window stays open so the user can retry or
            // cancel.
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("解绑成功");
            warehouseProductBLL.LogSave(warehouseProductBLL.CurrentShop.ShopId, ChoiceSkuProduct.WarehouseProduct.ScitemId, ChoiceSkuProduct.ProductId, string.Format("SkuId:{0}解绑{1}成功", this.ChoiceSkuProduct.SkuId, ChoiceSkuProduct.WarehouseProduct.ScitemId));
            // Setting DialogResult closes the window, and ShowDialog returns true to the caller.
            base.DialogResult = new bool?(true);
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
