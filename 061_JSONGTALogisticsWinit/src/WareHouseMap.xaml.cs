/*
 * Modal dialog that lets the user pick one warehouse from a given list and returns it, or null
 * when the dialog is not confirmed. The static ShowDialog builds the window and sets its owner.
 * When called away from the UI thread, it re-invokes itself through
 * Application.Current.Dispatcher. A nested view model holds the list and the selection, and its
 * IDataErrorInfo rule keeps OK from closing the dialog until a warehouse with both a name and a
 * value is chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// WareHouseMap.xaml 的交互逻辑
    /// </summary>
    public partial class WareHouseMap : BaseWindow
    {
        /// <summary>
        /// Static, so ShowDialog can read the selection after the window closes. It refers to the
        /// view model of the most recently constructed dialog.
        /// </summary>
        private static ViewModel _viewModel;
        public WareHouseMap(ReadOnlyCollection<MyTypes> wareHouses)
        {
            InitializeComponent();
            this.DataContext = _viewModel = new ViewModel(wareHouses);
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return true.
        /// Otherwise the validation text is shown and the dialog stays open.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_viewModel.Error))
            {
                this.DialogResult = true;
                return;
            }
            MessageBox.Show(_viewModel.Error);
        }


        public static MyTypes ShowDialog(ReadOnlyCollection<MyTypes> wareHouses, CreateOrder ower)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var dialog = new WareHouseMap(wareHouses);
                dialog.Owner = ower;
                var result = dialog.ShowDialog();
                // A window closed without confirming returns false rather than null, so reading
                // Value is safe here and the method returns null.
                if (result.Value)
                {
                    return _viewModel.WareHouse;
                }
                return null;
            }
            else
                return (MyTypes)Application.Current.Dispatcher.Invoke((Func<ReadOnlyCollection<MyTypes>, CreateOrder, MyTypes>)ShowDialog, wareHouses, ower);
        }

        /// <summary>
        /// Holds the warehouse list bound by the window and the chosen warehouse. Change notices
        /// fire only when a property receives a different reference.
        /// </summary>
        class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {

            private PropertyChangedEventHandler _propertyChanged;

            private ReadOnlyCollection<MyTypes> _wareHouses;

            private MyTypes _wareHouse;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            public ViewModel(ReadOnlyCollection<MyTypes> wareHouses)
            {
                _wareHouses = wareHouses;
            }

            public ReadOnlyCollection<MyTypes> WareHouses
            {
                get
                {
                    return _wareHouses;
                }
                set
                {
                    if (_wareHouses != value)
                    {
                        _wareHouses = value;
                        OnPropertyChanged("WareHouses");
                    }
                }
            }

            public MyTypes WareHouse
            {
                get
                {
                    return _wareHouse;
                }
                set
                {
                    if (_wareHouse != value)
                    {
                        _wareHouse = value;
                        OnPropertyChanged("WareHouse");
                    }
                }
            }

            #region IDataErrorInfo Members

            public string Error
            {
                get
                {
                    string[] props = { "WareHouse" };
                    return string.Join(Environment.NewLine, props.Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "WareHouse":
                            // A selection passes only when it is not null and both its Value and
                            // Name are non-blank.
                            if (WareHouse == null || string.IsNullOrWhiteSpace(WareHouse.Value) || string.IsNullOrWhiteSpace(WareHouse.Name))
                                return ("仓库不能为空");
                            break;
                    }

                    return string.Empty;
                }
            }

            #endregion

        }


    }
}
