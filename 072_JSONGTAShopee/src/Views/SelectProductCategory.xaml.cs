/*
 * Shows the shop's locally kept category list in a tree and, on OK, accepts only a category with
 * no children, handing it back through SelectedItem with a true dialog result.
 */
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// Picks a last-level category from the shop's category tree kept locally.
    /// </summary>
    public partial class SelectProductCategory : BaseWindow
    {
        public SelectProductCategory(OnlineShop currentShop)
        {
            InitializeComponent();
            tree.ItemsSource = ProductCategoryBLL.CreateInstance(currentShop).GetLocalCategoryList();
        }

        /// <summary>
        /// Stays unset unless Ok_Click accepted a category, so read it only after the dialog
        /// returns true.
        /// </summary>
        public ProductCategory SelectedItem { get; set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var category = tree.SelectedItem as ProductCategory;
            // No selection or a node with children is rejected and the dialog stays open.
            if (category == null || category.HasChildren)
            {
                MessageBoxHelper.ShowMessage("请选择最后一级类目！");
                return;
            }
            SelectedItem = category;
            DialogResult = true;
        }
    }
}
