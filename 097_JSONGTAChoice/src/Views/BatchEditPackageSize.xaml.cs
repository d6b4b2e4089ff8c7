/*
 * Batch package-size dialog. OK sets DialogResult to true, which closes the window and makes
 * ShowDialog return true; Cancel just closes it, so ShowDialog returns false.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System.Windows;
namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// Interaction logic for BatchEditPackageSize.xaml
    /// </summary>
    public partial class BatchEditPackageSize : BaseWindow
    {
        public BatchEditPackageSize()
        {
            InitializeComponent();
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
