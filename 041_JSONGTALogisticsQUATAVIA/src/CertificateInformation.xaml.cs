/*
 * Modal dialog bound to a SendCertificateInformation. The private constructor makes the static
 * ShowDialog the only entry point, and Save closes the dialog with true only when the object's
 * Error text is blank.
 */
using System;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.QUATAVIA {
    public partial class CertificateInformation : BaseWindow {
        private readonly SendCertificateInformation _address;
        private CertificateInformation(SendCertificateInformation address, string title) {
            InitializeComponent();
            Title = title;
            mainGrid.DataContext = _address = address;
        }

        private void Save_Click(object sender, RoutedEventArgs e) {
            // A null model yields a null error, which counts as blank, so Save then closes the
            // dialog with true.
            var error = _address?.Error;
            if (string.IsNullOrWhiteSpace(error))
                DialogResult = true;
            else
                MessageBoxHelper.ShowMessage(error);
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        public static bool? ShowDialog(SendCertificateInformation address, Window owner, string title) {
            if (Application.Current.IsUIThread()) {
                var win = new CertificateInformation(address, title);
                win.Owner = owner;
                return win.ShowDialog();
            }

            // Off the UI thread, this re-runs the same method through the dispatcher and unboxes
            // its object result as bool?.
            return Application.Current.Dispatcher.Invoke((Func<SendCertificateInformation, Window, string, bool?>)ShowDialog, address, owner, title) as bool?;
        }
    }
}
