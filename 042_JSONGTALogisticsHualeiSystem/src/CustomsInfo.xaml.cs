/*
 * Edits the list of customs-declaration products bound through the Datas dependency property and
 * lets the user remove rows, as long as at least one row stays.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// Interaction logic for CustomsInfo.xaml
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        /// <summary>
        /// Registered with default metadata, so Datas is null until a binding or a caller sets it.
        /// The delete handler checks for that null.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata());


        public CustomsInfo()
        {
            InitializeComponent();
        }

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        /// <summary>
        /// The clicked ImageButton carries its row's OrderProduct in Tag. Removal needs the user's
        /// confirmation and is refused when the list has one item or fewer. A null list does
        /// nothing.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var btn = (ImageButton)sender;
            var d = Datas;
            if (d != null)
            {
                var count = d.Count;
                if (count > 1)
                {
                    if (MessageBoxHelper.Confirm("确定移除制定的报关产品"))
                    {
                        var item = btn.Tag as OrderProduct;
                        d.Remove(item);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少保留一项报关信息!");
                }
            }
        }
    }
}
