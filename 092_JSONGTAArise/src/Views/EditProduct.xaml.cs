/*
 * Window that hosts a Controls.Product editor as its whole content, in either new or edit mode,
 * with the title set to match.
 */
using JSON.GTA.ControlLibrary;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        Controls.Product product;
        public bool IsNew { get; private set; }
        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();
            IsNew = isNew;
            if (IsNew)
            {
                Title = "新增产品";
                product = new Controls.Product(IsNew);
            }
            else
            {
                // In edit mode the control is built without the flag and given localId afterwards;
                // in new mode localId is ignored.
                Title = "编辑产品";
                product = new Controls.Product();
                product.LocalId = localId;
            }
            product.Margin = new Thickness(5d);
            this.Content = product;
        }
    }
}
