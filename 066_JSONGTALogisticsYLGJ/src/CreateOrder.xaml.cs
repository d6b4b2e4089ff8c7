using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.YLGJ
{
    /// <summary>
    /// The order window over its model: the account, the carrier's products (loaded when it opens) and the
    /// orders handed in with their receiver, options and goods lines.
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        readonly ViewModels _model;

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            InitializeComponent();
            DataContext = _model = new ViewModels(this, datas, type);
        }

        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
                return new CreateOrder(datas, type).ShowDialog() == true;
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
        }

        void Submit(Order[] orders)
        {
            if (!Helper.ValidationLogin(_model))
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

        private void AddAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.ShowWindow(_model);
        }

        private void DeleteAccount_Click(object sender, RoutedEventArgs e)
        {
            if (_model.Account == null || !MessageBoxHelper.Confirm("确定删除当前账号吗？"))
                return;
            _model.Accounts.Remove(_model.Delete(_model.Account));
            _model.Account = _model.Accounts.FirstOrDefault();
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
