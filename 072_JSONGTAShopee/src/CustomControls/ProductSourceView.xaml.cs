/*
 * Declares a display control whose only code-behind state is an untyped ItemsSource dependency
 * property, null by default. No change callback is registered, so setting it runs no code here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.ControlLibrary;
namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductSourceView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSourceView : UserControl
    {
        public ProductSourceView()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ProductSourceView), new PropertyMetadata(null));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
