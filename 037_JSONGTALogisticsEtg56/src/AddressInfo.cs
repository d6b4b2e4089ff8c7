/*
 * Lets the user edit the sender address in a modal dialog. The static ShowDialog creates the
 * window on the UI thread. The constructor loads a saved address, or starts an empty one, and
 * binds it to the grid, and Save writes that same bound object back through Helper.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Etg56 {
    /// <summary>
    /// 更新地址信息
    /// </summary>
    public partial class AddressInfo {
        private readonly SendAddressInfo _address;

        private AddressInfo(string title) {
            InitializeComponent();
            SendAddressInfo address = null;

            if (System.IO.File.Exists(Helper.SaveUrl)) {
                address = Helper.ReadAddess();
            }
            if (address == null) {
                address = new SendAddressInfo();
            }

            Title = title;
            // Edits in the grid go straight into _address through binding, so Save needs no copy
            // step.
            mainGrid.DataContext = _address = address;
        }


        private void Save_Click(object sender, RoutedEventArgs e) {
            try {
                // The dialog closes only when the write reports success; a false result or an
                // exception leaves it open.
                if (Helper.WriteAddess(_address)) {
                    DialogResult = true;
                }
            } catch (System.Exception ex) {
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        public static bool? ShowDialog(Window owner, string title) {
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current)) {
                return new AddressInfo(title) { Owner = owner }.ShowDialog();
            }
            // Off the UI thread, the same method is run again through the dispatcher.
            return Application.Current.Dispatcher.Invoke(new System.Func<Window, string, bool?>(ShowDialog), owner, title)
            as
            bool?;
        }
    }
}
