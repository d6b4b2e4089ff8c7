using System;
using System.Collections.ObjectModel;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.ELTENIA.Entity;

namespace JSON.GTA.Logistics.ELTENIA
{
    /// <summary>
    /// Asks for the carrier warehouse the orders ship from.
    /// </summary>
    public partial class WareHouseMap : BaseWindow
    {
        public WareHouseMap(ObservableCollection<JType> wareHouses)
        {
            InitializeComponent();
            this.wareHouses.ItemsSource = wareHouses;
            this.wareHouses.SelectedIndex = 0;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (this.wareHouses.SelectedItem == null)
            {
                MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
                return;
            }
            this.DialogResult = true;
        }

        /// <summary>
        /// The chosen warehouse, or null when the dialog is closed without one; callable from any thread.
        /// </summary>
        public static JType ShowDialog(ObservableCollection<JType> wareHouses, Window owner)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var dialog = new WareHouseMap(wareHouses) { Owner = owner };
                return dialog.ShowDialog() == true ? (JType)dialog.wareHouses.SelectedItem : null;
            }
            return (JType)Application.Current.Dispatcher.Invoke(new Func<ObservableCollection<JType>, Window, JType>(ShowDialog), wareHouses, owner);
        }
    }
}
