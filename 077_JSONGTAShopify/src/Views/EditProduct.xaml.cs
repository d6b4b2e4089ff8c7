/*
 * Window for editing a product, either a new one or an existing one identified by its local id, by
 * hosting a Product control as its whole content.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopify.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopify.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        private Product product;
        /// <summary>
        /// 是否是新产品
        /// </summary>
        public bool IsNew { get; private set; }

        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();
            IsNew = isNew;
            if (IsNew)
            {
                Title = "新增产品";
                product = new Product(IsNew);
            }
            else
            {
                Title = "编辑产品";
                product = new Product();
                // For an existing product, the id defaults to 0 when the caller omits it.
                product.LocalId = localId;
            }
            product.Margin = new Thickness(5);
            Content = product;
        }
    }
}
