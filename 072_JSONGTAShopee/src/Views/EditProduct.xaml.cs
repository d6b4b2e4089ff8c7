/*
 * Hosts a CustomControls.Product control as this XAML view's entire content, set up either to
 * create a product or to edit the one identified by localId.
 */
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.Views
{
    public partial class EditProduct
    {
        public bool IsNew { get; private set; }
        private CustomControls.Product product;
        public EditProduct(bool isNew, int localId = 0)
        {

            InitializeComponent();


            this.IsNew = isNew;
            if (this.IsNew)
            {
                this.Title = "新增产品";
                this.product = new CustomControls.Product(this.IsNew);
            }
            else
            {
                this.Title = "编辑产品";
                this.product = new CustomControls.Product();
                // localId is used only in edit mode; in new mode it is ignored.
                this.product.LocalId = localId;
            }
            this.product.IsEditProduct();
            this.product.Margin = new Thickness(5);
            this.Content = this.product;
        }
    }
}
