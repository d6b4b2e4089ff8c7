/*
 * Hosts a CustomControls.Product editor as the whole window content. In new mode it uses the isNew
 * constructor; in edit mode it sets LocalId to the given id after construction. The window title
 * follows the mode, and localId is ignored when isNew is true.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Jumia.Views
{
    /// <summary>
    /// EditProduct.xaml 的交互逻辑
    /// </summary>
    public partial class EditProduct : BaseWindow
    {
        CustomControls.Product product;
        /// <summary>
        /// 是否为新增产品
        /// </summary>
        public bool IsNew { get; private set; }

        public EditProduct(bool isNew, int localId = 0)
        {
            InitializeComponent();
            IsNew = isNew;
            if (IsNew)
            {
                this.Title = "新增产品";
                product = new CustomControls.Product(IsNew);
            }
            else
            {
                this.Title = "编辑产品";
                product = new CustomControls.Product();
                product.LocalId = localId; //赋值产品Id
            }
            product.Margin = new Thickness(5);
            this.Content = product;
        }
    }
}
