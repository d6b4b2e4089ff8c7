/*
 * Edits one SendAddressInfo in a dialog bound to mainGrid and saves it through Helper.WriteAddess
 * under the kind passed as type ("sender", "pickup" or "return"). A null address opens a blank
 * form, and the static ShowDialog can be called from any thread.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// AddressInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {

        
        public SendAddressInfo _viewModel;

        private string TyPe;

        public AddressInfo(SendAddressInfo address, string title, string type)
        {
            InitializeComponent();
            Title = title;
            TyPe = type;
            if (address == null)
            {
                address = new SendAddressInfo();
            }
            // The grid edits this same object, so whatever the user types is what Save_Click
            // writes.
            mainGrid.DataContext = _viewModel = address;

        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            { 

                // On success Close leaves DialogResult unset, so ShowDialog returns false here,
                // just as it does after cancel.
                if (Helper.WriteAddess(_viewModel, TyPe))
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }

          
        }      

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        public static Boolean? ShowDialog(SendAddressInfo address, Window owner, string title,string type)
        {
            // Off the UI thread, Dispatcher.Invoke runs this same method again on the UI thread
            // and hands back its result.
            if (Application.Current.IsUIThread())
                return new AddressInfo(address, title, type)
                {
                    Owner = owner
                }.ShowDialog();
            else
                return Application.Current.Dispatcher.Invoke(new Func<SendAddressInfo, Window, string, string, bool?>(ShowDialog), address, owner, title, type) as Boolean?;
        }

    }
}
