/*
 * A window whose whole content is a Product control, set up either for a new product or for
 * editing an existing product found by its local id.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Controls;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        private Product product;
        public bool IsNew { get; private set; }

        /// <summary>
        /// localId is read only when isNew is false, so a new product ignores it.
        /// </summary>
        public EditProduct(bool isNew,int localId=0)
        {
            this.InitializeComponent();
            this.IsNew = isNew;
            if (IsNew)
            {
                this.Title = "新增产品";
                product = new Product(IsNew);
            }
            else
            {
                this.Title = "编辑产品";
                product = new Product();
                #region Edit
                product.LocalId = localId;
                #endregion
            }

            // Runs in both modes, after the new or existing product has been set up.
            product.IsEditProduct();
            product.Margin = new Thickness(5);
            this.Content = product;            
        }
    }
}
