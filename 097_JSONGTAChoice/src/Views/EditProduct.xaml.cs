/*
 * Shows a Product control as the whole window content, set up for a new product or for editing the
 * existing one identified by localId.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Choice.Controls;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        public bool IsNew { get; private set; }

        private JSON.GTA.Choice.Controls.Product product;
        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();

            IsNew = isNew;
            if (IsNew)
            {
                Title = "新增产品";
                product = new Product(IsNew);
                product.EditProduct();
            }
            else
            {
                Title = "编辑产品";
                product = new Product();
                product.EditProduct();
                // In edit mode the local id is assigned after EditProduct() has run, and it is
                // ignored entirely when isNew is true.
                product.LocalId = localId;
            }

            product.Margin = new Thickness(5);
            // Assigning Content replaces whatever the XAML placed in the window, so the Product
            // control, with a 5-unit margin, is the only content shown.
            Content = product;
        }


    }
}
