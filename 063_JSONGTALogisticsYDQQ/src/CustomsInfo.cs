/*
 * A WPF user control shows a list of customs declaration entries, supplied through the bindable
 * Datas collection. Its delete button handler asks for confirmation, then removes that row's
 * entry, but it refuses to remove the last remaining one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Windows;

namespace JSON.GTA.Logistics.YDQQ
{
    public partial class CustomsInfo : System.Windows.Controls.UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is null, so the delete handler does nothing until a collection is assigned
        /// or bound.
        /// </summary>
        public static readonly DependencyProperty DatasProperty =
            DependencyProperty.Register("Datas",
            typeof(ObservableCollection<YwOrderProduct>),
            typeof(CustomsInfo),
            new PropertyMetadata(null));
        public ObservableCollection<YwOrderProduct> Datas
        {
            get { return (ObservableCollection<YwOrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ControlLibrary.ImageButton button = (ControlLibrary.ImageButton)sender;
            ObservableCollection<YwOrderProduct> datas = this.Datas;
            if (datas != null)
            {
                // Removal needs at least two entries, so one always remains. For example, with
                // Count 1 the keep-at-least-one message shows instead.
                if (datas.Count > 1)
                {
                    if (ControlLibrary.MessageBoxHelper.Confirm("确定移除这一项报关信息吗？"))
                    {
                        // The clicked button's Tag holds the row's entry. If Tag is not a
                        // YwOrderProduct, item becomes null.
                        YwOrderProduct item = button.Tag as YwOrderProduct;
                        datas.Remove(item);
                    }
                }
                else
                    ControlLibrary.MessageBoxHelper.ShowMessage("至少保留一项！");
            }
        }
    }
}
