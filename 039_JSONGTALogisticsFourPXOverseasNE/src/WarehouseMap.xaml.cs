/*
 * Shows a modal warehouse picker for the 4PX order flow and returns the chosen warehouse.
 * ShowDialog can be called from any thread: off the UI thread it re-invokes itself through the
 * application dispatcher. The window binds to a nested ViewModel that holds the warehouse list and
 * the selection. Its IDataErrorInfo check blocks OK until a warehouse with both a code and a
 * description is selected. The selection is read back through a static view-model field that each
 * new window overwrites.
 */
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using System.ComponentModel;
using Newtonsoft.Json;
using JSON.GTA.API.Contract;
using System;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    /// <summary>
    /// WarehouseMap.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseMap : BaseWindow
    {
        /// <summary>
        /// Static so that the static ShowDialog can read the selection after the window closes. It
        /// refers to the view model of the most recently constructed window.
        /// </summary>
        private static ViewModel _viewModel;
        /// <summary>
        /// ‘4PXOverseas 仓库界面’
        /// </summary>
        public WarehouseMap(ReadOnlyCollection<FourPXOverseasNEWWareHouse> FourPXOverseasNEWWareHouses1)
        {
            this.Title = JSON.GTA.DisplayHelper.GetDisplayName(Helper.Company);
            InitializeComponent();
            this.DataContext = _viewModel = new ViewModel(FourPXOverseasNEWWareHouses1);
        }

        /// <summary>
        /// 保存选择的仓库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OK_Click(object sender, RoutedEventArgs e)
        {
            // OK closes the dialog with a true result only when validation reports no error;
            // otherwise the message is shown and the window stays open.
            if (string.IsNullOrEmpty(_viewModel.Error))
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(_viewModel.Error);
            }
        }

        /// <summary>
        /// Returns the selected warehouse, or null when the dialog ends without a true result.
        /// </summary>
        public static FourPXOverseasNEWWareHouse ShowDialog(ReadOnlyCollection<FourPXOverseasNEWWareHouse> FourPXOverseasNEWWareHouses, CreateOrder ower)
        {
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                WarehouseMap win = new WarehouseMap(FourPXOverseasNEWWareHouses);
                // Setting the order window as Owner keeps the picker modal over it.
                win.Owner = ower;
                if ((bool)win.ShowDialog())
                    return _viewModel.FourPXOverseasNEWWareHouse;
                return null;
            }
            // From any other thread, the same method is invoked synchronously on the dispatcher
            // and its result is cast back.
            return Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<FourPXOverseasNEWWareHouse>, CreateOrder, FourPXOverseasNEWWareHouse>(ShowDialog), FourPXOverseasNEWWareHouses, ower) as FourPXOverseasNEWWareHouse;
        }

        /// <summary>
        /// Holds the bindable list and selection for the picker. Validation is exposed through
        /// IDataErrorInfo, so bound controls and OK_Click apply the same rule.
        /// </summary>
        class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            [field: NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel(ReadOnlyCollection<FourPXOverseasNEWWareHouse> FourPXOverseasNEWWareHouses1)
            {
                this._FourPXOverseasNEWWareHouses = FourPXOverseasNEWWareHouses1;
            }

            #region _FourPXOverseasNEWWareHouses :ReadOnlyCollection<FourPXOverseasNEWWareHouse> (Property)
            private ReadOnlyCollection<FourPXOverseasNEWWareHouse> _FourPXOverseasNEWWareHouses;
            public ReadOnlyCollection<FourPXOverseasNEWWareHouse> FourPXOverseasNEWWareHouses
            {
                get
                {
                    return _FourPXOverseasNEWWareHouses;
                }
                set
                {
                    if (this._FourPXOverseasNEWWareHouses != value)
                    {
                        this._FourPXOverseasNEWWareHouses = value;
                        this.OnPropertyChanged("FourPXOverseasNEWWareHouses");
                    }
                }
            }
            #endregion

            #region _FourPXOverseasNEWWareHouse :FourPXOverseasNEWWareHouse (Property)
            private FourPXOverseasNEWWareHouse _FourPXOverseasNEWWareHouse;
            public FourPXOverseasNEWWareHouse FourPXOverseasNEWWareHouse
            {
                get
                {
                    return _FourPXOverseasNEWWareHouse;
                }
                set
                {
                    if (this._FourPXOverseasNEWWareHouse != value)
                    {
                        this._FourPXOverseasNEWWareHouse = value;
                        this.OnPropertyChanged("FourPXOverseasNEWWareHouse");
                    }
                }
            }
            #endregion

            public string Error
            {
                get
                {
                    var list = new List<string>();
                    list.Add(this["FourPXOverseasNEWWareHouse"]);
                    // Blank per-property messages are dropped, so an empty string means the
                    // selection is valid.
                    return string.Join(Environment.NewLine, list.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "FourPXOverseasNEWWareHouse")
                    {
                        // A selection counts as missing when it is null or when its description or
                        // code is blank.
                        if (this.FourPXOverseasNEWWareHouse == null || string.IsNullOrWhiteSpace(this.FourPXOverseasNEWWareHouse.Warehouse_desc) || string.IsNullOrWhiteSpace(this.FourPXOverseasNEWWareHouse.Warehouse_code))
                        {
                            return "仓库不能为空";
                        }
                    }
                    return string.Empty;
                }
            }
        }
    }
}
