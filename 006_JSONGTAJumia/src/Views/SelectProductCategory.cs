/*
 * Shows the current shop's category tree in a window built in code and returns the node the user
 * confirms in SelectedItem. DialogResult becomes true only when a node is selected.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.Views
{
    /// <summary>
    /// Picks a category from the shop's Jumia category tree (a leaf or any node).
    /// </summary>
    public class SelectProductCategory : BaseWindow
    {
        private readonly TreeView _tree;

        public SelectProductCategory()
        {
            Title = "选择类目";
            Width = 480;
            Height = 560;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _tree = new TreeView();
            // Each category shows its Name and takes its child nodes from Children, so the tree
            // nests as deep as the data does.
            var template = new HierarchicalDataTemplate(typeof(JumiaProductCategorie)) { ItemsSource = new System.Windows.Data.Binding("Children") };
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
            template.VisualTree = text;
            _tree.ItemTemplate = template;
            _tree.ItemsSource = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop).GetChildrenPostCategoryById();
            var ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4), IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) =>
            {
                SelectedItem = _tree.SelectedItem as JumiaProductCategorie;
                // With nothing selected, the click leaves the window open.
                if (SelectedItem != null)
                    DialogResult = true;
            };
            var panel = new DockPanel();
            // The button is docked at the bottom and added first, so the tree, as the last child,
            // fills the rest of the panel.
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(_tree);
            Content = panel;
        }

        public JumiaProductCategorie SelectedItem { get; set; }
    }
}
