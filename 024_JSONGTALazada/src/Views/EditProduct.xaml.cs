/*
 * Opens a window whose whole content is a Product control, either blank for a new product or tied
 * to an existing one through its LocalId, with the title set to match.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        Product product;
        public bool IsNew { get; private set; }

        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();
            IsNew = isNew;
            if (IsNew)
            {
                this.Title = "新增产品";
                product = new Product(isNew);
            }
            else
            {
                this.Title = "编辑产品";

                product = new Product();
                product.LocalId = localId;
            }
            // Called in both modes, after LocalId is set and before the control becomes the
            // content.
            product.IsEditProduct();
            product.Margin = new Thickness(5);
            this.Content = product;
        }
    }
}
