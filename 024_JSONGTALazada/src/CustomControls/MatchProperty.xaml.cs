/*
 * Declares a WPF user control that exposes two bindable lists as dependency properties, the system
 * property options and the platform attribute options, so that markup can bind them; the
 * constructor only loads the XAML layout.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.Lazada.Views;
using JSON.GTA.Lazada.DataPacket;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// MatchProperty.xaml 的交互逻辑
    /// </summary>
    public partial class MatchProperty : UserControl
    {
        /// <summary>
        /// Both properties default to null and register no change callback, so the control holds a
        /// list only after a binding or caller sets one, and code that reads them must allow for
        /// null.
        /// </summary>
        public static readonly DependencyProperty PropertyOptionsProperty = DependencyProperty.Register("PropertyOptions", typeof(System.Collections.Generic.List<JSON.GTA.Lazada.Views.PropertyOptionsAttr>), typeof(MatchProperty), new PropertyMetadata(null));
        public static readonly DependencyProperty AttributeOptionsProperty = DependencyProperty.Register("AttributeOptions", typeof(System.Collections.Generic.List<JSON.GTA.Lazada.Views.AttributeOption>), typeof(MatchProperty), new PropertyMetadata(null));

        /// <summary>
        /// 系统属性
        /// </summary>
        public List<PropertyOptionsAttr> PropertyOptions
        {
            get { return (List<PropertyOptionsAttr>)this.GetValue(PropertyOptionsProperty); }
            set { this.SetValue(PropertyOptionsProperty, value); }
        }

        /// <summary>
        /// 平台属性
        /// </summary>
        public List<AttributeOption> AttributeOptions
        {
            get { return (List<AttributeOption>)this.GetValue(AttributeOptionsProperty); }
            set { this.SetValue(AttributeOptionsProperty, value); }
        }

        public MatchProperty()
        {
            this.InitializeComponent();

        }
    }
}
