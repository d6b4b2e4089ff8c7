/*
 * Shows a list of invalid batch template items in a dialog and returns the user's OK or No choice
 * to the caller through DialogResult.
 */
using System.Collections.Generic;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// BatchEditTemHint.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditTemHint : BaseWindow
    {
        public BatchEditTemHint(List<BatchTempInvalidItem> items)
        {
            InitializeComponent();

            this.listView.ItemsSource = items;
        }

        private void Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // In WPF, setting DialogResult closes a window opened with ShowDialog, and ShowDialog
            // then returns this value.
            this.DialogResult = true;
        }

        private void No_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
