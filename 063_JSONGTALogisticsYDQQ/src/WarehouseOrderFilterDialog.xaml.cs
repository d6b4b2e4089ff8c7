/*
 * Shows the carrier's products as a multi-select list and, when asked, preselects every product
 * whose id is not hidden. OK closes the dialog only when at least one product is selected, and
 * SelectedItems gives the caller the products to show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// Lists the carrier's products with those to show selected; the hidden ones start unselected.
    /// </summary>
    public partial class WarehouseOrderFilterDialog : BaseWindow
    {
        public WarehouseOrderFilterDialog(List<YwChannel> itemsSource, bool showChannel, string[] hiddenLogistics)
        {
            InitializeComponent();
            this.listBox.ItemsSource = itemsSource;
            if (showChannel)
            {
                // A null hidden list preselects every product; with showChannel false nothing
                // starts selected.
                foreach (var item in itemsSource.Where(c => hiddenLogistics == null || !hiddenLogistics.Contains(c.Id)))
                {
                    this.listBox.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>The products left selected: those to show.</summary>
        public YwChannel[] SelectedItems
        {
            get { return this.listBox.SelectedItems.Cast<YwChannel>().ToArray(); }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null only when nothing is selected, so the dialog cannot close with
            // every product hidden.
            if (this.listBox.SelectedItem == null)
            {
                MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
                return;
            }
            this.DialogResult = true;
        }
    }
}
