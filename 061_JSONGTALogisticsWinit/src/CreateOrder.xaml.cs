using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// The order window over its model: the warehouse and its delivery ways (loaded when it opens) and the
    /// outbound orders handed in with their receiver, options and products.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ViewModel _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            DataContext = _model = new ViewModel(this, datas, type);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        void Submit(WinitOrder[] orders)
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
                Submit(new[] { (WinitOrder)((Button)sender).Tag });
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
                Submit(_model.Orders.ToArray());
        }

        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
                ((WinitOrder)((Button)sender).Tag).Reset();
        }

        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                _model.Orders.Remove((WinitOrder)((Button)sender).Tag);
                if (_model.Orders.Count == 0)
                    DialogResult = true;
            }
        }

        private void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow();
        }

        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            if (_model.Channels != null)
                _model.MappingWays();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
