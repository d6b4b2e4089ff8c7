/*
 * A control that shows one order's customs products through the Datas dependency property and lets
 * the user remove rows while at least one remains.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.WangJiOverseas.Properties;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    public partial class CustomsInfo : UserControl
    {
        public CustomsInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 报关信息（货品信息）
        /// </summary>
        public ObservableCollection<OrderProduct> Datas
        {
            get { return (ObservableCollection<OrderProduct>)GetValue(DatasProperty); }
            set { SetValue(DatasProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, so the delete handler does nothing until a collection is
        /// bound.
        /// </summary>
        public static readonly DependencyProperty DatasProperty =
            DependencyProperty.Register("Datas",
            typeof(ObservableCollection<OrderProduct>), typeof(CustomsInfo), new PropertyMetadata(null)
            );

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ImageButton lb = (ImageButton)sender;
            var datas = this.Datas;

            if (datas != null)
            {
                // The last product cannot be removed; with only one left, the user is told that an
                // order needs at least one customs product.
                if (datas.Count > 1)
                {
                    if (MessageBoxHelper.Confirm(Properties.Resources.ConfirmTheRemovalTheCurrentCustomsProducts))
                    {
                        // The row's delete button carries its product in Tag.
                        var product = lb.Tag as OrderProduct;

                        datas.Remove(product);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Properties.Resources.ProductContainsAtLeastOneCustoms);
                }
            }
        }
    }
}
