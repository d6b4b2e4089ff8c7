/*
 * Edits the sender address in a modal dialog. The grid binds to a SendAddressInfo, or to a new
 * empty one when null is passed. Save writes it through Common.WriteAddess and closes with true,
 * and Cancel closes with false. The static ShowDialog re-invokes itself on the UI dispatcher when
 * called from another thread.
 */
using System;

using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// AddressInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {
        public AddressInfo(SendAddressInfo address, string title)
        {
            InitializeComponent();
            this.Title = title;
            if (address == null)
            {
                address = new SendAddressInfo();
            }
            mainGrid.DataContext = _viewModel = address;
        }
        public SendAddressInfo _viewModel;

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.WriteAddess(_viewModel))
                {
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // On a failed write the dialog stays open with DialogResult unset, so the user can
                // retry or cancel.
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        public static bool? ShowDialog(SendAddressInfo address, Window owner, string title)
        {
            if (Application.Current.IsUIThread())
            {
                var dlg = new AddressInfo(address,title) { Owner = owner };
                return dlg.ShowDialog();
            }
            return Application.Current.Dispatcher.Invoke(new Func<SendAddressInfo, Window, string, bool?>(ShowDialog), address, owner, title) as bool?;
        }
    }
}
