/*
 * A WPF user control that exposes the current online shop and a category id as dependency
 * properties, so that XAML can bind and style them. Its constructor only loads the layout that
 * XAML defines.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali;
using JSON.GTA.Ali.Entity;
using System.Web.Script.Serialization;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// 属性商品属性控件
    /// </summary>
    public partial class ProductSingleAttributeControl : UserControl
    {
        #region 依赖属性
        /// <summary>
        /// It is registered without metadata, so it reads null until a shop is assigned or bound.
        /// </summary>
        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductSingleAttributeControl));
        /// <summary>
        /// The default is written as 0L because it must match the registered long type. WPF rejects
        /// a plain int 0 when registering the property, so the control reads 0 until a category is
        /// set.
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty =
            DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductSingleAttributeControl), new PropertyMetadata(0L));
        #endregion

        public ProductSingleAttributeControl()
        {
            InitializeComponent();
        }

        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }
    }
}
