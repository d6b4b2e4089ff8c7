/*
 * Edits a sender address in a modal window whose grid binds directly to the given SendAddressInfo,
 * so edits change that object in place; Save writes it through Helper.WriteAddess and closes the
 * window only when that call returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// AddressInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {
        public SendAddressInfo _viewModel;
        public AddressInfo(SendAddressInfo address, string title)
        {
            InitializeComponent();
            this.Title = title;
            // A null address is replaced by a new empty one so the form always has an object to
            // bind to.
            if (address == null)
            {
                address = new SendAddressInfo();
            }
            this.mainGrid.DataContext = this._viewModel=address;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Helper.WriteAddess(_viewModel))
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // A failed write shows its message and leaves the window open so the user can
                // correct the input and save again.
                MessageBoxHelper.ShowMessage("提示", ex.Message, false);
            }
            
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult =  false;
        }


        public static bool? ShowDialog(SendAddressInfo address, Window owner, string title)
        {
            // The window must be created on the UI thread, so a call from any other thread runs
            // this same method again through the dispatcher and returns its result.
            if (Application.Current.IsUIThread())
            {
                return new AddressInfo(address, title) { Owner = owner }.ShowDialog();
            }
            else
            {
                return Application.Current.Dispatcher.Invoke(new Func<SendAddressInfo, Window, string,bool?>(ShowDialog), new object[]{address, owner, title}) as bool?;
            }
        }
    }
}
