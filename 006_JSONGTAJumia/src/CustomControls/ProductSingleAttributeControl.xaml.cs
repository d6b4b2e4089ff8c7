/*
 * Code-behind for a user control whose content is defined entirely in its markup; the constructor
 * only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.CustomControls
{
    /// <summary>
    /// 显示字符串控件
    /// </summary>
    public partial class ProductSingleAttributeControl : UserControl
    {
        public ProductSingleAttributeControl()
        {
            InitializeComponent();
        }
    }
}
