using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// The order window over its model: the carrier's products (loaded when it opens), the sender and the
    /// orders handed in with their receiver, options and goods lines.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ViewModels _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            _model = new ViewModels(this, datas, type);
            _model.RefreAddress();
            DataContext = _model;
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        void Submit(Order[] orders)
        {
            if (!Helper.ValidationLogin())
                return;
            _model.WaitMessage = "正在提交……";
            ThreadProxy.Execute<bool>(() => _model.Submit(orders), obj =>
            {
                _model.WaitMessage = string.Empty;
                if (obj.HasError)
                {
                    MessageBoxHelper.ShowMessage(obj.Error.Message);
                    return;
                }
                if (_model.Orders.Any(o => o.IsSubmitted) && MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
                {
                    foreach (var item in _model.Orders.Where(o => o.IsSubmitted).ToArray())
                        _model.Orders.Remove(item);
                    if (_model.Orders.Count == 0)
                        DialogResult = true;
                }
            });
        }

        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
                Submit(new[] { (Order)((Button)sender).Tag });
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                Submit(_model.Orders.ToArray());
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                ((Order)((Button)sender).Tag).Reset();
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                _model.Orders.Remove((Order)((Button)sender).Tag);
                if (_model.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            if (SenderSetter.ShowDialog(this))
            {
                _model.RefreAddress();
                DataContext = null;
                DataContext = _model;
            }
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            if (_model.OrderChannels != null)
                _model.MappingWays();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
