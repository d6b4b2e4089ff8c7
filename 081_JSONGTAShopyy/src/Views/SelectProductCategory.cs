/*
 * Shows a shop's product categories as a tree in a dialog and returns the one the user picks. The
 * constructor gets a category BLL for the shop, adds a refresh button above the tree, then loads
 * the categories without refreshing; the button reloads them with isRefresh true. Load rebuilds
 * the whole tree from a flat array, nesting by ParentId and starting from 0. Accept reads the
 * picked node's Tag back into SelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// The shop's category tree (kept locally, refreshed from the shop on demand); OK takes the picked category (SelectedItem).
    /// </summary>
    public class SelectProductCategory : InputWindowBase
    {
        private readonly ProductCategoryBLL _categoryBLL;
        private readonly TreeView _tree = new TreeView { Height = 360, MinWidth = 360 };

        public SelectProductCategory(OnlineShop shop)
            : base("选择类目")
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(shop);
            var refresh = new Button { Content = "刷新类目", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 6) };
            refresh.Click += (s, e) => Load(true);
            Panel.Children.Add(refresh);
            Panel.Children.Add(_tree);
            AddButtons();
            Load(false);
        }

        public ProductCategory SelectedItem { get; set; }

        private void Load(bool isRefresh)
        {
            // A null result from the BLL becomes an empty array, so the tree is just cleared.
            var categories = _categoryBLL.GetCategorys(isRefresh) ?? new ProductCategory[0];
            _tree.Items.Clear();
            foreach (var item in Children(categories, 0))
                _tree.Items.Add(item);
        }

        private IEnumerable<TreeViewItem> Children(ProductCategory[] categories, long parentId)
        {
            // Recurses once per category, so for categories 1 (parent 0) and 2 (parent 1), node 1
            // is a root holding node 2. A category whose parent is not in the array never appears.
            foreach (var category in categories.Where(c => c.ParentId == parentId))
            {
                // Tag carries the category for Accept. A node is preselected only when its
                // CategoryId matches SelectedItem; while SelectedItem is null, no node is
                // preselected.
                var item = new TreeViewItem { Header = category.CatetoryName, Tag = category, IsSelected = SelectedItem?.CategoryId == category.CategoryId };
                foreach (var child in Children(categories, category.CategoryId))
                    item.Items.Add(child);
                yield return item;
            }
        }

        protected override bool Accept()
        {
            SelectedItem = (_tree.SelectedItem as TreeViewItem)?.Tag as ProductCategory;
            if (SelectedItem == null)
                MessageBoxHelper.ShowMessage("请选择类目！");
            return SelectedItem != null;
        }
    }
}
