/*
 * Code-behind for an attribute control whose only logic is loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.CustomControls
{
    public partial class ProductSingleAttributeControl : UserControl
    {
        public ProductSingleAttributeControl()
        {
            InitializeComponent();
        }
    }
}
