using System.Collections;
using System.Linq;
using System.Windows;
using JSON.GTA.Utilities;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The order window of a carrier plug-in: sends the orders it lists on a worker thread, then offers to take
    /// the submitted ones off the list (closing when none is left); resets and removes single orders. The
    /// window gives its list and how an order is sent, checked and reset.
    /// </summary>
    public abstract class CarrierOrderWindow : BaseWindow
    {
        protected abstract IList Orders { get; }

        protected abstract bool IsSubmitted(object order);

        protected abstract void Reset(object order);

        /// <summary>
        /// Sends the orders; runs on a worker thread.
        /// </summary>
        protected abstract void Submit(object[] orders);

        /// <summary>
        /// Whether orders may be sent now (the account check).
        /// </summary>
        protected virtual bool CanSubmit()
        {
            return true;
        }

        /// <summary>
        /// Shows the wait text, or clears it when empty.
        /// </summary>
        protected virtual void ShowWaiting(string message)
        {
        }

        void SubmitOrders(object[] orders)
        {
            if (!CanSubmit())
                return;
            ShowWaiting("正在提交……");
            ThreadProxy.Execute(() => Submit(orders), result =>
            {
                ShowWaiting(string.Empty);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var submitted = Orders.Cast<object>().Where(IsSubmitted).ToArray();
                if (submitted.Length > 0 && MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                {
                    foreach (var item in submitted)
                        Orders.Remove(item);
                    if (Orders.Count == 0)
                        DialogResult = true;
                }
            });
        }

        protected void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                SubmitOrders(new[] { ((FrameworkElement)sender).Tag });
        }

        protected void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                SubmitOrders(Orders.Cast<object>().ToArray());
        }

        protected void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                Reset(((FrameworkElement)sender).Tag);
        }

        protected void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var order in Orders.Cast<object>().ToArray())
                    Reset(order);
            }
        }

        protected void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                Orders.Remove(((FrameworkElement)sender).Tag);
                if (Orders.Count == 0)
                    DialogResult = true;
            }
        }

        protected void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
