/*
 * Loads a Shopee product in the background and lets the user pick the variations that the discount
 * item does not already contain. While ThreadProxy runs GetShopeeProduct, a progress overlay is
 * shown. The callback then drops every variation whose ID matches a model in item.ModeList and
 * binds the product as the DataContext. Ok stores the selected rows in ShopeeVariations and ends
 * the dialog with true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// AddProductModel.xaml 的交互逻辑
    /// </summary>
    public partial class AddProductModel : BaseWindow
    {
        public AddProductModel(MarketingBLL marketingBLL,long itemId,DiscountItem item)
        {
            InitializeComponent();
            // The overlay is hidden in the callback on both the error path and the success path.
            progress.IsShow = true;
            progress.Message = "正在加载产品，请稍后...";
            ThreadProxy.Execute(() =>
            {
                return marketingBLL.GetShopeeProduct(itemId, false);
            }, (result) =>
            {
                progress.IsShow = false;
                if (result.HasError)
                {
                    // On a load error the message is shown and nothing is bound, so the list stays
                    // empty.
                    MessageBoxHelper.ShowMessage(result.Error);
                    return;
                }
                var product = result.Result as ShopeeProduct;
                if(product!=null)
                {
                    if (product.IsVariation)
                    {
                        var variationList = product.Variations.ToList();
                        // Each model already in the discount item removes its matching variation.
                        // For example, with three variations and two of them in ModeList, one row
                        // remains. When no variation matches, FirstOrDefault gives null and Remove
                        // leaves the list unchanged.
                        foreach (var mode in item.ModeList)
                        {
                            var variation = variationList.FirstOrDefault(s => s.VariationId.Value == mode.ModelId);
                            variationList.Remove(variation);
                        }
                        // Variations is replaced with a read-only wrapper around the filtered list
                        // so the view shows only the remaining choices.
                        product.Variations = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeVariation>(variationList);
                    }

                    // If the product has no variations, or IsEmptyAndGreaterThanZero is false for
                    // what is left, the user is told and DialogResult is set to false. The product
                    // is still bound afterwards.
                    if (!product.IsVariation || !product.Variations.IsEmptyAndGreaterThanZero())
                    {
                        MessageBoxHelper.ShowMessage("当前产品没有可选择的规格！");
                        this.DialogResult = false;
                    }
                    this.DataContext = product;
                }
            }, null);
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The header checkbox selects or clears every row in the list at once.
            if ((bool)((CheckBox)sender).IsChecked)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private bool IsSelect()
        {
            if (listView.SelectedItems.Count > 0)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage("请选择要添加的规格");
            return false;
        }
        private List<ShopeeVariation> GetSelectItems
        {
            get
            {
                // Each read builds a new list from the current selection.
                return listView.SelectedItems.Cast<ShopeeVariation>().ToList();
            }
        }
        public List<ShopeeVariation> ShopeeVariations
        {
            get;
            private set;
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // ShopeeVariations is set only when at least one row is selected; otherwise IsSelect
            // warns and the dialog stays open.
            if (IsSelect())
            {
                ShopeeVariations = GetSelectItems;
                DialogResult = true;
            }
        }
    }
}
