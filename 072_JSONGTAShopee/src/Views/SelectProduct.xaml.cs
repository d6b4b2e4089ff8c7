/*
 * A dialog bound to the shop's SelectProductBLL, which is loaded on construction; OK copies the
 * list view's selected products into Products and closes with a true result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// Picks online products of the shop (for discounts, boosts and top picks); Products holds the chosen ones.
    /// </summary>
    public partial class SelectProduct : BaseWindow
    {
        public SelectProduct(OnlineShop currentShop)
        {
            InitializeComponent();
            var bll = SelectProductBLL.CreateInstance(currentShop);
            DataContext = bll;
            // Get is called after DataContext is set, so bindings are already attached to the BLL.
            bll.Get();
        }

        public List<ShopeeProduct> Products { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Products = listView.SelectedItems.OfType<ShopeeProduct>().ToList();
            // An empty selection shows a message and keeps the dialog open; Products is then an
            // empty list, not null.
            if (Products.Count == 0)
            {
                MessageBoxHelper.ShowMessage("请选择产品！");
                return;
            }
            DialogResult = true;
        }
    }
}
