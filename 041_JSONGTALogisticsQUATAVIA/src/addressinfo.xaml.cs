/*
 * Modal dialog for editing a SendAddressInfo: the static ShowDialog opens it on the UI thread with
 * an owner, Save hands the model to Helper.WriteAddess and closes with true only when that returns
 * true, and Cancel closes with false.
 */
using System;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// 地址信息
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {
        public SendAddressInfo _viewModel;
        public AddressInfo(SendAddressInfo address, string title)
        {
            InitializeComponent();
            Title = title;
            // A null argument is replaced so the bindings always have a model, but the caller's
            // variable stays null; the new instance is reachable only through _viewModel.
            if (address == null)
            {
                address = new SendAddressInfo();
            }
            mainGrid.DataContext = _viewModel = address;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false return leaves the dialog open with no message.
                if (Helper.WriteAddess(_viewModel))
                {
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public static bool? ShowDialog(SendAddressInfo address, Window owner, string title)
        {
            if (Application.Current.IsUIThread())
            {
                var win = new AddressInfo(address, title);
                win.Owner = owner;
                return win.ShowDialog();
            }
            else
            {
                return Application.Current.Dispatcher.Invoke((Func<SendAddressInfo, Window, string, bool?>)ShowDialog, address, owner, title) as bool?;
            }
        }
    }
}
