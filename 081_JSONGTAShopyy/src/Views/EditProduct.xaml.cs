/*
 * Builds a window whose entire content is a Product control with a 5-unit margin. In new mode the
 * control is constructed with the flag. In edit mode the title changes and the control's LocalId
 * is set to the given localId.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopyy.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        public bool IsNew { get; private set; }
        private Product product;
        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();
            IsNew = isNew;
            if (IsNew)
            {
                this.Title = "新增产品";
                this.product = new Product(IsNew);
            }
            else
            {
                this.Title = "编辑产品";
                this.product = new Product();
                // Set after construction, so the default localId of 0 reaches the control when an
                // edit caller omits it.
                this.product.LocalId = localId;
            }
            this.product.Margin = new System.Windows.Thickness(5);
            this.Content = this.product;
        }
    }
}
