/*
 * A dialog that changes a product's prices, and sometimes its stock, in bulk: for all, by batch or
 * by attribute. The constructor builds the view model, turns on stock editing only for some
 * single-stock products, and fills the mode combos. OK stores the chosen edit type and display
 * flag as settings, then runs Calc. It then either closes with DialogResult true or stays open and
 * clears the entered values.
 */
using System;
using System.Linq;
using System.Windows;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// 批量修改价格和库存
    /// </summary>
    public partial class BatchEditPriceAndStock : BaseWindow       
    {
        readonly ViewModel _viewModel;

        public BatchEditPriceAndStock(ChoiceProductInfo product)
        {
            this.InitializeComponent();
            this.DataContext = this._viewModel = new ViewModel(product);

            // Stock editing needs a ProductId and a Single product type. The lowest bit of
            // OnlineState must also be set: a value of 3 gives 3&1=1 and turns it on, while 2
            // gives 0 and leaves IsEditStock unchanged.
            if (product.ProductId.HasValue && product.ProductType == ProductStockType.Single)
            {
                if (((int)product.OnlineState.Value & 1) == 1)
                {
                    _viewModel.IsEditStock = true;
                    this.Title = "批量修改供货价与库存";
                }
            }

            // The edit-type combo lists every EditType value.
            cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));
            // Price and stock offer the same five calculation modes.
            cmbPrice.ItemsSource = new CalcMode[] { CalcMode.NoChange, CalcMode.Operation, CalcMode.AddPercent, CalcMode.SetValue, CalcMode.MultDiv };
            cmbStock.ItemsSource = new CalcMode[] { CalcMode.NoChange, CalcMode.Operation, CalcMode.AddPercent, CalcMode.SetValue, CalcMode.MultDiv };

        }


        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Both settings are saved on every OK, before Calc runs.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.EditType, this._viewModel.SelectEditType.ToString());
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.Display, this._viewModel.IsSelected.ToString());
            this._viewModel.Calc();
            // With IsSelected, the dialog closes and returns true. Without it, the dialog stays
            // open and the inputs are cleared after Calc has used them.
            if (this._viewModel.IsSelected)
            {
                base.DialogResult = true;
            }
            else
            {
                _viewModel.Price = string.Empty;
                _viewModel.Stock = string.Empty;

                // In attribute mode, each child value of the selected attribute is cleared as
                // well.
                if (this._viewModel.SelectEditType == EditType.Attr && this._viewModel.SelectAttrInfo != null)
                {
                    foreach (AttrValueInfo attr in this._viewModel.SelectAttrInfo.Children)
                    {
                        attr.Price = string.Empty;
                        attr.Stock = string.Empty;
                    }
                }
            }

            // This message shows in both branches.
            MessageBoxHelper.ShowMessage("修改成功");
          
        }


        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag carries the AttrInfo. If it is not one, nothing happens.
            var attrInfo = (sender as System.Windows.Documents.Hyperlink).Tag as AttrInfo;
            if (attrInfo != null)
            {
                foreach (var item in attrInfo.Children)
                {
                    item.IsSelected = true;
                }
            }
        }

        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            var attrInfo = (sender as System.Windows.Documents.Hyperlink).Tag as AttrInfo;
            if (attrInfo != null)
            {
                foreach (var item in attrInfo.Children)
                {
                    // This inverts each child's selection rather than clearing it.
                    item.IsSelected = !item.IsSelected;
                }
            }
        }

        private void cmbEditType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Exactly one of the three grids is shown, and the attribute-name combo appears only
            // in Attr mode. Any other value leaves visibility unchanged.
            switch (_viewModel.SelectEditType)
            {
                case EditType.ALL:
                    this.allGrid.Visibility = Visibility.Visible;
                    this.batchGrid.Visibility = Visibility.Collapsed;
                    this.attrGrid.Visibility = Visibility.Collapsed;
                    this.cmbAttrName.Visibility = Visibility.Collapsed;
                    break;
                case EditType.Batch:
                    this.allGrid.Visibility = Visibility.Collapsed;
                    this.batchGrid.Visibility = Visibility.Visible;
                    this.attrGrid.Visibility = Visibility.Collapsed;
                    this.cmbAttrName.Visibility = Visibility.Collapsed;
                    break;
                case EditType.Attr:
                    this.allGrid.Visibility = Visibility.Collapsed;
                    this.batchGrid.Visibility = Visibility.Collapsed;
                    this.attrGrid.Visibility = Visibility.Visible;
                    this.cmbAttrName.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
    }
}
