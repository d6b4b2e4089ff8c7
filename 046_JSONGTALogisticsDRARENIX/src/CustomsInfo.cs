/*
 * A WPF user control exposes a bindable collection of OrderProduct rows and removes a row when its
 * delete button is clicked. The button's Tag names the row, and the last remaining row can never
 * be deleted.
 */
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.BasicLibrary;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.DRARENIX
{
    /// <summary>
    /// CustomsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsInfo : UserControl
    {
        /// <summary>
        /// No default value is registered, so Datas stays null until it is bound or set.
        /// </summary>
        public static readonly DependencyProperty DatasProperty = DependencyProperty.Register("Datas", typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo));

        public CustomsInfo()
        {
            InitializeComponent();
        }

        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var datas = this.Datas;
            if (datas != null)
            {
                // Two rows can shrink to one after confirmation, but one row only shows a warning.
                if (datas.Count > 1)
                {
                    if (MessageBoxHelper.Confirm("是否删除该项报关信息?"))
                    {
                        // A non-OrderProduct Tag gives null here, and Remove then simply returns
                        // false.
                        var data = button.Tag as OrderProduct;
                        datas.Remove(data);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("至少保留一项报关信息！");
                }
            }
        }
    }
}
