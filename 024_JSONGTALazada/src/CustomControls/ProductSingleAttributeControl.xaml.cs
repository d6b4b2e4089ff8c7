/*
 * A user control whose code-behind only loads its XAML layout in the constructor; nothing else is
 * defined here.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Controls;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductSingleAttributeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSingleAttributeControl : UserControl
    {
        public ProductSingleAttributeControl()
        {
            InitializeComponent();
        }
    }
}
