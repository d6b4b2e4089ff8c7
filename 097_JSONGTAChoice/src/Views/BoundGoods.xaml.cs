/*
 * Lists warehouse products whose status is Normal so the user can pick one. Built with a SKU, it
 * binds that SKU to the chosen product through the given WarehouseProductBLL, logs the binding and
 * records the product's ScitemId. Built with only the BLL, it hides submit, shows confirm and
 * returns the pick in SelectedItem without any server call. Both modes close with DialogResult
 * true on success. Searching re-runs the list filter, which asks SearchValue whether each row
 * passes.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.DAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// BoundGoods.xaml 的交互逻辑
    /// </summary>
    public partial class BoundGoods : BaseWindow
    {
        WarehouseProductBLL warehouseProductBLL;
        ChoiceSkuProduct ChoiceSkuProduct;
        public BoundGoods(ChoiceSkuProduct choiceSkuProduct, IEnumerable ItemsSource, WarehouseProductBLL ProductBLL)
        {
            this.InitializeComponent();
            // The search panel's DataContext is the same object that listView1_Filter consults, so
            // criteria entered in the panel take effect on the next Refresh.
            _stackPanel.DataContext = this.SearchValue = new BLL.WarehouseProductSearchBLL();

            // OfType drops items that are not ChoiceWarehouseProduct, and ToArray fixes the list
            // at construction time.
            this.listView1.ItemsSource = ItemsSource.OfType<ChoiceWarehouseProduct>()
                .Where(o => o.ChoiceWarehouseStatus == Entity.Enum.ChoiceWarehouseStatus.Normal).ToArray();
            this.ChoiceSkuProduct = choiceSkuProduct;
            this.warehouseProductBLL = ProductBLL;
        }

        /// <summary>
        /// Picking mode: warehouseProductBLL and ChoiceSkuProduct stay unset here, so only
        /// confirm_Click, which needs neither, is reachable through the visible button.
        /// </summary>
        public BoundGoods(WarehouseProductBLL ProductBLL)
        {
            this.InitializeComponent();
            _stackPanel.DataContext = this.SearchValue = new BLL.WarehouseProductSearchBLL();

            this.listView1.ItemsSource = ProductBLL.Datas.Where(o => o.ChoiceWarehouseStatus == Entity.Enum.ChoiceWarehouseStatus.Normal).ToArray();
            this._confirm.Visibility = Visibility.Visible;
            this._submit.Visibility = Visibility.Collapsed;
        }
        public WarehouseProductSearchBLL SearchValue
        {
            get;
            set;
        }

        /// <summary>
        /// Set only after a successful bind, so a caller reading it after DialogResult true gets
        /// the bound product's id.
        /// </summary>
        public long ScitemId { get; set; }
        private void submit_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView1.SelectedItem != null)
            {
                var selectedItem = this.listView1.SelectedItem as Entity.ChoiceWarehouseProduct;
                this.IsShowProgressBar = true;
                this.ProgressMessage = "正在提交数据....";
                // Bind receives the SKU's ProductId and SkuId and the chosen product's ScitemId;
                // the callback receives the outcome as a ThreadProxyCallbackResult.
                ThreadProxy.Execute(this.warehouseProductBLL.Bind, this.ChoiceSkuProduct.ProductId, this.ChoiceSkuProduct.SkuId, selectedItem.ScitemId, (ThreadProxyCallbackResult result) =>
                {
                    this.IsShowProgressBar = false;
                    this.ProgressMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    this.ScitemId = selectedItem.ScitemId;
                    // The log entry records the current shop, the product and a message naming the
                    // SkuId and the ScitemId it was bound to.
                    warehouseProductBLL.LogSave(warehouseProductBLL.CurrentShop.ShopId, ScitemId, ChoiceSkuProduct.ProductId, string.Format("SkuId:{0}绑定{1}成功", ChoiceSkuProduct.SkuId, ScitemId));
                    MessageBoxHelper.ShowMessage("绑定成功");
                    this.DialogResult = true;
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要绑定的货品");
            }
        }



        void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        public Entity.ChoiceWarehouseProduct SelectedItem
        {
            get;
            set;

        }

        private void confirm_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView1.SelectedItem != null)
            {
                // The caller reads this property after DialogResult true; no data is sent from
                // this window in this mode.
                SelectedItem = this.listView1.SelectedItem as Entity.ChoiceWarehouseProduct;
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要绑定的货品");
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            this.listView1.Refresh();
        }

        /// <summary>
        /// Runs once per row on each Refresh. Any exception from SearchValue.Filter is caught,
        /// leaving Accepted as the event args already held it.
        /// </summary>
        private void listView1_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            try
            {
                e.Accepted = this.SearchValue.Filter(e.Item as Entity.ChoiceWarehouseProduct);
            }
            catch (Exception)
            {

            }
        }
        private void Search_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.listView1.Refresh();
            }
        }

        /// <summary>
        /// Only a blank or empty box pushes its text into SearchValue and refreshes. Other text
        /// takes effect through Enter or the search button.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (string.IsNullOrWhiteSpace(txt.Text))
            {
                this.SearchValue.SearchText = txt.Text;
                this.listView1.Refresh();
            }
        }

        
    }
}
