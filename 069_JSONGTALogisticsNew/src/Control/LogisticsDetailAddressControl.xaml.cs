/*
 * Code-behind for a receiver-address panel bound to a LogisticsOrderInfo through Order, with a
 * LogisticsSubmitViewModel supplied through ViewModel. The country combo box and the country-code
 * text box both write a country's code and English name into Order.Receiver. The edit button looks
 * up the real consignee details for an order that still carries an Oaid, fills the receiver fields
 * from the result and clears the Oaid. Order and ViewModel must be set before any handler runs.
 */
namespace JSON.GTA.LogisticsNew.Control
{
    using JSON.GTA.LogisticsNew.Model;
    using JSON.GTA.LogisticsNew.ViewModel;
    using JSON.GTA.ControlLibrary;
    using System.Windows;
    using System.Windows.Controls;
    using Utilities;

    /// <summary>
    /// LogisticsDetailAddressControl.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsDetailAddressControl : UserControl
    {
        public static readonly DependencyProperty OrderProperty = DependencyProperty.Register("Order", typeof(LogisticsOrderInfo), typeof(LogisticsDetailAddressControl), new PropertyMetadata(orderChange));


        public LogisticsDetailAddressControl()
        {
            this.InitializeComponent();
        }

        public LogisticsOrderInfo Order
        {
            get
            {
                return (LogisticsOrderInfo)this.GetValue(OrderProperty);
            }
            set
            {
                this.SetValue(OrderProperty, value);
            }
        }

        private static void orderChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(LogisticsSubmitViewModel), typeof(LogisticsDetailAddressControl), new PropertyMetadata(null));

        public LogisticsSubmitViewModel ViewModel
        {
            get
            {
                return (LogisticsSubmitViewModel)this.GetValue(ViewModelProperty);
            }
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }
        /// <summary>
        /// 国家改变
        /// </summary>
        private void cmbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // Only a CountryCode item updates the receiver; a null or other selection leaves the
            // current country untouched.
            var item = combo.SelectedItem as JSON.GTA.Entity.CountryCode;
            if (item != null)
            {
                Order.Receiver.Country = item.Code;
                Order.Receiver.CountryName = item.EnName;
            }
        }
        /// <summary>
        /// 国家代码改变
        /// </summary>
        private void txtCountry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (!string.IsNullOrWhiteSpace(txt.Text))
            {
                // Upper-casing lets lower-case input match, e.g. typing "us" looks up "US"; if the
                // lookup yields null, the receiver keeps its country.
                string code = txt.Text.ToUpper();
                var item = JSON.GTA.BLL.CountryCodeBll.EnsureInstance()[code];
                if (item != null)
                {
                    Order.Receiver.Country = item.Code;
                    Order.Receiver.CountryName = item.EnName;
                }
            }
        }
        /// <summary>
        /// 编辑按钮
        /// </summary>
        private void EditorConsignee_Click(object sender, RoutedEventArgs e)
        {
            var order = Order;
            // The lookup runs only while the order is not yet in consignee-edit mode and still has
            // an Oaid. After a successful lookup both conditions fail, so later clicks do nothing.
            if (!order.IsEditorConsignee && !string.IsNullOrWhiteSpace(order.Receiver.Oaid))
            {
                // ThreadProxy.Execute passes the shop, Oaid and trade order id to
                // ViewModel.GetOaidAdderess and hands the outcome to the lambda as p.
                ThreadProxy.Execute(this.ViewModel.GetOaidAdderess, order.Shop, order.Receiver.Oaid, order.TradeOrderId, p =>
                {
                    if (p.HasError)
                    {
                        // On failure only the message is shown; the order keeps its Oaid and flag,
                        // so pressing the button again retries.
                        MessageBoxHelper.ShowMessage(p.Error.Message);
                    }
                    else
                    {
                        order.IsEditorConsignee = true;
                        var result = p.Result as JSON.GTA.Ali.Entity.AliOrderReceiveInfo;
                        order.Receiver.Name = result.ContactPerson;
                        order.Receiver.StreetAddress = result.DetailAddress;
                        order.Receiver.StreetAddress2 = result.Address2;
                        // The mobile is built as the phone-country prefix, a space and the trimmed
                        // mobile number, e.g. "44" and " 7700 " give "44 7700"; a null MobileNo
                        // leaves just the prefix and a space.
                        var c = order.Receiver.PhoneCountry + " " + result.MobileNo?.Trim();
                        var p1 = result.PhoneNumber;
                        var resultStr = ViewModel.GetCallAndPhone(p1, c);
                        // GetCallAndPhone returns a pair; index 1 is stored as the mobile and
                        // index 0 as the landline phone.
                        order.Receiver.Mobile = resultStr[1];
                        order.Receiver.Phone = resultStr[0];
                        order.Receiver.Oaid = null;
                    }
                });
            }
        }

    }
}
