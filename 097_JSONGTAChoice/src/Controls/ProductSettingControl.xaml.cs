/*
 * Holds a ChoiceShopProductSetting in the Data dependency property so the control's XAML can bind
 * to it; the code here never reads or changes it.
 */
using JSON.GTA.Choice.Entity;
using System.Windows;
using System.Windows.Controls;
namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductSettingControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSettingControl : UserControl
    {
        /// <summary>
        /// 商品设置
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data",
typeof(ChoiceShopProductSetting), typeof(ProductSettingControl), new PropertyMetadata(null));

        public ProductSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Data starts as null and has no change callback, so assigning a new setting only updates
        /// bindings.
        /// </summary>
        public ChoiceShopProductSetting Data
        {
            get
            {
                return (ChoiceShopProductSetting)GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }


    }
}
