/*
 * Shows a ChoiceOrder in a grid and saves edits to its local remark through an OrderBLL. Setting
 * Order runs OnOrderChanged, which binds the grid to the new order, or disables and clears it when
 * the order is null. The lost-focus handler compares txtLocalRemark's text with the order's
 * LocalRemark and calls OrderBLL.UpdateLocalRemark only when they differ.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Controls;

namespace JSON.GTA.Choice.Controls
{
    public partial class OrderInfoControl : UserControl
    {
        public OrderInfoControl()
        {
            InitializeComponent();
        }

        public OrderBLL OrderBLL
        {
            get { return (OrderBLL)GetValue(OrderBLLProperty); }
            set { SetValue(OrderBLLProperty, value); }
        }

        /// <summary>
        /// Defaults to null and has no change callback; it is only read when a remark edit is
        /// saved.
        /// </summary>
        public static readonly DependencyProperty OrderBLLProperty =
            DependencyProperty.Register("OrderBLL", typeof(OrderBLL), typeof(OrderInfoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register("Order", typeof(ChoiceOrder), typeof(OrderInfoControl), new PropertyMetadata(null, OnOrderChanged));

        public ChoiceOrder Order
        {
            get { return (ChoiceOrder)GetValue(OrderProperty); }
            set { SetValue(OrderProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance whose property changed; a value that is not a ChoiceOrder
        /// arrives as null.
        /// </summary>
        static void OnOrderChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((OrderInfoControl)o).OnDisplayValueChanged(e.NewValue as ChoiceOrder, e.OldValue as ChoiceOrder);
        }

        protected void OnDisplayValueChanged(ChoiceOrder newValue, ChoiceOrder oldValue)
        {
            // Clearing DataContext on null keeps the previous order's values from staying visible
            // or editable.
            if (newValue == null)
            {
                grid.IsEnabled = false;
                grid.DataContext = null;
                return;
            }

            grid.IsEnabled = true;
            this.grid.DataContext = newValue;
        }


        private void txtOrderRemark_LostFocus(object sender, RoutedEventArgs e)
        {
            var strValue = txtLocalRemark.Text;
            // Unchanged text skips the save call when focus leaves without an edit.
            if (strValue != Order.LocalRemark)
            {
                OrderBLL.UpdateLocalRemark(Order, strValue);
            }
        }
    }
}
